/*
 * Restores a character's attack moves to default speed, end frame and damage taken from the tagged
 * strings in PlayerPrefsController, and can dump the current values into the character's
 * description in that tag format. ResetModifValueForCharacter looks up each move by wrapping its
 * name in tags and parsing the text between them; only the character's first moves set is touched.
 * Awake publishes the component as Inst.
 */
using UnityEngine;

public class ResetToDeffValueCharacters : MonoBehaviour {

    public static ResetToDeffValueCharacters Inst;

    void Awake()
    {
        Inst = this;
    }

	/// <summary>
	/// Replaces characterDescription with three sections: speeds lowered by 0.3, first-hit end
	/// frames raised by 10, and every hit's damage, one line per hit, so a two-hit move gets two
	/// lines.
	/// </summary>
	public void BackupValueOfCharacters(CharacterInfo_UFE player)
	{
		MoveInfo [] moves = player.moves[0].attackMoves;
        player.characterDescription = "Speed Deff Value\n";
        
		foreach (MoveInfo item in moves) 
		{
            float _speed = item.animationSpeed - 0.3f;
            player.characterDescription += "<" + item.moveName + ">" + _speed + "</" + item.moveName + ">\n";
        }

        player.characterDescription += "End frame Deff Value\n";
        foreach (MoveInfo item in moves)
        {
            if (item.hits.Length > 0)
            {
                // Moves without hits are left out of this section.
                int _end_frame = item.hits[0].activeFramesEnds + 10;
                player.characterDescription += "<" + item.moveName + ">" + _end_frame + "</" + item.moveName + ">\n";
            }
        }

        player.characterDescription += "Damage Deff Value\n";
        for (int i = 0; i < moves.Length; i++)
        {
            for (int k = 0; k < moves[i].hits.Length; k++)
            {
                player.characterDescription += "<" + moves[i].moveName + ">" + moves[i].hits[k].damageOnHit + "</" + moves[i].moveName + ">\n";
            }
        }
	}

    /// <summary>
    /// Gets the value from tag.
    /// </summary>
    /// <returns>The value from tag.</returns>
    /// <param name="source_">Source_.</param>
    /// <param name="tag_open">Tag_open.</param>
    /// <param name="tag_close">Tag_close.</param>
    private string GetValueFromTag(string source_, string tag_open, string tag_close)
    {
        // Returns the text between the first opening tag and the first closing tag, or an empty
        // string for an empty source or missing tag; the start adds tag_close.Length - 1, which
        // equals the opening tag's length, e.g. 10 for <Launcher>.
        if (!string.IsNullOrEmpty(source_))
        {
            if (source_.Contains(tag_open))
            {
                int start_ = source_.IndexOf(tag_open) + tag_close.Length - 1;//index start element
                int end_ = source_.IndexOf(tag_close);

                string sub = source_.Substring(start_, end_ - start_);
                return sub;
            }
            else return string.Empty;
        }
        else
            return string.Empty;
    }
	
	public void ResetModifValueForCharacter(CharacterInfo_UFE player, bool isResetDamage = true, bool isResetSpeed = true, bool isResetLife = true)
	{
        //reset life for default
        if(isResetLife)
		    player.lifePoints = 1000;

		// Only the attack moves of moves[0] are reset; life, when reset, is set to 1000.
		MoveInfo [] moves = player.moves[0].attackMoves;

		//write deffault speed
        if (isResetSpeed)
        {
            foreach (MoveInfo item in moves)
            {
                string value_ = GetValueFromTag(PlayerPrefsController.DEFAULT_ANIMSPEED_CHAR, "<" + item.moveName + ">", "</" + item.moveName + ">");
                if (value_ != string.Empty && !string.IsNullOrEmpty(value_))
                {
                    item.animationSpeed = float.Parse(value_);
                    // The frame count follows the new speed: fps 60, clip length 1 s and speed 1.5
                    // give floor(40) = 40 frames.
                    int currentTotalFrames = (int)Mathf.Abs(Mathf.Floor(item.fps * item.animationClip.length / item.animationSpeed));
                    item.totalFrames = currentTotalFrames;

                    //set default value for end_frame
                    string v_ = GetValueFromTag(PlayerPrefsController.DEFAULT_FRAME_ENDS_CHAR, "<" + item.moveName + ">", "</" + item.moveName + ">");
                    if (v_ != string.Empty && !string.IsNullOrEmpty(v_) && item.hits.Length > 0)
                    {
                        int deff_end = int.Parse(v_);
                        item.hits[0].activeFramesEnds = deff_end;
                    }
                }
            }
        }
		//write deff damage
        if (isResetDamage)
        {
            for (int i = 0; i < moves.Length; i++)
            {
                string damages_ = PlayerPrefsController.DEFAULT_DAMAGE_CHAR;
                for (int k = 0; k < moves[i].hits.Length; k++)
                {
                    // Hit k gets the move's k-th value, one per hit as the backup lists them; a hit
                    // with no value of its own keeps its damage.
                    string value_ = GetValueFromTag(damages_, "<" + moves[i].moveName + ">", "</" + moves[i].moveName + ">");
                    if (value_ != string.Empty && !string.IsNullOrEmpty(value_))
                    {
                        moves[i].hits[k].damageOnHit = float.Parse(value_);
                        string close_ = "</" + moves[i].moveName + ">";
                        // Cutting past the consumed closing tag makes the next search find the
                        // move's next entry: Throw Confirm's second hit then reads 50 instead of
                        // 45.
                        damages_ = damages_.Substring(damages_.IndexOf(close_) + close_.Length);
                    }
                }
            }
        }
	}
}
