using UnityEngine;

public class BreakableTree : MonoBehaviour
{
    Rigidbody rigidBody;

    // Use this for initialization
    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Break()
    {
        rigidBody.isKinematic = false;
        rigidBody.useGravity = true;
        rigidBody.WakeUp();
    }
}
