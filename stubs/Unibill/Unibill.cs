// Stand-in for the Unibill billing plugin. It answers unpaid: the catalogue lists its items as
// available to purchase, but a purchase never completes and a restore finds nothing.
using System;
using System.Globalization;

public enum UnibillState { UNIBILL_UNINITIALISED, UNIBILL_INITIALISING, UNIBILL_INITIALISED }

public class PurchasableItem
{
    public string Id { get; private set; }
    public string description { get; private set; }
    public string localizedPriceString { get; private set; }
    public bool AvailableToPurchase { get; private set; }
    public bool isConsumable { get; private set; }

    public PurchasableItem(string id, string description, decimal price, bool consumable)
    {
        Id = id;
        this.description = description;
        localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
        AvailableToPurchase = true;
        isConsumable = consumable;
    }
}

public static class Unibiller
{
    // Currency packs are described by their amount; multiplier packs by "x<factor>|<bonus amount>".
    static readonly PurchasableItem[] catalogue =
    {
        Currency("currency.small", 25000, 0.99m),
        Currency("currency.medium", 150000, 4.99m),
        Currency("currency.large", 400000, 9.99m),
        Multiplier("multiplier.small", 1.5f, 10000, 1.99m),
        Multiplier("multiplier.large", 2f, 50000, 4.99m),
    };

    static PurchasableItem Currency(string id, int amount, decimal price)
    {
        return new PurchasableItem(id, amount.ToString("N0", CultureInfo.InvariantCulture), price, true);
    }

    static PurchasableItem Multiplier(string id, float factor, int bonus, decimal price)
    {
        string text = "x" + factor.ToString(CultureInfo.InvariantCulture) + "|" + bonus.ToString("N0", CultureInfo.InvariantCulture);
        return new PurchasableItem(id, text, price, true);
    }

    public static UnibillState State { get; private set; }

    public static event Action<bool> onTransactionsRestored;

    // Raised by a billing service when a purchase completes; this stand-in never raises it.
#pragma warning disable CS0067
    public static event Action<PurchasableItem> onPurchaseCompleteEvent;
#pragma warning restore CS0067

    public static PurchasableItem[] AllPurchasableItems { get { return (PurchasableItem[])catalogue.Clone(); } }

    public static PurchasableItem[] AllConsumablePurchasableItems
    {
        get { return Array.FindAll(catalogue, i => i.isConsumable); }
    }

    // A billing start: the catalogue is local, so it is initialised at once.
    public static void Initialise()
    {
        State = UnibillState.UNIBILL_INITIALISED;
    }

    // The purchase is left pending for ever: nothing is paid here.
    public static void initiatePurchase(PurchasableItem item)
    {
    }

    // Nothing was bought before, so a restore completes with nothing restored.
    public static void restoreTransactions()
    {
        if (onTransactionsRestored != null) onTransactionsRestored(true);
    }
}
