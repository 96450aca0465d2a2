/*
 * Mirrors the game menu's pause state onto a panel each frame: hidden at start, shown only while
 * paused.
 */
using UnityEngine;

public class SetOnAtPause : MonoBehaviour {

	public GameObject panel;

	void Start () 
	{
		panel.SetActive(false);
	}
	
	void Update () 
	{

		if(NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause)
		{
			if (!panel.activeInHierarchy)
			{
				panel.SetActive(true);
			}
		}
		else
		{
			if (panel.activeInHierarchy)
			{
				panel.SetActive(false);
			}
		}
	}
}
