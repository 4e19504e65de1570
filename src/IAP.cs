using System;

public enum PurchaseType
{
    Consumable,
    NonConsumable,
}

/// <summary>
/// A store product; App.Initialize fills App.IAPProducts with these.
/// </summary>
[Serializable]
public class IAP
{
    public string Name;
    public string Description;
    public int PriceTier;
    public string iOSID;
    public PurchaseType Type;
}
