// Plain stand-in for the Unity engine: the host-facing calls (not Unity's) that run frames, feed input and build scenes and prefabs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 30f;
		public static readonly List<string> Log = new List<string>();
		public static event Action<string> LogWritten;
		public static bool DebugBuild { get; set; }
		public static bool SpinnerShown { get; internal set; }

		/// <summary>Where PlayerPrefs live; setting it reloads them from the file when it exists.</summary>
		public static string PrefsFile
		{
			get { return PlayerPrefs.file; }
			set { PlayerPrefs.Load(value); }
		}

		public static void Reset()
		{
			Engine.Reset();
			Input.Reset();
			Resources.cache.Clear();
			LayerMask.Reset();
			Log.Clear();
			SetScreen(480, 320);
			DebugBuild = false;
			SpinnerShown = false;
			AudioListener.volume = 1f;
			SetSeed(0);
			PrefsFile = "PlayerPrefs.txt";
		}

		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes[name] = build;
		}
		public static void RegisterPrefab(string path, Object prefab) { Engine.prefabs[path] = prefab; }

		/// <summary>An asleep object that only serves to be instantiated.</summary>
		public static GameObject CreatePrefab(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name, false, true);
			if (parent != null) go.transform.SetParentRaw(parent);
			return go;
		}

		public static void LoadScene(string name) { Engine.LoadLevelNow(name); }
		public static void Step() { Engine.Step(); }

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase) { Input.SetTouch(fingerId, position, phase); }
		public static void RemoveTouch(int fingerId) { Input.RemoveTouch(fingerId); }
		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }
		public static void SetSeed(int seed) { Random.SetSeed(seed); }

		public static IEnumerable<GameObject> SceneObjects() { return Engine.objects.FindAll(g => !g.destroyed); }

		public static Rect ScreenRect(GUITexture texture) { return texture.ScreenRect(); }
		public static Vector2 ScreenPoint(GUIText text)
		{
			Vector3 p = text.transform.position;
			return new Vector2(p.x * Screen.width + text.pixelOffset.x, p.y * Screen.height + text.pixelOffset.y);
		}

		internal static void Write(string line)
		{
			Log.Add(line);
			LogWritten?.Invoke(line);
		}
	}
}
