/******************************************************************************
**
** file:        MPxSettingGeneralEvent.cs
**
** description: Store MPxSetting events (50:n:23)
**
**   Setting event:
**   - SetpC100
**   - EconomyMode
**   - HumCtrl
**   - HumSP
**   - AfamMode
**   - AfamDelay
**   - AfamRate
**   - Co2SP
**   - O2SP
**   - O2On
** note: Always present in event log, due to implementation
**       specific reasons. (Each reload will be logged even though
**       no setting changed since last reload)
**
******************************************************************************/
using System;
using System.Linq;
using System.Text;

namespace MPx2LogView
{
  // 50:n:23
  internal sealed class MPxSettingGeneralEvent : MPxEvent
  {
    /// <summary>
    /// 32766 stays in any field whose bytes lie beyond the end of the buffer.
    /// </summary>
    readonly short m_setpC100		= 32766;
    readonly short m_economyMode	= 32766;
    readonly short m_humCtrl		  = 32766;
    readonly short m_humSP		    = 32766;
    readonly short m_afamMode		  = 32766;
    readonly short m_afamDelay	  = 32766;
    readonly short m_afamRate		  = 32766;
    readonly short m_co2SP		    = 32766;
    readonly short m_o2SP		      = 32766;
    readonly short m_o2On		      = 32766;
    
    /// <summary>
    /// Besides filling its own fields, the constructor writes humidity, AFAM and gas values into
    /// the shared RunningSetPoint, so whichever setting event is constructed last determines those
    /// values. If the buffer ends early, the exception stops the writes partway, and the later
    /// RunningSetPoint members keep their previous values.
    /// </summary>
    public MPxSettingGeneralEvent(byte[] data, int numBytes) : base(data, "Setting Info")
    {
      try
      {
        // All ten settings are consecutive big-endian 16-bit words from byte 8 to byte 27.
        m_setpC100 = (short)(data[8] << 8 | data[9]);
        m_economyMode = (short)(data[10] << 8 | data[11]);

        m_humCtrl = (short)(data[12] << 8 | data[13]);
        // Any nonzero control word turns humidity control on.
        RunningSetPoint.RhOn = (m_humCtrl != 0);

        m_humSP = (short)(data[14] << 8 | data[15]);
        // Scaled by 100 before the short cast; for example, a setpoint of 85 becomes 8500.
        RunningSetPoint.Rh = (short)(m_humSP * 100); // rh [centi%]

        m_afamMode = (short)(data[16] << 8 | data[17]);
        RunningSetPoint.afamMode = m_afamMode;

        m_afamDelay = (short)(data[18] << 8 | data[19]);
        m_afamRate = (short)(data[20] << 8 | data[21]);
        m_co2SP = (short)(data[22] << 8 | data[23]);
        // Scaled by 10; for example, 5 becomes 50.
        RunningSetPoint.Co2 = (short)(m_co2SP*10); // Co2[0.1%] or O2
        
        m_o2SP = (short)(data[24] << 8 | data[25]);
        RunningSetPoint.O2 = (short)(m_o2SP*10); // Co2 or O2[0.1]
        
        m_o2On = (short)(data[26] << 8 | data[27]);
        // As with humidity, any nonzero word counts as on.
        RunningSetPoint.O2On = (m_o2On != 0);
      }
      catch (Exception ) { }
    }

    /// <summary>
    /// Prints the raw decoded words, not the scaled values given to RunningSetPoint, all on one
    /// line separated by short labels.
    /// </summary>
    public string GetLogText()
    {
      var log = new StringBuilder();
      log.Append("Setting information to be used for temperature log:");      
      log.Append(" tSP: " + m_setpC100.ToString());
      log.Append(" econ: " + m_economyMode.ToString());
      log.Append(" rhCtrl: " + m_humCtrl.ToString());
      log.Append(" rhSP: " + m_humSP.ToString());
      log.Append(" aMode: " + m_afamMode.ToString());
      log.Append(" aDelay: " + m_afamDelay.ToString());
      log.Append(" aRate: " + m_afamRate.ToString());
      log.Append(" Co2: " + m_co2SP.ToString());
      log.Append(" O2: " + m_o2SP.ToString());
      log.Append(" O2on: " + m_o2On.ToString());

      return log.ToString();
    }

    protected override ushort GetEventSubNumber()
    {
      return 0;
    }

    protected override string[] GetEventDataLines()
    {
      return new[] {GetLogText()};
    }
  }
}
