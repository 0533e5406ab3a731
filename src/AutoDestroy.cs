/*
 * Destroys its object Duration seconds after Start; Cleanup recycles every active object tagged
 * AutoDestroy through the pool manager.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float Duration;

	void Start ()
	{
        Destroy(gameObject, Duration);
    }

    public static void Cleanup()
    {
        var activeObjects = GameObject.FindGameObjectsWithTag("AutoDestroy");
        foreach (var obj in activeObjects)
        {
            obj.Recycle();
        }
    }
}
