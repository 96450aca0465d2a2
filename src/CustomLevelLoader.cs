using System;
using UnityEngine;

public static class CustomLevelLoader
{
	public static void LoadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}

	public static void LoadLevel(int level)
	{
		Application.LoadLevel(level);
	}

	/// <summary>
	/// An enum value loads the level of its number, e.g. SceneNames.Frontend loads level 1.
	/// </summary>
	public static void LoadLevel(Enum level)
	{
		Application.LoadLevel(Convert.ToInt32(level));
	}
}
