/*
 * Drives the in-fight HUD on NGUI widgets: while enabled it subscribes to UFE game events and
 * turns them into health, gauge and armor bar fills, round-win marks, timer text and win or lose
 * widgets. Update polls NGameMenu's state each frame to refresh gauges and the pause widget. After
 * a win it runs either a score count-up (company mode) or a tower-progress display (tournament
 * mode). CompanyGameMode, set once in Start from a stored preference, picks between those two
 * paths and gates the armor logic. The static ActivateArmor and CurrentTimeRound carry values
 * between this HUD, the armor button and the timer handler.
 */
using UnityEngine;

public class GUICtrl : MonoBehaviour
{
    /// <summary>
    /// Last timer value rounded to whole seconds, written by OnTimer and later shown as the time
    /// bonus by _ShowPlusScore_Time.
    /// </summary>
    public static int CurrentTimeRound;

    /// <summary>
    /// Set by ClickActiveArmor and cleared by Start and InitGUI; while true in tournament mode,
    /// UpdateGaugeBars fills the armor bar and shows the armor object.
    /// </summary>
    public static bool ActivateArmor;

    [Header("		 Button of attack")]
    [Space(10)]
    public UISprite SpecAttackButton;
    public UISprite ComboAttackButton;
    public GameObject BattleButtons;
    public GameObject ArmorButton;

    [Header("		 Status Bar For Player1")]
    [Space(10)]
    public UITexture p1HPBar;
    public TweenAlpha p1HPBarTween;
    public TweenColor p1GaugeBarTween;
    public UITexture p1GaugeBar;
    public UITexture p1Armor;
    public TweenAlpha p1ArmorTween;
    public UITexture p1win1Txtr;
    public UITexture p1win2Txtr;
    public UITexture Player_1_Text;

    [Header("		 Status Bar For Player2")]
    [Space(10)]
    public UITexture p2HPBar;
    public TweenAlpha p2HPBarTween;
    public TweenColor p2GaugeBarTween;
    public UITexture p2GaugeBar;
    public UITexture p2win1Txtr;
    public UITexture p2win2Txtr;
    public UITexture Player_2_Text;

    [Header("		 Info for round")]
    [Space(10)]
    public UILabel _Timer;
    public UITexture SprtTimer;
    public UILabel LblCountRound;
    public UILabel LblScore;

    [Header("		 Widgets")]
    [Space(10)]
    public GameObject WidgetPause;
    public GameObject WidgetNoWiFi;    
    public GameObject WidgetWin;
    public GameObject WidgetLose;
    public GameObject WidgetScore;

    [Header("		 GUI elements for WIN")]
    [Space(10)]
    public GameObject GrpObjPlus;
    public GameObject GrpObjPlusTourn;
    public GameObject[] IconsPlus; //0 - Time; 1 - Spec; 2 - Combo;

    public UILabel LblCurrScore;
    public UILabel LblPlusScore;

    public UITexture ProgressArmor;
    public UITexture IconNewUnlockChar;
    public TweenScale IconNewUnlockChar_Tween;
    public TweenAlpha ContainerArmorTween;
    public TweenAlpha ContainerUnlockCharTween;
    public UILabel LblCountWin;    
    public UITexture IconUnlockChar;

    [Header("		 Name armor player")]
    [Space(10)]
    public string NameObjectArmor;

    [Header("		 Intro animetion for Player")]
    [Space(10)]
    public MoveInfo _Intro;

    //***
    private const float CRITICAL_TIMEOUT = 15.0f;       // ** Time in which letters start blinking red, indicating that time is running out.
    private const float CRITICAL_LIFE_POINTS = 0.2f;	// ** ratio of Character HP, below which a fighter's name tag starts blinking red, indicating that he is about to lose
    /// <summary>
    /// Latch flags so a name-tag blink is switched on or off only when HP crosses the 0.2 ratio,
    /// not on every life change.
    /// </summary>
    private bool MinXpPlayer_1;
    private bool MinXpPlayer_2;
    /// <summary>
    /// Index into IconsPlus of the bonus currently being counted into the score after a win; starts
    /// at 0, the time bonus.
    /// </summary>
    private int _IdxShowWin;
    private bool CompanyGameMode;
    /// <summary>
    /// Player 1's child named NameObjectArmor, found by FindReadyArmor; stays null if either
    /// fighter or either armor child is not found.
    /// </summary>
    private GameObject ObjArmor;
    /// <summary>
    /// Set once the animated armor fill has passed its target ratio, after which the bar is set
    /// straight to the ratio each frame.
    /// </summary>
    private bool isShowArmor;

    void Awake()
    {
    }

    void OnEnable()
    {
        UFE.OnGameBegin += OnGameBegin;
        UFE.OnRoundBegins += OnRoundBegins;
        UFE.OnRoundEnds += OnRoundEnds;
        UFE.OnGameEnds += OnGameEnds;
        UFE.OnTimer += OnTimer;
        UFE.OnLifePointsChange += OnLifePointsChange;
        UFE.OnMove += this.OnMoveChar;
    }

    void OnDisable()
    {
        UFE.OnGameBegin -= OnGameBegin;
        UFE.OnRoundBegins -= OnRoundBegins;
        UFE.OnRoundEnds -= OnRoundEnds;
        UFE.OnGameEnds -= OnGameEnds;
        UFE.OnTimer -= OnTimer;
        UFE.OnLifePointsChange -= OnLifePointsChange;
        UFE.OnMove -= this.OnMoveChar;
    }

    void Start()
    {
        this._IdxShowWin = 0;
        WidgetLose.SetActive(false);
        WidgetWin.SetActive(false);
        EnergyForGame.FreezTimeEnergy = true;
        
        // The bonus buttons appear only if the current player's stored bonus flags allow them;
        // ReadySpecCombo then greys them out until the gauge is full.
        SpecAttackButton.gameObject.SetActive(CharacterPrefs.PlayerInfo[CharacterPrefs.CurrentPlayer]._bonusChar.BonusSpecAttack);
        ComboAttackButton.gameObject.SetActive(CharacterPrefs.PlayerInfo[CharacterPrefs.CurrentPlayer]._bonusChar.BonusComboAttack);
        Player_1_Text.mainTexture = UFE.config.player1Character.profilePictureSmall;
        Player_2_Text.mainTexture = UFE.config.player2Character.profilePictureSmall;
        Player_1_Text.transform.rotation = Quaternion.Euler(0, 0, 0);
        Player_2_Text.transform.rotation = Quaternion.Euler(0, 0, 0);
        ActivateArmor = false;
        isShowArmor = false;
        LoadIntroAnim();
        // Runs FindReadyArmor after a 0.2-second delay, the value of CRITICAL_LIFE_POINTS used
        // here as seconds; if Player1 and Player2 are not in the scene by then, ObjArmor stays
        // null.
        Invoke("FindReadyArmor", CRITICAL_LIFE_POINTS);
        p1Armor.fillAmount = 0;

        // CompareTo returning 0 means the stored mode string equals the Company enum name; any
        // other stored value takes the tournament branch.
        if (PlayerPrefsController.GetValueString(PlayerPrefsController.KeyPrefsSelectModeGame).CompareTo(SelectModeGame.enListModeGame.Company.ToString()) == 0)
        {
            CompanyGameMode = true;
            WidgetScore.SetActive(true);
            GrpObjPlus.SetActive(true);
            GrpObjPlusTourn.SetActive(false);
            ArmorButton.SetActive(false);
        }
        else //-- mode TOURNAMENt
        {
            // Stored armor points over half of player 1's max life; e.g. 50 armor with 200 life
            // gives 50 / 100 = 0.5. The armor button is offered only when this ratio is above
            // zero.
            float ShareArmor = PlayerPrefsController.GetValueFloat(PlayerPrefsController.KeyPrefsCountArmor) / (UFE.config.player1Character.lifePoints / 2f);
            ProgressArmor.fillAmount = 0;
            CompanyGameMode = false;
            WidgetScore.SetActive(false);
            GrpObjPlus.SetActive(false);
            GrpObjPlusTourn.SetActive(true);

            // Fills the win counter and the next-character icon now, so the tournament panel is
            // ready before any win animation.
            SetCountWinShow();

            if (ShareArmor > 0)
                ArmorButton.SetActive(true);
            else
                ArmorButton.SetActive(false);
        }
    }

    void Update()
    {
            // Gauge fills and bonus-button readiness are refreshed only while playing; the win
            // branches below are checked separately on every frame.
            if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Play)
            {
                if (ComboAttackButton.gameObject.activeSelf || SpecAttackButton.gameObject.activeSelf)
                {
                    ReadySpecCombo();
                }
                UpdateGaugeBars();
            }

            //-- State For WIn
            if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win && CompanyGameMode)
            {
                // Called every frame in the Win state; each call moves at most one point from the
                // bonus label into the score label.
                UpdateShowPlusScores();
            }
            else
                if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win)
                {
                    // Also runs every frame while in Win, growing the armor progress bar toward
                    // its stored ratio.
                    ShowStatOfTournament();
                }

            LblCountRound.text = UFE.config.currentRound.ToString();
            LblScore.text = DetectStatusGame.ScoreInGame.ToString();

            // The pause widget is not shown while the no-WiFi widget is up; returning to Play
            // hides it again.
            if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause) //-- Show Pause 
        {            
            if (!WidgetNoWiFi.activeSelf)
                    WidgetPause.SetActive(true);

            }
            else
                if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Play)
                {
                WidgetPause.SetActive(false);
                }     
    }

    //*** Info for Panch Animation Player
    void LoadIntroAnim()
    {
        // Writes into the shared UFE character config: player 1's first move gets the intro
        // cinematic, and player 2's first move has its intro cleared.
        UFE.config.player1Character.moves[0].cinematicIntro = _Intro;
        UFE.config.player2Character.moves[0].cinematicIntro = null;
    }

    /// <summary>
    /// Searches in hierarchy order, starting with fromGameObject itself, since
    /// GetComponentsInChildren includes the root's own Transform; returns the first exact name
    /// match or null. This overload skips inactive children.
    /// </summary>
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>();
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }

    /// <summary>
    /// Both fighters' armor children are hidden at start; only player 1's is kept in ObjArmor for
    /// UpdateGaugeBars to toggle.
    /// </summary>
    void FindReadyArmor()
    {
        GameObject ObjP1 = GameObject.Find("Player1");
        GameObject ObjP2 = GameObject.Find("Player2");

        if (ObjP1 != null && ObjP2 != null)
        {
            GameObject Obj1 = getChildGameObject(ObjP1, NameObjectArmor);
            GameObject Obj2 = getChildGameObject(ObjP2, NameObjectArmor);
            if (Obj1 == null || Obj2 == null)
                Debug.LogError("Not found ObjArmor");
            else
            {
                Obj2.gameObject.SetActive(false);
                Obj1.gameObject.SetActive(false);
                ObjArmor = Obj1;
            }
        }
    }

    private void ReadySpecCombo()
    {
        // Testing against 0.999 rather than 1 treats a gauge that is full up to float rounding as
        // full. Below that, both buttons are greyed and their colliders disabled so they take no
        // clicks.
        if (p1GaugeBar.fillAmount < 0.999f)
        {
            SpecAttackButton.color = Color.gray;
            ComboAttackButton.color = Color.gray;
            SpecAttackButton.GetComponent<BoxCollider>().enabled = false;
            ComboAttackButton.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            SpecAttackButton.color = Color.white;
            ComboAttackButton.color = Color.white;
            SpecAttackButton.GetComponent<BoxCollider>().enabled = true;
            ComboAttackButton.GetComponent<BoxCollider>().enabled = true;
        }
    }

    //*** Check - open new char
    private void ShowNewUnlockChar()
    {
        // Only at the tower's end, judged by the stored tournament position, does the next
        // character's icon (unlock index + 1) scale in; if that index is past the end of
        // _CharList, nothing is shown.
        if (TowerFightControl.Inst.isEndTower(PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsPosTournament)))
        {
            int NextChar = PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsUnlockNewChar) + 1;
            if (NextChar < ApplySelectCharacter.Inst._CharList.Length)
            {
                IconNewUnlockChar.mainTexture = ApplySelectCharacter.Inst._CharList[NextChar].CharUFE.profilePictureBig;
                IconNewUnlockChar_Tween.PlayForward();
            }
        }
    }

    //*** Show Stats Of Tower
    private void ShowStatOfTournament()
    {
        // The target is the same armor over half-life ratio as in Start; the fill grows by 0.5 per
        // second, so reaching 0.5 takes about one second. Once past the target, the armor
        // container fades forward and SetCountWinShow is scheduled after the unlock tween's
        // duration plus 0.2 seconds.
        if (ProgressArmor.fillAmount <= PlayerPrefsController.GetValueFloat(PlayerPrefsController.KeyPrefsCountArmor) / (UFE.config.player1Character.lifePoints / 2f))
            ProgressArmor.fillAmount += Time.deltaTime * 0.5f;
        else
        {
            ContainerArmorTween.PlayForward();
            Invoke("SetCountWinShow", ContainerUnlockCharTween.duration + CRITICAL_LIFE_POINTS);
        }

        // Covers a target of 1 or more: the fill stops at 1 and the test above keeps passing, so
        // this check is the only way to finish.
        if (ProgressArmor.fillAmount == 1)
        {
            ContainerArmorTween.PlayForward();
            Invoke("SetCountWinShow", ContainerUnlockCharTween.duration + CRITICAL_LIFE_POINTS);
        }
    }

    //*** Count win tournament
    void SetCountWinShow()
    {
        // The tower length is fixed at 10 here; e.g. 3 stored wins shows "3 / 10" and fills the
        // unlock icon to 0.3.
        int MaxTower = 10;
        int CurrentWinTower = PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsCountWinEnemy);
        LblCountWin.text = CurrentWinTower.ToString() + " / " + MaxTower.ToString();
        int NextChar = PlayerPrefsController.GetValueInt(PlayerPrefsController.KeyPrefsUnlockNewChar) + 1;
        if (NextChar < ApplySelectCharacter.Inst._CharList.Length)
            IconUnlockChar.mainTexture = ApplySelectCharacter.Inst._CharList[NextChar].CharUFE.profilePictureBig;
        // The float cast keeps this from being integer division, which would give 0 for any win
        // count under 10.
        IconUnlockChar.fillAmount = CurrentWinTower / (float)MaxTower;
        ShowNewUnlockChar();
    }

    //*** Show plus Icons
    private void ShowPlusScore(int idxIcon)
    {
        // Plays the icon's scale tween, then after its duration plus 0.2 seconds loads that bonus
        // into LblPlusScore through the _ShowPlusScore_ method for the index; indices other than 0
        // to 2 only play the tween.
        IconsPlus[idxIcon].GetComponent<TweenScale>().PlayForward();

        if (idxIcon == 0)
            Invoke("_ShowPlusScore_Time", IconsPlus[idxIcon].GetComponent<TweenScale>().duration + CRITICAL_LIFE_POINTS);

        if (idxIcon == 1)
            Invoke("_ShowPlusScore_Spec", IconsPlus[idxIcon].GetComponent<TweenScale>().duration + CRITICAL_LIFE_POINTS);

        if (idxIcon == 2)
            Invoke("_ShowPlusScore_Combo", IconsPlus[idxIcon].GetComponent<TweenScale>().duration + CRITICAL_LIFE_POINTS);
    }

    //*** Show plus Scores
    private void UpdateShowPlusScores()
    {
        // The score label doubles as the running counter: it is parsed here, compared with the
        // final game score, and incremented by _ShowPlusScore_Label.
        int CurrScore = int.Parse(LblCurrScore.text);

        if (CurrScore < DetectStatusGame.ScoreInGame)
        {
            // Moves one point per frame. When the current bonus reaches zero, the next icon is
            // shown, up to the last index; the emptied label stops the one just finished from
            // counting again until the next bonus is put on it.
            if (_ShowPlusScore_Label() && _IdxShowWin < IconsPlus.Length - 1)
            {
                LblPlusScore.text = string.Empty;
                _IdxShowWin++;
                IconsPlus[_IdxShowWin - 1].SetActive(false);

                ShowPlusScore(_IdxShowWin);
            }
        }
        else
        {
            // Once the shown score has reached ScoreInGame, every bonus icon and the bonus text
            // are cleared, and they are cleared again on each later frame.
            for (int i = 0; i < IconsPlus.Length; i++)   				
                IconsPlus[i].SetActive(false);

            LblPlusScore.text = string.Empty;
        }
    }

    /// <summary>
    /// Moves one point from the bonus label to the score label. Returns true only on the call that
    /// takes the bonus to zero or below, and then resets the label to "0". An empty label means no
    /// bonus is loaded yet, so nothing moves. E.g. a bonus of "2" takes two calls: "1" returns
    /// false, then "0" returns true.
    /// </summary>
    private bool _ShowPlusScore_Label()
    {
        if (!string.IsNullOrEmpty(LblPlusScore.text))
        {
            int CurrPlusLabel = int.Parse(LblPlusScore.text);
            CurrPlusLabel--;
            LblPlusScore.text = CurrPlusLabel.ToString();

            int CurrScore = int.Parse(LblCurrScore.text);
            CurrScore++;
            LblCurrScore.text = CurrScore.ToString();

            if(CurrPlusLabel <= 0)
            {
                CurrPlusLabel = 0;
                LblPlusScore.text = CurrPlusLabel.ToString();

                return true;
            }

            return false;
        }
        return false;
    }

    public void _ShowPlusScore_Time()
    {
        // Loads the remaining round seconds as the time bonus; ShowPlusScore invokes this and the
        // two methods below after a delay.
        LblPlusScore.text = CurrentTimeRound.ToString("0");
    }

    public void _ShowPlusScore_Spec()
    {
        // The spec and combo bonuses equal the click counts InputInterface has gathered since its
        // Start reset them.
        LblPlusScore.text = InputInterface.CountSpecClick.ToString();
    }

    public void _ShowPlusScore_Combo()
    {
        LblPlusScore.text = InputInterface.CountComboClick.ToString();
    }

    // Activate Armor
    //-----------------------------------------------------------------------------------
    public void ClickActiveArmor()
    {
        // The button hides itself once pressed; InitGUI shows it again at the next round only if
        // the armor bar still has fill.
        ActivateArmor = true;
        ArmorButton.SetActive(false);
    }

    // GUI > State
    //-----------------------------------------------------------------------------------
    void OnTimer(float timer)
    {
        // At 15 seconds or less the timer sprite's color tween runs; above that the tween stops
        // and the color returns to white.
        CurrentTimeRound = Mathf.RoundToInt(timer);
        
        if (_Timer != null)
        {
            _Timer.text = Mathf.RoundToInt(timer).ToString();
            if (timer <= CRITICAL_TIMEOUT)
                SprtTimer.GetComponent<TweenColor>().enabled = true;
            else
            {
                SprtTimer.GetComponent<TweenColor>().enabled = false;
                SprtTimer.color = Color.white;
            }
            
        }
    }

    /// <summary>
    /// Only the first win slot of the round winner is lit; a win texture that is already enabled is
    /// left as is.
    /// </summary>
    void OnRoundEnds(CharacterInfo_UFE winner, CharacterInfo_UFE loser)
    {
        if (winner == UFE.config.player1Character)
            if (p1win1Txtr && !p1win1Txtr.enabled)
            {   
                p1win1Txtr.enabled = true;
            }
                
        
        if (winner == UFE.config.player2Character)
            if (p2win1Txtr && !p2win1Txtr.enabled)
            {
                p2win1Txtr.enabled = true;
            }

        //---
        if (UFE.config.player2Character.maxGaugePoints != UFE.config.player2Character.currentGaugePoints && p2GaugeBarTween != null)
        {
            p2GaugeBarTween.enabled = false;
            p2GaugeBarTween.ResetToBeginning();
        }

        if (UFE.config.player1Character.maxGaugePoints != UFE.config.player1Character.currentGaugePoints && p1GaugeBarTween != null)
        {
            p1GaugeBarTween.enabled = false;
            p1GaugeBarTween.ResetToBeginning();
        }
    }

    void OnGameEnds(CharacterInfo_UFE winner, CharacterInfo_UFE loser)
    {
        // Winner and loser are compared by reference with the configured characters, so a winner
        // matching neither shows no widget.
        if (winner == UFE.config.player1Character)
        {
            NGameMenu.Instance.OnWon();

            // Checking WidgetWin before it is shown keeps this setup to one run: the starting
            // score is copied into LblCurrScore and the time bonus (index 0) starts the count-up
            // chain.
            if (this.CompanyGameMode && !WidgetWin.activeSelf)
            {
                LblCurrScore.text = LblScore.text;

                if (this.CompanyGameMode)
                    ShowPlusScore(0);
            }

            WidgetWin.SetActive(true);
        }
            

        if (winner == UFE.config.player2Character)
        {
            NGameMenu.Instance.OnLost();
            WidgetLose.SetActive(true);
        }            
    }

    /// <summary>
    /// Any move that leaves a gauge below full stops and rewinds that gauge's flash tween.
    /// </summary>
    void OnMoveChar(MoveInfo move, CharacterInfo_UFE player)
    {
        if (UFE.config.player2Character.maxGaugePoints != UFE.config.player2Character.currentGaugePoints)
        {
            p2GaugeBarTween.enabled = false;
            p2GaugeBarTween.ResetToBeginning();
        }

        if (UFE.config.player1Character.maxGaugePoints != UFE.config.player1Character.currentGaugePoints)
        {
            p1GaugeBarTween.enabled = false;
            p1GaugeBarTween.ResetToBeginning();
        }

    }

    /// <summary>
    /// A hit on player 2 flashes player 2's HP bar; a hit on player 1 flashes the armor bar instead
    /// while it has fill. Either hit turns on the other fighter's gauge flash if that gauge is
    /// full. A null player, as passed by InitGUI, skips both and only redraws the bars.
    /// </summary>
    void OnLifePointsChange(float newFloat, CharacterInfo_UFE player)
    {
        if (player == UFE.config.player2Character)
        {
            p2HPBarTween.PlayForward();
            if (UFE.config.player1Character.maxGaugePoints == UFE.config.player1Character.currentGaugePoints)
                p1GaugeBarTween.enabled = true;
        }

        if (player == UFE.config.player1Character)
        {
            if (p1Armor.fillAmount <= 0)
            {
                p1HPBarTween.PlayForward();
            }
            else
            {
                p1ArmorTween.PlayForward();
            }
            if (UFE.config.player2Character.maxGaugePoints == UFE.config.player2Character.currentGaugePoints)
                p2GaugeBarTween.enabled = true;
        }

        // The fill is current over max life; e.g. 30 of 200 gives 0.15, under 0.2, which starts
        // the name-tag blink once. A ratio of exactly 0.2 neither starts nor stops it.
        p1HPBar.fillAmount = UFE.config.player1Character.currentLifePoints / UFE.config.player1Character.lifePoints;
        if (p1HPBar.fillAmount < CRITICAL_LIFE_POINTS && !MinXpPlayer_1)
        {
            MinXpPlayer_1 = true;

            if (Player_1_Text != null)
                Player_1_Text.GetComponent<TweenColor>().enabled = true;

        }
        else if (p1HPBar.fillAmount > CRITICAL_LIFE_POINTS && MinXpPlayer_1)
        {
            MinXpPlayer_1 = false;

            if (Player_1_Text != null)
            {
                Player_1_Text.GetComponent<TweenColor>().enabled = false;
                Player_1_Text.color = Color.white;
            }
        }

        p2HPBar.fillAmount = UFE.config.player2Character.currentLifePoints / UFE.config.player2Character.lifePoints;
        if (p2HPBar.fillAmount < CRITICAL_LIFE_POINTS && !MinXpPlayer_2)
        {
            MinXpPlayer_2 = true;

            if (Player_2_Text != null)
                Player_2_Text.GetComponent<TweenColor>().enabled = true;
            
        }
        else if (p2HPBar.fillAmount > CRITICAL_LIFE_POINTS && MinXpPlayer_2)
        {
            MinXpPlayer_2 = false;
            if (Player_2_Text != null)
            {
                Player_2_Text.GetComponent<TweenColor>().enabled = false;
                Player_2_Text.color = Color.white;
            }
        }        
    }

    void UpdateGaugeBars()
    {
        // The implicit Unity bool check skips a missing bar; each gauge fill is current over max
        // gauge points.
        if (p1GaugeBar)
            p1GaugeBar.fillAmount = (UFE.config.player1Character.currentGaugePoints / UFE.config.player1Character.maxGaugePoints);

        if (p2GaugeBar)
            p2GaugeBar.fillAmount = (UFE.config.player2Character.currentGaugePoints / UFE.config.player2Character.maxGaugePoints);

        if (!CompanyGameMode)
        {
            // Armor grows in at 0.95 per second until it passes the current over max armor ratio.
            // From then on isShowArmor pins it to the exact ratio, so later armor loss shows at
            // once instead of animating.
            if (ActivateArmor)
            {
                if (p1Armor.fillAmount <= DetectStatusGame.PlayerCurrArmor / DetectStatusGame.PlayerArmor && !isShowArmor)
                    p1Armor.fillAmount += Time.deltaTime * 0.95f;
                else
                {
                    isShowArmor = true;
                    p1Armor.fillAmount = (DetectStatusGame.PlayerCurrArmor / DetectStatusGame.PlayerArmor);
                }

                if (ObjArmor != null)
                    ObjArmor.SetActive(true);
            }
            else
            {
                // Without active armor, the bar is kept empty and the armor object hidden on every
                // frame.
                p1Armor.fillAmount = 0;
                if (ObjArmor != null)
                    ObjArmor.SetActive(false);
            }
        }        
    }

    void OnRoundBegins(int newInt)
    {
        InitGUI();
    }

    void OnGameBegin(CharacterInfo_UFE player1, CharacterInfo_UFE player2, StageOptions stage)
    {
        InitGUI();
    }

    /// <summary>
    /// Shared by game start and round start: shows the full round time, redraws the bars with a
    /// null player so no hit tweens play, and clears ActivateArmor. In tournament mode the armor
    /// button returns only if the armor bar still held fill from the round before.
    /// </summary>
    void InitGUI()
    {
        OnTimer(UFE.config.roundOptions.timer);
        OnLifePointsChange(0, null);      
        ActivateArmor = false;
        if(!CompanyGameMode)
            if (p1Armor.fillAmount > 0)
                ArmorButton.SetActive(true);
    }
}
