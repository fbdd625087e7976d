// Plain stand-in for the Unity engine: Time, Application, Debug, Input, Screen, device settings and the no-op drawing calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return EngineHost.FrameTime * timeScale; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
		public static float timeSinceLevelLoad { get { return (float)Engine.levelTime; } }
		public static int frameCount { get { return Engine.frame; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Fixed false here; Unity returns true when running inside the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return EngineHost.DebugBuild; } }
		public static void Log(object message) { EngineHost.Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { EngineHost.Write("Warning: " + message); }
		public static void LogError(object message) { EngineHost.Write("Error: " + message); }
		/// <summary>
		/// The line and ray calls do nothing here, unlike Unity, which shows them in the Scene
		/// view, and Break does nothing where Unity pauses the Editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306
	}

	public static class Input
	{
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), wentDown = new HashSet<KeyCode>(), downThisFrame = new HashSet<KeyCode>();
		public static Vector3 acceleration { get; internal set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return downThisFrame.Contains(key); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && held.Add(key)) wentDown.Add(key);
			if (!down) held.Remove(key);
		}
		internal static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			int i = touchList.FindIndex(t => t.fingerId == fingerId);
			Touch touch = new Touch { fingerId = fingerId, position = position, phase = phase };
			if (i < 0) touchList.Add(touch);
			else touchList[i] = touch;
		}
		internal static void RemoveTouch(int fingerId) { touchList.RemoveAll(t => t.fingerId == fingerId); }
		internal static void BeginFrame()
		{
			downThisFrame.Clear();
			downThisFrame.UnionWith(wentDown);
			wentDown.Clear();
		}
		internal static void EndFrame()
		{
			downThisFrame.Clear();
		}
		internal static void Reset()
		{
			touchList.Clear(); held.Clear(); wentDown.Clear(); downThisFrame.Clear();
			acceleration = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 320;
	}

	public enum iPhoneScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }

	public static class iPhoneSettings
	{
		/// <summary>
		/// Fixed to LandscapeLeft here, unlike Unity, which reports the device's current
		/// orientation.
		/// </summary>
		public static iPhoneScreenOrientation screenOrientation { get { return iPhoneScreenOrientation.LandscapeLeft; } }
	}

	public static class Handheld
	{
		public static void StartActivityIndicator() { EngineHost.SpinnerShown = true; }
		public static void StopActivityIndicator() { EngineHost.SpinnerShown = false; }
	}

	/// <summary>Nothing renders, so immediate-mode drawing does nothing.</summary>
	public static class GL
	{
		public const int LINES = 1;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		/// <summary>
		/// Empty bodies, unlike Unity, which draws these shapes in the Scene view.
		/// </summary>
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
