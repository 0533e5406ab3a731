// Replacement for UFPS: callbacks after a delay in game time, run by a hidden object kept across scene loads.
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
	public delegate void Callback();

	public class Handle
	{
		internal float DueTime;
		internal Callback Callback;

		public bool Active { get; internal set; }

		public void Cancel()
		{
			Active = false;
		}
	}

	static vp_Timer driver;
	static List<Handle> handles = new List<Handle>();

	/// <summary>
	/// This stub runs each callback once, whereas UFPS's timer also supports repeated iterations
	/// and intervals.
	/// </summary>
	public static void In(float delay, Callback callback, Handle handle = null)
	{
		if (driver == null)
		{
			GameObject go = new GameObject("vp_Timer");
			go.hideFlags = HideFlags.HideInHierarchy;
			DontDestroyOnLoad(go);
			driver = go.AddComponent<vp_Timer>();
		}
		if (handle == null)
			handle = new Handle();
		handle.DueTime = Time.time + delay;
		handle.Callback = callback;
		handle.Active = true;
		if (!handles.Contains(handle))
			handles.Add(handle);
	}

	void Update()
	{
		foreach (Handle handle in handles.ToArray())
			if (handle.Active && Time.time >= handle.DueTime)
			{
				handle.Active = false;
				handle.Callback();
			}
		handles.RemoveAll(handle => !handle.Active);
	}
}
