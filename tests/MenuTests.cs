/*
 * Drives the menu level the way a player would, tapping through SelectModeGame,
 * ApplySelectCharacter, UpgradeCharacter, ShopControl and the settings panel, then reads back
 * widgets, PlayerPrefs and UFE.config. MenuTest adds shared steps on top of GameTest: opening the
 * menu with the offer closed, starting a new run on the same prefs file, seeding saved energy, and
 * reading the energy bar, the score, the first character's string and the boost end times. Time
 * passes only through Wait, so the 90 s offer delay, the 120 s energy refill and the tower
 * animation are checked by waiting a set number of seconds. The tests run M1 to M16, one or more
 * per menu feature.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using P = PlayerPrefsController;

/// <summary>Helpers of the menu tests (level 1 "Frontend").</summary>
public abstract class MenuTest : GameTest
{
    protected MenuTest() => SpecialOffer.BuyPower = null; // shops of earlier tests' engines are not destroyed

    /// <summary>The menu started and its offer closed.</summary>
    protected void OpenMenu()
    {
        StartMenu();
        SpecialOffer.Instance.CloseOffer();
        Wait(0.1f);
    }

    /// <summary>A new run of the program on the saved prefs, its menu open.</summary>
    protected void Restart()
    {
        // A new run starts with the statics a fresh program has: energy not frozen and the offer
        // timer at 0, so the offer shows again and OpenMenu's CloseOffer finds it open. The same
        // prefsFile is passed to Reset, so everything saved earlier in the test carries over.
        EnergyForGame.FreezTimeEnergy = false;
        SpecialOffer.Timer = 0f;
        Engine.Reset(prefsFile);
        Scenes.Register();
        OpenMenu();
    }

    protected static void SaveEnergy(string count, double minutesAgo)
    {
        // The count and its save time go under one energy key, and the time is set minutesAgo back
        // so tests can check what the menu makes of time that passed while it was closed.
        P.SaveCurrentEnergy(P.KeyPrefsEnergy, P.enListParamsEnergy.CountEnergy, count);
        P.SaveCurrentEnergy(P.KeyPrefsEnergy, P.enListParamsEnergy.LastDateTime, DateTime.Now.AddMinutes(-minutesAgo).ToString());
    }

    /// <summary>
    /// Tests read the first progress image, and M8 checks that the second shows the same fill.
    /// </summary>
    protected static float Bar() => EnergyForGame.Inst.ProgressEnergy[0].fillAmount;
    protected static int Score() => PlayerPrefs.GetInt(P.KeyPrefsScore);
    protected static string Pers1() => PlayerPrefs.GetString("pers1");
    /// <summary>
    /// An inclusive range around expected, 0.001 by default, for values that float arithmetic or
    /// frame timing leave slightly off.
    /// </summary>
    protected static void Near(double expected, double actual, double tolerance = 1e-3) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
    protected static DateTime BoostEnd(P.enListParamsInapp boost) => P.GetTimeInapp(P.KeyPrefsInapp, boost);
    /// <summary>
    /// A boost bought just before ends 15 minutes ahead, and the 0.1-minute slack covers the time
    /// the test itself takes.
    /// </summary>
    protected static void EndsIn15Min(P.enListParamsInapp boost) => Assert.InRange((BoostEnd(boost) - DateTime.Now).TotalMinutes, 14.9, 15);
    /// <summary>
    /// An item counts as locked only when it is both faded below full alpha and its collider is
    /// off, so either one alone reads as unlocked.
    /// </summary>
    protected static bool[] Locked(ShopControl shop) =>
        shop._ShopElements.Select(e => e.WidgetItemBuy.alpha < 1f && !e.WidgetItemBuy.GetComponent<BoxCollider>().enabled).ToArray();

    protected static void Buy(string stat, int package)
    {
        // The stat icon picks the row first, and the tap on "iconP (n)" then buys package n of
        // that stat.
        UpgradeCharacter.Inst.ClickOnIconModif(Obj(stat));
        UpgradeCharacter.Inst.ClickOnPackage(Obj("iconP (" + package + ")"));
    }
}

public class MenuTests : MenuTest
{
    /// <summary>
    /// Half is the grey tint locked characters' icons get in M3.
    /// </summary>
    static readonly Color Half = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Any colour other than pure white counts as grey, so each widget becomes one letter and a row
    /// reads as a short pattern such as "wg".
    /// </summary>
    static string Shades(UIWidget[] widgets) => string.Concat(widgets.Select(w => w.color == Color.white ? "w" : "g"));

    [Fact]
    public void M1_BannerLoadsTheMenu()
    {
        // Level 0 is the loading scene, and it has moved on to Frontend within 0.05 s.
        Engine.Start(0);
        Assert.Equal("Loading", Application.loadedLevelName);
        Wait(0.05f);
        Assert.Equal("Frontend", Application.loadedLevelName);
    }

    [Fact]
    public void M2_OfferShowsAtMostEvery90sAndClosesWithAnAd()
    {
        StartMenu();
        var offer = SpecialOffer.Instance;
        Assert.True(offer.gameObject.activeSelf);
        Assert.False(offer.NGUIObj.activeSelf);
        // Timer holds the time after which the offer may show again, set about 90 s past the
        // moment it was shown, here just after 0.
        Assert.InRange(SpecialOffer.Timer, 90f, 90.1f);
        offer.CloseOffer();
        Assert.False(offer.gameObject.activeSelf);
        Assert.True(offer.NGUIObj.activeSelf);
        // Closing the offer shows one interstitial ad.
        Assert.Equal(1, AMEvents.Ad.Interstitial.shownCount);

        Engine.LoadLevel(1); // too soon: hidden
        Wait(0.1f);
        Assert.False(SpecialOffer.Instance.gameObject.activeSelf);
        Assert.True(SpecialOffer.Instance.NGUIObj.activeSelf);
        Assert.InRange(SpecialOffer.Timer, 90f, 90.1f);

        Wait(200f); // long past the timer: shown once, then 90 s ahead of now
        Engine.LoadLevel(1);
        Wait(0.1f);
        // With the timer long past, the offer shows once; showing it moves the timer 90 s past the
        // current time, so the very next load hides it again.
        Assert.True(SpecialOffer.Instance.gameObject.activeSelf);
        Engine.LoadLevel(1);
        Wait(0.1f);
        Assert.False(SpecialOffer.Instance.gameObject.activeSelf);

        PELLATORStoreManager.Instance.nonconsumables[0].bought = true; // no-ads owned: hidden, timer kept
        SpecialOffer.Timer = 0f;
        Engine.LoadLevel(1);
        Wait(0.1f);
        Assert.False(SpecialOffer.Instance.gameObject.activeSelf);
        Assert.Equal(0f, SpecialOffer.Timer);
    }

    [Fact]
    public void M2_BuyOfferUnpaidClosesAndPaidGrantsNoAdsAndTheX3Boost()
    {
        StartMenu();
        // The store does not answer paid yet, so buying only closes the offer as CloseOffer does,
        // ad included, and stores no no-ads flag.
        SpecialOffer.Instance.BuyOffer();
        Assert.False(SpecialOffer.Instance.gameObject.activeSelf);
        Assert.True(Obj("UI Root").activeSelf);
        Assert.Equal(1, AMEvents.Ad.Interstitial.shownCount);
        Assert.False(PlayerPrefs.HasKey(P.KeyPrefsInappNoAds));

        // Paid, the offer grants no-ads (prefs flag 1, banner off, no-ads button hidden) and the
        // X3 boost for 15 minutes with multiplier 3.
        PELLATORStoreManager.Instance.AnswerPaidForTest();
        SpecialOffer.Instance.BuyOffer();
        Wait(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt(P.KeyPrefsInappNoAds));
        Assert.True(AMEvents.Ad.Banner.IsAdDisabled());
        Assert.False(Obj("ButtonNoAds").activeSelf);
        EndsIn15Min(P.enListParamsInapp.BoostX3);
        Assert.Equal(3f, ShopControl.ValueInapp);
    }

    [Fact]
    public void M3_RosterGreysLockedCharactersAndCountsWinsOnTheNextLock()
    {
        // Saved first so the roster built at menu start reads one unlocked new character and three
        // enemy wins.
        PlayerPrefs.SetInt(P.KeyPrefsUnlockNewChar, 1);
        PlayerPrefs.SetInt(P.KeyPrefsCountWinEnemy, 3);
        StartMenu();
        var roster = ApplySelectCharacter.Inst;
        Assert.Equal(4, UFE.config.characters.Length);
        Assert.Equal(new[] { "Arin_small", "Bora_small", "Cato_small", "Dell_small" }, roster._CharList.Select(c => c.IconChar.mainTexture.name));
        // The first two icons stay white and the last two take the Half grey.
        Assert.Equal(new[] { Color.white, Color.white, Half, Half }, roster._CharList.Select(c => c.IconChar.color));
        Assert.Equal(new[] { false, true, true, true }, roster._LockStatChars.Select(l => l.ObjLock.activeSelf));
        // The lock at index 1 shows how many wins it needs, here "x 7" with three wins saved.
        Assert.Equal("x 7", roster._LockStatChars[1].LblNeedCountUnlock.text);
    }

    [Theory]
    [InlineData(false, "Company")]
    [InlineData(true, "Tournament")]
    public void M4_ModeIsSavedAndTheRosterShowsTheSavedLevels(bool tournament, string mode)
    {
        // pers2 and pers3 belong to the second and third characters, while pers1 and pers4 have no
        // key, so those two read level 0 and speed -1.
        PlayerPrefs.SetString("pers2", "<speed_char>2</speed_char><level_char>0.95</level_char>");
        PlayerPrefs.SetString("pers3", "<level_char>0.6</level_char>");
        OpenMenu();
        var select = SelectModeGame.Inst;
        // The back-button template is switched on by hand, and one update later the select screen
        // has hidden it again.
        select.TemplateButtonBack.SetActive(true);
        Wait(0.05f);
        Assert.False(select.TemplateButtonBack.activeSelf);

        if (tournament) select.SelectTournament(); else select.SelectCompany();
        Assert.Equal(mode, PlayerPrefs.GetString(P.KeyPrefsSelectModeGame));
        Assert.Equal(new[] { -1, 2, -1, -1 }, CharacterPrefs.PlayerInfo.Select(c => c._ID_pac_speed));
        var screen = ShowLevelProgress.Inst.ScreenSelectChar;
        Assert.Equal(new[] { 0f, 0.95f, 0.6f, 0f }, screen.Select(s => s.ProgressLevel.fillAmount));
        // A bonus icon turns white once its threshold is passed: 0.95 passes both 0.5 and 0.9, 0.6
        // only 0.5, and 0 neither.
        Assert.Equal(new[] { "gg", "ww", "wg", "gg" }, screen.Select(s => Shades(s.Bonus_color)));
        Assert.True(select.WidgetCompany.activeSelf);
        Assert.False(select.WidgetSelectModeGame.activeSelf);
    }

    [Fact]
    public void M5_PickingACharacterSetsUpTheFightAndOpensTheUpgradeScreen()
    {
        PickCharacter(1);
        // Char (1) makes Arin player 1, player 2 is a different character object, and each also
        // sits in its storage slot.
        var config = UFE.config;
        Assert.Equal("Arin", config.player1Character.characterName);
        Assert.Same(config.player1Character, config.p1CharStorage);
        Assert.NotSame(config.player1Character, config.player2Character);
        Assert.Same(config.player2Character, config.p2CharStorage);
        Assert.Contains(config.selectedStage, config.stages);
        // 0.9 is the Normal level's input frequency, and the round timer is 99 s.
        Assert.Equal(0.9f, config.aiOptions.inputFrequency);
        Assert.Equal(99f, config.roundOptions.timer);
        var upgrade = UpgradeCharacter.Inst;
        Assert.Equal("Arin_big", upgrade.IconSelectChar.mainTexture.name);
        // Every package row shows the same three prices in package order.
        Assert.All(upgrade._UIPackageUpgrd, row => Assert.Equal(new[] { "555", "995", "1055" }, row.PricePackage.Select(l => l.text)));
        Assert.True(SelectModeGame.Inst.WidgetUpgradeChar.activeSelf);
        Assert.False(SelectModeGame.Inst.WidgetCompany.activeSelf);
    }

    [Fact]
    public void M5_ALockedCharacterOrANameWithoutANumberChangesNothing()
    {
        ChooseMode();
        // Char (2) is locked and "Lock" has no number in its name, so neither tap sets a player or
        // leaves the company panel.
        ApplySelectCharacter.Inst.SelectCharacter(Obj("Char (2)"));
        ApplySelectCharacter.Inst.SelectCharacter(Obj("Lock"));
        Assert.Null(UFE.config.player1Character);
        Assert.Null(UFE.config.player2Character);
        Assert.True(SelectModeGame.Inst.WidgetCompany.activeSelf);
        Assert.False(SelectModeGame.Inst.WidgetUpgradeChar.activeSelf);
    }

    [Fact]
    public void M6_PackagesBoughtWithScoreUpgradePlayer1()
    {
        // The score trace: package 2 costs 995, leaving 3000 - 995 = 2005; package 3 costs 1055,
        // leaving 950; package 1 costs 555, leaving 395; damage package 2 at 995 is then more than
        // is left.
        PlayerPrefs.SetInt(P.KeyPrefsScore, 3000);
        PickCharacter(1);
        var upgrade = UpgradeCharacter.Inst;
        var p1 = UFE.config.player1Character;
        var punch = p1.moves[0].attackMoves[0];

        Buy("upgradePackageSpeed", 2);
        // Speed package 2 stores speed 2 and raises the level from 0 to 0.2.
        Assert.Equal("<speed_char>2</speed_char><level_char>0.2</level_char>", Pers1());
        Assert.Equal(2005, Score());
        // Speed changes the Light Punch from its defaults: animation speed 1.5 to 1.7, total
        // frames 40 to 35, and the first hit's end frame 18 to 12.
        Near(1.7, punch.animationSpeed);
        Assert.Equal(35, punch.totalFrames);
        Assert.Equal(new[] { 12, 18 }, punch.hits.Select(h => h.activeFramesEnds));
        // Package 2 turns on the first two of the three progress thumbs.
        Assert.Equal(new[] { true, true, false }, upgrade._UIProgress[0].IconThumble.Select(t => t.enabled));
        Assert.False(BonusControl.Inst.WidgetOpenBonus.activeSelf);

        Buy("upgradePackageSpeed", 2); // owned: the bought icon pulses
        Assert.True(upgrade.IconBoughtPac[0].GetComponent<TweenScale>().enabled);
        Assert.Equal(2005, Score());

        // HP package 3 raises life from 1000 to 1030 and the level to 0.5, the spec-attack
        // threshold, so the bonus popup opens.
        Buy("upgradePackageHP", 3);
        Assert.Equal(1030f, p1.lifePoints);
        Assert.Equal(0.5f, CharacterPrefs.PlayerInfo[0]._level);
        Assert.True(BonusControl.Inst.WidgetOpenBonus.activeSelf);

        Buy("upgradePackageDamage", 1);
        Assert.All(p1.moves[0].attackMoves.SelectMany(m => m.hits).Take(3), h => Near(10, h.damageOnHit)); // 20 by default
        Assert.Equal(395, Score());

        string saved = Pers1();
        Buy("upgradePackageDamage", 2); // 995 > 395
        // Without enough score the label's colour tween targets red and the score icon pulses,
        // while the string and the score stay as they were.
        Assert.Equal(Color.red, upgrade.LabelScore.GetComponent<TweenColor>().to);
        Assert.True(upgrade.IconScore.GetComponent<TweenColor>().enabled);
        Assert.Equal(saved, Pers1());
        Assert.Equal(395, Score());
    }

    [Fact]
    public void M7_FullUpgradeTakesEnergyAndTopsEveryStat()
    {
        // With only 100 score saved, the full upgrade has to be paid in energy; the score is
        // checked unchanged afterwards.
        PlayerPrefs.SetString("pers1", "<level_char>0.5</level_char>");
        PlayerPrefs.SetInt(P.KeyPrefsScore, 100);
        PickCharacter(1);
        var upgrade = UpgradeCharacter.Inst;
        upgrade.ClickOnFullUp();
        // At 0.7 s the energy has been spent, leaving the bar near 0.2, but pers1 still holds only
        // the old level; the stats are written after a further 0.1 s.
        Wait(0.7f);
        Near(0.2, Bar(), 0.005);
        Assert.Equal("<level_char>0.5</level_char>", Pers1());
        Wait(0.1f);
        var stats = CharacterPrefs.PlayerInfo[0];
        // Every stat reaches package 3 and the level 0.9, the combo threshold.
        Assert.Equal(new[] { 3, 3, 3 }, new[] { stats._ID_pac_speed, stats._ID_pac_hp, stats._ID_pac_damage });
        Assert.Equal(0.9f, stats._level);
        Assert.Equal(100, Score());
        Wait(0.05f);
        // Once every stat is maxed, the button fades to 0.25 and its collider turns off.
        Assert.Equal(0.25f, upgrade.BttnFullUp.alpha);
        Assert.False(upgrade.BttnFullUp.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void M7_WithLessEnergyFullUpgradePulsesAndChangesNothing()
    {
        // The count 0.5 is saved a minute back, too little for the full upgrade.
        SaveEnergy("0.5", 1);
        PickCharacter(1);
        UpgradeCharacter.Inst.ClickOnFullUp();
        Assert.True(EnergyForGame.Inst.IconEnergy_Scale.enabled);
        Wait(1f);
        // The saved 0.5 is kept and only the in-game refill is added: 0.5 + 1.2 / 120 ≈ 0.51 after
        // the two waits.
        Near(0.51, Bar(), 0.005);
        Assert.False(PlayerPrefs.HasKey("pers1"));
    }

    [Fact]
    public void M8_EnergyRefillsIn120sAndAQuickRestartKeepsIt()
    {
        PickCharacter(1);
        UpgradeCharacter.Inst.ClickOnFullUp();
        Wait(1f);
        float energy = Bar();
        Assert.Equal(energy, EnergyForGame.Inst.ProgressEnergy[1].fillAmount);
        // Sixty seconds at 1/120 per second add half a bar.
        Wait(60f);
        Near(energy + 0.5, Bar());
        EnergyForGame.Inst.SetEnergy(0f);
        // From 0 the bar is still short of full at 119.9 s and full by 120.1 s.
        Wait(119.9f);
        Assert.True(Bar() < 1f);
        Wait(0.2f);
        Assert.Equal(1f, Bar());

        // Quit writes the current count under the energy key, and a restart moments later reads
        // 0.3 back rather than a full bar.
        EnergyForGame.Inst.SetEnergy(0.3f);
        Engine.Quit();
        Assert.Contains("<energyingame_count>0.3<", PlayerPrefs.GetString(P.KeyPrefsEnergy));
        Restart();
        Near(0.3, Bar());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void M9_PlayTakesHalfTheEnergyThenStartsTheMode(bool tournament)
    {
        PickCharacter(1, tournament);
        // Play spends half the bar, leaving it near 0.5 at 0.7 s, while the level changes only
        // after a short delay.
        SelectModeGame.Inst.NextClickPlay();
        Wait(0.7f);
        Near(0.5, Bar(), 0.005);
        Assert.Equal("Frontend", Application.loadedLevelName);
        Wait(0.2f);
        // A company game loads FNgame, and a tournament stays on Frontend with its tower panel
        // open.
        Assert.Equal(tournament ? "Frontend" : "FNgame", Application.loadedLevelName);
        if (tournament) Assert.True(SelectModeGame.Inst.WidgetTournament.activeSelf);
    }

    [Fact]
    public void M9_WithoutEnoughEnergyPlayPulsesAndTheShopButtonShows()
    {
        // A saved 0.4 is under the half bar play needs, so the upgrade screen shows the shop
        // button instead of play.
        SaveEnergy("0.4", 1);
        PickCharacter(1);
        var upgrade = UpgradeCharacter.Inst;
        Assert.False(upgrade.BttnNextPlay.gameObject.activeSelf);
        Assert.True(upgrade.BttnShop.gameObject.activeSelf);
        SelectModeGame.Inst.NextClickPlay();
        Assert.True(EnergyForGame.Inst.IconEnergy_Scale.enabled);
        Wait(1f);
        Assert.Equal("Frontend", Application.loadedLevelName);
        Assert.True(SelectModeGame.Inst.WidgetUpgradeChar.activeSelf);
    }

    [Theory]
    [InlineData(0, "Dojo", 1.2f, 99)]
    [InlineData(1, "Harbor", 0.9f, 89)]
    [InlineData(2, "Temple", 0.7f, 69)]
    [InlineData(3, "Rooftop", 0.45f, 59)]
    [InlineData(4, "Volcano", 0.25f, 49)]
    public void M10_TowerGreysWhatIsBeatenAndStartsTheNextFight(int position, string stage, float ai, int time)
    {
        // The tournament position and the enemy index within a location: locations before the
        // position show grey, and at the current one the first enemy shows grey as beaten.
        PlayerPrefs.SetInt(P.KeyPrefsPosTournament, position);
        PlayerPrefs.SetInt(P.KeyPrefsPosWinEnemy, 1);
        PlayerPrefs.SetString("pers1", "<level_char>0.6</level_char>");
        PickCharacter(1, true);
        SelectModeGame.Inst.NextClickPlay();
        Wait(1f);
        var tower = TowerFightControl.Inst;
        Assert.Equal("Arin_big", tower._MyIconPers.mainTexture.name);
        Assert.Equal(0.6f, tower._LevelProgress.fillAmount);
        var locations = tower._ListEnemies;
        Assert.Equal(UFE.config.stages.Select(s => s.screenshot.name), locations.Select(l => l.IconLocation.mainTexture.name));
        Assert.Equal(Enumerable.Range(0, 5).Select(i => i < position ? "g" : "w"), locations.Select(l => Shades(new[] { l.IconLocation })));
        // passed locations all grey; at the current one the first enemy (beaten); later ones all white
        Assert.Equal(Enumerable.Range(0, 5).Select(i => i < position ? "gg" : i == position ? "gw" : "ww"), locations.Select(l => Shades(l.IconEnemy)));

        var enemy = locations[position];
        // After 5.5 s the tower scroll has stopped, its height between -110 - 200p and -100 -
        // 200p, e.g. -510 to -500 at position 2, and the next enemy is fully shown.
        Wait(5.5f);
        Assert.False(tower._Tower.enabled);
        Assert.InRange(tower._Tower.transform.localPosition.y, -110 - 200 * position, -100 - 200 * position);
        Assert.Equal(1f, enemy.IconEnemy[1].alpha);
        Assert.Equal("FNgame", Application.loadedLevelName);
        Assert.Same(enemy.CharEnemy[1], UFE.config.p2CharStorage);
        Assert.Equal(enemy.CharEnemy[1].characterName, UFE.config.player2Character.characterName); // at 2, a copy of Arin
        // Stage, AI frequency and round timer all come from the location, the timer going 99, 89,
        // 69, 59, 49 from position 0 to 4.
        Assert.Equal(stage, UFE.config.selectedStage.stageName);
        Assert.Equal(ai, UFE.config.aiOptions.inputFrequency);
        Assert.Equal(time, UFE.config.roundOptions.timer);
    }

    [Fact]
    public void M11_BackButtonsReturnToThePreviousPanel()
    {
        PickCharacter(1);
        var select = SelectModeGame.Inst;
        // Each back button hides its panel and shows the one before it: upgrade to company,
        // company to mode select, and tournament back to company.
        select.BackButton_Upgrade();
        Assert.False(select.WidgetUpgradeChar.activeSelf);
        Assert.True(select.WidgetCompany.activeSelf);
        select.BackButton();
        Assert.False(select.WidgetCompany.activeSelf);
        Assert.True(select.WidgetSelectModeGame.activeSelf);
        select.SelectTournament();
        select.SelectPersInTournament();
        select.BackButton_Tournament();
        Assert.False(select.WidgetTournament.activeSelf);
        Assert.True(select.WidgetCompany.activeSelf);
    }

    [Fact]
    public void M12_ShopPricesUnpaidTapsRestoreAndTheFailFlag()
    {
        // A saved fail flag adds one ad at menu start and is then deleted.
        PlayerPrefs.SetInt(P.KeyPrefsForFailInapp, 1);
        OpenMenu(); // the offer's ad, then the fail flag's
        Wait(0.1f);
        Assert.Equal(2, AMEvents.Ad.Interstitial.shownCount);
        Assert.False(PlayerPrefs.HasKey(P.KeyPrefsForFailInapp));
        var shop = Find<ShopControl>();
        Assert.Equal(new[] { "$0.99", "$1.99", "$2.99" }, shop._ShopElements.Select(e => e.LblPrice.text));

        // Without a paid answer, each tap shows an ad and saves nothing, so interstitials go from
        // 2 to 4 and the no-ads button stays.
        shop.ClickOnBoostX2();
        shop.ClickOnNoAds();
        Assert.Equal(4, AMEvents.Ad.Interstitial.shownCount);
        Assert.False(PlayerPrefs.HasKey(P.KeyPrefsInapp));
        Assert.False(PlayerPrefs.HasKey(P.KeyPrefsInappNoAds));
        Assert.True(shop.NoAdsButton.activeSelf);

        // Restore reads end times already in prefs, so an X2 end five minutes ahead marks item 1
        // as bought.
        P.SetTimeForInapp(P.KeyPrefsInapp, P.enListParamsInapp.BoostX2, DateTime.Now.AddMinutes(5).ToString());
        shop.ClickRestoreiOS();
        Assert.Equal(ShopControl.enStateBuy.BoostX2, shop.StateBuy[1]);
    }

    [Fact]
    public void M12_RestoreAfterAFightReachesTheLiveShopAndAnEndedBoostStopsCounting()
    {
        StartCompanyFight();
        // The in-game menu button leaves the fight for Frontend, and Find then returns the shop
        // that is active there.
        NGameMenu.Instance.OnMenuButton_Click();
        Wait(0.1f);
        P.SetTimeForInapp(P.KeyPrefsInapp, P.enListParamsInapp.BoostX2, DateTime.Now.AddMinutes(5).ToString());
        var shop = Find<ShopControl>();
        shop.ClickRestoreiOS();
        Wait(0.05f);
        Assert.Equal(new[] { ShopControl.enStateBuy.None, ShopControl.enStateBuy.BoostX2, ShopControl.enStateBuy.None }, shop.StateBuy);
        Assert.Equal(2f, ShopControl.ValueInapp);

        // An end one second in the past sets StateBuy back to None and the multiplier to 1 on the
        // next update.
        P.SetTimeForInapp(P.KeyPrefsInapp, P.enListParamsInapp.BoostX2, DateTime.Now.AddSeconds(-1).ToString());
        Wait(0.05f);
        Assert.Equal(ShopControl.enStateBuy.None, shop.StateBuy[1]);
        Assert.Equal(1f, ShopControl.ValueInapp);
    }

    [Fact]
    public void M12_StoreNotReadyShowsTheNoConnectionMessage()
    {
        OpenMenu();
        // With the store marked not initialised, the next update empties every price and shows the
        // disconnect sprites.
        PELLATORStoreManager.Instance.inited = false;
        Wait(0.05f);
        var shop = Find<ShopControl>();
        Assert.All(shop._ShopElements, e => { Assert.Equal("", e.LblPrice.text); Assert.True(e.SprtDisconnect.activeSelf); });
        // The tap opens the no-WiFi message without an ad, and hiding the message shows one.
        shop.ClickOnBoostX1_5();
        Assert.True(shop.WidgetMessageNoWiFi.activeSelf);
        Assert.Equal(1, AMEvents.Ad.Interstitial.shownCount);
        shop.HideMessageNoWiFi();
        Assert.False(shop.WidgetMessageNoWiFi.activeSelf);
        Assert.Equal(2, AMEvents.Ad.Interstitial.shownCount);
    }

    [Fact]
    public void M12_PaidBoostRunsFor15MinutesAndNoAdsTurnsTheBannerOff()
    {
        OpenMenu();
        PELLATORStoreManager.Instance.AnswerPaidForTest();
        var shop = Find<ShopControl>();
        shop.ClickOnBoostX1_5();
        Wait(0.05f);
        EndsIn15Min(P.enListParamsInapp.BoostX1_5);
        // The timer label shows minutes and seconds, just under 15:00.
        Assert.Matches("^14:5[0-9]$", shop._ShopElements[0].LblTimer.text);
        Assert.Equal(1.5f, ShopControl.ValueInapp);
        // X1.5 locks only its own item, while X3 locks all three.
        Assert.Equal(new[] { true, false, false }, Locked(shop));

        shop.ClickOnNoAds();
        Assert.True(AMEvents.Ad.Banner.IsAdDisabled());
        Assert.False(shop.NoAdsButton.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(P.KeyPrefsInappNoAds));
    }

    [Fact]
    public void M13_SettingsSaveTheVolumesAndMuteRestoresThem()
    {
        // The music volume is saved before the menu opens, and the unset sound volume reads 1.
        UserSettings.SetMusicVolume(0.4f);
        OpenMenu();
        var settings = Find<GameSettingPanel>();
        Assert.Equal(0.4f, settings.Music.value);
        Assert.Equal(1f, settings.Sound.value);

        settings.Sound.value = 0f; // the slider moved: its onChange saves the volume
        Assert.Equal(0f, UserSettings.SoundVolume);
        Assert.False(settings.SoundEnable.activeSelf);
        Assert.True(settings.SoundDisable.activeSelf);
        Assert.Equal(0f, UFE.soundFXVolume);

        // Moving the slider to 0.7 also passes the value to UFE.musicVolume.
        settings.Music.value = 0.7f;
        Assert.True(settings.MusicEnable.activeSelf);
        Assert.Equal(0.7f, UFE.musicVolume);
        // The mute button toggles: the first click sets the music to 0 in the settings, the slider
        // and UFE, and the second brings back the 0.7 from before the mute.
        settings.MusicButtonClick();
        Assert.Equal(0f, UserSettings.MusicVolume);
        Assert.Equal(0f, settings.Music.value);
        Assert.True(settings.MusicDisable.activeSelf);
        Assert.Equal(0f, UFE.musicVolume);
        settings.MusicButtonClick();
        Assert.Equal(0.7f, UserSettings.MusicVolume);
        Assert.Equal(0.7f, settings.Music.value);
        Assert.True(settings.MusicEnable.activeSelf);
        Assert.Equal(0.7f, UFE.musicVolume);
    }

    [Fact]
    public void M14_ClosingABonusPopupShowsTheNextMissingOne()
    {
        PickCharacter(1);
        UpgradeCharacter.Inst.ClickOnFullUp(); // level 0 to 0.9: spec, then combo over it
        Wait(0.8f);
        var bonus = BonusControl.Inst;
        string Icon() => bonus._IconBonus.GetComponent<UITexture>().mainTexture.name;
        Assert.True(bonus.WidgetOpenBonus.activeSelf);
        // The popup shows the newest bonus, the combo, first; closing it shows the spec bonus not
        // yet seen, and closing that one hides the popup.
        Assert.Equal("BonusComboAttack", Icon());
        bonus.CloseWidgetBonus();
        Assert.True(bonus.WidgetOpenBonus.activeSelf);
        Assert.Equal("BonusSpecAttack", Icon());
        bonus.CloseWidgetBonus();
        Assert.False(bonus.WidgetOpenBonus.activeSelf);
    }

    [Fact]
    public void M15_TheSelectedLabelGrowsAndOnLabelSelectsIt()
    {
        OpenMenu();
        Wait(0.3f);
        var labels = new[] { Obj("MenuLabel 0"), Obj("MenuLabel 1") };
        // The label of the selected state, 0 at start, is scaled to 1.2 and the other to 1.
        Assert.Equal(new[] { 1.2f, 1f }, labels.Select(l => l.transform.localScale.x));
        // OnLabel sets the selected state, and within 0.3 s the larger scale has moved to that
        // label.
        labels[1].GetComponent<GlobalSelect>().OnLabel();
        Assert.Equal(1, MacMainMenu.CurSelectState);
        Wait(0.3f);
        Assert.Equal(new[] { 1f, 1.2f }, labels.Select(l => l.transform.localScale.x));
    }

    [Fact]
    public void M16_PictureAspectFollowsItsSprite()
    {
        StartMenu();
        // Each fitter's aspect ratio follows its own sprite, 2 for Picture and 1 for PictureBlank.
        Assert.Equal(2f, Obj("Picture").GetComponent<AspectRatioFitter>().aspectRatio);
        Assert.Equal(1f, Obj("PictureBlank").GetComponent<AspectRatioFitter>().aspectRatio);
    }
}
