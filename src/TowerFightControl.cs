/*
 * Drives the tournament tower screen. UpdateStatInTower paints the location and enemy icons from
 * the saved tower position and beaten-enemy count, then starts the tower tween after 0.75 s. While
 * the widget is active, Update watches the player icon; once it passes the current location, the
 * tween stops, the next enemy's fade plays, and LoadGameScene sets up the UFE fight (AI input
 * frequency, round timer, opponent and stage) and loads the fight scene. Both positions are reread
 * from PlayerPrefsController on each call, so they must be saved before these methods run.
 */
using UnityEngine;

public class TowerFightControl : MonoBehaviour {

		/// <summary>
		/// Set in Awake; if there are several instances, the last one to wake is kept.
		/// </summary>
		public static TowerFightControl Inst;

		public GameObject _SelfWidgetTournament;
		public UITexture _MyIconPers;
		public UITexture _LevelProgress;
		public TweenPosition _Tower;
		/// <summary>
		/// One entry per tower location. Index i also picks UFE.config.stages[i] for the location
		/// icon, so stages needs at least as many entries.
		/// </summary>
		public ListEnemies[] _ListEnemies;

		private int PositionInTower;
		private int PositionWinEnemy;

		private void Awake(){
				Inst = this;
		}

		void Update () {
				if(_SelfWidgetTournament.activeSelf) {
						CheckMoveTower();
				}
		}

		/// <summary>
		/// Polled every frame while the widget is shown; once the player icon rises above the
		/// current location icon the tower tween stops and the scene load is scheduled, once, as
		/// the stopped tween is no longer checked.
		/// </summary>
		private void CheckMoveTower() {
				PositionInTower = PlayerPrefsController.GetValueInt( PlayerPrefsController.KeyPrefsPosTournament );
				PositionWinEnemy = PlayerPrefsController.GetValueInt( PlayerPrefsController.KeyPrefsPosWinEnemy );

				if(_Tower.enabled && _MyIconPers.transform.position.y > _ListEnemies[PositionInTower].IconLocation.transform.position.y ) {
						_Tower.enabled = false;
						_ListEnemies[PositionInTower].IconEnemy[PositionWinEnemy].GetComponent<TweenAlpha>().enabled = true;
						// The scene load waits twice the fade duration; for example, a 0.5 s
						// TweenAlpha gives a 1 s delay.
						Invoke("_LoadGameScene", _ListEnemies[PositionInTower].IconEnemy[PositionWinEnemy].GetComponent<TweenAlpha>().duration * 2 );
				}
		}

		private void _LoadGameScene() {
				LoadGameScene();
		}

		public bool isEndTower ( int idxInTower ) {
				// True only when the index equals the number of locations, one past the last valid
				// index, which means the tower has been finished.
				if(idxInTower == _ListEnemies.Length) {
						return true;
				}
				
				return false;
		}

		public bool isEndEnemyOnLocation ( int currPosInTower, int currPosWinEnemy ) {
				// True once the beaten count reaches the number of enemies at that location.
				if ( currPosWinEnemy >= _ListEnemies[currPosInTower].CharEnemy.Length ) {
						return true;
				}

				return false;
		}

		public void RunTower() {
			_Tower.enabled = true;
		}

		public void UpdateStatInTower(){
				_MyIconPers.mainTexture = UFE.config.player1Character.profilePictureBig;
				PositionInTower = PlayerPrefsController.GetValueInt( PlayerPrefsController.KeyPrefsPosTournament );
				PositionWinEnemy = PlayerPrefsController.GetValueInt( PlayerPrefsController.KeyPrefsPosWinEnemy );

				_LevelProgress.fillAmount = CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._level;
				ShowLevelProgress.Inst.ShowProgress( ShowLevelProgress.enListCurrentScreen.TowerTournament );

				
				for (int i = 0; i < _ListEnemies.Length; i++) {
					_ListEnemies[i].IconLocation.mainTexture = UFE.config.stages[i].screenshot;

					// Locations below the current position are greyed whole; the enemy loop that
					// follows then sets each enemy's own colour.
					if ( PositionInTower > i ) {
							_ListEnemies[i].IconLocation.color = Color.gray;

							for( int j = 0; j < _ListEnemies[i].CharEnemy.Length; j++ ) {
									_ListEnemies[i].IconEnemy[j].color = Color.gray;
							}
					} else {
							_ListEnemies[i].IconLocation.color = Color.white;

							for( int j = 0; j < _ListEnemies[i].CharEnemy.Length; j++ ) {
									_ListEnemies[i].IconEnemy[j].color = Color.white;
							}
					}

					// Loads the icon into the Image component
					for (int j = 0; j < _ListEnemies[i].CharEnemy.Length; j++) {
							_ListEnemies[i].IconEnemy[j].mainTexture = _ListEnemies[i].CharEnemy[j].profilePictureBig;
							// An enemy is greyed if beaten here, at the current location, or if its whole
							// location is behind the player; this pass overrides the colours set
							// just above.
							if ( ( PositionInTower == i && PositionWinEnemy > j ) || PositionInTower > i ){
									_ListEnemies[i].IconEnemy[j].color = Color.gray;
							} else {
								_ListEnemies[i].IconEnemy[j].color = Color.white;
							}
					}
				}

				Invoke("RunTower", 0.75f);
		}

		public int GetIndexStageForTourbament ( int posInTower ) {
				for( int t = 0; t < UFE.config.stages.Length; t++ ){
						// A location matches only when its stage name compares equal to
						// NameLocation. If no name matches, index 0 is returned and the first
						// stage is used.
						if( UFE.config.stages[t].stageName.CompareTo( _ListEnemies[posInTower].NameLocation ) == 0 ) {
							return t;
						}
				}

				return 0;
		}



		public void LoadGameScene () {
				PositionInTower = PlayerPrefsController.GetValueInt( PlayerPrefsController.KeyPrefsPosTournament );
				PositionWinEnemy = PlayerPrefsController.GetValueInt( PlayerPrefsController.KeyPrefsPosWinEnemy );

				// Positions 0 to 4 map to rising AI difficulty, from Easy to VeryHard, each with
				// that position's round timer. Any other position uses VeryEasy and the first
				// timer.
				switch( PositionInTower ){
						case 0:
							UFE.config.aiOptions.inputFrequency = CharacterPrefs.GetInputFrequency( CharacterPrefs.enLevelAI.Easy );
							UFE.config.roundOptions.timer = CharacterPrefs._ListTimeRound[PositionInTower];
						break;
						case 1:
							UFE.config.aiOptions.inputFrequency = CharacterPrefs.GetInputFrequency( CharacterPrefs.enLevelAI.Normal );
							UFE.config.roundOptions.timer = CharacterPrefs._ListTimeRound[PositionInTower];
						break;
						case 2:
							UFE.config.aiOptions.inputFrequency = CharacterPrefs.GetInputFrequency( CharacterPrefs.enLevelAI.Midle );
							UFE.config.roundOptions.timer = CharacterPrefs._ListTimeRound[PositionInTower];
						break;
						case 3:
							UFE.config.aiOptions.inputFrequency = CharacterPrefs.GetInputFrequency( CharacterPrefs.enLevelAI.Hard );
							UFE.config.roundOptions.timer = CharacterPrefs._ListTimeRound[PositionInTower];
						break;
						case 4:
							UFE.config.aiOptions.inputFrequency = CharacterPrefs.GetInputFrequency( CharacterPrefs.enLevelAI.VeryHard );
							UFE.config.roundOptions.timer = CharacterPrefs._ListTimeRound[PositionInTower];
						break;
						default:
							UFE.config.aiOptions.inputFrequency = CharacterPrefs.GetInputFrequency( CharacterPrefs.enLevelAI.VeryEasy );
							UFE.config.roundOptions.timer = CharacterPrefs._ListTimeRound[0];
						break;
				}

		    // Both opponent fields get the enemy at index PositionWinEnemy in the current
		    // location, so that count must still be below CharEnemy.Length.
		    UFE.config.p2CharStorage = _ListEnemies[PositionInTower].CharEnemy[PositionWinEnemy];
		    UFE.config.player2Character = _ListEnemies[PositionInTower].CharEnemy[PositionWinEnemy];

		    UFE.config.selectedStage = UFE.config.stages[ GetIndexStageForTourbament( PositionInTower ) ];

				 // Loads the actual stage
				 CustomLevelLoader.LoadLevel(SceneNames.Fight);
		}

}
