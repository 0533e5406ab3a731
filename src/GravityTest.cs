/*
 * Each frame reads the gyroscope attitude, reorders its components and applies the result to
 * Device. It shows the Euler angles and gravity, and draws the gravity vector in Device's local
 * space. Calibrate stores the current X and Z angles as zero points for the Pitch and Yaw labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class GravityTest : MonoBehaviour
{
    public GameObject Device;
    public LineRenderer GravityAxis;
    public Text X;
    public Text Y;
    public Text Z;
    public Text Gravity;
    public Text RotationX;
    public Text RotationZ;

    public float XRotation = 0;
    public float ZRotation = 0;

    private float xCalibration;
    private float zCalibration;

    // Use this for initialization
    private void Awake ()
    {
        Input.gyro.enabled = true;
    }

    // Update is called once per frame
    private void Update ()
    {
        var r = Input.gyro.attitude;

        // Swaps y and z and negates w before the rotation is used anywhere.
        r = new Quaternion(r.x, r.z, r.y, -r.w);

        var frame = r.eulerAngles;

        X.text = "X: " + frame.x;
        Y.text = "Y: " + frame.y;
        Z.text = "Z: " + frame.z;
        Gravity.text = Input.gyro.gravity.ToString();

        Device.transform.localRotation = r;

        var gravity = Input.gyro.gravity;
        // Gravity's z is flipped, then it is mapped into Device's local space before the line is
        // drawn 5× long.
        gravity.z = -gravity.z;

        gravity = Device.transform.InverseTransformVector(gravity);

        GravityAxis.SetPosition(1, gravity*5);

        // Euler angles lie in 0–360, so the difference is wrapped into -180–180. For example,
        // frame.x 10 with calibration 350 gives 20.
        XRotation = Mathf.DeltaAngle(xCalibration, frame.x);
        ZRotation = Mathf.DeltaAngle(zCalibration, frame.z);
        
        RotationX.text = "Pitch: " + XRotation;
        RotationZ.text = "Yaw: " + ZRotation;
    }

    public void Calibrate()
    {
        var rotation = Device.transform.localRotation.eulerAngles;
        xCalibration = rotation.x;
        zCalibration = rotation.z;
    }
}
