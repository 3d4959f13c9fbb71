/*
 * Fills a purchase window from the price that World.priceManager gives as the first bonus price,
 * showing its coin count, percent text, total and cost string, and buys that price by its name
 * through OpenIABSlots. CanShowWindow lets the window open only while a player exists, that player
 * has not done a first purchase, and that price exists.
 */
using UnityEngine;

/// <summary>
/// The first-purchase offer: shown while the player has bought nothing and a first_pay pack
/// exists.
/// </summary>
public class Window_FirstPay : WindowBase
{
    public UILabel labelCoins;
    public UILabel labelPercent;
    public UILabel labelTotal;
    public UILabel labelCost;

    Price price;

    public static bool CanShowWindow()
    {
        return World.player != null && !World.player.is_first_purchase_done()
            && World.priceManager.GetFirstBonusPrice() != null;
    }

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_first_pay;
    }

    public override void Init(object init_params)
    {
        price = World.priceManager.GetFirstBonusPrice();
        // With no price the labels keep whatever text they had, and on_button_buy does nothing
        // because price stays null.
        if (price == null)
            return;
        SetText(labelCoins, price.count.ToString("N0"));
        SetText(labelPercent, price.GetPercentText(false));
        SetText(labelTotal, price.GetTotal(false).ToString("N0"));
        SetText(labelCost, price.GetPriceStr());
    }

    static void SetText(UILabel label, string text)
    {
        if (label != null)
            label.text = text;
    }

    void on_button_buy()
    {
        if (price != null)
            OpenIABSlots.purchaseProduct(price.name);
    }
}
