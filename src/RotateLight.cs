using UnityEngine;

public class RotateLight : MonoBehaviour
{
    private readonly float Speed = 180F;

    // Use this for initialization
    void Start ()
    {
    
    }
	
    // Update is called once per frame
    void Update ()
    {
        transform.Rotate (Vector3.up, Speed * Time.deltaTime);
    }
}
