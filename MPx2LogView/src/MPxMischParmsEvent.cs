/*
 * Decodes a record holding a descriptor and a counted list of signed 16-bit values, then formats
 * it as one line whose layout depends on the descriptor. Descriptor 0 prints ten readings in
 * thousandths. Descriptors 1 and 2 print min;avg;max temperature triples in hundredths, and any
 * other descriptor prints the raw values.
 */
using System;
using System.Globalization;

namespace MPx2LogView
{
    sealed class MPxMischParmsEvent : MPxEvent
    {
        private readonly UInt16 m_descriptor;
        private readonly UInt16 m_parmCnt;

        private readonly Int16[] m_parmList;

        /// <summary>
        /// Reads the descriptor from bytes 8-9, the count from 10-11 and each value from 12 onward,
        /// two bytes per value. If the data is too short, any exception is swallowed and the fields
        /// read so far stay as they are; the value list is allocated before anything is read.
        /// </summary>
        public MPxMischParmsEvent(Byte[] data, Int32 numBytes)
            : base(data, "Misch Parms")
        {
            m_parmList = new Int16[50];
            try
            {
            m_descriptor = (UInt16)((data[8] << 8) | data[9]);
            // The count sets both the array size and how far the loop reads; it is not checked
            // against numBytes.
            m_parmCnt = (UInt16)((data[10] << 8) | data[11]);

            // At least 50 slots, and one for each counted value beyond that. Layouts that read a
            // fixed index get 0 for slots the record did not fill.
            m_parmList = new Int16[Math.Max(50, (int)m_parmCnt)];
            // Values are big-endian pairs: with a count of 3 the loop reads bytes 12-13, 14-15 and
            // 16-17. If the buffer ends first, the exception stops the loop and the slots not
            // reached stay 0.
            for (Int32 n = 0; n < m_parmCnt; n++)
                m_parmList[n] = (Int16)((data[12 + (2 * n)] << 8) | data[13 + (2 * n)]);
            }
            catch(Exception)
            {

            }
        }

        public string GetLogText()
        {
            // A fixed en-US culture keeps the decimal separator a point whatever the machine's
            // regional settings.
            CultureInfo ci = new CultureInfo("en-us");

            String s;
            String tempDisplayFormat;
            // Temperatures arrive in hundredths of a degree; this flag chooses two decimals or
            // one.
            if (ini.eventlogShowTempIn100)
            {
                tempDisplayFormat = "F2";	
            }
            else
            {
                tempDisplayFormat = "F1";	
            }

            switch (m_descriptor)
            {
                // Ten values in thousandths, shown with three decimals; for example 1234 prints as
                // 1.234.
                case 0x0000:	// UnitTest readings
                    s = "UnitTest readings[A]:";
                    s += String.Format(" Zero:{0}", (Convert.ToDouble(m_parmList[0]) / 1000).ToString("F3", ci));
                    s += String.Format(" eLo:{0}", (Convert.ToDouble(m_parmList[1]) / 1000).ToString("F3", ci));
                    s += String.Format(" eHi:{0}", (Convert.ToDouble(m_parmList[2]) / 1000).ToString("F3", ci));
                    s += String.Format(" Con:{0}", (Convert.ToDouble(m_parmList[3]) / 1000).ToString("F3", ci));
                    s += String.Format(" Heat:{0}", (Convert.ToDouble(m_parmList[4]) / 1000).ToString("F3", ci));
                    s += String.Format(" Cmp1:{0}", (Convert.ToDouble(m_parmList[5]) / 1000).ToString("F3", ci));
                    s += String.Format(" Cmp2:{0}", (Convert.ToDouble(m_parmList[6]) / 1000).ToString("F3", ci));
                    s += String.Format(" Cmp3:{0}", (Convert.ToDouble(m_parmList[7]) / 1000).ToString("F3", ci));
                    s += String.Format(" Cmp4:{0}", (Convert.ToDouble(m_parmList[8]) / 1000).ToString("F3", ci));
                    s += String.Format(" Cmp5:{0}", (Convert.ToDouble(m_parmList[9]) / 1000).ToString("F3", ci));
                    break;
                case 0x0001:
                    // Three triples at indexes 0-2, 3-5 and 6-8; a raw -250 prints as -2.5, or
                    // -2.50 with two decimals.
                    s = "Probe variation [min;avg;max][C]:";
                    s += String.Format(" SA:[{0}", (Convert.ToDouble(m_parmList[0]) / 100).ToString(tempDisplayFormat, ci));
                    s += String.Format(";{0}", (Convert.ToDouble(m_parmList[1]) / 100).ToString(tempDisplayFormat, ci));
                    s += String.Format(";{0}]", (Convert.ToDouble(m_parmList[2]) / 100).ToString(tempDisplayFormat, ci));
                    s += String.Format(" RA:[{0}", (Convert.ToDouble(m_parmList[3]) / 100).ToString(tempDisplayFormat, ci));
                    s += String.Format(";{0}", (Convert.ToDouble(m_parmList[4]) / 100).ToString(tempDisplayFormat, ci));
                    s += String.Format(";{0}]", (Convert.ToDouble(m_parmList[5]) / 100).ToString(tempDisplayFormat, ci));
                    s += String.Format(" EC:[{0}", (Convert.ToDouble(m_parmList[6]) / 100).ToString(tempDisplayFormat, ci));
                    s += String.Format(";{0}", (Convert.ToDouble(m_parmList[7]) / 100).ToString(tempDisplayFormat, ci));
                    s += String.Format(";{0}]", (Convert.ToDouble(m_parmList[8]) / 100).ToString(tempDisplayFormat, ci));
                    break;
                case 0x0002:
                    s = "Probe variation [min;avg;max][C]:";

                    // Four triples, each tested on its middle (avg) entry at index 1, 4, 7 or 10.
                    // A triple is printed only when that entry is below 0x7F00, so a value at or
                    // above it, including the sensor status codes, drops the whole triple. With
                    // all four dropped, only the heading remains.
                    if (m_parmList[0x01] < 0x7F00)	// C1
                    {
                        s += String.Format(" C1:[{0}", (Convert.ToDouble(m_parmList[0]) / 100).ToString(tempDisplayFormat, ci));
                        s += String.Format(";{0}", (Convert.ToDouble(m_parmList[1]) / 100).ToString(tempDisplayFormat, ci));
                        s += String.Format(";{0}]", (Convert.ToDouble(m_parmList[2]) / 100).ToString(tempDisplayFormat, ci));
                    }

                    if (m_parmList[0x04] < 0x7F00)	// C2
                    {
                        s += String.Format(" C2:[{0}", (Convert.ToDouble(m_parmList[3]) / 100).ToString(tempDisplayFormat, ci));
                        s += String.Format(";{0}", (Convert.ToDouble(m_parmList[4]) / 100).ToString(tempDisplayFormat, ci));
                        s += String.Format(";{0}]", (Convert.ToDouble(m_parmList[5]) / 100).ToString(tempDisplayFormat, ci));
                    }

                    if (m_parmList[0x07] < 0x7F00)	// C3
                    {
                        s += String.Format(" C3:[{0}", (Convert.ToDouble(m_parmList[6]) / 100).ToString(tempDisplayFormat, ci));
                        s += String.Format(";{0}", (Convert.ToDouble(m_parmList[7]) / 100).ToString(tempDisplayFormat, ci));
                        s += String.Format(";{0}]", (Convert.ToDouble(m_parmList[8]) / 100).ToString(tempDisplayFormat, ci));
                    }

                    if (m_parmList[0x0A] < 0x7F00)	// C4
                    {
                        s += String.Format(" C4:[{0}", (Convert.ToDouble(m_parmList[9]) / 100).ToString(tempDisplayFormat, ci));
                        s += String.Format(";{0}", (Convert.ToDouble(m_parmList[0x0A]) / 100).ToString(tempDisplayFormat, ci));
                        s += String.Format(";{0}]", (Convert.ToDouble(m_parmList[0x0B]) / 100).ToString(tempDisplayFormat, ci));
                    }
                    break;
                default:
                    // Unrecognised descriptors list the first m_parmCnt values as whole numbers;
                    // the array is always at least that long, so the index stays in range.
                    s = "Unknown:";
                    for (int i = 0; i < m_parmCnt; i++)
                        s += String.Format(" {0}", (Convert.ToDouble(m_parmList[i])).ToString("F0", ci));
                    break;
            }

            return s;
        }

        /// <summary>
        /// These records carry no sub-number.
        /// </summary>
        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[] { this.GetLogText() };
        }
    }
}
