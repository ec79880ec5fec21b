// Stand-in for the Soomla store SDK's SoomlaStore, StoreInventory and StoreEvents: a billing service that is not rebuilt.
// It answers unpaid: a market purchase never completes and a restore finds nothing; only a test's GiveItem changes a balance.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;

        internal static void GoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
        {
            if (OnGoodBalanceChanged != null) OnGoodBalanceChanged(good, balance, amountAdded);
        }

        internal static void RestoreTransactionsStarted()
        {
            if (OnRestoreTransactionsStarted != null) OnRestoreTransactionsStarted();
        }

        internal static void RestoreTransactionsFinished(bool success)
        {
            if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(success);
        }

        internal static void Clear()
        {
            OnGoodBalanceChanged = null;
            OnRestoreTransactionsStarted = null;
            OnRestoreTransactionsFinished = null;
        }
    }

    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
        internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();
        private static bool transactionsRestored;
        private static int generation; // bumped by ResetForHost, so a restore begun before a reset never finishes after it

        public static bool Initialized { get; private set; }

        public static bool Initialize(IStoreAssets storeAssets)
        {
            if (Initialized)
            {
                EngineHost.Note("store: already initialized");
                return false;
            }
            foreach (VirtualCurrency currency in storeAssets.GetCurrencies()) items[currency.ItemId] = currency;
            foreach (VirtualCurrencyPack pack in storeAssets.GetCurrencyPacks()) items[pack.ItemId] = pack;
            VirtualGood[] goods = storeAssets.GetGoods();
            foreach (VirtualGood good in goods) items[good.ItemId] = good;
            Initialized = true;
            EngineHost.Note("store: initialized (" + goods.Length + " goods)");
            return true;
        }

        public static void StartIabServiceInBg() { EngineHost.Note("store: billing service started in background"); }

        public static void StopIabServiceInBg() { EngineHost.Note("store: billing service stopped"); }

        // Started at once; finished (successfully, nothing found) at the end of the next frame.
        public static void RestoreTransactions()
        {
            EngineHost.Note("store: restoring transactions");
            StoreEvents.RestoreTransactionsStarted();
            int started = generation;
            EngineHost.NextFrame(() =>
            {
                if (started != generation)
                    return;
                transactionsRestored = true;
                EngineHost.Note("store: restore finished (nothing found)");
                StoreEvents.RestoreTransactionsFinished(true);
            });
        }

        public static bool TransactionsAlreadyRestored() { return transactionsRestored; }

        // Back to uninitialised: no items, no balances, nothing restored, no subscribers.
        public static void ResetForHost()
        {
            generation++;
            Initialized = false;
            items.Clear();
            balances.Clear();
            transactionsRestored = false;
            StoreEvents.Clear();
        }

        internal static VirtualItem GetItem(string itemId)
        {
            VirtualItem item;
            if (itemId == null || !items.TryGetValue(itemId, out item))
                throw new VirtualItemNotFoundException("itemId", itemId);
            return item;
        }
    }

    public static class StoreInventory
    {
        // Asks the market; the stand-in's market never answers, so nothing is bought.
        public static void BuyItem(string itemId)
        {
            VirtualItem item = SoomlaStore.GetItem(itemId);
            EngineHost.Note("store: purchase of " + item.ItemId + " asked of the market");
        }

        public static int GetItemBalance(string itemId)
        {
            SoomlaStore.GetItem(itemId);
            int balance;
            return SoomlaStore.balances.TryGetValue(itemId, out balance) ? balance : 0;
        }

        // Only a test's own call gives items.
        public static void GiveItem(string itemId, int amount)
        {
            VirtualItem item = SoomlaStore.GetItem(itemId);
            // A currency pack given here only raises its own count, unlike Soomla, which adds the
            // pack's currency amount to its currency instead; and currencies raise no balance
            // event here, unlike Soomla's currency balance change event.
            int balance = GetItemBalance(itemId) + amount;
            SoomlaStore.balances[itemId] = balance;
            EngineHost.Note("store: gave " + amount + " of " + itemId + " (balance " + balance + ")");
            VirtualGood good = item as VirtualGood;
            if (good != null)
                StoreEvents.GoodBalanceChanged(good, balance, amount);
        }
    }
}
