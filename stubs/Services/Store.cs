// Plain stand-in for the billing service (an app store). It lists the game's products and always
// answers a purchase as unpaid; only a test's own call to AnswerPaidForTest makes it answer paid.
using System;
using System.Linq;
using UnityEngine;

public class PELLATORItemBase
{
    public string id;
    public string price;
    public bool bought;
}

public class PELLATORStoreManager
{
    public static PELLATORStoreManager Instance { get; private set; } = new PELLATORStoreManager();

    /// <summary>Raised when a restore finishes, with whether it succeeded.</summary>
    public static event Action<bool> onRestorePurchases;

    public bool inited = true;

    /// <summary>0: the 1.5x boost, 1: the 2x boost, 2: the 3x boost.</summary>
    public PELLATORItemBase[] consumables =
    {
        new PELLATORItemBase { id = "boost_x1_5", price = "$0.99" },
        new PELLATORItemBase { id = "boost_x2", price = "$1.99" },
        new PELLATORItemBase { id = "boost_x3", price = "$2.99" },
    };

    /// <summary>0: no ads, 1: the special offer's bundle.</summary>
    public PELLATORItemBase[] nonconsumables =
    {
        new PELLATORItemBase { id = "no_ads", price = "$3.99" },
        new PELLATORItemBase { id = "bundle_offer", price = "$4.99" },
    };

    bool answerPaid;

    /// <summary>Test only: the store answers the next purchases as paid.</summary>
    public void AnswerPaidForTest() => answerPaid = true;

    /// <summary>A new catalogue with nothing bought, answering unpaid.</summary>
    public static void ResetForTest()
    {
        Instance = new PELLATORStoreManager();
        onRestorePurchases = null;
    }

    public PELLATORItemBase FindItemByID(string id) => consumables.Concat(nonconsumables).FirstOrDefault(i => i.id == id);

    public void BuyItem(PELLATORItemBase item, Action<PELLATORItemBase> onDone, Action<PELLATORItemBase> onFail)
    {
        if (!answerPaid)
        {
            Debug.Log("Store: purchase of " + item.id + " not paid");
            onFail(item);
            return;
        }
        if (nonconsumables.Contains(item)) item.bought = true;
        onDone(item);
    }

    public void Restore() => onRestorePurchases?.Invoke(true);
}
