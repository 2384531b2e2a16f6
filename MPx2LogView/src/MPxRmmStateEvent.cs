/*
 * Decodes an RMM state event made of a state byte, a login count byte and a big-endian 32-bit poll
 * time, and renders them as one log line.
 */
using System;
using System.Globalization;


namespace MPx2LogView
{
  internal sealed class MPxRmmStateEvent : MPxEvent
  {
    private readonly byte m_state = 0;
    private readonly byte m_logins = 0;
    private readonly uint m_lastPollTime = 0;

    public MPxRmmStateEvent(byte[] data, int numBytes) : base(data, "RMM state")
    {
      try
      {
        m_state     = data[8];
        m_logins    = data[9];
        m_lastPollTime = (uint)data[10] << 24 | (uint)data[11] << 16 | (uint)data[12] << 8 | data[13];
      }
      catch (Exception ) { }
    }

    public string GetLogText()
    {
      string logStr = "RMM state: ";
            
      // States other than 0, 1 and 2 add no state word, leaving only the prefix before the login
      // count.
      switch (m_state)
      {
        case 0: logStr += "ONLINE "; 
          break;
        case 1: logStr += "ZOMBIE ";
          break;
        case 2: logStr += "OFFLINE ";
          break;
      }

      logStr += string.Format("Logins: {0} ", m_logins);
      // A poll time of 0 is treated as absent and omitted; dates use the invariant culture with
      // Settings.logDateTimeFormat.
      if (m_lastPollTime != 0) logStr += string.Format("Last poll time: {0} ", Utils.ToDateTime(m_lastPollTime).ToString(Settings.logDateTimeFormat, DateTimeFormatInfo.InvariantInfo));

      return logStr;
    }

    protected override UInt16 GetEventSubNumber()
    {
      return 0;
    }

    protected override string[] GetEventDataLines()
    {
      return new[]  {GetLogText()};
    }
  }
}
