/*
 * Keeps an energy meter that refills over time and is spent on games and upgrades. Start loads the
 * saved energy and sets it to full if more than STEP_TIME minutes have passed since the saved
 * time. Each frame, Update sets the refill rate, advances the refill unless a spend animation is
 * playing, and draws the value into both progress textures. Energy and the current time are saved
 * on quit or on request. FreezTimeEnergy, set by SaveLocalStatsEnergy, skips the elapsed-time
 * check in Init.
 */
using System;
using UnityEngine;

public class EnergyForGame : MonoBehaviour
{
	public static EnergyForGame Inst;

	private const float CONVERT_MIN = 60f;

	public static bool FreezTimeEnergy = false;

	/// <summary>
	/// Refill period in minutes. CONVERT_MIN turns it into seconds for the frame timer.
	/// </summary>
	private float STEP_TIME = 2f;
	private float StepPlusEnergy = 0.02f;

	public UITexture[] ProgressEnergy;
	
	public UILabel[] LabelTime;

	private float CurrentTime = 0f;

	public static float DEFF_VALUE_ENERGY = 1f;

	private EnergyInGame _Energy;

	public static float CostGame = 0.5f;

	public static float CostFullUpgrd = 0.8f;

	public TweenScale IconEnergy_Scale;

	public TweenColor IconEnergy_Color;

	private bool isShowSetEnergy;

	private float CoefStepInApp = 1f;

	private void Awake()
	{
		EnergyForGame.Inst = this;
	}

	private void Start()
	{
		this.Init();
		this.isShowSetEnergy = false;
	}

	private void Update()
	{
		// A "pro" payment build refills 95 times faster than the base rate. Other builds use
		// ShopControl.ValueInapp as the multiplier.
		if (AMConfigsParser.AMBuildParamsInside.payment == "pro")
		{
			this.CoefStepInApp = (float)95;
		}
		else
		{
			this.CoefStepInApp = (float)ShopControl.ValueInapp;
		}
		if (!this.isShowSetEnergy)
		{
			this.CheckTime_Energy();
		}
		this.ShowCurrStateEnergy();
	}

	private void OnApplicationQuit()
	{
		this.SaveStatsEnergy();
	}

	private void Init()
	{
		this._Energy = PlayerPrefsController.GetStatsEnergy(PlayerPrefsController.KeyPrefsEnergy);
		if (!EnergyForGame.FreezTimeEnergy)
		{
			DateTime now = DateTime.Now;
			DateTime lastTime = this._Energy.LastTime;
			lastTime = lastTime.AddMinutes(this.STEP_TIME);
			// Energy is set to the default full value once the saved time plus two minutes has
			// passed.
			if (DateTime.Compare(now, lastTime) > 0)
			{
				this._Energy.CountEnergy = EnergyForGame.DEFF_VALUE_ENERGY;
			}
		}
	}

	public void SaveStatsEnergy(float currEnergy)
	{
		DateTime now = DateTime.Now;
		PlayerPrefsController.SaveCurrentEnergy(PlayerPrefsController.KeyPrefsEnergy, PlayerPrefsController.enListParamsEnergy.CountEnergy, currEnergy.ToString());
		PlayerPrefsController.SaveCurrentEnergy(PlayerPrefsController.KeyPrefsEnergy, PlayerPrefsController.enListParamsEnergy.LastDateTime, now.ToString());
	}
	public void SaveStatsEnergy()
	{
		DateTime now = DateTime.Now;
		PlayerPrefsController.SaveCurrentEnergy(PlayerPrefsController.KeyPrefsEnergy, PlayerPrefsController.enListParamsEnergy.CountEnergy, this._Energy.CountEnergy.ToString());
		PlayerPrefsController.SaveCurrentEnergy(PlayerPrefsController.KeyPrefsEnergy, PlayerPrefsController.enListParamsEnergy.LastDateTime, now.ToString());
	}

	public void SaveLocalStatsEnergy()
	{
		this.SaveStatsEnergy();
		EnergyForGame.FreezTimeEnergy = true;
	}

	public void SetEnergy(float newEnergy)
	{
		this._Energy.CountEnergy = newEnergy;
		this.CurrentTime = 0f;
	}

	/// <summary>
	/// Spends difEnergy at once and turns on the color tween of the second bar. That bar's fill and
	/// the refill stay paused for 0.5 s, until ResetShowEnergy sets the bar to the new value.
	/// </summary>
	public void ShowSetEnergy(float difEnergy)
	{
		this.isShowSetEnergy = true;
		this.SetEnergy(this._Energy.CountEnergy - difEnergy);
		this.ProgressEnergy[1].GetComponent<TweenColor>().enabled = true;
		base.Invoke("ResetShowEnergy", 0.5f);
	}

	private void ResetShowEnergy()
	{
		this.ProgressEnergy[1].GetComponent<TweenColor>().enabled = false;
		this.ProgressEnergy[1].fillAmount = this._Energy.CountEnergy;
		this.isShowSetEnergy = false;
	}

	/// <summary>
	/// True when paying would not take energy below zero: with 0.6 energy, a cost of 0.5 passes and
	/// 0.8 fails.
	/// </summary>
	public bool isAccessBuyOfEnergy(float cost_)
	{
		return this._Energy.CountEnergy - cost_ >= 0f;
	}

	public void ShowNotAccessBuy()
	{
		this.IconEnergy_Scale.PlayForward();
		this.IconEnergy_Color.PlayForward();
		base.Invoke("ResetShowNotAccess", 0.2f);
	}

	private void ResetShowNotAccess()
	{
		this.IconEnergy_Scale.ResetToBeginning();
		this.IconEnergy_Color.ResetToBeginning();
	}

	private void CheckTime_Energy()
	{
		// Each frame adds CoefStepInApp × deltaTime / 120. With a multiplier of 1, an empty meter
		// fills in 120 s. Past 120 s on the timer, which only SetEnergy resets, or once energy
		// goes above full, energy is set to full.
		if (this.CurrentTime < this.STEP_TIME * CONVERT_MIN && this._Energy.CountEnergy <= EnergyForGame.DEFF_VALUE_ENERGY)
		{
			this.CurrentTime += Time.deltaTime;
			this._Energy.CountEnergy += this.CoefStepInApp * (Time.deltaTime / (this.STEP_TIME * CONVERT_MIN));
		}
		else
		{
			this._Energy.CountEnergy = EnergyForGame.DEFF_VALUE_ENERGY;
		}
	}

	private void ShowCurrStateEnergy()
	{
		if (this.ProgressEnergy[0] != null)
		{
			this.ProgressEnergy[0].fillAmount = this._Energy.CountEnergy;
		}
		if (this.ProgressEnergy[1] != null && !this.isShowSetEnergy)
		{
			this.ProgressEnergy[1].fillAmount = this._Energy.CountEnergy;
		}
	}
}
