/*
 * Runs a shop screen selling three timed boosts and a no-ads item. Purchase callbacks from the buy
 * buttons or from SpecialOffer.BuyPower reach SetStateBuy, which marks a slot in StateBuy and has
 * SaveBuyInapp store an end time 15 minutes ahead through PlayerPrefsController. Start rebuilds
 * StateBuy from the stored end times in LoadLateBuyItems, and a successful restore does the same.
 * Outside the game scene, Update runs three steps each frame: DetectTimeSpent clears expired
 * boosts, ShowBlockInapp dims locked items, and LoadShowPrice fills prices, countdowns and
 * ValueInapp. Awake must build the three-entry StateBuy before any of this, since every step
 * indexes slots 0 to 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopControl : MonoBehaviour
{

	/// <summary>
	/// Multiplier read elsewhere; LoadShowPrice sets it to 1.0 each frame and raises it to 1.5, 2
	/// or 3 while the matching boost timer runs.
	/// </summary>
	public static float ValueInapp;

	/// <summary>
	/// When true, Start only hides the no-ads buttons and Update skips the expiry, blocking and
	/// price steps, so boosts are tracked only on the shop scene.
	/// </summary>
	public bool isGameScene;
	public GameObject[] ButtonsNoAds_GameScene;

	public GameObject WidgetMessageNoWiFi;

	// 3 items for main scene
	public ShopElements[] _ShopElements;

	public GameObject NoAdsButton;

	// Items for buying
	public enum enStateBuy
	{
		None,
		BoostX1_5,
		BoostX2,
		NoAds,
		BoostX3
	}

	/// <summary>
	/// Scratch value holding the current time for each countdown in LoadShowPrice.
	/// </summary>
	private DateTime _NowDate;
	private const float BOOSTX_1_5 = 1.5f;
	private const float BOOSTX_2 = 2.0f;
	private const float BOOSTX_3 = 3.0f;

	/// <summary>
	/// Index 0 is the 1.5x slot, 1 the 2x slot and 2 the 3x slot, and each slot only ever holds
	/// None or its own boost value.
	/// </summary>
	public List<enStateBuy> StateBuy;
	/// <summary>
	/// Boost length in minutes, added to the purchase time by SaveBuyInapp, so a fresh countdown
	/// starts just under 15:00.
	/// </summary>
	private double TIME_OUT = 15;

	// Call methods for inapps
	private void OnEnable()
	{
		// Clicking the ad's cross starts the no-ads purchase through the same path as the shop
		// button.
		AMEvents.Ad.CrossClicked += ClickOnNoAds;
		PELLATORStoreManager.onRestorePurchases += OnRestorePurchases;
	}

	private void OnDisable()
	{
		AMEvents.Ad.CrossClicked -= ClickOnNoAds;
		PELLATORStoreManager.onRestorePurchases -= OnRestorePurchases;
	}

	#region For Test

	public void ShowADS_Menu()
	{
	}

	#endregion

	private void OnDestroy()
	{
		// The BuyPower subscription is paired with Awake rather than OnEnable, so special-offer
		// grants still reach this shop while it is disabled.
		SpecialOffer.BuyPower -= this.SetStateBuy;
	}

	private void Awake()
	{
		WidgetMessageNoWiFi.SetActive(false);
		// If banner ads are already disabled, the banner is turned off and the no-ads button is
		// hidden at once, before Start runs.
		if (!AMEvents.Ad.Banner.IsAdDisabled())
			AMEvents.Ad.EnableCross(false);
		else
		{
			AMEvents.Ad.Banner.DisableAd();
			if (NoAdsButton != null)
			{
				NoAdsButton.SetActive(false);
			}
		}
		SpecialOffer.BuyPower += this.SetStateBuy;

		// Exactly three entries are needed, because every later step reads StateBuy[0] to
		// StateBuy[2] directly.
		this.StateBuy = new List<enStateBuy>{ enStateBuy.None, enStateBuy.None, enStateBuy.None };
	}

	private void Start()
	{
		// Starts at the 1.0 baseline; on the shop scene, LoadShowPrice recomputes it each frame
		// from the active slots.
		ValueInapp = 1.0f;
		if (!isGameScene)
		{
			this.LoadLateBuyItems();
		}
		else
		{
			CheckBttnNoAds_GameScene();
		}
	}

	private void Update()
	{
		// A stored failure flag is handled once, because CustomOnFail deletes the key before doing
		// anything else.
		if (PlayerPrefs.HasKey(PlayerPrefsController.KeyPrefsForFailInapp))
		{
			CustomOnFail();
		}

		if (!isGameScene)
		{
			// Expiry runs first, so a boost that has just ended is already None before blocking
			// and countdowns are drawn this frame.
			DetectTimeSpent();
			this.ShowBlockInapp();
			this.LoadShowPrice();
		}
	}

	private void CheckBttnNoAds_GameScene()
	{
		// Every game-scene no-ads button is hidden once the item is owned or ads are already off.
		if (PELLATORStoreManager.Instance.nonconsumables[0].bought || AMEvents.Ad.Banner.IsAdDisabled())
		{
			for (int i = 0; i < ButtonsNoAds_GameScene.Length; i++)
				ButtonsNoAds_GameScene[i].SetActive(false);
		}
	}

	public void ClickOnBoostX1_5()
	{
		// Without an initialized store, the no-Wi-Fi widget is shown instead; consumables[0] is
		// the item SetStateBuy treats as 1.5x.
		if (PELLATORStoreManager.Instance.inited)
		{
			PELLATORItemBase item = PELLATORStoreManager.Instance.FindItemByID(PELLATORStoreManager.Instance.consumables[0].id);
			PELLATORStoreManager.Instance.BuyItem(item, this.SetStateBuy, OnFail);
		}
		else
		{
			WidgetMessageNoWiFi.SetActive(true);
		}
	}

	public void ClickOnBoostX2()
	{
		if (PELLATORStoreManager.Instance.inited)
		{
			PELLATORItemBase item = PELLATORStoreManager.Instance.FindItemByID(PELLATORStoreManager.Instance.consumables[1].id);
			PELLATORStoreManager.Instance.BuyItem(item, this.SetStateBuy, OnFail);
		}
		else
		{
			WidgetMessageNoWiFi.SetActive(true);
		}
	}

	public void ClickOnBoostX3()
	{
		if (PELLATORStoreManager.Instance.inited)
		{
			PELLATORItemBase item = null;
			item = PELLATORStoreManager.Instance.FindItemByID(PELLATORStoreManager.Instance.consumables[2].id);
			PELLATORStoreManager.Instance.BuyItem(item, this.SetStateBuy, OnFail);
		}
		else
		{
			WidgetMessageNoWiFi.SetActive(true);
		}
	}

	/// <summary>
	/// A successful restore comes back through onRestorePurchases into OnRestorePurchases, which
	/// reloads the boost states.
	/// </summary>
	public void ClickRestoreiOS()
	{
		if (PELLATORStoreManager.Instance.inited)
		{
			PELLATORStoreManager.Instance.Restore();
		}
		else
		{
			WidgetMessageNoWiFi.SetActive(true);
		}
	}

	public void ClickOnNoAds()
	{
		if (PELLATORStoreManager.Instance.inited)
		{
			PELLATORItemBase item = null;
			item = PELLATORStoreManager.Instance.FindItemByID(PELLATORStoreManager.Instance.nonconsumables[0].id);
			PELLATORStoreManager.Instance.BuyItem(item, this.SetStateBuy, OnFail);
		}
		else
		{
			WidgetMessageNoWiFi.SetActive(true);
		}
	}

	public void HideMessageNoWiFi()
	{
		// The guard makes repeated calls show the interstitial only once per display of the
		// widget.
		if (WidgetMessageNoWiFi.activeSelf)
		{
			WidgetMessageNoWiFi.SetActive(false);
			AMEvents.Ad.Interstitial.Show();
		}
	}

	private void LoadShowPrice()
	{
		if (PELLATORStoreManager.Instance.inited)
		{
			// Online, the disconnect sprites and countdowns are cleared first; the active slots
			// then re-show their own timer further down.
			for (int i = 0; i < _ShopElements.Length; i++)
			{
				_ShopElements[i].SprtDisconnect.SetActive(false);
				_ShopElements[i].LblTimer.text = string.Empty;
				_ShopElements[i].LblTimer.gameObject.SetActive(false);
			}

			_ShopElements[0].LblPrice.text = PELLATORStoreManager.Instance.FindItemByID(PELLATORStoreManager.Instance.consumables[0].id).price;
			_ShopElements[1].LblPrice.text = PELLATORStoreManager.Instance.FindItemByID(PELLATORStoreManager.Instance.consumables[1].id).price;
			_ShopElements[2].LblPrice.text = PELLATORStoreManager.Instance.FindItemByID(PELLATORStoreManager.Instance.consumables[2].id).price;

			// if activated inappboost
			_ShopElements[2].IconItemBuy[0].enabled = false;
			_ShopElements[2].IconItemBuy[1].enabled = true;
		}
		else
		{
			// if activated inappboost
			_ShopElements[2].IconItemBuy[1].enabled = true;
			_ShopElements[2].IconItemBuy[0].enabled = false;

			// Offline, icon 1 stays on, and icon 0 is also turned on when no 3x end time is
			// stored.
			DateTime time = PlayerPrefsController.GetTimeInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX3);
			if (time == default(DateTime))
			{
				_ShopElements[2].IconItemBuy[0].enabled = true;
			}
			else
			{
				_ShopElements[2].IconItemBuy[1].enabled = true;
			}

			for (int i = 0; i < _ShopElements.Length; i++)
			{
				_ShopElements[i].SprtDisconnect.SetActive(true);
				_ShopElements[i].LblPrice.text = string.Empty;
				_ShopElements[i].LblTimer.text = string.Empty;
				_ShopElements[i].LblTimer.gameObject.SetActive(false);
			}
		}

		// Timer for activated inapps
		ValueInapp = 1.0f;
		// ValueInapp was just reset to 1.0; if several slots were active, the later checks would
		// win, so 3 beats 2, which beats 1.5.
		if (StateBuy[0] == enStateBuy.BoostX1_5)
		{
			_ShopElements[0].LblTimer.gameObject.SetActive(true);
			_NowDate = DateTime.Now;
			TimeSpan TimeCount = PlayerPrefsController.GetTimeInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX1_5) - _NowDate;
			// Minutes gives only the minute component and "{00:00}" pads the seconds to two
			// digits: 7 min 5 s left shows as "7:05".
			_ShopElements[0].LblTimer.text = TimeCount.Minutes.ToString("0") + ":" + string.Format("{00:00}", TimeCount.Seconds);
			ValueInapp = BOOSTX_1_5;
		}
		if (StateBuy[1] == enStateBuy.BoostX2)
		{
			_ShopElements[1].LblTimer.gameObject.SetActive(true);
			_NowDate = DateTime.Now;
			TimeSpan TimeCount = PlayerPrefsController.GetTimeInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX2) - _NowDate;
			_ShopElements[1].LblTimer.text = TimeCount.Minutes.ToString("0") + ":" + string.Format("{00:00}", TimeCount.Seconds);
			ValueInapp = BOOSTX_2;
		}
		if (StateBuy[2] == enStateBuy.BoostX3)
		{
			_ShopElements[2].LblTimer.gameObject.SetActive(true);
			_NowDate = DateTime.Now;
			TimeSpan TimeCount = PlayerPrefsController.GetTimeInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX3) - _NowDate;
			_ShopElements[2].LblTimer.text = TimeCount.Minutes.ToString("0") + ":" + string.Format("{00:00}", TimeCount.Seconds);
			ValueInapp = BOOSTX_3;
		}
	}

	// Detect of activated inapps time  x2, x3
	private void DetectTimeSpent()
	{
		// Ownership of no-ads is enforced every frame, so a purchase or restore hides the button
		// without a scene reload.
		if (PELLATORStoreManager.Instance.nonconsumables[0].bought || AMEvents.Ad.Banner.IsAdDisabled())
		{
			AMEvents.Ad.Banner.DisableAd();
			if (NoAdsButton != null)
			{
				NoAdsButton.SetActive(false);
			}
		}

		// With no stored boost data there is nothing to expire, and StateBuy is left as it is.
		if (PlayerPrefs.HasKey(PlayerPrefsController.KeyPrefsInapp))
		{
			DateTime currentDate = DateTime.Now;
			if (StateBuy[0] == enStateBuy.BoostX1_5)
			{
				DateTime DateSpentInapp = PlayerPrefsController.GetTimeInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX1_5);
				// A positive Compare means the current time is past the stored end time.
				if (DateTime.Compare(currentDate, DateSpentInapp) > 0)          // if time of inapp ended
				{
					// Stores a default DateTime, the same value that LoadLateBuyItems and
					// LoadShowPrice compare against to mean no boost.
					DateTime dt = new DateTime();
					PlayerPrefsController.SetTimeForInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX1_5, dt.ToString());
					StateBuy[0] = enStateBuy.None;
					GUISetStateItem_Reset(0);
				}
			}
			if (StateBuy[1] == enStateBuy.BoostX2)
			{
				DateTime DateSpentInapp = PlayerPrefsController.GetTimeInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX2);
				if (DateTime.Compare(currentDate, DateSpentInapp) > 0)          // if time of inapp ended
				{
					DateTime dt = new DateTime();
					PlayerPrefsController.SetTimeForInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX2, dt.ToString());
					StateBuy[1] = enStateBuy.None;
					// 2x had locked the 1.5x item too.
					GUISetStateItem_Reset(0);
					GUISetStateItem_Reset(1);
				}
			}
			if (StateBuy[2] == enStateBuy.BoostX3)
			{
				DateTime DateSpentInapp = PlayerPrefsController.GetTimeInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX3);
				// Without these resets the items would stay dimmed, because ShowBlockInapp only
				// ever disables items and never re-enables them.
				if (DateTime.Compare(currentDate, DateSpentInapp) > 0)          // if time of inapp ended
				{
					DateTime dt = new DateTime();
					PlayerPrefsController.SetTimeForInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX3, dt.ToString());
					StateBuy[2] = enStateBuy.None;
					// 3x had locked every item.
					GUISetStateItem_Reset(0);
					GUISetStateItem_Reset(1);
					GUISetStateItem_Reset(2);
				}
			}
		}
	}

	// LoadItems
	private void LoadLateBuyItems()
	{
		// A default DateTime is the stored marker for a slot with no boost.
		DateTime emptyDate = new DateTime();
		if (PlayerPrefs.HasKey(PlayerPrefsController.KeyPrefsInapp))
		{
			// Expiry is not checked here: a slot whose stored end time has passed is marked active
			// and then cleared by DetectTimeSpent on the next Update.
			if (emptyDate != PlayerPrefsController.GetTimeInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX1_5))
			{
				StateBuy[0] = ShopControl.enStateBuy.BoostX1_5;
				// PlayForward and PlayReverse animate the item's TweenScale toward its active or
				// idle size.
				this._ShopElements[0].WidgetItemBuy.GetComponent<TweenScale>().PlayForward();
			}
			else
			{
				StateBuy[0] = ShopControl.enStateBuy.None;
				this._ShopElements[0].WidgetItemBuy.GetComponent<TweenScale>().PlayReverse();
			}

			if (emptyDate != PlayerPrefsController.GetTimeInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX2))
			{
				StateBuy[1] = ShopControl.enStateBuy.BoostX2;
				this._ShopElements[1].WidgetItemBuy.GetComponent<TweenScale>().PlayForward();
			}
			else
			{
				StateBuy[1] = ShopControl.enStateBuy.None;
				this._ShopElements[1].WidgetItemBuy.GetComponent<TweenScale>().PlayReverse();
			}

			if (emptyDate != PlayerPrefsController.GetTimeInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX3))
			{
				StateBuy[2] = ShopControl.enStateBuy.BoostX3;
				this._ShopElements[2].WidgetItemBuy.GetComponent<TweenScale>().PlayForward();
			}
			else
			{
				StateBuy[2] = ShopControl.enStateBuy.None;
				this._ShopElements[2].WidgetItemBuy.GetComponent<TweenScale>().PlayReverse();
			}
		}

		// No-ads counts as owned either when the store reports it bought or when the local flag
		// written by SaveBuyInapp exists.
		if (PELLATORStoreManager.Instance.nonconsumables[0].bought || PlayerPrefs.HasKey(PlayerPrefsController.KeyPrefsInappNoAds))
		{
			AMEvents.Ad.Banner.DisableAd();
			if (NoAdsButton != null)
			{
				NoAdsButton.SetActive(false);
			}
		}
	}

	// Saving items after inapp buying
	private void SaveBuyInapp(enStateBuy stateBuy)
	{
		// Each boost stores its end time as now plus TIME_OUT minutes: a purchase at 12:00 stores
		// an end time of 12:15.
		DateTime currentDate = DateTime.Now;
		if (stateBuy == enStateBuy.BoostX1_5)
		{
			currentDate = currentDate.AddMinutes(TIME_OUT);
			PlayerPrefsController.SetTimeForInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX1_5, currentDate.ToString());
		}
		if (stateBuy == enStateBuy.BoostX2)
		{
			currentDate = currentDate.AddMinutes(TIME_OUT);
			PlayerPrefsController.SetTimeForInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX2, currentDate.ToString());
		}
		if (stateBuy == enStateBuy.BoostX3)
		{
			currentDate = currentDate.AddMinutes(TIME_OUT);

			// Buying 3x wipes the stored 1.5x and 2x end times, so after a reload only the 3x slot
			// comes back, matching the in-memory clearing in SetStateBuy.
			DateTime emptyDate = new DateTime();
			PlayerPrefsController.SetTimeForInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX1_5, emptyDate.ToString());
			PlayerPrefsController.SetTimeForInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX2, emptyDate.ToString());
			PlayerPrefsController.SetTimeForInapp(PlayerPrefsController.KeyPrefsInapp, PlayerPrefsController.enListParamsInapp.BoostX3, currentDate.ToString());
		}
		if (stateBuy == enStateBuy.NoAds)
		{
			// The flag is saved at once so that LoadLateBuyItems finds it on later launches.
			PlayerPrefs.SetInt(PlayerPrefsController.KeyPrefsInappNoAds, 1);
			PlayerPrefs.Save();

			AMEvents.Ad.Banner.DisableAd();
			if (!isGameScene)
			{
				if (NoAdsButton != null)
				{
					NoAdsButton.SetActive(false);
				}
			}
			else
			{
				CheckBttnNoAds_GameScene();
			}
		}
	}

	// Method for purchase
	private void SetStateBuy(PELLATORItemBase item)
	{
		// Each purchased id is compared with all four catalogue ids, and an id that matches none
		// changes nothing.
		if (PELLATORStoreManager.Instance.consumables[0].id == item.id)                         //1.5x
		{
			StateBuy[0] = enStateBuy.BoostX1_5;
			SaveBuyInapp(StateBuy[0]);
			//event purchase completed
			AnalytiAll.EventManager.InappPurchaseCompleted(item.id);
		}

		if (PELLATORStoreManager.Instance.consumables[1].id == item.id)                         //2x
		{
			// In memory, buying 2x clears the 1.5x and 3x slots, so only the 2x countdown and
			// multiplier stay active.
			StateBuy[0] = enStateBuy.None;
			StateBuy[2] = enStateBuy.None;
			StateBuy[1] = enStateBuy.BoostX2;
			SaveBuyInapp(StateBuy[1]);

			AnalytiAll.EventManager.InappPurchaseCompleted(item.id);
		}

		if (PELLATORStoreManager.Instance.consumables[2].id == item.id)                         //3x
		{
			StateBuy[0] = enStateBuy.None;
			StateBuy[1] = enStateBuy.None;
			StateBuy[2] = enStateBuy.BoostX3;
			SaveBuyInapp(StateBuy[2]);
			//event purchase completed
			AnalytiAll.EventManager.InappPurchaseCompleted(item.id);
		}

		if (PELLATORStoreManager.Instance.nonconsumables[0].id == item.id)                         //4 NoAds
		{
			// NoAds takes no boost slot, so a running 3x boost keeps its state.
			SaveBuyInapp(enStateBuy.NoAds);
			//event purchase completed
			AnalytiAll.EventManager.InappPurchaseCompleted(item.id);
		}
	}

	// SetState items
	private void GUISetStateItem(int idxItem)
	{
		// The item is dimmed to 45% opacity and its BoxCollider is turned off, so it no longer
		// takes clicks.
		_ShopElements[idxItem].WidgetItemBuy.alpha = 0.45f;
		_ShopElements[idxItem].WidgetItemBuy.GetComponent<BoxCollider>().enabled = false;
	}

	private void GUISetStateItem_Reset(int idxItem)
	{
		_ShopElements[idxItem].WidgetItemBuy.alpha = 1.0f;
		_ShopElements[idxItem].WidgetItemBuy.GetComponent<BoxCollider>().enabled = true;
	}

	// Block others items buttons, while 1-2  inapps activated
	private void ShowBlockInapp()
	{
		// Each active boost locks its own item and every cheaper one: 3x locks all three items and
		// 2x locks items 0 and 1.
		if (StateBuy[2] == enStateBuy.BoostX3)
		{
			GUISetStateItem(0);
			GUISetStateItem(1);
			GUISetStateItem(2);

			_ShopElements[0].LblTimer.gameObject.SetActive(false);
			_ShopElements[1].LblTimer.gameObject.SetActive(false);
			_ShopElements[0].LblTimer.text = string.Empty;
			_ShopElements[1].LblTimer.text = string.Empty;
		}
		if (StateBuy[1] == enStateBuy.BoostX2)
		{
			GUISetStateItem(1);
			GUISetStateItem(0);
			_ShopElements[0].LblTimer.text = string.Empty;
			_ShopElements[0].LblTimer.gameObject.SetActive(false);
		}

		if (StateBuy[0] == enStateBuy.BoostX1_5)
		{
			GUISetStateItem(0);
		}
	}


	private void OnFail(PELLATORItemBase item)
	{
		AMEvents.Ad.Interstitial.Show();
	}

	private void CustomOnFail()
	{
		PlayerPrefsController.ClearPrefs(PlayerPrefsController.KeyPrefsForFailInapp);
		// The interstitial is skipped only when no-ads is both bought and in force on the banner.
		if (!PELLATORStoreManager.Instance.nonconsumables[0].bought ||
			!AMEvents.Ad.Banner.IsAdDisabled())
		{
			AMEvents.Ad.Interstitial.Show();
		}
	}

	private void OnRestorePurchases(bool result)
	{
		// Only a successful restore reloads the slots from the stored end times.
		if (result)
			LoadLateBuyItems();
	}





}
