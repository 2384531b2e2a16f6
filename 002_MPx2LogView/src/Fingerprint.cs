using System;
using System.Security.Cryptography;

namespace MPx2LogView
{
    /** Fingerprint types */
    public enum FingerprintType
    {
        None = 0,
        SHA1 = 1,
    }

    /** Fingerprint status */
    public enum FingerprintStatus
    {
        Passed = 0,
        Failed,
        Mismatch,
        Exception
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
