// Engine stand-in: virtual time, coroutines and their yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static double scaled, unscaled;
		public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
		public static float fixedDeltaTime = 0.02f, timeScale = 1;
		public static int frameCount;
		/// <summary>
		/// Follows the per-frame clock, not the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }

		/// <summary>
		/// Each frame adds a fixed 0.02 s, scaled by timeScale, whatever real time passed, while
		/// Unity measures the real frame time.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = 0.02f;
			deltaTime = 0.02f * timeScale;
			unscaledTime = (float)(unscaled += unscaledDeltaTime);
			time = (float)(scaled += deltaTime);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;

		internal void Stop()
		{
			done = true;
			owner.routines.Remove(this);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float until = -1;
		public float waitTime;
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (until < 0) until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < until) return true;
				until = -1;
				return false;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete()
		{
			progress = 1;
			isDone = true;
		}
	}
}
