/*
 * Holds static fields shared by every caller in the process. Each caller reads and writes the same
 * fields directly.
 */
namespace MPx2LogView
{
    internal static class RunningSetPoint
    {
        public static short Rh;
        public static bool RhOn;
        public static short Co2;
        public static bool Co2On;
        public static short O2;
        public static bool O2On;
        public static short afamMode;
    }
}
