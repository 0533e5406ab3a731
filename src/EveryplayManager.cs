/*
 * Keeps one persistent Everyplay host object, created before the first scene loads, and wraps
 * Everyplay recording, facecam, playback and sharing calls in static methods. StartRecording
 * honours the game's Everyplay setting and facecam mode. StopRecording ends the recording and any
 * facecam session independently of each other.
 */
using UnityEngine;

public class EveryplayManager:MonoBehaviour 
{
	private static EveryplayManager instance = null;

	
	private static void createInstance()
	{
		if ( instance == null )
		{
			// An existing component in the scene is reused as it is; only a newly created one is
			// made persistent and applies the device settings.
			instance = GameObject.FindObjectOfType<EveryplayManager>();
			
			if ( instance == null )
			{
				var go = new GameObject("Everyplay");
				instance = go.AddComponent<EveryplayManager>();
				
				DontDestroyOnLoad(instance);

				
				Everyplay.SetDisableSingleCoreDevices(true);
				// Devices reporting 1024 MB of system memory or less are flagged as low-memory.
				Everyplay.SetLowMemoryDevice((SystemInfo.systemMemorySize <= 1024));
			}
		}
	}

	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	static void InitialiseOnLoad()
	{
		createInstance();
	}

	public static EveryplayManager Instance
	{
		get
		{
			if ( instance == null )
				createInstance();
			return instance;
		}
	}

	public static void StartRecording()
	{
		// Recording starts only when it is enabled in settings and Everyplay reports general
		// support, recording support and readiness; any facecam session is set up before recording
		// begins.
		if(GameSettings.EveryplayEnabled && Everyplay.IsSupported () && Everyplay.IsRecordingSupported() && Everyplay.IsReadyForRecording())
		{
			switch(GameSettings.FacecamMode)
			{
			// Mode 0 records without facecam, 1 records microphone audio only, and 2 also shows
			// the camera preview. Both facecam modes need audio support and granted permission;
			// without them, recording still goes ahead with no facecam.
			case 0:
				//No Facecam
				break;
			case 1:
				//Audio only
				if(Everyplay.FaceCamIsAudioRecordingSupported () && Everyplay.FaceCamIsRecordingPermissionGranted())
				{
					Everyplay.FaceCamSetPreviewVisible(false);
					Everyplay.FaceCamSetAudioOnly(true);
					Everyplay.FaceCamStartSession();
				}

				break;
			case 2:
				//Preview & Audio
				if(Everyplay.FaceCamIsAudioRecordingSupported () && Everyplay.FaceCamIsRecordingPermissionGranted())
				{
					Everyplay.FaceCamSetPreviewVisible(true);
					Everyplay.FaceCamSetAudioOnly(false);
					Everyplay.FaceCamStartSession();
				}

				break;
			}

			Everyplay.StartRecording();
		}
	}

	public static void StopRecording()
	{
		if(Everyplay.IsRecording())
		{
			Everyplay.StopRecording();
		}

		if(Everyplay.FaceCamIsSessionRunning())
		{
			Everyplay.FaceCamStopSession();
		}
	}

	public static void OpenEditor()
	{
		Everyplay.PlayLastRecording();
	}

	public static void Share()
	{
		Everyplay.ShowSharingModal();
	}
}
