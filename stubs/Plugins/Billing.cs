// Plain stand-in for the Unibill billing service. No store is reached and nothing is paid: every
// purchase fails unless a test's own call (AnswerNextPurchase) says how the store answers.
using System;
using System.Collections.Generic;
using System.Linq;

public class PurchasableItem
{
    internal PurchasableItem(string id)
    {
        Id = id;
    }

    public string Id { get; private set; }
}

public enum PurchaseOutcome
{
    Failed,
    Cancelled,
    Paid
}

public static class Unibiller
{
    private static readonly List<PurchasableItem> items = new List<PurchasableItem>();
    private static readonly Dictionary<string, int> counts = new Dictionary<string, int>();
    private static readonly Dictionary<string, PurchaseOutcome> answers = new Dictionary<string, PurchaseOutcome>();

    public static event Action<PurchasableItem> onPurchaseComplete;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<bool> onTransactionsRestored;

    /// <summary>Makes the store know these product ids.</summary>
    public static void Initialise(IEnumerable<string> productIds)
    {
        foreach (var id in productIds)
        {
            if (GetPurchasableItemById(id) == null)
            {
                items.Add(new PurchasableItem(id));
            }
        }
    }

    public static PurchasableItem[] AllPurchasableItems
    {
        get { return items.ToArray(); }
    }

    public static PurchasableItem GetPurchasableItemById(string id)
    {
        return items.FirstOrDefault(i => i.Id == id);
    }

    public static int GetPurchaseCount(string id)
    {
        int count;
        return counts.TryGetValue(id, out count) ? count : 0;
    }

    /// <summary>For tests only: how the store answers the next purchase of this id.</summary>
    public static void AnswerNextPurchase(string id, PurchaseOutcome outcome)
    {
        answers[id] = outcome;
    }

    public static void initiatePurchase(string id)
    {
        var item = GetPurchasableItemById(id) ?? new PurchasableItem(id);
        PurchaseOutcome outcome;
        if (!answers.TryGetValue(id, out outcome))
        {
            outcome = PurchaseOutcome.Failed;
        }
        answers.Remove(id);
        if (outcome == PurchaseOutcome.Paid)
        {
            counts[id] = GetPurchaseCount(id) + 1;
            onPurchaseComplete?.Invoke(item);
        }
        else if (outcome == PurchaseOutcome.Cancelled)
        {
            onPurchaseCancelled?.Invoke(item);
        }
        else
        {
            onPurchaseFailed?.Invoke(item);
        }
    }

    /// <summary>Restores what this store holds as bought: the counts stay, success is reported.</summary>
    public static void restoreTransactions()
    {
        onTransactionsRestored?.Invoke(true);
    }
}
