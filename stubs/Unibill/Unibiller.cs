// Stand-in for the billing plugin (Unibill): no store behind it. It answers unpaid: every purchase
// count is 0 and every purchase fails, unless a test's own call to SetPurchaseCount has set a count.
using System;
using System.Collections.Generic;
using System.IO;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
    public string Id;
    public string name;
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem;
    public string Receipt;
}

public static class Unibiller
{
    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    /// <summary>
    /// This stub never raises the cancel, deferral or download events; Unibill raises them from the
    /// store's replies.
    /// </summary>
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseDeferred;
    public static event Action<string, int> onDownloadProgressedEvent;
    public static event Action<PurchasableItem, string> onDownloadFailedEvent;
    public static event Action<PurchasableItem, string> onDownloadCompletedEventString;

    private static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

    /// <summary>
    /// For tests only: what the store would report as bought.
    /// </summary>
    public static void SetPurchaseCount(string id, int count)
    {
        counts[id] = count;
    }

    public static void Initialise()
    {
        onBillerReady?.Invoke(UnibillState.SUCCESS);
    }

    public static int GetPurchaseCount(string id)
    {
        return counts.GetValueOrDefault(id);
    }

    public static int GetPurchaseCount(PurchasableItem item)
    {
        return GetPurchaseCount(item.Id);
    }

    public static void initiatePurchase(string id, string developerPayload)
    {
        var item = new PurchasableItem { Id = id, name = id };
        if (GetPurchaseCount(id) > 0)
            onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = item, Receipt = "test" });
        else
            onPurchaseFailed?.Invoke(item);
    }

    public static void restoreTransactions()
    {
        // Restoring reports success at once and restores no purchases; Unibill reports the store's
        // outcome.
        onTransactionsRestored?.Invoke(true);
    }
}

namespace Unibill.Impl
{
    public static class Util
    {
        public static string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }
    }
}
