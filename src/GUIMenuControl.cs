using UnityEngine;

public class GUIMenuControl : MonoBehaviour {

	public static GUIMenuControl Inst;

	/// <summary>
	/// Opens every character when set in the scene.
	/// </summary>
	public bool isOpenAllContent;

	void Awake()
	{
		Inst = this;
	}
}
