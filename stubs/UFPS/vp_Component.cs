// Replacement for UFPS: the base of the player's components, registered with the event handler above them while enabled.
using UnityEngine;

public class vp_Component : MonoBehaviour
{
	vp_EventHandler eventHandler;
	AudioSource audioSource;

	public vp_EventHandler EventHandler
	{
		get
		{
			if (eventHandler == null)
				eventHandler = GetComponentInParent<vp_EventHandler>();
			return eventHandler;
		}
	}

	public AudioSource Audio
	{
		get
		{
			if (audioSource == null)
				audioSource = GetComponent<AudioSource>();
			return audioSource;
		}
	}

	public Transform Transform { get { return transform; } }
	public Transform Parent { get { return transform.parent; } }
	public Transform Root { get { return transform.root; } }

	// the frame time relative to a 60 fps frame
	public float Delta { get { return Time.deltaTime * 60f; } }

	protected virtual void Awake()
	{
	}

	protected virtual void OnEnable()
	{
		if (EventHandler != null)
			EventHandler.Register(this);
	}

	protected virtual void OnDisable()
	{
		if (EventHandler != null)
			EventHandler.Unregister(this);
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void FixedUpdate()
	{
	}

	protected virtual void LateUpdate()
	{
	}

	public void RefreshDefaultState()
	{
	}
}
