namespace EvbeDex.LicensingEx
{
    /// <summary>
    /// The answer to an activation or refresh request: its outcome and, on success, the
    /// licence data to store.
    /// </summary>
    public class ActivationResult
    {
        public enum ResultCodes
        {
            Success,
            Failed
        }

        public ResultCodes ResultCode { get; set; }

        /// <summary>
        /// What the activation server returned; null unless ResultCode is Success.
        /// </summary>
        public LicenseData LicenseData { get; set; }
    }

    /// <summary>
    /// The licence key with the activation key and its signature, as an activation returns
    /// them to be stored together.
    /// </summary>
    public class LicenseData
    {
        public string LicenseKey { get; set; }
        public string EncryptedActivationKey { get; set; }
        public string ActivationSignature { get; set; }
    }
}
