// Plain stand-in for the Unity engine: GameObject (Unity 3 per-object active, components, tags, finding, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isActive = true, isPrefab, keepOnLoad;
		Transform _transform;
		string _name;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool live, bool prefab = false)
		{
			_name = name;
			isPrefab = prefab;
			_transform = new Transform();
			_transform.gameObject = this;
			this.components.Add(_transform);
			Engine.Register(this);
			if (live) Engine.WakeAll(new List<Component> { _transform });
		}

		public override string name { get { return _name; } set { _name = value; } }
		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>Unity 3: whether this object (not its children) runs.</summary>
		public bool active
		{
			get { return isActive; }
			set
			{
				if (isActive == value) return;
				isActive = value;
				if (!isPrefab && !destroyed) Engine.ActiveChanged(this, value);
			}
		}
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}
		public bool CompareTag(string tag) { return this.tag == tag; }

		// ---- components ----
		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentRaw(componentType);
			if (!isPrefab) Engine.WakeAll(new List<Component> { c });
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponentRaw(Type type)
		{
			if (type == null) throw new ArgumentException("AddComponent: no such component type");
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return GetComponent(Engine.FindType(type)); }
		public Component[] GetComponents(Type type) { return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c); }
		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (destroyed) return;
			if (isActive || includeInactive) found.AddRange(GetComponents(type));
			foreach (Transform child in transform.children) child.gameObject.Collect(type, includeInactive, found);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// ---- finding ----
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in Engine.objects)
					if (!go.destroyed && go.transform.parent == null && go.name == parts[0])
					{
						Transform t = go.transform.Find(parts[1]);
						if (t != null && t.gameObject.isActive) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Engine.objects) if (!go.destroyed && go.isActive && go.name == name) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects) if (!go.destroyed && go.isActive && go.tag == tag) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(go => !go.destroyed && go.isActive && go.tag == tag).ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t.parent) any |= t.gameObject.Deliver(methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
		}
		bool Broadcast(string methodName, object value)
		{
			bool any = isActive && Deliver(methodName, value);
			foreach (Transform child in transform.children.ToArray()) any |= child.gameObject.Broadcast(methodName, value);
			return any;
		}
		void NoReceiver(string methodName) { Debug.LogError("SendMessage " + methodName + " has no receiver!"); }

		/// <summary>Calls the method on every script of this object that has it; true when one had it.</summary>
		internal bool Deliver(string methodName, object value)
		{
			if (destroyed) return false;
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) any |= Engine.Call(c, methodName, value, true);
			return any;
		}
	}
}
