/*
 * Drives the fight level end to end through its public controls and checks the HUD, saved
 * progress, sounds and effects that follow. FightTest builds on GameTest: EnterFight goes from the
 * mode pick through play to the loaded fight, Wait and WaitUntil advance frames, and calls such as
 * Fight.Hit, Fight.Timer and Fight.GameWon inject fight events whose results are read back through
 * GUICtrl, DetectStatusGame and PlayerPrefs. PlayerPrefs are set before EnterFight so that the
 * loaded fight starts from them. FightRuleTests checks the same rules at their boundaries: the
 * armor cap, the blink thresholds, the tower's end and the joystick dead zone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using P = PlayerPrefsController;

/// <summary>Helpers of the fight tests (level 2 "FNgame"), reached from the menu as a player reaches it.</summary>
public abstract class FightTest : GameTest
{
    /// <summary>
    /// One frame at 60 frames per second, the step by which the tests advance time.
    /// </summary>
    protected const float Frame = 1f / 60f;

    /// <summary>
    /// Advances one frame at a time until done holds, giving up after 900 frames (15 s of Frame
    /// steps). The final assert turns a timeout into a failure instead of letting the test go on.
    /// </summary>
    protected static void WaitUntil(Func<bool> done)
    {
        for (int i = 0; i < 900 && !done(); i++) Wait(Frame);
        Assert.True(done());
    }

    /// <summary>The character picked in the mode, play tapped, and the frame that loads the fight run.</summary>
    protected void EnterFight(bool tournament = false, int character = 1)
    {
        PickCharacter(character, tournament);
        SelectModeGame.Inst.NextClickPlay();
        WaitUntil(() => Application.loadedLevelName == "FNgame");
    }

    /// <summary>Waits until the fight scene is loaded anew.</summary>
    protected static void WaitForReload()
    {
        // Keeps the current GUICtrl so the wait ends only when a lookup returns a different one,
        // which happens once the scene has been built again.
        var gui = Gui;
        WaitUntil(() => Gui != gui);
    }

    protected static GUICtrl Gui => Find<GUICtrl>();
    protected static DetectStatusGame Status => Find<DetectStatusGame>();
    protected static NGameMenu.NGameMenuState State => NGameMenu.Instance.State;
    protected static CharacterInfo_UFE Enemy => UFE.config.player2Character;
    protected static string Stage => UFE.config.selectedStage.stageName;
    protected static InputEvents Input1(string name) => UFE.GetPlayer1Controller()[name];
    /// <summary>
    /// A widget counts as blinking while its TweenColor component is enabled.
    /// </summary>
    protected static bool Blinks(UIWidget widget) => widget.GetComponent<TweenColor>().enabled;
    protected static AudioSource Sound(string name) => Obj(name).GetComponent<AudioSource>();
    protected static GameObject ArmorOf(string player) => Obj(player).transform.GetChild(0).gameObject;
    /// <summary>
    /// Writes the level into the pers1 string as a level_char tag; Level(0.5f) stores
    /// &lt;level_char&gt;0.5&lt;/level_char&gt;, with the float formatted by the current culture.
    /// </summary>
    protected static void Level(float level) => PlayerPrefs.SetString("pers1", "<level_char>" + level + "</level_char>");

    /// <summary>
    /// Simulates a one-finger drag: the touch begins at the start point and a frame runs, then it
    /// moves to the end point and another frame runs. The finger is left down, so the caller must
    /// end the touch.
    /// </summary>
    protected static void Drag(float fromX, float fromY, float toX, float toY)
    {
        UnityEngine.Input.SetTouch(0, TouchPhase.Began, fromX, fromY);
        Wait(Frame);
        UnityEngine.Input.SetTouch(0, TouchPhase.Moved, toX, toY);
        Wait(Frame);
    }

    protected static string Output(Action action)
    {
        // Captures all Console output written by action; the finally puts the previous writer back
        // even when action throws, so later output is not swallowed.
        var old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }
}

public class FightTests : FightTest
{
    [Fact]
    public void F1_HudAtStart_Company()
    {
        Level(0.5f);
        EnterFight();
        var gui = Gui;
        Assert.Equal("Arin_small", gui.Player_1_Text.mainTexture.name);
        Assert.Same(Enemy.profilePictureSmall, gui.Player_2_Text.mainTexture);
        Assert.True(gui.SpecAttackButton.gameObject.activeSelf);
        Assert.False(gui.ComboAttackButton.gameObject.activeSelf);
        Assert.True(gui.WidgetScore.activeSelf);
        Assert.False(gui.ArmorButton.activeSelf);
        Assert.Same(gui._Intro, UFE.config.player1Character.moves[0].cinematicIntro);
        Assert.Null(Enemy.moves[0].cinematicIntro);
        Assert.True(ArmorOf("Player1").activeSelf && ArmorOf("Player2").activeSelf);
        Wait(0.25f);
        Assert.False(ArmorOf("Player1").activeSelf || ArmorOf("Player2").activeSelf);
    }

    [Fact]
    public void F1_HudAtStart_TournamentWithStoredArmor()
    {
        // Stored armor of 100 brings up the armor button in tournament mode, where the win counter
        // replaces the score widget and starts at 0 of 10.
        PlayerPrefs.SetFloat(P.KeyPrefsCountArmor, 100f);
        EnterFight(true);
        Assert.True(Gui.ArmorButton.activeSelf);
        Assert.False(Gui.WidgetScore.activeSelf);
        Assert.Equal("0 / 10", Gui.LblCountWin.text);
    }

    [Fact]
    public void F2_FightEventsDriveTheHud()
    {
        Level(0.9f);
        EnterFight();
        var gui = Gui;
        Assert.Equal("99", gui._Timer.text);
        Assert.Equal(1f, gui.p1HPBar.fillAmount);
        Assert.Equal(1f, gui.p2HPBar.fillAmount);
        Wait(Frame);
        Assert.Equal(Color.gray, gui.SpecAttackButton.color);
        Assert.False(gui.ComboAttackButton.GetComponent<BoxCollider>().enabled);

        // Losing 300 points of life leaves 0.7 of the bar, so full life is 1000: 1 - 300/1000 =
        // 0.7. The hit also scores 1 point.
        Fight.Hit(2, 300);
        Assert.Equal(0.7f, gui.p2HPBar.fillAmount, 4);
        Assert.True(gui.p2HPBarTween.enabled);
        Assert.Equal(1, DetectStatusGame.ScoreInGame);
        // At 15 s left the timer sprite starts blinking; Timer_StopsBlinkingAbove15Seconds checks
        // that it stops above that.
        Fight.Timer(15);
        Assert.Equal("15", gui._Timer.text);
        Assert.True(Blinks(gui.SprtTimer));
        // 550 more brings the damage to 850 of 1000, leaving 15 % of life, which is below the 20 %
        // at which the name tag blinks.
        Fight.Hit(2, 550);
        Assert.True(Blinks(gui.Player_2_Text));
        Wait(1f);
        Assert.True(Blinks(gui.SprtTimer) && Blinks(gui.Player_2_Text));

        // A full gauge of 100 turns the combo button white and enables the special button's
        // collider; on the first frame the special button was gray and the combo collider was off.
        Fight.Gauge(1, 100);
        Wait(2 * Frame); // the bar follows the gauge a frame before the buttons follow the bar
        Assert.Equal(Color.white, gui.ComboAttackButton.color);
        Assert.True(gui.SpecAttackButton.GetComponent<BoxCollider>().enabled);
        // A hit while the gauge is full starts the gauge bar tween; dropping the gauge to 50 and
        // making a move must stop it.
        Fight.Hit(2, 10);
        Assert.True(gui.p1GaugeBarTween.enabled);
        Fight.Gauge(1, 50);
        Fight.Move(1, "Light Punch");
        Assert.False(gui.p1GaugeBarTween.enabled);

        // Winning a round lights only player 1's first win icon.
        Fight.RoundWon(1);
        Assert.True(gui.p1win1Txtr.enabled);
        Assert.False(gui.p2win1Txtr.enabled);
        Wait(Frame);
        Assert.Equal("2", gui.LblCountRound.text);
        Assert.Equal("3", gui.LblScore.text);
    }

    [Fact]
    public void F2_MirrorMatch_EachFighterHasItsOwnLifeAndPlayerTwosWinIsALoss()
    {
        // With the new character unlocked and character 2 picked, both sides use the same
        // character. A hit on player 2 must leave player 1's bar full, and player 2 winning the
        // game must count as a loss that saves no tower win.
        PlayerPrefs.SetInt(P.KeyPrefsUnlockNewChar, 1);
        EnterFight(true, 2); // the tower's first enemy is Bora, player 1's character
        Assert.Equal(UFE.config.player1Character.characterName, Enemy.characterName);
        Fight.Hit(2, 300);
        Wait(Frame);
        Assert.Equal(1f, Gui.p1HPBar.fillAmount);
        Assert.Equal(0.7f, Gui.p2HPBar.fillAmount, 3);
        Fight.GameWon(2);
        Assert.Equal(NGameMenu.NGameMenuState.Loss, State);
        Assert.True(Gui.WidgetLose.activeSelf);
        Assert.False(Gui.WidgetWin.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(P.KeyPrefsCountWinEnemy));
    }

    [Fact]
    public void F3_PlayerOneWins_CompanyScoreSavedAndCountedUp()
    {
        Level(0.9f);
        // 9990 plus the 44 earned here would pass 9999, and the saved score is expected to stop at
        // 9999.
        PlayerPrefs.SetInt(P.KeyPrefsScore, 9990);
        EnterFight();
        var gui = Gui;
        Fight.Hit(2, 10);
        // The hit, the 40 s left on the timer and these three presses make up the 1 + 40 + 1 + 2
        // checked after the win.
        InputInterface.Inst.P1Button6Press();
        InputInterface.Inst.P1Button3ress();
        InputInterface.Inst.P1Button3ress();
        Fight.Timer(40);
        Wait(Frame);
        Fight.GameWon(1);
        Assert.Equal(NGameMenu.NGameMenuState.Win, State);
        Assert.True(gui.WidgetWin.activeSelf);
        Assert.Equal(1 + 40 + 1 + 2, DetectStatusGame.ScoreInGame);
        Assert.Equal(9999, PlayerPrefs.GetInt(P.KeyPrefsScore));

        // Each bonus is put on the label when its icon shows and counted into the score.
        var shown = new List<string>();
        string last = "";
        // Watches for frames where the plus label turns from empty or 0 to a value, and records
        // that value with the current score at that frame. Over 200 frames, about 3.3 s, the
        // current score starts at the hit's 1 and climbs 1, 41, 42 and then 44 as 40, 1 and 2 are
        // added in turn.
        for (int i = 0; i < 200; i++)
        {
            Wait(Frame);
            string plus = gui.LblPlusScore.text;
            if ((last == "" || last == "0") && plus != "" && plus != "0") shown.Add(plus + "@" + gui.LblCurrScore.text);
            last = plus;
        }
        Assert.Equal(new[] { "40@1", "1@41", "2@42" }, shown);
        Assert.Equal("44", gui.LblCurrScore.text);
        Assert.All(gui.IconsPlus, icon => Assert.False(icon.activeSelf));
    }

    [Fact]
    public void F3_PlayerTwoWins_LossAndRestartReplaysTheEnemy()
    {
        // A tower loss saves no win, and restarting reloads the fight against the same enemy
        // object on the first location's Dojo stage.
        EnterFight(true);
        var enemy = Enemy;
        Fight.GameWon(2);
        Assert.Equal(NGameMenu.NGameMenuState.Loss, State);
        Assert.True(Gui.WidgetLose.activeSelf);
        Assert.False(Gui.WidgetWin.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(P.KeyPrefsCountWinEnemy));
        Status.CustomRestart();
        WaitForReload();
        Assert.Same(enemy, Enemy);
        Assert.Equal("Dojo", Stage);
    }

    [Fact]
    public void F4_TournamentWin_ProgressSavedAndNextFight()
    {
        EnterFight(true);
        Assert.False(Gui.ArmorButton.activeSelf);
        Assert.Equal("Bora", Enemy.characterName);
        // The first tower win adds 1000/10 + 125 = 225 armor, which two seconds later fills the
        // armor bar to about 225/500 = 0.45.
        Fight.GameWon(1);
        Assert.Equal(1000f / 10 + 125, PlayerPrefs.GetFloat(P.KeyPrefsCountArmor));
        // Saved progress after this win: enemy 1 of location 0, and one win of the tower's ten.
        Assert.Equal(1, PlayerPrefs.GetInt(P.KeyPrefsPosWinEnemy));
        Assert.Equal(0, PlayerPrefs.GetInt(P.KeyPrefsPosTournament));
        Assert.Equal(1, PlayerPrefs.GetInt(P.KeyPrefsCountWinEnemy));
        Wait(2f);
        var gui = Gui;
        Assert.InRange(gui.ProgressArmor.fillAmount, 0.45f, 0.47f);
        Assert.Equal("1 / 10", gui.LblCountWin.text);
        Assert.Equal("Bora_big", gui.IconUnlockChar.mainTexture.name);

        // Next play shows the tournament widget at once, then reloads against the location's
        // second enemy, Cato, still on Dojo.
        Status.CustomNextPlay();
        Assert.True(Status._WidgetTournament.activeSelf);
        WaitForReload();
        Assert.Equal("Cato", Enemy.characterName);
        Assert.Equal("Dojo", Stage);
    }

    [Fact]
    public void F4_TowerEnd_UnlocksNextCharacterAndResets()
    {
        // The fight starts at location 4, enemy 1, with 9 wins. One more win moves the location to
        // 5, which is past the tower's end, so the counter reads 10 / 10. Next play then returns
        // to Frontend, unlocks the new character and clears the location, the wins and the armor.
        PlayerPrefs.SetInt(P.KeyPrefsPosTournament, 4);
        PlayerPrefs.SetInt(P.KeyPrefsPosWinEnemy, 1);
        PlayerPrefs.SetInt(P.KeyPrefsCountWinEnemy, 9);
        EnterFight(true);
        Assert.Equal("Volcano", Stage);
        Fight.GameWon(1);
        Assert.Equal(5, PlayerPrefs.GetInt(P.KeyPrefsPosTournament));
        Wait(2f);
        Assert.Equal("10 / 10", Gui.LblCountWin.text);
        Assert.Equal("Bora_big", Gui.IconNewUnlockChar.mainTexture.name);

        Status.CustomNextPlay();
        Wait(Frame);
        Assert.Equal("Frontend", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt(P.KeyPrefsUnlockNewChar));
        Assert.Equal(0, PlayerPrefs.GetInt(P.KeyPrefsPosTournament));
        Assert.Equal(0, PlayerPrefs.GetInt(P.KeyPrefsCountWinEnemy));
        Assert.Equal(0f, PlayerPrefs.GetFloat(P.KeyPrefsCountArmor));
    }

    [Fact]
    public void F4_CompanyNextPlay_ReloadsWithRandomOpponentAndStage()
    {
        // In company mode the next opponent and stage are drawn at random, so the checks only test
        // membership in the configured lists.
        EnterFight();
        Fight.GameWon(1);
        Status.CustomNextPlay();
        WaitForReload();
        Assert.Contains(Enemy.characterName, UFE.config.characters.Select(c => c.characterName)); // a mirror match copies player 1
        Assert.Contains(UFE.config.selectedStage, UFE.config.stages);
        Assert.Equal(NGameMenu.NGameMenuState.Game, State);
    }

    [Fact]
    public void F5_Armor_ShieldsPlayerOneUntilItRunsOut()
    {
        // Activating 40 armor fills the armor bar to 40/500 = 0.08. Each 100-damage hit on player
        // 1 is expected to cost 900/25 = 36 armor, so the first hit leaves 4 and the second drains
        // it to 0. That turns the armor off and hides player 1's armor object a frame later.
        PlayerPrefs.SetFloat(P.KeyPrefsCountArmor, 40f);
        EnterFight(true);
        var gui = Gui;
        gui.ClickActiveArmor();
        Assert.True(GUICtrl.ActivateArmor);
        Assert.False(gui.ArmorButton.activeSelf);
        Wait(0.3f);
        Assert.Equal(40f / 500f, gui.p1Armor.fillAmount, 4);
        Assert.True(ArmorOf("Player1").activeSelf);

        Fight.Hit(1, 100);
        Assert.Equal(40f - 900f / 25, DetectStatusGame.PlayerCurrArmor, 3);
        Fight.Hit(1, 100);
        Assert.False(GUICtrl.ActivateArmor);
        Assert.Equal(0f, DetectStatusGame.PlayerCurrArmor);
        Wait(Frame);
        Assert.False(ArmorOf("Player1").activeSelf);
        Assert.Equal(0f, gui.p1Armor.fillAmount);
    }

    [Fact]
    public void F6_TouchControls()
    {
        EnterFight();
        var input = InputInterface.Inst;
        var presses = new Action[] { input.P1Button1Press, input.P1Button2Press, input.P1Button3ress, input.P1Button4Press, input.P1Button5Press, input.P1Button6Press };
        // Each on-screen press reaches the input layer as one frame of button-down: false in the
        // frame of the press, true in the next frame and false again in the frame after that.
        for (int i = 0; i < presses.Length; i++)
        {
            presses[i]();
            Assert.False(Input1("P1Button" + (i + 1)).button);
            Wait(Frame);
            Assert.True(Input1("P1Button" + (i + 1)).button);
            Wait(Frame);
            Assert.False(Input1("P1Button" + (i + 1)).button);
        }
        Assert.Equal(1, InputInterface.CountComboClick);
        Assert.Equal(1, InputInterface.CountSpecClick);

        // A 60 px drag to the right from x=100 pushes the stick fully right. Moving the same
        // finger to 60 px lower in y then gives full down with no horizontal part.
        Drag(100, 300, 160, 300);
        Assert.Equal(1f, Input1("P1KeyboardHorizontal").axis);
        UnityEngine.Input.SetTouch(0, TouchPhase.Moved, 100, 240);
        Wait(Frame);
        Assert.Equal(-1f, Input1("P1KeyboardVertical").axis);
        Assert.Equal(0f, Input1("P1KeyboardHorizontal").axis);
        UnityEngine.Input.SetTouch(0, TouchPhase.Ended, 100, 240);
        Wait(2 * Frame);
        // This drag starts at x=700 and leaves the horizontal axis at 0, so that touch does not
        // drive the stick.
        Drag(700, 300, 760, 300);
        Assert.Equal(0f, Input1("P1KeyboardHorizontal").axis);
        UnityEngine.Input.SetTouch(0, TouchPhase.Ended, 760, 300);

        // In editor mode a held mouse stands in for the finger: pressing at x=100 and moving to
        // x=40 gives full left.
        Application.isEditor = true;
        UnityEngine.Input.SetMouse(true, 100, 300);
        Wait(Frame);
        UnityEngine.Input.SetMouse(true, 40, 300);
        Wait(Frame);
        Assert.Equal(-1f, Input1("P1KeyboardHorizontal").axis);
    }

    [Fact]
    public void F7_PauseAndBack()
    {
        EnterFight();
        // The stick is pushed before pausing so that the check after resuming can show it was
        // released.
        Drag(100, 300, 160, 300);
        Assert.Equal(1f, Find<Joystick>().hor);
        NGameMenu.Instance.OnPauseButton_Click();
        Wait(Frame);
        Assert.Equal(NGameMenu.NGameMenuState.Pause, State);
        Assert.True(Gui.WidgetPause.activeSelf);
        Assert.True(Obj("PausePanel").activeSelf);
        // Pausing also stops the music, and resuming plays it again.
        Assert.False(Sound("Music").isPlaying);

        NGameMenu.Instance.OnPlayBackButton_Click();
        Wait(Frame);
        Assert.Equal(NGameMenu.NGameMenuState.Game, State);
        Assert.False(Gui.WidgetPause.activeSelf);
        Assert.False(Obj("PausePanel").activeSelf);
        Assert.True(Sound("Music").isPlaying);
        Assert.Equal(0f, Find<Joystick>().hor); // the finger still down no longer drives the released stick
    }

    [Fact]
    public void F7_MacGameMenu()
    {
        EnterFight();
        var mac = Find<MacGameMenu>();
        // The black screen and all four labels start hidden, and Resume after a pause returns the
        // state to Game.
        Assert.False(mac.BlackScreen.activeSelf);
        Assert.All(new[] { mac.BackButton, mac.RestartButton, mac.ExitButton, mac.NextLevel }, l => Assert.False(l.gameObject.activeSelf));
        NGameMenu.Instance.OnPauseButton_Click();
        mac.Resume();
        Assert.Equal(NGameMenu.NGameMenuState.Game, State);

        mac.RestartGame();
        WaitForReload();
        mac = Find<MacGameMenu>();
        mac.OnNextLevelExecute(); // the fight is the last level
        Wait(Frame);
        // With no level after the fight, the same menu instance is still found, so no scene was
        // loaded.
        Assert.Same(mac, Find<MacGameMenu>());

        Assert.True(GlobalMenuSetting.isInited);
        // Exit resets the global menu settings at once and loads Frontend on the next frame.
        mac.ExitExecute();
        Assert.False(GlobalMenuSetting.isInited || GlobalMenuSetting.Instance);
        Wait(Frame);
        Assert.Equal("Frontend", Application.loadedLevelName);
    }

    [Fact]
    public void F7_MacGameMenu_NextLevelWhereThereIsOne()
    {
        // Registering a scene named Bonus gives the fight a level after it, so OnNextLevel loads
        // that scene.
        Engine.RegisterScene("Bonus", () => { });
        EnterFight();
        Find<MacGameMenu>().OnNextLevel();
        Wait(Frame);
        Assert.Equal("Bonus", Application.loadedLevelName);
    }

    [Fact]
    public void F7_NoConnectionWindowPausesTheFight()
    {
        EnterFight();
        // With the store not initialized, the no-ads click shows the no-connection window, pauses
        // the fight and hides the settings panel, yet the pause widget stays hidden.
        PELLATORStoreManager.Instance.inited = false;
        var shop = Find<ShopControl>();
        shop.ClickOnNoAds();
        Assert.True(Obj("WindowNoWiFi").activeSelf);
        Assert.Equal(NGameMenu.NGameMenuState.Pause, State);
        Assert.False(Obj("SettingsPanel").activeSelf);
        Wait(Frame);
        Assert.False(Gui.WidgetPause.activeSelf);

        // Closing the window resumes the fight and shows one interstitial ad, counted in
        // shownCount.
        int shown = AMEvents.Ad.Interstitial.shownCount;
        shop.HideMessageNoWiFi();
        Assert.Equal(NGameMenu.NGameMenuState.Game, State);
        Assert.False(Obj("WindowNoWiFi").activeSelf);
        Assert.Equal(shown + 1, AMEvents.Ad.Interstitial.shownCount);
    }

    [Fact]
    public void F8_OnlyTheSelectedStageIsActive()
    {
        EnterFight();
        var levels = Find<LoadLevelController>();
        // Each entry of ListLevels carries a stage name as its tag, and only the entry matching
        // the selected stage is active.
        Assert.Equal(new[] { Stage }, levels.ListLevels.Where(l => l.activeSelf).Select(l => l.tag));

        var all = levels.ListLevels.ToArray();
        // Removing one entry leaves fewer levels than expected, so LoadLevelOnTAG prints the error
        // and leaves the active stage as it was; this is checked on the full copy.
        levels.ListLevels.RemoveAt(0);
        string other = all.First(l => !l.activeSelf).tag;
        Assert.Contains("Error: Please enter full amount levels.", Output(() => levels.LoadLevelOnTAG(other)));
        Assert.Equal(new[] { Stage }, all.Where(l => l.activeSelf).Select(l => l.tag));
    }

    [Fact]
    public void F9_JoystickHintPlaysThenHides()
    {
        EnterFight();
        var tutorial = Find<TutorialControl>();
        // The joystick hint's tween is still off at 0.05 s and on by 0.15 s; the hint stays
        // visible at 1.15 s and is gone by 1.25 s.
        Wait(0.05f);
        Assert.False(tutorial.JoysticTween.enabled);
        Wait(0.1f);
        Assert.True(tutorial.JoysticTween.enabled);
        Wait(1f);
        Assert.True(tutorial.Joystic.activeSelf);
        Wait(0.1f);
        Assert.False(tutorial.Joystic.activeSelf);
    }

    [Fact]
    public void F10_Sounds()
    {
        UserSettings.SetSoundVolume(0.5f); // as the menu's slider saves it
        EnterFight();
        var music = Sound("Music");
        var loop = Obj("Music").GetComponent<CustomAudioSource>().LoopSounds;
        Assert.True(music.isPlaying);
        Assert.Equal(0.5f, music.volume);
        Assert.Contains(music.clip, loop);
        Assert.Contains(Sound("Smoke").clip, Obj("Smoke").GetComponent<SmokeParticles>().extinguishSounds);
        Assert.True(Sound("Smoke").isPlaying);
        var gong = Sound("Gong");
        // The gong is silent at 0.4 s and playing by 0.6 s after the fight is entered.
        Wait(0.4f);
        Assert.False(gong.isPlaying);
        Wait(0.2f);
        Assert.True(gong.isPlaying);

        UserSettings.SetSoundVolume(0.25f);
        Assert.Equal(0.25f, music.volume);
        // Volume 0 disables the music source outright, and raising the volume again restarts
        // playback.
        UserSettings.SetSoundVolume(0f);
        Assert.False(music.enabled || music.isPlaying);
        UserSettings.SetSoundVolume(1f);
        Assert.True(music.isPlaying);

        Wait(2.6f); // past the 3 s clip: the loop played a clip again; the gong's object is gone
        Assert.True(music.isPlaying);
        Assert.Contains(music.clip, loop);
        Assert.Null(Obj("Gong"));

        Obj("Music").GetComponent<CustomAudioSource>().LoopInterval = 4f; // a second's gap after each play
        NGameMenu.Instance.OnPauseButton_Click();
        Wait(Frame);
        Assert.False(music.isPlaying);
        NGameMenu.Instance.OnPlayBackButton_Click();
        Wait(Frame);
        Assert.True(music.isPlaying);
        // Pausing and resuming during that gap starts the music again within a frame instead of
        // waiting out the rest of the gap.
        WaitUntil(() => !music.isPlaying); // paused in the gap
        NGameMenu.Instance.OnPauseButton_Click();
        Wait(0.1f);
        NGameMenu.Instance.OnPlayBackButton_Click();
        Wait(Frame);
        Assert.True(music.isPlaying);
        // Winning the game stops the music.
        Fight.GameWon(1);
        Wait(Frame);
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void F11_Effects()
    {
        EnterFight();
        var hit = Obj("HitEffect");
        var particles = hit.GetComponent<ParticleSystem>();
        // With a 1.5 s particle lifetime, the hit effect is still active at 1.2 s and inactive by
        // 2.2 s.
        Assert.Equal(2f, particles.startSize);
        Assert.Equal(10f, particles.startSpeed);
        Assert.Equal(1.5f, particles.startLifetime);
        Wait(1.2f);
        Assert.True(hit.activeSelf);
        Wait(1f);
        Assert.False(hit.activeSelf);

        // Spray sounds are throttled. A spray 0.1 s after the first keeps the first sound time,
        // and one 0.25 s after the first records a new time, so the minimum gap lies between those
        // two. Each spray still counts toward extinguishing the fire.
        Fight.Spray("Fire");
        float first = Time.time;
        Assert.Equal(first, WaterHoseParticles.lastSoundTime);
        Wait(0.1f);
        Fight.Spray("Fire");
        Assert.Equal(first, WaterHoseParticles.lastSoundTime);
        Assert.Equal(2, Find<Fire>().extinguished);
        Wait(0.15f);
        Fight.Spray("Fire");
        Assert.Equal(Time.time, WaterHoseParticles.lastSoundTime);
    }

    [Fact]
    public void F12_DebugHelpersPrint()
    {
        // Log prints the text as is, and warnings and errors get a Warning: or Error: prefix, each
        // on its own line.
        string text = Output(() => { CDebug.Log("a"); CDebug.LogWarning("b"); CDebug.LogError("c"); });
        Assert.Equal(new[] { "a", "Warning: b", "Error: c" }, text.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }
}

/// <summary>The rules the fight jobs rest on, at their edges.</summary>
public class FightRuleTests : FightTest
{
    [Fact]
    public void Armor_CappedAtHalfLife_LastEnemyStepsToNextLocation_RestartStepsBack()
    {
        // The fight starts against Cato, enemy 1 of location 0, with 300 armor. 300 + 225 would be
        // 525, so the armor is held at 500, half of the 1000 life. Beating Cato moves the tower to
        // location 1, enemy 0, yet a restart still replays Cato on Dojo.
        PlayerPrefs.SetInt(P.KeyPrefsPosWinEnemy, 1);
        PlayerPrefs.SetFloat(P.KeyPrefsCountArmor, 300f);
        EnterFight(true);
        Assert.Equal("Cato", Enemy.characterName);
        Fight.GameWon(1);
        Assert.Equal(500f, PlayerPrefs.GetFloat(P.KeyPrefsCountArmor));
        Assert.Equal(1, PlayerPrefs.GetInt(P.KeyPrefsPosTournament));
        Assert.Equal(0, PlayerPrefs.GetInt(P.KeyPrefsPosWinEnemy));
        Status.CustomRestart();
        WaitForReload();
        Assert.Equal("Cato", Enemy.characterName);
        Assert.Equal("Dojo", Stage);
    }

    [Fact]
    public void Restart_AfterWinInsideALocation_ReplaysTheEnemyJustBeaten()
    {
        // Beating the first enemy of location 1 only moves on to enemy 1; a restart replays Cato
        // on that location's Harbor stage.
        PlayerPrefs.SetInt(P.KeyPrefsPosTournament, 1);
        EnterFight(true);
        Assert.Equal("Cato", Enemy.characterName);
        Fight.GameWon(1);
        Assert.Equal(1, PlayerPrefs.GetInt(P.KeyPrefsPosWinEnemy));
        Status.CustomRestart();
        WaitForReload();
        Assert.Equal("Cato", Enemy.characterName);
        Assert.Equal("Harbor", Stage);
    }

    [Fact]
    public void Tower_EndsPastTheLastLocation_LocationEndsAtItsEnemyCount()
    {
        // The tower end is reached at location 5 and not at 4, and the location-end check turns
        // true at 2 and not at 1.
        ChooseMode(true);
        var tower = TowerFightControl.Inst;
        Assert.False(tower.isEndTower(4));
        Assert.True(tower.isEndTower(5));
        Assert.False(tower.isEndEnemyOnLocation(0, 1));
        Assert.True(tower.isEndEnemyOnLocation(0, 2));
    }

    [Fact]
    public void Timer_StopsBlinkingAbove15Seconds()
    {
        EnterFight();
        var gui = Gui;
        // A timer of 15 keeps the blink, 15.5 stops it, and the sprite's color is reset to white.
        Fight.Timer(15);
        Wait(0.1f);
        Fight.Timer(15.5f);
        Assert.False(Blinks(gui.SprtTimer));
        Assert.Equal(Color.white, gui.SprtTimer.color);
    }

    [Fact]
    public void NameTag_BlinksOnlyBelow20PercentLife()
    {
        EnterFight();
        // 800 of 1000 damage leaves exactly 20 % of life, which does not blink; one more point
        // goes below 20 % and starts the blink.
        Fight.Hit(2, 800);
        Assert.False(Blinks(Gui.Player_2_Text));
        Fight.Hit(2, 1);
        Assert.True(Blinks(Gui.Player_2_Text));
    }

    [Fact]
    public void Joystick_DeadZoneUpToTheThreshold()
    {
        // The stick's radius is 45 px, so 22.5 px gives hor 0.5. That equals the threshold and
        // stays in the dead zone, while 23 px gives about 0.51 and full right.
        EnterFight();
        Assert.Equal(0.5f, InputInterface.Inst.joystickThreshold);
        Drag(100, 300, 122.5f, 300); // half of the 45 px radius
        Assert.Equal(0.5f, Find<Joystick>().hor);
        Assert.Equal(0f, Input1("P1KeyboardHorizontal").axis);
        UnityEngine.Input.SetTouch(0, TouchPhase.Moved, 123, 300);
        Wait(Frame);
        Assert.Equal(1f, Input1("P1KeyboardHorizontal").axis);
    }
}
