/*
 * Event that holds UTF-8 text, decoded from numBytes − 4 bytes starting at offset 8. It returns
 * that text as its only data line.
 */
using System.Text;

namespace MPx2LogView
{
  internal sealed class MPxDebugPassThroughTextEvent : MPxEvent
  {
    private readonly string m_data;

    public MPxDebugPassThroughTextEvent(byte[] data, int numBytes)
      : base(data, "Text")
    {
      m_data = Encoding.UTF8.GetString(data, 8, numBytes - 4);
    }

    protected override ushort GetEventSubNumber()
    {
      return 0;
    }

    protected override string[] GetEventDataLines()
    {
      return new string[] { m_data };
    }
  }
}
