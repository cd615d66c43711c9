namespace EvbeDex.LicensingEx
{
    /// <summary>
    /// The edition a licence unlocks; Free is what runs without an activated licence.
    /// </summary>
    public enum EditionType
    {
        Free,
        Professional,
        Enterprise
    }
}
