/*
 * Checks the rules the menu's screens rest on, mostly by calling the game's static and singleton
 * code directly instead of tapping through panels. It covers how PlayerPrefsController writes and
 * reads tagged pieces of a per-character string and caps the saved score, how the package table
 * and the AI input frequency are built, when bonuses unlock, how ResetToDeffValueCharacters
 * restores and backs up move values, how energy refills under a boost, and how the shop's boosts
 * replace one another and expire. Tests that touch the fighter config or BonusControl call
 * StartMenu first so that level 0 and the menu's singletons exist.
 */
using System;
using System.Linq;
using Xunit;
using P = PlayerPrefsController;

/// <summary>The rules the menu jobs rest on.</summary>
public class MenuRulesTests : MenuTest
{
    // PlayerPrefsController's tagged strings and score

    [Fact]
    public void TaggedPieceIsOverwrittenInPlaceBesideTheOthers()
    {
        StartMenu(); // the bonuses read back need BonusControl and the tower
        // Level is written first, yet the expected string has it last: each new tag goes in front
        // of the string, while a second write to an existing tag, as with speed 2 then 3, replaces
        // the value where it stands.
        P.SaveStatsChar_("pers1", P.enListParams.Level, "0.3");
        P.SaveStatsChar_("pers1", P.enListParams.ID_Pac_Speed, "2");
        P.SaveStatsChar_("pers1", P.enListParams.ID_Pac_HP, "1");
        P.SaveStatsChar_("pers1", P.enListParams.ID_Pac_Speed, "3");
        P.SaveStatsChar_("pers1", P.enListParams.Level, ""); // refused
        // The empty write did not clear the level, which still reads 0.3.
        Assert.Equal("<hp_char>1</hp_char><speed_char>3</speed_char><level_char>0.3</level_char>", Pers1());
        // These two are new tags as well, so they land in front in the reverse order of writing:
        // credits, then score, then the older hp piece.
        P.SaveStatsChar_("pers1", P.enListParams.Score, "7");
        P.SaveStatsChar_("pers1", P.enListParams.Credits_Life, "2");
        Assert.StartsWith("<creditsLife>2</creditsLife><score>7</score><hp_char>", Pers1());
        var stats = P.GetStatsChar_("pers1");
        // Damage was never written, so its tag is absent and reads as -1, the same value a package
        // id has when no package is bought.
        Assert.Equal((0.3f, 3, 1, -1), (stats._level, stats._ID_pac_speed, stats._ID_pac_hp, stats._ID_pac_damage));
        Assert.Equal((2, 7), (stats._creditsLife, stats._score));
    }

    [Fact]
    public void AMissingKeyOrTagReadsAsTheDefault()
    {
        StartMenu();
        // pers9 has no key at all, so the level reads 0 and every package id reads -1.
        var stats = P.GetStatsChar_("pers9");
        Assert.Equal((0f, -1, -1, -1), (stats._level, stats._ID_pac_speed, stats._ID_pac_hp, stats._ID_pac_damage));
        Assert.Equal(default, BoostEnd(P.enListParamsInapp.BoostX2)); // no key
        var end = new DateTime(2030, 1, 2, 10, 0, 0);
        // Writing only the X3 tag creates the inapp key, so the X2 read that follows takes the
        // missing-tag path rather than the missing-key path, and both give default(DateTime).
        P.SetTimeForInapp(P.KeyPrefsInapp, P.enListParamsInapp.BoostX3, end.ToString());
        Assert.Equal(default, BoostEnd(P.enListParamsInapp.BoostX2)); // no tag
        Assert.Equal(end, BoostEnd(P.enListParamsInapp.BoostX3));
        // No energy was saved in this test, yet the count reads 1, a full bar.
        Assert.Equal(1f, P.GetStatsEnergy(P.KeyPrefsEnergy).CountEnergy);
    }

    [Fact]
    public void ScoreAddsUpToTheCap9999()
    {
        // SaveScore adds to the stored total and clamps it: 9000 + 2000 = 11000 is held at 9999,
        // and a negative amount then subtracts from the capped value, 9999 - 555 = 9444.
        P.SaveScore(P.KeyPrefsScore, 9000);
        P.SaveScore(P.KeyPrefsScore, 2000);
        Assert.Equal(9999, Score());
        P.SaveScore(P.KeyPrefsScore, -555);
        Assert.Equal(9444, Score());
    }

    // Packages, AI and bonuses

    [Fact]
    public void PackageTableNumbersThePackagesFromOne()
    {
        // Three parallel arrays of length 2 give MaxPackage 2, and the ids count from 1, so
        // PackageInfo[1] is package 2 built from the second element of each array.
        PackagesScript.InitPackageUpgrade(new[] { 10, 20 }, new[] { 0.1f, 0.2f }, new[] { 0.3f, 0.4f });
        Assert.Equal(2, PackagesScript.MaxPackage);
        Assert.Equal(1, PackagesScript.PackageInfo[0].ID_package);
        Assert.Equal(new PackagesScript.PackageGame(2, 20, 0.2f, 0.4f), PackagesScript.PackageInfo[1]);
    }

    /// <summary>
    /// Each level maps to its own frequency, smaller as the level rises, and a value outside the
    /// enum, 9, gets the VeryEasy value 2.1.
    /// </summary>
    [Theory]
    [InlineData(CharacterPrefs.enLevelAI.VeryEasy, 2.1f)]
    [InlineData(CharacterPrefs.enLevelAI.Easy, 1.2f)]
    [InlineData(CharacterPrefs.enLevelAI.Normal, 0.9f)]
    [InlineData(CharacterPrefs.enLevelAI.Midle, 0.7f)]
    [InlineData(CharacterPrefs.enLevelAI.Hard, 0.45f)]
    [InlineData(CharacterPrefs.enLevelAI.VeryHard, 0.25f)]
    [InlineData((CharacterPrefs.enLevelAI)9, 2.1f)]
    public void InputFrequencyFallsWithTheAILevel(CharacterPrefs.enLevelAI level, float frequency) =>
        Assert.Equal(frequency, CharacterPrefs.GetInputFrequency(level));

    [Fact]
    public void BonusesUnlockAtHalfAndNineTenthsAndANewCharacterPastTheTower()
    {
        StartMenu();
        (bool, bool, bool) Bonus(float level, int position = 0)
        {
            // The tuple keeps the three flags in the order spec attack, combo attack, new
            // character.
            var b = BonusControl.Inst.isUnlockBonus(level, position);
            return (b.BonusSpecAttack, b.BonusComboAttack, b.BonusNewCharacter);
        }
        // At position 0 the spec attack unlocks at level 0.5 and the combo at 0.9, with 0.49 and
        // 0.89 just under each bound. At tower position 5 the level 0.2 unlocks only the new
        // character, and a NaN level at the same position unlocks nothing.
        Assert.Equal((false, false, false), Bonus(0.49f));
        Assert.Equal((true, false, false), Bonus(0.5f));
        Assert.Equal((true, false, false), Bonus(0.89f));
        Assert.Equal((true, true, false), Bonus(0.9f));
        Assert.Equal((false, false, true), Bonus(0.2f, 5));
        Assert.Equal((false, false, false), Bonus(float.NaN, 5));
    }

    // ResetToDeffValueCharacters

    [Fact]
    public void ResetRestoresTheDefaultSpeedEndFrameDamageAndLife()
    {
        StartMenu();
        var fighter = UFE.config.characters[0];
        var punch = fighter.moves[0].attackMoves[0]; // Light Punch: speed 1.5, end frame 18, damage 20
        var confirm = fighter.moves[0].attackMoves.First(m => m.moveName == "Throw Confirm"); // damage 45 then 50
        punch.animationSpeed = 3f;
        punch.totalFrames = 1;
        punch.hits[0].activeFramesEnds = 1;
        punch.hits[0].damageOnHit = 99f;
        fighter.lifePoints = 5f;

        // With only the second flag set, the speed, the total frames (back to 40) and the hit's
        // end frame are restored, while the changed damage and life points stay as they are.
        ResetToDeffValueCharacters.Inst.ResetModifValueForCharacter(fighter, false, true, false);
        Assert.Equal((1.5f, 40, 18), (punch.animationSpeed, punch.totalFrames, punch.hits[0].activeFramesEnds));
        Assert.Equal((99f, 5f), (punch.hits[0].damageOnHit, fighter.lifePoints));

        // The first and third flags together restore each hit's damage and bring the life points
        // back to 1000.
        ResetToDeffValueCharacters.Inst.ResetModifValueForCharacter(fighter, true, false, true);
        Assert.Equal(20f, punch.hits[0].damageOnHit);
        Assert.Equal(new[] { 45f, 50f }, confirm.hits.Select(h => h.damageOnHit)); // each hit its own default
        Assert.Equal(1000f, fighter.lifePoints);
    }

    [Fact]
    public void BackupListsSpeedLess03EndFramePlus10AndEachHitsDamage()
    {
        StartMenu();
        var fighter = UFE.config.characters[0];
        var moves = fighter.moves[0].attackMoves;
        ResetToDeffValueCharacters.Inst.BackupValueOfCharacters(fighter);
        var lines = fighter.characterDescription.Split('\n');
        int end = Array.IndexOf(lines, "End frame Deff Value"), damage = Array.IndexOf(lines, "Damage Deff Value");
        // The backup holds values derived from the defaults rather than the defaults themselves:
        // Light Punch's speed 1.5 is listed as 1.5 - 0.3 = 1.2, and its end frame 18 as 18 + 10 =
        // 28.
        Assert.Equal(new[] { "Speed Deff Value", "<Light Punch>1.2</Light Punch>" }, lines.Take(2));
        // The speed section has one line for every attack move after its header, so the end-frame
        // header sits at index 1 + moves.Length.
        Assert.Equal(1 + moves.Length, end);
        Assert.Equal("<Light Punch>28</Light Punch>", lines[end + 1]);
        Assert.Equal(moves.Count(m => m.hits.Length > 0), damage - end - 1); // moves without hits have no end frame
        // Damage is listed once per hit, so Light Punch's two hits give two lines of 20.
        Assert.Equal(new[] { "<Light Punch>20</Light Punch>", "<Light Punch>20</Light Punch>" }, lines.Skip(damage + 1).Take(2));
        Assert.Equal(moves.Sum(m => m.hits.Length), lines.Length - damage - 2);
    }

    // EnergyForGame

    [Theory]
    [InlineData(P.enListParamsInapp.BoostX1_5, 1.5)]
    [InlineData(P.enListParamsInapp.BoostX2, 2.0)]
    [InlineData(P.enListParamsInapp.BoostX3, 3.0)]
    public void EnergyRefillsFasterWhileABoostRuns(P.enListParamsInapp boost, double rate)
    {
        P.SetTimeForInapp(P.KeyPrefsInapp, boost, DateTime.Now.AddMinutes(10).ToString());
        PickCharacter(1);
        // The full upgrade spends energy, so the bar has room to refill, and the 1 s wait lets the
        // spending finish before the baseline is read.
        UpgradeCharacter.Inst.ClickOnFullUp();
        Wait(1f);
        float energy = Bar();
        Wait(2f);
        // Without a boost the bar refills 1/120 per second, the 120 s of M8, and the boost
        // multiplies that rate: at 2x, two seconds add 2 * 2 / 120 ≈ 0.033.
        Near(energy + 2 * rate / 120, Bar(), 1e-4);
    }

    [Fact]
    public void EnergySavedMoreThanTwoMinutesAgoStartsFull()
    {
        // The count 0.3 is saved with a time three minutes back, and with more than two minutes
        // gone the menu opens on a full bar instead of the saved value.
        SaveEnergy("0.3", 3);
        OpenMenu();
        Near(1, Bar());
    }

    // ShopControl's boosts (the store answers paid)

    [Fact]
    public void X3PurchaseClearsTheOtherBoostsAndLocksEveryItem()
    {
        OpenMenu();
        // From here on, the store reports every purchase as paid, so each click takes the success
        // path.
        PELLATORStoreManager.Instance.AnswerPaidForTest();
        var shop = Find<ShopControl>();
        shop.ClickOnBoostX1_5();
        shop.ClickOnBoostX2(); // in memory only
        // After X2 is bought on top of X1.5, only X2 is marked in StateBuy, while the X1.5 end
        // time is still stored in prefs.
        Assert.Equal(new[] { ShopControl.enStateBuy.None, ShopControl.enStateBuy.BoostX2, ShopControl.enStateBuy.None }, shop.StateBuy);
        Assert.NotEqual(default, BoostEnd(P.enListParamsInapp.BoostX1_5));

        // X3 clears the end times of both other boosts and stores its own end 15 minutes ahead.
        shop.ClickOnBoostX3();
        Assert.Equal(default, BoostEnd(P.enListParamsInapp.BoostX1_5));
        Assert.Equal(default, BoostEnd(P.enListParamsInapp.BoostX2));
        EndsIn15Min(P.enListParamsInapp.BoostX3);
        // The wait lets the shop's update apply the 3x multiplier, lock all three items and show
        // the timer label of X3 only.
        Wait(0.05f);
        Assert.Equal(3f, ShopControl.ValueInapp);
        Assert.Equal(new[] { true, true, true }, Locked(shop));
        Assert.Equal(new[] { false, false, true }, shop._ShopElements.Select(e => e.LblTimer.gameObject.activeSelf));
    }

    [Fact]
    public void BoostPastItsEndIsCleared()
    {
        OpenMenu();
        PELLATORStoreManager.Instance.AnswerPaidForTest();
        var shop = Find<ShopControl>();
        shop.ClickOnBoostX3();
        Wait(0.05f);
        // With the stored end moved a minute into the past, the next update finds X3 over: its
        // state returns to None, its end time is cleared, and the items unlock and the timer
        // hides.
        P.SetTimeForInapp(P.KeyPrefsInapp, P.enListParamsInapp.BoostX3, DateTime.Now.AddMinutes(-1).ToString());
        Wait(0.05f);
        Assert.Equal(ShopControl.enStateBuy.None, shop.StateBuy[2]);
        Assert.Equal(default, BoostEnd(P.enListParamsInapp.BoostX3));
        Assert.Equal(new[] { false, false, false }, Locked(shop)); // the items the 3x boost locked too
        Assert.False(shop._ShopElements[2].LblTimer.gameObject.activeSelf);
    }
}
