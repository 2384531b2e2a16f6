/*
 * Turns raw event-log records into one line of display text each. Each sealed class reads
 * big-endian fields from byte offset 8 onward in its constructor and stores them in readonly
 * fields. Its Get...Text method builds the line, GetEventDataLines wraps that line in a
 * one-element array, and GetEventSubNumber returns 0 for each class. Constructors swallow every
 * exception, so a record too short for its layout gives an event whose unread fields stay zero or
 * null instead of failing. Only the defrost-end class keeps state across instances: a static end
 * time links each record to the one built before it.
 */
using System;
using System.Text;
using System.Globalization;

namespace MPx2LogView
{
    internal sealed class MPxLogStatusEvent : MPxEvent
    {
        private readonly uint m_state;
        public MPxLogStatusEvent(Byte[] data, int numBytes)
            : base(data, "Log status")
        {
            // Any exception, such as an index past the end of a short buffer, is swallowed here;
            // m_state then stays 0 and the text falls to the default branch.
            try
            {
                // Bytes 8–11 form a big-endian 32-bit code, so 00 00 00 02 gives 2, which is
                // reported as a factory-reset clear. Each byte is widened to uint before shifting,
                // so a top byte of 0x80 or more cannot turn into a negative int.
                m_state = (uint)data[8] << 24 | (uint)data[9] << 16 | (uint)data[10] << 8 | (uint)data[11];
            }
            catch (Exception)
            {
            }
        }

        public String GetLogText()
        {
            String txt = "Eventlog status: ";

            switch (m_state)
            {
                case 1: txt += "Cleared by user"; break;
                case 2: txt += "Cleared by factory reset"; break;
                // Every code other than 1 or 2 lands here, including the 0 left by a failed parse.
                default: txt += "No defined"; break;
            }

            return txt;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[]{
                    GetLogText()
            };
        }
    }

    internal sealed class MPxCorrectionFactorEvent : MPxEvent
    {
        private readonly byte m_typeId;
        private readonly sbyte m_correctionA;
        private readonly sbyte m_correctionB;
        private readonly sbyte m_correctionC;
        private readonly sbyte m_correctionD;
        public MPxCorrectionFactorEvent(Byte[] data, int numBytes)
            : base(data, "Correction factor")
        {
            try
            {
                // Bytes 9–12 are reinterpreted as signed, so 0xF6 becomes -10.
                m_typeId = data[8];
                m_correctionA = (sbyte)data[9];
                m_correctionB = (sbyte)data[10];
                m_correctionC = (sbyte)data[11];
                m_correctionD = (sbyte)data[12];
            }
            catch (Exception)
            {
            }
        }

        public String GetLogText()
        {
            String txt = "Correction factor ";

            // All four at zero is shown as a reset rather than as four 0.0 values; a record too
            // short to reach byte 9 also reads as all zero and prints this way.
            if (m_correctionA == 0 &&
                m_correctionB == 0 &&
                m_correctionC == 0 &&
                m_correctionD == 0)
            {
                txt += "cleared / reset";
            }
            else
            {
                // Each signed value is divided by 100 and printed with one decimal: 127 → 1.27 →
                // "1.3", and -10 → "-0.1". These String.Format calls use the current culture,
                // unlike the en-US formatting elsewhere in this file, so the decimal separator
                // follows the machine.
                txt += String.Format(": {0:0.0} ", Convert.ToDouble(m_correctionA) / 100.0);
                txt += String.Format("{0:0.0} ", Convert.ToDouble(m_correctionB) / 100.0);
                txt += String.Format("{0:0.0} ", Convert.ToDouble(m_correctionC) / 100.0);
                txt += String.Format("{0:0.0} [C]", Convert.ToDouble(m_correctionD) / 100.0);
            }

            return txt;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[]{
                    GetLogText()
            };
        }
    }

    internal sealed class MPxCurrentEvent : MPxEvent
    {
        private readonly UInt16 m_type;
        private readonly Int16 m_current;
        private readonly Int16 m_currentPh1;
        private readonly Int16 m_currentPh2;
        private readonly Int16 m_currentPh3;
        private readonly Int16 m_voltage;
        private readonly Int16 m_frequency;
        private readonly byte m_direction;
        private readonly UInt16 m_pmRunningFlags;
        public MPxCurrentEvent(Byte[] data, int numBytes)
            : base(data, "Current")
        {
            try
            {
                // Nine fields sit big-endian in bytes 8–24. The explicit Int16 casts wrap
                // (unchecked by default), so bytes FF 9C give -100, which prints as "-10.0A".
                m_type = (UInt16)(data[8] << 8 | data[9]);
                m_current = (Int16)(data[10] << 8 | data[11]);
                m_currentPh1 = (Int16)(data[12] << 8 | data[13]);
                m_currentPh2 = (Int16)(data[14] << 8 | data[15]);
                m_currentPh3 = (Int16)(data[16] << 8 | data[17]);
                m_voltage = (Int16)(data[18] << 8 | data[19]);
                m_frequency = (Int16)(data[20] << 8 | data[21]);
                m_direction = data[22];
                m_pmRunningFlags = (UInt16)(data[23] << 8 | data[24]);
            }
            catch (Exception)
            {
            }
        }

        public String GetLogText()
        {
            // A fixed en-US culture keeps the decimal separator a period on every machine.
            CultureInfo cinfo = new CultureInfo("en-us");

            String txt = "";
            // Currents are divided by 10 and shown with one decimal, so 123 prints as "12.3A".
            txt += String.Format("CURR: {0}A ",
                (Convert.ToDouble(m_current) / 10.0).ToString("F1", cinfo));
            txt += String.Format("PH1: {0}A ",
                (Convert.ToDouble(m_currentPh1) / 10.0).ToString("F1", cinfo));
            txt += String.Format("PH2: {0}A ",
                (Convert.ToDouble(m_currentPh2) / 10.0).ToString("F1", cinfo));
            txt += String.Format("PH3: {0}A ",
                (Convert.ToDouble(m_currentPh3) / 10.0).ToString("F1", cinfo));
            // Voltage and frequency are also divided by 10 but shown with F0, so 2304 prints as
            // "230V" and 500 as "50Hz".
            txt += String.Format("VOLT: {0}V ",
                (Convert.ToDouble(m_voltage) / 10.0).ToString("F0", cinfo));
            txt += String.Format("FREQ: {0}Hz ",
                (Convert.ToDouble(m_frequency) / 10.0).ToString("F0", cinfo));

            txt += "| " + Utils.FlagsToString(m_type);

            // The running flags are appended only when they differ from the type flags, so an
            // identical set is not printed twice.
            if (m_type != m_pmRunningFlags)
                txt += "| " + Utils.FlagsToString(m_pmRunningFlags);

            return txt;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[]{
                    GetLogText()
            };
        }
    }

    internal sealed class MPxProbeStatusEvent : MPxEvent
    {
        private readonly Int16 m_setp;
        private readonly Int16 m_ret;
        private readonly Int16 m_sup;
        private readonly Int16 m_eva;
        private readonly Int16 m_con;
        private readonly Int16 m_comp;
        private readonly Int16 m_amb;
        private readonly Int16 m_spare;
        private readonly Int16 m_suctionPressure;
        private readonly Int16 m_dischargePressure;
        private readonly Int16 m_co2Level;
        private readonly Int16 m_o2Level;
        private readonly Int16 m_humidity;
        private readonly Int16 m_avl;
        public MPxProbeStatusEvent(Byte[] data, int numBytes)
            : base(data, "Probe status")
        {
            try
            {
                // Fourteen signed big-endian 16-bit readings occupy bytes 8–35 in declaration
                // order.
                m_setp = (Int16)(data[8] << 8 | data[9]);
                m_ret = (Int16)(data[10] << 8 | data[11]);
                m_sup = (Int16)(data[12] << 8 | data[13]);
                m_eva = (Int16)(data[14] << 8 | data[15]);
                m_con = (Int16)(data[16] << 8 | data[17]);
                m_comp = (Int16)(data[18] << 8 | data[19]);
                m_amb = (Int16)(data[20] << 8 | data[21]);
                m_spare = (Int16)(data[22] << 8 | data[23]);
                m_suctionPressure = (Int16)(data[24] << 8 | data[25]);
                m_dischargePressure = (Int16)(data[26] << 8 | data[27]);
                m_co2Level = (Int16)(data[28] << 8 | data[29]);
                m_o2Level = (Int16)(data[30] << 8 | data[31]);
                m_humidity = (Int16)(data[32] << 8 | data[33]);
                m_avl = (Int16)(data[34] << 8 | data[35]);
            }
            catch (Exception)
            {
            }
        }

        public String GetLogText()
        {
            String txt = "";

            // Each reading is handed to Utils.SensorToText together with 100. The labels and their
            // order here fix the layout of the displayed line.
            txt += String.Format("RET: {0} ", Utils.SensorToText(m_ret, 100));
            txt += String.Format("SUP: {0} ", Utils.SensorToText(m_sup, 100));
            txt += String.Format("EVA: {0} ", Utils.SensorToText(m_eva, 100));
            txt += String.Format("CON: {0} ", Utils.SensorToText(m_con, 100));
            txt += String.Format("COMP: {0} ", Utils.SensorToText(m_comp, 100));
            txt += String.Format("AMB: {0} ", Utils.SensorToText(m_amb, 100));
            txt += String.Format("SUC.P: {0} ", Utils.SensorToText(m_suctionPressure, 100));
            txt += String.Format("DIS.P: {0} ", Utils.SensorToText(m_dischargePressure, 100));
            txt += String.Format("CO2: {0} ", Utils.SensorToText(m_co2Level, 100));
            txt += String.Format("O2: {0} ", Utils.SensorToText(m_o2Level, 100));
            txt += String.Format("HUM: {0} ", Utils.SensorToText(m_humidity, 100));
            txt += String.Format("AVL: {0} ", Utils.SensorToText(m_avl, 100));

            return txt;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[]{
                    GetLogText()
            };
        }
    }

    internal sealed class MPxDefrostEndEvent : MPxEvent
    {
        private readonly UInt32 m_startTime;
        private readonly UInt16 m_status;
        private readonly Int16 m_eva;
        private readonly TimeSpan m_interval;
        private readonly TimeSpan m_duration;
        /// <summary>
        /// Shared by every end event, this holds the time of the most recently constructed one. It
        /// starts from a fixed initial value, so the first event's interval is measured from that
        /// value.
        /// </summary>
        static private DateTime m_LastEndTime = new DateTime(2000, 1, 1);
        public MPxDefrostEndEvent(Byte[] data, int numBytes)
            : base(data, "Defrost")
        {
            try
            {
                m_startTime = (uint)data[8] << 24 | (uint)data[9] << 16 | (uint)data[10] << 8 | (uint)data[11];
                m_status = (UInt16)(data[12] << 8 | data[13]);
                m_eva = (Int16)(data[14] << 8 | data[15]);
                // Interval is the gap since the previous end event, and Duration is the span from
                // the recorded start time to this event. Building events out of log order, or
                // building one twice, changes both values.
                m_interval = m_eventDateTime - m_LastEndTime;
                m_duration = m_eventDateTime - Utils.ToDateTime(m_startTime);
                // This is updated last, so a record that throws while reading bytes 8–15 leaves
                // the previous end time in place for the next event.
                m_LastEndTime = m_eventDateTime;
            }
            catch (Exception)
            {
            }
        }

        public String GetDefrostEndText()
        {
            CultureInfo cinfo = new CultureInfo("en-us");

            String txt = "Defrost end. ";

            // Only status 1 adds a note; any other value adds nothing.
            switch (m_status)
            {
                case 1: txt += "(Duration to long) "; break;
            }

            txt += String.Format("Start time: {0} ",
                Utils.ToDateTime(m_startTime).ToString(Settings.stdDateTimeFormat,
                System.Globalization.DateTimeFormatInfo.InvariantInfo));

            // The evaporator reading is divided by 100 with two decimals, so -512 prints as
            // "-5.12".
            txt += String.Format("EVA: {0} [C]",
                    (Convert.ToDouble(m_eva) / 100.0).ToString("F2", cinfo));

            // Interval and duration are appended only when this ini setting is on.
            // TimeSpan.ToString uses the constant format, for example "06:30:00" for six and a
            // half hours.
            if (ini.eventlogShowDefrostInterval)
            {
                txt += String.Format(" Interval: {0} Duration: {1}",
                    m_interval.ToString(), m_duration.ToString());
            }

            return txt;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[]{
                    GetDefrostEndText()
            };
        }
    }

    internal sealed class MPxDefrostStartEvent : MPxEvent
    {
        private readonly byte m_type;
        private readonly Int16 m_ret;
        private readonly Int16 m_sup;
        private readonly Int16 m_eva;
        public MPxDefrostStartEvent(Byte[] data, int numBytes)
            : base(data, "Defrost")
        {
            try
            {
                // The type byte is read from offset 9 and the readings start at 10; only type 1 is
                // marked as extended.
                m_type = data[9];
                m_ret = (Int16)(data[10] << 8 | data[11]);
                m_sup = (Int16)(data[12] << 8 | data[13]);
                m_eva = (Int16)(data[14] << 8 | data[15]);
            }
            catch (Exception)
            {
            }
        }

        public String GetDefrostStartText()
        {
            CultureInfo cinfo = new CultureInfo("en-us");

            String txt = "Defrost start. ";

            switch (m_type)
            {
                case 1: txt += "(Extended) "; break;
            }

            // Readings are divided by 100 with two decimals, so 450 prints as "4.50". All three
            // share the single [C] suffix added at the end.
            txt += String.Format("RET: {0} ",
                (Convert.ToDouble(m_ret) / 100.0).ToString("F2", cinfo));
            txt += String.Format("SUP: {0} ",
                (Convert.ToDouble(m_sup) / 100.0).ToString("F2", cinfo));
            txt += String.Format("EVA: {0} ",
                (Convert.ToDouble(m_eva) / 100.0).ToString("F2", cinfo));
            txt += "[C]";

            return txt;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[]{
                    GetDefrostStartText()
            };
        }
    }

    internal sealed class MPxTripStartEvent : MPxEvent
    {
        /// <summary>
        /// No payload is read, so the text is fixed.
        /// </summary>
        public MPxTripStartEvent(Byte[] data, int numBytes)
            : base(data, "Trip start")
        {
        }

        public String GetTripStartText()
        {
            return "Trip start";
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[]{
                    GetTripStartText()
            };
        }
    }

    internal sealed class MPxHeaderInfoEvent : MPxEvent
    {
        private readonly String m_containerId;
        private readonly UInt16 m_versionMajor;
        private readonly UInt16 m_versionMinor;
        private readonly UInt16 m_versionRevision;
        private readonly UInt16 m_versionBuild;
        private readonly byte m_unitType;
        public MPxHeaderInfoEvent(Byte[] data, int numBytes)
            : base(data, "Header info")
        {
            try
            {
                m_containerId = Encoding.UTF8.GetString(data, 8, 11);
                m_versionMajor = (UInt16)(data[19] << 8 | data[20]);
                m_versionMinor = (UInt16)(data[21] << 8 | data[22]);
                m_versionRevision = (UInt16)(data[23] << 8 | data[24]);
                m_versionBuild = (UInt16)(data[25] << 8 | data[26]);
                m_unitType = data[27];
            }
            catch (Exception)
            {
            }
        }

        public String GetHeaderInfoText()
        {
            String txt = "";
            // If parsing stopped before the ID was read, m_containerId is null; string
            // concatenation treats null as empty, so the line still starts with "ID: ".
            txt += "ID: " + m_containerId;
            txt += String.Format(" Ver: {0}.{1}.{2}.{3}",
                m_versionMajor, m_versionMinor, m_versionRevision, m_versionBuild);
            txt += " Unit type: ";
            txt += Text.UnitTypeText(m_unitType);

            return txt;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[]{
                    GetHeaderInfoText()
            };
        }
    }
}
