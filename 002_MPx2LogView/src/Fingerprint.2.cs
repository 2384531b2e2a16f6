namespace MPx2LogView
{
    /// <summary>
    /// Result of checking a log's fingerprint, in this order: NOK is 0 and OK is 1.
    /// </summary>
    public enum FingerprintStatus
    {
        NOK,
        OK
    }

    public enum FingerprintType
    {
        Notdefined,
        SHA1
    }

    /// <summary>
    /// These values are fixed codes, not sequential values.
    /// </summary>
    public enum HardwareIdType : int
    {
        Synergy = 48,
        CM4000 = 24
    }
}
