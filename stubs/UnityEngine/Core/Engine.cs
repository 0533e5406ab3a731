// Engine stand-in: the player loop, scenes, resources and message dispatch the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Messages
		{
			public MethodInfo awake, onEnable, start, fixedUpdate, update, lateUpdate, onDisable, onDestroy;
			public Dictionary<string, List<MethodInfo>> named = new Dictionary<string, List<MethodInfo>>();
		}

		public static bool QuitRequested;
		internal static List<GameObject> live = new List<GameObject>();
		internal static List<Component> updatables = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static int deferAwake, assetMode;
		internal static string sceneName = "";
		internal static AsyncOperation sceneLoad;
		static Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static bool inFrame, initialized;
		static string pendingScene;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Func<Object> make) { resources[path] = make; }
		public static void PressKey(KeyCode key) { Input.pending.Add(key.ToString()); }
		public static void PressButton(string button) { Input.pending.Add(button); }

		public static void Frame()
		{
			inFrame = true;
			Time.Advance();
			Input.BeginFrame();
			int n = updatables.Count;
			for (int i = 0; i < n; i++) Running(updatables[i]);
			// Exactly one FixedUpdate pass and one physics step run per frame, while Unity runs as
			// many fixed steps as fixedDeltaTime needs, which may be none or several.
			for (int i = 0; i < n; i++) if (Running(updatables[i])) Run(updatables[i].fixedUpdate);
			RunCoroutines(1);
			try { Physics.Step(); }
			catch (Exception e) { Debug.LogException(e); }
			for (int i = 0; i < n; i++) if (Running(updatables[i])) Run(updatables[i].update);
			RunCoroutines(0);
			n = updatables.Count;
			for (int i = 0; i < n; i++) if (Running(updatables[i])) Run(updatables[i].lateUpdate);
			RunCoroutines(2);
			foreach (KeyValuePair<Object, float> p in pendingDestroy.ToArray())
				if (p.Value <= Time.time)
				{
					pendingDestroy.Remove(p);
					DestroyNow(p.Key);
				}
			if (sceneLoad != null && sceneLoad.progress < 0.9f) sceneLoad.progress = 0.9f;
			else if (sceneLoad != null && sceneLoad.allowSceneActivation) pendingScene = sceneLoad.scene;
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				DoLoad(s);
				if (sceneLoad != null && sceneLoad.scene == s) { sceneLoad.Complete(); sceneLoad = null; }
			}
			Input.EndFrame();
			updatables.RemoveAll(c => c.destroyed);
			live.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(c => c.done);
			inFrame = false;
		}

		static bool Running(Component c)
		{
			if (!c.enabledCalled) return false;
			if (!c.started)
			{
				c.started = true;
				IEnumerator routine = Call(c, Info(c).start) as IEnumerator;
				if (routine != null) StartCoroutine((MonoBehaviour)c, routine, null);
			}
			return c.enabledCalled;
		}

		internal static void LoadScene(string name)
		{
			// Outside a frame the scene is built at once, and inside one it waits for the frame's
			// end, while Unity always loads on the next frame.
			if (inFrame) pendingScene = name;
			else DoLoad(name);
		}

		static void DoLoad(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject g in live.ToArray())
				if (!g.destroyed && g.transformRef.parentRef == null && !g.keep) DestroyNow(g);
			live.RemoveAll(g => g.destroyed);
			RunInitializeOnLoadMethods();
			sceneName = name;
			deferAwake++;
			try { build(); }
			finally { deferAwake--; }
			foreach (GameObject g in live.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) c.Refresh();
		}

		public static void RunInitializeOnLoadMethods()
		{
			// Runs once, at the first scene load, and calls every marked method before the scene
			// is built whatever its loadType, while Unity runs AfterSceneLoad methods after the
			// first scene has loaded.
			if (initialized) return;
			initialized = true;
			Assembly entry = Assembly.GetEntryAssembly();
			if (entry != null) foreach (AssemblyName a in entry.GetReferencedAssemblies()) try { Assembly.Load(a); } catch (Exception) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				string n = a.GetName().Name;
				if (n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n == "netstandard" || n == "mscorlib") continue;
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in types)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) Call(null, m);
					}
			}
		}

		internal static Object LoadResource(string path)
		{
			Object o;
			if (loaded.TryGetValue(path, out o)) return o;
			Func<Object> make;
			if (!resources.TryGetValue(path, out make)) return null;
			assetMode++;
			try { o = make(); }
			finally { assetMode--; }
			loaded[path] = o;
			return o;
		}

		internal static void Register(Component c)
		{
			Messages m = Info(c);
			if (c.go.isAsset || (m.start == null && m.update == null && m.fixedUpdate == null && m.lateUpdate == null)) return;
			c.fixedUpdate = Bind(c, m.fixedUpdate);
			c.update = Bind(c, m.update);
			c.lateUpdate = Bind(c, m.lateUpdate);
			updatables.Add(c);
		}

		static Action Bind(Component c, MethodInfo m)
		{
			if (m == null) return null;
			if (m.ReturnType == typeof(void)) return (Action)Delegate.CreateDelegate(typeof(Action), c, m);
			return () => m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		static void Run(Action a)
		{
			if (a == null) return;
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static Messages Info(object o)
		{
			Type type = o.GetType();
			Messages m;
			if (messages.TryGetValue(type, out m)) return m;
			m = new Messages();
			foreach (FieldInfo f in typeof(Messages).GetFields())
			{
				if (f.FieldType != typeof(MethodInfo)) continue;
				string name = char.ToUpper(f.Name[0]) + f.Name.Substring(1);
				foreach (MethodInfo mi in Methods(type, name, m))
					if (mi.GetParameters().Length == 0) { f.SetValue(m, mi); break; }
			}
			messages[type] = m;
			return m;
		}

		static List<MethodInfo> Methods(Type type, string name, Messages m)
		{
			List<MethodInfo> list;
			if (m.named.TryGetValue(name, out list)) return list;
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(All))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == mi.GetBaseDefinition())) list.Add(mi);
			m.named[name] = list;
			return list;
		}

		internal static object Call(object target, MethodInfo m, object[] args = null)
		{
			if (m == null) return null;
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		static MethodInfo Pick(object target, string name, object value, out object[] args)
		{
			List<MethodInfo> list = Methods(target.GetType(), name, Info(target));
			MethodInfo best = null;
			foreach (MethodInfo mi in list)
			{
				ParameterInfo[] ps = mi.GetParameters();
				bool fits = value == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value);
				if (fits) { best = mi; break; }
				if (best == null) best = mi;
			}
			args = best == null || best.GetParameters().Length == 0 ? new object[0] : new object[] { value };
			return best;
		}

		internal static object Invoke(object target, string name, object value, bool required = true)
		{
			object[] args;
			MethodInfo m = Pick(target, name, value, out args);
			if (m == null && required) Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
			return Call(target, m, args);
		}

		internal static bool SendTo(Component c, string name, object value)
		{
			if (!(c is MonoBehaviour) || c.destroyed) return false;
			object[] args;
			MethodInfo m = Pick(c, name, value, out args);
			Call(c, m, args);
			return m != null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			if (owner.routines == null) owner.routines = new List<Coroutine>();
			owner.routines.Add(co);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			while (!co.done)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.Stop(); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.Stop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static void RunCoroutines(int phase)
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = coroutines[i];
				if (co.done) continue;
				if (!co.owner || !co.owner.go.activeInHierarchy) { co.Stop(); continue; }
				object w = co.wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = phase == 2;
				else if (phase != 0 || co.frame == Time.frameCount) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.until - 1e-4f;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else ready = true;
				if (ready) Step(co);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				Disable(g);
				DestroyTree(g);
				Transform p = g.transformRef.parentRef;
				if (p != null) p.children.Remove(g.transformRef);
			}
			else if (c is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (c != null)
			{
				if (c.enabledCalled) { c.enabledCalled = false; Call(c, Info(c).onDisable); }
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
				if (c.awoken) Call(c, Info(c).onDestroy);
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Disable(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.enabledCalled) { c.enabledCalled = false; Call(c, Info(c).onDisable); }
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			}
			foreach (Transform t in g.transformRef.children.ToArray()) Disable(t.go);
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.awoken && !c.destroyed) Call(c, Info(c).onDestroy);
				c.destroyed = true;
			}
			g.destroyed = true;
			foreach (Transform t in g.transformRef.children.ToArray()) DestroyTree(t.go);
		}

		internal static List<Object> Find(Type type, bool inactive, bool first)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject g in live)
			{
				if (g.destroyed || (!inactive && !g.activeInHierarchy)) continue;
				if (type == typeof(GameObject) || type == typeof(Object)) list.Add(g);
				else foreach (Component c in g.components) if (type.IsInstanceOfType(c)) list.Add(c);
				if (first && list.Count > 0) break;
			}
			return list;
		}

		internal static void Check(Object o)
		{
			if (o.destroyed) throw new MissingReferenceException("The object of type '" + o.GetType().Name + "' has been destroyed but you are still trying to access it.");
		}
	}
}
