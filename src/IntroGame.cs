/*
 * Runs the opening scene. Initialise hides the player and freezes the demon and fog animators.
 * Prepare spawns the player at the demon and loads the level. Begin starts the animators, the
 * audio and a per-frame loop that updates the level around the demon until Fire1 issues
 * EnterCabin. Reset stops the loop and swaps the demon back for the player.
 */
using UnityEngine;
using System.Collections;

public class IntroGame : GameImplementation, GameInterface
{
	public GameObject Demon;
	public GameObject Fog;
	
	private AudioSource audioSource;
	
	private GameObject player;
	private InfiniteLevel level;
	
	private bool began;
	
	public MonoBehaviour State()
	{
		return null;
	}
	
	public bool ShowPickups()
	{
		return false;
	}
	
	public Transform GetPlayerLocator()
	{
		return Demon.transform;
	}
	
	public void Initialise()
	{
		// Cache audio source
		audioSource = GetComponent<AudioSource>();
		
		// Hide player
		player = eventHandler.gameObject;
		player.SetActive(false);
		
		// Show demon
		Demon.SetActive(true);
		Demon.GetComponent<Animator>().enabled = false;
		Fog.GetComponent<Animator>().enabled = false;
		level = GetComponentInChildren<InfiniteLevel>();
	}
	
	public void Prepare(bool revive)
	{
		level.SpawnPlayer(Demon.transform.position);
		level.LoadLevel(true);
	}
	
	public void Begin(bool revive)
	{
		StartCoroutine(updateGame());
		
		Demon.GetComponent<Animator>().enabled = true;
		Fog.GetComponent<Animator>().enabled = true;
		audioSource.Play();
		
		began = true;
	}
	
	public void Pause() {}
	public void Resume() {}
	public void Die() {}
	
	public void Reset(bool revive)
	{
		StopAllCoroutines();
				
		Demon.SetActive(false);
		player.SetActive(true);
	}

	public void Cleanup()
	{
		PoolManager.PrintStats();
		PoolManager.Cleanup(true);
		Resources.UnloadUnusedAssets();
	}
	
	private IEnumerator updateGame()
	{
		while (true)
		{
			level.UpdateLevel(Demon.transform.position, false);
			
			// began gates the command so Fire1 sends EnterCabin only once per Begin, while the
			// loop keeps updating the level until Reset stops it.
			if (Input.GetButtonDown("Fire1") && began)
			{
				GameLoop.ExecuteCommand(GameCommand.EnterCabin);
				
				began = false;
			}

			yield return null;
		}
	}
}
