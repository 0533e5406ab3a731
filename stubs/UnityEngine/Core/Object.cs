// Engine stand-in: the base object, its lifetime, finding and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Object
	{
		static int nextId;
		int instanceId = ++nextId;
		string objectName = "";
		internal bool destroyed;
		public HideFlags hideFlags;

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.name : objectName; }
			set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.name = value; else objectName = value; }
		}
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return instanceId; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (obj) Engine.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).go : null);
			if (go) go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.Find(type, false, true)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find(type: typeof(T), inactive: false, first: false).ConvertAll(o => (T)o).ToArray(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
		public static Object Instantiate(Object original) { return Clone(original, null, false, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if ((object)source == null)
			{
				// Copied member by member here, so reference-type fields stay shared with the
				// original; Unity copies such an object through serialization.
				Object copy = (Object)original.MemberwiseClone();
				copy.instanceId = ++nextId;
				copy.objectName = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Engine.deferAwake++;
			GameObject clone;
			try
			{
				clone = CloneTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component)
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
				clone.name = source.name + "(Clone)";
				Transform t = clone.transform, st = source.transform;
				if (parent != null) t.SetParent(parent, false);
				if (position.HasValue) { t.position = position.Value; t.rotation = rotation; }
				else if (parent == null || worldStays) { t.position = st.position; t.rotation = st.rotation; }
			}
			finally
			{
				Engine.deferAwake--;
			}
			if (Engine.deferAwake == 0) clone.RefreshTree();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			map[source] = clone;
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.active = source.active;
			Transform st = source.transform;
			if (st is RectTransform) clone.AddComponent(typeof(RectTransform));
			Transform t = clone.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)n).enabledState = ((Behaviour)c).enabledState;
				clone.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in st.children)
				CloneTree(child.go, map).transform.SetParent(t, false);
			return clone;
		}

		static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static bool IsEngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

		internal static FieldInfo[] CopiedFields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Fields declared on engine-namespace types are all copied, private unmarked
					// ones included; Unity copies only serialized fields.
					if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType)))
						list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			// Any non-generic struct passes here; Unity serializes a custom struct only when it
			// carries [Serializable].
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngineType(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType) || (t.IsValueType && !t.IsGenericType);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in CopiedFields(from.GetType()))
				f.SetValue(to, MapValue(f.GetValue(from), map, 0));
		}

		static object MapValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string) return v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum) return v;
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			if (depth > 10) return v;
			Delegate d = v as Delegate;
			if (d != null)
			{
				Delegate result = null;
				foreach (Delegate part in d.GetInvocationList())
				{
					Object target = part.Target as Object, mapped;
					result = Delegate.Combine(result, (object)target != null && map.TryGetValue(target, out mapped) ? Delegate.CreateDelegate(part.GetType(), mapped, part.Method) : part);
				}
				return result;
			}
			Array a = v as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(MapValue(e, map, depth + 1));
				return list;
			}
			if (IsEngineType(t) ? t.Namespace == "UnityEngine" && t.IsValueType : !t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace != null && t.Namespace.StartsWith("System")) return v;
			object clone = t.IsValueType ? v : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in CopiedFields(t))
				f.SetValue(clone, MapValue(f.GetValue(v), map, depth + 1));
			return clone;
		}
	}
}
