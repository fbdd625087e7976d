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

		/// <summary>
		/// Any string can be stored here, while Unity throws when the tag being assigned is not
		/// defined in its tag manager.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Nothing checks the range here, while Unity only accepts layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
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

		// ---- components ----
		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentRaw(componentType);
			if (!isPrefab) Engine.WakeAll(new List<Component> { c });
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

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
		internal Component[] GetComponents(Type type) { return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>Unity 3: the components on this object and its descendants whose own active flag is set.</summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(type, found);
			return found.ToArray();
		}
		void Collect(Type type, List<Component> found)
		{
			if (destroyed) return;
			if (isActive) found.AddRange(GetComponents(type));
			foreach (Transform child in transform.children) child.gameObject.Collect(type, found);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		// ---- finding ----
		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined just finds nothing and gives null in this stub, unlike
			// Unity, which throws.
			foreach (GameObject go in Engine.objects) if (!go.destroyed && go.isActive && go.tag == tag) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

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
		void NoReceiver(string methodName) { Debug.LogError("SendMessage " + methodName + " has no receiver!"); }

		/// <summary>Calls the method on every script of this object that has it; true when one had it.</summary>
		internal bool Deliver(string methodName, object value)
		{
			if (destroyed) return false;
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) any |= Engine.Call(c, methodName, value);
			return any;
		}
	}
}
