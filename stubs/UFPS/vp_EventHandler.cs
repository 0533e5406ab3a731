// Replacement for UFPS: the event handler and its events (values, messages, activities) bound by member name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class vp_Event
{
	internal abstract void Bind(string prefix, MemberInfo member, object target, bool bind);

	protected static Delegate Make(Type type, object target, MethodInfo method)
	{
		return method == null ? null : Delegate.CreateDelegate(type, target, method, false);
	}
}

public class vp_Value<V> : vp_Event
{
	public Func<V> Get = () => default(V);
	public Action<V> Set = value => { };

	internal override void Bind(string prefix, MemberInfo member, object target, bool bind)
	{
		PropertyInfo property = member as PropertyInfo;
		if (prefix != "OnValue_" || property == null)
			return;
		Func<V> get = (Func<V>)Make(typeof(Func<V>), target, property.GetGetMethod(true));
		Action<V> set = (Action<V>)Make(typeof(Action<V>), target, property.GetSetMethod(true));
		if (bind)
		{
			Get = get ?? Get;
			Set = set ?? Set;
			return;
		}
		if (get != null && get.Equals(Get))
			Get = () => default(V);
		if (set != null && set.Equals(Set))
			Set = value => { };
	}
}

public class vp_Message : vp_Event
{
	public Action Send = () => { };

	internal override void Bind(string prefix, MemberInfo member, object target, bool bind)
	{
		Action send = prefix == "OnMessage_" ? (Action)Make(typeof(Action), target, member as MethodInfo) : null;
		if (send != null)
			Send = bind ? Send + send : Send - send ?? (() => { });
	}
}

public class vp_Message<V> : vp_Event
{
	public Action<V> Send = value => { };

	internal override void Bind(string prefix, MemberInfo member, object target, bool bind)
	{
		Action<V> send = prefix == "OnMessage_" ? (Action<V>)Make(typeof(Action<V>), target, member as MethodInfo) : null;
		if (send != null)
			Send = bind ? Send + send : Send - send ?? (value => { });
	}
}

public class vp_Activity : vp_Event
{
	public Action StartCallbacks, StopCallbacks;
	public Func<bool> StartConditions, StopConditions;
	public object Argument;
	public float AutoDuration;
	public bool Active { get; private set; }
	float nextAllowedStart;
	vp_Timer.Handle timer = new vp_Timer.Handle();

	internal override void Bind(string prefix, MemberInfo member, object target, bool bind)
	{
		MethodInfo method = member as MethodInfo;
		if (prefix == "OnStart_")
			StartCallbacks = (Action)Combine(StartCallbacks, Make(typeof(Action), target, method), bind);
		else if (prefix == "OnStop_")
			StopCallbacks = (Action)Combine(StopCallbacks, Make(typeof(Action), target, method), bind);
		else if (prefix == "CanStart_")
			StartConditions = (Func<bool>)Combine(StartConditions, Make(typeof(Func<bool>), target, method), bind);
		else if (prefix == "CanStop_")
			StopConditions = (Func<bool>)Combine(StopConditions, Make(typeof(Func<bool>), target, method), bind);
	}

	static Delegate Combine(Delegate list, Delegate d, bool bind)
	{
		return d == null ? list : bind ? Delegate.Combine(list, d) : Delegate.Remove(list, d);
	}

	static bool Allowed(Func<bool> conditions)
	{
		if (conditions != null)
			foreach (Func<bool> condition in conditions.GetInvocationList())
				if (!condition())
					return false;
		return true;
	}

	public void Start(float duration = 0)
	{
		Active = true;
		timer.Cancel();
		if (StartCallbacks != null)
			StartCallbacks();
		if (duration <= 0)
			duration = AutoDuration;
		if (duration > 0 && Active)
			vp_Timer.In(duration, () => Stop(), timer);
	}

	public void Stop(float nextAllowedStartDelay = 0)
	{
		if (!Active)
			return;
		Active = false;
		timer.Cancel();
		nextAllowedStart = Time.time + nextAllowedStartDelay;
		if (StopCallbacks != null)
			StopCallbacks();
	}

	public bool TryStart(bool startIfAllowed = true)
	{
		if (Active || Time.time < nextAllowedStart || !Allowed(StartConditions))
			return false;
		if (startIfAllowed)
			Start();
		return true;
	}

	public bool TryStart<T>(T argument)
	{
		object previous = Argument;
		Argument = argument;
		if (TryStart(true))
			return true;
		Argument = previous;
		return false;
	}

	public bool TryStop(bool stopIfAllowed = true)
	{
		if (!Active || !Allowed(StopConditions))
			return false;
		if (stopIfAllowed)
			Stop();
		return true;
	}
}

public class vp_Activity<V> : vp_Activity
{
}

public class vp_EventHandler : MonoBehaviour
{
	Dictionary<string, vp_Event> events = new Dictionary<string, vp_Event>();
	HashSet<object> registered = new HashSet<object>(ReferenceEqualityComparer.Instance);

	// the event fields exist from construction, so objects may register before this handler awakes
	public vp_EventHandler()
	{
		foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (typeof(vp_Event).IsAssignableFrom(field.FieldType))
			{
				vp_Event e = (vp_Event)Activator.CreateInstance(field.FieldType);
				field.SetValue(this, e);
				events[field.Name] = e;
			}
	}

	public void Register(object target)
	{
		if (target != null && registered.Add(target))
			Bind(target, true);
	}

	public void Unregister(object target)
	{
		if (target != null && registered.Remove(target))
			Bind(target, false);
	}

	/// <summary>
	/// Only the OnValue_, OnMessage_, OnStart_, OnStop_, CanStart_ and CanStop_ prefixes bind
	/// anything here, whereas UFPS also binds further ones, such as OnAttempt_ for its attempt
	/// events.
	/// </summary>
	void Bind(object target, bool bind)
	{
		HashSet<string> seen = new HashSet<string>();
		for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
			foreach (MemberInfo member in type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				int split = member.Name.IndexOf('_');
				vp_Event e;
				if ((member is MethodInfo || member is PropertyInfo) && split > 0 && seen.Add(member.Name) && events.TryGetValue(member.Name.Substring(split + 1), out e))
					e.Bind(member.Name.Substring(0, split + 1), member, target, bind);
			}
	}
}
