// Stand-in for the app store's billing service. Every purchase is answered unpaid: only a test's
// own call adds a product to Paid, and then the store answers by sending CompletePurchase.
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
    // Product IDs marked paid; nothing but a test adds to this.
    public static readonly HashSet<string> Paid = new HashSet<string>();

    public static void Purchase(string ProductID, bool Consumable, GameObject Listener)
    {
        Engine.Print("Store: purchase of " + ProductID + " asked");
        if (!Paid.Contains(ProductID))
        {
            Engine.Print("Store: " + ProductID + " not paid");
            return;
        }
        // A consumable is used up by its delivery.
        if (Consumable)
            Paid.Remove(ProductID);
        Listener.SendMessage("CompletePurchase", Suffix(ProductID));
    }

    // Sends CompletePurchase for each paid product among the non-consumables given.
    public static void Restore(IEnumerable<string> NonConsumables, GameObject Listener)
    {
        Engine.Print("Store: restore asked");
        foreach (var ProductID in NonConsumables)
            if (Paid.Contains(ProductID))
                Listener.SendMessage("CompletePurchase", Suffix(ProductID));
    }

    private static string Suffix(string ProductID)
    {
        return ProductID.Substring(ProductID.LastIndexOf('.') + 1);
    }
}
