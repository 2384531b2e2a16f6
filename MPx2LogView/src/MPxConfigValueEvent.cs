/*
 * Turns one binary configuration-change record into a readable line saying which setting changed,
 * from what, to what, and in which unit. The constructor reads every field at fixed big-endian
 * offsets and, for six identifiers, also writes the new value into the shared RunningSetPoint
 * state, so records must be processed in log order. GetLogText later formats both values according
 * to m_exp, lets the AVL and period rules replace that text, and joins the name from
 * ConfigItemToTxt with either a duration suffix or UnitText's label. GetEventDataLines hands that
 * line over as a one-element array, and any decode failure is swallowed, leaving partly filled
 * fields.
 */
using System;
using System.Globalization;


namespace MPx2LogView
{
    /// <summary>
    /// Decodes one configuration-value change record. Multi-byte fields are read big-endian from
    /// fixed offsets, starting at byte 8; bytes 0 to 7 are handed to the base class.
    /// </summary>
    sealed class MPxConfigValueEvent : MPxEvent
    {
        /// <summary>
        /// Read from bytes 8 and 9. It drives four decisions: the display name, which option lookup
        /// applies when m_exp is 7, whether the AVL or period rules replace the text, and which
        /// RunningSetPoint field the constructor updates.
        /// </summary>
        readonly MPxConfigValueSource m_identifier;
        /// <summary>
        /// Unsigned 16-bit from bytes 10 and 11, so a value such as 0x0102 is 258 and matches no
        /// case; only 1 to 7 are recognised by GetLogText.
        /// </summary>
        readonly UInt16 m_exp;
        /// <summary>
        /// Raw integer whose meaning depends on m_exp and m_identifier; the same raw 250 can print
        /// as "250", "25.0", "2.50", "000000FAh" or "11111010".
        /// </summary>
        readonly int m_newValue;
        /// <summary>
        /// Uses the same encoding as m_newValue and goes through the same formatting branch, so
        /// both sides of a change are printed in the same style unless the AVL or period rules
        /// treat them differently.
        /// </summary>
        readonly int m_oldValue;
        /// <summary>
        /// Taken from the single byte 20; a byte with no matching MPxUnit member falls into
        /// UnitText's default and adds no label.
        /// </summary>
        readonly MPxUnit m_unit;

        /// <summary>
        /// All parsing happens here, once; GetLogText only reads the stored fields. The base
        /// constructor receives the same buffer and the label "Config value" before any of this
        /// runs.
        /// </summary>
        public MPxConfigValueEvent(byte[] data, int numBytes) :
            base(data, "Config value")
        {
            // Because the setpoint switch comes after the read of byte 20, a record too short to
            // reach that byte throws before it, so a truncated record never changes
            // RunningSetPoint.
            try
            {
                // Identifier is a 16-bit big-endian code; values with no enum member still cast
                // and fall to the "Configuration id" default text.
                m_identifier = (MPxConfigValueSource)((data[8] << 8) + data[9]);
                // m_exp is a display-format selector rather than a power of ten: 1 to 4 pick
                // decimals, 5 hex, 6 binary, 7 an option name. Any other value leaves both texts
                // as "?".
                m_exp = (UInt16)((data[10] << 8) + data[11]);
                // Signed 32-bit big-endian; data[12] supplies the sign, so bytes FF FF FF FF
                // decode to -1, which the period formatting treats as "Init".
                m_newValue = (data[12] << 24) + (data[13] << 16) + (data[14] << 8) + data[15];
                // Bytes 16 to 19 hold the old value in the same layout; for example 00 00 01 2C
                // gives 300.
                m_oldValue = (data[16] << 24) + (data[17] << 16) + (data[18] << 8) + data[19];
                // The whole decode sits in one try block. A record too short for these offsets
                // throws, and the fields read before that point keep their values while the rest
                // stay at default (zero).
                m_unit = (MPxUnit)data[20];

                // update latched setpoints
                switch (m_identifier)
                {
                    // These cases write into shared running-setpoint state, so events must be
                    // constructed in log order for later events to see the setpoints that were in
                    // force. Constructing an event has this side effect even if it is never
                    // displayed.
                    case MPxConfigValueSource.O2_ON:
                        // Any nonzero value counts as on.
                        RunningSetPoint.O2On = m_newValue != 0;
                        break;

                    case MPxConfigValueSource.HUMIDITY_CONTROL:
                        // Same rule as O2On: a raw value of 2 still sets RhOn to true.
                        RunningSetPoint.RhOn = m_newValue != 0;
                        break;
                    case MPxConfigValueSource.CO2_MAX:
                        // Scaled by 10 for storage; a new value of 21 is stored as 210. The cast
                        // to Int16 wraps for values above 3276.
                        RunningSetPoint.Co2 = (Int16)(m_newValue * 10);
                        break;
                    case MPxConfigValueSource.O2_MIN:
                        // O2 uses the same times-ten scaling as CO2, so a new value of 5 is stored
                        // as 50.
                        RunningSetPoint.O2 = (Int16)(m_newValue * 10);
                        break;
                    case MPxConfigValueSource.HUMIDITY_SET_POINT:
                        // Scaled by 100 here, unlike CO2 and O2; a value of 75 is stored as 7500.
                        // The cast wraps for values above 327.
                        RunningSetPoint.Rh = (Int16)(m_newValue * 100);
                        break;
                    case MPxConfigValueSource.AFAM_MODE:
                        // Stored unscaled; the cast keeps only the low 16 bits, so a raw 65537
                        // would be stored as 1.
                        RunningSetPoint.afamMode = (Int16)m_newValue;
                        // Identifiers not covered by any case leave RunningSetPoint untouched,
                        // since the switch has no default branch.
                        break;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Builds the single display line. The period identifiers get duration formatting and a
        /// fixed "[dy.h:m:s]" suffix; every other identifier gets the unit text from UnitText.
        /// </summary>
        public string GetLogText()
        {
            // Filled by exactly one of the three string.Format calls at the end of the method.
            string res = "";
            // Invariant en-US formatting keeps '.' as the decimal separator whatever the user's
            // locale.
            CultureInfo usCulture = new CultureInfo("en-us");

            // Starting values for the m_exp switch; the "?" texts are what the final line shows
            // unless a case below or the later AVL or period rules replace them.
            string unitFormat = "G";
            int divider = 1;
            string oldTxt = "?";
            string newTxt = "?";

            // For cases 1 to 4 the raw value is divided by a power of ten and printed with
            // matching decimals; exp 3 turns raw 1234 into "12.34".
            switch (m_exp)
            {
                // Whole-number mode: divider 1 and F0 print the raw integer unchanged and without
                // group separators, so 12000 shows as "12000".
                case 1:
                    unitFormat = "F0";
                    divider = 1;
                    // Converting to double before dividing avoids integer division, which would
                    // drop the fraction in the scaled cases.
                    oldTxt = (Convert.ToDouble(m_oldValue) / divider).ToString(unitFormat, usCulture);
                    newTxt = (Convert.ToDouble(m_newValue) / divider).ToString(unitFormat, usCulture);
                    break;
                case 2:
                    unitFormat = "F1";
                    // Example: a raw value of -55 shows as "-5.5".
                    divider = 10;
                    oldTxt = (Convert.ToDouble(m_oldValue) / divider).ToString(unitFormat, usCulture);
                    newTxt = (Convert.ToDouble(m_newValue) / divider).ToString(unitFormat, usCulture);
                    break;
                // Two decimals after dividing by 100; raw -250 prints "-2.50".
                case 3:
                    unitFormat = "F2";
                    divider = 100;
                    oldTxt = (Convert.ToDouble(m_oldValue) / divider).ToString(unitFormat, usCulture);
                    newTxt = (Convert.ToDouble(m_newValue) / divider).ToString(unitFormat, usCulture);
                    break;
                // Three decimals after dividing by 1000; raw 1500 prints "1.500".
                case 4:
                    unitFormat = "F3";
                    divider = 1000;
                    oldTxt = (Convert.ToDouble(m_oldValue) / divider).ToString(unitFormat, usCulture);
                    newTxt = (Convert.ToDouble(m_newValue) / divider).ToString(unitFormat, usCulture);
                    break;
                case 5:
                    // X8 of a negative int prints its two's complement, so -1 becomes "FFFFFFFFh".
                    oldTxt = m_oldValue.ToString("X8", usCulture) + "h";
                    newTxt = m_newValue.ToString("X8", usCulture) + "h";
                    break;
                case 6:
                    // Base-2 output has no leading zeros, and a negative value prints all 32 bits.
                    oldTxt = Convert.ToString(m_oldValue, 2);
                    newTxt = Convert.ToString(m_newValue, 2);
                    break;
                case 7:
                    // Option-name mode. An identifier not listed here keeps "?" for both values.
                    switch (m_identifier)
                    {
                        case MPxConfigValueSource.SW_UNIT_TYPE:
                            // The cast to UInt32 turns negative codes into large values, which are
                            // passed to the lookup as they are.
                            oldTxt = Text.UnitTypeText((UInt32)m_oldValue);
                            newTxt = Text.UnitTypeText((UInt32)m_newValue);
                            break;

                        // Every option case formats old and new with the same lookup, so a new
                        // option identifier needs one case here and a name in ConfigItemToTxt.
                        case MPxConfigValueSource.CONDENSER_FAN:
                            oldTxt = Text.CondenserFanTypeText((UInt32)m_oldValue);
                            newTxt = Text.CondenserFanTypeText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.EVAPORATOR_FAN:
                            oldTxt = Text.EvaporatorFanTypeText((UInt32)m_oldValue);
                            newTxt = Text.EvaporatorFanTypeText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.UNIT_TYPE_20_40_FT:
                            oldTxt = Text.UnitSizeText((UInt32)m_oldValue);
                            newTxt = Text.UnitSizeText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.LANGUAGE:
                            oldTxt = Text.LanguageText((UInt32)m_oldValue);
                            newTxt = Text.LanguageText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.CA_OPTION:
                            oldTxt = Text.CaOptionText((UInt32)m_oldValue);
                            newTxt = Text.CaOptionText((UInt32)m_newValue);
                            break;

                        // These eight identifiers share the OnOffText lookup; O2_ON and
                        // HUMIDITY_CONTROL also set RunningSetPoint in the constructor, where any
                        // nonzero value counts as on.
                        case MPxConfigValueSource.O2_ON:
                        case MPxConfigValueSource.HUMIDITY_CONTROL:
                        case MPxConfigValueSource.USDA_TRIP:
                        case MPxConfigValueSource.AUTO_CONFIG:
                        case MPxConfigValueSource.SW_WCC_SWITCH:
                        case MPxConfigValueSource.SMART_PTI:
                        case MPxConfigValueSource.PULLDOWN_BASED_ON_TIME:
                        case MPxConfigValueSource.GRAFIG_MENU:
                            oldTxt = Text.OnOffText((UInt32)m_oldValue);
                            newTxt = Text.OnOffText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.HUMIDITY_OPTION:
                            oldTxt = Text.HumidityModeText((UInt32)m_oldValue);
                            newTxt = Text.HumidityModeText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.ECONOMY_MODE:
                            oldTxt = Text.EconomyModeText((UInt32)m_oldValue);
                            newTxt = Text.EconomyModeText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.BULB_MODE:
                            oldTxt = Text.BulbModeText((UInt32)m_oldValue);
                            newTxt = Text.BulbModeText((UInt32)m_newValue);
                            break;

                        // AFAM_MODE is also in the constructor's setpoint switch, so its option
                        // text and RunningSetPoint.afamMode come from the same raw value.
                        case MPxConfigValueSource.AFAM_MODE:
                            oldTxt = Text.AfamModeText((UInt32)m_oldValue);
                            newTxt = Text.AfamModeText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.OPTI_SET:
                            oldTxt = Text.OptiSetText((UInt32)m_oldValue);
                            newTxt = Text.OptiSetText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.AVL_OPTION:
                            oldTxt = Text.AvlOptionText((UInt32)m_oldValue);
                            newTxt = Text.AvlOptionText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.SUCTION_PRESSURE_OPTION:
                            oldTxt = Text.SuctionPressureOptionText((UInt32)m_oldValue);
                            newTxt = Text.SuctionPressureOptionText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.DISCHARGE_PRESSURE_OPTION:
                            oldTxt = Text.DischargePressureOptionText((UInt32)m_oldValue);
                            newTxt = Text.DischargePressureOptionText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.USDA_OPTION:
                            oldTxt = Text.UsdaOptionText((UInt32)m_oldValue);
                            newTxt = Text.UsdaOptionText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.BATCH_RUN_CTRL:
                            oldTxt = Text.BatchRunCtrlText((UInt32)m_oldValue);
                            newTxt = Text.BatchRunCtrlText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.HEATER_TYPE:
                            oldTxt = Text.HeaterTypeText((UInt32)m_oldValue);
                            newTxt = Text.HeaterTypeText((UInt32)m_newValue);
                            break;
                        case MPxConfigValueSource.GENERAL_DEFROST_MODE:
                            oldTxt = Text.GeneralDefrostModeTypeText((UInt32)m_oldValue);
                            newTxt = Text.GeneralDefrostModeTypeText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.BATCH_RUN_MODE:
                            oldTxt = Text.BatchRunModeText((UInt32)m_oldValue);
                            newTxt = Text.BatchRunModeText((UInt32)m_newValue);
                            break;

                        case MPxConfigValueSource.REG_SENSOR_TYPE:
                            oldTxt = Text.RegSensorTypeText((UInt32)m_oldValue);
                            newTxt = Text.RegSensorTypeText((UInt32)m_newValue);
                            break;
                    }
                    break;
                default:
                    break;
            }

            // Applies only in exp 1 mode and replaces that text. Values above 20000 are shown as
            // "greater than" the remainder; 20150 shows as ">150". A value of exactly 20000 is
            // left unchanged.
            if ((m_identifier == MPxConfigValueSource.AVL_OPEN_VALUE) && (m_exp == 1))
            {
                // Old and new are tested separately, so a change from 150 to 20150 reads "150 to
                // >150".
                if (m_oldValue > 20000)
                {
                    // Subtracting first keeps the marker short: 25000 prints ">5000".
                    oldTxt = ">" + Convert.ToDouble(m_oldValue - 20000).ToString("F0", usCulture);
                }
                if (m_newValue > 20000)
                {
                    newTxt = ">" + Convert.ToDouble(m_newValue - 20000).ToString("F0", usCulture);
                }
            }

            // The period identifiers override any exp formatting. Their values are seconds: 0
            // means infinite and a negative value means not yet set.
            if ((m_identifier == MPxConfigValueSource.MTS_01_PERIOD) || (m_identifier == MPxConfigValueSource.MTS_02_PERIOD) ||
                (m_identifier == MPxConfigValueSource.MTS_03_PERIOD) || (m_identifier == MPxConfigValueSource.MTS_04_PERIOD) ||
                (m_identifier == MPxConfigValueSource.MTS_05_PERIOD) || (m_identifier == MPxConfigValueSource.MTS_06_PERIOD) ||
                (m_identifier == MPxConfigValueSource.MTS_07_PERIOD) || (m_identifier == MPxConfigValueSource.MTS_08_PERIOD) ||
                (m_identifier == MPxConfigValueSource.MTS_09_PERIOD) || (m_identifier == MPxConfigValueSource.MTS_10_PERIOD) ||
                (m_identifier == MPxConfigValueSource.CT_PERIOD) || (m_identifier == MPxConfigValueSource.CT_HEATUP_0C1_TIME_SEC))
            {
                if (m_oldValue > 0)
                {
                    // TimeSpan.ToString gives "[d.]hh:mm:ss"; 90061 s shows as "1.01:01:01".
                    oldTxt = TimeSpan.FromSeconds(m_oldValue).ToString();
                }
                else
                {
                    // Zero and negative values skip TimeSpan altogether and print a word instead.
                    if (m_oldValue == 0)
                    {
                        // Zero means no time limit, so the text is "Infinite"; if the other side
                        // is also below 1, no duration suffix follows.
                        oldTxt = "Infinite";
                    }
                    else
                    {
                        // Any negative raw value, not only -1, prints "Init".
                        oldTxt = "Init";
                    }
                }

                // The new value follows the same three-way rule on its own. Example: old 0 and new
                // 3600 give "... changed from Infinite to 01:00:00 [dy.h:m:s]", while old -1 and
                // new 0 give "... changed from Init to Infinite" with no suffix.
                if (m_newValue > 0)
                {
                    newTxt = TimeSpan.FromSeconds(m_newValue).ToString();
                }
                else
                {
                    if (m_newValue == 0)
                    {
                        newTxt = "Infinite";
                    }
                    else
                    {
                        newTxt = "Init";
                    }
                }

                // The duration-unit suffix is dropped only when neither side is a real duration.
                if ((m_newValue < 1) && (m_oldValue < 1))
                    res += string.Format("{0} changed from {1} to {2}", ConfigItemToTxt(), oldTxt, newTxt);
                else
                    res += string.Format("{0} changed from {1} to {2} [dy.h:m:s]", ConfigItemToTxt(), oldTxt, newTxt);
            }                
            else
                res += string.Format("{0} changed from {1} to {2} {3}", ConfigItemToTxt(), oldTxt, newTxt, UnitText());

            // For a non-period identifier the line ends with UnitText's label after a space; exp
            // 2, unit UNIT_C and raw values -55 and 20 give "... changed from -5.5 to 2.0 [C]".
            return res;
        }

        /// <summary>
        /// Maps the unit byte to a bracketed label. Relative Celsius shares "[C]" with absolute
        /// Celsius, and an unknown unit gives an empty string.
        /// </summary>
        private string UnitText()
        {
            // Unknown unit codes keep this empty string, so the line then ends in the separating
            // space left by the format string.
            string txt = string.Empty;
            switch (m_unit)
            {
                // The three no-unit codes return a single space rather than empty text, so the
                // line ends in two spaces.
                case MPxUnit.UNIT_NULL:
                    txt = " ";
                    break;
                case MPxUnit.UNIT_BLANK:
                    txt = " ";
                    break;
                case MPxUnit.UNIT_NO_UNIT:
                    txt = " ";
                    break;
                case MPxUnit.UNIT_C:
                    txt = "[C]";
                    break;
                case MPxUnit.UNIT_C_REL:
                    txt = "[C]";
                    break;
                case MPxUnit.UNIT_PCT:
                    txt = "[%]";
                    break;
                case MPxUnit.UNIT_BAR:
                    txt = "[BAR]";
                    break;
                case MPxUnit.UNIT_AMP:
                    txt = "[A]";
                    break;
                case MPxUnit.UNIT_HZ:
                    txt = "[Hz]";
                    break;
                case MPxUnit.UNIT_VOLT:
                    txt = "[V]";
                    break;
                case MPxUnit.UNIT_CMH:
                    txt = "[CMH]";
                    break;
                case MPxUnit.UNIT_HOURS:
                    txt = "[HRS]";
                    break;
                case MPxUnit.UNIT_DAYS:
                    txt = "[DAYS]";
                    break;
                default:
                    break;

            }
            return txt;
        }

        /// <summary>
        /// Display name for the identifier. Unlisted codes show their enum name or number, so new
        /// identifiers still produce readable output.
        /// </summary>
        private string ConfigItemToTxt()
        {
            string ident = "     ";
            // Several display names differ from their identifiers: ECONOMY_MODE shows as
            // "Controlling mode", HUMIDITY_CONTROL as "DeHumidity ctrl", GENERAL_DEFROST_MODE as
            // "Defrost sequence" and GRAFIG_MENU as "Icon menu", so searching the code by output
            // text needs this mapping.
            switch (m_identifier)
            {
                case MPxConfigValueSource.SW_UNIT_TYPE:
                    ident = "Unit type";
                    break;
                case MPxConfigValueSource.SW_USER_TYPE:
                    ident = "User type";
                    break;
                case MPxConfigValueSource.ECONOMY_MIN:
                    ident = "Economy min";
                    break;
                case MPxConfigValueSource.ECONOMY_MAX:
                    ident = "Economy max";
                    break;
                case MPxConfigValueSource.IN_RANGE:
                    ident = "In range";
                    break;
                // UNIT_TYPE_20_40_FT is labelled "20 ft unit" whatever its value; the value itself
                // goes through UnitSizeText when m_exp is 7.
                case MPxConfigValueSource.UNIT_TYPE_20_40_FT:
                    ident = "20 ft unit";
                    break;
                case MPxConfigValueSource.CONDENSER_FAN:
                    ident = "Condenser fan";
                    break;
                case MPxConfigValueSource.EVAPORATOR_FAN:
                    ident = "Evaporator fan";
                    break;
                case MPxConfigValueSource.LANGUAGE:
                    ident = "Language";
                    break;
                case MPxConfigValueSource.CA_OPTION:
                    ident = "CA option";
                    break;
                case MPxConfigValueSource.O2_ON:
                    ident = "O2 On";
                    break;
                case MPxConfigValueSource.LOG_INTERVAL:
                    ident = "Log interval";
                    break;
                case MPxConfigValueSource.HUMIDITY_OPTION:
                    ident = "Humidity option";
                    break;
                case MPxConfigValueSource.SET_POINT:
                    ident = "Setpoint";
                    break;
                case MPxConfigValueSource.SW_WCC_SWITCH:
                    ident = "WCC switch";
                    break;
                case MPxConfigValueSource.ECONOMY_MODE:
                    ident = "Controlling mode";
                    break;
                case MPxConfigValueSource.HUMIDITY_CONTROL:
                    ident = "DeHumidity ctrl";
                    break;
                case MPxConfigValueSource.HUMIDITY_SET_POINT:
                    ident = "DeHumidity setpoint";
                    break;
                case MPxConfigValueSource.DEFROST_TERMINATION_TEMPERATURE:
                    ident = "Defrost termination";
                    break;
                case MPxConfigValueSource.BULB_MODE:
                    ident = "Bulb mode";
                    break;
                case MPxConfigValueSource.OPTI_SET:
                    ident = "OPTI set";
                    break;
                case MPxConfigValueSource.DEFROST_INTERVAL:
                    ident = "Defrost interval";
                    break;
                case MPxConfigValueSource.USDA_TRIP:
                    ident = "USDA trip";
                    break;
                // AFAM_MODE gets a descriptive name, while AFAM_DELAY and AFAM_RATE below keep the
                // abbreviation.
                case MPxConfigValueSource.AFAM_MODE:
                    ident = "Fresh air ventilation management";
                    break;
                case MPxConfigValueSource.AFAM_DELAY:
                    ident = "AFAM delay";
                    break;
                case MPxConfigValueSource.AFAM_RATE:
                    ident = "AFAM rate";
                    break;
                case MPxConfigValueSource.CO2_MAX:
                    ident = "CO2 max";
                    break;
                case MPxConfigValueSource.O2_MIN:
                    ident = "O2 min";
                    break;
                case MPxConfigValueSource.SUCTION_PRESSURE_OPTION:
                    ident = "Suction pressure option";
                    break;
                case MPxConfigValueSource.DISCHARGE_PRESSURE_OPTION:
                    ident = "Discharge pressure option";
                    break;
                case MPxConfigValueSource.AVL_OPTION:
                    ident = "AVL option";
                    break;
                case MPxConfigValueSource.AVL_OPEN_VALUE:
                    ident = "AVL open value";
                    break;
                case MPxConfigValueSource.USDA_OPTION:
                    ident = "USDA option";
                    break;
                case MPxConfigValueSource.AUTO_CONFIG:
                    ident = "Auto configuration";
                    break;
                case MPxConfigValueSource.PTI_MAX_AGE_DAYS:
                    ident = "PTI max age";
                    break;
                case MPxConfigValueSource.DEFROST_SPECIAL_24H:
                    ident = "Special 24H defrost";
                    break;
                case MPxConfigValueSource.SPECIAL_0:
                    ident = "Special setting 0";
                    break;
                case MPxConfigValueSource.SPECIAL_1:
                    ident = "Special setting 1";
                    break;
                case MPxConfigValueSource.SPECIAL_2:
                    ident = "Special setting 2";
                    break;
                case MPxConfigValueSource.SPECIAL_3:
                    ident = "Special setting 3";
                    break;
                case MPxConfigValueSource.SPECIAL_4:
                    ident = "Special setting 4";
                    break;
                case MPxConfigValueSource.SPECIAL_5:
                    ident = "Special setting 5";
                    break;
                case MPxConfigValueSource.SPECIAL_6:
                    ident = "Special setting 6";
                    break;
                case MPxConfigValueSource.SPECIAL_7:
                    ident = "Special setting 7";
                    break;
                case MPxConfigValueSource.SPECIAL_8:
                    ident = "Special setting 8";
                    break;
                case MPxConfigValueSource.SPECIAL_9:
                    ident = "Special setting 9";
                    break;
                case MPxConfigValueSource.BATCH_RUN_CTRL:
                    ident = "Batch run ctrl";
                    break;
                // The MTS and CT setpoint identifiers are not in GetLogText's period list, so
                // their values go through the ordinary m_exp formatting and UnitText.
                case MPxConfigValueSource.MTS_01_SETP_C_100:
                    ident = "MTS step 1 temperature setpoint";
                    break;
                case MPxConfigValueSource.MTS_02_SETP_C_100:
                    ident = "MTS step 2 temperature setpoint";
                    break;
                case MPxConfigValueSource.MTS_03_SETP_C_100:
                    ident = "MTS step 3 temperature setpoint";
                    break;
                case MPxConfigValueSource.MTS_04_SETP_C_100:
                    ident = "MTS step 4 temperature setpoint";
                    break;
                case MPxConfigValueSource.MTS_05_SETP_C_100:
                    ident = "MTS step 5 temperature setpoint";
                    break;
                case MPxConfigValueSource.MTS_06_SETP_C_100:
                    ident = "MTS step 6 temperature setpoint";
                    break;
                case MPxConfigValueSource.MTS_07_SETP_C_100:
                    ident = "MTS step 7 temperature setpoint";
                    break;
                case MPxConfigValueSource.MTS_08_SETP_C_100:
                    ident = "MTS step 8 temperature setpoint";
                    break;
                case MPxConfigValueSource.MTS_09_SETP_C_100:
                    ident = "MTS step 9 temperature setpoint";
                    break;
                case MPxConfigValueSource.MTS_10_SETP_C_100:
                    ident = "MTS step 10 temperature setpoint";
                    break;
                // The ten MTS period names, CT_PERIOD and CT_HEATUP_0C1_TIME_SEC match the twelve
                // identifiers GetLogText formats as durations; a new period identifier needs
                // adding to that list too, or it prints as a plain number with a unit.
                case MPxConfigValueSource.MTS_01_PERIOD:
                    ident = "MTS step 1 periode";
                    break;
                case MPxConfigValueSource.MTS_02_PERIOD:
                    ident = "MTS step 2 periode";
                    break;
                case MPxConfigValueSource.MTS_03_PERIOD:
                    ident = "MTS step 3 periode";
                    break;
                case MPxConfigValueSource.MTS_04_PERIOD:
                    ident = "MTS step 4 periode";
                    break;
                case MPxConfigValueSource.MTS_05_PERIOD:
                    ident = "MTS step 5 periode";
                    break;
                case MPxConfigValueSource.MTS_06_PERIOD:
                    ident = "MTS step 6 periode";
                    break;
                case MPxConfigValueSource.MTS_07_PERIOD:
                    ident = "MTS step 7 periode";
                    break;
                case MPxConfigValueSource.MTS_08_PERIOD:
                    ident = "MTS step 8 periode";
                    break;
                case MPxConfigValueSource.MTS_09_PERIOD:
                    ident = "MTS step 9 periode";
                    break;
                case MPxConfigValueSource.MTS_10_PERIOD:
                    ident = "MTS step 10 periode";
                    break;
                case MPxConfigValueSource.CT_SETP_C_100:
                    ident = "CT temperature setpoint";
                    break;
                case MPxConfigValueSource.CT_PERIOD:
                    ident = "CT periode";
                    break;
                case MPxConfigValueSource.CT_USDA_MAX_C_100:
                    ident = "CT USDA max temperature";
                    break;
                case MPxConfigValueSource.CT_FINAL_SETP_C_100:
                    ident = "CT final temperature setpoint";
                    break;
                // CT_HEATUP_0C1_TIME_SEC is also in the period list, so its values print as
                // durations despite the "interval" label.
                case MPxConfigValueSource.CT_HEATUP_0C1_TIME_SEC:
                    ident = "CT heatup interval";
                    break;
                case MPxConfigValueSource.CORRECTION_CO2:
                    ident = "Co2 offset";
                    break;
                case MPxConfigValueSource.CORRECTION_O2:
                    ident = "O2 offset";
                    break;
                case MPxConfigValueSource.HEATER_TYPE:
                    ident = "Heater type";
                    break;
                case MPxConfigValueSource.SMART_PTI:
                    ident = "SmartPTI";
                    break;
                case MPxConfigValueSource.PULLDOWN_BASED_ON_TIME:
                    ident = "Pulldown selection";
                    break;
                case MPxConfigValueSource.SPECIAL_10:
                    ident = "Special setting 10";
                    break;
                case MPxConfigValueSource.SPECIAL_11:
                    ident = "Special setting 11";
                    break;
                case MPxConfigValueSource.SPECIAL_12:
                    ident = "Special setting 12";
                    break;                    
                case MPxConfigValueSource.SPECIAL_13:
                    ident = "Special setting 13";
                    break;
                case MPxConfigValueSource.SPECIAL_14:
                    ident = "Special setting 14";
                    break;
                case MPxConfigValueSource.SPECIAL_15:
                    ident = "Special setting 15";
                    break;
                case MPxConfigValueSource.SPECIAL_16:
                    ident = "Special setting 16";
                    break;
                case MPxConfigValueSource.SPECIAL_17:
                    ident = "Special setting 17";
                    break;
                case MPxConfigValueSource.SPECIAL_18:
                    ident = "Special setting 18";
                    break;
                case MPxConfigValueSource.SPECIAL_19:
                    ident = "Special setting 19";
                    break;
                case MPxConfigValueSource.GENERAL_DEFROST_MODE:
                    ident = "Defrost sequence";
                    break;
                    case MPxConfigValueSource.BATCH_RUN_MODE:
                    ident = "Batch run mode";
                    break;
                case MPxConfigValueSource.GRAFIG_MENU:
                    ident = "Icon menu";
                    break;
                case MPxConfigValueSource.REG_SENSOR_TYPE:
                    ident = "Regulation sensor type";
                    break;
                default:
                    // For a code with no enum member, {0} formats as the number.
                    ident = string.Format("Configuration id: {0}", m_identifier);
                    break;
            }
            return ident;
        }

        /// <summary>
        /// Returns 0 for every record; which setting changed is carried by m_identifier and shown
        /// in the text, not in the sub-number.
        /// </summary>
        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        /// <summary>
        /// The line is rebuilt on each call from the stored fields, so calling it again yields the
        /// same text and does not touch RunningSetPoint.
        /// </summary>
        protected override string[] GetEventDataLines()
        {
            return new[] { GetLogText() };
        }
    }
}
