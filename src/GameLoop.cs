/*
 * Runs the game's top-level state machine. Awake builds a table that maps each allowed (state,
 * command) pair to a next state and a handler, and each handler forwards to GameManager.
 * ExecuteCommand goes through the instance stored in Awake, records the previous state, switches
 * state before running the handler, and logs and ignores any pair not in the table. Entering the
 * cabin also moves a sampled weapon into GameData.OfferedWeapon.
 */
using UnityEngine;
using System.Collections.Generic;


public enum GameState {
	TitleScreen,
	Setup,
	Intro,
	Cabin,
	Started,
	Paused,
	Died,
	GameOver
}

public enum GameCommand {
	ShowSetup,
	ShowIntro,
	EnterCabin,
	StartGame,
	Revive,
	Pause,
	Resume,
	SwitchLevel,
	Die,
	EndGame
}

public class GameLoop : MonoBehaviour {
	
	public static GameState CurrentState {
		get;
		private set;
	}

	public static GameState PreviousState {
		get;
		private set;
	}

	/// <summary>
	/// Serves as the dictionary key. Equals and GetHashCode compare both fields, so the new key
	/// built in executeCommand matches the entry built in Awake.
	/// </summary>
	private class StateTransition {
		readonly GameState CurrentState;
		readonly GameCommand Command;
	
		public StateTransition(GameState currentState, GameCommand command) {
			CurrentState = currentState;
			Command = command;
		}
	
		public override int GetHashCode() {
			return 17 + 31 * CurrentState.GetHashCode() + 31 * Command.GetHashCode();
		}
	
		public override bool Equals(object obj) {
			StateTransition other = obj as StateTransition;
			return other != null && this.CurrentState == other.CurrentState && this.Command == other.Command;
		}
	}

	private class TransitionResult {
		public readonly GameState NewState;
		public readonly System.Action Action;

		public TransitionResult(GameState newState, System.Action action) {
			NewState = newState;
			Action = action;
		}
	}

	private Dictionary<StateTransition, TransitionResult> transitions;

	private static GameLoop instance;

	
	private GameManager manager;

	void Awake() {
		instance = this;

		transitions = new Dictionary<StateTransition, TransitionResult>() {
			{ new StateTransition(GameState.TitleScreen, GameCommand.ShowIntro),	new TransitionResult(GameState.Intro,		showIntro) },
			{ new StateTransition(GameState.TitleScreen, GameCommand.ShowSetup),	new TransitionResult(GameState.Setup,		showSetup) },
			{ new StateTransition(GameState.Setup, GameCommand.ShowIntro),			new TransitionResult(GameState.Intro,		showIntro) },
			{ new StateTransition(GameState.Intro, GameCommand.EnterCabin),			new TransitionResult(GameState.Cabin,		enterCabin) },
			{ new StateTransition(GameState.Cabin, GameCommand.StartGame),			new TransitionResult(GameState.Started,		startGame) },
			{ new StateTransition(GameState.Started, GameCommand.Pause),			new TransitionResult(GameState.Paused,		pause) },
			{ new StateTransition(GameState.Started, GameCommand.SwitchLevel),		new TransitionResult(GameState.Started,		switchLevel) },
			{ new StateTransition(GameState.Started, GameCommand.Die),				new TransitionResult(GameState.Died,		die) },
			{ new StateTransition(GameState.Paused, GameCommand.Resume),			new TransitionResult(GameState.Started,		resume) },
			{ new StateTransition(GameState.Paused, GameCommand.EnterCabin),		new TransitionResult(GameState.Cabin,		enterCabin) },
			{ new StateTransition(GameState.Died, GameCommand.Revive),				new TransitionResult(GameState.Started,		revive) },
			{ new StateTransition(GameState.Died, GameCommand.EndGame),				new TransitionResult(GameState.GameOver,	endGame) },
			{ new StateTransition(GameState.GameOver, GameCommand.EnterCabin),		new TransitionResult(GameState.Cabin,		enterCabin) }
		};

		// Uses the GameManager on the same GameObject, adding one if none is present.
		manager = GetComponent<GameManager>();
		if(manager == null) {
			manager = gameObject.AddComponent<GameManager>();
		}
		// PreviousState keeps its default, which is TitleScreen, the first enum value.
		CurrentState = GameState.TitleScreen;
	}

	public static void ExecuteCommand(GameCommand command) {
		// Unity's bool conversion treats a destroyed instance as missing too, so commands sent
		// then are logged and dropped.
		if(instance) {
			instance.executeCommand(command);
		} else {
			Debug.LogWarning("GameLoop not initialised");
		}
	}

	private void executeCommand(GameCommand command) {
		StateTransition transition = new StateTransition(CurrentState, command);
		TransitionResult result;
		if(transitions.TryGetValue(transition, out result)) {
			// The state changes before the handler runs, so handlers see the new state.
			// SwitchLevel keeps Started, and PreviousState becomes Started as well.
			PreviousState = CurrentState;
			CurrentState = result.NewState;
			result.Action();
		} else {
			Debug.Log("Invalid transition: " + CurrentState + " -> " + command);
		}
	}

	private void showSetup() {
		manager.ShowSetup();
	}

	private void showIntro() {
		manager.ShowIntro();
	}

	private void enterCabin() {
		// Assigning null through the setter re-locks the sampled item and rebuilds the weapon
		// pools before GameManager enters the cabin.
		if (GameData.SampledWeapon != null) {
			GameData.OfferedWeapon = GameData.SampledWeapon;
			GameData.SampledWeapon = null;
		}
		manager.EnterCabin();
	}

	private void startGame() {
		manager.StartGame();
	}

	private void pause() {
		manager.Pause();
	}

	private void resume() {
		manager.Resume();
	}

	private void switchLevel() {
		manager.SwitchLevel();
	}

	private void die() {
		manager.Die();
	}

	private void revive() {
		manager.Revive();
	}

	private void endGame() {
		manager.EndGame();
	}
	
}
