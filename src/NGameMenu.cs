using UnityEngine;

/// <summary>
/// In-fight menu: keeps the fight's state and shows the buttons that serve it.
/// </summary>
public class NGameMenu : MonoBehaviour {

	/// <summary>
	/// Play and NormalGame are other names of Game, the running fight.
	/// </summary>
	public enum NGameMenuState {
		Game,
		Play = Game,
		NormalGame = Game,
		Pause,
		Win,
		Loss
	}

	public static NGameMenu Instance;

	public NGameMenuState State = NGameMenuState.Game;

	public GameObject restartButton;
	public GameObject menuButton;
	public GameObject playBackButton;
	public GameObject pauseButton;
	public GameObject nextLevelButton;

	void Awake () {
		Instance = this;
		SetState(NGameMenuState.Game);
	}

	private void SetState (NGameMenuState state) {
		State = state;
		pauseButton.SetActive(state == NGameMenuState.Game);
		playBackButton.SetActive(state == NGameMenuState.Pause);
		restartButton.SetActive(state != NGameMenuState.Game);
		menuButton.SetActive(state != NGameMenuState.Game);
		nextLevelButton.SetActive(state == NGameMenuState.Win && Application.loadedLevel + 1 < Application.levelCount);
	}

	public void OnPauseButton_Click () {
		SetState(NGameMenuState.Pause);
	}

	public void OnPlayBackButton_Click () {
		SetState(NGameMenuState.Game);
	}

	public void OnWon () {
		SetState(NGameMenuState.Win);
	}

	public void OnLost () {
		SetState(NGameMenuState.Loss);
	}

	public void OnRestartButton_Click () {
		CustomLevelLoader.LoadLevel(Application.loadedLevel);
	}

	public void OnMenuButton_Click () {
		CustomLevelLoader.LoadLevel(SceneNames.Frontend);
	}

	/// <summary>
	/// Loads the next level in build order, where there is one.
	/// </summary>
	public void OnNextLevelButton_Click () {
		if (Application.loadedLevel + 1 < Application.levelCount)
			CustomLevelLoader.LoadLevel(Application.loadedLevel + 1);
	}
}
