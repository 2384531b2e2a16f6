/*
 * Keeps the trailing bytes of a record with no specific decoder and shows them as one hex line;
 * the sub-number is always 0.
 */
using System;

namespace MPx2LogView
{
    sealed class MPxUnknownEvent : MPxEvent
    {
        private readonly String m_data;

        public MPxUnknownEvent(Byte[] data, Int32 numBytes)
            : base(data, "Unknown")
        {
            m_data = String.Empty;
            // only one line Hex output from the end of the input Byte[]
            for (Int32 i = data.Length - numBytes; i < data.Length; i++)
            {
                if (numBytes == 0)
                    m_data += data[i].ToString("X2");
                else
                {
                    // Each byte becomes two uppercase hex digits plus a space, so 0x0A, 0xFF gives
                    // "0A FF " with a trailing space.
                    m_data += String.Format("{0:X2} ", data[i]);
                }
            }
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[] { m_data };
        }
    }
}
