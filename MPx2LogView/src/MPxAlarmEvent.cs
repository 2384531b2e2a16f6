/*
 * Decodes one alarm record from a raw byte buffer and renders it as a single display line. The
 * constructor reads big-endian fields at fixed offsets inside a try block that discards any
 * exception, so a buffer that ends early leaves the remaining fields at their defaults. The log
 * number from bytes 4-5 becomes the event sub-number, and GetAlarmText builds the only data line.
 */
using System;
using System.Text;

namespace MPx2LogView
{
    sealed class MPxAlarmEvent : MPxEvent
    {
        private readonly UInt16 m_logNo;
        private readonly UInt32 m_alarmID;
        private readonly Byte m_action;
        private readonly Byte m_state;
        private readonly Byte m_info;
        private readonly String m_additionalInfo;

        public MPxAlarmEvent(Byte[] data, Int32 numBytes)
            : base(data, "Alarm")
        {
            m_additionalInfo = "";
            try
            {
                m_logNo = (UInt16)((data[4] << 8) | data[5]);
                m_alarmID = (UInt32)(data[8] << 24) | (UInt32)(data[9] << 16) | (UInt32)(data[10] << 8) | (UInt32)(data[11]);
                m_action = data[12];
                m_state = data[13];
                m_info = data[14];
                // Optional text starts at byte 15 and is kept only when its first byte is
                // non-zero; the decoded length is numBytes - 12.
                if (numBytes > 15 && data[15] > 0)
                {
                    m_additionalInfo = " : " + System.Text.Encoding.UTF8.GetString(data, 15, numBytes - 11 - 1);
                }
            }
            catch(Exception)
            {

            }
        }

        public String GetAlarmText()
        {
            String s;

            s = "Alarm #";
            s += m_alarmID.ToString() + " ";
            // Action 1 reads Set, 2 reads Ack, and every other value, including 0, reads Clr.
            s += m_action == 1 ? "Set" :
                     m_action == 2 ? "Ack" :
                                     "Clr";
            s += " - " + Text.AlarmText(m_alarmID);

            if (m_info == 1)
                s += " - Unit shutdown";
            if (m_additionalInfo != "")
                s += m_additionalInfo;

            return s;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return m_logNo;
        }

        protected override String[] GetEventDataLines()
        {
            return new String[] { GetAlarmText() };
        }
    }
}
