/*
 * Serializable group of shop UI references: timer and price labels, icons, widget.
 */
using UnityEngine;

[System.Serializable]
public class ShopElements
{
    public UILabel LblTimer;
    public UILabel LblPrice;
    public GameObject SprtDisconnect;
    public UITexture[] IconItemBuy;
    public UIWidget WidgetItemBuy;
}
