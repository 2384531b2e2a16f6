/*
 * Holds process-wide formatting patterns and show flags as public static fields that any code can
 * read or change. The flags start false; ReInit clears them and SetAllShow turns most of them on.
 */
namespace MPx2LogView
{
    static class Settings
    {
        /// <summary>
        /// Two-digit year, month and day, then 24-hour hours and minutes.
        /// </summary>
        public static string stdDateTimeFormat = "yyMMdd HH:mm";

        /// <summary>
        /// In .NET format strings "/" is replaced by the date separator of the culture used for
        /// formatting, so these patterns print that separator rather than always a slash.
        /// </summary>
        public static string logDateTimeFormat = "yyyy/MM/dd HH:mm";

        public static string logDateFormat = "yyyy/MM/dd";

        public static string logTimeFormat = "HH:mm";

        /// <summary>
        /// Same as logTimeFormat with seconds added.
        /// </summary>
        public static string logTimeFormatSec = "HH:mm:ss";

        /// <summary>
        /// Optional value columns and lines are hidden until a caller sets these flags.
        /// </summary>
        public static bool o2ValueShow = false;

        public static bool co2ValueShow = false;

        public static bool rhValueShow = false;

        public static bool lpValueShow = false;

        public static bool hpValueShow = false;

        public static bool avlValueShow = false;

        public static bool usda1ValueShow = false;

        public static bool usda2ValueShow = false;

        public static bool usda3ValueShow = false;

        public static bool usda4ValueShow = false;
        
        public static bool ecovalveShow = false;

        public static bool powerShow = false;

        public static bool debugShow = false;

        public static bool PowerLineShow = false;

        public static bool RegulationShow = false;

        /// <summary>
        /// Resets the per-value show flags to hidden.
        /// </summary>
        public static void ReInit()
        {
            o2ValueShow = false;
            co2ValueShow = false;
            rhValueShow = false;
            lpValueShow = false;
            hpValueShow = false;
            avlValueShow = false;
            usda1ValueShow = false;
            usda2ValueShow = false;
            usda3ValueShow = false;
            usda4ValueShow = false;
            ecovalveShow = false;
            powerShow = false;
            debugShow = false;
            PowerLineShow = false;
            RegulationShow = false;
        }

        /// <summary>
        /// Turns on the flags that ReInit clears, except PowerLineShow and RegulationShow, which
        /// only their ini switches turn on.
        /// </summary>
        public static void SetAllShow()
        {
            o2ValueShow = true;
            co2ValueShow = true;
            rhValueShow = true;
            lpValueShow = true;
            hpValueShow = true;
            avlValueShow = true;
            usda1ValueShow = true;
            usda2ValueShow = true;
            usda3ValueShow = true;
            usda4ValueShow = true;
            ecovalveShow = true;
            powerShow = true;
            debugShow = true;
        }
    }
}
