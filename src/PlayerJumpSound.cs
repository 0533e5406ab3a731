/*
 * Plays the jump audio at the player's position when a jump starts.
 */
using UnityEngine;

public class PlayerJumpSound : vp_Component 
{
	public AudioCollection JumpAudio;	

	protected virtual void OnStart_Jump()
	{
		if(JumpAudio != null)
		{
			JumpAudio.Play(transform.position);
		}
	}
}
