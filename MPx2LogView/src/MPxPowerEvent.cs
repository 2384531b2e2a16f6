/*
 * Decodes a controller power record into state, supply and reset details and formats them as one
 * line. The constructor first fills optional fields with markers: 0x7FFE for the readings and
 * UInt32.MaxValue for the two source masks. It then overwrites whatever the buffer and numBytes
 * allow, and a short buffer ends parsing through the swallowed exception. GetLogText shows each
 * part only when its value is present; debug and battery details also need the matching ini
 * switch.
 */
using System;

namespace MPx2LogView
{
    sealed class MPxPowerEvent : MPxEvent
    {
        private readonly UInt16 m_state;
        private readonly UInt16 m_externalPower;
        private readonly Int16 m_voltage;
        private readonly Int16 m_frequency;
        private readonly UInt32 m_resetSource;
        private readonly UInt32 m_powerSource;
        private readonly Int16 m_batteryVoltage;

        public MPxPowerEvent(Byte[] data, Int32 numBytes)
            : base(data, "Power")
        {
            m_voltage = 0x7FFE;
            m_frequency = 0x7FFE;
            m_powerSource = UInt32.MaxValue;
            m_resetSource = UInt32.MaxValue;
            m_batteryVoltage = 0x7FFE;
            try
            {
                m_state = (UInt16)((data[8] << 8) | data[9]);
                m_externalPower = (UInt16)((data[10] << 8) | data[11]);

                m_voltage = (Int16)((data[12] << 8) | data[13]);
                m_frequency = (Int16)((data[14] << 8) | data[15]);

                // Reset and power source masks at bytes 16-23 are read only when numBytes exceeds
                // 12, and battery voltage at bytes 24-25 only when it exceeds 20.
                if (numBytes > 12)
                {
                    m_resetSource = (UInt32)(data[16] << 24) | (UInt32)(data[17] << 16) | (UInt32)(data[18] << 8) | (UInt32)(data[19]);
                    m_powerSource = (UInt32)(data[20] << 24) | (UInt32)(data[21] << 16) | (UInt32)(data[22] << 8) | (UInt32)(data[23]);
                }
                if (numBytes > 20)
                {
                    m_batteryVoltage = (Int16)((data[24] << 8) | data[25]);
                }
            }
            catch(Exception)
            {

            }
        }

        public string GetLogText()
        {
            string buffer = "Ctrl ";

            // A state or supply code outside the listed values adds nothing, leaving just the
            // prefix.
            switch (m_state)
            {
                case 0: buffer += "shutdown"; break;
                case 1: buffer += "startup"; break;
                case 2: buffer += "set standby (user)"; break;
                case 3: buffer += "set running (user)"; break;
                case 4: buffer += "reset"; break;
            }

            switch (m_externalPower)
            {
                case 0: buffer += " - Power disconnected"; break;
                case 1: buffer += " - Power connected"; break;
                case 2: buffer += " - Power disconnected - standby"; break;
                case 3: buffer += " - Power connected - standby"; break;
            }

            // Both readings are in tenths and shown without decimals: 2304 and 500 print as 230V
            // and 50Hz. A zero or a status code in either hides the pair.
            if (m_voltage != 0 && m_frequency != 0 &&
                Utils.SensorValueValid(m_voltage) && Utils.SensorValueValid(m_frequency))
            {
                buffer += " (";
                buffer += Utils.FP10ToText(m_voltage, 0) + "V ";
                buffer += Utils.FP10ToText(m_frequency, 0) + "Hz";
                buffer += ")";
            }
            if (ini.eventLogShowDebug)
            {
                // Start-up and reset details are skipped for shutdown (0) and user standby (2),
                // and when either mask kept its UInt32.MaxValue marker. Several start-up bits can
                // print together.
                if (m_state != 0 && m_state != 2)
                {
                    if (m_resetSource != UInt32.MaxValue && m_powerSource != UInt32.MaxValue)
                    {
                        buffer += " | Start-up reason:";
                        if ((m_powerSource & 0x00000001) != 0) buffer += " RTC";
                        if ((m_powerSource & 0x00000002) != 0) buffer += " KEY";
                        if ((m_powerSource & 0x00000004) != 0) buffer += " AC";
                        if ((m_powerSource & 0x80000000) != 0) buffer += " DBG";

                        buffer += " | Last reset:";
                        // Reset codes other than 0 and 1 leave the label with nothing after it.
                        switch (m_resetSource)
                        {
                            case 0x00000000: buffer += " Normal"; break;
                            case 0x00000001: buffer += " WATCHDOG"; break;
                        }
                    }
                }
            }
            if (ini.eventlogShowEventExtendedInfo)
            {
                // The 0x7FFE default fails SensorValueValid, so an unread battery value is never
                // shown; 1250 prints as 12.5V, or 12.50V when two-decimal temperatures are set.
                if (Utils.SensorValueValid(m_batteryVoltage))
                {
                    buffer += " | BAT: " ;
                    buffer += Utils.SensorToText(m_batteryVoltage, 100) + "V ";
                }
            }

            return buffer;
        }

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
