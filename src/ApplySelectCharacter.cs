/*
 * Builds the character-select screen and starts a fight once a character is picked. Awake loads
 * the fight config from Resources and sizes the per-character stats array to the config's
 * character count. It also dims or unlocks each icon according to the stored unlock count.
 * InitListCharacters fills that array from saved prefs, so it needs Awake to have run first.
 * SelectCharacter reads the chosen button's name, sets player one, draws a random opponent and
 * stage, and hands off to the upgrade screen.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class LockStatChars
{
	public UILabel LblNeedCountUnlock;

	public GameObject ObjLock;
}

public class ApplySelectCharacter : MonoBehaviour
{
	public static ApplySelectCharacter Inst;

	public CharactersList[] _CharList;
	public LockStatChars[] _LockStatChars;
	private int IndexSelectChar;

	private void Awake()
	{
		ApplySelectCharacter.Inst = this;
		UFE.config = (Resources.Load("UFE_Config_") as GlobalInfo);
		CharacterPrefs.PlayerInfo = new CharacterPrefs.CharacterGame[UFE.config.characters.Length];
		for (int i = 0; i < _CharList.Length; i++)
		{
			_CharList[i].IconChar.mainTexture = _CharList[i].CharUFE.profilePictureSmall;
			// Icons are handled in three groups around the unlock count. With a count of 2, icons
			// 0 and 1 lose their lock, and icon 2 stays bright with its lock showing. Icons 3 and
			// up are greyed at half alpha.
			if (PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsUnlockNewChar) + 1 <= i)
			{
				_CharList[i].IconChar.color = Color.gray;
				Color color = _CharList[i].IconChar.color;
				color.a = 0.5f;
				_CharList[i].IconChar.color = color;
			}
			if (PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsUnlockNewChar) > i)
			{
				_LockStatChars[i].ObjLock.SetActive(false);
			}
		}
		int unlockChar = PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsUnlockNewChar);
		// The remaining wins are counted against a fixed total of 10 stored wins, so 7 stored wins
		// gives the label "x 3". The bounds check skips the label once the unlock count points
		// past the last lock.
		int winsToUnlock = 10 - PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsCountWinEnemy);
		if (unlockChar >= 0 && unlockChar < _LockStatChars.Length)
		{
			_LockStatChars[unlockChar].LblNeedCountUnlock.text = "x " + winsToUnlock.ToString();
		}
		
	}

	public void InitListCharacters()
	{
		for (int i = 0; i < CharacterPrefs.PlayerInfo.Length; i++)
		{
			CharacterPrefs.PlayerInfo[i] = PlayerPrefsController.GetStatsChar_(PlayerPrefsController.KeyPrefsChars[i]);
		}
		// In a screenshot build, or with all content open, the unlock count is set to the list
		// length, so later checks treat every character as unlocked.
		if (AMConfigsParser.AMBuildParamsInside.build_type == "screenshot" || GUIMenuControl.Inst.isOpenAllContent)
		{
			PlayerPrefsController.SavePositionInTournament(PlayerPrefsController.KeyPrefsUnlockNewChar, 
			this._CharList.Length);
		}
		
	}

	public void SelectCharacter(GameObject obj)
	{
		// The character number comes from the first parenthesised part of the button's object
		// name. A name ending in "(3)" gives 3, which is stored as index 2. A name with no
		// parentheses does nothing.
		string pattern = "\\((?<val>.*?)\\)";
		Match match = Regex.Match(obj.name, pattern, RegexOptions.IgnoreCase);
		if (match.Success)
		{
			CharacterPrefs.CurrentPlayer = int.Parse(match.Groups[1].Value) - 1;
			// Only characters up to and including the unlock count can be chosen, which matches
			// the one bright but locked icon left by Awake.
			if (PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsUnlockNewChar) >= CharacterPrefs.CurrentPlayer)
			{
			
				UFE.config.p1CharStorage = this._CharList[CharacterPrefs.CurrentPlayer].CharUFE;
				UFE.config.player1Character = this._CharList[CharacterPrefs.CurrentPlayer].CharUFE;
				int idxEnemy = 0;
				int countDraws = 0;
				// Up to ten random draws try to avoid the player's own index. If every draw
				// collides, index 0 is used when player one is not the first character; otherwise
				// a draw from 1 to length minus 1 is used.
				do
				{
					idxEnemy = ((UFE.config.characters.Length <= 0) ? 0 : (UnityEngine.Random.Range(0, 1000) % UFE.config.characters.Length));
					countDraws++;
				}
				while (idxEnemy == CharacterPrefs.CurrentPlayer && countDraws < 10);
				if (idxEnemy == CharacterPrefs.CurrentPlayer)
				{
					if (CharacterPrefs.CurrentPlayer > 0)
					{
						idxEnemy = 0;
					}
					else
					{
						idxEnemy = 1 + UnityEngine.Random.Range(0, 1000) % (UFE.config.characters.Length - 1);
					}
				}
				// Opponent timing is fixed at the Normal AI entry, and the round timer at the
				// first table entry, 99.
				UFE.config.aiOptions.inputFrequency = CharacterPrefs.GetInputFrequency(CharacterPrefs.enLevelAI.Normal);//0.9f;
				UFE.config.roundOptions.timer = CharacterPrefs._ListTimeRound[0];
				UFE.config.player2Character = UFE.config.characters[idxEnemy];
				UFE.config.p2CharStorage = UFE.config.characters[idxEnemy];
				int idxStage = (UFE.config.stages.Length <= 0) ? 0 : (UnityEngine.Random.Range(0, 1000) % UFE.config.stages.Length);
				UFE.config.selectedStage = UFE.config.stages[idxStage];
				UnityEngine.Debug.Log("You select character is " + match.Groups[1].Value);
				UpgradeCharacter.Inst.Init();
				SelectModeGame.Inst.NextClickUpgrade();
			}
			
		}
		
	}
}
