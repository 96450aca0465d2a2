/*
 * Colours bonus icons by level progress on four screens. ShowProgress picks the array for the
 * given screen and passes each element's progress fill to ShowProgressOfCharacter, which compares
 * it against the two CharacterPrefs.Bonus thresholds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShowLevelProgress : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one reachable here.
	/// </summary>
	public static ShowLevelProgress Inst;
	public enum enListCurrentScreen
	{
		SelectChar,
		UpgradeChar,
		Game,
		TowerTournament
	}

	public ElementsProgress[] ScreenSelectChar;
	public ElementsProgress[] ScreenUpgradeChar;
	public ElementsProgress[] ScreenGame;
	public ElementsProgress[] ScreenTowerTournament;

	public enListCurrentScreen ListCurrentScreen;

	private void Awake()
	{
		Inst = this;
	}

	// Show And Calculate Characters
	public void ShowProgress(enListCurrentScreen _currScreen)
	{
		// Select Character
		if (_currScreen == enListCurrentScreen.SelectChar)
		{
			for (int i = 0; i < ScreenSelectChar.Length; i++)
			{
				// Only this screen writes the fill, taking it from PlayerInfo at the same index,
				// so the array must not be longer than PlayerInfo.
				ScreenSelectChar[i].ProgressLevel.fillAmount = CharacterPrefs.PlayerInfo[i]._level;
				ShowProgressOfCharacter(ScreenSelectChar[i].ProgressLevel.fillAmount, ScreenSelectChar[i].Bonus_scale, ScreenSelectChar[i].Bonus_color);
			}
		}

		// Upgrade Character
		if (_currScreen == enListCurrentScreen.UpgradeChar)
		{
			for (int i = 0; i < ScreenUpgradeChar.Length; i++)
			{
				// The other screens read whatever fill their progress textures already hold.
				ShowProgressOfCharacter(ScreenUpgradeChar[i].ProgressLevel.fillAmount, ScreenUpgradeChar[i].Bonus_scale, ScreenUpgradeChar[i].Bonus_color);
			}
		}

		// In Game
		if (_currScreen == enListCurrentScreen.Game)
		{
			for (int i = 0; i < ScreenGame.Length; i++)
			{
				ShowProgressOfCharacter(ScreenGame[i].ProgressLevel.fillAmount, ScreenGame[i].Bonus_scale, ScreenGame[i].Bonus_color);
			}
		}

		// TowerTournament
		if (_currScreen == enListCurrentScreen.TowerTournament)
		{
			for (int i = 0; i < ScreenTowerTournament.Length; i++)
			{
				ShowProgressOfCharacter(ScreenTowerTournament[i].ProgressLevel.fillAmount, ScreenTowerTournament[i].Bonus_scale, ScreenTowerTournament[i].Bonus_color);
			}
		}
	}

	// Show Progress
	private void ShowProgressOfCharacter(float valueProgress, TweenScale[] bonus, UITexture[] bonus_texture)
	{
		// Example with thresholds 0.5 and 1.0: a fill of 0.7 makes icon 0 white and icon 1 gray,
		// while 1.0 or more makes every icon white.
		if (valueProgress >= CharacterPrefs.Bonus[1])
		{
			for (int i = 0; i < bonus_texture.Length; i++)
			{
				bonus_texture[i].color = Color.white;
			}
		}
		// This middle case writes icons 0 and 1 directly, so each element needs at least two bonus
		// textures.
		if (valueProgress >= CharacterPrefs.Bonus[0] && valueProgress < CharacterPrefs.Bonus[1])
		{
			bonus_texture[0].color = Color.white;
			bonus_texture[1].color = Color.gray;
		}
		else if (valueProgress < CharacterPrefs.Bonus[0])
		{
			for (int i = 0; i < bonus_texture.Length; i++)
			{
				bonus_texture[i].color = Color.gray;
			}
		}
	}


}

// List Progress
[Serializable]
public class ElementsProgress
{
	public UITexture ProgressLevel;

	public TweenScale[] Bonus_scale;
	public UITexture[] Bonus_color;
}
