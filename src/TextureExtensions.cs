/*
 * Saves Texture2D objects as PNG or JPG files under Application.persistentDataPath and loads them
 * back through LeanLoader. Remote URLs are instead handed to a shared BufferedTextureLoader queue.
 * Saving and loading both build the path the same way and pass LeanLoader the file's absolute URI,
 * so writing a file invalidates whatever a later load would look up under that URI.
 */
using System;
using System.IO;
using UnityEngine;

public static class TextureExtensions
{
	/// <summary>
	/// Cache life passed to LeanLoader by LoadTexture: 86400 seconds is 24 hours.
	/// </summary>
	public static int cacheLifeInSeconds = 86400;

	public static void Save(this Texture2D texture, string filename)
	{
		if (texture == null)
		{
			Debug.Log("Trying to save a null texture - not allowed");
			return;
		}
		// Only ARGB32, RGB24, RGBA32 and Alpha8 pass; any other format is logged and nothing is
		// written.
		if (texture.format != TextureFormat.ARGB32 && texture.format != TextureFormat.RGB24 && texture.format != TextureFormat.RGBA32 && texture.format != TextureFormat.Alpha8)
		{
			Debug.Log("Trying to encode texture that is in wrong format. " + texture.format.ToString());
			return;
		}
		byte[] bytes = texture.EncodeToPNG();
		string path = Path.Combine(Application.persistentDataPath, filename);
		File.WriteAllBytes(path, bytes);
		// Clears LeanLoader's entry for the same absolute URI that LoadTexture uses as its key, so
		// the new bytes are not shadowed by an earlier load.
		LeanLoader.deleteCache(new Uri(path).AbsoluteUri);
	}
	public static void SaveToJPG(this Texture2D texture, string filename, int quality = 100)
	{
		if (texture == null)
		{
			Debug.Log("Trying to save a null texture - not allowed");
			return;
		}
		if (texture.format != TextureFormat.ARGB32 && texture.format != TextureFormat.RGB24 && texture.format != TextureFormat.RGBA32 && texture.format != TextureFormat.Alpha8)
		{
			Debug.Log("Trying to encode texture that is in wrong format. " + texture.format.ToString());
			return;
		}
		byte[] bytes = texture.EncodeToJPG(quality);
		string path = Path.Combine(Application.persistentDataPath, filename);
		File.WriteAllBytes(path, bytes);
		LeanLoader.deleteCache(new Uri(path).AbsoluteUri);
	}

	public static void LoadTexture(this string filename, Action<Texture2D> onLoad = null)
	{
		// A null name or a missing file calls onLoad with null at once, before any LeanLoader
		// request.
		if (filename == null)
		{
			onLoad?.Invoke(null);
			return;
		}
		string path = Path.Combine(Application.persistentDataPath, filename);
		Uri uri = new Uri(path);
		if (!File.Exists(path))
		{
			onLoad?.Invoke(null);
			return;
		}
		// Reads straight from the file, not the cache, and asks for mipmaps.
		LeanLoader.load(uri.AbsoluteUri, new LLOptions().setCacheLife(cacheLifeInSeconds).setGenerateMipMaps(true).setUseFile(true).setUseCache(false)
			.setOnLoad(delegate(Texture2D texture)
			{
				onLoad?.Invoke(texture);
			}));
	}

	public static void LoadTextureFromUrl(this string textureUrl, Action<Texture2D> onLoad = null)
	{
		if (string.IsNullOrEmpty(textureUrl))
		{
			Debug.LogWarning("attempting to load a null texture url");
			onLoad?.Invoke(null);
		}
		else
		{
			// Loading is deferred to the shared loader's queue, so onLoad runs when that loader
			// delivers the texture.
			Singleton<BufferedTextureLoader>.Instance.EnqueueTextureLoad(textureUrl, onLoad);
		}
	}

	public static void DeleteTexture(string filename)
	{
		string path = Path.Combine(Application.persistentDataPath, filename);
		File.Delete(path);
	}

	public static string GetFullFileName(string fileId, string extension)
	{
		// ("42", ".png") gives "FileItem.42.png"; the extension must carry its own dot.
		return "FileItem." + fileId + extension;
	}

	/// <summary>
	/// Copies every pixel into a new ARGB32 texture with blue set to 0, then destroys the source,
	/// which the caller must not use afterwards.
	/// </summary>
	private static Texture2D ConvertToNormalAndDestroy(Texture2D source)
	{
		Texture2D converted = new Texture2D(source.width, source.height, TextureFormat.ARGB32, mipChain: false);
		Color[] pixels = source.GetPixels();
		for (int i = 0; i < pixels.Length; i++)
		{
			Color color = pixels[i];
			color.b = 0f;
			pixels[i] = color;
		}
		converted.SetPixels(pixels);
		converted.Apply();
		UnityEngine.Object.Destroy(source);
		return converted;
	}
}
