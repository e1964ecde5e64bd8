using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads textures from web addresses through LeanLoader's cache, a few at a time, in the order
/// asked. A cancelled load calls nobody back, even when its download is already under way.
/// </summary>
public class BufferedTextureLoader : Singleton<BufferedTextureLoader>
{
	public int MaxConcurrentLoads = 4;

	private class Load
	{
		public string Url;
		public Action<Texture2D> OnLoad;
		public bool Started;
	}

	private readonly List<Load> loads = new List<Load>();

	public void EnqueueTextureLoad(string url, Action<Texture2D> onLoad)
	{
		loads.Add(new Load { Url = url, OnLoad = onLoad });
	}

	public void CancelTextureLoad(string url)
	{
		loads.RemoveAll(X => X.Url == url);
	}

	private void Update()
	{
		foreach (var load in loads.Where(X => !X.Started).Take(MaxConcurrentLoads - loads.Count(X => X.Started)).ToList())
		{
			load.Started = true;
			LeanLoader.load(load.Url, new LLOptions().setCacheLife(TextureExtensions.cacheLifeInSeconds).setOnLoad((Texture2D texture) =>
			{
				if (loads.Remove(load))
				{
					load.OnLoad?.Invoke(texture);
				}
			}));
		}
	}
}
