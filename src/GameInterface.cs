/*
 * Contract a game mode implements through its life cycle, from initialisation to cleanup, with
 * optional revive variants.
 */
using UnityEngine;

public interface GameInterface
{
	void Initialise();
	void Prepare(bool revive = false);
	void Begin(bool revive = false);
	void Reset(bool revive = false);
	void Pause();
	void Resume();
	void Die();
	void Cleanup();
	bool ShowPickups();
	Transform GetPlayerLocator();
	MonoBehaviour State();
}
