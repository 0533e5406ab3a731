/*
 * Holds the intro's door animator and welcome sound, and fires the door's Close trigger.
 */
using UnityEngine;

public class IntroCabin : MonoBehaviour
{
	public Animator Door;
	public AudioCollection Welcome;

	public void StartDoorCloseAnimation()
	{
		Door.SetTrigger("Close");
	}
}
