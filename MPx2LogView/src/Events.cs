/*
 * Decodes raw MPx log records into event objects and renders them as text. Each class derives from
 * MPxEvent, reads its fields from the byte array in its constructor and keeps them readonly
 * afterwards. Multi-byte values are big-endian and the payload mostly starts at offset 8. Every
 * class returns text lines through GetEventDataLines. The PTI start and end events also override
 * GetPtiDataLines and set the inherited m_ptiDataReady flag. The PTI, battery and software
 * constructors parse inside a catch-all, so a truncated record yields a partly filled event; the
 * text and watch-changed constructors have no such guard.
 */
using System;
using System.Text;
using System.Globalization;

namespace MPx2LogView
{
    /// <summary>
    /// Records a time-stamp marker with no payload of its own: numBytes and the bytes past the
    /// header go unread, and its text is fixed.
    /// </summary>
    internal sealed class MPxTimeStampEvent : MPxEvent
    {
        public MPxTimeStampEvent(byte[] data, int numBytes) : base(data, "Time stamp")
        {
        }

        public string GetLogText()
        {
            return "Stamp";
        }

        /// <summary>
        /// Returns 0, as every event class in this file does; none of these classes varies the sub
        /// number.
        /// </summary>
        protected override ushort GetEventSubNumber()
        {
            return 0;
        }

        /// <summary>
        /// Wraps the single text line in a one-element array, the shape every class here returns
        /// from this override.
        /// </summary>
        protected override string[] GetEventDataLines()
        {
            return new string[] {GetLogText()};
        }
    }
    /// <summary>
    /// Carries free text taken from the record payload and decoded as UTF-8.
    /// </summary>
    internal sealed class MPxPassThroughTextEvent : MPxEvent
    {
        private readonly string m_data;

        public MPxPassThroughTextEvent(byte[] data, int numBytes) :
            base(data, "Text")
        {
            // Decodes numBytes - 4 bytes starting at offset 8; for numBytes 20 that is bytes 8
            // through 23. There is no try block, so if offset plus count runs past the array end
            // the GetString call throws out of the constructor.
            m_data = Encoding.UTF8.GetString(data, 8, numBytes - 4);
        }

        protected override ushort GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new string[] {m_data};
        }
    }
    /// <summary>
    /// Decodes a PTI end record: test type, program version, phase timestamps, currents, per-phase
    /// temperatures, status bit fields and a block of sensor test readings, then formats them as
    /// report sections.
    /// </summary>
    internal sealed class MPxPTIEndEvent : MPxEvent
    {
		/// <summary>
		/// Test type read from bytes 8–9; values 0 to 5 select both the log label and which
		/// optional report sections GetPtiDataLines adds.
		/// </summary>
		private readonly UInt16 m_typeId;

        private readonly UInt16 m_versionMajor;
		private readonly UInt16 m_versionMinor;
		private readonly UInt16 m_versionRevision;
		private readonly UInt16 m_versionBuild;
        private readonly byte m_logtype;

        /// <summary>
        /// Flag byte that is tested only for the GeneralError bit.
        /// </summary>
        private readonly MPxPtiGeneralError m_generalStatus;
		/// <summary>
		/// Phase timestamps stored as 32-bit values and turned into dates by Utils.ToDateTime when
		/// printed; a zero chill start, chill end or freeze start makes the matching section print
		/// "Skipped".
		/// </summary>
		private readonly UInt32 m_ptiStart; 
		private readonly UInt32 m_chillStart; 
		private readonly UInt32 m_chillArrival; 
		private readonly UInt32 m_chillEnd; 
		private readonly UInt32 m_freezeStart; 
		private readonly UInt32 m_freezeEnd; 

		/// <summary>
		/// Voltage, frequency and ambient are single signed 16-bit readings, not arrays.
		/// </summary>
		private readonly Int16 m_voltage; 
		/// <summary>
		/// Each current array holds three readings printed side by side on one "A" line.
		/// </summary>
		private readonly Int16[] m_compCurrent; 
		private readonly Int16[] m_evaLowCurrent; 
		private readonly Int16[] m_evaHighCurrent; 
		private readonly Int16[] m_condCurrent; 
		private readonly Int16[] m_heaterCurrent; 

		private readonly Int16 m_frequency; 
		private readonly Int16 m_ambient; 

		/// <summary>
		/// Six temperatures per phase point; when printed, indices 0–2 are labelled SUP, RET and
		/// AMB and indices 3–5 USDA1 to USDA3.
		/// </summary>
		private readonly Int16[] m_chillStartTemp;
		private readonly Int16[] m_chillArrivalTemp;
		private readonly Int16[] m_chillEndTemp;
		private readonly Int16[] m_freezeStartTemp;
		private readonly Int16[] m_freezeEndTemp;

		/// <summary>
		/// 32-bit bit fields tested against named flags; m_controlStatus is checked only for
		/// DefrostTooLong.
		/// </summary>
		private readonly MPxPtiSensorError m_sensorStatus;
		private readonly MPxPtiControlError m_controlStatus;
		/// <summary>
		/// Divided by 3600 to print run hours.
		/// </summary>
		private readonly UInt32 m_runtime;

		/// <summary>
		/// Seventeen readings that the constructor presets to 32766 before reading the payload, so
		/// slots the record does not reach keep that value.
		/// </summary>
		private readonly Int16[] m_sensorTestReadings;

        public MPxPTIEndEvent(byte[] data, int numBytes) :
            base(data, "PTI end")
        {
			// The arrays are allocated before the try, so they are never null even when parsing
			// stops early. If parsing stops before the preset loop, all seventeen test readings
			// stay 0, which passes the below-32752 checks in GetPtiDataLines.
			m_compCurrent = new Int16[3];
			m_evaLowCurrent = new Int16[3];
			m_evaHighCurrent = new Int16[3];
			m_condCurrent = new Int16[3];
			m_heaterCurrent = new Int16[3];
			m_chillStartTemp = new Int16[6];
			m_chillArrivalTemp = new Int16[6];
			m_chillEndTemp = new Int16[6];
			m_freezeStartTemp = new Int16[6];
			m_freezeEndTemp = new Int16[6];
			m_sensorTestReadings = new Int16[17];

			// A read past the end of data throws IndexOutOfRangeException, which the empty catch
			// swallows. Fields read before that point keep their values and the rest keep their
			// defaults, so a short record still produces an event.
			try
			{
				// Big-endian: bytes 0x00 and 0x05 at offsets 8 and 9 give type 5.
				m_typeId = (UInt16)(data[8] << 8 | data[9]);
				m_versionMajor = (UInt16)(data[10] << 8 | data[11]);
				m_versionMinor = (UInt16)(data[12] << 8 | data[13]);
				m_versionRevision = (UInt16)(data[14] << 8 | data[15]);
				m_versionBuild = (UInt16)(data[16] << 8 | data[17]);
				m_logtype = data[18];

				// The single byte is cast straight to the flag enum.
				m_generalStatus = (MPxPtiGeneralError)(data[19] );
				// Each byte is cast to UInt32 before shifting, so the value is built unsigned;
				// bytes 0x00, 0x01, 0x51, 0x80 give 86400.
				m_ptiStart = (UInt32)data[20] << 24 | (UInt32)data[21] << 16 | (UInt32)data[22] << 8 | (UInt32)data[23];
				m_chillStart = (UInt32)data[24] << 24 | (UInt32)data[25] << 16 | (UInt32)data[26] << 8 | (UInt32)data[27];
				m_chillArrival = (UInt32)data[28] << 24 | (UInt32)data[29] << 16 | (UInt32)data[30] << 8 | (UInt32)data[31];
				m_chillEnd = (UInt32)data[32] << 24 | (UInt32)data[33] << 16 | (UInt32)data[34] << 8 | (UInt32)data[35];
				m_freezeStart = (UInt32)data[36] << 24 | (UInt32)data[37] << 16 | (UInt32)data[38] << 8 | (UInt32)data[39];
				m_freezeEnd = (UInt32)data[40] << 24 | (UInt32)data[41] << 16 | (UInt32)data[42] << 8 | (UInt32)data[43];

				// The Int16 cast keeps the two's-complement sign in the default unchecked context:
				// bytes 0xFF, 0x9C give -100.
				m_voltage = (Int16)(data[44] << 8 | data[45]);
				m_compCurrent[0] = (Int16)(data[46] << 8 | data[47]);
				m_compCurrent[1] = (Int16)(data[48] << 8 | data[49]);
				m_compCurrent[2] = (Int16)(data[50] << 8 | data[51]);
				m_evaLowCurrent[0] = (Int16)(data[52] << 8 | data[53]);
				m_evaLowCurrent[1] = (Int16)(data[54] << 8 | data[55]);
				m_evaLowCurrent[2] = (Int16)(data[56] << 8 | data[57]);
				m_evaHighCurrent[0] = (Int16)(data[58] << 8 | data[59]);
				m_evaHighCurrent[1] = (Int16)(data[60] << 8 | data[61]);
				m_evaHighCurrent[2] = (Int16)(data[62] << 8 | data[63]);
				m_condCurrent[0] = (Int16)(data[64] << 8 | data[65]);
				m_condCurrent[1] = (Int16)(data[66] << 8 | data[67]);
				m_condCurrent[2] = (Int16)(data[68] << 8 | data[69]);
				m_heaterCurrent[0] = (Int16)(data[70] << 8 | data[71]);
				m_heaterCurrent[1] = (Int16)(data[72] << 8 | data[73]);
				m_heaterCurrent[2] = (Int16)(data[74] << 8 | data[75]);
				m_frequency = (Int16)(data[76] << 8 | data[77]);
				m_ambient = (Int16)(data[78] << 8 | data[79]);

				m_chillStartTemp[0] = (Int16)(data[80] << 8 | data[81]);
				m_chillStartTemp[1] = (Int16)(data[82] << 8 | data[83]);
				m_chillStartTemp[2] = (Int16)(data[84] << 8 | data[85]);
				m_chillStartTemp[3] = (Int16)(data[86] << 8 | data[87]);
				m_chillStartTemp[4] = (Int16)(data[88] << 8 | data[89]);
				m_chillStartTemp[5] = (Int16)(data[90] << 8 | data[91]);

				m_chillArrivalTemp[0] = (Int16)(data[92] << 8 | data[93]);
				m_chillArrivalTemp[1] = (Int16)(data[94] << 8 | data[95]);
				m_chillArrivalTemp[2] = (Int16)(data[96] << 8 | data[97]);
				m_chillArrivalTemp[3] = (Int16)(data[98] << 8 | data[99]);
				m_chillArrivalTemp[4] = (Int16)(data[100] << 8 | data[101]);
				m_chillArrivalTemp[5] = (Int16)(data[102] << 8 | data[103]);

				m_chillEndTemp[0] = (Int16)(data[104] << 8 | data[105]);
				m_chillEndTemp[1] = (Int16)(data[106] << 8 | data[107]);
				m_chillEndTemp[2] = (Int16)(data[108] << 8 | data[109]);
				m_chillEndTemp[3] = (Int16)(data[110] << 8 | data[111]);
				m_chillEndTemp[4] = (Int16)(data[112] << 8 | data[113]);
				m_chillEndTemp[5] = (Int16)(data[114] << 8 | data[115]);

				m_freezeStartTemp[0] = (Int16)(data[116] << 8 | data[117]);
				m_freezeStartTemp[1] = (Int16)(data[118] << 8 | data[119]);
				m_freezeStartTemp[2] = (Int16)(data[120] << 8 | data[121]);
				m_freezeStartTemp[3] = (Int16)(data[122] << 8 | data[123]);
				m_freezeStartTemp[4] = (Int16)(data[124] << 8 | data[125]);
				m_freezeStartTemp[5] = (Int16)(data[126] << 8 | data[127]);

				m_freezeEndTemp[0] = (Int16)(data[128] << 8 | data[129]);
				m_freezeEndTemp[1] = (Int16)(data[130] << 8 | data[131]);
				m_freezeEndTemp[2] = (Int16)(data[132] << 8 | data[133]);
				m_freezeEndTemp[3] = (Int16)(data[134] << 8 | data[135]);
				m_freezeEndTemp[4] = (Int16)(data[136] << 8 | data[137]);
				m_freezeEndTemp[5] = (Int16)(data[138] << 8 | data[139]);

				// Built as an int rather than a UInt32 and then cast to the enum; a top byte of
				// 0x80 or more makes the int negative, but every bit is still kept for the flag
				// tests.
				m_sensorStatus = (MPxPtiSensorError)(data[140] << 24 | data[141] << 16 | data[142] << 8 | data[143]);
				m_controlStatus = (MPxPtiControlError)(data[144] << 24 | data[145] << 16 | data[146] << 8 | data[147]);
                m_runtime = (UInt32)data[148] << 24 | (UInt32)data[149] << 16 | (UInt32)data[150] << 8 | (UInt32)data[151];

                // the following data are NOT included in V3 mqueue PTI events!
                for (int i = 0; i < 17; i++)
                    m_sensorTestReadings[i] = 32766;
                // Overwrites the preset. When the record ends before offset 186, the read that
                // runs off the end throws and the remaining slots keep 32766, which the
                // at-or-above-32752 checks in GetPtiDataLines keep off the conditional lines.
                m_sensorTestReadings[0] = (Int16)(data[152] << 8 | data[153]);
                m_sensorTestReadings[1] = (Int16)(data[154] << 8 | data[155]);
                m_sensorTestReadings[2] = (Int16)(data[156] << 8 | data[157]);
                m_sensorTestReadings[3] = (Int16)(data[158] << 8 | data[159]);
                m_sensorTestReadings[4] = (Int16)(data[160] << 8 | data[161]);
                m_sensorTestReadings[5] = (Int16)(data[162] << 8 | data[163]);
                m_sensorTestReadings[6] = (Int16)(data[164] << 8 | data[165]);
                m_sensorTestReadings[7] = (Int16)(data[166] << 8 | data[167]);
                m_sensorTestReadings[8] = (Int16)(data[168] << 8 | data[169]);
                m_sensorTestReadings[9] = (Int16)(data[170] << 8 | data[171]);
                m_sensorTestReadings[10] = (Int16)(data[172] << 8 | data[173]);
                m_sensorTestReadings[11] = (Int16)(data[174] << 8 | data[175]);
                m_sensorTestReadings[12] = (Int16)(data[176] << 8 | data[177]);
                m_sensorTestReadings[13] = (Int16)(data[178] << 8 | data[179]);
                m_sensorTestReadings[14] = (Int16)(data[180] << 8 | data[181]);
                m_sensorTestReadings[15] = (Int16)(data[182] << 8 | data[183]);
                m_sensorTestReadings[16] = (Int16)(data[184] << 8 | data[185]);
			}
			catch (Exception) 
			{
			}

            // Set after the try/catch, so it is true even when parsing stopped early.
            m_ptiDataReady = true;
        }

        /// <summary>
        /// Maps m_typeId to a one-line label; any value outside 0–5 gives "???? PTI end".
        /// </summary>
        public string GetLogText()
        {
            string res;

			res = "";

			switch (m_typeId)
			{
				case 0: // PTI test end
					res += "PTI end";
					break;

				case 1: // Brief PTI test end
					res += "Brief PTI end";
					break;

				case 2: // Function test end
					res += "Function test end";
					break;

				case 3: // MPXx PTI plus test end
					res += "AFAM+ PTI end";
					break;

				case 4: // MPXx HUS test end
					res += "Humidity sensor test end";
					break;

				case 5: // MPXx Chilled end
					res += "Chilled PTI end";
					break;

				default:
					res += "???? PTI end";
					break;
			}

            return res;
        }

        protected override ushort GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new string[] {GetLogText()};
        }

        /// <summary>
        /// Builds the report as one string whose sections are joined by the "$#NL#" marker, then
        /// splits on that marker so each array element is one section. Inside a section the items
        /// are quoted strings separated by commas, and the first item is the section title. Type 0
        /// gives six elements, type 5 gives four and any other type gives three.
        /// </summary>
        protected override string[] GetPtiDataLines()
        {
            string[] delimiter = new string[] { "$#NL#" };
            StringBuilder sb = new StringBuilder();

            //------------------------------
            // general status
            sb.AppendFormat("\"General status\"");
            // Only the GeneralError bit decides PASS or FAILED; other bits of the byte are not
            // looked at here.
            sb.AppendFormat(",\"Status:          {0}\"", (m_generalStatus & MPxPtiGeneralError.GeneralError) != 0 ? "FAILED" : "PASS");
            // Integer division truncates: a runtime of 7199 prints 1.
            sb.AppendFormat(",\"Run hours:       {0}\"", (m_runtime / 3600));
            // The version parts print unpadded in dotted form, for example 2.1.0.15.
            sb.AppendFormat(",\"Program version: {0}.{1}.{2}.{3}\"", m_versionMajor, m_versionMinor, m_versionRevision, m_versionBuild);
            // The second argument to Utils.SensorToText varies by quantity: 100 for temperatures
            // and the LowP/HighP readings, 10 for currents, CO2 and O2, and 1 for voltage,
            // frequency, rH and AVL.
            sb.AppendFormat(",\"Ambient:         {0}C\"", Utils.SensorToText(m_ambient, 100));
            sb.Append(delimiter[0]);
            //------------------------------
            // power source and control system
            sb.AppendFormat("\"Power source and control system\"");
            sb.AppendFormat(",\"Line voltage:    {0}V @ {1}Hz\"", Utils.SensorToText(m_voltage, 1), Utils.SensorToText(m_frequency, 1));
            // Phase rotation and sensor status are separate bits of the same m_sensorStatus field.
            sb.AppendFormat(",\"Phase rotation:  {0}\"", (m_sensorStatus & MPxPtiSensorError.PhaseSensor) != 0 ? "FAILED" : "PASS");
            sb.AppendFormat(",\"Sensor status:   {0}\"", (m_sensorStatus & MPxPtiSensorError.SensorError) != 0 ? "FAILED" : "PASS");
            sb.Append(delimiter[0]);
            //------------------------------
            // controls and components
            sb.AppendFormat("\"Controls and components\"");
            sb.AppendFormat(",\"Compressor:                {0}A {1}A {2}A\""
                , Utils.SensorToText(m_compCurrent[0], 10), Utils.SensorToText(m_compCurrent[1], 10), Utils.SensorToText(m_compCurrent[2], 10));
            sb.AppendFormat(",\"Evaporator fan low speed:  {0}A {1}A {2}A\""
                , Utils.SensorToText(m_evaLowCurrent[0], 10), Utils.SensorToText(m_evaLowCurrent[1], 10), Utils.SensorToText(m_evaLowCurrent[2], 10));
            sb.AppendFormat(",\"Evaporator fan high speed: {0}A {1}A {2}A\""
                , Utils.SensorToText(m_evaHighCurrent[0], 10), Utils.SensorToText(m_evaHighCurrent[1], 10), Utils.SensorToText(m_evaHighCurrent[2], 10));
            sb.AppendFormat(",\"Condenser fan:             {0}A {1}A {2}A\""
                , Utils.SensorToText(m_condCurrent[0], 10), Utils.SensorToText(m_condCurrent[1], 10), Utils.SensorToText(m_condCurrent[2], 10));
            sb.AppendFormat(",\"Heater:                    {0}A {1}A {2}A\""
                , Utils.SensorToText(m_heaterCurrent[0], 10), Utils.SensorToText(m_heaterCurrent[1], 10), Utils.SensorToText(m_heaterCurrent[2], 10));
            // Uses the same SensorError test as the power section, so both status lines always
            // agree.
            sb.AppendFormat(",\"Sensor status:             {0}\"", (m_sensorStatus & MPxPtiSensorError.SensorError) != 0 ? "FAILED" : "PASS");
            // The bit is tested twice. The line is written only when the bit is set, so whenever
            // it appears it reads FAILED; the next two lines work the same way.
            if ((m_sensorStatus & MPxPtiSensorError.HighPressureSwitch) != 0) sb.AppendFormat(",\"High pressure switch:      {0}\"", ((m_sensorStatus & MPxPtiSensorError.HighPressureSwitch) != 0) ? "FAILED" : "PASS");
            if ((m_sensorStatus & MPxPtiSensorError.DigitalValve) != 0) sb.AppendFormat(",\"Digital valve:             {0}\"", ((m_sensorStatus & MPxPtiSensorError.DigitalValve) != 0) ? "FAILED" : "PASS");
            if ((m_sensorStatus & MPxPtiSensorError.HumiditySensor) != 0) sb.AppendFormat(",\"Humidity sensor:           {0}\"", ((m_sensorStatus & MPxPtiSensorError.HumiditySensor) != 0) ? "FAILED" : "PASS");
            // {0,5} right-aligns each value in five characters so the columns line up across the
            // indented continuation lines.
            sb.AppendFormat(",\"Sensors [C]:   (SUP)   {0,5} (RET)   {1,5} (EVA)   {2,5}\"", Utils.SensorToText(m_sensorTestReadings[0], 100), Utils.SensorToText(m_sensorTestReadings[1], 100), Utils.SensorToText(m_sensorTestReadings[2], 100));
            // The USDA/Cargo line is left out only when all four of readings 7–10 are at or above
            // 32752. If any one of them is lower, all four print, including any still at 32766.
            if (!(m_sensorTestReadings[7] >= 32752 && m_sensorTestReadings[8] >= 32752 && m_sensorTestReadings[9] >= 32752 && m_sensorTestReadings[10] >= 32752)) sb.AppendFormat(",\"               (USDA1) {0,5} (USDA2) {1,5} (USDA3) {2,5} (Cargo) {3,5}\"", Utils.SensorToText(m_sensorTestReadings[7], 100), Utils.SensorToText(m_sensorTestReadings[8], 100), Utils.SensorToText(m_sensorTestReadings[9], 100), Utils.SensorToText(m_sensorTestReadings[10], 100));
            // Indices print out of array order: AMB is index 4, CON index 3 and COMP index 6.
            sb.AppendFormat(",\"               (AMB)   {0,5} (CON)   {1,5} (COMP)  {2,5}\"", Utils.SensorToText(m_sensorTestReadings[4], 100), Utils.SensorToText(m_sensorTestReadings[3], 100), Utils.SensorToText(m_sensorTestReadings[6], 100));
            // Each optional reading prints only when it is below 32752, so slots still at their
            // 32766 preset are dropped.
            if (m_sensorTestReadings[14] < 32752) sb.AppendFormat(",\"               (rH)    {0,5} %\"", Utils.SensorToText(m_sensorTestReadings[14], 1));
            if (m_sensorTestReadings[11] < 32752) sb.AppendFormat(",\"               (AVL)   {0,5} CMH\"", Utils.SensorToText(m_sensorTestReadings[11], 1));
            if (m_sensorTestReadings[12] < 32752) sb.AppendFormat(",\"               (LowP)  {0,5} BarR\"", Utils.SensorToText(m_sensorTestReadings[12], 100));
            if (m_sensorTestReadings[13] < 32752) sb.AppendFormat(",\"               (HighP) {0,5} BarR\"", Utils.SensorToText(m_sensorTestReadings[13], 100));
            if (m_sensorTestReadings[15] < 32752) sb.AppendFormat(",\"               (Co2)   {0,5} %\"", Utils.SensorToText(m_sensorTestReadings[15], 10));
            if (m_sensorTestReadings[16] < 32752) sb.AppendFormat(",\"               (O2)    {0,5} %\"", Utils.SensorToText(m_sensorTestReadings[16], 10));
            //------------------------------
            if (m_typeId == 0 || m_typeId == 5)
            {
                // chilled start
                sb.Append(delimiter[0]);
                // Printed for types 0 and 5. A zero m_chillStart replaces the three time points
                // with a single "Skipped" item.
                sb.AppendFormat("\"Operation test at 0C / 32F\"");
                if (m_chillStart != 0)
                {
                    // Dates use the configured format with the invariant culture, so the output
                    // does not depend on the machine's regional settings.
                    sb.AppendFormat(",\"Start time:    {0}\"", Utils.ToDateTime(m_chillStart).ToString(Settings.logDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
                    sb.AppendFormat(",\"Sensors [C]:   (SUP)   {0,5} (RET)   {1,5} (AMB)   {2,5}\"", Utils.SensorToText(m_chillStartTemp[0], 100), Utils.SensorToText(m_chillStartTemp[1], 100), Utils.SensorToText(m_chillStartTemp[2], 100));
                    sb.AppendFormat(",\"               (USDA1) {0,5} (USDA2) {1,5} (USDA3) {2,5}\"", Utils.SensorToText(m_chillStartTemp[3], 100), Utils.SensorToText(m_chillStartTemp[4], 100), Utils.SensorToText(m_chillStartTemp[5], 100));

                    // Arrival and end print whenever the start is nonzero, even if their own
                    // values are zero.
                    sb.AppendFormat(",\"Arrival time:  {0}\"", Utils.ToDateTime(m_chillArrival).ToString(Settings.logDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
                    sb.AppendFormat(",\"Sensors [C]:   (SUP)   {0,5} (RET)   {1,5} (AMB)   {2,5}\"", Utils.SensorToText(m_chillArrivalTemp[0], 100), Utils.SensorToText(m_chillArrivalTemp[1], 100), Utils.SensorToText(m_chillArrivalTemp[2], 100));
                    sb.AppendFormat(",\"               (USDA1) {0,5} (USDA2) {1,5} (USDA3) {2,5}\"", Utils.SensorToText(m_chillArrivalTemp[3], 100), Utils.SensorToText(m_chillArrivalTemp[4], 100), Utils.SensorToText(m_chillArrivalTemp[5], 100));

                    sb.AppendFormat(",\"End time:      {0}\"", Utils.ToDateTime(m_chillEnd).ToString(Settings.logDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
                    sb.AppendFormat(",\"Sensors [C]:   (SUP)   {0,5} (RET)   {1,5} (AMB)   {2,5}\"", Utils.SensorToText(m_chillEndTemp[0], 100), Utils.SensorToText(m_chillEndTemp[1], 100), Utils.SensorToText(m_chillEndTemp[2], 100));
                    sb.AppendFormat(",\"               (USDA1) {0,5} (USDA2) {1,5} (USDA3) {2,5}\"", Utils.SensorToText(m_chillEndTemp[3], 100), Utils.SensorToText(m_chillEndTemp[4], 100), Utils.SensorToText(m_chillEndTemp[5], 100));
                }
                else
                {
                    sb.AppendFormat("\"Skipped\"");
                }
            }

            if (m_typeId == 0)
            {
                // defrost, only prior PTI V2
                sb.Append(delimiter[0]);
                // Defrost has no fields of its own. It runs from m_chillEnd to m_freezeStart, its
                // result comes from the DefrostTooLong bit, and it is skipped when m_chillEnd is
                // zero.
                sb.AppendFormat("\"Defrost\"");
                if (m_chillEnd != 0)
                {
                    sb.AppendFormat(",\"Defrost check: {0}\"", (m_controlStatus & MPxPtiControlError.DefrostTooLong) != 0 ? "FAILED" : "PASS");
                    sb.AppendFormat(",\"Start time:    {0}\"", Utils.ToDateTime(m_chillEnd).ToString(Settings.logDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
                    sb.AppendFormat(",\"End time:      {0}\"", Utils.ToDateTime(m_freezeStart).ToString(Settings.logDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
                }
                else
                {
                    sb.AppendFormat("\"Skipped\"");
                }
            }


            if (m_typeId == 0)
            {
                //------------------------------
                // frozen start
                sb.Append(delimiter[0]);
                // The frozen phase appears only for type 0 and is skipped when m_freezeStart is
                // zero.
                sb.AppendFormat("\"Operation test at -18C / 0F\"");
                if (m_freezeStart != 0)
                {
                    sb.AppendFormat(",\"Start time:    {0}\"", Utils.ToDateTime(m_freezeStart).ToString(Settings.logDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
                    sb.AppendFormat(",\"Sensors [C]:   (SUP)   {0,5} (RET)   {1,5} (AMB)   {2,5}\"", Utils.SensorToText(m_freezeStartTemp[0], 100), Utils.SensorToText(m_freezeStartTemp[1], 100), Utils.SensorToText(m_freezeStartTemp[2], 100));
                    sb.AppendFormat(",\"               (USDA1) {0,5} (USDA2) {1,5} (USDA3) {2,5}\"", Utils.SensorToText(m_freezeStartTemp[3], 100), Utils.SensorToText(m_freezeStartTemp[4], 100), Utils.SensorToText(m_freezeStartTemp[5], 100));

                    sb.AppendFormat(",\"End time:      {0}\"", Utils.ToDateTime(m_freezeEnd).ToString(Settings.logDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
                    sb.AppendFormat(",\"Sensors [C]:   (SUP)   {0,5} (RET)   {1,5} (AMB)   {2,5}\"", Utils.SensorToText(m_freezeEndTemp[0], 100), Utils.SensorToText(m_freezeEndTemp[1], 100), Utils.SensorToText(m_freezeEndTemp[2], 100));
                    sb.AppendFormat(",\"               (USDA1) {0,5} (USDA2) {1,5} (USDA3) {2,5}\"", Utils.SensorToText(m_freezeEndTemp[3], 100), Utils.SensorToText(m_freezeEndTemp[4], 100), Utils.SensorToText(m_freezeEndTemp[5], 100));
                }
                else
                {
                    sb.AppendFormat("\"Skipped\"");
                }
            }
            // Added after the last split marker, so it lands at the end of the last array element,
            // whichever section that is.
            sb.Append(",\" \"");

            // split in parts to avoid buffer overrun in PTI file
            return sb.ToString().Split(delimiter, StringSplitOptions.None);
        }
    }
    /// <summary>
    /// Decodes a PTI start record, which carries only the test type.
    /// </summary>
    internal sealed class MPxPTIStartEvent : MPxEvent
    {
		private readonly UInt16 m_typeId;

        public MPxPTIStartEvent(byte[] data, int numBytes) :
            base(data, "PTI start")
        {
			try
			{
				// If data ends before byte 10, the catch leaves m_typeId at 0, which labels the
				// event "PTI start".
				m_typeId = (UInt16)(data[8] << 8 | data[9]);
			}
			catch (Exception)
			{
			}

            // Set even when the type could not be read.
            m_ptiDataReady = true;
        }

        /// <summary>
        /// The same 0–5 mapping as MPxPTIEndEvent, with "start" labels and "???? PTI start" for
        /// anything else.
        /// </summary>
        public string GetLogText()
        {
            string res;

			res = "";

			switch (m_typeId)
			{
				case 0: // PTI test
					res += "PTI start";
					break;

				case 1: // Brief PTI test
					res += "Brief PTI start";
					break;

				case 2: // Function test
					res += "Function test start";
					break;

				case 3: // MPxx PTI Plus test
					res += "AFAM+ PTI start";
					break;

				case 4: // MPxx HUS test
					res += "Humidity sensor test start";
					break;

				case 5: // MPxx Chilled Transport White Start
					res += "Chilled PTI start";
					break;

				default:
					res += "???? PTI start";
					break;
			}

            return res;
        }

        protected override ushort GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new string[] {GetLogText()};
        }

        protected override string[] GetPtiDataLines()
        {
            return new string[] { String.Empty }; // to have a line in PTI file, used to display logTime all the times.
        }
    }
    /// <summary>
    /// Decodes a clock change record that carries the new and the old time.
    /// </summary>
    internal sealed class MPxWatchChangedEvent : MPxEvent
    {
		private readonly UInt16 m_type;
        private readonly DateTime m_newDateTime;
        private readonly DateTime m_oldDateTime;

        public MPxWatchChangedEvent(byte[] data, int numBytes) :
            base(data, "Watch changed")
        {
            // This layout starts at offset 10, not 8, and bytes 8–9 are not read. There is no try
            // block, so a record shorter than 20 bytes throws from the constructor.
            m_type = (UInt16)(data[10] << 8 | data[11]);
            // The new time comes first in the record (bytes 12–15) and the old time second (bytes
            // 16–19).
            m_newDateTime = Utils.ToDateTime((UInt32)data[12] << 24 | (UInt32)data[13]
                << 16 | (UInt32)data[14] << 8 | (UInt32)data[15]);
            m_oldDateTime = Utils.ToDateTime((UInt32)data[16] << 24 | (UInt32)data[17]
                << 16 | (UInt32)data[18] << 8 | (UInt32)data[19]);
        }

        /// <summary>
        /// Prints the old time before the new one, reversing the record order. Each time has a
        /// four-digit year and two-digit month, day, hour, minute and second, joined by dashes and
        /// colons.
        /// </summary>
        public string GetHeaderInfoText()
        {
            string res = "Watch changed";
            res += string.Format(" from {0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}",
                m_oldDateTime.Year, m_oldDateTime.Month, m_oldDateTime.Day,
                m_oldDateTime.Hour, m_oldDateTime.Minute, m_oldDateTime.Second);
            res += string.Format(" to {0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}",
                m_newDateTime.Year, m_newDateTime.Month, m_newDateTime.Day,
                m_newDateTime.Hour, m_newDateTime.Minute, m_newDateTime.Second);
            return res;
        }

        protected override ushort GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new string[] {GetHeaderInfoText()};
        }
    }
    /// <summary>
    /// Decodes a battery record: charger state code, voltage, temperature and charge current, plus
    /// health and state codes when the record is long enough.
    /// </summary>
    internal sealed class MPxBatteryStateEvent : MPxEvent
    {
		private readonly UInt16 m_state;
        private readonly byte m_voltageExp;
        private readonly Int16 m_voltage;
        private readonly byte m_temperatureExp;
        private readonly Int16 m_temperature; 
        private readonly byte m_chargeCurrentExp; 
        private readonly Int16 m_chargeCurrent; 
        private readonly eBatteryHealth m_batteryHealth;
        private readonly eBatteryState m_batteryState;
        public MPxBatteryStateEvent(byte[] data, int numBytes) :
            base(data, "Battery state")
        {
			try
			{
				// The layout is packed: each exponent byte sits just before its 16-bit reading, so
				// the voltage starts at offset 11, the temperature at 14 and the current at 17.
				m_state = (UInt16)(data[8] << 8 | data[9]);
                m_voltageExp = data[10];
                m_voltage = (Int16)(data[11] << 8 | data[12]);
                m_temperatureExp = data[13];
                m_temperature = (Int16)(data[14] << 8 | data[15]);
                m_chargeCurrentExp = data[16];
                m_chargeCurrent = (Int16)(data[17] << 8 | data[18]);

				// Prior Psion2.03 compatibility
				if (data.Length > 19)
				{
					// Read when the array is longer than 19 bytes. This check uses data.Length,
					// not numBytes. A 20- to 22-byte array reaches the catch and leaves both
					// fields at their default zero values.
					m_batteryHealth = (eBatteryHealth)((data[19] << 8) | data[20]);
					m_batteryState = (eBatteryState)((data[21] << 8) | data[22]);
				}
				else
				{
					// Arrays of 19 bytes or fewer get explicit not-valid markers instead.
					m_batteryHealth = eBatteryHealth.eBatteryHealthNotValid;
					m_batteryState = eBatteryState.eBatteryStateNotValid;
				}
			}
			catch (Exception)
			{
			}
        }

        /// <summary>
        /// Builds "Battery state: ", a state word for codes 0–9 and then voltage, temperature and
        /// current, scaled by 100, 100 and 1000. A code above 9 adds no word, so only the readings
        /// follow.
        /// </summary>
        public string GetLogText()
        {
            string res = "Battery state: ";

			switch (m_state)
			{
				case 0: // eBatteryPrecharge
					res += "PRECHARGE ";
					break;

				case 1: // eBatteryFastCharge
					res += "FAST CHARGE ";
					break;

				case 2: // eBatteryDone
					res += "DONE ";
					break;

				case 3: // eBatterySuspend
					res += "SUSPEND ";
					break;

				case 4: // eBatteryRestart
					res += "RESTART ";
					break;

				case 5: // eBatteryHeating
					res += "HEATING ";
					break;

				case 6: // eBatteryNotMounted
					res += "NOT MOUNTED ";
					break;

				case 7: // eBatteryFailure
					res += "FAILURE ";
					break;

				case 8: // eBatteryNeedsCharging
					res += "NEEDS CHARGING ";
					break;

				case 9: // eBatteryGood
					res += "GOOD ";
					break;
			}

            res += string.Format("{0}V ", Utils.SensorToText(m_voltage, 100));
            res += string.Format("{0}C ", Utils.SensorToText(m_temperature, 100));
            res += string.Format("{0}A ", Utils.SensorToText(m_chargeCurrent, 1000));
            // Health and state text appear only when ini.eventLogShowDebug is set; any value not
            // listed in a switch prints "N.A.".
            if (ini.eventLogShowDebug)
            {
                res += "Health: ";
                switch(m_batteryHealth)
                {
				    case eBatteryHealth.eBatteryHealthGood:
                        res += "GOOD";
                        break;

				    case eBatteryHealth.eBatteryHealthDead:
                        res += "DEAD";
                        break;

				    case eBatteryHealth.eBatteryHealthUnknown:
                        res += "UNKNOWN";
                        break;

				    case eBatteryHealth.eBatteryHealthFailure:
                        res += "FAILURE";
                        break;

				    case eBatteryHealth.eBatteryHealthTesting:
                        res += "TESTING";
                        break;

				    case eBatteryHealth.eBatteryHealthOverheat:
                        res += "OVERHEAT";
                        break;

				    case eBatteryHealth.eBatteryHealthCold:
                        res += "COLD";
                        break;

				    case eBatteryHealth.eBatteryBelowLimit:
                        res += "BELOWLIMIT";
                        break;

				    default:
                        res += "N.A.";
                        break;
                }
                res += " State: ";
                switch(m_batteryState)
                {
				    case eBatteryState.eBatteryError:
                        res += "ERROR";
                        break;

				    case eBatteryState.eBatteryCharging:
                        res += "CHARGING";
                        break;

				    case eBatteryState.eBatteryDone:
                        res += "DONE";
                        break;

				    case eBatteryState.eBatteryNotMounted:
                        res += "NOT MOUNTED";
                        break;

				    case eBatteryState.eBatteryStateNotKnown:
                        res += "UNKNOWN";
                        break;

				    case eBatteryState.eBatteryDischarging:
                        res += "DISCHARGING";
                        break;

				    default:
                        res += "N.A.";
                        break;
                }
            }

            return res;
        }

        protected override ushort GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new string[] {GetLogText()};
        }
    }

    /// <summary>
    /// Decodes a software update record that holds the old and the new four-part version.
    /// </summary>
    internal sealed class MPxNewSoftwareEvent : MPxEvent
    {
		private readonly UInt16 m_oldVersionMajor;
		private readonly UInt16 m_oldVersionMinor;
		private readonly UInt16 m_oldVersionRevision;
		private readonly UInt16 m_oldVersionBuild;
		private readonly UInt16 m_newVersionMajor;
		private readonly UInt16 m_newVersionMinor;
		private readonly UInt16 m_newVersionRevision;
		private readonly UInt16 m_newVersionBuild;
        public MPxNewSoftwareEvent(byte[] data, int numBytes) :
            base(data, "New software")
        {
			try
			{
				// Eight consecutive big-endian words from offset 8: the old major, minor, revision
				// and build, then the same four for the new version. A short record leaves the
				// unread parts at 0.
				m_oldVersionMajor = (UInt16)(data[8] << 8 | data[9]);
				m_oldVersionMinor = (UInt16)(data[10] << 8 | data[11]);
				m_oldVersionRevision = (UInt16)(data[12] << 8 | data[13]);
				m_oldVersionBuild = (UInt16)(data[14] << 8 | data[15]);
				m_newVersionMajor = (UInt16)(data[16] << 8 | data[17]);
				m_newVersionMinor = (UInt16)(data[18] << 8 | data[19]);
				m_newVersionRevision = (UInt16)(data[20] << 8 | data[21]);
				m_newVersionBuild = (UInt16)(data[22] << 8 | data[23]);
			}
			catch (Exception)
			{
			}
        }

        public string GetHeaderInfoText()
        {
            string res = "Flashload completed. Software changed ";
            res += string.Format("from {0}.{1}.{2}.{3} ", m_oldVersionMajor, m_oldVersionMinor, m_oldVersionRevision, m_oldVersionBuild);
            res += string.Format("to {0}.{1}.{2}.{3} ", m_newVersionMajor, m_newVersionMinor, m_newVersionRevision, m_newVersionBuild);
            return res;
        }

        protected override ushort GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new string[] {GetHeaderInfoText()};
        }
    }
}
