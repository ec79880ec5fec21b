// Stand-in for the Soomla store SDK's item classes (a billing service that is not rebuilt): plain data, as LevelBuy_StoreAsset builds it.
using System.Collections.Generic;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class VirtualItem : SoomlaEntity
    {
        protected VirtualItem(string name, string description, string itemId) : base(name, description, itemId) { }

        public string ItemId { get { return _id; } }
    }

    /// <summary>
    /// This class has no buying step, so nothing is ever charged through these items. In the Soomla
    /// SDK, a purchase type also performs the purchase for its item.
    /// </summary>
    public abstract class PurchaseType { }

    // Bought with real money through the platform's market.
    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    // A good bought once and kept for ever.
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;

        public VirtualCategory(string name, List<string> goodItemIds)
        {
            Name = name;
            GoodItemIds = goodItemIds;
        }
    }

    public class VirtualItemNotFoundException : System.Exception
    {
        public VirtualItemNotFoundException(string lookupBy, string lookupVal)
            : base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) { }
    }
}
