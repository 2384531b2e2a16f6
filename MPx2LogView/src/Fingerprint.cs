using System;
using System.Security.Cryptography;

namespace MPx2LogView
{
    /** Fingerprint types */
    public enum FingerprintType
    {
        None = 0,
        Notdefined = None,
        SHA1 = 1,
    }

    /** Fingerprint status */
    /// <summary>
    /// Result of checking a log's fingerprint. NOK and OK are what the header parser sets.
    /// </summary>
    public enum FingerprintStatus
    {
        Passed = 0,
        Failed,
        Mismatch,
        Exception,
        NOK,
        OK
    }

    /// <summary>
    /// These values are fixed codes, not sequential values.
    /// </summary>
    public enum HardwareIdType : int
    {
        Synergy = 48,
        CM4000 = 24
    }

    /// <summary>
    /// This is filled in by the header parser. When the type is None, data stays null.
    /// </summary>
    public class Fingerprint
    {
        public FingerprintType type;
        public FingerprintStatus status;
        public Byte[] data;
    }
}
