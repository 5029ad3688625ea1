// Stand-in for the app store's billing service behind PurchaseHandler: plain, in-process; not a real store.
using System.Collections.Generic;

/// <summary>
/// Buying answers unpaid, as when the player cancels or billing is unavailable; only a test's own
/// code sets answersPaid. A paid product is kept as owned, and Restore gives back the owned ones.
/// </summary>
public static class Store
{
    public static bool answersPaid = false;

    /// <summary>Products paid for (a test may clear it).</summary>
    public static readonly List<string> owned = new List<string>();

    public static bool Buy(string productId)
    {
        if (answersPaid && !owned.Contains(productId))
            owned.Add(productId);
        return answersPaid;
    }

    public static List<string> Restore()
    {
        return new List<string>(owned);
    }
}
