/*
 * Decodes a battery logging event made of a big-endian 32-bit remaining-log count and, when the
 * event has more than eight bytes, an exponent byte and a 16-bit voltage. It renders them as one
 * log line whose extra parts depend on the ini display flags.
 */
using System;


namespace MPx2LogView
{
  internal sealed class MPxBatteryLoggingInfoEvent : MPxEvent
  {
    private readonly uint m_numberOfRemainingLogs = 0;
    private readonly byte m_batteryVoltageExp = 255;
    private readonly short m_batteryVoltage = -1;

    public MPxBatteryLoggingInfoEvent(Byte[] data,Int32 numBytes) : base(data, "Battery Logging Information")
    {
      try
      {
        m_numberOfRemainingLogs = (uint)data[8] << 24 | (uint)data[9] << 16 | (uint)data[10] << 8 | data[11];

        // Only events longer than eight bytes carry the voltage; otherwise the exponent stays 255
        // and the voltage stays -1.
        if (numBytes > 8)
        {
          m_batteryVoltageExp = data[12];
          m_batteryVoltage = (short)(data[13] << 8 | data[14]);
        }
      }
      catch (Exception ) { }
    }

    public string GetLogText()
    {
      string logStr = "";


      if (m_numberOfRemainingLogs == 0)
        logStr = "Battery Logging Disabled";
      else
        logStr = "Battery Logging Enabled ";

      if (ini.eventLogShowDebug)
      {
        logStr += " | ";
        logStr += string.Format("Remaining logs: {0}", m_numberOfRemainingLogs);
      }

      if (ini.eventlogShowEventExtendedInfo)
      {
        // Either sentinel suppresses the voltage part, so short events never show it.
        if (m_batteryVoltage != -1  && !(m_batteryVoltageExp == 255))
        {
          logStr += " | ";
          logStr += string.Format("Battery: {0}V ", Utils.SensorToText(m_batteryVoltage, 100));
        }
      }

      return logStr;
    }

    protected override ushort GetEventSubNumber()
    {
      return 0;
    }

    protected override string[] GetEventDataLines()
    {
      return new[]{GetLogText()};
    }
  }
}
