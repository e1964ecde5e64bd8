using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The options of one LeanLoader.load call, set in a chain.
/// </summary>
public class LLOptions
{
	internal bool useCache = true;
	internal bool useFile;
	internal bool generateMipMaps;
	internal int cacheLife = int.MaxValue;
	internal Action<Texture2D> onLoadTexture;
	internal Action<string> onLoadText;

	/// <summary>
	/// With the cache on, a download is kept on disk and served from there while it is younger
	/// than the cache life.
	/// </summary>
	public LLOptions setUseCache(bool t) { useCache = t; return this; }

	/// <summary>
	/// The address is a file URI, read straight from the disk.
	/// </summary>
	public LLOptions setUseFile(bool t) { useFile = t; return this; }

	public LLOptions setGenerateMipMaps(bool t) { generateMipMaps = t; return this; }

	public LLOptions setCacheLife(int seconds) { cacheLife = seconds; return this; }

	public LLOptions setOnLoad(Action<Texture2D> onLoad) { onLoadTexture = onLoad; return this; }

	public LLOptions setOnLoad(Action<string> onLoad) { onLoadText = onLoad; return this; }
}

/// <summary>
/// Loads images and texts from web addresses or files, keeping downloads in a disk cache under
/// persistentDataPath, one file per address. The callbacks get null when the load fails.
/// </summary>
public static class LeanLoader
{
	/// <summary>
	/// The path of the cached copy of the address, whether it exists or not.
	/// </summary>
	public static string escapedName(string url)
	{
		return Path.Combine(Application.persistentDataPath, Uri.EscapeDataString(url));
	}

	public static bool cachedImageExists(string url)
	{
		return url != null && File.Exists(escapedName(url));
	}

	public static void deleteCache(string url)
	{
		File.Delete(escapedName(url));
	}

	public static void load(string url, LLOptions options)
	{
		string cachePath = escapedName(url);
		if (options.useFile)
		{
			string path = new Uri(url).LocalPath;
			deliver(File.Exists(path) ? File.ReadAllBytes(path) : null, options);
		}
		else if (options.useCache && File.Exists(cachePath) && (DateTime.UtcNow - File.GetLastWriteTimeUtc(cachePath)).TotalSeconds < options.cacheLife)
		{
			deliver(File.ReadAllBytes(cachePath), options);
		}
		else
		{
			var request = UnityWebRequest.Get(url);
			request.SendWebRequest().completed += operation =>
			{
				byte[] bytes = request.error == null ? request.downloadHandler.data : null;
				if (bytes != null && options.useCache)
				{
					File.WriteAllBytes(cachePath, bytes);
				}
				request.Dispose();
				deliver(bytes, options);
			};
		}
	}

	private static void deliver(byte[] bytes, LLOptions options)
	{
		options.onLoadText?.Invoke(bytes == null ? null : Encoding.UTF8.GetString(bytes));
		if (options.onLoadTexture != null)
		{
			var texture = new Texture2D(2, 2, TextureFormat.RGBA32, options.generateMipMaps);
			options.onLoadTexture(bytes != null && texture.LoadImage(bytes) ? texture : null);
		}
	}
}
