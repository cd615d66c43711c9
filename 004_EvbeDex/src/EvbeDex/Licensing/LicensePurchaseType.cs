namespace EvbeDex.Licensing
{
    public enum LicensePurchaseType
    {
        Owned,
        Trial,
        Leased,
        Lease,
        OnlineLease,
        Subscription
    }
}
