/*
 * Turns a raw alarm event record into readable log text. The constructor hands the record to the
 * base class with the "Alarm" label and keeps byte 7 as the alarm ID. GetMessage builds one line
 * from three parts: the displayed alarm number (the ID plus 101), whether the event was set or
 * acknowledged, and a description. The description comes from the XML alarm list when it has one,
 * and otherwise from the built-in table in GetAlarmText. The two overrides supply the raw ID and
 * that message as the event's sub-number and data lines.
 */
namespace SGPlus2LogView
{
    sealed class SGPlusAlarmEvent : SGPlusEvent
    {
        readonly byte m_alarmID;

        public SGPlusAlarmEvent(byte[] data)
            : base(data, "Alarm")
        {
            // Byte 7 holds the alarm ID, so the array needs at least eight bytes; a shorter array
            // throws when indexed here.
            m_alarmID = data[7];
        }

        public string GetMessage()
        {
            // The sum is integer arithmetic, so ID 255 prints A356 instead of wrapping within a
            // byte.
            string message = "Alarm A" + (m_alarmID + 101).ToString() + " ";
            // Only the AUTO_ACK and KEY_ACK sources count as acknowledgements; every other source
            // value is shown as "Set".
            message += (m_eventSource == SGPlusEventSource.AUTO_ACK || m_eventSource == SGPlusEventSource.KEY_ACK) ? "Ack" : "Set";
            message += " - ";

            // The XML list is keyed by the same displayed number as the prefix, so ID 2 looks up
            // 103 and reads "Alarm A103". An empty result falls back to the built-in text.
            string alarmText = XmlAlarmListFileReader.GetAlarmText(101 + m_alarmID);
            if (alarmText != string.Empty)
            {
                message += alarmText;
            }
            else
            {
                message += GetAlarmText(m_alarmID);
            }

            return message;
        }

        /// <summary>
        /// IDs 0 to 25 each map to one fixed description, and any other ID gives "Unknown alarm
        /// ID". The method is static, so callers can look up a text without an event.
        /// </summary>
        public static string GetAlarmText(byte id)
        {
            string message = string.Empty;

            switch (id)
            {
                case 0:
                    message += "Water temperature high";
                    break;
                case 1:
                    message += "Failed to crank";
                    break;
                case 2:
                    message += "Failed to start";
                    break;
                case 3:
                    message += "RL2 (FUEL P) feedback failure";
                    break;
                case 4:
                    message += "RL1 (FUEL P) feedback failure";
                    break;
                case 5:
                    message += "RL5 (STARTER) feedback failure";
                    break;
                case 6:
                    message += "External overload";
                    break;
                case 7:
                    message += "Engine not running reason unknown";
                    break;
                case 8:
                    message += "Low oil level";
                    break;
                case 9:
                    message += "RPM below limit";
                    break;
                case 10:
                    message += "Failed to start. Low battery";
                    break;
                case 11:
                    message += "Water temperature sensor failure";
                    break;
                case 12:
                    message += "Coolant level low";
                    break;
                case 13:
                    message += "Internal overload";
                    break;
                case 14:
                    message += "External exciter controller unit shutdown";
                    break;
                case 15:
                    message += "External engine controller unit shutdown";
                    break;
                case 16:
                    message += "Low excitation voltage";
                    break;
                case 17:
                    message += "Engine stop lamp";
                    break;
                case 18:
                    message += "Low oil pressure";
                    break;
                case 19:
                    message += "Output voltage high";
                    break;
                case 20:
                    message += "Engine protect lamp";
                    break;
                case 21:
                    message += "Generator unit error";
                    break;
                case 22:
                    message += "Coolant fan failure";
                    break;
                case 23:
                    message += "Fuel tank empty";
                    break;
                case 24:
                    message += "Timing belt expired";
                    break;
                case 25:
                    message += "Output frequency failure";
                    break;
                default:
                    message += "Unknown alarm ID";
                    break;
            }

            return message;
        }

        /// <summary>
        /// Returns the raw ID from byte 7, not the number shown in the message, so ID 0 gives 0
        /// rather than 101.
        /// </summary>
        protected override byte GetEventSubNumber()
        {
            return m_alarmID;
        }

        /// <summary>
        /// An alarm event always produces exactly one data line.
        /// </summary>
        protected override string[] GetEventDataLines()
        {
            string[] dataLines = new string[1];

            dataLines[0] = GetMessage();

            return dataLines;
        }
    }
}
