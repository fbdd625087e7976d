// Plain stand-in for the Unity engine: assets (texts, textures, clips, fonts, materials, meshes), Resources.Load and file-backed PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public sealed class Font : Object { }

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader of that name in this stub, so Find never returns null,
		/// unlike Unity, which returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		/// <summary>
		/// In this stub the text only becomes the shader's name, unlike Unity's Material(string),
		/// which compiles it as shader source.
		/// </summary>
		public Material(string contents) { shader = new Shader { name = contents }; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		public bool SetPass(int pass) { return true; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		int[] _triangles = new int[0];
		Vector2[] _uv = new Vector2[0], _uv1 = new Vector2[0];
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		/// <summary>
		/// This stub accepts triangle indices beyond the vertex count, unlike Unity, which logs an
		/// error and rejects them.
		/// </summary>
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Vector2[] uv1 { get { return (Vector2[])_uv1.Clone(); } set { _uv1 = (Vector2[])value.Clone(); } }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>A registered prefab (or its component of the type), else a file under Resources/; null when missing.</summary>
		public static Object Load(string path, Type type)
		{
			if (Engine.prefabs.TryGetValue(path, out Object prefab))
			{
				if (type.IsInstanceOfType(prefab)) return prefab;
				return prefab is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
			}
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(path);
			foreach (string file in Directory.GetFiles(dir))
			{
				if (!string.Equals(Path.GetFileNameWithoutExtension(file), stem, StringComparison.OrdinalIgnoreCase)) continue;
				if (!cache.TryGetValue(file, out Object asset)) cache[file] = asset = Read(file, stem);
				if (asset != null && type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		static Object Read(string file, string name)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt": case ".bytes": case ".xml": case ".json":
					return new TextAsset { name = name, text = File.ReadAllText(file) };
				case ".png":
					byte[] png = File.ReadAllBytes(file);
					return new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = name };
				case ".wav":
					return new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file)) };
			}
			return null;
		}

		static int BigEndian(byte[] b, int at) { return b.Length < at + 4 ? 0 : b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= b.Length;)
			{
				string id = Encoding.ASCII.GetString(b, at, 4);
				int size = BitConverter.ToInt32(b, at + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(b, at + 16);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
				at += 8 + size + (size & 1);
			}
			return 0f;
		}
	}

	/// <summary>Kept in memory and in a text file (one "type key value" line each, tab-separated).</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string file;

		internal static void Load(string path)
		{
			values.Clear();
			file = path;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}

		public static void Save()
		{
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				lines.Add(type + "\t" + Escape(kv.Key) + "\t" + Escape(v));
			}
			File.WriteAllLines(file, lines);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		/// <summary>
		/// Each Set also rewrites the whole file at once, or writes nothing when no file is set,
		/// unlike Unity, which keeps changes in memory until Save or quit.
		/// </summary>
		static void Set(string key, object value) { values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
	}
}
