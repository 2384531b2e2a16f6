/*
 * Turns the numeric codes for a unit's configuration, options, modes, alarms, warnings and modules
 * into display strings. Every method is static and stands alone: it takes a code, matches it in a
 * switch or a bit loop, and returns the text. No state is shared, so calls may come in any order.
 * An unlisted code gives an empty string, except in BatchRunCtrlText, which echoes the code in
 * brackets, and CompatibilityText, which gives "Not defined". Several tables map more than one
 * code to the same text, so a string cannot always be turned back into its code.
 */
using System;

namespace MPx2LogView
{
    /// <summary>
    /// Has no fields or instance members, so each lookup depends only on its argument.
    /// </summary>
    class Text
    {
        /// <summary>
        /// Maps unit type codes 0 to 2 to a model name. The result starts as an empty string and is
        /// replaced only on a match, so 3 or higher returns "" rather than null, and callers can
        /// concatenate it without a check.
        /// </summary>
        public static String UnitTypeText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "CRR - KVQ";
                    break;
                case 1:
                    revStr = "MAGNUM PLUS";
                    break;
                case 2:
                    revStr = "DEEP FREEZE";
                    break;

                default: break;
            }

            return revStr;
        }

        /// <summary>
        /// Maps the evaporator fan code: 0 gives "2 FAN" and 1 gives "3 FAN". The text cannot be
        /// found by adding a fixed number to the code, so any new arrangement needs its own case.
        /// Other values return an empty string.
        /// </summary>
        public static String EvaporatorFanTypeText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "2 FAN";
                    break;
                case 1:
                    revStr = "3 FAN";
                    break;

                default: break;
            }

            return revStr;
        }

        /// <summary>
        /// Maps condenser fan codes 0 to 2 to horsepower texts. The steps are 1/2, 3/4 and 2 HP,
        /// which are not evenly spaced, so the code is only an index and not a scaled value.
        /// </summary>
        public static String CondenserFanTypeText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "1/2 HP";
                    break;
                case 1:
                    revStr = "3/4 HP";
                    break;
                case 2:
                    revStr = "2 HP";
                    break;

                default: break;
            }

            return revStr;
        }

        /// <summary>
        /// Code 0 is the 40' size and code 1 the 20' one, so the numeric order is the reverse of
        /// the size order. An unknown size yields an empty string.
        /// </summary>
        public static String UnitSizeText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    // The single quote is a feet sign that belongs to the returned text.
                    revStr = "40'";
                    break;
                case 1:
                    revStr = "20'";
                    break;

                default: break;
            }

            return revStr;
        }


        /// <summary>
        /// Only codes 0 and 1 have a language. Any other value returns "", so whatever shows this
        /// result cannot tell an unlisted language from a missing value.
        /// </summary>
        public static String LanguageText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "ENGLISH";
                    break;
                case 1:
                    revStr = "DANISH";
                    break;

                default: break;
            }

            return revStr;
        }

        /// <summary>
        /// This switch has no default branch, but the effect matches the others: codes above 3 keep
        /// the initial empty string. AFAM and AFAM+ sit at 1 and 2 here but at 2 and 3 in
        /// CaOptionText, so a code from one table must not be looked up in the other.
        /// </summary>
        public static String AfamModeText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "OFF";
                    break;
                case 1:
                    revStr = "AFAM";
                    break;
                case 2:
                    revStr = "AFAM+";
                    break;
                case 3:
                    revStr = "MANUAL";
                    break;
            }

            return revStr;
        }

        /// <summary>
        /// Maps the CA option code 0 to 5. Code 0 yields the real text NONE, so an empty result
        /// only ever means a code of 6 or more.
        /// </summary>
        public static String CaOptionText(uint type)
        {
            String rev = "";

            switch (type)
            {
                case 0: rev = "NONE"; break;
                case 1: rev = "AVL"; break;
                case 2: rev = "AFAM"; break;
                case 3: rev = "AFAM+"; break;
                case 4: rev = "OPTIMA"; break;
                case 5: rev = "FRESH AIR FULL RANGE"; break;
                default: break;
            }

            return rev;
        }

        /// <summary>
        /// Codes 1 and 2 both mean a mounted sensor and differ only in whether it is read as analog
        /// or over Modbus. Code 0 is NONE, and 3 and up give an empty string.
        /// </summary>
        public static String HumidityModeText(uint type)
        {
            String rev = "";

            switch (type)
            {
                case 0: rev = "NONE"; break;
                case 1: rev = "SENSOR MOUNTED (ANALOG)"; break;
                case 2: rev = "SENSOR MOUNTED (MODBUS)"; break;

                default: break;
            }

            return rev;
        }


        /// <summary>
        /// Uses a two-entry table, 0 to NONE and 1 to SENSOR MOUNTED; every other code returns an
        /// empty string. DischargePressureOptionText, AvlOptionText and UsdaOptionText repeat the
        /// same mapping for their own codes.
        /// </summary>
        public static String SuctionPressureOptionText(uint type)
        {
            String rev = "";

            switch (type)
            {
                case 0: rev = "NONE"; break;
                case 1: rev = "SENSOR MOUNTED"; break;
                default: break;
            }

            return rev;
        }

        /// <summary>
        /// Applies the same 0/1 mapping as SuctionPressureOptionText to the discharge pressure
        /// option. A value of 2 or more returns an empty string.
        /// </summary>
        public static String DischargePressureOptionText(uint type)
        {
            String rev = "";

            switch (type)
            {
                case 0: rev = "NONE"; break;
                case 1: rev = "SENSOR MOUNTED"; break;
                default: break;
            }

            return rev;
        }

        /// <summary>
        /// Applies the same NONE / SENSOR MOUNTED pair to the AVL option code. Unlisted values give
        /// an empty string.
        /// </summary>
        public static String AvlOptionText(uint type)
        {
            String rev = "";

            switch (type)
            {
                case 0: rev = "NONE"; break;
                case 1: rev = "SENSOR MOUNTED"; break;
                default: break;
            }

            return rev;
        }

        /// <summary>
        /// Reads a single USDA option code of 0 or 1. Which USDA sensors are present is decoded
        /// from a bit mask by UsdaSensorText, not by this method.
        /// </summary>
        public static String UsdaOptionText(uint type)
        {
            String rev = "";

            switch (type)
            {
                case 0: rev = "NONE"; break;
                case 1: rev = "SENSOR MOUNTED"; break;
                default: break;
            }

            return rev;
        }


        /// <summary>
        /// Maps code 0 to the normal heater and code 1 to the extended capacity heater. Anything
        /// else gives an empty string.
        /// </summary>
        public static String HeaterTypeText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "NORMAL CAPACITY";
                    break;
                case 1:
                    revStr = "EXTENDED CAPACITY";
                    break;

                default: break;
            }

            return revStr;
        }

        /// <summary>
        /// There is no default branch. Codes 0 to 6 are covered and 7 or more return "". Code 0
        /// means the standard interval and codes 1 to 6 name a fixed interval in hours, for example
        /// 4 gives "6 hours". Unlike most tables here, these texts are in lower case.
        /// </summary>
        public static String GeneralDefrostModeTypeText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "standard";
                    break;
                case 1:
                    revStr = "2 hours";
                    break;
                case 2:
                    revStr = "3 hours";
                    break;
                case 3:
                    revStr = "4 hours";
                    break;
                case 4:
                    revStr = "6 hours";
                    break;
                case 5:
                    revStr = "8 hours";
                    break;
                case 6:
                    revStr = "12 hours";
                    break;
            }

            return revStr;
        }

        /// <summary>
        /// Maps batch run control states. Codes 2 to 6 step the CT cycle through start, active,
        /// ended awaiting accept, ended accepted and stop. Codes 7 to 11 follow the same steps for
        /// MTS, so an MTS state is its CT counterpart plus 5. For example, 4 is CT ENDED AWAIT
        /// ACCEPT and 9 is MTS ENDED AWAIT ACCEPT.
        /// </summary>
        public static String BatchRunCtrlText(uint type)
        {
            String rev = "";

            switch (type)
            {
                case 0: rev = "FIRST BORN"; break;
                case 1: rev = "NO ACTION"; break;
                case 2: rev = "CT START"; break;
                case 3: rev = "CT ACTIVE"; break;
                case 4: rev = "CT ENDED AWAIT ACCEPT"; break;
                case 5: rev = "CT ENDED ACCEPTED"; break;
                case 6: rev = "CT STOP"; break;
                case 7: rev = "MTS START"; break;
                case 8: rev = "MTS ACTIVE"; break;
                case 9: rev = "MTS ENDED AWAIT ACCEPT"; break;
                case 10: rev = "MTS ENDED ACCEPTED"; break;
                case 11: rev = "MTS STOP"; break;
                default:
                    // An unknown state is shown rather than hidden: the number is wrapped in
                    // brackets, so 12 becomes "[12]". Adding a char to a string concatenates them
                    // as text, not as a numeric sum.
                    rev = '[' + type.ToString() + ']';
                    break;
            }
            return rev;
        }

        /// <summary>
        /// Decodes a bit mask, not a single code: if bit n is set, "USDA" plus n+1 is listed. For
        /// type 5 (binary 101), bits 0 and 2 are set and the result is "USDA1 USDA3". A value of 0
        /// returns an empty string.
        /// </summary>
        public static String UsdaSensorText(uint type)
        {
            String rev = "";
            // Index n holds the name for bit n, so the array order must stay matched to the bit
            // order the loop tests.
            string[] SensorArr = { "USDA1", "USDA2", "USDA3", "USDA4", "USDA5", "USDA6", "USDA7", "USDA8" };

            // Only the low eight bits are tested. Higher bits, such as 256, are ignored and add
            // nothing to the text.
            for (int idx = 0; idx < 8; idx++)
            {
                // Testing for greater than zero is enough because the masked result is either zero
                // or the value of that single bit.
                if ((type & (1 << idx)) > 0)
                {
                    // A space goes before every name except the first, so the result has no
                    // leading or trailing space.
                    if (rev.Length != 0)
                    {
                        rev += " ";
                    }
                    rev += SensorArr[idx];
                }
            }
            return rev;
        }


        /// <summary>
        /// Maps economy mode codes 0 to 8. Codes 6 to 8 are bulb mode variants ordered cycle, low,
        /// high. BulbModeText orders the same speeds high, low, cycle as 1 to 3, so no fixed offset
        /// converts one code to the other.
        /// </summary>
        public static String EconomyModeText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "NON-OPTIMIZED";
                    break;
                case 1:
                    revStr = "OPTIMIZED";
                    break;
                case 2:
                    revStr = "ECOMOMY";
                    break;
                case 3:
                    revStr = "ECOMOMY+";
                    break;
                case 4:
                    revStr = "DRY CARGO";
                    break;
                case 5:
                    revStr = "ECOMOMYy";
                    break;
                case 6:
                    revStr = "BULB MODE CYCL";
                    break;
                case 7:
                    revStr = "BULB MODE LOW SPEED";
                    break;
                case 8:
                    revStr = "BULB MODE HIGH SPEED";
                    break;

                default: break;
            }

            return revStr;
        }

        /// <summary>
        /// Maps bulb mode fan speed. Code 0 is OFF, 1 high, 2 low and 3 cycle; codes of 4 or more
        /// return an empty string.
        /// </summary>
        public static String BulbModeText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "OFF";
                    break;
                case 1:
                    revStr = "HIGH SPEED FAN";
                    break;
                case 2:
                    revStr = "LOW SPEED FAN";
                    break;
                case 3:
                    revStr = "CYCLE SPEED FAN";
                    break;

                default: break;
            }

            return revStr;
        }

        /// <summary>
        /// Only 0 and 1 are accepted. Unlike C-style truth, 2 or any other nonzero value gives an
        /// empty string, not TRUE.
        /// </summary>
        public static String BooleanText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "FALSE";
                    break;
                case 1:
                    revStr = "TRUE";
                    break;

                default: break;
            }

            return revStr;
        }

        /// <summary>
        /// Works like BooleanText: only exactly 1 is ON and only exactly 0 is OFF. A flag stored
        /// with any other value reads as an empty string.
        /// </summary>
        public static String OnOffText(uint type)
        {
            String revStr = "";

            switch (type)
            {
                case 0:
                    revStr = "OFF";
                    break;
                case 1:
                    revStr = "ON";
                    break;

                default: break;
            }

            return revStr;
        }

        /// <summary>
        /// Has no default branch, so codes of 3 or more leave the initial empty string. Code 0
        /// covers both the none and the manual case in one text.
        /// </summary>
        public static String BatchRunModeText(uint type)
        {
            String rev = "";

            switch (type)
            {
                case 0:
                    rev = "NONE / MANUAL";
                    break;
                case 1:
                    rev = "MULTIPLE SETPOINT";
                    break;
                case 2:
                    rev = "COLD TREATMENT";
                    break;
            }

            return rev;
        }


        /// <summary>
        /// Codes 0 to 2 give the regulation sensor element names, kept in the mixed case shown.
        /// There is no default branch, so 3 and up return an empty string.
        /// </summary>
        public static String RegSensorTypeText(uint type)
        {
            String rev = "";

            switch (type)
            {
                case 0:
                    rev = "pt1000";
                    break;
                case 1:
                    rev = "NTC 2k";
                    break;
                case 2:
                    rev = "NTC 10k";
                    break;
            }

            return rev;
        }

        /// <summary>
        /// Maps OptiSet produce presets. Code 0 is CUSTOM and 1 to 64 follow a mostly alphabetical
        /// produce list, for example 11 gives "BANANA - GREEN" and 64 gives "ZUCCHINI". Some names
        /// are shortened to fit, such as "PL." and "GR.".
        /// </summary>
        public static String OptiSetText(uint type)
        {
            String rev = "";

            switch (type)
            {
                // Because code 0 has real text, an empty result appears only for codes of 65 or
                // more.
                case 0: rev = "CUSTOM"; break;
                case 1: rev = "APPLES - GENERAL"; break;
                case 2: rev = "APPLE - BRAEBURN"; break;
                case 3: rev = "APPLE - FUJI"; break;
                case 4: rev = "APPLE - GALA"; break;
                case 5: rev = "APPLE - GRANNY SMITH"; break;
                case 6: rev = "ASIAN PEAR - NASHI"; break;
                case 7: rev = "ASPARAGUS"; break;
                case 8: rev = "ATEMOYA"; break;
                case 9: rev = "AVOCADO - HASS"; break;
                case 10: rev = "AVOCADO - FUERTE"; break;
                case 11: rev = "BANANA - GREEN"; break;
                case 12: rev = "BELL PEPPER"; break;
                case 13: rev = "BROCCOLI"; break;
                case 14: rev = "CABBAGE"; break;
                case 15: rev = "CANTALOUPE"; break;
                case 16: rev = "CELERY"; break;
                case 17: rev = "CHERIMOYA"; break;
                case 18: rev = "CHERRIES - SWEET"; break;
                case 19: rev = "CORN - SWEET"; break;
                case 20: rev = "CUCUMBER - FRESH"; break;
                case 21: rev = "CUCUMBER - PICKLING"; break;
                case 22: rev = "DURIAN - RIPE"; break;
                case 23: rev = "DURIAN - UNRIPE"; break;
                case 24: rev = "EGGPLANT"; break;
                case 25: rev = "FLOWER BULBS"; break;
                case 26: rev = "FLOWERING POTTED PL."; break;
                case 27: rev = "FLOWERS - CUT"; break;
                case 28: rev = "FERNS - ASPARAGUS"; break;
                case 29: rev = "FERNS - LEATHERLEAF"; break;
                case 30: rev = "GARLIC"; break;
                case 31: rev = "GRAPES - TABLE"; break;
                case 32: rev = "GRAPEFRUIT - HUMID"; break;
                case 33: rev = "GRAPEFRUIT - DRY"; break;
                case 34: rev = "HONEYDEW MELONS"; break;
                case 35: rev = "KIWI FRUIT"; break;
                case 36: rev = "LEMONS & LIMES"; break;
                case 37: rev = "LETTUCE - CRISPHEAD"; break;
                case 38: rev = "LYCHEE"; break;
                case 39: rev = "MANGOES"; break;
                case 40: rev = "NECTARINE"; break;
                case 41: rev = "OKRA"; break;
                case 42: rev = "ONIONS - GREEN"; break;
                case 43: rev = "ORANGES - AZ DRY"; break;
                case 44: rev = "ORANGES - CA NAVEL"; break;
                case 45: rev = "ORANGES - FL VALENCIA"; break;
                case 46: rev = "PAPAYA"; break;
                case 47: rev = "PEACH"; break;
                case 48: rev = "PEARS - GENERAL"; break;
                case 49: rev = "PEARS - ANJOU"; break;
                case 50: rev = "PEARS - BARTLETT"; break;
                case 51: rev = "PEARS - BOSC"; break;
                case 52: rev = "PEARS - COMICE"; break;
                case 53: rev = "PERSIMMON"; break;
                case 54: rev = "PINEAPPLE"; break;
                case 55: rev = "PLUMS"; break;
                case 56: rev = "POTATO - EARLY"; break;
                case 57: rev = "POTATO - LATE"; break;
                case 58: rev = "RAMBUTAN"; break;
                case 59: rev = "SUGAR APPLE"; break;
                case 60: rev = "SUMMER SQUASH"; break;
                case 61: rev = "SWEETSOP"; break;
                case 62: rev = "TOMATO - FIRM RIPE"; break;
                case 63: rev = "TOMATO - MATURE GR."; break;
                case 64: rev = "ZUCCHINI"; break;
            }

            return rev;
        }


        /// <summary>
        /// Maps alarm ids 0 to 157. Many come in neighbouring pairs, such as open and short circuit
        /// or too high and too low, e.g. 0 and 1 for the supply air sensor and 63 and 64 for O2.
        /// Ids of 158 or more match no case and return string.Empty.
        /// </summary>
        public static String AlarmText(uint id)
        {
            String rev = string.Empty;

            switch (id)
            {
                case 0: rev = "SUP AIR SENSOR OPEN CIRCUIT"; break;
                case 1: rev = "SUP AIR SENSOR SHORT CIRCUIT"; break;
                case 2: rev = "RET AIR SENSOR OPEN CIRCUIT"; break;
                case 3: rev = "RET AIR SENSOR SHORT CIRCUIT"; break;
                case 4: rev = "EVA AIR SENSOR OPEN CIRCUIT"; break;
                case 5: rev = "EVA AIR SENSOR SHORT CIRCUIT"; break;
                case 6: rev = "COMP CURRENT TOO HIGH"; break;
                case 7: rev = "COMP CURRENT TOO LOW"; break;
                // Ids 8 and 9 have no descriptive text; the returned string only repeats the id.
                case 8: rev = "ALARM 8"; break;
                case 9: rev = "ALARM 9"; break;
                case 10: rev = "HEATER CURRENT TOO HIGH"; break;
                case 11: rev = "HEATER CURRENT TOO LOW"; break;
                case 12: rev = "EVA HIGH CURRENT TOO HIGH"; break;
                case 13: rev = "EVA HIGH CURRENT TOO LOW"; break;
                case 14: rev = "EVA LOW CURRENT TOO HIGH"; break;
                case 15: rev = "EVA LOW CURRENT TOO LOW"; break;
                case 16: rev = "CON CURRENT TOO HIGH"; break;
                case 17: rev = "CON CURRENT TOO LOW"; break;
                case 18: rev = "POWER SUPPLY PHASE ERROR"; break;
                case 19: rev = "TEMP TOO FAR FROM SETPOINT"; break;
                case 20: rev = "DEFROST TOO LONG"; break;
                case 21: rev = "DEFROST TOO OFTEN"; break;
                case 22: rev = "CAPACITY TEST 1 ERROR"; break;
                case 23: rev = "CAPACITY TEST 2 ERROR"; break;
                case 24: rev = "CAPACITY TEST 3 ERROR"; break;
                case 25: rev = "EVAP TEMP TEST ERROR"; break;
                case 26: rev = "VAPOR. INJECTION ERROR"; break;
                case 27: rev = "HEAT CAPACITY TEST ERROR"; break;
                case 28: rev = "STEPPER SUCTION VALVE FAIL"; break;
                case 29: rev = "LIQUID INJ. VALVE FAIL"; break;
                case 30: rev = "BYPASS VALVE FAIL"; break;
                case 31: rev = "LOW PRESS CUTOUT"; break;
                case 32: rev = "CON AIR SENSOR OPEN CIRCUIT"; break;
                case 33: rev = "CON AIR SENSOR SHORT CIRCUIT"; break;
                case 34: rev = "AMB AIR SENSOR OPEN CIRCUIT"; break;
                case 35: rev = "AMB AIR SENSOR SHORT CIRCUIT"; break;
                case 36: rev = "CURRENT TOO HIGH"; break;
                case 37: rev = "CURRENT TOO LOW"; break;
                case 38: rev = "UNLOAD 1 ERROR"; break;
                case 39: rev = "UNLOAD 2 ERROR"; break;
                case 40: rev = "UNLOAD 3 ERROR"; break;
                case 41: rev = "SUP AIR TEMP TOO HIGH"; break;
                case 42: rev = "SUP AIR TEMP TOO LOW"; break;
                case 43: rev = "RET AIR TEMP TOO HIGH"; break;
                case 44: rev = "RET AIR TEMP TOO LOW"; break;
                case 45: rev = "EVA AIR TEMP TOO HIGH"; break;
                case 46: rev = "EVA AIR TEMP TOO LOW"; break;
                case 47: rev = "IDLE CURRENT ERROR"; break;
                case 48: rev = "FREQUENCY TOO HIGH"; break;
                case 49: rev = "FREQUENCY TOO LOW"; break;
                case 50: rev = "VOLTAGE TOO HIGH"; break;
                case 51: rev = "VOLTAGE TOO LOW"; break;
                case 52: rev = "PROBE ERROR"; break;
                case 53: rev = "HIGH PRESSURE SWITCH OFF"; break;
                case 54: rev = "HIGH PRESSURE SWITCH ON"; break;
                case 55: rev = "VOLTAGE TOO LOW ON ONE PHASE"; break;
                case 56: rev = "COMPRESSOR TEMP TOO HIGH"; break;
                case 57: rev = "FAE DEVICE ERROR"; break;
                case 58: rev = "PHASE SENSOR ERROR"; break;
                case 59: rev = "DELTA CUR ERROR"; break;
                case 60: rev = "HUMIDITY SENSOR ERROR"; break;
                case 61: rev = "HUMIDITY TOO HIGH"; break;
                case 62: rev = "HUMIDITY TOO LOW"; break;
                case 63: rev = "O2 TOO HIGH"; break;
                case 64: rev = "O2 TOO LOW"; break;
                case 65: rev = "CO2 TOO HIGH"; break;
                case 66: rev = "CO2 TOO LOW"; break;
                case 67: rev = "CO2 PRESSURE LOW"; break;
                case 68: rev = "GAS ANALYSER ERROR"; break;
                case 69: rev = "GAS ANALYSER CALIBRATION"; break;
                case 70: rev = "O2 SENSOR ERROR"; break;
                case 71: rev = "CO2 SENSOR ERROR"; break;
                case 72: rev = "CO2 WARNING"; break;
                case 73: rev = "CA PRESSURE TOO LOW"; break;
                case 74: rev = "CA CM1/CM2 ERROR"; break;
                case 75: rev = "CA CM3/1 ERROR"; break;
                case 76: rev = "CA CM3/2 ERROR"; break;
                case 77: rev = "CA HEAT A ERROR"; break;
                case 78: rev = "CA HEAT B ERROR"; break;
                case 79: rev = "CA SERVICE"; break;
                case 80: rev = "HUMIDITY COMP. CURR. TOO HIGH"; break;
                case 81: rev = "HUMIDITY COMP. CURR. TOO LOW"; break;
                case 82: rev = "CA CM2 CURRENT TOO HIGH"; break;
                case 83: rev = "CA CM2 CURRENT TOO LOW"; break;
                case 84: rev = "CA CM3/1 CURRENT TOO HIGH"; break;
                case 85: rev = "CA CM3/1 CURRENT TOO LOW"; break;
                case 86: rev = "CA CM3/2 CURRENT TOO HIGH"; break;
                case 87: rev = "CA CM3/2 CURRENT TOO LOW"; break;
                case 88: rev = "CA HEAT A CURRENT TOO HIGH"; break;
                case 89: rev = "CA HEAT A CURRENT TOO LOW"; break;
                case 90: rev = "CA HEAT B CURRENT TOO HIGH"; break;
                case 91: rev = "CA HEAT B CURRENT TOO LOW"; break;
                case 92: rev = "CA HEAT A SENSOR OPEN CIRCUIT"; break;
                case 93: rev = "CA HEAT A SENSOR SHORT CIRCUIT"; break;
                case 94: rev = "CA HEAT B SENSOR OPEN CIRCUIT"; break;
                case 95: rev = "CA HEAT B SENSOR SHORT CIRCUIT"; break;
                case 96: rev = "GAS ANALYSER TEMP TOO HIGH"; break;
                case 97: rev = "COMP SENSOR OPEN CIRCUIT"; break;
                case 98: rev = "COMP SENSOR SHORT CIRCUIT"; break;
                case 99: rev = "USDA 1 SENSOR OPEN CIRCUIT"; break;
                case 100: rev = "USDA 1 SENSOR SHORT CIRCUIT"; break;
                case 101: rev = "USDA 2 SENSOR OPEN CIRCUIT"; break;
                case 102: rev = "USDA 2 SENSOR SHORT CIRCUIT"; break;
                case 103: rev = "USDA 3 SENSOR OPEN CIRCUIT"; break;
                case 104: rev = "USDA 3 SENSOR SHORT CIRCUIT"; break;
                case 105: rev = "CARGO 1 SENSOR OPEN CIRCUIT"; break;
                case 106: rev = "CARGO 1 SENSOR SHORT CIRCUIT"; break;
                case 107: rev = "CARGO 2 SENSOR OPEN CIRCUIT"; break;
                case 108: rev = "CARGO 2 SENSOR SHORT CIRCUIT"; break;
                case 109: rev = "KVQ SENSOR OPEN CIRCUIT"; break;
                case 110: rev = "KVQ SENSOR SHORT CIRCUIT"; break;
                case 111: rev = "KVQ HEATER ERROR"; break;
                case 112: rev = "ZERO CURRENT TOO HIGH"; break;
                case 113: rev = "CAPACITY TEST 4 ERROR"; break;
                case 114: rev = "VAR. EVAPORATOR SPEED DEVICE ERROR"; break;
                case 115: rev = "PROBE ERROR RET vs. EVA"; break;
                case 116: rev = "PROBE ERROR RET vs. SUP"; break;
                case 117: rev = "PROBE ERROR SUP1 vs. SUP2"; break;
                case 118: rev = "TOO HIGH REFRIGERANT LEVEL"; break;
                case 119: rev = "DIGITAL VALVE ERROR"; break;
                case 120: rev = "SUCTION PRESSURE SENSOR ERROR"; break;
                case 121: rev = "DISCHARGE PRESSURE SENSOR ERROR"; break;
                case 122: rev = "O2 SENSOR CALIBRATION ERROR"; break;
                case 123: rev = "DATA LOGGER BATTERY ERROR"; break;
                case 124: rev = "COLD TREATMENT RESTART"; break;
                // Ids 125 and 126 return non-empty placeholder texts that contain their own
                // number, so they are not treated like unknown ids.
                case 125: rev = " - 125 FREE - "; break;
                case 126: rev = " - 126 FREE - "; break;
                case 127: rev = "GENERAL UNIT ERROR"; break;
                case 128: rev = "SUPPLY AIR TEMPERATURE PROBE ERROR"; break;
                case 129: rev = "RETURN AIR TEMPERATURE PROBE ERROR"; break;
                case 130: rev = "EVAPORATOR COIL TEMPERATURE PROBE ERROR"; break;
                case 131: rev = "AMB - COND TEMPERATURE PROBE ERROR"; break;
                case 132: rev = "POWER MODULE SENSOR ERROR"; break;
                case 133: rev = "POWER MODULE NETWORK ERROR"; break;
                case 134: rev = "CONTROLLER ERROR"; break;
                case 135: rev = "POWER MODULE ERROR"; break;
                case 136: rev = "TRANSDUCER CIRCUIT ERROR"; break;
                case 137: rev = "SENSOR SYSTEM OVERLOAD"; break;
                case 138: rev = "AVL SENSOR ERROR"; break;
                case 139: rev = "INTERNAL FILE HANDLING ERROR"; break;
                case 140: rev = "EVAPORATOR SECTION TOO HOT"; break;
                case 141: rev = "POWER MODULE HEAT EXCHANGER TOO HOT"; break;
                case 142: rev = "CA UPSTREAM TEMP ERROR"; break;
                case 143: rev = "CA UPSTREAM TEMP OOR"; break;
                case 144: rev = "CA DOWNSTREAM TEMP ERROR"; break;
                case 145: rev = "CA DOWNSTREAM TEMP OOR"; break;
                case 146: rev = "CA PRESSURE ERROR"; break;
                case 147: rev = "CA PRESSURE OOR"; break;
                case 148: rev = "CA UNIT LPCO"; break;
                case 149: rev = "CA UNIT HPCO"; break;
                case 150: rev = "CA COMPR CURR OOR"; break;
                case 151: rev = "CA HEATER CURR OOR"; break;
                case 152: rev = "CA RUNHOURS EXCEEDS MAX"; break;
                // Ids 151, 153 and 154 all return the same text, so these alarms cannot be told
                // apart from their text alone.
                case 153: rev = "CA HEATER CURR OOR"; break;
                case 154: rev = "CA HEATER CURR OOR"; break;
                case 155: rev = "CA UNIT GENERAL ERROR"; break;
                case 156: rev = "CA MODULE COMMUNICATION ERROR"; break;
                case 157: rev = "DATA LOGGER BATTERY FAILURE"; break;
            }

            return rev;
        }

        /// <summary>
        /// Maps warning ids 0 to 46; ids outside that range give string.Empty. Ids 10 and 12 share
        /// one text, as do 11 and 32. Ids 42 and 43 read the same as alarms 148 and 149, so the
        /// text alone does not show whether it came from an alarm or a warning.
        /// </summary>
        public static String WarningText(uint id)
        {
            String rev = string.Empty;

            switch (id)
            {
                case 0: rev = "HEATER PHASE MISSING - CHECK 20A FUSES"; break;
                case 1: rev = "HIGH PRESS CUT OUT - CHECK WATER COOLING"; break;
                case 2: rev = "PROBE TEST"; break;
                case 3: rev = "SUPPLY 1 DISABLED - REPLACE WHEN CONVENIENT"; break;
                case 4: rev = "SUPPLY 2 DISABLED - REPLACE WHEN CONVENIENT"; break;
                case 5: rev = "KVQ VALVE FOUND - PLEASE CHANGE TYPE"; break;
                case 6: rev = "HIGH PRESS CUT OUT - CHECK CONDENSER PROBE"; break;
                case 7: rev = "RUNNING WITH HIGH SUPPLY DIFFERENCE"; break;
                case 8: rev = "HIGH PRESS CUT OUT"; break;
                case 9: rev = "CONDENSER PROBE FOUND - PLEASE CHANGE TYPE"; break;
                case 10: rev = "HIGH COMPRESSOR TEMPERATURE"; break;
                case 11: rev = "LOW PRESS CUT OUT"; break;
                case 12: rev = "HIGH COMPRESSOR TEMPERATURE"; break;
                case 13: rev = "EVAPORATOR HIGH TEMP - CHECK HT SWITCH"; break;
                case 14: rev = "R134a COMPRESSOR FAULT - CHECK FEEDBACK"; break;
                case 15: rev = "VFD FAULT - CHECK INPUT POWER"; break;
                case 16: rev = "VFD FAULT - CHECK EVAP FAN"; break;
                case 17: rev = "VFD FAULT - REPLACE VFD UNIT"; break;
                case 18: rev = "VFD FAULT - CHECK CONNECTIONS"; break;
                case 19: rev = "CHART RECORDER - CHECK RECORDER SETUP"; break;
                case 20: rev = "LOW VOLTAGE ON LINE - UNIT STOPPED"; break;
                case 21: rev = "CURRENT TOO HIGH - CHECK COMPRESSOR AND FANS"; break;
                case 22: rev = "CURRENT TOO LOW - CHECK COMPR AND FANS"; break;
                case 23: rev = "SUPPLY TEMPERATURE TOO HIGH - CHECK SENSORS"; break;
                case 24: rev = "SUPPLY TEMPERATURE TOO LOW - CHECK EVAPORATOR COIL"; break;
                case 25: rev = "EVAPORATOR TEMPERATURE TOO HIGH - CHECK EVAPORATOR SENSOR"; break;
                case 26: rev = "EVAPORATOR TEMP TOO LOW - CHECK EVAPORATOR SENSOR"; break;
                case 27: rev = "SYSTEM LOW PRESSURE - CHECK REFR CHARGE"; break;
                case 28: rev = "FROZEN SET POINT - CHECK AIR EXCHANGE"; break;
                case 29: rev = "CO2 SURVEILLANCE - CHECK CO2 LEVEL"; break;
                case 30: rev = "HIGH PRESSURE CUT OUT"; break;
                case 31: rev = "HPCO TIMER HOLD"; break;
                case 32: rev = "LOW PRESS CUT OUT"; break;
                case 33: rev = "LPCO TIMER HOLD"; break;
                case 34: rev = "COMPRESSOR TOO HIGH TEMPERATURE TIMER"; break;
                case 35: rev = "COMPRESSOR HIGH TEMPERATURE"; break;
                case 36: rev = "AVL OPEN - CHECK FAE AND CA SETTINGS"; break;
                case 37: rev = "CO2 READING STUCKED FOR >24HOURS"; break;
                case 38: rev = "HIGH VOLTAGE ON LINE"; break;
                case 39: rev = "BATTERY CHARGER/HEATER - CHECK BATTERY"; break;
                case 40: rev = "12V SENSOR POWER SUPPLY PROBLEM"; break;
                // The dash in this text is an en dash, not the ASCII hyphen used in the other
                // texts, so a search for " - " will not match it.
                case 41: rev = "POWER MODULE HEAT EXCHANGER HIGH TEMPERATURE – PLEASE WAIT"; break;
                case 42: rev = "CA UNIT LPCO"; break;
                case 43: rev = "CA UNIT HPCO"; break;
                case 44: rev = "CA UNIT OBS"; break;
                case 45: rev = "RTC BATTERY - CHECK COIN BATTERY"; break;
                case 46: rev = "BATTREY NEEDS CHARGING"; break;
            }

            return rev;
        }

        /// <summary>
        /// Takes a 16-bit code, unlike the uint lookups above. The result starts as "Not defined",
        /// so unlisted codes such as 16, 21 to 23 and anything above 27 return that text. Like
        /// BatchRunCtrlText, it never returns an empty string.
        /// </summary>
        public static String CompatibilityText(UInt16 type)
        {
            String rev = "Not defined";

            switch (type)
            {
                // Code 0 is a real entry that differs from the fallback: "Not defined/mounted"
                // here versus "Not defined" for an unlisted code.
                case 0: rev = "Not defined/mounted"; break;
                case 1: rev = "CM-4000"; break;
                case 2: rev = "4-pole"; break;
                case 3: rev = "AFAM"; break;
                case 4: rev = "General I/O"; break;
                case 5: rev = "PM-4000"; break;
                // Codes 6, 7, 13 and 17 to 20 all read RMM+, while 8 and 12 both give "MP-3000
                // RMM+". Likewise 24 and 27 both give "VA Module", so the text does not point back
                // to a single code.
                case 6: rev = "RMM+"; break;
                case 7: rev = "RMM+"; break;
                case 8: rev = "MP-3000 RMM+"; break;
                case 9: rev = "CM-4000 test module"; break;
                case 10: rev = "CM-4000 Y-Box"; break;
                case 11: rev = "RMM-W Communication Module"; break;
                case 12: rev = "MP-3000 RMM+"; break;
                case 13: rev = "RMM+"; break;
                case 14: rev = "Digital"; break;
                case 15: rev = "CA Module"; break;
                case 17: rev = "RMM+"; break;
                case 18: rev = "RMM+"; break;
                case 19: rev = "RMM+"; break;
                case 20: rev = "RMM+"; break;
                case 24: rev = "VA Module"; break;
                case 25: rev = "Display"; break;
                case 26: rev = "RMM-W"; break;
                case 27: rev = "VA Module"; break;
                default: break;
            }
            return rev;
        }
    }
}
