/*
 * Tracks score and armor during a fight and saves tournament progress when the fight ends. It does
 * this through UFE life-points and game-end handlers that are attached only while the component is
 * enabled. Start resets the match counters and loads the saved armor. On a player-one win in
 * Tournament mode it adds armor, advances the enemy and location counters, and saves them; in
 * Company mode it adds a bonus to the score and saves it. CustomNextPlay and CustomRestart pick
 * what loads next from the saved mode and tower position.
 */
using System;
using UnityEngine;

public class DetectStatusGame : MonoBehaviour
{
	/// <summary>
	/// One point is scored for each life-points change of the opponent.
	/// </summary>
	private const float COEF_SCORE = 1f;

	public static int ScoreInGame = 0;
	/// <summary>
	/// Divides the value passed with the event into the armor taken away, so 100 removes 4.
	/// </summary>
	private const float COEFF_DAMAGE = 25f;

	/// <summary>
	/// Fixed part of the armor gained per tournament win, added to the life-point share.
	/// </summary>
	private const float COEFF_STEP_ARMOR = 125f;

	public static float PlayerArmor = 0f;

	public static float PlayerCurrArmor = 0f;

	private float AllArmor = 0f;

	private float CoeffStepArmor = 0f;

	private float DamageHitPlayer = 0f;

	public GameObject _WidgetTournament;

	private void OnEnable()
	{
		UFE.OnLifePointsChange += OnLifePointsChange;
		UFE.OnGameEnds += OnGameEnds;
	}
	
	private void OnDisable()
	{
		UFE.OnLifePointsChange -= OnLifePointsChange;
		UFE.OnGameEnds -= OnGameEnds;
	}

	private void Start()
	{
		ScoreInGame = 0;
		DamageHitPlayer = 0f;
		PlayerPrefsController.isSavePositiion = false;
		PlayerPrefsController.isSaveScore = false;
		// The armor cap is half of player one's life points, so 1000 life gives a cap of 500.
		PlayerArmor = UFE.config.player1Character.lifePoints / 2f;
		PlayerCurrArmor = PlayerPrefsController.GetValueFloat(PlayerPrefsController.KeyPrefsCountArmor);
	}


	private void OnLifePointsChange(float newFloat, CharacterInfo_UFE player)
	{
		if (player == UFE.config.player2Character)
		{
			//calc score
			DetectStatusGame.ScoreInGame += Convert.ToInt32(COEF_SCORE);
		}
		if (player == UFE.config.player1Character && GUICtrl.ActivateArmor)
		{
			// While armor is active, the event value divided by 25 is taken from armor. If that
			// would drop below zero, armor is switched off and set to zero instead.
			DamageHitPlayer = newFloat / COEFF_DAMAGE;
			if(PlayerCurrArmor - DamageHitPlayer >= 0)
				PlayerCurrArmor -= DamageHitPlayer;
			else
			{
				GUICtrl.ActivateArmor = false;
				PlayerCurrArmor = 0f;
			}
		}
	}

	private void OnGameEnds(CharacterInfo_UFE winner, CharacterInfo_UFE loser)
	{

		if (winner == UFE.config.player1Character)
		{
			if (PlayerPrefsController.GetValueString(PlayerPrefsController.KeyPrefsSelectModeGame).CompareTo(SelectModeGame.enListModeGame.Tournament.ToString()) == 0 && !PlayerPrefsController.isSavePositiion)
			{
				int PosTournament = PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsPosTournament);
				int PosWinEnemy = PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsPosWinEnemy);
				int CountWinEnemy = PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsCountWinEnemy);

				int CountEnemyOnLocation = 0;
				// Counts enemies across every tower location to size the per-win armor step.
				for (int i = 0; i < TowerFightControl.Inst._ListEnemies.Length; i++)
				{
					CountEnemyOnLocation += TowerFightControl.Inst._ListEnemies[i].CharEnemy.Length;
				}

				// With 1000 life and 20 enemies, each win adds 1000 / 20 + 125 = 175 armor, capped
				// at PlayerArmor.
				this.CoeffStepArmor = ((UFE.config.player1Character.lifePoints / CountEnemyOnLocation) + COEFF_STEP_ARMOR);

				if (PlayerCurrArmor + CoeffStepArmor <= PlayerArmor)
				{
					PlayerCurrArmor += CoeffStepArmor;
				}
				else
				{
					PlayerCurrArmor = PlayerArmor;
				}
				PlayerPrefsController.SaveCountArmor(PlayerPrefsController.KeyPrefsCountArmor, (PlayerCurrArmor));

				// When the current location's enemies are done, the location index goes up and the
				// enemy index restarts at 0. CountWinEnemy is the running total behind the "x N"
				// label on the select screen.
				PosWinEnemy++;
				CountWinEnemy++;
				if (TowerFightControl.Inst.isEndEnemyOnLocation(PosTournament, PosWinEnemy))
				{
					PosTournament++;
					PlayerPrefsController.SavePositionInTournament(PlayerPrefsController.KeyPrefsPosTournament, PosTournament);
					PosWinEnemy = 0;
				}
				PlayerPrefsController.SavePositionInTournament(PlayerPrefsController.KeyPrefsPosWinEnemy, PosWinEnemy);
				PlayerPrefsController.SavePositionInTournament(PlayerPrefsController.KeyPrefsCountWinEnemy, CountWinEnemy);
			}
			if (PlayerPrefsController.GetValueString(PlayerPrefsController.KeyPrefsSelectModeGame).CompareTo(SelectModeGame.enListModeGame.Company.ToString()) == 0 && !PlayerPrefsController.isSaveScore)
			{
				// The Company bonus adds the special and combo click counts and the remaining
				// round time to the hit score.
				DetectStatusGame.ScoreInGame += InputInterface.CountSpecClick + InputInterface.CountComboClick + GUICtrl.CurrentTimeRound;
				PlayerPrefsController.SaveScore(PlayerPrefsController.KeyPrefsScore, DetectStatusGame.ScoreInGame);
			}
		}
		if (winner == UFE.config.player2Character)
		{
			if (PlayerPrefsController.GetValueString(PlayerPrefsController.KeyPrefsSelectModeGame).CompareTo(SelectModeGame.enListModeGame.Tournament.ToString()) == 0 && !PlayerPrefsController.isSavePositiion)
			{

			}

		}
	}
	/// <summary>
	/// In Company mode this picks a random opponent and stage and reloads the fight. In Tournament
	/// mode, an unfinished tower reopens the tower widget. A finished tower resets wins and
	/// position, raises the unlock count by one, zeroes armor and loads the front end.
	/// </summary>
	public void CustomNextPlay()
	{
		if (PlayerPrefsController.GetValueString(PlayerPrefsController.KeyPrefsSelectModeGame).CompareTo(SelectModeGame.enListModeGame.Company.ToString()) == 0)
		{
			int IdxChar = ((UFE.config.characters.Length <= 0) ? 0 : (UnityEngine.Random.Range(0, 1000) % UFE.config.characters.Length));
			UFE.config.p2CharStorage = UFE.config.characters[IdxChar];
			UFE.config.player2Character = UFE.config.characters[IdxChar];
			int IdxStage = (UFE.config.stages.Length <= 0) ? 0 : (UnityEngine.Random.Range(0, 1000) % UFE.config.stages.Length);
			UFE.config.selectedStage = UFE.config.stages[IdxStage];
			CustomLevelLoader.LoadLevel(SceneNames.Fight);
			return;
		}
		if (!TowerFightControl.Inst.isEndTower(PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsPosTournament)))
		{
			this._WidgetTournament.SetActive(true);
			TowerFightControl.Inst.UpdateStatInTower();
			return;
		}
		PlayerPrefsController.SavePositionInTournament(PlayerPrefsController.KeyPrefsCountWinEnemy, 0);
		PlayerPrefsController.SavePositionInTournament(PlayerPrefsController.KeyPrefsPosTournament, 0);
		int UnlockChar = PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsUnlockNewChar);
		// The unlock count never goes past the list length: with 5 characters, 4 becomes 5, and 5
		// stays 5.
		if (UnlockChar + 1 <= ApplySelectCharacter.Inst._CharList.Length)
		{
			PlayerPrefsController.SavePositionInTournament(PlayerPrefsController.KeyPrefsUnlockNewChar, UnlockChar + 1);
		}
		else
		{
			PlayerPrefsController.SavePositionInTournament(PlayerPrefsController.KeyPrefsUnlockNewChar, ApplySelectCharacter.Inst._CharList.Length);
		}
		PlayerPrefsController.SaveCountArmor(PlayerPrefsController.KeyPrefsCountArmor, 0f);

		CustomLevelLoader.LoadLevel(SceneNames.Frontend);
	}

	public void CustomRestart()
	{
		if (PlayerPrefsController.GetValueString(PlayerPrefsController.KeyPrefsSelectModeGame).CompareTo(SelectModeGame.enListModeGame.Tournament.ToString()) == 0)
		{
			int PosTournament = PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsPosTournament);
			int PosWinEnemy = PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsPosWinEnemy);
			// After a win the stored position is stepped back to the enemy just beaten: the one
			// before at this location, or the last of the location before when the win moved on.
			if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win)
			{
				if (PosWinEnemy > 0)
					PosWinEnemy--;
				else if (PosTournament > 0)
					PosWinEnemy = TowerFightControl.Inst._ListEnemies[--PosTournament].CharEnemy.Length - 1;
			}
			// The opponent and stage come from the tower lists at the resolved location and enemy
			// index.
			UFE.config.p2CharStorage = TowerFightControl.Inst._ListEnemies[PosTournament].CharEnemy[PosWinEnemy];
			UFE.config.player2Character = TowerFightControl.Inst._ListEnemies[PosTournament].CharEnemy[PosWinEnemy];
			UFE.config.selectedStage = UFE.config.stages[TowerFightControl.Inst.GetIndexStageForTourbament(PosTournament)];
			CustomLevelLoader.LoadLevel(SceneNames.Fight);
			return;
		}
		// Outside Tournament mode, a restart is the same as moving on to the next Company fight.
		CustomNextPlay();
	}
}
