using UnityEngine;

/// <summary>
/// Main menu navigation.
/// </summary>
public class NMenu : MonoBehaviour {

	public static NMenu Instance;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// Goes back to the mode-select panel.
	/// </summary>
	public void OnBackButton_Click () {
		SelectModeGame.Inst.WidgetSelectModeGame.SetActive(true);
	}
}
