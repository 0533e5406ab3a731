// Engine stand-in: components, behaviours, MonoBehaviour with coroutines and Invoke, ScriptableObject.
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
		public bool CompareTag(string tag) { return go.tag == tag; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { go.GetComponentsInChildren<T>(includeInactive, result); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }

		internal virtual bool IsEnabled { get { return true; } }

		internal void Refresh()
		{
			bool act = !destroyed && !go.isAsset && go.activeInHierarchy;
			if (act && !awoken)
			{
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

		public bool useGUILayout { get; set; }
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Invoke(this, methodName, value), methodName);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { StopWhere(c => c.routine == routine); }
		public void StopCoroutine(string methodName) { StopWhere(c => c.methodName == methodName); }
		public void StopAllCoroutines() { StopWhere(c => true); }
		void StopWhere(Predicate<Coroutine> match)
		{
			if (routines == null) return;
			foreach (Coroutine c in routines.ToArray()) if (match(c)) c.Stop();
		}

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Invocation { owner = this, method = methodName, time = Time.time + time, repeat = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Invocation { owner = this, method = methodName, time = Time.time + time, repeat = repeatRate }); }
		public void CancelInvoke() { CancelInvoke(null); }
		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => i.cancelled = i.owner == this && (methodName == null || i.method == methodName));
		}
		public bool IsInvoking() { return Engine.invokes.Exists(i => i.owner == this); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.owner == this && i.method == methodName); }
	}

	class Invocation
	{
		public MonoBehaviour owner;
		public string method;
		public float time, repeat;
		public bool cancelled;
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
