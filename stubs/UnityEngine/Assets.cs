// Stand-in for Unity's assets: TextAsset, AudioClip, Texture/Texture2D, Material, Renderer, Collider, and AssetBundle over a zip archive.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] data) { this.data = data; }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public class AudioClip : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>A 1x1 blank PNG, the placeholder for missing art.</summary>
		public static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public void SetTexture(string property, Texture texture) { mainTexture = texture; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		public bool enabled = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>A bundle is a zip archive; each entry is an asset named by its file name without extension.</summary>
	public class AssetBundle : Object
	{
		readonly byte[] data;
		public AssetBundle(byte[] data) { this.data = data; }

		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle(File.ReadAllBytes(path)) : null; }
		public static AssetBundle CreateFromMemoryImmediate(byte[] data) { return new AssetBundle(data); }

		public Object Load(string name) { return Load(name, null); }

		/// <summary>The entry of that name as a TextAsset, else a blank placeholder of the asked type (a blank object when none is asked).</summary>
		public Object Load(string name, Type type)
		{
			if (data != null && data.Length > 0)
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				{
					ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => Path.GetFileNameWithoutExtension(e.Name) == name || e.Name == name);
					if (entry != null && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
						using (Stream s = entry.Open())
						{
							MemoryStream m = new MemoryStream();
							s.CopyTo(m);
							return new TextAsset(m.ToArray()) { name = name };
						}
				}
			if (type == null || type == typeof(GameObject) || type == typeof(Object)) return new GameObject(name, false);
			if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name, false).AddComponent(type);
			Object o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}

		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
