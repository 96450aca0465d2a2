/*
 * Runs the character upgrade screen, where the player buys speed, HP or damage packages with saved
 * score. Init loads prices and score. While the widget is active, Update refreshes stats and the
 * full-upgrade button and, unless payment is "pro", swaps the next-play and shop buttons depending
 * on energy. ClickOnIconModif selects a stat (0 speed, 1 HP, 2 damage) and opens its panel;
 * ClickOnPackage picks the tier and calls ApplyUpgradeChar, which changes player1Character's data,
 * saves the level and package ID, charges score and refreshes icons.
 */
using UnityEngine;



public class UpgradeCharacter : MonoBehaviour {
			public static UpgradeCharacter Inst;
			public UITexture IconSelectChar;
			public TweenAlpha[] WidgetPackage;
			public UIPackageUpgrd[] _UIPackageUpgrd;
			public UITexture[] IconBoughtPac;
			public UITexture[] BttnOnModif;
			public UIProgress[] _UIProgress;
			public UITexture LevelProgress;
			public Texture DeffIconBttnOnModif;
			public UITexture IconScore;
			public UILabel LabelScore;
			public UITexture BttnFullUp;
			public UISprite BttnNextPlay;
			public UISprite BttnShop;

			/// <summary>
			/// When true, Update does not switch to the shop button even if energy is short; Awake
			/// clears it.
			/// </summary>
			[HideInInspector]
			public bool isNextPlay;

			/// <summary>
			/// Stat index from 0 to 2, set by ClickOnIconModif and reused by ClickOnPackage; it
			/// keeps its last value when a click matches no stat.
			/// </summary>
			private int IndexSelectModif;
			private int IndexSelectPac;
			/// <summary>
			/// Local copy of the saved score, read in Init and reduced together with the saved
			/// value on each paid purchase.
			/// </summary>
			private int ScorePlayer;
			private Color _ColorGUI;


			private void Awake(){
					Inst = this;
					isNextPlay = false;
			}

			private void Update () {
					if(SelectModeGame.Inst.WidgetUpgradeChar.activeSelf) {
						ShowStat();
						CheckStateBttnFullUp();

								if( AMConfigsParser.AMBuildParamsInside.payment != "pro" ) {
										// With too little energy, the shop button replaces next
										// play unless isNextPlay is set. With enough energy, next
										// play is always shown.
										if ( ! EnergyForGame.Inst.isAccessBuyOfEnergy( EnergyForGame.CostGame ) ) {
											if ( ! isNextPlay ) {
													BttnNextPlay.gameObject.SetActive( false );
													BttnShop.gameObject.SetActive( true );
											}
									} else {
											BttnNextPlay.gameObject.SetActive( true );
											BttnShop.gameObject.SetActive( false );
									}
								}
					} 
			}

			private void ShowStat() {
					LevelProgress.fillAmount = CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._level;
					ShowLevelProgress.Inst.ShowProgress( ShowLevelProgress.enListCurrentScreen.UpgradeChar );
					LabelScore.text = ScorePlayer.ToString();

					LoadStatsForShow( CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ] );
			}

			private void CheckStateBttnFullUp() {
					// When fully upgraded, the button's pulse stops and resets, the button is
					// dimmed to 25% alpha, and its collider is turned off so it cannot be clicked.
					if ( isFullUpgradeOfCharacter( CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ] ) ) {
							BttnFullUp.GetComponent<TweenAlpha>().enabled = false;
							BttnFullUp.GetComponent<TweenAlpha>().ResetToBeginning();
							_ColorGUI = BttnFullUp.color;
							_ColorGUI.a = 0.25f;
							BttnFullUp.color = _ColorGUI;
							BttnFullUp.GetComponent<BoxCollider>().enabled = false;
					} else {
							BttnFullUp.GetComponent<TweenAlpha>().enabled = true;
							_ColorGUI = BttnFullUp.color;
							_ColorGUI.a = 1f;
							BttnFullUp.color = _ColorGUI;
							BttnFullUp.GetComponent<BoxCollider>().enabled = true;
					}
			}

			public void Init(){
					IconSelectChar.mainTexture = UFE.config.player1Character.profilePictureBig;

					ResetPackagesTweenAlpha ();

					// Init enham packages
					int[] CNST_PRICE_SAVE_PACKAGES = { 555, 995, 1055 }; 	// Beginer, Middle, Professional
					float[] CNST_UPGRADE_POWER_SAVE_PERCENTAGE_SPEED = { 0.10f, 0.20f, 0.30f }; // for speed
					float[] CNST_UPGRADE_POWER_SAVE_PERCENTAGE_HP = { 0.10f, 0.20f, 0.30f }; // for HP
					PackagesScript.InitPackageUpgrade( CNST_PRICE_SAVE_PACKAGES, CNST_UPGRADE_POWER_SAVE_PERCENTAGE_SPEED, CNST_UPGRADE_POWER_SAVE_PERCENTAGE_HP );

					// Every package row shows the same prices by tier j, read from PackageInfo, so
					// InitPackageUpgrade must run before this loop.
					for( int i = 0; i < _UIPackageUpgrd.Length; i++ ) {
							for( int j = 0; j < _UIPackageUpgrd[i].PricePackage.Length; j++ ) {
									_UIPackageUpgrd[i].PricePackage[j].text = PackagesScript.PackageInfo[j].PricePackage.ToString();
							}
					}

					ScorePlayer = PlayerPrefsController.GetValueInt( PlayerPrefsController.KeyPrefsScore );
			}

			private bool isFullUpgradeOfCharacter ( CharacterPrefs.CharacterGame player_ ) {
					// All three stats must equal MaxPackage; if any one is below it, the full
					// upgrade stays available.
					if ( player_._ID_pac_speed == PackagesScript.MaxPackage && player_._ID_pac_hp == PackagesScript.MaxPackage && player_._ID_pac_damage == PackagesScript.MaxPackage ) {
							return true;
					}

					return false;
			}

			public void ClickOnFullUp () {
					// Energy is charged and saved at once, while the upgrade itself runs 0.78 s
					// later in FullUp.
					if ( EnergyForGame.Inst.isAccessBuyOfEnergy( EnergyForGame.CostFullUpgrd ) ) {
							EnergyForGame.Inst.ShowSetEnergy( EnergyForGame.CostFullUpgrd );
							EnergyForGame.Inst.SaveLocalStatsEnergy();
							Invoke("FullUp", 0.78f );
					} else {
							EnergyForGame.Inst.ShowNotAccessBuy();
					}
			}

			private void FullUp (){
					ResetPackagesTweenAlpha();
					// Applies the top tier (index MaxPackage - 1) to each stat with isPrice false,
					// so score is neither checked nor charged. A stat whose saved package ID
					// already equals that tier's ID is left unchanged.
					ApplyUpgradeChar( 0, ( PackagesScript.MaxPackage - 1 ), false );
					ApplyUpgradeChar( 1, ( PackagesScript.MaxPackage - 1 ), false );
					ApplyUpgradeChar( 2, ( PackagesScript.MaxPackage - 1 ), false );
			}

			public void ClickOnIconModif ( GameObject obj ){
					ResetPackagesTweenAlpha ();
				
					// A stat opens its panel only while its package ID is below MaxPackage.
					// Otherwise nothing opens and IndexSelectModif keeps its previous value.
					if( obj.name.CompareTo( "upgradePackageSpeed" ) == 0 && CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._ID_pac_speed < PackagesScript.MaxPackage){
							WidgetPackage[0].PlayForward();
							IndexSelectModif = 0;
					}
					
					if( obj.name.CompareTo( "upgradePackageHP" ) == 0 && CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._ID_pac_hp < PackagesScript.MaxPackage){
							WidgetPackage[1].PlayForward();
							IndexSelectModif = 1;
					}
					
					if( obj.name.CompareTo( "upgradePackageDamage" ) == 0 && CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._ID_pac_damage < PackagesScript.MaxPackage){
							WidgetPackage[2].PlayForward();
							IndexSelectModif = 2;
					}
			}

			public void ClickOnPackage ( GameObject obj ) {
					// The tier is chosen by the icon object's name; an unmatched name keeps the
					// previous IndexSelectPac.
					if( obj.name.CompareTo( "iconP (1)" ) == 0 ){
							IndexSelectPac = 0;
					}
					
					if( obj.name.CompareTo( "iconP (2)" ) == 0 ){
							IndexSelectPac = 1;
					}
					
					if( obj.name.CompareTo( "iconP (3)" ) == 0 ){
							IndexSelectPac = 2;
					}

					ApplyUpgradeChar( IndexSelectModif, IndexSelectPac, true );			
			}

			private void ResetPackagesTweenAlpha () {
					for( int i = 0; i < WidgetPackage.Length ; i++ ) {
							// Reverses every package panel's alpha tween, closing all panels
							// before one is opened.
							WidgetPackage[i].duration = 0.01f;
							WidgetPackage[i].PlayReverse ();
							WidgetPackage[i].duration = 0.2f;
					}
			}

			private void ShowLatePac( int idx_modif, int idxPac, int ID_pac ) {
					// Shows the thumbnails for tiers below the owned package ID: with ID 2,
					// indices 0 and 1 are shown and index 2 is hidden.
					if( idxPac <= ( ID_pac - 1 ) ) {
							_UIProgress[idx_modif].IconThumble[idxPac].enabled = true;
					} else {
							_UIProgress[idx_modif].IconThumble[idxPac].enabled = false;
					}
			}

			private void LoadStatsForShow ( CharacterPrefs.CharacterGame player_ ) {
					for( int i = 0; i < BttnOnModif.Length; i++ ) {
							// Each stat button first gets the default icon and an empty bought
							// icon. The checks below then swap in the bought package icon for any
							// stat that is not at its default.
							BttnOnModif[i].mainTexture = DeffIconBttnOnModif;
							IconBoughtPac[i].mainTexture = null;

							for( int j = 0; j < _UIProgress[i].IconThumble.Length; j++ ) {
									if ( i == 0 ) {
											ShowLatePac ( i, j, player_._ID_pac_speed );
									}
									if ( i == 1 ) {
											ShowLatePac ( i, j, player_._ID_pac_hp );
									}
									if ( i == 2 ) {
											ShowLatePac ( i, j, player_._ID_pac_damage );
									}
							}
					}

					if ( player_._ID_pac_speed != CharacterPrefs.DeffSpeed ) {
							BttnOnModif[0].mainTexture = null;
							// Package IDs are 1-based here, so ID 1 shows the icon at index 0.
							IconBoughtPac[0].mainTexture = _UIPackageUpgrd[0].IconPackage[player_._ID_pac_speed - 1].mainTexture;
					}
					
					if ( player_._ID_pac_hp != CharacterPrefs.DeffHP ) {
							BttnOnModif[1].mainTexture = null;
							IconBoughtPac[1].mainTexture = _UIPackageUpgrd[1].IconPackage[player_._ID_pac_hp - 1].mainTexture;
					}
					
					if ( player_._ID_pac_damage != CharacterPrefs.DeffDamage ) {
							BttnOnModif[2].mainTexture = null;
							IconBoughtPac[2].mainTexture = _UIPackageUpgrd[2].IconPackage[player_._ID_pac_damage - 1].mainTexture;
					}
			}

			private PlayerPrefsController.enListParams GetParamForUpgrade( int SelectModif ) {
					switch ( SelectModif ) {
							case 0:
									return PlayerPrefsController.enListParams.ID_Pac_Speed;
							case 1:
									return PlayerPrefsController.enListParams.ID_Pac_HP;
							case 2:
									return PlayerPrefsController.enListParams.ID_Pac_Damage;
							default:
									return PlayerPrefsController.enListParams.ID_none;
					}
			}

			private bool isRepeatPac ( int idx_pac, int index_modif ) {
					// A purchase counts as a repeat when the stat's saved package ID equals the
					// chosen tier's ID. A stat index outside 0 to 2 never counts as a repeat.
					if ( GetParamForUpgrade( index_modif ) == PlayerPrefsController.enListParams.ID_Pac_Speed && CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._ID_pac_speed == PackagesScript.PackageInfo[ idx_pac ].ID_package ) {
							return true;
					}

					if ( GetParamForUpgrade( index_modif ) == PlayerPrefsController.enListParams.ID_Pac_HP && CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._ID_pac_hp == PackagesScript.PackageInfo[ idx_pac ].ID_package ) {
							return true;
					}
					
					if ( GetParamForUpgrade( index_modif ) == PlayerPrefsController.enListParams.ID_Pac_Damage && CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._ID_pac_damage == PackagesScript.PackageInfo[ idx_pac ].ID_package ) {
							return true;
					}

					return false;
			}

			private int GetCoefUpgrade ( int id_pac_character, int index_pac ) {
					// Returns -1 when the owned package is higher than the chosen one, so the
					// bonus and level cost are subtracted; otherwise returns 1.
					if ( id_pac_character > PackagesScript.PackageInfo[ index_pac ].ID_package) {
							return -1;
					}

					return 1;
			}

			private void ApplyUpgradeChar( int idx_param, int idx_pac, bool isPrice = true ){
					// Goes ahead when the score covers the price, or always when isPrice is false.
					// A repeated package falls through to the feedback at the end.
					if( ScorePlayer - PackagesScript.PackageInfo[ idx_pac ].PricePackage >= 0 || !isPrice ) {
							if( !isRepeatPac ( idx_pac, idx_param ) ) {
									int iCoef = 0;
									int iCoefAttack = 3;
									int iCoefHP = 1;
									int iDecreaseAttackPoins = 20;

									// Upgrade speed
									if( GetParamForUpgrade(idx_param) == PlayerPrefsController.enListParams.ID_Pac_Speed ){
											iCoef = GetCoefUpgrade( CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._ID_pac_speed, idx_pac );

											ResetToDeffValueCharacters.Inst.ResetModifValueForCharacter( UFE.config.player1Character, false, true, false ) ;

											MoveInfo[] tempMoveAttacks = UFE.config.player1Character.moves[ 0 ].attackMoves;
											for( int i = 0; i < tempMoveAttacks.Length; i++ ){
													tempMoveAttacks[i].animationSpeed += PackagesScript.PackageInfo[ idx_pac ].ValuePackage;
											
													// Recomputes the frame count from the new speed; for
													// example, fps 30, a 1 s clip and speed 1.5 give
													// floor(20) = 20 frames.
													int frames = (int)Mathf.Abs(Mathf.Floor(tempMoveAttacks[i].fps * tempMoveAttacks[i].animationClip.length / tempMoveAttacks[i].animationSpeed) );
													tempMoveAttacks[i].totalFrames = frames;
													if( tempMoveAttacks[i].hits.Length > 0 ) {
															// The first hit's active window ends earlier by ID ×
															// 3 × coef frames. For example, buying tier ID 2
															// shortens it by 6, while a coef of -1 lengthens it
															// instead.
															tempMoveAttacks[i].hits[0].activeFramesEnds -= PackagesScript.PackageInfo[ idx_pac ].ID_package * iCoefAttack * iCoef;
													}
											}
									}
							
									// Upgrade HP
									if( GetParamForUpgrade(idx_param) == PlayerPrefsController.enListParams.ID_Pac_HP ){
											iCoef = GetCoefUpgrade( CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._ID_pac_hp, idx_pac );

											ResetToDeffValueCharacters.Inst.ResetModifValueForCharacter( UFE.config.player1Character, false, false, true ) ;

											// Life is divided by 100, offset by the package value
											// times the coefficient, then scaled back. For
											// example, 1000 life with value 0.2 gives (10 + 0.2) ×
											// 100 = 1020.
											UFE.config.player1Character.lifePoints = Mathf.RoundToInt( ( ( UFE.config.player1Character.lifePoints / 100) + PackagesScript.PackageInfo[ idx_pac ].ValuePackage * iCoefHP * iCoef ) * 100 );
									}

									// Upgrade Damage
									if( GetParamForUpgrade(idx_param) == PlayerPrefsController.enListParams.ID_Pac_Damage ){
											iCoef = GetCoefUpgrade( CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._ID_pac_damage, idx_pac );
											ResetToDeffValueCharacters.Inst.ResetModifValueForCharacter( UFE.config.player1Character, true, false, false ) ;

											MoveInfo[] tempMoveAttacks = UFE.config.player1Character.moves[ 0 ].attackMoves;
											for( int i = 0; i < tempMoveAttacks.Length; i++ ){
													for ( int j = 0; j < tempMoveAttacks[i].hits.Length; j++ ) {
															// Each hit's damage gets the same scaling and then
															// loses 20; for example, damage 50 with value 0.1
															// gives (0.5 + 0.1) × 100 − 20 = 40.
															tempMoveAttacks[i].hits[j].damageOnHit = ( ( tempMoveAttacks[i].hits[j].damageOnHit / 100f) + PackagesScript.PackageInfo[ idx_pac ].ValuePackage * iCoef ) * 100  - iDecreaseAttackPoins;
													}
											}
									}

									// The level moves by the package's level cost times the
									// coefficient and is capped just below MaxLevel, at MaxLevel −
									// 0.1.
									if ( CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._level + PackagesScript.PackageInfo[ idx_pac ].CostLevel * iCoef < CharacterPrefs.MaxLevel ) {
											CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._level += PackagesScript.PackageInfo[ idx_pac ].CostLevel * iCoef;
									} else {
											CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._level = CharacterPrefs.MaxLevel - 0.1f;
									}

									PlayerPrefsController.SaveStatsChar_( PlayerPrefsController.KeyPrefsChars[ CharacterPrefs.CurrentPlayer ], PlayerPrefsController.enListParams.Level, CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._level.ToString() );
									// The level and the stat's package ID are saved here, before
									// PlayerInfo is reloaded from the same prefs below.
									PlayerPrefsController.SaveStatsChar_( PlayerPrefsController.KeyPrefsChars[ CharacterPrefs.CurrentPlayer ], GetParamForUpgrade(idx_param), PackagesScript.PackageInfo[ idx_pac ].ID_package.ToString() );

									if ( isPrice ) {
											ScorePlayer -= PackagesScript.PackageInfo[ idx_pac ].PricePackage;
											PlayerPrefsController.SaveScore( PlayerPrefsController.KeyPrefsScore, - PackagesScript.PackageInfo[ idx_pac ].PricePackage );
									}

									ShowBuyPack( Color.green );

									IconBoughtPac[ idx_param ].mainTexture = _UIPackageUpgrd[ idx_param ].IconPackage[ idx_pac ].mainTexture;
									BttnOnModif[ idx_param ].mainTexture = null;

									BonusControl.Inst.ShowUnlockBonus( BonusControl.Inst.isUnlockBonus( CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ]._level, 0 ) );

									// Reloads the character's stats from the saved prefs so that
									// PlayerInfo matches what was just written.
									CharacterPrefs.PlayerInfo[ CharacterPrefs.CurrentPlayer ] = PlayerPrefsController.GetStatsChar_( PlayerPrefsController.KeyPrefsChars[ CharacterPrefs.CurrentPlayer ] );
									for( int i = 0; i < _UIProgress[idx_param].IconThumble.Length; i++ ) {
											// Same thumbnail rule as ShowLatePac, using the newly
											// bought tier's ID.
											if(i <= ( PackagesScript.PackageInfo[ idx_pac ].ID_package - 1 ) ) {
													_UIProgress[idx_param].IconThumble[i].enabled = true;
											} else {
													_UIProgress[idx_param].IconThumble[i].enabled = false;
											}
									}

									return;
							}
					}

					// Failure feedback: a red score flash when the price is not covered, and a
					// pulse on the bought icon when the package is already owned.
					if( ScorePlayer - PackagesScript.PackageInfo[ idx_pac ].PricePackage < 0 ) {
							ShowBuyPack( Color.red );	
					}
					if( isRepeatPac( idx_pac, idx_param ) ) {
							IconBoughtPac[ idx_param ].GetComponent<TweenScale>().PlayForward();
					}
			}

			private void ShowBuyPack ( Color color_ ) {
					// Both tweens get their target colour before playing, so green marks a
					// purchase and red marks a shortfall.
					IconScore.GetComponent<TweenColor>().to = color_;
					LabelScore.GetComponent<TweenColor>().to = color_;
					
					IconScore.GetComponent<TweenScale>().PlayForward();
					IconScore.GetComponent<TweenColor>().PlayForward();
					LabelScore.GetComponent<TweenColor>().PlayForward();
			}
		
}
