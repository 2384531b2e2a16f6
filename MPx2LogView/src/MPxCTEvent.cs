/******************************************************************************
**
** file:        MPxCTEvent.cs
**
** description: Store CT events (50:n:22)
**
**   CT event:
**   - SetpC100 Temperature setpoint
**   - UsdaMaxC100 Usda max temperature
**   - FinalSetPC100 U thS final setpoint
**   - Period Period [sec]
**   - PullDownBeginSec Pulldown start date/time
**   - PeriodeStartSec Period start date/time
**   - PeriodeEndSec Period end date/time
**
******************************************************************************/
using System;
using System.Globalization;

namespace MPx2LogView
{
  /// <summary>
  /// Values come from a 16-bit code in the event payload; a code outside 0 to 8 still casts to this
  /// type and falls to the default text in GetLogText.
  /// </summary>
  enum MPxCTEventType
  {
    eEventCTState_NOT_KNOWN       = 0,              //!< 0x0000  
    eEventCTState_INITIATED,                        //!< 0x0001  Wide before pulldown - All CT data are written
    eEventCTState_APPROACHING,                      //!< 0x0002  Wide during pulldown - PAT logging interval enabled
    eEventCTState_PERIOD_STARTED,                   //!< 0x0003  
    eEventCTState_PERIOD_RESTARTED,                 //!< 0x0004  
    eEventCTState_PERIOD_PASSED,                    //!< 0x0005  Wide after period - MaxCrate temperature stopped updating since this point
    eEventCTState_FINAL_SETPOINT,                   //!< 0x0006  Wide at final temp setpoint - All CT data are written for back calculation
    eEventCTState_DONE,                             //!< 0x0007  
    eEventCTState_ABORTED,                          //!< 0x0008  
  }

  // 50:n:22
  internal sealed class MPxCTEvent : MPxEvent
  {
    /// <summary>
    /// The fields other than the state keep these initial values unless the state selects them for
    /// reading, or when the buffer ends before their bytes.
    /// </summary>
    readonly MPxCTEventType m_ctState = MPxCTEventType.eEventCTState_NOT_KNOWN;
    readonly short m_ctSetPC100 = 32766;
    readonly short m_ctUsdaMax100 = 32766;
    readonly short m_ctFinalSetPC100 = 32766;
    readonly uint m_ctPeriod  = 0;
    readonly uint m_ctPullDownBeginSec = 0;
    readonly uint m_ctPeriodeStartSec = 0;
    readonly uint m_ctPeriodeEndSec = 0;
    readonly uint m_ctPeriodHeatUpEndSec = 0;

    /// <summary>
    /// The state decides how much payload is read: INITIATED reads bytes 10 to 19, PERIOD_PASSED
    /// and FINAL_SETPOINT also read four 32-bit second counts from bytes 20 to 35, and all other
    /// states read only bytes 8 and 9.
    /// </summary>
    public MPxCTEvent(byte[] data, int numBytes) : base(data, "CT Event")
    {
      try
      {
        // High byte first; for example, bytes 0x00 0x05 give 5, which is PERIOD_PASSED.
        m_ctState = (MPxCTEventType) (data[8] << 8 | data[9]);

        if (m_ctState == MPxCTEventType.eEventCTState_INITIATED || m_ctState == MPxCTEventType.eEventCTState_PERIOD_PASSED || m_ctState == MPxCTEventType.eEventCTState_FINAL_SETPOINT)
        {
          // Setpoints are signed 16-bit words; the unread default 32766 is passed to SensorToText
          // like any other value.
          m_ctSetPC100 = (short) (data[10] << 8 | data[11]);
          m_ctUsdaMax100 = (short) (data[12] << 8 | data[13]);
          m_ctFinalSetPC100 = (short) (data[14] << 8 | data[15]);
          // The period is a big-endian 32-bit count of seconds, later formatted with
          // TimeSpan.FromSeconds.
          m_ctPeriod = (uint)data[16] << 24 | (uint)data[17] << 16 | (uint)data[18] << 8 | data[19];
        }

        if (m_ctState == MPxCTEventType.eEventCTState_PERIOD_PASSED || m_ctState == MPxCTEventType.eEventCTState_FINAL_SETPOINT)
        {
          // Each timestamp is a big-endian 32-bit value that is later turned into a date by
          // Utils.ToDateTime.
          m_ctPullDownBeginSec = (uint)data[20] << 24 | (uint)data[21] << 16 | (uint)data[22] << 8 | data[23];
          m_ctPeriodeStartSec = (uint)data[24] << 24 | (uint)data[25] << 16 | (uint)data[26] << 8 | data[27];
          m_ctPeriodeEndSec = (uint)data[28] << 24 | (uint)data[29] << 16 | (uint)data[30] << 8 | data[31];
          m_ctPeriodHeatUpEndSec = (uint)data[32] << 24 | (uint)data[33] << 16 | (uint)data[34] << 8 | data[35];
        }
      }
      catch (Exception ) { }
    }

    /// <summary>
    /// Builds the text with embedded newlines and then splits on them, so each row becomes one
    /// array element; the last row of every case has no trailing newline, so no empty element is
    /// produced.
    /// </summary>
    public string[] GetLogText()
    {
      string str = "";
      uint deltaSec = 0;

      // Cases that read no payload beyond the state produce a single line.
      switch (m_ctState)
      {
        case MPxCTEventType.eEventCTState_INITIATED:
           str = "CT Initiated\n";
           str += string.Format("   {0}[C] Temperature setpoint\n", Utils.SensorToText(m_ctSetPC100, 100));
           str += string.Format("   {0}[C] Usda max temperature\n", Utils.SensorToText(m_ctUsdaMax100, 100));
           str += string.Format("   {0}[C] Final temperature setpoint\n", Utils.SensorToText(m_ctFinalSetPC100, 100));

           // TimeSpan's default format shows days only when they are nonzero; for example, 90061
           // seconds gives 1.01:01:01.
           str += string.Format("   Period {0} [dy.h:m:s]", TimeSpan.FromSeconds(m_ctPeriod).ToString());
          break;
        case MPxCTEventType.eEventCTState_APPROACHING:
          str = "CT Approaching";
          break;
        case MPxCTEventType.eEventCTState_PERIOD_STARTED: 
          str = "CT Period started";
          break;
        case MPxCTEventType.eEventCTState_PERIOD_RESTARTED:
          str = "CT Period re-started";
          break;
        case MPxCTEventType.eEventCTState_PERIOD_PASSED:
          str = "CT Period passed\n";
          // Dates use the invariant culture with Settings.stdDateTimeFormat, so the output does
          // not vary with the machine's regional settings.
          str += string.Format("   {0} Period start\n", Utils.ToDateTime(m_ctPeriodeStartSec).ToString(Settings.stdDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
          str += string.Format("   {0} Period end\n", Utils.ToDateTime(m_ctPeriodeEndSec).ToString(Settings.stdDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
          str += string.Format("   {0}[C] Usda max temperature\n", Utils.SensorToText(m_ctUsdaMax100, 100));
          
          // The resulting period is the difference of the two stored second counts; for example,
          // start 1000 and end 4600 give 3600, printed as 01:00:00.
          deltaSec = m_ctPeriodeEndSec - m_ctPeriodeStartSec;
          str +=  string.Format("   Resulting period {0} [dy.h:m:s]", TimeSpan.FromSeconds(deltaSec).ToString());
          break;
        case MPxCTEventType.eEventCTState_FINAL_SETPOINT: 
          str = "CT Final setpoint reached\n";
          str += string.Format("   {0}[C] Temperature setpoint\n", Utils.SensorToText(m_ctSetPC100, 100));
          str += string.Format("   {0}[C] Usda max temperature\n", Utils.SensorToText(m_ctUsdaMax100, 100));
          str += string.Format("   {0}[C] Final temperature setpoint\n", Utils.SensorToText(m_ctFinalSetPC100, 100));
          // Unlike the INITIATED block, this period row ends with a newline because date rows
          // follow it.
          str += string.Format("   Period {0} [dy.h:m:s]\n", TimeSpan.FromSeconds(m_ctPeriod).ToString());

          str += string.Format("   {0} Pulldown begin\n", Utils.ToDateTime(m_ctPullDownBeginSec).ToString(Settings.stdDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
          str += string.Format("   {0} Period start\n", Utils.ToDateTime(m_ctPeriodeStartSec).ToString(Settings.stdDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
          str += string.Format("   {0} Period end\n", Utils.ToDateTime(m_ctPeriodeEndSec).ToString(Settings.stdDateTimeFormat, DateTimeFormatInfo.InvariantInfo));
          str += string.Format("   {0} HeatUp end\n", Utils.ToDateTime(m_ctPeriodHeatUpEndSec).ToString(Settings.stdDateTimeFormat, DateTimeFormatInfo.InvariantInfo));

          deltaSec = m_ctPeriodeEndSec - m_ctPeriodeStartSec;
          str += string.Format("   Resulting period : {0} [dy.h:m:s]", TimeSpan.FromSeconds(deltaSec).ToString());
          break;
        case MPxCTEventType.eEventCTState_DONE: 
          str = "CT Done";
          break;
        case MPxCTEventType.eEventCTState_ABORTED: 
          str = "CT Aborted";
          break;
        // Reached for NOT_KNOWN and for any code outside the enum.
        default:
          str = "CT Event";
          break;
      }
      // Splitting on the newline keeps each formatted row as a separate entry for
      // GetEventDataLines.
      return str.Split("\n".ToCharArray());
    }

    protected override ushort GetEventSubNumber()
    {
      return 0;
    }

    protected override string[] GetEventDataLines()
    {
      return GetLogText();
    }
  }
}
