/*
 * Pauses the game and hides the settings panel while shown; resumes when hidden.
 */
using UnityEngine;

public class WindowNoWiFi_InGame : MonoBehaviour {

	public GameObject _SettingsPanel;

	void OnEnable(){

		_SettingsPanel.SetActive(false);

		NGameMenu.Instance.OnPauseButton_Click();
	}

	void OnDisable(){
		NGameMenu.Instance.OnPlayBackButton_Click();
	}

}
