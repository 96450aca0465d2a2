using UnityEngine;

public class MacMainMenu : MonoBehaviour {

	/// <summary>
	/// Index of the selected main menu label, shared with GlobalSelect.
	/// </summary>
	public static int CurSelectState;
}
