/*
 * Each LateUpdate, while the shared static Targethair.Target is set, this code turns the main
 * camera toward that target and moves this UI element over the target's on-screen position within
 * the parent canvas. The Dead and Countdown handlers only switch the camera turning off or on; the
 * element keeps following the target either way.
 */
using UnityEngine;

public class FollowTarget : UFPSBehaviour
{
    public float TrackingSpeed = 4f;
    private bool trackTargets = true;
    private Camera cam;
    private RectTransform gui;

    // Use this for initialization
    void Start()
    {
        register = true;

        cam = Camera.main;
        gui = GetComponentInParent<Canvas>().transform as RectTransform;
    }

    protected virtual void OnStart_Dead()
    {
        // Only the camera turning stops here; the position update below still runs.
        trackTargets = false;
    }

    protected virtual void OnStop_Dead()
    {
        trackTargets = true;
    }

    protected virtual void OnStop_Countdown()
    {
        trackTargets = true;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Targethair.Target)
        {
            if (trackTargets)
            {
                Vector3 dir = Targethair.Target.transform.position - cam.transform.position;
                Quaternion newRot = Quaternion.LookRotation(dir);
                // Lerp by TrackingSpeed times frame time eases rather than turns at fixed speed:
                // at 4 and 0.016 s it covers about 6.4% of the remaining rotation per frame.
                cam.transform.rotation = Quaternion.Lerp(cam.transform.rotation, newRot, TrackingSpeed * Time.smoothDeltaTime);
            }

            Vector3 targetPosition = Targethair.Target.position;
            Vector3 targetScreenPos = cam.WorldToViewportPoint(targetPosition);
            Vector3 pos;
            // Viewport 0..1 becomes an offset from the canvas middle: for a 1920-wide rect,
            // viewport x 0.75 gives 1440 − 960 = 480.
            pos.x = (gui.rect.width * targetScreenPos.x) - (gui.rect.width / 2);
            pos.y = (gui.rect.height * targetScreenPos.y) - (gui.rect.height / 2);
            pos.z = 0.0f;
            transform.localPosition = pos;
        }
    }
}
