/*
 * Decodes one event whose payload is a big-endian 16-bit state code and renders it as a single log
 * line, mapping codes 0 to 3 to fixed text and printing any other code as its number.
 */
using System;


namespace MPx2LogView
{
  internal sealed class MPxAfamStateEvent : MPxEvent
  {
    private readonly ushort m_state = 0;
    
    public MPxAfamStateEvent(Byte[] data, Int32 numBytes) : base(data, "AFAM state")
    {
      try
      {
        // Bytes 8 and 9 form the code high byte first; a buffer too short leaves it at 0.
        m_state = (ushort)(data[8] << 8 | data[9]);
      }
      catch (Exception ) { }
    }

    public string GetLogText()
    {
      var str = "AFAM state: ";

      switch (m_state)
      {
        case 0: str += "."; 
          break;
        case 1: str += "Delay Ran Out";
          break;
        case 2: str += "Delay Off - Temperature In-range";
          break;
        case 3: str += "Door first time opened";
          break;
        default:
          str += m_state.ToString();
          break;
      }
      return str;
    }

    protected override UInt16 GetEventSubNumber()
    {
      return 0;
    }

    protected override string[] GetEventDataLines()
    {
      return new[] {GetLogText()};
    }
  }
}
