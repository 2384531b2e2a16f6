/*
 * Base class for one decoded controller log event. The constructor reads an eight-byte header
 * holding the time, the event number and the source, and subclasses supply the event's data lines.
 * An event can be written as an Ed event line, a Td temperature line and a Pd PTI line, each only
 * when both its log-to flag and its data-ready flag are set. Static helpers build the Ts and Tt
 * column lines that precede the data, choosing optional columns from Settings and ini flags at the
 * time of the call.
 */
using System;
using System.Globalization;
using System.Text;


namespace MPx2LogView
{
  internal abstract class MPxEvent
  {
    protected string m_typeText;

    // Header data
    protected readonly DateTime   m_eventDateTime;
    /// <summary>
    /// The source after mapping to the display set; several raw sources share one value.
    /// </summary>
    protected readonly MPxEventSource m_eventSource;
    /// <summary>
    /// The raw source code read from bytes 6–7, kept so the event line can show it instead of the
    /// mapped source.
    /// </summary>
    protected readonly EventSourceInFile m_eventSourceInFile;
    protected readonly ushort     m_eventNo;
    /// <summary>
    /// The raw time value, kept even when the date conversion fails; it stays 0 only when the data
    /// is too short to read it.
    /// </summary>
    protected readonly uint       m_secondsSince2000;

    /// <summary>
    /// Requests to write the event to each line type; all four start false.
    /// </summary>
    protected bool m_logToEventLog;
    protected bool m_logToTemperatureLog;
    protected bool m_logToPtiLog;
    protected bool m_logToCommentLog;

    /// <summary>
    /// Whether a subclass has data for each line type; only event data starts as ready.
    /// </summary>
    protected bool m_eventDataReady;
    protected bool m_temperatureDataReady;
    protected bool m_ptiDataReady;
    protected bool m_commentDataReady;

    protected abstract ushort GetEventSubNumber();
    protected abstract string[] GetEventDataLines();

    protected MPxEvent(byte[] data, string typeText)
    {
      m_typeText = typeText;
      try {
        // Bytes 0–3 are little-endian: 0x10,0x0E,0x00,0x00 gives 0x0E10 = 3600.
        m_secondsSince2000 = (UInt32)(
            data[0] | 
            data[1] << 8 |
            data[2] << 16 |
            data[3] << 24);
        m_eventDateTime = Utils.ToDateTime(m_secondsSince2000);
      }
      catch (System.Exception) {
        // Any failure, such as fewer than four bytes or a failed conversion, falls back to
        // midnight on 1 January 2000.
        m_eventDateTime = new DateTime(2000,1,1,0,0,0);
      }
      try {
        // Bytes 4–5 and 6–7 are big-endian, unlike the time: 0x01,0x2C gives event number 300.
        m_eventNo = (ushort)(
            data[4] << 8 | 
            data[5]);
        m_eventSourceInFile = (EventSourceInFile)(
            data[6] << 8 |
            data[7]);
      }
      catch (System.Exception) {
        // If reading byte 6 or 7 fails, a number already read from bytes 4–5 is replaced too. The
        // raw source then keeps its default zero value.
        m_eventNo = 0xffff;
      }

      // decode event source
      m_eventSource = MPxEventSource.AUTO;
      
      // A code with no case here keeps AUTO from the line above; several codes also map to AUTO
      // explicitly, and two different codes both map to PRB.
      switch (m_eventSourceInFile)
      {
        case EventSourceInFile.NOT_DEF:         m_eventSource = MPxEventSource.AUTO; break;
        case EventSourceInFile.KEYBOARD:        m_eventSource = MPxEventSource.KBD; break;
        case EventSourceInFile.RMM:             m_eventSource = MPxEventSource.RMM; break;
        case EventSourceInFile.RETRIEVER:       m_eventSource = MPxEventSource.DRU; break;
        case EventSourceInFile.FIRST_TIME:      m_eventSource = MPxEventSource.FTI; break;
        case EventSourceInFile.POWER_UP:        m_eventSource = MPxEventSource.PWR; break;
        case EventSourceInFile.AUTO:            m_eventSource = MPxEventSource.AUTO; break;
        case EventSourceInFile.DEFROST_TIMER:   m_eventSource = MPxEventSource.TIM; break;
        case EventSourceInFile.DEFROST_DEMAND:  m_eventSource = MPxEventSource.DEM; break;
        case EventSourceInFile.DEFROST_DELTA_SUPPLY:  m_eventSource = MPxEventSource.SUP; break;
        case EventSourceInFile.DEFROST_SENSOR_TEST:   m_eventSource = MPxEventSource.PRB; break;
        case EventSourceInFile.PTI:             m_eventSource = MPxEventSource.PTI; break;
        case EventSourceInFile.OPTI_SET:        m_eventSource = MPxEventSource.OPTI; break;
        case EventSourceInFile.UAC:             m_eventSource = MPxEventSource.UAC; break;
        case EventSourceInFile.SPECIAL_INFO:    m_eventSource = MPxEventSource.INFO; break;
        case EventSourceInFile.MANF_INFO:       m_eventSource = MPxEventSource.MANF; break;
        case EventSourceInFile.PRODUCTION:      m_eventSource = MPxEventSource.PROD; break;
        case EventSourceInFile.AUTO_HPCO:       m_eventSource = MPxEventSource.AUTO; break;
        case EventSourceInFile.SURVEILLANCE_HANDLER:  m_eventSource = MPxEventSource.SURV; break;
        case EventSourceInFile.DEFROST:         m_eventSource = MPxEventSource.DEF; break;
        case EventSourceInFile.DTL:             m_eventSource = MPxEventSource.DTL; break;
        case EventSourceInFile.VALUE_UPDATE:    m_eventSource = MPxEventSource.AUTO; break;
        case EventSourceInFile.PROBE_TEST:      m_eventSource = MPxEventSource.PRB; break;
        case EventSourceInFile.ECO_SURVEILLANCE:
          m_eventSource = MPxEventSource.ECO; break;
        case EventSourceInFile.KEYBOARD_AUTO:     m_eventSource = MPxEventSource.AUTO; break;

        case EventSourceInFile.AUTO_TIMEOUT:      m_eventSource = MPxEventSource.TIMO; break;
        case EventSourceInFile.AUTO_UNIT_TEST:    m_eventSource = MPxEventSource.AUT; break;
        case EventSourceInFile.BATCH_JOB:         m_eventSource = MPxEventSource.JOB; break;
        case EventSourceInFile.BATCH_JOB_CT:      m_eventSource = MPxEventSource.CT; break;
        case EventSourceInFile.BATCH_JOB_MTS:     m_eventSource = MPxEventSource.MTS; break;
        case EventSourceInFile.SD_CARD:           m_eventSource = MPxEventSource.SDC; break;
        case EventSourceInFile.RMMP:              m_eventSource = MPxEventSource.RMMP; break;
        case EventSourceInFile.REMOTE_COMMAND_FILE:  m_eventSource = MPxEventSource.RCF; break;
        case EventSourceInFile.COM:               m_eventSource = MPxEventSource.COM; break;
      }

      // Only event data is ready by default, so the temperature, PTI and comment getters stay
      // false until a subclass marks its data ready.
      m_logToEventLog = false;
      m_logToTemperatureLog = false;
      m_logToPtiLog = false;
      m_logToCommentLog = false;
      m_eventDataReady = true;
      m_temperatureDataReady = false;
      m_ptiDataReady = false;
      m_commentDataReady = false;
    }

    public DateTime EventDateTime
    {
      get { return m_eventDateTime; }
    }

    public MPxEventSource EventSource
    {
      get { return m_eventSource; }
    }

    public bool LogToEventLog
    {
      get
      {
        // Setting the flag alone is not enough: the getter also requires the matching ready flag,
        // and the same holds for the three properties below.
        return m_logToEventLog && m_eventDataReady;
      }
      set
      {
        m_logToEventLog = value;
      }
    }

    public bool LogToTemperatureLog
    {
      get
      {
        return m_logToTemperatureLog && m_temperatureDataReady;
      }
      set
      {
        m_logToTemperatureLog = value;
      }
    }

    public bool LogToPtiLog
    {
      get
      {
        return m_logToPtiLog && m_ptiDataReady;
      }
      set
      {
        m_logToPtiLog = value;
      }
    }

    public bool LogToCommentLog
    {
      get
      {
        return m_logToCommentLog && m_commentDataReady;
      }
      set
      {
        m_logToCommentLog = value;
      }
    }

    public string GetEventSourceText()
    {
      return GetEventSourceText(m_eventSource);
    }

    /// <summary>
    /// Returns the raw header value rather than EventDateTime, so it is unaffected by the date
    /// fallback.
    /// </summary>
    public UInt32 EventTimeInSec 
    {
      get { return m_secondsSince2000; }
    }


    /// <summary>
    /// TIMO gives the same text as TIM. Any value without a case, including one added to the enum
    /// later, gets the "Unknown event source" text.
    /// </summary>
    public static string GetEventSourceText(MPxEventSource eventSource)
    {
      string res;

      switch (eventSource)
      {
        case MPxEventSource.KBD:  res = "Keyboard activated."; break;
        case MPxEventSource.RMM:  res = "Power line activated."; break;
        case MPxEventSource.DRU:  res = "Retriever activated."; break;
        case MPxEventSource.FTI:  res = "First time activated."; break;
        case MPxEventSource.PWR:  res = "Power up activated."; break;
        case MPxEventSource.AUTO: res = "Auto activated."; break;
        case MPxEventSource.TIM:  res = "Timer activated."; break;
        case MPxEventSource.DEM:  res = "Demand activated."; break;
        case MPxEventSource.SUP:  res = "Supply activated."; break;
        case MPxEventSource.PRB:  res = "Probetest activated."; break;
        case MPxEventSource.PTI:  res = "PTI activated."; break;
        case MPxEventSource.OPTI: res = "OPTI-SET activated."; break;
        case MPxEventSource.UAC:  res = "Unit auto configuration."; break;
        case MPxEventSource.INFO: res = "Special controler information."; break;
        case MPxEventSource.MANF: res = "Manufacturer information."; break;
        case MPxEventSource.PROD: res = "Production activated."; break;
        case MPxEventSource.SURV: res = "Surveillance system activated."; break;
        case MPxEventSource.DTL:  res = "Datalogger activated."; break;
        case MPxEventSource.DEF:  res = "Defrost activated."; break;
        case MPxEventSource.ECO:  res = "ECO surveillance activated."; break;

        case MPxEventSource.AUT:  res = "Automatic Unit Test activated."; break;
        case MPxEventSource.JOB:  res = "Batch Job activated."; break;
        case MPxEventSource.CT:  res = "CT activated."; break;
        case MPxEventSource.MTS:  res = "MTS activated."; break;
        case MPxEventSource.SDC:  res = "SD Card activated."; break;
        case MPxEventSource.RMMP:  res = "RMM+ activated."; break;
        case MPxEventSource.RCF:  res = "RMM+ activated command."; break;
        case MPxEventSource.COM:  res = "Communication activated."; break;
        case MPxEventSource.TIMO: res = "Timer activated."; break;

        default: res = "Unknown event source (check for a new version of LogView)."; break;
      }
      return res;
    }

    /// <summary>
    /// Builds the Ts column-name line. Each optional column is added under the same condition, and
    /// in the same order, as its code in GetSensorTypeDefinition, so a column added to one must be
    /// added to the other.
    /// </summary>
    public static string GetSensorDefinition(MPxLogFileHeader header)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("Ts,DATE,TIME,SETP,SUPPLY");
      // This column depends on an ini flag; the rest depend on Settings flags, which ConvertLogs
      // resets for each file.
      if(ini.showSpotTemp) sb.Append(",SUPr");
      sb.Append(",RETURN,\"DEFROST\",\"C COIL\",COMP,AMB");
      if (Settings.usda1ValueShow) sb.Append(",\"USDA 1\"");
      if (Settings.usda2ValueShow) sb.Append(",\"USDA 2\"");
      if (Settings.usda3ValueShow) sb.Append(",\"USDA 3\"");
      if (Settings.usda4ValueShow) sb.Append(",\"CARGO\"");
      if(Settings.co2ValueShow)
      {
        sb.Append(",CO2");
        sb.Append(",\"CO2.SP\"");
      }
      if(Settings.o2ValueShow)
      {
        sb.Append(",O2");
        sb.Append(",\"O2.SP\"");
      }
      if(Settings.avlValueShow)
      {
        sb.Append(",AVL");
      }
      if(Settings.rhValueShow)
      {
        sb.Append(",RH");
        sb.Append(",\"RH.SP\"");
      }
      if(Settings.hpValueShow)
      {
        sb.Append(",\"DIS.P\"");
      }
      if(Settings.lpValueShow)
      {
        sb.Append(",\"SUC.P\"");
      }
      if(Settings.ecovalveShow)
      {
        sb.Append(",SH");
        sb.Append(",OD");
      }
      if(Settings.RegulationShow)
      {
        sb.Append(",ModPct");
        sb.Append(",EhsPct");
      }
      if (Settings.PowerLineShow)
      {
        sb.Append(",PwrVolt");
        sb.Append(",PwrFrq");
      }
      if (Settings.powerShow)
      {
        sb.Append(",kWh");
      }
      //debugging
      if (Settings.debugShow)
      {
        sb.Append(",kWhTrue");
      }
      sb.Append(",FLAGS,STATE");
      return sb.ToString();
    }

    public static string GetSensorTypeDefinition(MPxLogFileHeader header)
    {
      StringBuilder sb = new StringBuilder();
      // One code per column of the Ts line: -1 matches DATE and TIME, and the following 0s match
      // SETP and SUPPLY.
      sb.Append("Tt,-1,-1,0,0");
      if (ini.showSpotTemp) sb.Append(",0");
      sb.Append(",0,0,0,0,0");
      if (Settings.usda1ValueShow) sb.Append(",0");
      if (Settings.usda2ValueShow) sb.Append(",0");
      if (Settings.usda3ValueShow) sb.Append(",0");
      if (Settings.usda4ValueShow) sb.Append(",0");
      if(Settings.co2ValueShow)
      {
        sb.Append(",1");
        sb.Append(",1");
      }
      if(Settings.o2ValueShow)
      {
        sb.Append(",1");
        sb.Append(",1");
      }
      if(Settings.avlValueShow)
      {
        sb.Append(",4");
      }
      if(Settings.rhValueShow)
      {
        sb.Append(",1");
        sb.Append(",1");
      }
      if(Settings.hpValueShow)
      {
        sb.Append(",6");
      }
      if(Settings.lpValueShow)
      {
        sb.Append(",6");
      }
      if(Settings.ecovalveShow)
      {
        sb.Append(",0");
        sb.Append(",1");
      }
      if(Settings.RegulationShow)
      {
        sb.Append(",1");
        sb.Append(",1");
      }
      if (Settings.PowerLineShow)
      {
        sb.Append(",1");
        sb.Append(",1");
      }
      if (Settings.powerShow)
      {
        sb.Append(",1");
      }
      //debugging
      if (Settings.debugShow)
      {
        sb.Append(",1");
      }
      // These two codes pair with the closing FLAGS and STATE columns.
      sb.Append(",3,5");
      return sb.ToString();
    }

    public string ToEventData()
    {
      string eventSource;
      // With this ini flag set, the raw source is written as its enum name, or as its number when
      // the value has no name, instead of the mapped source.
      if (ini.eventlogShowRealExtraInfo)
      {
        eventSource = m_eventSourceInFile.ToString();
      }
      else
      {
        eventSource = m_eventSource.ToString();
      }
      return ToEventData(m_eventDateTime, m_eventNo, eventSource, GetEventDataLines());
    }

    /// <summary>
    /// The "Ed" line of an event, for the MPx events and the SG+ genset events alike.
    /// </summary>
    internal static string ToEventData(DateTime eventDateTime, ushort eventNo, string eventSource, string[] eventData)
    {
      StringBuilder sb = new StringBuilder();

      // For event number 12, source KBD and lines {"A","B"}, the result is
      // Ed,date,time,12,KBD,"A","B". With no lines it ends with a comma.
      sb.Append("Ed");
      sb.Append(",");
      sb.Append(eventDateTime.ToString(Settings.logDateFormat, DateTimeFormatInfo.InvariantInfo));
      sb.Append(",");
      // The seconds flag selects between two time formats; all three line builders make the same
      // choice, so their times match.
      if (ini.eventlogShowSeconds) sb.Append(eventDateTime.ToString(Settings.logTimeFormatSec, DateTimeFormatInfo.InvariantInfo));
      else sb.Append(eventDateTime.ToString(Settings.logTimeFormat, DateTimeFormatInfo.InvariantInfo));
      sb.Append(",");
      sb.Append(eventNo);
      sb.Append(",");
      sb.Append(eventSource);
      sb.Append(",");

      for (int i=0; i<eventData.Length; i++)
      {
        if (i > 0)
        {
          sb.Append(",");
        }
        sb.Append("\"");
        sb.Append(eventData[i]);
        sb.Append("\"");
      }
      
      return sb.ToString();
    }

    public string ToTemperatureData()
    {
      StringBuilder sb = new StringBuilder();

      sb.Append("Td");
      sb.Append(",");
      sb.Append(m_eventDateTime.ToString(Settings.logDateFormat, DateTimeFormatInfo.InvariantInfo));
      sb.Append(",");
      if (ini.eventlogShowSeconds) sb.Append(m_eventDateTime.ToString(Settings.logTimeFormatSec, DateTimeFormatInfo.InvariantInfo));
      else sb.Append(m_eventDateTime.ToString(Settings.logTimeFormat, DateTimeFormatInfo.InvariantInfo));

      // No comma is added before this text, so any separator must come from
      // GetTemperatureDataLines; the base version yields just "Td,date,time".
      sb.Append(GetTemperatureDataLines());

      return sb.ToString();
    }

    public string ToPtiData()
    {
      StringBuilder sb = new StringBuilder();

      sb.Append("Pd");
      sb.Append(",");
      sb.Append(m_eventDateTime.ToString(Settings.logDateFormat, DateTimeFormatInfo.InvariantInfo));
      sb.Append(",");
      if (ini.eventlogShowSeconds) sb.Append(m_eventDateTime.ToString(Settings.logTimeFormatSec, DateTimeFormatInfo.InvariantInfo));
      else sb.Append(m_eventDateTime.ToString(Settings.logTimeFormat, DateTimeFormatInfo.InvariantInfo));
      sb.Append(",");
      sb.Append(m_eventNo);
      sb.Append(",");

      // The first Pd line has the same layout as the Ed line but leaves out the source column.
      string[] eventData = GetEventDataLines();
      for (int i=0; i<eventData.Length; i++)
      {
        if (i > 0)
        {
          sb.Append(",");
        }
        sb.Append("\"");
        sb.Append(eventData[i]);
        sb.Append("\"");
      }

      // Each non-empty PTI line goes on its own line, numbered only among the non-empty ones:
      // event 7 with {"x","","y"} adds "Pd,,,7.0,x" and "Pd,,,7.1,y".
      string[] ptiData = GetPtiDataLines();
      int lineNo = 0;
      foreach (string line in ptiData)
      {
        if (!string.IsNullOrEmpty(line))
        {
          sb.AppendFormat("{0}Pd,,,{1}.{2},{3}", Environment.NewLine, m_eventNo, lineNo++, line);
        }
      }

      return sb.ToString();
    }

    protected virtual string GetTemperatureDataLines()
    {
      // By default there is no temperature data; subclasses override this together with setting
      // the temperature ready flag.
      return string.Empty;
    }

    protected virtual string[] GetPtiDataLines()
    {
      // A single empty entry, which the non-empty test in ToPtiData skips, so the base version
      // adds no extra Pd lines.
      return new string[] { string.Empty };
    }
  }
}
