// Service stand-in: Everyplay video recording; supported and ready, keeps the recording and face cam state.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Support and readiness are always reported true, and recording and the face cam session are kept
/// only as flags. Face cam permission is granted at once with a true event, while playback, sharing
/// and metadata only log.
/// </summary>
public static class Everyplay
{
	public static event Action<bool> FaceCamRecordingPermission;

	static bool recording;
	static bool faceCamPermission;
	static bool faceCamSession;

	public static void SetDisableSingleCoreDevices(bool disable)
	{
	}

	public static void SetLowMemoryDevice(bool lowMemory)
	{
	}

	public static bool IsSupported()
	{
		return true;
	}

	public static bool IsRecordingSupported()
	{
		return true;
	}

	public static bool IsReadyForRecording()
	{
		return true;
	}

	public static void StartRecording()
	{
		recording = true;
	}

	public static void StopRecording()
	{
		recording = false;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static bool FaceCamIsAudioRecordingSupported()
	{
		return true;
	}

	public static bool FaceCamIsRecordingPermissionGranted()
	{
		return faceCamPermission;
	}

	public static void FaceCamRequestRecordingPermission()
	{
		faceCamPermission = true;
		if (FaceCamRecordingPermission != null)
		{
			FaceCamRecordingPermission(true);
		}
	}

	public static void FaceCamSetPreviewVisible(bool visible)
	{
	}

	public static void FaceCamSetAudioOnly(bool audioOnly)
	{
	}

	public static void FaceCamStartSession()
	{
		faceCamSession = true;
	}

	public static void FaceCamStopSession()
	{
		faceCamSession = false;
	}

	public static bool FaceCamIsSessionRunning()
	{
		return faceCamSession;
	}

	public static void PlayLastRecording()
	{
		Debug.Log("Everyplay: PlayLastRecording");
	}

	public static void ShowSharingModal()
	{
		Debug.Log("Everyplay: ShowSharingModal");
	}

	public static void ShowWithPath(string path)
	{
		Debug.Log("Everyplay: ShowWithPath " + path);
	}

	public static void SetMetadata(Dictionary<string, object> data)
	{
		Debug.Log("Everyplay: SetMetadata " + data.Count + " values");
	}
}
