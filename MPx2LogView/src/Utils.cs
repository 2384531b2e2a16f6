/*
 * Converts values for event formatting: flag masks to names, raw 16-bit sensor readings with their
 * status codes to text, and controller timestamps in seconds since 2000 to DateTime. Text
 * conversions use a fixed en-US culture, so the decimal mark is a point.
 */
using System;
using System.Globalization;

namespace MPx2LogView
{
    static internal class Utils
    {
        public static string FlagsToString(UInt32 value)
        {
            String s;

            s = "";
            // Bits 0-6 map to names, each followed by a space: 0x41 gives "ECON COMP ", and 0
            // gives an empty string. Higher bits are ignored.
            if ((value & 0x00000001) != 0) s += "ECON ";
            if ((value & 0x00000002) != 0) s += "DIGI ";
            if ((value & 0x00000004) != 0) s += "HEAT ";
            if ((value & 0x00000008) != 0) s += "EVAH ";
            if ((value & 0x00000010) != 0) s += "EVAL ";
            if ((value & 0x00000020) != 0) s += "COND ";
            if ((value & 0x00000040) != 0) s += "COMP ";

            return s;
        }

        /// <summary>
        /// purpose: returns true if no error state (above 0x7FF0)
        /// </summary>
        public static bool SensorValueValid(Int16 val)
        {
            // Negative readings are valid; only the codes above 0x7FF0 are error states.
            if (val <= 0x7FF0)
                return true;
            return false;
        }

        public static String SensorToText(Int16 val, Int32 div)
        {
            CultureInfo ci = new CultureInfo("en-us");

            // The divisor picks the decimals: 1 gives none, 1000 gives two, and 100 follows the
            // ini temperature setting. Any other divisor gives one.
            String displayFormat = "F1";
            if (div == 1)
                displayFormat = "F0";
            if (div == 100)
            {
                if (ini.eventlogShowTempIn100)
                    displayFormat = "F2";
                else
                    displayFormat = "F1";
            }
            if (div == 1000)
                displayFormat = "F2";

            String s = String.Empty;
            // Casting to unsigned lets the status codes 0x7FF8-0x7FFF match, and 0x7FFE prints as
            // a single space. Other values are scaled: -1250 with divisor 100 prints -12.5 or
            // -12.50.
            switch ((UInt16)val)
            {
                case 0x7FFF: s = "INIT"; break;
                case 0x7FFE: s = " "; break;
                case 0x7FFD: s = "ERROR"; break;
                case 0x7FFC: s = "OPEN"; break;
                case 0x7FFB: s = "SHORT"; break;
                case 0x7FFA: s = "ABOVE"; break;
                case 0x7FF9: s = "BELOW"; break;
                case 0x7FF8: s = "NCOM"; break;
                default:
                    s = (Convert.ToDouble(val) / div).ToString(displayFormat, ci);
                    break;
            }

            return s;
        }



        public static String FP10ToText(Int16 val, Int32 decimalPlaces)
        {
            CultureInfo ci = new CultureInfo("en-us");

            // Values are always tenths. A decimalPlaces of 0 or 2 selects that many decimals, and
            // anything else gives one, so 2304 with 0 prints 230.
            String displayFormat = "F1";
            if (decimalPlaces == 0)
                displayFormat = "F0";
            if (decimalPlaces == 2)
                displayFormat = "F2";

            String s = String.Empty;
            switch ((UInt16)val)
            {
                case 0x7FFF: s = "INIT"; break;
                case 0x7FFE: s = " "; break;
                case 0x7FFD: s = "ERROR"; break;
                case 0x7FFC: s = "OPEN"; break;
                case 0x7FFB: s = "SHORT"; break;
                case 0x7FFA: s = "ABOVE"; break;
                case 0x7FF9: s = "BELOW"; break;
                case 0x7FF8: s = "NCOM"; break;
                default:
                    s = (Convert.ToDouble(val) / 10).ToString(displayFormat, ci);
                    break;
            }

            return s;
        }

        #region FW functions for date conversion
        public static bool isleap(int year)
        {
            return ((year % 4 == 0 && year % 100 != 0)
                    || year % 400 == 0);
        }
        /// <summary>
        /// February is 28 here; callers add the leap day themselves, as ToDateTime does. Month
        /// numbers outside 1-12 return 0.
        /// </summary>
        public static Byte daytab(int m)
        {
            switch (m)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    return 31;
                case 4:
                case 6:
                case 9:
                case 11:
                    return 30;
                case 2:
                    return 28;
                default:
                    return 0;
            }
        }
        public static DateTime ToDateTime(UInt32 secSince2000)
        {
            // A zero timestamp maps straight to midnight at the start of 2000.
            if (secSince2000 == 0)
                return new DateTime(2000, 1, 1);
            int year, month, day, hour, min, sec;
            UInt64 days, year4, temp, time;

            // get date without time
            days = secSince2000 / 86400;

            // calculate year
            year4 = days / 365;
            // Estimates the year and the number of leap days before it: one for each leap year
            // from 2000 up to, but not including, the estimated year.
            year = (int)year4;
            year4 = (UInt64)((year + 3) / 4);

            // count days for day in year
            time = days % 365;
            // If the day within the estimated year is smaller than the leap days before it, the
            // estimate overshot by a year, so step back and recount. For example, day 365 first
            // gives year 1, 1 leap day and remainder 0, then year 0 with remainder 365.
            if (time < year4)
            {
                time += 365;
                year--;
                year4 = (UInt64)((year + 3) / 4);
            }
            // time is now the zero-based day of the year. The loop below subtracts month lengths
            // until it fits: 365 in leap year 2000 loses the 335 days of months 1-11 and leaves
            // 30, giving day 31 of month 12.
            time -= year4;

            // get month
            for (month = 1; month <= 12; month++)
            {
                if (month == 2 && isleap(year))
                    temp = 29;
                else
                    temp = daytab(month);
                if (time >= temp)
                {
                    time -= temp;
                }
                else
                {
                    break;
                }
            }

            days = secSince2000 % 86400;
            day = (int)(time + 1);
            hour = (int)(days / 3600);
            days %= 3600;
            min = (int)(days / 60);
            sec = (int)(days % 60);

            // Years since 2000 up to 79 become 2000-2079, and 80-99 become 1980-1999. A value of
            // 100 or more first wraps back a century, so 100 becomes 2000.
            if (year > 99)
                year -= 100;	// 1 turn after 2000
            if (year < 80)
                year += 2000;
            else
                year += 1900;	// 1 turn after 1980

            return new DateTime(year, month, day, hour, min, sec);
        }
        #endregion
    }
}
