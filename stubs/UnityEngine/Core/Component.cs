// Engine stand-in: components, behaviours, MonoBehaviour with coroutines, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, enabledCalled, started;
		internal Action fixedUpdate, update, lateUpdate;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transformRef; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }

		internal virtual bool IsEnabled { get { return true; } }

		internal void Refresh()
		{
			bool act = !destroyed && !go.isAsset && go.activeInHierarchy;
			if (act && !awoken)
			{
				// While a scene is being built, Awake and OnEnable are held back and run after the
				// build ends, while Unity runs Awake for an active object as soon as the component
				// is added.
				if (Engine.deferAwake > 0) return;
				awoken = true;
				Engine.Call(this, Engine.Info(this).awake);
				act = !destroyed && go.activeInHierarchy;
			}
			bool on = act && IsEnabled;
			if (on && !enabledCalled)
			{
				enabledCalled = true;
				Engine.Call(this, Engine.Info(this).onEnable);
			}
			else if (!on && enabledCalled)
			{
				enabledCalled = false;
				Engine.Call(this, Engine.Info(this).onDisable);
			}
			if (!act && this is MonoBehaviour) ((MonoBehaviour)this).StopAllCoroutines();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledState = true;
		public bool enabled
		{
			get { return enabledState; }
			set { if (enabledState == value) return; enabledState = value; if ((object)go != null) Refresh(); }
		}
		public bool isActiveAndEnabled { get { return enabledCalled; } }
		internal override bool IsEnabled { get { return enabledState; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Invoke(this, methodName, value), methodName);
		}
		public void StopCoroutine(IEnumerator routine) { StopWhere(c => c.routine == routine); }
		public void StopCoroutine(string methodName) { StopWhere(c => c.methodName == methodName); }
		public void StopAllCoroutines() { StopWhere(c => true); }
		void StopWhere(Predicate<Coroutine> match)
		{
			if (routines == null) return;
			foreach (Coroutine c in routines.ToArray()) if (match(c)) c.Stop();
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			o.name = type.Name;
			Engine.Invoke(o, "Awake", null, false);
			Engine.Invoke(o, "OnEnable", null, false);
			return o;
		}
	}
}
