/*
 * Decodes a configuration-text change event from a raw log record into one readable line. The
 * constructor reads a field identifier and two length-prefixed UTF-8 strings from the buffer.
 * GetLogText pairs a label for the identifier with the old and new values, and GetEventDataLines
 * returns that line to the MPxEvent base.
 */
using System;


namespace MPx2LogView
{
    sealed class MPxConfigTextEvent : MPxEvent
    {
        readonly MPxConfigTextSource m_identifier;
        readonly byte m_newLength;
        readonly byte m_oldLength;
        readonly string m_newValue;
        readonly string m_oldValue;

        public MPxConfigTextEvent(byte[] data, int numBytes) :
            base(data, "Config text")
        {
            // If the buffer is too short, the exception is swallowed and fields not yet set keep
            // their defaults, so the strings may stay null.
            try
            {
                // Bytes 8 and 9 form a big-endian identifier: 0x01 and 0x02 give 258.
                m_identifier = (MPxConfigTextSource)((data[8] << 8) + data[9]);
                m_newLength = data[10];
                m_oldLength = data[11];
                // The new value starts at byte 12 and the old value follows directly after it; a
                // zero length shows as ---.
                m_newValue = m_newLength != 0 ? System.Text.Encoding.UTF8.GetString(data, 12, m_newLength) : "---";
                // The old value also shows as --- when its first byte is zero, even with a nonzero
                // length.
                m_oldValue = (m_oldLength != 0 && (data[12 + m_newLength] != 0)) ? System.Text.Encoding.UTF8.GetString(data, 12 + m_newLength, m_oldLength) : "---";
            }
            catch (Exception)
            { }
        }

        public  string GetLogText()
        {
            return string.Format("{0} changed from {1} to {2}", ConfigItemToTxt(), m_oldValue, m_newValue);
        }

        private string ConfigItemToTxt()
        {
            string ident = "     ";
            switch (m_identifier)
            {
                case MPxConfigTextSource.CONTAINER_ID:
                    ident = "Container id";
                    break;
                case MPxConfigTextSource.CONTROLLER_ID:
                    ident = "Controller id";
                    break;
                case MPxConfigTextSource.POWER_MODULE_ID:
                    ident = "Power module id";
                    break;
                case MPxConfigTextSource.UNIT_SERIAL:
                    ident = "Unit serial";
                    break;
                case MPxConfigTextSource.UNIT_ID:
                    ident = "Unit id";
                    break;
                case MPxConfigTextSource.LOAD_TEXT:
                    ident = "Load text";
                    break;
                case MPxConfigTextSource.MESSAGE_LST_FILTER:
                    ident = "Message list filter";
                    break;
                // An identifier without a label prints its enum name, or its number when the value
                // is undefined.
                default:
                    ident = string.Format("Configuration id: {0}", m_identifier);
                    break;
            }
            return ident;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new[] { GetLogText() };
        }
    }
}
