/*
 * Decodes a Smart PTI log record into status, timing, test flags, sensor readings and component
 * currents, then renders them as report text. The constructor reads fixed offsets 8 to 85 inside a
 * try block that swallows any exception, so a short record leaves every later field zero.
 * GetLogText names the record type for the event line. GetPtiDataLines builds the full report only
 * for type 0, returning one comma-separated line of quoted fields per section.
 */
using System;

namespace MPx2LogView
{
    internal sealed class MPxSmartPtiEvent:
        MPxEvent
    {
        private readonly UInt16 m_typeId;
        private readonly UInt16 m_versionMajor;
        private readonly UInt16 m_versionMinor;
        private readonly UInt16 m_versionRevision;
        private readonly UInt16 m_versionBuild;
        private readonly UInt32 m_ptiStart;
        private readonly UInt32 m_ptiEnd;
        private readonly UInt32 m_testsPassed;
        private readonly Int16 m_voltage;
        private readonly Int16 m_frequency;
        private readonly Int16[] m_biasCurrent;
        private readonly Int16[] m_heaterCurrent;
        private readonly Int16[] m_condCurrent;
        private readonly Int16[] m_evaLowCurrent;
        private readonly Int16[] m_evaHighCurrent;
        private readonly Int16[] m_compCurrent;
        private readonly Int16 m_ambient;
        private readonly Int16 m_cond;
        private readonly Int16 m_highPressure;
        private readonly Int16 m_sup;
        private readonly Int16 m_ret;
        private readonly Int16 m_eva;
        private readonly Int16 m_auxa;
        private readonly Int16 m_auxb;
        private readonly Int16 m_auxc;
        private readonly Int16 m_auxd;
        private readonly Int16 m_avl;
        private readonly Int16 m_rh;
        private readonly Int16 m_lowPressure;
        private readonly Int16 m_co2;
        private readonly Int16 m_o2;

        public MPxSmartPtiEvent(Byte[] data, Int32 numBytes) :
            base(data, "Smart PTI")
        {
            // The arrays are created before the try block, so even a record too short to fill them
            // leaves four-element arrays that GetPtiDataLines can index 0 to 3 without checks.
            m_biasCurrent = new Int16[4];
            m_heaterCurrent = new Int16[4];
            m_condCurrent = new Int16[4];
            m_evaLowCurrent = new Int16[4];
            m_evaHighCurrent = new Int16[4];
            m_compCurrent = new Int16[4];
            try
            {
                // Offset 8 is the first byte read; offsets 0 to 7 are not read by this class.
                m_typeId = data[8];
                // Four big-endian 16-bit version parts sit at offsets 9 to 16, and all four are
                // printed later, even a zero build.
                m_versionMajor = (UInt16) ((data[9] << 8) | data[10]);
                m_versionMinor = (UInt16) ((data[11] << 8) | data[12]);
                m_versionRevision = (UInt16) ((data[13] << 8) | data[14]);
                m_versionBuild = (UInt16) ((data[15] << 8) | data[16]);
                // Start and end times are big-endian 32-bit values at 17 to 20 and 21 to 24,
                // converted to dates only when the report is built.
                m_ptiStart = (UInt32) (data[17] << 24 | data[18] << 16 | data[19] << 8 | data[20]);
                m_ptiEnd = (UInt32) (data[21] << 24 | data[22] << 16 | data[23] << 8 | data[24]);
                // This bit mask at 25 to 28 uses bits 1 to 20 to mark which tests were executed.
                m_testsPassed = (UInt32) (data[25] << 24 | data[26] << 16 | data[27] << 8 | data[28]);
                // The Int16 cast makes readings at or above 0x8000 negative, so bytes 0xFF, 0xFE
                // give -2.
                m_voltage = (Int16) ((data[29] << 8) | data[30]);
                // Frequency and every current entry are single unsigned bytes, so each lies in 0
                // to 255.
                m_frequency = data[31];
                // Six groups of four bytes fill offsets 32 to 55, in the order bias, heater,
                // condenser, evaporator low, evaporator high and compressor.
                m_biasCurrent[0] = data[32];
                m_biasCurrent[1] = data[33];
                m_biasCurrent[2] = data[34];
                m_biasCurrent[3] = data[35];
                m_heaterCurrent[0] = data[36];
                m_heaterCurrent[1] = data[37];
                m_heaterCurrent[2] = data[38];
                m_heaterCurrent[3] = data[39];
                m_condCurrent[0] = data[40];
                m_condCurrent[1] = data[41];
                m_condCurrent[2] = data[42];
                m_condCurrent[3] = data[43];
                m_evaLowCurrent[0] = data[44];
                m_evaLowCurrent[1] = data[45];
                m_evaLowCurrent[2] = data[46];
                m_evaLowCurrent[3] = data[47];
                m_evaHighCurrent[0] = data[48];
                m_evaHighCurrent[1] = data[49];
                m_evaHighCurrent[2] = data[50];
                m_evaHighCurrent[3] = data[51];
                m_compCurrent[0] = data[52];
                m_compCurrent[1] = data[53];
                m_compCurrent[2] = data[54];
                m_compCurrent[3] = data[55];
                // Fifteen signed big-endian 16-bit readings fill offsets 56 to 85, the last bytes
                // read.
                m_ambient = (Int16)((data[56] << 8) | data[57]);
                m_cond = (Int16)((data[58] << 8) | data[59]);
                m_highPressure = (Int16)((data[60] << 8) | data[61]);
                m_sup = (Int16)((data[62] << 8) | data[63]);
                m_ret = (Int16)((data[64] << 8) | data[65]);
                m_eva = (Int16)((data[66] << 8) | data[67]);
                m_auxa = (Int16)((data[68] << 8) | data[69]);
                m_auxb = (Int16)((data[70] << 8) | data[71]);
                m_auxc = (Int16)((data[72] << 8) | data[73]);
                m_auxd = (Int16)((data[74] << 8) | data[75]);
                m_avl = (Int16)((data[76] << 8) | data[77]);
                m_rh = (Int16)((data[78] << 8) | data[79]);
                m_lowPressure = (Int16)((data[80] << 8) | data[81]);
                m_co2 = (Int16)((data[82] << 8) | data[83]);
                m_o2 = (Int16)((data[84] << 8) | data[85]);
            }
            catch (Exception)
            {
            }
            // This flag is set even when parsing stopped early.
            m_ptiDataReady = true;
        }

        public string GetLogText()
        {
            // Type 0 gives "Smart PTI log.", 1 gives "Smart PTI bypassed." and 5 gives "Smart PTI
            // - type:5".
            string text = "Smart PTI";
            switch (m_typeId)
            {
                case 0:
                    text += " log.";
                    break;
                case 1:
                    text += " bypassed.";
                    break;
                default:
                    text += " - type:" + m_typeId.ToString();
                    break;
            }
            return text;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new string[]
                       {
                           GetLogText()
                       };
        }

        protected override string[]
            GetPtiDataLines()
        {
            // Only type 0 has a report; a bypassed or unknown type yields one empty line.
            if (m_typeId != 0)
                return new string[]{string.Empty};
            
            // The report is built as one string with this marker between sections and split on it
            // at the end, so each section becomes one array element; the marker text must not
            // appear inside any field.
            string[] newLine = new string[]{"$#NL#"};
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            // Each section starts with its quoted title and continues with comma-prefixed quoted
            // fields.
            stringBuilder.AppendFormat("\"General status\"");
            // The status is the literal PASSED and is not derived from m_testsPassed.
            stringBuilder.AppendFormat(",\"Status:        PASSED\"");
            // Formatting with Settings.logDateTimeFormat and the invariant culture keeps the dates
            // independent of the machine's locale.
            stringBuilder.AppendFormat(",\"Start time:    {0}\"", Utils.ToDateTime(m_ptiStart).ToString(Settings.logDateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo));
            stringBuilder.AppendFormat(",\"End time:      {0}\"", Utils.ToDateTime(m_ptiEnd).ToString(Settings.logDateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo));
            stringBuilder.AppendFormat(",\"Program version: {0}.{1}.{2}.{3}\"", m_versionMajor, m_versionMinor, m_versionRevision, m_versionBuild);
            stringBuilder.Append(newLine[0]);
            stringBuilder.AppendFormat("\"Power source and control system\"");
            // The second SensorToText argument varies by field. It is 1 here and for ventilation,
            // humidity, CO2 and O2. It is 100 for ambient, condenser, supply, return, evaporator
            // and both pressures. It is 10 for the USDA, cargo and current values.
            stringBuilder.AppendFormat(",\"Line voltage:    {0}V @ {1}Hz\"", Utils.SensorToText(m_voltage, 1), Utils.SensorToText(m_frequency, 1));
            stringBuilder.Append(newLine[0]);
            stringBuilder.AppendFormat("\"Test performed:\"");
            // Bits 0x2 to 0x100000 map in order to the twenty tests below, and bit 0x1 is not
            // consulted; m_testsPassed = 0x6, for example, marks Alarm Active and Probe test
            // EXECUTED and every other test OMITTED.
            stringBuilder.AppendFormat(",\"Alarm Active:                      {0}\"", ((m_testsPassed & 0x00000002) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Probe test:                        {0}\"", ((m_testsPassed & 0x00000004) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"All Off test:                      {0}\"", ((m_testsPassed & 0x00000008) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Heating element test:              {0}\"", ((m_testsPassed & 0x00000010) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Power line test:                   {0}\"", ((m_testsPassed & 0x00000020) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Condenser fan test:                {0}\"", ((m_testsPassed & 0x00000040) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Outside sensor stable:             {0}\"", ((m_testsPassed & 0x00000080) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Outside sensor test:               {0}\"", ((m_testsPassed & 0x00000100) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Reverse Direction test:            {0}\"", ((m_testsPassed & 0x00000200) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"High pressure cut out test:        {0}\"", ((m_testsPassed & 0x00000400) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"High pressure cut in test:         {0}\"", ((m_testsPassed & 0x00000800) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Pressure sensor test:              {0}\"", ((m_testsPassed & 0x00001000) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Compressor test:                   {0}\"", ((m_testsPassed & 0x00002000) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Digital valve test:                {0}\"", ((m_testsPassed & 0x00004000) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Economizer valve test:             {0}\"", ((m_testsPassed & 0x00008000) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Evaporator fan low speed test:     {0}\"", ((m_testsPassed & 0x00010000) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Evaporator fan high speed test:    {0}\"", ((m_testsPassed & 0x00020000) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Inside sensor stable:              {0}\"", ((m_testsPassed & 0x00040000) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Return vs. Evaporator sensor test: {0}\"", ((m_testsPassed & 0x00080000) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.AppendFormat(",\"Return vs. Supply sensor test:     {0}\"", ((m_testsPassed & 0x00100000) == 0) ? "OMITTED" : "EXECUTED");
            stringBuilder.Append(newLine[0]);
            stringBuilder.AppendFormat("\"Outside container\"");
            // Ambient and condenser are always written whatever their value, while high pressure
            // depends on a cut-off.
            stringBuilder.AppendFormat(",\"Ambient:           {0} C\"", Utils.SensorToText(m_ambient, 100));
            stringBuilder.AppendFormat(",\"Condenser:         {0} C\"", Utils.SensorToText(m_cond, 100));
            // Readings from 32752 to 32767, the top sixteen Int16 values, drop the field from the
            // report; the same cut-off applies to every optional reading below.
            if (m_highPressure < 32752)
                stringBuilder.AppendFormat(",\"High Pressure:     {0} BarR\"", Utils.SensorToText(m_highPressure, 100));
            stringBuilder.Append(newLine[0]);
            stringBuilder.AppendFormat("\"Inside container\"");
            // Supply, return and evaporator have no cut-off and are printed whatever their value.
            stringBuilder.AppendFormat(",\"Supply:            {0} C\"", Utils.SensorToText(m_sup, 100));
            stringBuilder.AppendFormat(",\"Return:            {0} C\"", Utils.SensorToText(m_ret, 100));
            stringBuilder.AppendFormat(",\"Evaporator:        {0} C\"", Utils.SensorToText(m_eva, 100));
            if (m_auxa < 32752)
                stringBuilder.AppendFormat(",\"USDA 1:            {0} C\"", Utils.SensorToText(m_auxa, 10));
            if (m_auxb < 32752)
                stringBuilder.AppendFormat(",\"USDA 2:            {0} C\"", Utils.SensorToText(m_auxb, 10));
            if (m_auxc < 32752)
                stringBuilder.AppendFormat(",\"USDA 3:            {0} C\"", Utils.SensorToText(m_auxc, 10));
            if (m_auxd < 32752)
                stringBuilder.AppendFormat(",\"Cargo:             {0} C\"", Utils.SensorToText(m_auxd, 10));
            if (m_lowPressure < 32752)
                stringBuilder.AppendFormat(",\"Low Pressure       {0} BarR\"", Utils.SensorToText(m_lowPressure, 100));
            if (m_avl < 32752)
                stringBuilder.AppendFormat(",\"Air Ventilation:   {0} CMH\"", Utils.SensorToText(m_avl, 1));
            if (m_rh < 32752)
                stringBuilder.AppendFormat(",\"Relative Humidity: {0} %\"", Utils.SensorToText(m_rh, 1));
            if (m_co2 < 32752)
                stringBuilder.AppendFormat(",\"Co2:               {0} %\"", Utils.SensorToText(m_co2, 1));
            if (m_o2 < 32752)
                stringBuilder.AppendFormat(",\"O2:                {0} %\"", Utils.SensorToText(m_o2, 1));
            stringBuilder.Append(newLine[0]);
            stringBuilder.AppendFormat("\"Components\"");
            // Each component line shows its four current bytes, with the fourth in brackets.
            stringBuilder.AppendFormat(",\"Compressor:                {0}A {1}A {2}A [{3}A]\"", Utils.SensorToText(m_compCurrent[0], 10), Utils.SensorToText(m_compCurrent[1], 10), Utils.SensorToText(m_compCurrent[2], 10), Utils.SensorToText(m_compCurrent[3], 10));
            stringBuilder.AppendFormat(",\"Evaporator fan low speed:  {0}A {1}A {2}A [{3}A]\"", Utils.SensorToText(m_evaLowCurrent[0], 10), Utils.SensorToText(m_evaLowCurrent[1], 10), Utils.SensorToText(m_evaLowCurrent[2], 10), Utils.SensorToText(m_evaLowCurrent[3], 10));
            stringBuilder.AppendFormat(",\"Evaporator fan high speed: {0}A {1}A {2}A [{3}A]\"", Utils.SensorToText(m_evaHighCurrent[0], 10), Utils.SensorToText(m_evaHighCurrent[1], 10), Utils.SensorToText(m_evaHighCurrent[2], 10), Utils.SensorToText(m_evaHighCurrent[3], 10));
            stringBuilder.AppendFormat(",\"Condenser fan:             {0}A {1}A {2}A [{3}A]\"", Utils.SensorToText(m_condCurrent[0], 10), Utils.SensorToText(m_condCurrent[1], 10), Utils.SensorToText(m_condCurrent[2], 10), Utils.SensorToText(m_condCurrent[3], 10));
            stringBuilder.AppendFormat(",\"Heater:                    {0}A {1}A {2}A [{3}A]\"", Utils.SensorToText(m_heaterCurrent[0], 10), Utils.SensorToText(m_heaterCurrent[1], 10), Utils.SensorToText(m_heaterCurrent[2], 10), Utils.SensorToText(m_heaterCurrent[3], 10));
            // The last section ends with a quoted single space and no trailing marker, so the
            // split yields exactly six elements, one per section.
            stringBuilder.Append(",\" \"");
            // StringSplitOptions.None keeps every piece, so the element count always equals the
            // marker count plus one.
            return stringBuilder.ToString().Split(newLine, System.StringSplitOptions.None);
        }
    }
}
