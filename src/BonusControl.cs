/*
 * Works out which bonuses a level progress value earns and plays an unlock popup for those the
 * current character does not already own. isUnlockBonus compares progress with the two thresholds
 * in CharacterPrefs.Bonus and asks the tower whether the position is its end. ShowUnlockBonus
 * returns after the first new special, combo or character bonus it shows. CloseWidgetBonus hides
 * the popup and reruns it with the character's saved flags. CountUnlockBonus carries over between
 * calls.
 */
using UnityEngine;

public class BonusControl : MonoBehaviour {

	public static BonusControl Inst;
	public Texture[] BonusTexture;

	public GameObject WidgetOpenBonus;

	public TweenAlpha _Background;
	public TweenScale _IconBonus;

	/// <summary>
	/// Counts popups shown since the last reset. At 2 or more, the next call also plays the icon
	/// scale tween and sets the count back to 0.
	/// </summary>
	private int CountUnlockBonus = 0;

	void Awake () {
		BonusControl.Inst = this;
	}
	

	public struct BonusType
	{
		public bool BonusSpecAttack;
		public bool BonusComboAttack;
		public bool BonusNewCharacter;

		public BonusType(bool _bonusSpecAttack, bool _bonusComboAttack, bool _bonusNewCharacter)
		{
			BonusSpecAttack = _bonusSpecAttack;
			BonusComboAttack = _bonusComboAttack;
			BonusNewCharacter = _bonusNewCharacter;
		}
	}

	/// <summary>
	/// With thresholds 0.5 and 0.9, progress of 0.95 gives special and combo, 0.6 gives special
	/// only, and 0.3 gives neither. The new-character flag comes from the tower end check in every
	/// case. The default at the end is reached only for NaN, since all its comparisons fail.
	/// </summary>
	public BonusType isUnlockBonus(float levelProgress, int posInTournament = 0)
	{
		if (levelProgress >= CharacterPrefs.Bonus[1])
		{
			return new BonusType(true, true, TowerFightControl.Inst.isEndTower(posInTournament));
		}else
		if (levelProgress >= CharacterPrefs.Bonus[0] && levelProgress < CharacterPrefs.Bonus[1])
		{
			return new BonusType(true, false, TowerFightControl.Inst.isEndTower(posInTournament));
		}else 
		if (levelProgress < CharacterPrefs.Bonus[0])
		{
			return new BonusType(false, false, TowerFightControl.Inst.isEndTower(posInTournament));
		}
		return new BonusType();
	}

	/// <summary>
	/// Rewinds both tweens and hides the popup, so each showing starts from the first frame.
	/// </summary>
	private void ResetShowBonus()
	{
		_Background.ResetToBeginning();
		_IconBonus.ResetToBeginning();
		WidgetOpenBonus.SetActive (false);
	}

	public void ShowUnlockBonus(BonusControl.BonusType inputStatBonus)
	{
		ResetShowBonus();
		// A bonus is shown only if it is earned now and not yet in the character's saved flags.
		if (inputStatBonus.BonusSpecAttack && !CharacterPrefs.PlayerInfo[CharacterPrefs.CurrentPlayer]._bonusChar.BonusSpecAttack)
		{
			WidgetOpenBonus.SetActive (true);
			_Background.PlayForward ();
			this._IconBonus.GetComponent<UITexture>().mainTexture = BonusTexture[0];
			CountUnlockBonus++;
			return;
		}
		if (CountUnlockBonus >= 2)
		{
			WidgetOpenBonus.SetActive (true);
			_Background.PlayForward ();
			this._IconBonus.GetComponent<UITexture>().mainTexture = BonusTexture[0];
			_IconBonus.PlayForward();
			CountUnlockBonus = 0;
		}
		if (inputStatBonus.BonusComboAttack && !CharacterPrefs.PlayerInfo[CharacterPrefs.CurrentPlayer]._bonusChar.BonusComboAttack)
		{
			WidgetOpenBonus.SetActive (true);
			_Background.PlayForward ();
			this._IconBonus.GetComponent<UITexture>().mainTexture = BonusTexture[1];
			CountUnlockBonus++;
			return;
		}
		if (inputStatBonus.BonusNewCharacter && !CharacterPrefs.PlayerInfo[CharacterPrefs.CurrentPlayer]._bonusChar.BonusNewCharacter)
		{
			WidgetOpenBonus.SetActive (true);
			_Background.PlayForward ();
			// The new-character popup uses the large portrait of the first configured character.
			this._IconBonus.GetComponent<UITexture>().mainTexture = UFE.config.characters[0].profilePictureBig;
			return;
		}
	}

	public void CloseWidgetBonus()
	{
		WidgetOpenBonus.SetActive (false);
		ShowUnlockBonus (CharacterPrefs.PlayerInfo[CharacterPrefs.CurrentPlayer]._bonusChar);
	}

}
