/*
 * Builds four line renderers: red, green and blue world axes of length 5, plus a black gravity
 * line. Each frame it orients the camera from the gyroscope attitude, with a 180° roll in its own
 * space followed by a (90, 90, 0) world rotation. It then places the camera 10 units back along
 * its forward axis so it always faces the origin, and shows the Euler angles and gravity.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GyroTest : MonoBehaviour
{
    public Camera Camera;
    public Text X;
    public Text Y;
    public Text Z;
    public Text Gravity;

    private List<GameObject> axis;

    private List<LineRenderer> renderers;

    private void Awake ()
    {
        axis = new List<GameObject>();

        axis.Add(new GameObject("X", typeof(LineRenderer)));
        axis.Add(new GameObject("Y", typeof(LineRenderer)));
        axis.Add(new GameObject("Z", typeof(LineRenderer)));
        axis.Add(new GameObject("gravity", typeof(LineRenderer)));

        // One shared vertex-colour material lets the SetColors colours show on every line.
        var material = new Material(Shader.Find("Unlit/VertexColor"));

        renderers = new List<LineRenderer>();

        foreach (var a in axis)
        {
            var r = a.GetComponent<LineRenderer>();
            r.SetVertexCount(2);
            // Every line starts at the world origin; only its end point differs.
            r.SetPosition(0, Vector3.zero);
            r.SetWidth(0.25f, 0.25f);
            r.sharedMaterial = material;

            renderers.Add(r);
        }

        renderers[0].SetColors(Color.red, Color.red);
        renderers[0].SetPosition(1, Vector3.right * 5);

        renderers[1].SetColors(Color.green, Color.green);
        renderers[1].SetPosition(1, Vector3.up * 5);

        renderers[2].SetColors(Color.blue, Color.blue);
        renderers[2].SetPosition(1, Vector3.forward * 5);

        renderers[3].SetColors(Color.black, Color.black);

        Input.gyro.enabled = true;
    }

    private void Update()
    {
        Camera.transform.rotation = Input.gyro.attitude;
        Camera.transform.Rotate(0, 0, 180, Space.Self);
        Camera.transform.Rotate(90, 90, 0, Space.World);
        // Setting the position to -forward × 10 keeps the camera at distance 10, looking at the
        // origin.
        Camera.transform.position = Camera.transform.forward*-10;

        var frame = Camera.transform.eulerAngles;

        X.text = "X: " + frame.x;
        Y.text = "Y: " + frame.y;
        Z.text = "Z: " + frame.z;
        Gravity.text = Input.gyro.gravity.ToString();
        
        // Gravity is drawn 5× long in world space, without mapping into the camera's frame.
        renderers[3].SetPosition(1, Input.gyro.gravity*5);
    }
}
