/*
 * Shows an offer panel in place of NGUIObj, but only while neither of the first two
 * non-consumables is bought and no more than once per 90 seconds of real time. A successful
 * purchase of the offer item makes BuyPower grant no-ads and the 3x boost to subscribers such as
 * ShopControl.
 */
using System;
using UnityEngine;

public class SpecialOffer : MonoBehaviour
{


	public GameObject NGUIObj;
	public GameObject InnapsShop;

	public static SpecialOffer Instance = null;

	/// <summary>
	/// Timer is static, so the 90-second gap holds across instances; it starts at zero, so the
	/// first qualifying Awake shows the offer.
	/// </summary>
	public static float Timer;

	public static Action<PELLATORItemBase> BuyPower;

	private void Awake()
	{
		Instance = this;
		if (!NeedSpecialOffer())
		{
			this.gameObject.SetActive(false);
			this.NGUIObj.SetActive(true);
			this.InnapsShop.SetActive(true);
			return;
		}
		// A Timer of 0 at 30 s elapsed shows the offer and sets Timer to 120; an Awake at 100 s
		// then skips it.
		if (Time.realtimeSinceStartup >= Timer)
		{
			Timer = Time.realtimeSinceStartup + 90f;
			this.ShowOffer();
		}
		else
		{
			this.gameObject.SetActive(false);
			this.NGUIObj.SetActive(true);
		}
	}

	public bool NeedSpecialOffer()
	{
		return !PELLATORStoreManager.Instance.nonconsumables[0].bought && !PELLATORStoreManager.Instance.nonconsumables[1].bought;
	}

	public void ShowOffer()
	{
		this.gameObject.SetActive(true);
		this.NGUIObj.SetActive(false);
	}

	public void CloseOffer()
	{
		this.gameObject.SetActive(false);
		this.NGUIObj.SetActive(true);
		AMEvents.Ad.Interstitial.Show();
	}

	public void BuyOffer()
	{
		PELLATORItemBase item = PELLATORStoreManager.Instance.FindItemByID(PELLATORStoreManager.Instance.nonconsumables[1].id);
		PELLATORStoreManager.Instance.BuyItem(item, this.OnDone, this.OnFail);
	}

	private void OnDone(PELLATORItemBase item)
	{
		this.gameObject.SetActive(false);
		this.NGUIObj.SetActive(true);

		if (BuyPower != null)
		{
			// Both grants go through BuyPower, so ShopControl.SetStateBuy records them as a no-ads
			// purchase and a 3x boost purchase.
			BuyPower(PELLATORStoreManager.Instance.FindItemByID(PELLATORStoreManager.Instance.nonconsumables[0].id));
			BuyPower(PELLATORStoreManager.Instance.FindItemByID(PELLATORStoreManager.Instance.consumables[2].id));
		}
		this.InnapsShop.SetActive(true);
	}

	private void OnFail(PELLATORItemBase item)
	{
		this.CloseOffer();
	}



}
