// Engine stand-in: game objects, their components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform transformRef;
		internal bool active = true, keep, isAsset;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity rejects a tag not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.assetMode > 0;
			if (!isAsset) Engine.live.Add(this);
			Attach(new Transform());
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return transformRef; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformRef; t != null; t = t.parentRef)
					if (!t.go.active || t.go.destroyed) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			RefreshTree();
		}

		internal void RefreshTree()
		{
			foreach (Component c in components.ToArray()) c.Refresh();
			foreach (Transform child in transformRef.children.ToArray())
				if (child.go.active) child.go.RefreshTree();
		}

		internal void Attach(Component c)
		{
			c.go = this;
			if (c is Transform) transformRef = (Transform)c;
			components.Add(c);
			Engine.Register(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Engine.Check(this);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new Type[] { r.m_Type0, r.m_Type1 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			if (type == typeof(RectTransform) && transformRef is RectTransform) return transformRef;
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is Transform)
			{
				Transform old = transformRef, t = (Transform)c;
				components.Remove(old);
				t.localPosition = old.localPosition;
				t.localRotation = old.localRotation;
				t.localScale = old.localScale;
				t.parentRef = old.parentRef;
				t.children = old.children;
				foreach (Transform child in t.children) child.parentRef = t;
				if (t.parentRef != null) t.parentRef.children[t.parentRef.children.IndexOf(old)] = t;
				old.destroyed = true;
				components.Insert(0, c);
				c.go = this;
				transformRef = t;
			}
			else Attach(c);
			c.Refresh();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Engine.Check(this);
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(false, true, false).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { List<T> l = Collect<T>(true, includeInactive, true); return l.Count > 0 ? l[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return Collect<T>(true, false, false).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive, false).ToArray(); }
		public T GetComponentInParent<T>() { T[] a = GetComponentsInParent<T>(false); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			Engine.Check(this);
			List<T> list = new List<T>();
			for (Transform t = transformRef; t != null; t = t.parentRef)
				if (includeInactive || t.go.activeInHierarchy)
					foreach (Component c in t.go.components)
						if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		List<T> Collect<T>(bool children, bool includeInactive, bool first)
		{
			Engine.Check(this);
			List<T> list = new List<T>();
			// the first component in children is looked for on the object itself, active or not
			bool take = includeInactive || activeInHierarchy;
			Collect(list, children && take, take || first, includeInactive, first);
			return list;
		}

		void Collect<T>(List<T> list, bool children, bool take, bool includeInactive, bool first)
		{
			if (take)
				foreach (Component c in components)
					if (c is T) { list.Add((T)(object)c); if (first) return; }
			if (children)
				foreach (Transform child in transformRef.children)
				{
					if (first && list.Count > 0) return;
					if (includeInactive || child.go.active) child.go.Collect(list, true, take, includeInactive, first);
				}
		}

		/// <summary>
		/// Only a mesh filter and renderer are added, while Unity also adds a collider matching the
		/// shape.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer)); }

		public static GameObject FindGameObjectWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		/// <summary>
		/// A tag that is not defined matches nothing here and gives an empty array, unlike Unity,
		/// which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.live)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			for (Transform t = transformRef; t != null; t = t.parentRef) found |= t.go.Send(methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		bool Send(string methodName, object value)
		{
			bool found = false;
			foreach (Component c in components.ToArray()) found |= Engine.SendTo(c, methodName, value);
			return found;
		}
	}
}
