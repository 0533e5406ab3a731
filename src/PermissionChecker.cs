/*
 * Requests the Android disk permission at start and loads the LoadingScreen scene once it is
 * granted. On refusal it shows a localized native dialog: a YES answer repeats the request and a
 * NO answer quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PermissionChecker : MonoBehaviour 
{
	public Object Reference;

	void Start()
	{
		requestPermissions ();
	}

	private void requestPermissions()
	{	
		PermissionGranter.PermissionRequestCallback += OnRequiredPermissions;
		PermissionGranter.GrantPermission (PermissionGranter.AndroidRuntimePermission.DISK);
	}

	private void OnRequiredPermissions(bool granted)
	{
		// Unsubscribing first keeps a retried request from subscribing the handler twice.
		PermissionGranter.PermissionRequestCallback -= OnRequiredPermissions;

		if (granted) {
			SceneManager.LoadScene ("LoadingScreen");
		} else {		
			MobileNativeDialog dialog = new MobileNativeDialog (Translate.Text("Dialogs/PERMISSION_TITLE"), Translate.Text("Dialogs/PERMISSION_MESSAGE"), Translate.Text("Dialogs/PERMISSION_RETRY"), Translate.Text("Dialogs/PERMISSION_QUIT"));
			dialog.OnComplete += OnDialogResult;
		}
	}

	private void OnDialogResult(MNDialogResult dialogResult)
	{
		if (dialogResult == MNDialogResult.YES) {
			requestPermissions ();
		}

		if (dialogResult == MNDialogResult.NO) {
			Application.Quit ();
		}
	}
}
