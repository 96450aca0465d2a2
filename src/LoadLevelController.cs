/*
 * On start, shows the level object whose tag equals the selected stage name and hides the rest,
 * matching objects to stages by position; if the list is not exactly one object per configured
 * stage it only logs an error.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadLevelController : MonoBehaviour {

	public List<GameObject> ListLevels = new List<GameObject>(); 

	void Start ()
	{
		LoadLevelOnTAG (UFE.config.selectedStage.stageName);
	}


	/// <summary>
	/// Args name level are divided to tags divice on each level
	/// </summary>
	public void LoadLevelOnTAG(string NameLevel)
	{
		Debug.Log ("Name level: " + NameLevel);
		if (ListLevels.Count == UFE.config.stages.Length)
		{
			for (int i = 0; i < UFE.config.stages.Length; i++)
			{
				if (ListLevels[i].tag == NameLevel)
				{
					ListLevels[i].SetActive(true);
				}
				else 
					ListLevels[i].SetActive(false);
			}
		}
		else
			Debug.LogError("Please enter full amount levels.");
	}




}
