/*
 * Turns an aborted-test log record into one text line, choosing the abort reason from the byte at
 * offset 8. It also supplies a single empty PTI data line in place of a report.
 */
using System;

namespace MPx2LogView
{
    internal sealed class MPxPtiAbortedEvent:
        MPxEvent
    {
        private readonly UInt16 m_typeId;

        public MPxPtiAbortedEvent(Byte[] data, Int32 numBytes) : 
            base(data, "Test aborted")
        {
            // A record too short to hold offset 8 is tolerated: the exception is swallowed and
            // m_typeId stays 0, so the text reads "Test aborted.".
            try
            {
                m_typeId = data[8];
            }
            catch (Exception)
            {
            }
            // This flag is set after the read whether or not the read succeeded.
            m_ptiDataReady = true;
        }
        
        public string GetLogText()
        {
            string text = "Test aborted";
            switch (m_typeId)
            {
                case 0:
                    text += ".";
                    break;
                case 1:
                    text += " by power off.";
                    break;
                case 2:
                    text += " by user.";
                    break;
                case 3:
                    text += " - voltage too low.";
                    break;
                case 4:
                    text += " - shut down alarm.";
                    break;
                default:
                    // Unlisted codes are shown by number, so 7 gives "Test aborted. #7".
                    text = text + ". #" + m_typeId.ToString();
                    break;
            }
            return text;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override string[]
            GetEventDataLines()
        {
            return new string[]
                       {
                           GetLogText()
                       };
        }

        protected override string[]
            GetPtiDataLines()
        {
            return new string[]{string.Empty};
        }
    }
}
