using System.Globalization;

/// <summary>
/// One pack of the catalogue (PriceManager). Process credits it to the player once it is paid.
/// </summary>
public class Price
{
    public enum EPriceType
    {
        coins,
        gems,
        extra,
        extra_pack,
        first_pay,
    }

    public string name;
    public float cost;
    public int costru;
    public int count;
    public int bonus_percent;
    public EPriceType price_type;
    public bool isBestValue;
    public bool isMostPopular;

    /// <summary>
    /// Coin packs take the wheel's purchase bonus too, and use it up; extra marks go by name
    /// (bonus, wild, scatter); the extra pack gives all three.
    /// </summary>
    public void Process()
    {
        Player player = World.player;
        switch (price_type)
        {
            case EPriceType.coins:
                player.update_monets(GetTotal(true));
                player.set_wheel_purchase_bonus(0);
                break;
            case EPriceType.first_pay:
                player.update_monets(GetTotal(false));
                break;
            case EPriceType.gems:
                player.update_crystals_count(GetTotal(false));
                break;
            case EPriceType.extra:
                if (name == "bonus") player.update_extra_bonus_count(count);
                else if (name == "wild") player.update_extra_wild_count(count);
                else if (name == "scatter") player.update_extra_scatter_count(count);
                break;
            case EPriceType.extra_pack:
                player.update_extra_bonus_count(count);
                player.update_extra_wild_count(count);
                player.update_extra_scatter_count(count);
                break;
        }
        player.set_first_purchase_done(true);
        player.store_state();
    }

    public int GetPercent(bool with_wheel_bonus)
    {
        return bonus_percent + (with_wheel_bonus && World.player != null ? World.player.get_wheel_purchase_bonus() : 0);
    }

    public string GetPercentText(bool with_wheel_bonus)
    {
        int percent = GetPercent(with_wheel_bonus);
        return percent > 0 ? "+" + percent + "%" : string.Empty;
    }

    /// <summary>
    /// Count plus the percent, truncated: 1000 at 25% gives 1250.
    /// </summary>
    public int GetTotal(bool with_wheel_bonus)
    {
        return count + (int)(count / 100f * GetPercent(with_wheel_bonus));
    }

    public string GetPriceStr()
    {
        return cost.ToString("0.00", CultureInfo.InvariantCulture) + GameConfData.Instance.m_priceManager.sufix;
    }
}
