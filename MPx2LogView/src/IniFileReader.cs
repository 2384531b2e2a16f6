/*
 * Holds the program's display flags as static fields with defaults, and a reader that overwrites
 * them from an INI file. Constructing IniFileReader makes one pass of GetPrivateProfileString
 * lookups through a shared buffer. Each result is written straight into the matching ini field, so
 * the new flags apply everywhere as soon as the constructor returns. Most flags turn on only for
 * the value "1", while three event-list flags turn off only for "0". An exception inside the pass
 * is swallowed, and flags not yet reached keep their previous values.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace MPx2LogView
{
    /// <summary>
    /// Display options shared across the program; the values here are defaults that IniFileReader
    /// overwrites when it runs.
    /// </summary>
    internal static class ini
    {
        // Defaults
        public static bool eventlogShowEventNumber = true;
        /// <summary>
        /// Like eventlogShowEventNumber, these two default to true and are read with the not-"0"
        /// test, so they stay on when the file or the key is absent.
        /// </summary>
        public static bool eventlogShowEventExtendedInfo = true;
        public static bool eventlogShowEventSpecialInfo = true;
        /// <summary>
        /// Read from the Common section rather than MPX2LV, as are showFingerPrint and
        /// eventlogShowRealExtraInfo.
        /// </summary>
        public static bool eventlogShowAllInfo = false;
        public static bool showSpotTemp = false;
        public static bool showDida = false;
        /// <summary>
        /// Set from the General Setup key "Cargo temp 2 decimals". It is a separate flag from
        /// eventlogShowTempIn100, which comes from the MPX2LV key dbgShowTempIn100, so the two can
        /// differ.
        /// </summary>
        public static bool showTempIn100 = false;
        public static bool eventlogShowTempLines = false;
        public static bool eventlogShowWarnings = false;
        public static bool eventlogShowBatteryState = false;
        public static bool eventlogShowSeconds = false;
        public static bool eventlogShowTempIn100 = false;
        public static bool eventlogShowDefrostInterval = false;
        public static bool eventlogShowRmmState = false;
        public static bool eventLogShowAllTempLogColumn = false;
        public static bool eventLogShowDebug = false;
        public static bool eventLogReverse = false;
        /// <summary>
        /// The three minute filters are independent flags, each set from its own key; nothing here
        /// stops more than one from being on at once.
        /// </summary>
        public static bool eventLogShowOnlyMinutesDivBy15 = false;
        public static bool eventLogShowOnlyMinutesDivBy30 = false;
        public static bool eventLogShowOnlyMinutesDivBy60 = false;
        public static bool eventLogShowPower = false;
        public static bool eventLogShowExternalPMPower = false;
        public static bool dbgShowPowerLineValues = false;
        public static bool dbgShowRegulationValues = false;
        public static bool showFingerPrint = false;
        public static bool eventlogShowRealExtraInfo = false;
    }

    /// <summary>
    /// Loads the display options from an INI file through the Windows profile API.
    /// </summary>
    class IniFileReader
    {
        [DllImport("kernel32", SetLastError = true)]
        private static extern int WritePrivateProfileString(string section, string key, string value, string fileName);

        [DllImport("kernel32", SetLastError = true)]
        private static extern int WritePrivateProfileString(string section, string key, int value, string fileName);

        [DllImport("kernel32", SetLastError = true)]
        private static extern int WritePrivateProfileString(string section, int key, string value, string fileName);

        /// <summary>
        /// This StringBuilder overload is the one the constructor uses. The size passed with it
        /// must not exceed the builder's capacity, which is why both are 255.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder result, int size, string fileName);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, int key, string defaultValue, [MarshalAs(UnmanagedType.LPArray)] byte[] result, int size, string fileName);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(int section, string key, string defaultValue, [MarshalAs(UnmanagedType.LPArray)] byte[] result, int size, string fileName);

        /// <summary>
        /// The path handed to every lookup; it is set once and never changed.
        /// </summary>
        private readonly string m_fileName;
        
        /// <summary>
        /// Every option is read again on construction, so creating a second reader resets all the
        /// flags it covers from the file.
        /// </summary>
        public IniFileReader(string fileName)
        {
            // Assigned before the try, so the path is kept even if every lookup fails.
            m_fileName = fileName;

            // If a lookup throws, for example because the kernel32 entry point cannot be loaded,
            // the catch below ends the pass. Flags already assigned keep their new values, and the
            // rest keep whatever they held before.
            try
            {
                // Values longer than 254 characters are truncated by the API; the flags only need
                // a single character.
                StringBuilder buffer = new StringBuilder(255);

                // Missing keys fall back to "False", which is not "1", so these options default to
                // off.
                GetPrivateProfileString("MPX2LV", "dbgShowSpotTemp", Boolean.FalseString, buffer, 255, m_fileName);
                // Only the exact text "1" switches an option on; "true" or "yes" leave it off.
                ini.showSpotTemp = buffer.ToString() == "1";

                // The buffer is reused for every lookup. Each call rewrites its contents, so each
                // test below sees only the value just read.
                GetPrivateProfileString("MPX2LV", "dbgShowDida", Boolean.FalseString, buffer, 255, m_fileName);
                ini.showDida = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowTempInEventList", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowTempLines = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowWarningsInEventList", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowWarnings = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowBatteryStateInEventList", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowBatteryState = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowSeconds", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowSeconds = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowTempIn100", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowTempIn100 = buffer.ToString() == "1";

                // Section and key names may contain spaces. A [General Setup] section holding the
                // line Cargo temp 2 decimals=1 turns showTempIn100 on.
                GetPrivateProfileString("General Setup", "Cargo temp 2 decimals", Boolean.FalseString, buffer, 255, m_fileName);
                ini.showTempIn100 = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowDefrostInterval", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowDefrostInterval = buffer.ToString() == "1";

                GetPrivateProfileString("Eventlog Display", "Show Event Number", Boolean.FalseString, buffer, 255, m_fileName);
                // These use the opposite test: anything but "0", including a missing key,
                // turns the option on.
                ini.eventlogShowEventNumber = buffer.ToString() != "0";

                GetPrivateProfileString("Eventlog Display", "Show Event Extended Info", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowEventExtendedInfo = buffer.ToString() != "0";

                GetPrivateProfileString("Eventlog Display", "Show Event Special Info", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowEventSpecialInfo = buffer.ToString() != "0";


                // The "1" test applies again from here on, so a missing key leaves
                // eventlogShowRmmState off.
                GetPrivateProfileString("MPX2LV", "dbgShowRmmStateInEventList", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowRmmState = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowAllTempLogColumn", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventLogShowAllTempLogColumn = buffer.ToString() == "1";

                // Some options come from sections other than MPX2LV, so the same file must hold
                // all three sections.
                GetPrivateProfileString("Common", "dbgShowFingerPrint", Boolean.FalseString, buffer, 255, m_fileName);
                ini.showFingerPrint = buffer.ToString() == "1";

                GetPrivateProfileString("Common", "dbgShowRealExtraInfo", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowRealExtraInfo = buffer.ToString() == "1";

                GetPrivateProfileString("Common", "dbgShowAllInfo", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventlogShowAllInfo = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowDebug", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventLogShowDebug = buffer.ToString() == "1";

                // Only the choice is stored here; nothing in this class reorders any events.
                GetPrivateProfileString("MPX2LV", "dbgShowReverse", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventLogReverse = buffer.ToString() == "1";

                // The key names contain "Temp" while the field names do not, so searching the file
                // by field name will not find these keys.
                GetPrivateProfileString("MPX2LV", "dbgShowTempOnlyMinutesDivBy15", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventLogShowOnlyMinutesDivBy15 = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowTempOnlyMinutesDivBy30", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventLogShowOnlyMinutesDivBy30 = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowTempOnlyMinutesDivBy60", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventLogShowOnlyMinutesDivBy60 = buffer.ToString() == "1";
                
                // The remaining keys are all in MPX2LV and all use the "1" test.
                GetPrivateProfileString("MPX2LV", "dbgShowPower", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventLogShowPower = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowExternalPMPower", Boolean.FalseString, buffer, 255, m_fileName);
                ini.eventLogShowExternalPMPower = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowPowerLineValues", Boolean.FalseString, buffer, 255, m_fileName);
                ini.dbgShowPowerLineValues = buffer.ToString() == "1";

                GetPrivateProfileString("MPX2LV", "dbgShowRegulationValues", Boolean.FalseString, buffer, 255, m_fileName);
                // This is the last assignment; once it runs, every flag in ini has been read from
                // the file.
                ini.dbgShowRegulationValues = buffer.ToString() == "1";
            }
            catch
            { 
                // Do nothing...
            }

        }
    }
}
