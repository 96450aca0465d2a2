using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void M1_BannerLoadsTheMenu()
    {
        Engine.Start(0);
        Assert.Equal("Loading", Application.loadedLevelName);
        Wait(0.05f);
        Assert.Equal("Frontend", Application.loadedLevelName);
    }

    [Fact]
    public void CompanyFightWonSavesScore()
    {
        StartCompanyFight();
        Assert.Equal("FNgame", Application.loadedLevelName);
        Fight.Hit(2, 100);
        Fight.GameWon(1);
        Assert.Equal(NGameMenu.NGameMenuState.Win, NGameMenu.Instance.State);
        Assert.Equal(100, PlayerPrefs.GetInt(PlayerPrefsController.KeyPrefsScore));
    }
}
