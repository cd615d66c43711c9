namespace EvbeDex.Licensing
{
    public enum LicensePurchaseType
    {
        Owned,
        Trial,
        Leased,
        Lease = Leased,
        OnlineLease,
        Subscription
    }
}
