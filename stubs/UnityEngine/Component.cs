// Plain stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectRef;
		[NonSerialized] internal bool awoken;

		public GameObject gameObject { get { return gameObjectRef; } internal set { gameObjectRef = value; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
		/// <summary>Unity 3: the game object's active flag.</summary>
		public bool active { get { return gameObjectRef.active; } set { gameObjectRef.active = value; } }

		public Renderer renderer { get { return gameObjectRef.renderer; } }
		public GUITexture guiTexture { get { return gameObjectRef.guiTexture; } }
		public GUIText guiText { get { return gameObjectRef.guiText; } }

		public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObjectRef.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObjectRef.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return gameObjectRef.GetComponentsInChildren(type); }

		public void SendMessage(string methodName) { gameObjectRef.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { gameObjectRef.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { gameObjectRef.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && !destroyed && gameObjectRef.isActive) Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int lastFrame;
		internal double waitUntil;
		internal Coroutine waitFor;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Engine.Invoke(this, methodName, null) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == (object)this && c.methodName == methodName) c.done = true;
		}

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

	}
}
