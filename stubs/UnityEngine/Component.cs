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
		public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }
		/// <summary>Unity 3: the game object's active flag.</summary>
		public bool active { get { return gameObjectRef.active; } set { gameObjectRef.active = value; } }
		public bool CompareTag(string tag) { return gameObjectRef.tag == tag; }

		public Renderer renderer { get { return gameObjectRef.renderer; } }
		public GUITexture guiTexture { get { return gameObjectRef.guiTexture; } }
		public GUIText guiText { get { return gameObjectRef.guiText; } }
		public Camera camera { get { return gameObjectRef.camera; } }
		public AudioSource audio { get { return gameObjectRef.audio; } }
		public Collider collider { get { return gameObjectRef.collider; } }
		public ParticleEmitter particleEmitter { get { return gameObjectRef.particleEmitter; } }

		public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObjectRef.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObjectRef.GetComponent(type); }
		public Component[] GetComponents(Type type) { return gameObjectRef.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return gameObjectRef.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObjectRef.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObjectRef.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObjectRef.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectRef.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { gameObjectRef.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { gameObjectRef.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { gameObjectRef.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObjectRef.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { gameObjectRef.BroadcastMessage(methodName, value); }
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
				if (awoken && !destroyed && gameObjectRef.isActive) Engine.Call(this, value ? "OnEnable" : "OnDisable", null, false);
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
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.Invoke(this, methodName, value) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == (object)this && c.methodName == methodName) c.done = true;
		}
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.methodName == methodName); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.owner == (object)this && i.methodName == methodName); }

	}
}
