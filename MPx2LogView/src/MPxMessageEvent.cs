/*
 * Decodes one warning record from a raw byte buffer and renders it as a single display line.
 * Parsing matches the alarm event, with exceptions swallowed, but there is no log number, so the
 * sub-number is always 0.
 */
using System;
using System.Text;

namespace MPx2LogView
{
    sealed class MPxMessageEvent : MPxEvent
    {
        private readonly UInt32 m_warningID;
        private readonly Byte m_action;
        private readonly Byte m_state;
        private readonly Byte m_info;
        private readonly String m_additionalInfo;

        public MPxMessageEvent(Byte[] data, Int32 numBytes)
            : base(data, "Message")
        {
            try
            {
                m_warningID = (UInt32)(data[8] << 24) | (UInt32)(data[9] << 16) | (UInt32)(data[10] << 8) | (UInt32)(data[11]);
                m_action = data[12];
                m_state = data[13];
                // Byte 14 is read only when the record is long enough to hold it; otherwise the
                // info value stays 0 and no repeat note is added.
                if (numBytes > 14)
                    m_info = data[14];
                if (numBytes > 15 && data[15] > 0 )
                {
                    m_additionalInfo = " : " + System.Text.Encoding.UTF8.GetString(data, 15, numBytes - 11 - 1);
                }
            }
            catch(Exception)
            {

            }
        }

        public String GetMessage()
        {
            String s;

            s = "Warning #";
            s += m_warningID.ToString() + " ";
            s += m_action == 1 ? "Set" :
                     m_action == 2 ? "Ack" :
                                     "Clr";
            s += " - " + Text.WarningText(m_warningID);

            if (m_info == 1)
                s += " - Repeating instances disabled in Log";
            if (m_info == 2)
                s += " - Repeating instances enabled in Log";
            // When no extra text was read the field is still null; null passes this test, but
            // appending it adds nothing.
            if (m_additionalInfo != "")
                s += m_additionalInfo;

            return s;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[] { GetMessage() };
        }
    }
}
