// Service stand-in: Android runtime permissions; every request is granted.
using System;

public static class PermissionGranter
{
	public enum AndroidRuntimePermission
	{
		DISK,
		RequestRecordAudio,
		RequestCamera
	}

	public static event Action<bool> PermissionRequestCallback;

	public static void GrantPermission(AndroidRuntimePermission permission)
	{
		if (PermissionRequestCallback != null)
		{
			PermissionRequestCallback(true);
		}
	}
}
