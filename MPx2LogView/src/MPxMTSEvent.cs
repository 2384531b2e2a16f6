/******************************************************************************
**
** file:        MPxMTSEvent.cs
**
** description: Store MTS events (50:n:21)
**
**   MTS event:
**   - Setting a: Setpoint a 
**   - Setting b: Setpoint b
**   - Switch to setpoint b= now
**
******************************************************************************/
using System;

namespace MPx2LogView
{
  enum MPxMTSEventType
  {
    eEventMTSState_NOT_KNOWN          = 0,              //!< not known
    eEventMTSState_INITIATED          = 1,              //!< Written at service menu service or webCom new setpoint - All setpoints are overwritten with valid data.   
    eEventMTSState_ACTIVATION_ENTRY   = 2,              //!< Written at Activation entry - MTS will be active if or after this event is logged
    eEventMTSState_ACTIVATION         = 3,              //!< Written at Activation - MTS is active
    eEventMTSState_TIMEOUT_ACTIVATION = 4,              //!< MTA not activated in time
    eEventMTSState_DEACTIVATED        = 5,              //!< Written at deactivated - MTS is not active anymore
    eEventMTSState_SETTING_ACTIVATED  = 6,              //!< Written at Setting activated - Setting a or b is active
    eEventMTSState_SETTING_INRANGE    = 7,              //!< Written at Setting in range - INRANGE for current setting
    eEventMTSState_ENDED              = 8,              //!< Written at MTS ended - After this event MTS will start again (if complete event period is played)
    eEventMTSState_ABORTED            = 9,              //!< Written when MTS is aborted
  }
   
  // 50:n:21
  internal sealed class MPxMTSEvent : MPxEvent
  {
    // Max number of supported setpoint
    readonly MPxMTSEventType m_mtsState = MPxMTSEventType.eEventMTSState_NOT_KNOWN;
    readonly short[] m_setpC100 = new short[10];
    readonly ushort[] m_period = new ushort[10];

    /// <summary>
    /// Any exception from a short buffer is swallowed. Fields parsed before it keep their values
    /// and the rest keep their defaults.
    /// </summary>
    public MPxMTSEvent(byte[] data, int numBytes) : base(data, "MTS Event")
    {
      try
      {
        // Every setpoint slot starts at 32766 and every period at 0, so a non-INITIATED event, or
        // a record too short to finish parsing, leaves the unread slots at these values.
        for (int idx = 0; idx < 10; idx++) m_setpC100[idx] = 32766;
        for (int idx = 0; idx < 10; idx++) m_period[idx] = 0;

        // The state is a big-endian word in bytes 8-9. Values outside the enum are kept and shown
        // by the default branch.
        m_mtsState = (MPxMTSEventType) (data[8] << 8 | data[9]);

        if (m_mtsState == MPxMTSEventType.eEventMTSState_INITIATED)
        {
          // Only INITIATED carries settings: ten 4-byte blocks from byte 10, each a signed
          // setpoint in 1/100 C followed by an unsigned period in minutes. For example, setting 3
          // sits in bytes 18-21.
          for (int idx = 0; idx < 10; idx++)
          {
            m_setpC100[idx] = (short) (data[10 + (idx * 4)] << 8 | data[11 + (idx * 4)]);
            m_period[idx] = (ushort) (data[12 + (idx * 4)] << 8 | data[13 + (idx * 4)]);
          }
        }
      }
      catch (Exception ) { }
    }

    public string[] GetLogText()
    {
      string str = "Multible temperature setpoint [MTS]";
      switch (m_mtsState)
      {
        case MPxMTSEventType.eEventMTSState_NOT_KNOWN:          
          str += " Not known.\n";
          break;
        case MPxMTSEventType.eEventMTSState_INITIATED:
          str += " Treatment initiated.\n";
          for (int idx = 0; idx < 10; idx++)
          {
            str += string.Format(" - Setting {0} Temperature setpoint = {1}[C]", (idx + 1), Utils.SensorToText(m_setpC100[idx], 100));
            // A zero period marks the last used setting and ends the listing, so slots after it
            // are never shown.
            if (m_period[idx] == 0)
            {
              str += " Last setting.\n";
              break;
            }
            
            // The period is in minutes, so 1500 shows as 1.01:00:00.
            var ts = TimeSpan.FromMinutes(m_period[idx]);
            str +=  string.Format(
                                  " Period = {0}[dy.h:m:s]\n",
                                  ts.ToString()
                                 );
          }
          break;
        case MPxMTSEventType.eEventMTSState_ACTIVATION_ENTRY:
          str += " Activation entry.\n";
          break;
        case MPxMTSEventType.eEventMTSState_ACTIVATION:
          str += " Activation.\n";
          break;
        case MPxMTSEventType.eEventMTSState_TIMEOUT_ACTIVATION:
          str += " Activation timeout.\n";
          break;
        case MPxMTSEventType.eEventMTSState_DEACTIVATED:
          str += " Deactivated.\n";
          break;
        case MPxMTSEventType.eEventMTSState_SETTING_ACTIVATED:
          str += " Setting activated.\n";
          break;
        case MPxMTSEventType.eEventMTSState_SETTING_INRANGE:
          str += " Setting inrange.\n";
          break;
        case MPxMTSEventType.eEventMTSState_ENDED:
          str += " Treatment ended.\n";
          break;
        case MPxMTSEventType.eEventMTSState_ABORTED:
          str += " Aborted before end.\n";
          break;
        default:
          str += string.Format(" Event not known info #{0}.\n", m_mtsState.ToString());
          break;
      }
      // The text is split on newlines, so text that ends in a newline yields a trailing empty
      // line.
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
