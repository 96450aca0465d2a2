/*
 * Stores game progress in PlayerPrefs, mostly as tagged text: one string per key holds several
 * values, each wrapped in an opening and closing tag such as <score>…</score>. The save methods
 * pick a tag pair from an enum, then rewrite the text inside an existing pair, prepend a new pair,
 * or create the key, and call PlayerPrefs.Save after each write. The readers find the same pair
 * and parse the text inside it, falling back to defaults when the key or tag is missing. Plain
 * int, float and string keys go through thin wrappers, and the DEFAULT_* strings hold per-move
 * defaults in the same tag format.
 */
using UnityEngine;


public static class PlayerPrefsController  {

    /// <summary>
    /// Selects which boost tag pair SetTimeForInapp and GetTimeInapp use; each boost keeps its own
    /// time entry inside one shared string under the same key.
    /// </summary>
    public enum enListParamsInapp
    {
        BoostX1_5 = 0,
        BoostX2 = 1,
        BoostX3 = 2
    }

    public static enListParamsInapp ParamsInapp;

    /// <summary>
    /// Tag pairs wrapping each boost's stored time; a trailing underscore marks the closing tag,
    /// the naming every tag pair in this class follows.
    /// </summary>
    private const string INAPP_BOOSTX1_5_TAG = "<boostx1.5Inapp>";
    private const string INAPP_BOOSTX1_5_TAG_ = "</boostx1.5Inapp>";
    private const string INAPP_BOOSTX2_TAG = "<boostx2Inapp>";
    private const string INAPP_BOOSTX2_TAG_ = "</boostx2Inapp>";
    private const string INAPP_BOOSTX3_TAG = "<boostx3Inapp>";
    private const string INAPP_BOOSTX3_TAG_ = "</boostx3Inapp>";

	//ENUM parameters list for pers
	public enum enListParams {
		/// <summary>
		/// Each value except ID_none selects a tag pair in SaveStatsChar_; Tourn_Pos, Credits_Life
		/// and Score take the implicit values 5, 6 and 7.
		/// </summary>
		Level = 0,
		ID_Pac_Speed = 1,
		ID_Pac_HP = 2,
		ID_Pac_Damage = 3,
        ID_none = 4,
        Tourn_Pos,
        Credits_Life,
        Score,
    }

	public static enListParams Params;


    public enum enListParamsEnergy
    {
        /// <summary>
        /// Selects the count or the last-time tag pair in SaveCurrentEnergy; GetStatsEnergy reads
        /// both back from the same key.
        /// </summary>
        CountEnergy = 0,
        LastDateTime = 1,
    }
    public static enListParamsEnergy ParamsEnergy;

    /// <summary>
    /// Tag pairs inside one character's string: level, the three upgrade package IDs, tournament
    /// position and credits; GetStatsChar_ reads all of these except tournament position.
    /// </summary>
    private const string LEVEL_CHARACTER_TAG = "<level_char>";
    private const string LEVEL_CHARACTER_TAG_ = "</level_char>";
    private const string SPEED_MODIF_TAG = "<speed_char>";
    private const string SPEED_MODIF_TAG_ = "</speed_char>";
    private const string HP_MODIF_TAG = "<hp_char>";
    private const string HP_MODIF_TAG_ = "</hp_char>";
    private const string DAMAGE_MODIF_TAG = "<damage_char>";
    private const string DAMAGE_MODIF_TAG_ = "</damage_char>";
    private const string TOURN_POS_TAG = "<tournPos>";
    private const string TOURN_POS_TAG_ = "</tournPos>";
    private const string CREDITS_LIFE_TAG = "<creditsLife>";
    private const string CREDITS_LIFE_TAG_ = "</creditsLife>";

    /// <summary>
    /// Tag pairs for the energy string; each closing tag is the opening tag with a slash added, one
    /// character longer, which GetCountEnergy relies on when it locates the value.
    /// </summary>
    private const string ENERGY_COUNT_TAG = "<energyingame_count>";
    private const string ENERGY_COUNT_TAG_ = "</energyingame_count>";
    private const string ENERGY_DATE_TAG = "<energyingame_date>";
    private const string ENERGY_DATE_TAG_ = "</energyingame_date>";

    /// <summary>
    /// Score tag inside a character's string; MAX_SCORE caps only the plain int total kept by
    /// SaveScore.
    /// </summary>
    private const string SCORE_TAG = "<score>";
    private const string SCORE_TAG_ = "</score>";
    const int MAX_SCORE = 9999;


    /// <summary>
    /// Key names for 11 character slots, pers1 at index 0.
    /// </summary>
    public static string[] KeyPrefsChars = new string[] { "pers1", "pers2", "pers3", "pers4", "pers5", "pers6", "pers7", "pers8", "pers9", "pers10", "pers11" };
    /// <summary>
    /// Plain PlayerPrefs key names; the methods below take the key as an argument rather than
    /// choosing it, so any of these can be passed to any of them.
    /// </summary>
    public static string KeyPrefsScore = "score";
    public static string KeyPrefsCreditsLife = "credits_life";
    public static string KeyPrefsPosTournament = "pos_tourn";
    public static string KeyPrefsPosWinEnemy = "pos_enemy";//position user in tournament
    public static string KeyPrefsFirstLaunch = "firstlaunch";
    public static string KeyPrefsSelectPers = "selectpers";
    public static string KeyPrefsSelectModeGame = "selectmodegame";
    public static string KeyPrefsEnergy = "energy_in_game";
    public static string KeyPrefsUnlockNewChar = "unlocknewchar";
    public static string KeyPrefsForFailInapp = "fail_inapp";//key for fail inapp
    public static string KeyPrefsInapp = "itemsinapp";//buying story
    public static string KeyPrefsInappNoAds = "noadsbuy";//buying story
    public static string KeyPrefsCountArmor = "countarmor";//count armor
    public static string KeyPrefsCountWinEnemy = "countwinenemes";//count win enemes

    /// <summary>
    /// Default animation speed per attack move, one &lt;move name&gt;value&lt;/move name&gt; entry
    /// per move; ResetToDeffValueCharacters looks each move up by its name in tags and takes the
    /// first matching entry.
    /// </summary>
    public static string DEFAULT_ANIMSPEED_CHAR = "<Light Punch>1.5</Light Punch>" +
                                         "<Crouching Light Kick>1.2</Crouching Light Kick>" +
                                         "<Heavy Punch>0.7</Heavy Punch>" +
                                         "<Heavy Kick>0.7</Heavy Kick>" +
                                         "<Standing Light Kick>1.1</Standing Light Kick>" +
                                         "<Crouching Heavy Kick>0.5</Crouching Heavy Kick>" +
                                         "<Crouching Light Punch>1.7</Crouching Light Punch>" +
                                         "<Jumping Light Punch>1.1</Jumping Light Punch>" +
                                         "<Crouching Heavy Punch>0.9</Crouching Heavy Punch>" +
                                         "<Jumping Heavy Punch>0.7</Jumping Heavy Punch>" +
                                         "<Launcher>0.7</Launcher>" +
                                         "<Dash Forward>2.2</Dash Forward>" +
                                         "<Super Jump>0.7</Super Jump>" +
                                         "<Jumping Heavy Kick>0.7</Jumping Heavy Kick>" +
                                         "<Jumping Light Kick>0.7</Jumping Light Kick>" +
                                         "<Fire Ball Heavy>0.7</Fire Ball Heavy>" +
                                         "<Fire Ball Light>0.7</Fire Ball Light>" +
                                         "<Throw Tech>1.1</Throw Tech>" +
                                         "<Focus Start>0</Focus Start>" +
                                         "<Focus Light>0.7</Focus Light>" +
                                         "<Focus Medium>0.7</Focus Medium>" +
                                         "<Focus Heavy>0.7</Focus Heavy>" +
                                         "<Focus Unblockable>0.7</Focus Unblockable>" +
                                         "<Focus Cancel>0</Focus Cancel>" +
                                         "<Wall Launcher>0.9</Wall Launcher>" +
                                         "<Throw Reaction>0.7</Throw Reaction>" +
                                         "<Throw Confirm>0.7</Throw Confirm>" +
                                         "<Hyakuretsukyaku>0.7</Hyakuretsukyaku>";

    /// <summary>
    /// Default frame at which a move's first hit stops being active; ResetToDeffValueCharacters
    /// applies it only to moves that also have a speed entry and at least one hit.
    /// </summary>
    public static string DEFAULT_FRAME_ENDS_CHAR = "<Light Punch>18</Light Punch>" +
                                     "<Crouching Light Kick>20</Crouching Light Kick>" +
                                     "<Heavy Punch>30</Heavy Punch>" +
                                     "<Heavy Kick>28</Heavy Kick>" +
                                     "<Standing Light Kick>22</Standing Light Kick>" +
                                     "<Crouching Heavy Kick>30</Crouching Heavy Kick>" +
                                     "<Crouching Light Punch>17</Crouching Light Punch>" +
                                     "<Jumping Light Punch>26</Jumping Light Punch>" +
                                     "<Crouching Heavy Punch>22</Crouching Heavy Punch>" +
                                     "<Jumping Heavy Punch>29</Jumping Heavy Punch>" +
                                     "<Launcher>39</Launcher>" +
                                     "<Jumping Heavy Kick>24</Jumping Heavy Kick>" +
                                     "<Jumping Light Kick>34</Jumping Light Kick>" +
                                     "<Focus Light>17</Focus Light>" +
                                     "<Focus Medium>17</Focus Medium>" +
                                     "<Focus Heavy>17</Focus Heavy>" +
                                     "<Focus Unblockable>17</Focus Unblockable>" +
                                     "<Wall Launcher>31</Wall Launcher>" +
                                     "<Throw Confirm>41</Throw Confirm>" +
                                     "<Hyakuretsukyaku>41</Hyakuretsukyaku>";

    /// <summary>
    /// Default damage per hit: a move with several hits repeats its tag once per hit, in hit order,
    /// so Light Punch gives 20 and 20, Throw Confirm 45 then 50, and Hyakuretsukyaku 50 then 30.
    /// </summary>
    public static string DEFAULT_DAMAGE_CHAR = "<Light Punch>20</Light Punch>" +
                                     "<Light Punch>20</Light Punch>" +
                                     "<Crouching Light Kick>20</Crouching Light Kick>" +
                                     "<Heavy Punch>30</Heavy Punch>" +
                                     "<Heavy Kick>40</Heavy Kick>" +
                                     "<Standing Light Kick>15</Standing Light Kick>" +
                                     "<Crouching Heavy Kick>55</Crouching Heavy Kick>" +
                                     "<Crouching Light Punch>20</Crouching Light Punch>" +
                                     "<Jumping Light Punch>25</Jumping Light Punch>" +
                                     "<Crouching Heavy Punch>50</Crouching Heavy Punch>" +
                                     "<Jumping Heavy Punch>70</Jumping Heavy Punch>" +
                                     "<Launcher>30</Launcher>" +
                                     "<Jumping Heavy Kick>50</Jumping Heavy Kick>" +
                                     "<Jumping Light Kick>30</Jumping Light Kick>" +
                                     "<Focus Light>35</Focus Light>" +
                                     "<Focus Medium>70</Focus Medium>" +
                                     "<Focus Heavy>70</Focus Heavy>" +
                                     "<Focus Unblockable>70</Focus Unblockable>" +
                                     "<Wall Launcher>90</Wall Launcher>" +
                                     "<Throw Confirm>45</Throw Confirm>" +
                                     "<Throw Confirm>50</Throw Confirm>" +
                                     "<Hyakuretsukyaku>50</Hyakuretsukyaku>" +
                                     "<Hyakuretsukyaku>30</Hyakuretsukyaku>";

    /// <summary>
    /// Set to true by SaveScore and SavePositionInTournament; nothing in this class sets them back
    /// to false.
    /// </summary>
    public static bool isSaveScore = false;
    public static bool isSavePositiion = false;

    #region Inapp
    /// <summary>
    /// Writes newValue_ as the text inside the chosen boost's tag pair in the string under key_,
    /// keeping the other boosts' entries; GetTimeInapp later reads it with DateTime.Parse, so the
    /// text must be a date that parse accepts.
    /// </summary>
    public static void SetTimeForInapp(string key_, enListParamsInapp param_, string newValue_)
    {
        string Tag_OPEN_ = string.Empty;
        string Tag_CLOSE_ = string.Empty;

        if (param_ == enListParamsInapp.BoostX1_5)
        {
            Tag_OPEN_ = INAPP_BOOSTX1_5_TAG;
            Tag_CLOSE_ = INAPP_BOOSTX1_5_TAG_;
        }
        if (param_ == enListParamsInapp.BoostX2)
        {
            Tag_OPEN_ = INAPP_BOOSTX2_TAG;
            Tag_CLOSE_ = INAPP_BOOSTX2_TAG_;
        }
        if (param_ == enListParamsInapp.BoostX3)
        {
            Tag_OPEN_ = INAPP_BOOSTX3_TAG;
            Tag_CLOSE_ = INAPP_BOOSTX3_TAG_;
        }

        // Three cases: an absent key gets a string holding only this pair; a present tag has its
        // content replaced; an absent tag is prepended, so newer entries sit at the front.
        if (PlayerPrefs.HasKey(key_))
        {
            string oldvalue = PlayerPrefs.GetString(key_);
            if (oldvalue.Contains(Tag_OPEN_))
            {
                // Example: in "<boostx2Inapp>abc</boostx2Inapp>" the opening tag has 14
                // characters, so start_ is 14 and end_ is 17; Remove drops the 3 characters
                // between and Insert puts the new text at 14. IndexOf finds the first pair only,
                // so each tag is expected once per string.
                int start_ = oldvalue.IndexOf(Tag_OPEN_) + Tag_OPEN_.Length;//index start element
                int end_ = oldvalue.IndexOf(Tag_CLOSE_);

                oldvalue = oldvalue.Remove(start_, end_ - start_);
                oldvalue = oldvalue.Insert(start_, newValue_);
            }
            else
            {
                oldvalue = Tag_OPEN_ + newValue_ + Tag_CLOSE_ + oldvalue;
            }

            //save current key....
            PlayerPrefs.SetString(key_, oldvalue);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetString(key_, Tag_OPEN_ + newValue_ + Tag_CLOSE_);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Returns the time stored for a boost, or default(DateTime), which is DateTime.MinValue, when
    /// the key or the tag is missing; DateTime.Parse throws if the stored text is not a date.
    /// </summary>
    public static System.DateTime GetTimeInapp(string key_, enListParamsInapp param_)
    {
        string Tag_OPEN_ = string.Empty;
        string Tag_CLOSE_ = string.Empty;

        if (param_ == enListParamsInapp.BoostX1_5)
        {
            Tag_OPEN_ = INAPP_BOOSTX1_5_TAG;
            Tag_CLOSE_ = INAPP_BOOSTX1_5_TAG_;
        }
        if (param_ == enListParamsInapp.BoostX2)
        {
            Tag_OPEN_ = INAPP_BOOSTX2_TAG;
            Tag_CLOSE_ = INAPP_BOOSTX2_TAG_;
        }
        if (param_ == enListParamsInapp.BoostX3)
        {
            Tag_OPEN_ = INAPP_BOOSTX3_TAG;
            Tag_CLOSE_ = INAPP_BOOSTX3_TAG_;
        }

        System.DateTime LefTime;//count time
        LefTime = new System.DateTime();

        if (PlayerPrefs.HasKey(key_))
        {
            string val_ = PlayerPrefs.GetString(key_);
            if (val_.Contains(Tag_OPEN_))
            {
                int start_ = val_.IndexOf(Tag_OPEN_) + Tag_OPEN_.Length;//index start element
                int end_ = val_.IndexOf(Tag_CLOSE_);

                string current_value = val_.Substring(start_, end_ - start_);
                LefTime = System.DateTime.Parse(current_value);
            }
        }
        return LefTime;
    }
    #endregion

    /// <summary>
    /// Saves the stats char.
    /// </summary>
    /// <param name="key_">Key_.</param>
    public static void SaveStatsChar_(string key_, enListParams _param, string value_)
    {
        // Maps _param to its tag pair, then edits the tagged string the same way SetTimeForInapp
        // does; the value is text, so callers convert numbers themselves.
        string Tag_OPEN_ = string.Empty;
        string Tag_CLOSE_ = string.Empty;

        if (_param == enListParams.Level)
        {
            Tag_OPEN_ = LEVEL_CHARACTER_TAG;
            Tag_CLOSE_ = LEVEL_CHARACTER_TAG_;
        }
        if (_param == enListParams.ID_Pac_Speed)
        {
            Tag_OPEN_ = SPEED_MODIF_TAG;
            Tag_CLOSE_ = SPEED_MODIF_TAG_;
        }
        if (_param == enListParams.ID_Pac_HP)
        {
            Tag_OPEN_ = HP_MODIF_TAG;
            Tag_CLOSE_ = HP_MODIF_TAG_;
        }
        if (_param == enListParams.ID_Pac_Damage)
        {
            Tag_OPEN_ = DAMAGE_MODIF_TAG;
            Tag_CLOSE_ = DAMAGE_MODIF_TAG_;
        }
        if (_param == enListParams.Tourn_Pos)
        {
            Tag_OPEN_ = TOURN_POS_TAG;
            Tag_CLOSE_ = TOURN_POS_TAG_;
        }
        if (_param == enListParams.Credits_Life)
        {
            Tag_OPEN_ = CREDITS_LIFE_TAG;
            Tag_CLOSE_ = CREDITS_LIFE_TAG_;
        }
        if (_param == enListParams.Score)
        {
            Tag_OPEN_ = SCORE_TAG;
            Tag_CLOSE_ = SCORE_TAG_;
        }


        // A null or empty value is logged and nothing is written, so an existing entry is never
        // emptied through this method.
        if (!string.IsNullOrEmpty(value_))
        {
            if (PlayerPrefs.HasKey(key_))
            {
                string oldvalue = PlayerPrefs.GetString(key_);
                if (oldvalue.Contains(Tag_OPEN_))
                {
                    int start_ = oldvalue.IndexOf(Tag_OPEN_) + Tag_OPEN_.Length;//index start element
                    int end_ = oldvalue.IndexOf(Tag_CLOSE_);

                    oldvalue = oldvalue.Remove(start_, end_ - start_);
                    oldvalue = oldvalue.Insert(start_, value_);
                }
                else
                {
                    // Example: saving Score "15" into "<level_char>3</level_char>" gives
                    // "<score>15</score><level_char>3</level_char>".
                    oldvalue = Tag_OPEN_ + value_ + Tag_CLOSE_ + oldvalue;
                }

                //save current key....
                PlayerPrefs.SetString(key_, oldvalue);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetString(key_, Tag_OPEN_ + value_ + Tag_CLOSE_);
                PlayerPrefs.Save();
            }
        }
        else
            Debug.LogError("Null value to save prefs");
    }

    /// <summary>
    /// Reads the float inside the first tag pair of the key's string, returning 0 when the key or
    /// tag is missing; float.Parse follows the current culture and throws on text it cannot read.
    /// </summary>
    private static float GetFloatValue_Character(string key_, string tag_open, string tag_close)
    {
        float _param = 0;
        if (PlayerPrefs.HasKey(key_))
        {
            string val_ = PlayerPrefs.GetString(key_);
            if (val_.Contains(tag_open))
            {
                int start_ = val_.IndexOf(tag_open) + tag_open.Length;//index start element
                int end_ = val_.IndexOf(tag_close);

                string current_value = val_.Substring(start_, end_ - start_);
                _param = float.Parse(current_value);
            }
        }
        return _param;
    }

    /// <summary>
    /// Integer counterpart of GetFloatValue_Character with a caller-supplied fallback;
    /// GetStatsChar_ passes CharacterPrefs.DeffSpeed and the like, so a string lacking that tag
    /// yields the default package ID; int.Parse throws on non-integer text.
    /// </summary>
    private static int GetIntValue_Character(string key_, string tag_open, string tag_close, int param_def = 0)
    {
        int _param = param_def;
        if (PlayerPrefs.HasKey(key_))
        {
            string val_ = PlayerPrefs.GetString(key_);
            if (val_.Contains(tag_open))
            {
                int start_ = val_.IndexOf(tag_open) + tag_open.Length;//index start element
                int end_ = val_.IndexOf(tag_close);

                string current_value = val_.Substring(start_, end_ - start_);
                _param = int.Parse(current_value);
            }
        }
        return _param;
    }

    /// <summary>
    /// Gets the stats char.
    /// </summary>
    /// <returns>The stats char.</returns>
    /// <param name="key_">Key_.</param>
    public static CharacterPrefs.CharacterGame GetStatsChar_(string key_)
    {
        // Builds a character record from one key: stored fields when the key exists,
        // CharacterPrefs defaults otherwise; the level is filled in first because the bonus lookup
        // takes it.
        CharacterPrefs.CharacterGame _param = new CharacterPrefs.CharacterGame();

        if (PlayerPrefs.HasKey(key_))
        {
            // When the key exists but has no level tag, the level is 0 from
            // GetFloatValue_Character, not CharacterPrefs.DeffLevel.
            _param._level = GetFloatValue_Character(key_, LEVEL_CHARACTER_TAG, LEVEL_CHARACTER_TAG_);
            _param._ID_pac_speed = GetIntValue_Character(key_, SPEED_MODIF_TAG, SPEED_MODIF_TAG_, CharacterPrefs.DeffSpeed);
            _param._ID_pac_hp = GetIntValue_Character(key_, HP_MODIF_TAG, HP_MODIF_TAG_, CharacterPrefs.DeffHP);
            _param._ID_pac_damage = GetIntValue_Character(key_, DAMAGE_MODIF_TAG, DAMAGE_MODIF_TAG_, CharacterPrefs.DeffDamage);
            // Credits and score fall back to 0 here; in the branch with no key they are not
            // assigned and keep what the new CharacterGame holds.
            _param._creditsLife = GetIntValue_Character(key_, CREDITS_LIFE_TAG, CREDITS_LIFE_TAG_, 0);
            _param._score = GetIntValue_Character(key_, SCORE_TAG, SCORE_TAG_, 0);

            //after get value level need init bonus character
            _param._bonusChar = BonusControl.Inst.isUnlockBonus(_param._level, 0);
        }
        else
        {
            // No saved string: level and the three package IDs come from CharacterPrefs defaults,
            // and the bonus is derived from the default level.
            _param._level = CharacterPrefs.DeffLevel;
            _param._ID_pac_speed = CharacterPrefs.DeffSpeed;
            _param._ID_pac_hp = CharacterPrefs.DeffHP;
            _param._ID_pac_damage = CharacterPrefs.DeffDamage;
            _param._bonusChar = BonusControl.Inst.isUnlockBonus(_param._level, 0);
        }

        return _param;
    }

    /// <summary>
    /// Saves the current energy.
    /// </summary>
    /// <param name="key_">Key_.</param>
    /// <param name="params_">Params_.</param>
    /// <param name="value_">Value_.</param>
    public static void SaveCurrentEnergy(string key_, enListParamsEnergy params_, string value_)
    {
        // Same edit-in-place scheme as SaveStatsChar_, on the energy string: count and last time
        // share one key and are updated independently of each other.
        string Tag_OPEN_ = string.Empty;
        string Tag_CLOSE_ = string.Empty;

        if (params_ == enListParamsEnergy.CountEnergy)
        {
            Tag_OPEN_ = ENERGY_COUNT_TAG;
            Tag_CLOSE_ = ENERGY_COUNT_TAG_;
        }
        if (params_ == enListParamsEnergy.LastDateTime)
        {
            Tag_OPEN_ = ENERGY_DATE_TAG;
            Tag_CLOSE_ = ENERGY_DATE_TAG_;
        }

        if (!string.IsNullOrEmpty(value_))
        {
            if (PlayerPrefs.HasKey(key_))
            {
                string oldvalue = PlayerPrefs.GetString(key_);
                if (oldvalue.Contains(Tag_OPEN_))
                {
                    int start_ = oldvalue.IndexOf(Tag_OPEN_) + Tag_OPEN_.Length;//index start element
                    int end_ = oldvalue.IndexOf(Tag_CLOSE_);

                    oldvalue = oldvalue.Remove(start_, end_ - start_);
                    oldvalue = oldvalue.Insert(start_, value_);
                }
                else
                {
                    oldvalue = Tag_OPEN_ + value_ + Tag_CLOSE_ + oldvalue;
                }

                //save current key....
                PlayerPrefs.SetString(key_, oldvalue);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetString(key_, Tag_OPEN_ + value_ + Tag_CLOSE_);
                PlayerPrefs.Save();
            }
        }
        else
            Debug.LogError("Null value to save prefs");
    }


    /// <summary>
    /// Gets the stats energy.
    /// </summary>
    /// <returns>The stats energy.</returns>
    /// <param name="key_">Key_.</param>
    public static EnergyInGame GetStatsEnergy(string key_)
    {
        // Returns the stored count and time when the key exists; otherwise a default energy count
        // and the current local time, without writing anything.
        EnergyInGame _param = new EnergyInGame();

        if (PlayerPrefs.HasKey(key_))
        {
            // The count falls back to DEFF_VALUE_ENERGY if its tag is missing, but a key without a
            // date tag yields DateTime.MinValue rather than the current time.
            _param.CountEnergy = GetCountEnergy(key_, ENERGY_COUNT_TAG, ENERGY_COUNT_TAG_);
            _param.LastTime = GetLastTimeEnergy(key_, ENERGY_DATE_TAG, ENERGY_DATE_TAG_);
        }
        else
        {
            _param.CountEnergy = EnergyForGame.DEFF_VALUE_ENERGY;
            _param.LastTime = System.DateTime.Now;
        }
        return _param;
    }

    /// <summary>
    /// Saves the score.
    /// </summary>
    /// <param name="key_">Key_.</param>
    /// <param name="value_">Value_.</param>
    public static void SaveScore(string key_, int value_)
    {
        // Adds value_ to the stored total and caps it at MAX_SCORE: stored 9990 plus 20 gives
        // 10010, saved as 9999; no floor is applied, so a negative value_ lowers the total.
        int _param;

        if (PlayerPrefs.HasKey(key_))
        {
            // The score lives under its own plain int key, separate from the <score> tag in a
            // character's string.
            _param = PlayerPrefs.GetInt(key_) + value_;
        }
        else
        {
            _param = value_;
        }

        if (_param > MAX_SCORE)
            _param = MAX_SCORE;

        PlayerPrefs.SetInt(key_, _param);
        PlayerPrefs.Save();

        isSaveScore = true;
    }

    /// <summary>
    /// Saves the score for shop.
    /// </summary>
    /// <param name="key_">Key_.</param>
    /// <param name="value_">Value_.</param>
    public static void SaveScoreForShop(string key_, int value_)
    {
    }

    /// <summary>
    /// Saves the select pers.
    /// </summary>
    /// <param name="key_">Key_.</param>
    /// <param name="value_">Value_.</param>
    public static void SaveSelectPers(string key_, int value_)
    {
        // Overwrites the key with the int and flushes at once.
        PlayerPrefs.SetInt(key_, value_);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves the position in tournament.
    /// </summary>
    /// <param name="key_">Key_.</param>
    /// <param name="value_">Value_.</param>
    public static void SavePositionInTournament(string key_, int value_)
    {
        // Overwrites rather than adds, unlike SaveScore, and raises isSavePositiion.
        PlayerPrefs.SetInt(key_, value_);
        PlayerPrefs.Save();

        isSavePositiion = true;
    }

    /// <summary>
    /// Saves the credits.
    /// </summary>
    /// <param name="key_">Key_.</param>
    /// <param name="value_">Value_.</param>
    public static void SaveCreditsLife(string key_, int value_)
    {
        PlayerPrefs.SetInt(key_, value_);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves up mode game.
    /// </summary>
    /// <param name="key_">Key_.</param>
    /// <param name="value_">Value_.</param>
    public static void SaveSelectModeGame(string key_, string value_)
    {
        // Stores the mode name; SelectModeGame compares it with the enum's ToString text, so the
        // exact spelling matters.
        PlayerPrefs.SetString(key_, value_);
        PlayerPrefs.Save();
    }

    #region Struct energy in game

    /// <summary>
    /// Gets the last time energy.
    /// </summary>
    /// <returns>The last time energy.</returns>
    /// <param name="key_">Key_.</param>
    /// <param name="tag">Tag.</param>
    /// <param name="tag_">Tag.</param>

    public static System.DateTime GetLastTimeEnergy(string key_, string tag, string tag_)
    {
        // Parses the text inside tag and tag_ as a DateTime, returning DateTime.MinValue when the
        // key or tag is missing; unlike the no-key branch of GetStatsEnergy, it does not
        // substitute the current time.
        System.DateTime LefTime;//count time
        LefTime = new System.DateTime();

        if (PlayerPrefs.HasKey(key_))
        {
            string val_ = PlayerPrefs.GetString(key_);
            if (val_.Contains(tag))
            {
                int start_ = val_.IndexOf(tag) + tag.Length;//index start element
                int end_ = val_.IndexOf(tag_);

                string current_value = val_.Substring(start_, end_ - start_);
                LefTime = System.DateTime.Parse(current_value);
            }
        }
        return LefTime;
    }

    /// <summary>
    /// Gets the count energy.
    /// </summary>
    /// <returns>The count energy.</returns>
    /// <param name="key_">Key_.</param>
    /// <param name="tag_open">Tag_open.</param>
    /// <param name="tag_close">Tag_close.</param>
    public static float GetCountEnergy(string key_, string tag_open, string tag_close)
    {
        // Starts from the default energy so a missing key or tag returns DEFF_VALUE_ENERGY rather
        // than 0.
        float _param = EnergyForGame.DEFF_VALUE_ENERGY;

        if (PlayerPrefs.HasKey(key_))
        {
            string val_ = PlayerPrefs.GetString(key_);
            if (val_.Contains(tag_open))
            {
                // The start adds tag_close.Length - 1, which equals the opening tag's length
                // because the closing tag has one extra slash: for <energyingame_count> both give
                // 20.
                int start_ = val_.IndexOf(tag_open) + tag_close.Length - 1;//index start element
                int end_ = val_.IndexOf(tag_close);

                string current_value = val_.Substring(start_, end_ - start_);
                _param = float.Parse(current_value);
            }
        }
        return _param;
    }
    #endregion

    /// <summary>
    /// Gets the value string values from PlayerPrefs.
    /// </summary>
    /// <returns>The value string.</returns>
    /// <param name="key_">Key_.</param>
    public static string GetValueString(string key_)
    {
        // Returns string.Empty for a missing key, so callers such as SelectModeGame can call
        // CompareTo on the result directly.
        if (PlayerPrefs.HasKey(key_))
        {
            return  PlayerPrefs.GetString(key_);
        }
        else
            return string.Empty;
    }

    /// <summary>
    /// Gets the value string values from PlayerPrefs.
    /// </summary>
    /// <returns>The value int.</returns>
    /// <param name="key_">Key_.</param>
    public static int GetValueInt(string key_)
    {
        // Returns 0 for a missing key; GetValueFloat below does the same for floats.
        if (PlayerPrefs.HasKey(key_))
        {
            return  PlayerPrefs.GetInt(key_);
        }
        else
            return 0;
    }

    /// <summary>
    /// Gets the value float.
    /// </summary>
    /// <returns>The value float.</returns>
    /// <param name="key_">Key_.</param>
    public static float GetValueFloat(string key_)
    {
        if (PlayerPrefs.HasKey(key_))
        {
            return PlayerPrefs.GetFloat(key_);
        }
        else
            return 0;
    }

    /// <summary>
    /// Saves the count armor.
    /// </summary>
    /// <param name="key_">Key_.</param>
    /// <param name="value_">Value_.</param>
    public static void SaveCountArmor(string key_, float value_)
    {
        // Stores the armor count as a float; GetValueFloat can read it back.
        PlayerPrefs.SetFloat(key_, value_);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Clears the prefs.
    /// </summary>
    /// <param name="key_">Key_.</param>
    public static void ClearPrefs(string key_)
    {
        // Removes the key and flushes; SelectModeGame calls this before saving a new mode.
        PlayerPrefs.DeleteKey(key_);
        PlayerPrefs.Save();
    }
}
