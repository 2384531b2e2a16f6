/*
 * Decodes one fixed-layout sensor record from a log file. The constructor reads big-endian fields
 * at fixed byte offsets 8 to 51 into read-only fields. It also turns on shared static Settings
 * flags for optional columns whose readings are real values. The base class asks GetEventDataLines
 * for a labelled text line and GetTemperatureDataLines for a comma-separated row, and both pass
 * each reading through SensorToText or SensorToText1, which turn the reserved codes 0x7ff9 to
 * 0x7fff into labels. Which optional cells a row holds depends on the Settings flags at the moment
 * the row is built, not when this record was parsed.
 */
using System;
using System.Text;

namespace MPx2LogView
{
    internal sealed class MPxTemperatureEvent : MPxEvent
    {
        private MPxLogFileHeader m_header;
        /// <summary>
        /// Readings are signed 16-bit values that the formatters divide by 100, or one of the
        /// reserved status codes that print as labels.
        /// </summary>
        private readonly short m_setp;
        private readonly short m_ret;
        private readonly short m_sup;
        private readonly short m_eva;
        private readonly short m_con;
        private readonly short m_comp;
        private readonly short m_amb;
        private readonly short m_usda1;
        private readonly short m_usda2;
        private readonly short m_usda3;
        private readonly short m_usda4;
        private readonly short m_co2;
        private readonly short m_o2;
        private readonly short m_hum;
        private readonly short m_dischargePress;
        private readonly short m_suctionPress;
        private readonly short m_avl;
        /// <summary>
        /// Two 32-bit bit sets from bytes 30 to 33 and 34 to 37; RunningFlags renders bits 0 to 6
        /// of m_flags and StatusFlags bits 0 to 13 of m_status as letters.
        /// </summary>
        private readonly uint m_flags;
        private readonly uint m_status;
        /// <summary>
        /// Second supply reading from bytes 50 and 51, seeded by the constructor with 0x2710
        /// (10000) so it can tell whether those bytes were reached.
        /// </summary>
        private readonly short m_sup_real;
        private readonly short m_setPointRh;
        private readonly short m_setPointCo2;
        private readonly short m_setPointO2;

        public MPxTemperatureEvent(byte[] data, int numBytes, MPxLogFileHeader header) :
            base(data, "Sensor")
        {
            m_header = header;

            // Seeded before the try block: if the array ends before byte 51, the read throws, the
            // seed survives, and the check after the catch copies m_sup instead.
            m_sup_real = 0x2710;

            // Setpoints come from the shared RunningSetPoint state, not from this record; when a
            // channel is off, 0x7ffe makes SensorToText print four blanks in that cell.
            if (RunningSetPoint.RhOn)
                m_setPointRh = RunningSetPoint.Rh;
            else
                m_setPointRh = 0x7ffe;

            if (RunningSetPoint.Co2On)
                m_setPointCo2 = RunningSetPoint.Co2;
            else
                m_setPointCo2 = 0x7ffe;

            if (RunningSetPoint.O2On)
                m_setPointO2 = RunningSetPoint.O2;
            else
                m_setPointO2 = 0x7ffe;

            // A read past the end of the array throws and the empty catch swallows it, so fields
            // not yet reached keep their default of zero and the record is still marked ready.
            try
            {
                // Each 16-bit field is big-endian, high byte first; bytes 0xFF 0x38 give 0xFF38,
                // which the short cast turns into -200, printed as -2.0.
                m_setp = (short)(data[8] << 8 | data[9]);
                m_ret = (short)(data[10] << 8 | data[11]);
                m_sup = (short)(data[12] << 8 | data[13]);
                m_eva = (short)(data[14] << 8 | data[15]);
                m_con = (short)(data[16] << 8 | data[17]);
                m_comp = (short)(data[18] << 8 | data[19]);
                m_amb = (short)(data[20] << 8 | data[21]);
                m_usda1 = (short)(data[22] << 8 | data[23]);
                // Values from 0x7ff0 up are reserved status codes, so only a real reading,
                // negative ones included, turns the USDA1 column on; nothing here clears the flag,
                // so it stays on for all later rows.
                if (m_usda1 < 0x7ff0)
                    Settings.usda1ValueShow = true;

                m_usda2 = (short)(data[24] << 8 | data[25]);
                if (m_usda2 < 0x7ff0)
                    Settings.usda2ValueShow = true;
                m_usda3 = (short)(data[26] << 8 | data[27]);
                if (m_usda3 < 0x7ff0)
                    Settings.usda3ValueShow = true;
                m_usda4 = (short)(data[28] << 8 | data[29]);
                if (m_usda4 < 0x7ff0)
                    Settings.usda4ValueShow = true;
                // Four bytes, big-endian, into a uint; bytes 00 00 00 05 give 5, which
                // RunningFlags prints as AH.
                m_flags = (uint)(data[30] << 24 | data[31] << 16 | data[32] << 8 | data[33]);
                m_status = (uint)(data[34] << 24 | data[35] << 16 | data[36] << 8 | data[37]);
                m_co2 = (short)(data[38] << 8 | data[39]);
                m_o2 = (short)(data[40] << 8 | data[41]);
                m_hum = (short)(data[42] << 8 | data[43]);
                // Unlike the USDA readings, humidity turns its column on without checking the
                // value, as soon as these bytes are reached.
                Settings.rhValueShow = true;

                m_dischargePress = (short)(data[44] << 8 | data[45]);
                m_suctionPress = (short)(data[46] << 8 | data[47]);

                m_avl = (short)(data[48] << 8 | data[49]);

                // AVL is scaled by 3/5 in int arithmetic, truncating toward zero, while status
                // codes stay untouched; 1000 becomes 600, which SensorToText1 prints as 6, and -7
                // becomes -4.
                if (m_avl < 0x7ff0)
                {
                    m_avl = (short)((m_avl * 3) / 5);
                }
                m_sup_real = (short)(data[50] << 8 | data[51]);
            }
            catch (Exception)
            {
            }

            // Fallback for when bytes 50 and 51 were not read; a stored reading of exactly 10000
            // is also replaced by m_sup.
            if (m_sup_real == 0x2710)
                m_sup_real = m_sup;

            // Set on the base class after parsing, whether or not the try block ran to its end.
            m_temperatureDataReady = true;
        }

        /// <summary>
        /// get log file representation of the event
        /// </summary>
        /// <returns> return log formatted string</returns>
        /// 
        public string GetLogText()
        {
            // Builds one labelled line with every reading through SensorToText: the first three
            // USDA probes appear together, the fourth appears as CARGO, and the running bits
            // follow a bar via Utils.FlagsToString.
            string s = string.Format("SETP: {0} ", SensorToText(m_setp));
            s += string.Format("RET: {0} ", SensorToText(m_ret));
            s += string.Format("SUP: {0} ", SensorToText(m_sup));
            s += string.Format("SUPr: {0} ", SensorToText(m_sup_real));

            s += string.Format("EVA: {0} ", SensorToText(m_eva));
            s += string.Format("CON: {0} ", SensorToText(m_con));
            s += string.Format("COMP: {0} ", SensorToText(m_comp));
            s += string.Format("AMB: {0} ", SensorToText(m_amb));

            s += string.Format("USDA: {0} {1} {2} ", SensorToText(m_usda1), SensorToText(m_usda2), SensorToText(m_usda3));
            s += string.Format("CARGO: {0} ", SensorToText(m_usda4));
            s += "| " + Utils.FlagsToString(m_flags);
            return s;
        }

        /// <summary>
        /// Maps the seven codes 0x7ff9 to 0x7fff to labels and otherwise divides by 100 in the
        /// en-us culture, so the decimal mark is a period and never adds a comma to the row; 2350
        /// gives 23.50 with ini.eventlogShowTempIn100 set, else 23.5.
        /// </summary>
        private string SensorToText(short val)
        {
            var ci = new System.Globalization.CultureInfo("en-us");
            var s = string.Empty;
            switch ((ushort)val)
            {
                case 0x7fff: s = "INIT"; break;
                case 0x7ffe: s = "    "; break;
                case 0x7ffd: s = "ERROR"; break;
                case 0x7ffc: s = "OPEN"; break;
                case 0x7ffb: s = "SHORT"; break;
                case 0x7ffa: s = "ABOVE"; break; // 5k, 5kh, temeh, 5temp1k, RH sensor I2C error, CO2, O2
                case 0x7ff9: s = "BELOW"; break; // 5k, 5kh, temeh, 5temp1k, RH sensor I2C error, CO2, O2
                default:
                    if (ini.eventlogShowTempIn100)
                        s = (System.Convert.ToDouble(val) / 100).ToString("F2", ci);
                    else
                        s = (System.Convert.ToDouble(val) / 100).ToString("F1", ci);
                    break;
            }
            return s;
        }

        /// <summary>
        /// Same codes as SensorToText, but readings are rounded to whole numbers after dividing by
        /// 100: 6540 gives 65. Used for AVL, humidity and its setpoint.
        /// </summary>
        private string SensorToText1(short val)
        {
            var ci = new System.Globalization.CultureInfo("en-us");
            var s = string.Empty;
            switch ((ushort)val)
            {
                case 0x7fff: s = "INIT"; break;
                case 0x7ffe: s = "    "; break;
                case 0x7ffd: s = "ERROR"; break;
                case 0x7ffc: s = "OPEN"; break;
                case 0x7ffb: s = "SHORT"; break;
                case 0x7ffa: s = "ABOVE"; break; // 5k, 5kh, temeh, 5temp1k, RH sensor I2C error, CO2, O2
                case 0x7ff9: s = "BELOW"; break; // 5k, 5kh, temeh, 5temp1k, RH sensor I2C error, CO2, O2
                default:
                    s = (System.Convert.ToDouble(val) / 100).ToString("F0", ci);
                    break;
            }
            return s;
        }

        /// <summary>
        /// One letter per set bit of m_status, tested from bit 0 to bit 13 in order; 0x00002003
        /// gives OAc, and no set bit in that range gives an empty string.
        /// </summary>
        private string StatusFlags()
        {
            var s = "";

            if ((m_status & 0x00000001) != 0)
                s += "O"; // DATA_LOG_ONOFF_STATUS            0x00000001
            if ((m_status & 0x00000002) != 0)
                s += "A"; // DATA_LOG_IN_ALARM_STATUS          0x00000002
            if ((m_status & 0x00000004) != 0)
                s += "W"; // DATA_LOG_IN_WARNING_STATUS        0x00000004
            if ((m_status & 0x00000008) != 0)
                s += "S"; // DATA_LOG_SHUTDOWN_STATUS          0x00000008
            if ((m_status & 0x00000010) != 0)
                s += "s"; // DATA_LOG_STANDBY_STATUS           0x00000010
            if ((m_status & 0x00000020) != 0)
                s += "T"; // DATA_LOG_SERVICE_MENU_STATUS      0x00000020
            if ((m_status & 0x00000040) != 0)
                s += "P"; // DATA_LOG_POST_TRIP_MENU_STATUS    0x00000040
            if ((m_status & 0x00000080) != 0)
                s += "w"; // DATA_LOG_WARMING_ACTIVE_STATUS    0x00000080
            if ((m_status & 0x00000100) != 0)
                s += "D"; // DATA_LOG_DEFROST_STATUS           0x00000100
            if ((m_status & 0x00000200) != 0)
                s += "F"; // DATA_LOG_OUTSIDE_RANGE_VIOLATION  0x00000200

            if ((m_status & 0x00000400) != 0)
                s += "e"; // DATA_LOG_ECO_PLUS                 0x00000400
            if ((m_status & 0x00000800) != 0)
                s += "H"; // DATA_LOG_HUMIDIFIER_STATUS        0x00000800
            if ((m_status & 0x00001000) != 0)
                s += "E"; // DATA_LOG_DEHUMIDIFIER_STATUS      0x00001000
            if ((m_status & 0x00002000) != 0)
                s += "c"; // DATA_LOG_COMPRESSOR_STATUS        0x00002000
            return s;
        }

        /// <summary>
        /// Letters for bits 0 to 6 of m_flags in bit order; higher bits add nothing.
        /// </summary>
        private string RunningFlags()
        {
            var s = "";

            if ((m_flags & 0x00000001) != 0)
                s += "A";
            if ((m_flags & 0x00000002) != 0)
                s += "B";
            if ((m_flags & 0x00000004) != 0)
                s += "H";
            if ((m_flags & 0x00000008) != 0)
                s += "E";
            if ((m_flags & 0x00000010) != 0)
                s += "e";
            if ((m_flags & 0x00000020) != 0)
                s += "c";
            if ((m_flags & 0x00000040) != 0)
                s += "C";
            return s;
        }
        /// <summary>
        /// Every record of this type reports sub-number 0.
        /// </summary>
        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        /// <summary>
        /// The event view gets the single labelled line from GetLogText.
        /// </summary>
        protected override string[] GetEventDataLines()
        {
            return new string[] { GetLogText() };
        }


        /// <summary>
        /// Builds the row with a leading comma. The fixed cells come first: setpoint, supply, the
        /// spot supply when ini.showSpotTemp is on, return, evaporator, condenser, compressor and
        /// ambient. The optional groups follow in a fixed order, each read from its static Settings
        /// flag at call time.
        /// </summary>
        protected override string GetTemperatureDataLines()
        {
            var line = new StringBuilder();
            line.Append(",");

            line.Append(SensorToText(m_setp) ); 
            line.Append(",");
            line.Append(SensorToText(m_sup));

            if (ini.showSpotTemp)
            {
                line.Append(",");
                line.Append(SensorToText(m_sup_real));
            }
            line.Append(",");
            line.Append(SensorToText(m_ret));
            line.Append(",");
            line.Append(SensorToText(m_eva));
            line.Append(",");
            line.Append(SensorToText(m_con));
            line.Append(",");
            line.Append(SensorToText(m_comp));
            line.Append(",");
            line.Append(SensorToText(m_amb));

            // Once any record turns a flag on, every row built afterward carries that cell, filled
            // with this record's value or a status label.
            if (Settings.usda1ValueShow)
            {
                line.Append(",");
                line.Append(SensorToText(m_usda1));
            }
            if (Settings.usda2ValueShow)
            {
                line.Append(",");
                line.Append(SensorToText(m_usda2));
            }
            if (Settings.usda3ValueShow)
            {
                line.Append(",");
                line.Append(SensorToText(m_usda3));
            }
            if (Settings.usda4ValueShow)
            {
                line.Append(",");
                line.Append(SensorToText(m_usda4));
            }
            // These cells appear only when co2ValueShow or o2ValueShow is on, and this constructor
            // sets neither flag; each group writes the reading and then its setpoint.
            if (Settings.co2ValueShow)
            {
                line.Append(",");
                line.Append(SensorToText(m_co2));

                line.Append(",");
                line.Append(SensorToText(m_setPointCo2));
            }
            if (Settings.o2ValueShow)
            {
                line.Append(",");
                line.Append(SensorToText(m_o2));

                line.Append(",");
                line.Append(SensorToText(m_setPointO2));
            }
            
            // AVL and humidity go through SensorToText1, so they print as whole numbers.
            if (Settings.avlValueShow)
            {
                line.Append(",");
                line.Append(SensorToText1(m_avl));
            }
            if (Settings.rhValueShow)
            {
                line.Append(",");
                line.Append(SensorToText1(m_hum));

                line.Append(",");
                line.Append(SensorToText1(m_setPointRh));
            }
            if (Settings.hpValueShow)
            {
                line.Append(",");
                line.Append(SensorToText(m_dischargePress));
            }
            if (Settings.lpValueShow)
            {
                line.Append(",");
                line.Append(SensorToText(m_suctionPress));
            }
            // This record has no economizer or power data, so each of these groups, when shown,
            // writes only empty cells.
            if (Settings.ecovalveShow)
            {
                line.Append(",");
                line.Append(",");
            }

            if (Settings.powerShow)
            {
                line.Append(",,");
            }

            // The row ends with the status letters and then the running letters; with no bits set,
            // those cells are empty.
            line.Append(",");
            line.Append(StatusFlags());

            line.Append(",");
            line.Append(RunningFlags());

            return line.ToString();
        }
    }
}
