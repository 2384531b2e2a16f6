/*
 * Reads one event log file into a list of decoded event objects, all inside the constructor, so an
 * instance is fully loaded once it exists. Read resets the shared running setpoints, seeks past
 * the headers, then walks the length-prefixed records in file order. For each record it picks an
 * event class from the log type in bytes 4 and 5, builds it, and sets which outputs it is meant
 * for: event, temperature or PTI. A record whose decoding throws is dropped, and reading goes on
 * with the next one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace MPx2LogView
{
  /// <summary>
  /// Reads all events in the event log sector in the RMM.
  /// </summary>
  internal class MPxEventLogFile
  {
    /// <summary>
    /// Supplies the file name, the extended header length and the event data format. Both
    /// temperature event kinds also receive it.
    /// </summary>
    private readonly MPxLogFileHeader   m_header;
    /// <summary>
    /// Filled only by Read, in file order. It holds no record hidden by an ini setting and no
    /// record whose decoding threw.
    /// </summary>
    private readonly List<MPxEvent>     m_events;

    /// <summary>
    /// Opening the file is outside any catch, so a missing or locked file makes this constructor
    /// throw instead of leaving an empty list.
    /// </summary>
    public MPxEventLogFile(MPxLogFileHeader header)
    {
      m_header = header;
      m_events = new List<MPxEvent>();

      Read();
    }

    /// <summary>
    /// Returns the same list object that Read fills, not a copy, so changes made by a caller show
    /// up here.
    /// </summary>
    public IList<MPxEvent> Events
    {
      get { return m_events; }
    }


    private void Read()
    {
      // The running setpoints are static and carry state between records. They are reset here so
      // that values from a previously read file do not leak into this one.
      RunningSetPoint.Rh = 32766;
      RunningSetPoint.RhOn = false;

      RunningSetPoint.Co2 = 32766;
      RunningSetPoint.Co2On = false;

      RunningSetPoint.O2 = 32766;
      RunningSetPoint.O2On = false;

      // This setpoint has no on flag, so only its value is reset.
      RunningSetPoint.afamMode = 32766;

      using (FileStream fs = new FileStream(m_header.FileName, FileMode.Open, FileAccess.Read))
      {
        // Events start after a fixed 0x100-byte header plus the extended header.
        fs.Position = 0x100 + m_header.ExtendedHeaderLength;

        // The encoding only affects string reads, and this loop uses only ReadByte and ReadBytes.
        using (BinaryReader br = new BinaryReader(fs, Encoding.UTF8))
        {
          // Each pass reads exactly one record, so the position moves forward on every pass and
          // the loop always ends. A truncated last record leaves the position at the end, which
          // stops the loop.
          while (fs.Position < fs.Length)
          {
            // Each record starts with a length byte. The total length is this value plus 4 bytes
            // for format 1, or plus 9 for other formats. For example, 6 with format 1 reads 10
            // bytes.
            int numBytes = br.ReadByte();
            // Format 1 with length 6 reads 10 bytes, and other formats read 15. The 256-byte limit
            // below is reached from a length byte of 252 with format 1, or 247 with other formats.
            byte[] data = br.ReadBytes(numBytes + (m_header.EventDataFormat == 1 ? 4 : 9));
            // ReadBytes can return fewer bytes at the end of the file. Records of 256 bytes or
            // more are skipped, and the stream has already moved past them.
            if (data.Length >= 256)
            {
              // incorrect base file format
              continue;
            }

            // Stays null when the type is hidden by a setting, or when a constructor throws before
            // the assignment.
            MPxEvent evt = null;
            // The stream has already moved past this record, so a record that throws is skipped
            // without affecting the ones after it.
            try
            {
              // The type is big-endian, from the same two bytes that MPxEvent reads as the event
              // number. For example, bytes 00 15 give type value 21. A record shorter than 6 bytes
              // throws here and is dropped by the catch.
              MPxLogType logType = (MPxLogType)((data[4] << 8) | data[5]);

              // Types hidden by ini settings leave evt null and are not added to the list.
              switch (logType)
              {
                // Always requested for the temperature log, but that output appears only if the
                // subclass marks its temperature data ready. The event log line depends on
                // eventlogShowTempLines.
                case MPxLogType.LOG_ID_TEMPERATURE_EVENT:
                  evt = new MPxTemperatureEvent(data, numBytes, m_header);
                  if (ini.eventlogShowTempLines) evt.LogToEventLog = true;
                  evt.LogToTemperatureLog = true;
                  break;

                case MPxLogType.LOG_ID_ALARM_EVENT:
                  // Alarms are always shown, unlike warnings below.
                  evt = new MPxAlarmEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_WARNING_EVENT:
                  // When warnings are hidden, no object is built, so the record costs no decoding.
                  if (ini.eventlogShowWarnings)
                  {
                    evt = new MPxMessageEvent(data, numBytes);
                    evt.LogToEventLog = true;
                  }
                  break;

                case MPxLogType.LOG_ID_POWER_EVENT:
                  evt = new MPxPowerEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_RETRIEVED_EVENT:
                  evt = new MPxLogRetrievedEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_DEFROST_START_EVENT:
                  evt = new MPxDefrostStartEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_DEFROST_END_EVENT:
                  evt = new MPxDefrostEndEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_PASS_THROUGH_TEXT_EVENT:
                  evt = new MPxPassThroughTextEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_CONFIG_ITEM_TEXT_EVENT:
                  evt = new MPxConfigTextEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_CONFIG_ITEM_EVENT:
                  evt = new MPxConfigValueEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                // PTI start, PTI end, smart PTI and PTI aborted records go to both the event log
                // and the PTI log. The PTI lines appear only if the subclass sets its PTI ready
                // flag.
                case MPxLogType.LOG_ID_PTI_START_EVENT:
                  evt = new MPxPTIStartEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  evt.LogToPtiLog = true;
                  break;

                case MPxLogType.LOG_ID_PTI_END_EVENT:
                  evt = new MPxPTIEndEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  evt.LogToPtiLog = true;
                  break;

                case MPxLogType.LOG_ID_WATCH_CHANGED_EVENT:
                  evt = new MPxWatchChangedEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_BATTERY_STATE_EVENT:
                  // With the setting off, the record is not added, so it is missing from every
                  // output and from Events.
                  if (ini.eventlogShowBatteryState)
                  {
                    evt = new MPxBatteryStateEvent(data, numBytes);
                    evt.LogToEventLog = true;
                  }
                  break;

                case MPxLogType.LOG_ID_TRIP_START_EVENT:
                  evt = new MPxTripStartEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_CORRECTION_FACTOR_EVENT:
                  evt = new MPxCorrectionFactorEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_PROBE_STATUS_EVENT:
                  evt = new MPxProbeStatusEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_EVENT_LOG_STATUS_EVENT:
                  evt = new MPxLogStatusEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_CURRENT_EVENT:
                  evt = new MPxCurrentEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_TIME_STAMP_EVENT:
                  evt = new MPxTimeStampEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_HEADER_INFO_EVENT:
                  evt = new MPxHeaderInfoEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_NEW_SOFTWARE_EVENT:
                  evt = new MPxNewSoftwareEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_MANUAL_FUNCTION_TEST_START_EVENT:
                  evt = new MPxManualFunctionTestStartEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_MANUAL_FUNCTION_TEST_END_EVENT:
                  evt = new MPxManualFunctionTestEndEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_AUTO_CONFIGURATION_START_EVENT:
                  evt = new MPxAutoConfigStartEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_AUTO_CONFIGURATION_END_EVENT:
                  evt = new MPxAutoConfigEndEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_SMART_PTI:
                  evt = new MPxSmartPtiEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  evt.LogToPtiLog = true;
                  break;

                case MPxLogType.LOG_ID_PTI_ABORTED_EVENT:
                  evt = new MPxPtiAbortedEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  evt.LogToPtiLog = true;
                  break;
                  
                // Uses the header like the plain temperature event. Only the temperature log is
                // thinned by the minute filters below, and the event log line depends on
                // eventlogShowTempLines alone.
                case MPxLogType.LOG_ID_TEMPERATURE_EVENT_SMART:
                  evt = new MPxTemperatureEventSmart(data, numBytes, m_header);
                  if (ini.eventlogShowTempLines) evt.LogToEventLog = true;
                  
                  // The 60-minute filter takes precedence over 30, and 30 over 15. Because Minute
                  // is at most 59, the 60 test passes only at minute 0. For example, 10:30 passes
                  // the 30 and 15 filters but not the 60 filter.
                  if (ini.eventLogShowOnlyMinutesDivBy60)
                  {
                    // For example, with only the 15-minute filter on, records at 10:00, 10:15,
                    // 10:30 and 10:45 pass, and 10:07 is kept in the list with no temperature
                    // output.
                    if ((evt.EventDateTime.Minute % 60) == 0)
                      evt.LogToTemperatureLog = true;
                  }
                  else if (ini.eventLogShowOnlyMinutesDivBy30)
                  {
                    if ((evt.EventDateTime.Minute % 30) == 0)
                      evt.LogToTemperatureLog = true;
                  }
                  else if (ini.eventLogShowOnlyMinutesDivBy15)
                  {
                    if ((evt.EventDateTime.Minute % 15) == 0)
                      evt.LogToTemperatureLog = true;
                  }
                  else
                      evt.LogToTemperatureLog = true;
                  break;

                case MPxLogType.LOG_ID_RMM_STATE_EVENT:
                  // RMM state records are built only when eventlogShowRmmState is on.
                  if (ini.eventlogShowRmmState)
                  {
                    evt = new MPxRmmStateEvent(data, numBytes);
                    evt.LogToEventLog = true;
                  }
                  break;

                case MPxLogType.LOG_ID_BATTERY_LOGGING_INFO:
                  evt = new MPxBatteryLoggingInfoEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_OPTION_CHANGE_EVENT:
                  evt = new MPxOptionChangeEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_AFAM_STATE_EVENT:
                  evt = new MPxAfamStateEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_SETTINGS_GENERAL_EVENT:
                  // Kept in the list but sets no log flag, so it writes no output line.
                  evt = new MPxSettingGeneralEvent(data, numBytes);
                  // It is still constructed, so its decoding runs and a throw drops it like any
                  // other record.
                  break;

                case MPxLogType.LOG_ID_CT_EVENT:
                  evt = new MPxCTEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_MTS_EVENT:
                  evt = new MPxMTSEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_EVENT_LOG_SW_UPDATED:
                  evt = new MPxSoftwareUpdatedEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                case MPxLogType.LOG_ID_DEBUG_PASS_THROUGH_TEXT_EVENT:
                  // Debug text records appear only when eventLogShowDebug is on.
                  if (ini.eventLogShowDebug)
                  {
                    evt = new MPxDebugPassThroughTextEvent(data, numBytes);
                    evt.LogToEventLog = true;
                  }
                  break;

                case MPxLogType.LOG_ID_MISCH_PARMS:
                  evt = new MPxMischParmsEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;

                // Any type without a case, including values outside the enum, still gets an event
                // log line through MPxUnknownEvent.
                default:
                  evt = new MPxUnknownEvent(data, numBytes);
                  evt.LogToEventLog = true;
                  break;
              }

              // A null evt here means a hidden type. It is left out so that Events holds only
              // objects that were built.
              if (evt != null)
              {
                m_events.Add(evt);
              }
            }
            catch (Exception)
            {
              // Ignore corrupt data
            }
          }
        }
      }
    }
  }
}
