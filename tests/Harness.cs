using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A fresh engine for each test: the example's scenes, PlayerPrefs in a file of the test's own,
/// the game's statics and the stand-ins back at their start, level 0 loaded.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Engine.Reset(prefsFile);
        UFE.config = null;
        UFE.OnGameBegin = null; UFE.OnRoundBegins = null; UFE.OnRoundEnds = null; UFE.OnGameEnds = null;
        UFE.OnTimer = null; UFE.OnLifePointsChange = null; UFE.OnMove = null;
        SpecialOffer.Timer = 0f;
        EnergyForGame.FreezTimeEnergy = false;
        CharacterPrefs.CurrentPlayer = 0;
        MacGameMenu.CurSelectState = 0;
        MacMainMenu.CurSelectState = 0;
        WaterHoseParticles.lastSoundTime = 0f;
        PELLATORStoreManager.ResetForTest();
        AMEvents.Ad.Banner.ResetForTest();
        AMEvents.Ad.Interstitial.shownCount = 0;
        Scenes.Register();
    }

    public void Dispose() => File.Delete(prefsFile);

    protected static void Wait(float seconds) => Program.Wait(seconds);
    protected static T Find<T>() where T : Component => (T)Engine.FindActive(typeof(T));
    protected static GameObject Obj(string name) => Engine.FindObject(name);

    /// <summary>Starts the program and waits until the menu is loaded, its offer shown.</summary>
    protected void StartMenu()
    {
        Engine.Start(0);
        Wait(0.1f);
    }

    /// <summary>The menu with the offer closed and a mode chosen.</summary>
    protected void ChooseMode(bool tournament = false)
    {
        StartMenu();
        SpecialOffer.Instance.CloseOffer();
        Wait(0.1f);
        if (tournament) SelectModeGame.Inst.SelectTournament(); else SelectModeGame.Inst.SelectCompany();
    }

    /// <summary>A character picked: the upgrade screen is open.</summary>
    protected void PickCharacter(int number, bool tournament = false)
    {
        ChooseMode(tournament);
        ApplySelectCharacter.Inst.SelectCharacter(Obj("Char (" + number + ")"));
        Wait(0.1f);
    }

    /// <summary>Company: Char (1) picked, play tapped, the fight started.</summary>
    protected void StartCompanyFight()
    {
        PickCharacter(1);
        SelectModeGame.Inst.NextClickPlay();
        Wait(1f);
    }
}
