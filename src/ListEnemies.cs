/*
 * Inspector-serialized data for one location: name, icon, enemy icons, difficulty objects and
 * enemy characters.
 */
using UnityEngine;
using System;

[Serializable]
public class ListEnemies
{
	public string NameLocation;
	public UITexture IconLocation;
	public UITexture[] IconEnemy;
	public GameObject[] DifficultyLocation;

	public CharacterInfo_UFE[] CharEnemy;
}
