/*
 * Turns a log-retrieved event record into one display line that names the channel it was retrieved
 * by. The constructor hands the raw bytes and label to MPxEvent and keeps byte 8, GetLogText maps
 * that byte to a channel word, and GetEventDataLines hands the base class that text as its only
 * line.
 */
using System;

namespace MPx2LogView
{
    sealed class MPxLogRetrievedEvent : MPxEvent
    {
        private readonly Byte m_device;

        /// <summary>
        /// Byte 8 holds the retrieval channel. A short record leaves it at 0, which shows as
        /// serial.
        /// </summary>
        public MPxLogRetrievedEvent(Byte[] data, Int32 numBytes)
            : base(data, "Log retrieved")
        {
            try
            {
            m_device = data[8];
            }
            catch (Exception)
            {

            }
        }

        public string GetLogText()
        {
            string buffer = "";

            buffer += "Log retrieved by ";
            switch(m_device)
            {
                case 0: buffer += "serial "; break;
                case 1: buffer += "SD-CARD "; break;
                case 2: buffer += "modem "; break;
                // Values outside 0-2 print as "N.A.".
                default: buffer += "N.A."; break;
            }

            return buffer;
        }

        /// <summary>
        /// This event type has no sub-variants, so the sub-number is fixed at 0.
        /// </summary>
        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        /// <summary>
        /// The whole event is shown as a single line.
        /// </summary>
        protected override String[] GetEventDataLines()
        {
            return new String[] { this.GetLogText() };
        }
    }
}
