// Stand-in for the Soomla store (Soomla.Store) and the market behind it: no market can be reached here.
// The market answers unpaid; only a test's own call may make it answer paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualGood[] GetGoods();
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }

    public class PurchasableVirtualItem
    {
        public string Name, Description, ItemId;
        public PurchaseType PurchaseType;

        public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
            PurchaseType = purchaseType;
        }
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    /// <summary>Bought once, kept for good.</summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
    }

    public static class SoomlaStore
    {
        internal static Dictionary<string, VirtualGood> goods;
        internal static bool marketPays;
        public static bool Initialized => goods != null;

        public static void Initialize(IStoreAssets storeAssets)
        {
            goods = storeAssets.GetGoods().ToDictionary(g => g.ItemId);
            Console.WriteLine($"store: initialised with {goods.Count} item(s)");
        }
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            // An unknown id, or a store not yet initialised, only prints a line here, whereas
            // Soomla's own BuyItem throws for an item it does not know.
            if (SoomlaStore.goods == null || !SoomlaStore.goods.TryGetValue(itemId, out var item))
            {
                Console.WriteLine("store: no item " + itemId);
                return;
            }
            var market = (PurchaseWithMarket)item.PurchaseType;
            Console.WriteLine($"market: {market.ProductId} for {market.Price} {(SoomlaStore.marketPays ? "paid" : "not paid")}");
            if (SoomlaStore.marketPays) StoreEvents.OnMarketPurchase?.Invoke(item, "", new Dictionary<string, string>());
        }
    }
}
