/*
 * Decodes one variable-layout sensor record, where a 32-bit presence mask in bytes 8 to 11 says
 * which fields follow. The constructor walks the fields from byte 12 in a fixed order, reading
 * each present one and advancing a running offset by its width. Absent fields get 0x7ffe, or
 * 0xffff for the two power counters, which the formatters print as blanks or skip. Parsing turns
 * on shared static Settings flags for columns with real data. GetTemperatureDataLines reads those
 * same flags to choose its comma-separated cells, while GetLogText lists only the fields present.
 */
using System;
using System.Text;

namespace MPx2LogView
{
    internal sealed class MPxTemperatureEventSmart : MPxEvent
    {
        private MPxLogFileHeader m_header;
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
        /// Status bits are preset to 0x40 by mask bit 31 and replaced by a four-byte field when
        /// mask bit 0x00020000 is set; StatusFlags renders them as letters, and bit 0x4000 also
        /// decides whether the humidity setpoint is shown.
        /// </summary>
        private readonly uint m_statusFlags;
        /// <summary>
        /// Sixteen running bits, zero when absent; RunningFlags renders bits 0 to 6.
        /// </summary>
        private readonly ushort m_runningFlags;
        private readonly short m_sup_real;
        /// <summary>
        /// Presence mask in which bits 30 down to 2 each stand for one field, and the fields appear
        /// in the data in the same order as the bits are tested in the constructor.
        /// </summary>
        private readonly uint m_sensors;
        private readonly short m_spare;
        /// <summary>
        /// One-byte fields are kept as shorts with an offset applied: voltage adds 300, modulation
        /// subtracts 100, and frequency and evaporator high-speed percent stay raw.
        /// </summary>
        private readonly short m_voltage;
        private readonly short m_frequency;
        private readonly short m_modulation;
        private readonly short m_batteryVoltage;
        private readonly short m_eva_high_speed_pct;
        private readonly short m_ecovalve_sh;
        private readonly short m_ecovalve_OD;
        private readonly short m_setPointRh;
        private readonly short m_setPointCo2;
        private readonly short m_setPointO2;
        /// <summary>
        /// Four-byte counters in tenths, printed by I10ToText, with 0xffff meaning absent.
        /// </summary>
        private readonly uint m_power;
        private readonly uint m_power_real;

        public MPxTemperatureEventSmart(byte[] data, int numBytes, MPxLogFileHeader header) :
            base(data, "Sensor")
        {
            m_header = header;

            // If the mask promises more bytes than the array holds, the read throws and the empty
            // catch swallows it; fields not yet reached keep zero rather than 0x7ffe, so they
            // print as values instead of blanks.
            try
            {
                // The offset must advance by exactly each present field's width, or every later
                // field is read from the wrong bytes; a new field's bit test belongs at the
                // position its bytes take in the record.
                var offset = 12; //8,9,10,11
                m_sensors = (uint)(data[8] << 24 | data[9] << 16 | data[10] << 8 | data[11]);
                // Mask bit 31 carries no bytes; it only presets status bit 0x40, which StatusFlags
                // prints as P, and a four-byte status field later overwrites it.
                if ((m_sensors & 0x80000000) != 0)
                {
                    m_statusFlags = 0x00000040 ;
                }
                else
                    m_statusFlags = 0x00000000;
                
                // With mask 0x70000000: setpoint reads bytes 12 and 13, return 14 and 15, and
                // supply 16 and 17. Every later test then fails, leaving 0x7ffe in the remaining
                // readings, zero running and status flags, and 0xffff in both power counters.
                if ((m_sensors & 0x40000000) != 0)
                {
                    m_setp = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_setp = 0x7ffe;
                if ((m_sensors & 0x20000000) != 0)
                {
                    m_ret = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_ret = 0x7ffe;

                if ((m_sensors & 0x10000000) != 0)
                {
                    m_sup = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_sup = 0x7ffe;

                // The spot supply has its own presence bit; when absent it stays 0x7ffe, and
                // nothing copies the supply reading into it.
                if ((m_sensors & 0x08000000) != 0)
                {
                    m_sup_real = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_sup_real = 0x7ffe;

                if ((m_sensors & 0x04000000) != 0)
                {
                    m_eva = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_eva = 0x7ffe;

                if ((m_sensors & 0x02000000) != 0)
                {
                    m_con = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_con = 0x7ffe;

                if ((m_sensors & 0x01000000) != 0)
                {
                    m_comp = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_comp = 0x7ffe;

                if ((m_sensors & 0x00800000) != 0)
                {
                    m_amb = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_amb = 0x7ffe;

                // A present USDA reading turns its column flag on only below 0x7ff0, where the
                // reserved status codes start; an absent probe leaves the flag as it was.
                if ((m_sensors & 0x00400000) != 0)
                {
                    m_usda1 = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                    if (m_usda1 < 0x7ff0)
                        Settings.usda1ValueShow = true;
                }
                else
                    m_usda1 = 0x7ffe;
                if ((m_sensors & 0x00200000) != 0)
                {
                    m_usda2 = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                    if (m_usda2 < 0x7ff0)
                        Settings.usda2ValueShow = true;
                }
                else
                    m_usda2 = 0x7ffe;
                if ((m_sensors & 0x00100000) != 0)
                {
                    m_usda3 = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                    if (m_usda3 < 0x7ff0)
                        Settings.usda3ValueShow = true;
                }
                else
                    m_usda3 = 0x7ffe;
                if ((m_sensors & 0x00080000) != 0)
                {
                    m_usda4 = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                    if (m_usda4 < 0x7ff0)
                        Settings.usda4ValueShow = true;
                }
                else
                    m_usda4 = 0x7ffe;
                // Running flags take two bytes; when absent they are zero, so RunningFlags prints
                // nothing.
                if ((m_sensors & 0x00040000) != 0)
                {
                    m_runningFlags = (ushort)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_runningFlags = 0;

                // Status takes four big-endian bytes, each widened to uint before shifting. This
                // block must stay ahead of the humidity block, which tests status bit 0x4000.
                // Without this field, the preset from mask bit 31 stays.
                if ((m_sensors & 0x00020000) != 0)
                {
                    m_statusFlags = (uint)data[offset + 0] << 24 | (uint)data[offset + 1] << 16 | (uint)data[offset + 2] << 8 | data[offset + 3];
                    offset += 4;
                }


                // The CO2 setpoint is taken from the shared RunningSetPoint state whenever the
                // reading is present, whatever its value, while the column flag still needs a
                // reading below 0x7ff0.
                if ((m_sensors & 0x00010000) != 0)
                {
                    m_co2 = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    if (m_co2 < 0x7ff0)
                        Settings.co2ValueShow = true;

                    m_setPointCo2 = RunningSetPoint.Co2;
                    offset += 2;
                }
                else
                {
                    m_co2 = 0x7ffe;
                    m_setPointCo2 = 0x7ffe;
                }
                if ((m_sensors & 0x00008000) != 0)
                {
                    m_o2 = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    if (m_o2 < 0x7ff0)
                        Settings.o2ValueShow = true;
                    m_setPointO2 = RunningSetPoint.O2;
                    offset += 2;
                }
                else
                {
                    m_o2 = 0x7ffe;
                    m_setPointO2 = 0x7ffe;
                }
                // The humidity setpoint comes from RunningSetPoint only when status bit 0x4000 is
                // set in this record; otherwise its cell prints blank even beside a humidity
                // reading.
                if ((m_sensors & 0x00004000) != 0)
                {
                    m_hum = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    if (m_hum < 0x7ff0)
                        Settings.rhValueShow = true;

                    if ((m_statusFlags & 0x00004000) != 0)
                        m_setPointRh = RunningSetPoint.Rh;
                    else
                        m_setPointRh = 0x7ffe;

                    offset += 2;
                }
                else
                {
                    m_hum = 0x7ffe;
                    m_setPointRh = 0x7ffe;
                }
                // Discharge and suction pressures switch their own column flags only for
                // non-status values, and print through SensorToText, divided by 100.
                if ((m_sensors & 0x00002000) != 0)
                {
                    m_dischargePress = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    if (m_dischargePress < 0x7ff0)
                        Settings.hpValueShow = true;

                    offset += 2;
                }
                else
                    m_dischargePress = 0x7ffe;
                if ((m_sensors & 0x00001000) != 0)
                {
                    m_suctionPress = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    if (m_suctionPress < 0x7ff0)
                        Settings.lpValueShow = true;
                    offset += 2;
                }
                else
                    m_suctionPress = 0x7ffe;
                // AVL is scaled by 3/5 in an int, truncating toward zero, then converted back to
                // short; 1000 becomes 600, which SensorToText1 prints as 6. Status codes are
                // stored unscaled and do not turn the column on.
                if ((m_sensors & 0x00000800) != 0)
                {
                    m_avl = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;

                    if (m_avl < 0x7ff0)
                    {
                        int tmp = m_avl;
                        Settings.avlValueShow = true;
                        tmp = (tmp * 3) / 5;
                        m_avl = System.Convert.ToInt16(tmp);
                    }
                }
                else
                    m_avl = 0x7ffe;
                // The spare word advances the offset by two and appears only in GetLogText, as
                // SPR.
                if ((m_sensors & 0x00000400) != 0)
                {
                    m_spare = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_spare = 0x7ffe;

                // Voltage is one byte plus 300, so it spans 300 to 555, and byte 100 gives 400;
                // its column also needs ini.dbgShowPowerLineValues.
                if ((m_sensors & 0x00000200) != 0)
                {
                    m_voltage = (data[offset + 0]);
                    m_voltage += 300;
                    offset += 1;
                    if (ini.dbgShowPowerLineValues)
                        Settings.PowerLineShow = true;
                }
                else
                    m_voltage = 0x7ffe;

                // Frequency is one raw byte, 0 to 255, under the same power-line flag as voltage.
                if ((m_sensors & 0x00000100) != 0)
                {
                    m_frequency = (data[offset + 0]);
                    offset += 1;
                    if (ini.dbgShowPowerLineValues)
                        Settings.PowerLineShow = true;
                }
                else
                    m_frequency = 0x7ffe;

                // Modulation is one byte minus 100, spanning -100 to 155; byte 160 gives 60 and
                // byte 40 gives -60.
                if ((m_sensors & 0x00000080) != 0)
                {
                    m_modulation = (data[offset + 0]);
                    m_modulation -= 100;
                    offset += 1;
                    if (ini.dbgShowRegulationValues)
                        Settings.RegulationShow = true;
                }
                else
                    m_modulation = 0x7ffe;

                // Battery voltage takes two bytes; it has no cell in the row and shows only in
                // GetLogText, divided by 100.
                if ((m_sensors & 0x00000040) != 0)
                {
                    m_batteryVoltage = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                }
                else
                    m_batteryVoltage = 0x7ffe;

                // Evaporator high-speed percent is one raw byte; like modulation, its column needs
                // ini.dbgShowRegulationValues.
                if ((m_sensors & 0x00000020) != 0)
                {
                    m_eva_high_speed_pct = (data[offset + 0]);
                    offset += 1;
                    if (ini.dbgShowRegulationValues)
                        Settings.RegulationShow = true;
                }
                else
                    m_eva_high_speed_pct = 0x7ffe;

                // The economizer fields are two consecutive shorts, four bytes in all, and their
                // column flag is set on presence alone, even for status codes.
                if ((m_sensors & 0x00000010) != 0)
                {
                    m_ecovalve_sh = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                    m_ecovalve_OD = (short)(data[offset + 0] << 8 | data[offset + 1]);
                    offset += 2;
                    Settings.ecovalveShow = true;
                }
                else
                {
                    m_ecovalve_sh = 0x7ffe;
                    m_ecovalve_OD = 0x7ffe;
                }
                // Power takes four big-endian bytes in tenths, so 12345 prints as 1234.5; its
                // column also needs ini.eventLogShowPower.
                if ((m_sensors & 0x00000008) != 0)
                {
                    m_power = (uint)(data[offset + 0] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3]);
                    offset += 4;
                    if (ini.eventLogShowPower)
                        Settings.powerShow = true;
                }
                else
                {
                    m_power = 0xffff;
                }


                // A second counter read the same way; its cell is governed by Settings.debugShow,
                // set only when ini.eventLogShowExternalPMPower is on.
                if ((m_sensors & 0x00000004) != 0)
                {
                    m_power_real = (uint)(data[offset + 0] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3]);
                    offset += 4;
                    if (ini.eventLogShowExternalPMPower)
                        Settings.debugShow = true;
                }
                else
                {
                    m_power_real = 0xffff;
                }
            }
            catch (Exception)
            {
            }

            // Marks the data ready on the base class even when parsing stopped early.
            m_temperatureDataReady = true;
        }

        /// <summary>
        /// get log file representation of the event
        /// </summary>
        /// <returns> return log formatted string</returns>
        /// 
        public string GetLogText()
        {
            // The fixed readings are always printed, and the rest only when they differ from their
            // absent marker, so the line grows with the mask.
            string s = string.Format("SETP: {0} ", SensorToText(m_setp));
            s += string.Format("RET: {0} ", SensorToText(m_ret));
            s += string.Format("SUP: {0} ", SensorToText(m_sup));
            s += string.Format("SUPr: {0} ", SensorToText(m_sup_real));

            s += string.Format("EVA: {0} ", SensorToText(m_eva));
            s += string.Format("CON: {0} ", SensorToText(m_con));
            s += string.Format("COMP: {0} ", SensorToText(m_comp));
            s += string.Format("AMB: {0} ", SensorToText(m_amb));

            s += string.Format("SPR: {0} ", SensorToText(m_spare));

            // The USDA group depends on the first probe alone: if probe 1 is absent, probes 2 to 4
            // are left out even when present.
            if (m_usda1 != 0x7ffe)
                s += string.Format("USDA: {0} {1} {2} {3} ", TemperatureSensorToText(m_usda1), TemperatureSensorToText(m_usda2), TemperatureSensorToText(m_usda3), TemperatureSensorToText(m_usda4));
            // DecimalToText prints raw integers without dividing by 100, as modulation, frequency,
            // voltage, AVL, CO2 and O2 need.
            if (m_modulation != 0x7ffe)
                s += string.Format("Mod: {0} ", DecimalToText(m_modulation));
            if (m_frequency != 0x7ffe)
                s += string.Format("Frq: {0} ", DecimalToText(m_frequency));
            if (m_voltage != 0x7ffe)
                s += string.Format("Volt: {0} ", DecimalToText(m_voltage));
            if (m_eva_high_speed_pct != 0x7ffe)
                s += string.Format("EHS: {0} ", DecimalToText(m_eva_high_speed_pct));

            if (m_dischargePress != 0x7ffe)
                s += string.Format("Dis: {0} ", SensorToText(m_dischargePress));
            if (m_suctionPress != 0x7ffe)
                s += string.Format("Suc: {0} ", SensorToText(m_suctionPress));
            // AVL was already scaled by 3/5 in the constructor, so 600 prints here as 600.
            if (m_avl != 0x7ffe)
                s += string.Format("Avl: {0} ", DecimalToText(m_avl));

            if (m_batteryVoltage != 0x7ffe)
                s += string.Format("BAT: {0} ", SensorToText(m_batteryVoltage));

            if (m_ecovalve_sh != 0x7ffe)
                s += string.Format("SH: {0} ", SensorToText(m_ecovalve_sh));
            if (m_ecovalve_OD != 0x7ffe)
                s += string.Format("OD: {0} ", DecimalToText(m_ecovalve_OD));

            if (m_co2 != 0x7ffe)
                s += string.Format("CO2: {0} ", DecimalToText(m_co2));
            if (m_o2 != 0x7ffe)
                s += string.Format("O2: {0} ", DecimalToText(m_o2));

            // Both counters are labelled kWh and printed in tenths.
            if (m_power != 0xffff)
                s += string.Format("kWh: {0} ", I10ToText(m_power));

            if (m_power_real != 0xffff)
                s += string.Format("kWh: {0} ", I10ToText(m_power_real));

            // The running bits go through Utils.FlagsToString after a bar.
            s += "| " + Utils.FlagsToString(m_runningFlags);
            return s;
        }

        /// <summary>
        /// Maps the sixteen codes 0x7ff0 to 0x7fff to labels and otherwise divides by 100 in the
        /// en-us culture, so the decimal mark is a period, never a comma in the row. Two decimals
        /// when either ini.eventlogShowTempIn100 or ini.showTempIn100 is set, else one: 2350 gives
        /// 23.50 or 23.5.
        /// </summary>
        private string TemperatureSensorToText(short val)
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
                case 0x7ff8: s = "N_COM"; break;
                case 0x7ff7: s = "WARMU"; break;
                case 0x7ff6: s = "ERR6 "; break;
                case 0x7ff5: s = "ERR5 "; break;
                case 0x7ff4: s = "ERR4 "; break;
                case 0x7ff3: s = "ERR3 "; break;
                case 0x7ff2: s = "ERR2 "; break;
                case 0x7ff1: s = "ERR1 "; break;
                case 0x7ff0: s = "ERR0 "; break;
                default:
                    if (ini.eventlogShowTempIn100 || ini.showTempIn100)
                        s = (System.Convert.ToDouble(val) / 100).ToString("F2", ci);
                    else
                        s = (System.Convert.ToDouble(val) / 100).ToString("F1", ci);
                    break;
            }
            return s;

        }

        /// <summary>
        /// Same mapping as TemperatureSensorToText, but only ini.eventlogShowTempIn100 selects two
        /// decimals; used for every reading except the USDA probes.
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
                case 0x7ff8: s = "N_COM"; break;
                case 0x7ff7: s = "WARMU"; break;
                case 0x7ff6: s = "ERR6 "; break;
                case 0x7ff5: s = "ERR5 "; break;
                case 0x7ff4: s = "ERR4 "; break;
                case 0x7ff3: s = "ERR3 "; break;
                case 0x7ff2: s = "ERR2 "; break;
                case 0x7ff1: s = "ERR1 "; break;
                case 0x7ff0: s = "ERR0 "; break;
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
        /// Labels are padded to five characters, and readings are rounded to whole numbers after
        /// dividing by 100: 6540 gives 65. Used for AVL, humidity, its setpoint and the economizer
        /// OD value.
        /// </summary>
        private string SensorToText1(short val)
        {
            var ci = new System.Globalization.CultureInfo("en-us");
            var s = string.Empty;
            switch ((ushort)val)
            {
                case 0x7fff: s = "INIT "; break;
                case 0x7ffe: s = "     "; break;
                case 0x7ffd: s = "ERROR"; break;
                case 0x7ffc: s = "OPEN "; break;
                case 0x7ffb: s = "SHORT"; break;
                case 0x7ffa: s = "ABOVE"; break; // 5k, 5kh, temeh, 5temp1k, RH sensor I2C error, CO2, O2
                case 0x7ff9: s = "BELOW"; break; // 5k, 5kh, temeh, 5temp1k, RH sensor I2C error, CO2, O2
                case 0x7ff8: s = "N_COM"; break;
                case 0x7ff7: s = "WARMU"; break;
                case 0x7ff6: s = "ERR6 "; break;
                case 0x7ff5: s = "ERR5 "; break;
                case 0x7ff4: s = "ERR4 "; break;
                case 0x7ff3: s = "ERR3 "; break;
                case 0x7ff2: s = "ERR2 "; break;
                case 0x7ff1: s = "ERR1 "; break;
                case 0x7ff0: s = "ERR0 "; break;
                default:
                    s = (System.Convert.ToDouble(val) / 100).ToString("F0", ci);
                    break;
            }
            return s;
        }

        /// <summary>
        /// Prints the stored integer with no scaling, so -60 gives -60.
        /// </summary>
        private string DecimalToText(short val)
        {
            var ci = new System.Globalization.CultureInfo("en-us");
            return val.ToString("F0", ci);
        }

        /// <summary>
        /// Divides by 10 and keeps one decimal: 12345 gives 1234.5.
        /// </summary>
        private string I10ToText(uint val)
        {
            var ci = new System.Globalization.CultureInfo("en-us");
            return (System.Convert.ToDouble(val) / 10).ToString("F1", ci);
        }


        /// <summary>
        /// One letter per set bit, in the order of the tests rather than bit order, so bit
        /// 0x00080000 (e) comes before bit 0x400 (m) and 0x01000000 (n) before 0x00800000 (*);
        /// 0x00004041 gives OPh.
        /// </summary>
        private string StatusFlags()
        {
            var s = "";

            if ((m_statusFlags & 0x00000001) != 0)
                s += "O"; // DATA_LOG_ONOFF_STATUS            0x00000001
            if ((m_statusFlags & 0x00000002) != 0)
                s += "A"; // DATA_LOG_IN_ALARM_STATUS          0x00000002
            if ((m_statusFlags & 0x00000004) != 0)
                s += "W"; // DATA_LOG_IN_WARNING_STATUS        0x00000004
            if ((m_statusFlags & 0x00000008) != 0)
                s += "S"; // DATA_LOG_SHUTDOWN_STATUS          0x00000008
            if ((m_statusFlags & 0x00000010) != 0)
                s += "s"; // DATA_LOG_STANDBY_STATUS           0x00000010
            if ((m_statusFlags & 0x00000020) != 0)
                s += "T"; // DATA_LOG_SERVICE_MENU_STATUS      0x00000020
            if ((m_statusFlags & 0x00000040) != 0)
                s += "P"; // DATA_LOG_POST_TRIP_MENU_STATUS    0x00000040
            if ((m_statusFlags & 0x00000080) != 0)
                s += "w"; // DATA_LOG_WARMING_ACTIVE_STATUS    0x00000080
            if ((m_statusFlags & 0x00000100) != 0)
                s += "D"; // DATA_LOG_DEFROST_STATUS           0x00000100
            if ((m_statusFlags & 0x00000200) != 0)
                s += "F"; // DATA_LOG_OUTSIDE_RANGE_VIOLATION  0x00000200

            if ((m_statusFlags & 0x00080000) != 0)
                s += "e"; // DATA_LOG_ECO_PLUS_STATUS          0x00080000

            if ((m_statusFlags & 0x00000400) != 0)
                s += "m"; // DATA_LOG_ECO_MODE_STATUS          0x00000400
            if ((m_statusFlags & 0x00000800) != 0)
                s += "H"; // DATA_LOG_HUMIDIFIER_STATUS        0x00000800
            if ((m_statusFlags & 0x00001000) != 0)
                s += "E"; // DATA_LOG_DEHUMIDIFIER_STATUS      0x00001000
            if ((m_statusFlags & 0x00002000) != 0)
                s += "c"; // DATA_LOG_COMPRESSOR_STATUS        0x00002000
            if ((m_statusFlags & 0x00004000) != 0)
                s += "h"; // DATA_LOG_RH_CONTROLLIN_STATUS     0x00004000
            if ((m_statusFlags & 0x00008000) != 0)
                s += "U"; // DATA_LOG_USDA_SETPOINT_MODE       0x00008000
            if ((m_statusFlags & 0x00010000) != 0)
                s += "M"; // DATA_LOG_MODULATION_VALVES        0x00010000
            if ((m_statusFlags & 0x00020000) != 0)
                s += "C"; // DATA_LOG_CYLINDER_COOLNG          0x00020000
            if ((m_statusFlags & 0x00040000) != 0)
                s += "L"; // DATA_LOG_CO2_SENSOR_ERROR         0x00040000

            if ((m_statusFlags & 0x00100000) != 0)
                s += "j"; // DATA_LOG_SILENT_MODE_STATUS       0x00100000
            if ((m_statusFlags & 0x00200000) != 0)
                s += "J"; // DATA_LOG_SILENT_MODE_ACTIVE       0x00200000

            if ((m_statusFlags & 0x00400000) != 0)
                s += "b"; // DATA_LOG_BATTERY_MODE             0x00400000

            if ((m_statusFlags & 0x01000000) != 0)
                s += "n"; // DATA_LOG_WARMUP_POSSIBLE          0x01000000

            if ((m_statusFlags & 0x00800000) != 0)
                s += "*"; // DATA_LOG_ACTUALLY_SENSORS     0x00800000

            return s;
        }

        /// <summary>
        /// Letters for bits 0 to 6 in bit order; 0x0021 gives Ac.
        /// </summary>
        private string RunningFlags()
        {
            var s = "";

            if ((m_runningFlags & 0x0001) != 0)
                s += "A";
            if ((m_runningFlags & 0x0002) != 0)
                s += "B";
            if ((m_runningFlags & 0x0004) != 0)
                s += "H";
            if ((m_runningFlags & 0x0008) != 0)
                s += "E";
            if ((m_runningFlags & 0x0010) != 0)
                s += "e";
            if ((m_runningFlags & 0x0020) != 0)
                s += "c";
            if ((m_runningFlags & 0x0040) != 0)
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
        /// Builds the row with a leading comma: fixed temperature cells first, then optional groups
        /// in a fixed order, each present only while its static Settings flag is on at call time. A
        /// flag turned on by any record adds that cell to every row built afterward, so a record
        /// without the value still writes the cell as a blank label or spaces.
        /// </summary>
        protected override string GetTemperatureDataLines()
        {
            var line = new StringBuilder();
            line.Append(",");

            line.Append(SensorToText(m_setp));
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

            // The USDA probes use TemperatureSensorToText, so ini.showTempIn100 affects only these
            // cells.
            if (Settings.usda1ValueShow)
            {
                line.Append(",");
                line.Append(TemperatureSensorToText(m_usda1));
            }
            if (Settings.usda2ValueShow)
            {
                line.Append(",");
                line.Append(TemperatureSensorToText(m_usda2));
            }
            if (Settings.usda3ValueShow)
            {
                line.Append(",");
                line.Append(TemperatureSensorToText(m_usda3));
            }
            if (Settings.usda4ValueShow)
            {
                line.Append(",");
                line.Append(TemperatureSensorToText(m_usda4));
            }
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
            // AVL and humidity print as whole numbers through SensorToText1.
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
            // The economizer group writes two cells: superheat through SensorToText, and OD
            // rounded to a whole number through SensorToText1.
            if (Settings.ecovalveShow)
            {
                line.Append(",");
                line.Append(SensorToText(m_ecovalve_sh));

                line.Append(",");
                line.Append(SensorToText1(m_ecovalve_OD));
            }
            // The regulation and power-line groups write two cells each, with two spaces standing
            // in for an absent value.
            if (Settings.RegulationShow)
            {
                line.Append(",");
                if (m_modulation == 0x7ffe)
                    line.Append("  ");
                else
                    line.Append(DecimalToText(m_modulation));
                line.Append(",");
                if (m_eva_high_speed_pct == 0x7ffe)
                    line.Append("  ");
                else
                    line.Append(DecimalToText(m_eva_high_speed_pct));
            }
            if (Settings.PowerLineShow)
            {
                line.Append(",");
                if (m_voltage == 0x7ffe)
                    line.Append("  ");
                else
                    line.Append(DecimalToText(m_voltage));
                line.Append(",");
                if (m_frequency == 0x7ffe)
                    line.Append("  ");
                else
                    line.Append(DecimalToText(m_frequency));
            }
            // Power and the second counter each take one cell, a single space when absent.
            if (Settings.powerShow)
            {
                line.Append(",");
                if (m_power != 0xffff)
                    line.Append(I10ToText(m_power));
                else
                    line.Append(" ");
            }
            if (Settings.debugShow)
            {
                line.Append(",");
                if (m_power_real != 0xffff)
                    line.Append(I10ToText(m_power_real));
                else
                    line.Append(" ");
            }
            // The row ends with the status letters and then the running letters.
            line.Append(",");
            line.Append(StatusFlags());

            line.Append(",");
            line.Append(RunningFlags());

            return line.ToString();
        }
    }
}
