// Engine stand-in: Animator and legacy Animation keep parameters and the current state; nothing is drawn. An Animator follows the transitions its controller declares.
using System.Collections.Generic;
using System.IO.Hashing;
using System.Text;

namespace UnityEngine
{
	// the state machine the scene code declares: a state leaves on its trigger, or when its clip ends where no trigger is named; "Any" leaves any state
	public class RuntimeAnimatorController : Object
	{
		public List<(string From, string Trigger, string To)> Transitions = new List<(string, string, string)>();
		public Dictionary<string, float> Lengths = new Dictionary<string, float>();
		// degrees the root turns about y over a state's clip, and the child active only while a state plays
		public Dictionary<string, float> Turns = new Dictionary<string, float>();
		public Dictionary<string, string> Shows = new Dictionary<string, string>();
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		/// <summary>
		/// The Animator here never calls this, whereas Unity calls it when a state is entered.
		/// </summary>
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		internal float start;
		internal float speed;
		internal float clipLength;

		public int shortNameHash { get { return Animator.StringToHash(shortName); } }
		public int fullPathHash { get { return Animator.StringToHash(name); } }
		public float normalizedTime { get { return (Time.time - start) * speed / length; } }
		public float length { get { return clipLength == 0f ? 1f : clipLength; } }
		internal string shortName { get { return name.Substring(name.LastIndexOf('.') + 1); } }
	}

	public class Animator : Behaviour
	{
		static Dictionary<int, string> names = new Dictionary<int, string>();
		public RuntimeAnimatorController runtimeAnimatorController;
		public Vector3 RootVelocity;
		public Vector3 deltaPosition;
		public Quaternion deltaRotation = Quaternion.identity;
		float animSpeed = 1f;
		string state = "Base Layer.Entry";
		float stateStart;
		Dictionary<int, object> parameters = new Dictionary<int, object>();

		public static int StringToHash(string name)
		{
			int h = (int)Crc32.HashToUInt32(Encoding.UTF8.GetBytes(name));
			names[h] = name;
			return h;
		}

		public float speed
		{
			get { return animSpeed; }
			set
			{
				AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
				stateStart = Time.time - info.normalizedTime * info.length / (value == 0f ? 1f : value);
				animSpeed = value;
			}
		}

		public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
		public void SetTrigger(int id) { parameters[id] = true; }
		public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
		public void SetBool(int id, bool value) { parameters[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { object v; return parameters.TryGetValue(id, out v) && (bool)v; }
		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { parameters[id] = value; }

		/// <summary>
		/// Unlike Unity, the layer is ignored and any name is accepted, even one the controller
		/// never declares; the switch is immediate, with no blend.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			Show(false);
			state = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
			stateStart = Time.time - normalizedTime * GetCurrentAnimatorStateInfo(0).length / (animSpeed == 0f ? 1f : animSpeed);
			Show(true);
		}

		void Show(bool active)
		{
			string child;
			if (runtimeAnimatorController != null && runtimeAnimatorController.Shows.TryGetValue(GetCurrentAnimatorStateInfo(0).shortName, out child))
				transform.Find(child).gameObject.SetActive(active);
		}

		// takes the first transition out of the current state whose trigger is set (and resets it) or, without a trigger, whose clip has ended
		void Transit()
		{
			AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
			float turn;
			if (runtimeAnimatorController.Turns.TryGetValue(info.shortName, out turn) && info.normalizedTime < 1f)
				transform.Rotate(0f, turn * animSpeed * Time.deltaTime / info.length, 0f);
			foreach (var t in runtimeAnimatorController.Transitions)
				if ((t.From == info.shortName || t.From == "Any") && (t.Trigger == null ? info.normalizedTime >= 1f : GetBool(t.Trigger)))
				{
					if (t.Trigger != null)
						ResetTrigger(t.Trigger);
					Play(t.To);
					return;
				}
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
		{
			string n;
			Play(names.TryGetValue(stateNameHash, out n) ? n : stateNameHash.ToString(), layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo { name = state, start = stateStart, speed = animSpeed };
			if (runtimeAnimatorController != null)
				runtimeAnimatorController.Lengths.TryGetValue(info.shortName, out info.clipLength);
			return info;
		}

		internal static void Step()
		{
			foreach (Animator a in Object.FindObjectsOfType<Animator>())
			{
				if (!a.enabled || !a.gameObject.activeInHierarchy)
					continue;
				a.deltaPosition = a.transform.rotation * a.RootVelocity * (a.animSpeed * Time.deltaTime);
				Physics.Send(a.gameObject, "OnAnimatorMove", null);
				if (a.runtimeAnimatorController != null)
					a.Transit();
			}
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		internal bool playing;
		internal float start;

		public float length { get { return clip != null ? clip.length : 1f; } }
		public float time
		{
			get { return playing ? (Time.time - start) * speed : 0f; }
			set { start = Time.time - value / (speed == 0f ? 1f : speed); }
		}
		public float normalizedTime
		{
			get { return time / length; }
			set { time = value * length; }
		}
		internal bool Running { get { return playing && time < length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// Unity gives null for a name it does not hold; here an unknown name makes a new state.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
					states[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : null };
				return s;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
					if (s.Running)
						return true;
				return false;
			}
		}

		/// <summary>
		/// Always returns true; Unity returns false when the animation cannot be played.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			Stop();
			s.playing = true;
			s.start = Time.time;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
				s.playing = false;
		}

		/// <summary>
		/// Applies no pose, unlike Unity, which samples the current animation states onto the
		/// object.
		/// </summary>
		public void Sample()
		{
		}
	}
}
