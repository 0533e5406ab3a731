/*
 * Logs the screen orientation and autorotate flags once. Then, whenever the device orientation
 * reading changes, it sets this object's local rotation to a fixed pose for that orientation, but
 * only if autorotation to it is allowed.
 */
using UnityEngine;

public class DeviceOrientationAdjustment : MonoBehaviour
{
    /// <summary>
    /// The enum's default value is Unknown, so the first reading of any other orientation counts as
    /// a change.
    /// </summary>
    private DeviceOrientation orientation = new DeviceOrientation();

    // Use this for initialization
    void Start()
    {
        Debug.Log("ScreenOrientation: " + Screen.orientation);
        Debug.Log("AutoRotateToPortrait: " + Screen.autorotateToPortrait);
        Debug.Log("AutorotateToPortraitUpsideDown: " + Screen.autorotateToPortraitUpsideDown);
        Debug.Log("AutorotateToLandscapeRight: " + Screen.autorotateToLandscapeRight);
        Debug.Log("AutorotateToLandscapeLeft: " + Screen.autorotateToLandscapeLeft);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.deviceOrientation != orientation)
        {
            // FaceUp, FaceDown and Unknown have no case, so the rotation stays as it was.
            switch (Input.deviceOrientation)
            {
                case DeviceOrientation.Portrait:
                    if (Screen.autorotateToPortrait)
                    {
                        Debug.Log("autorotateToPortrait");
                        // Every pose tilts 90 degrees about X and differs only in Y: 0, 180, -90
                        // or 90.
                        transform.localRotation = Quaternion.Euler(90, 0, 0);
                    }
                    break;

                case DeviceOrientation.PortraitUpsideDown:
                    if (Screen.autorotateToPortraitUpsideDown)
                    {
                        Debug.Log("autorotateToPortraitUpsideDown");
                        transform.localRotation = Quaternion.Euler(90, 180, 0);
                    }
                    break;

                case DeviceOrientation.LandscapeLeft:
                    if (Screen.autorotateToLandscapeLeft)
                    {
                        Debug.Log("autorotateToLandscapeLeft");
                        transform.localRotation = Quaternion.Euler(90, -90, 0);
                    }
                    break;

                case DeviceOrientation.LandscapeRight:
                    if (Screen.autorotateToLandscapeRight)
                    {
                        Debug.Log("autorotateToLandscapeRight");
                        transform.localRotation = Quaternion.Euler(90, 90, 0);
                    }
                    break;
            }
            // Recorded even when autorotation is disallowed, so the same reading is not handled
            // again on every frame.
            orientation = Input.deviceOrientation;
        }
    }
}
