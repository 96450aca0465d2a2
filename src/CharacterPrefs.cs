/*
 * Holds static game-wide character data: the selected character index, a saved stats record per
 * character, bonus progress thresholds, default stat values, and tables for AI timing and round
 * length. PlayerInfo stays null until ApplySelectCharacter.Awake sizes it to the configured
 * character count.
 */
using UnityEngine;

public static class CharacterPrefs
{
    public enum enLevelAI
    {
        VeryEasy=0,
        Easy,
        Normal,
        Midle,
        Hard,
        VeryHard
    }

    /// <summary>
    /// Index into PlayerInfo and the select list, set by SelectCharacter to the button number minus
    /// one.
    /// </summary>
    public static int CurrentPlayer = 0;

    public struct CharacterGame
    {
        public float _level;
        public int _ID_pac_speed;
        public int _ID_pac_hp;
        public int _ID_pac_damage;
        public int _tournPos;
        public int _creditsLife;
        public int _score;
        /// <summary>
        /// Bonuses the character already owns. BonusControl checks newly earned bonuses against
        /// these flags.
        /// </summary>
        public BonusControl.BonusType _bonusChar;

        public CharacterGame(float level_,int id_speed_pac,int id_hp_pac,int id_damage_pac,int tournPos,int creditsLife,int score,BonusControl.BonusType bonusType)
        {
            this._level = level_;
            this._ID_pac_speed = id_speed_pac;
            this._ID_pac_hp = id_hp_pac;
            this._ID_pac_damage = id_damage_pac;
            this._tournPos = tournPos;
            this._creditsLife = creditsLife;
            this._score = score;
            this._bonusChar = bonusType;
        }
    }

    public static CharacterPrefs.CharacterGame[] PlayerInfo;

    /// <summary>
    /// Level progress thresholds for BonusControl.isUnlockBonus. Reaching index 0 earns the special
    /// attack, and reaching index 1 adds the combo.
    /// </summary>
    public static float[] Bonus = new float[2]
    {
        0.5f,
        0.9f
    };

    public static float MaxLevel = 1f;

    public static float DeffLevel = 0f;

    public static int DeffSpeed = -1;

    public static int DeffHP = -1;

    public static int DeffDamage = -1;

    /// <summary>
    /// AI input timing for each enLevelAI value, in declaration order. The values get smaller as
    /// the level names get harder.
    /// </summary>
    public static float[] _ListAITimeout = new float[6]
    {
        2.1f,
        1.2f,
        0.9f,
        0.7f,
        0.45f,
        0.25f        
    };

    /// <summary>
    /// Maps each level to its table entry by position. Any value outside the enum falls back to the
    /// VeryEasy entry, 2.1.
    /// </summary>
    public static float GetInputFrequency(CharacterPrefs.enLevelAI levelAI)
    {
        if (levelAI == CharacterPrefs.enLevelAI.VeryEasy)
        {
            return CharacterPrefs._ListAITimeout[0];
        }
        if (levelAI == CharacterPrefs.enLevelAI.Easy)
        {
            return CharacterPrefs._ListAITimeout[1];
        }
        if (levelAI == CharacterPrefs.enLevelAI.Normal)
        {
            return CharacterPrefs._ListAITimeout[2];
        }
        if (levelAI == CharacterPrefs.enLevelAI.Midle)
        {
            return CharacterPrefs._ListAITimeout[3];
        }
        if (levelAI == CharacterPrefs.enLevelAI.Hard)
        {
            return CharacterPrefs._ListAITimeout[4];
        }
        if (levelAI == CharacterPrefs.enLevelAI.VeryHard)
        {
            return CharacterPrefs._ListAITimeout[5];
        }
        return CharacterPrefs._ListAITimeout[0];
    }

    /// <summary>
    /// Round timer choices. Character select always uses the first, 99.
    /// </summary>
    public static int[] _ListTimeRound = new int[5]
    {
        99,
        89,
        69,
        59,
        49
    };
}
