/*
 * Exposes the MPx controller log conversion as a COM component. Callers ask for its name,
 * revision, file-name identifiers and a file's container ID, then call ConvertLogs to turn one or
 * more binary log files into one ASCII text file. ConvertLogs splits the comma-separated input
 * list and resets the shared Settings state for each file. It then reads that file's header and
 * events and writes, in order, header blocks, the two sensor definition lines and the per-event
 * data lines. Files whose names do not start with X or Y are skipped, but the call fails if none
 * were converted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace MPx2LogView
{
  /// <summary>
  /// With ClassInterfaceType.None, COM clients reach these methods only through ILogFileConverter,
  /// and they create the object by the ProgId below.
  /// </summary>
  [ComVisible(true)]
  [ProgId("MPx2LogView.LogFileConverter.1")]
  [ClassInterface(ClassInterfaceType.None)]
  public class LogFileConverter : ILogFileConverter
  {
    #region ILogFileConverter Members

    public string GetName()
    {
      return "MPx Controller";
    }

    public string GetRevision()
    {
      System.Reflection.Assembly thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();

      string revision = string.Format("{0}.{1}.{2}", thisAssembly.GetName().Version.Major, thisAssembly.GetName().Version.Minor, thisAssembly.GetName().Version.Build);
      if (thisAssembly.GetName().Version.Revision != 0)
      {
        revision += string.Format(".{0}", thisAssembly.GetName().Version.Revision);
      }

      return revision;
    }

    public string GetIdentifiers()
    {
      // These letters match the X/Y file-name test in ConvertLogs and are quoted in its error when
      // no file matches.
      return "XY";
    }

    public string GetExtensions()
    {
      return string.Empty;
    }

    public string GetContainerID(string fileName)
    {
      if (fileName == null)
      {
        throw new ArgumentNullException("fileName");
      }

      // The container ID comes from the file's generic header, so the file is opened and read
      // here.
      GenericLogFileHeader gHeader = new GenericLogFileHeader(fileName);

      return gHeader.ContainerID;
    }

    public void ConvertLogs(string inFileNames, string outFileName, bool append, int detail)
    {
      int numFilesConverted = 0;

      if (inFileNames == null)
      {
        throw new ArgumentNullException("inFileNames");
      }

      if (outFileName == null)
      {
        throw new ArgumentNullException("outFileName");
      }

      // Empty entries are dropped, so "X1.dat,,Y2.dat" yields two files; each entry is trimmed
      // later in the loop.
      string[] files = inFileNames.Trim().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
      if (files.Length == 0)
      {
        throw new System.ArgumentException("At least one file must be specified", "inFileNames");
      }

      outFileName = outFileName.Trim();
      if (outFileName.Length == 0)
      {
        throw new System.ArgumentException("An output filename must be specified", "outFileName");
      }

      // Read program settings
      string path = Path.GetDirectoryName(Path.GetFullPath(outFileName));
      // The settings file sits beside the output file: "C:\out\log.txt" leads to
      // "C:\out\LogView.ini".
      if (!path.EndsWith("\\")) path += "\\";
      path += "LogView.ini";
      IniFileReader iniFile = new IniFileReader(path);

      // Open output file
      using (TextWriter outFile = new StreamWriter(outFileName, append, Encoding.ASCII))
      {
        // The writer uses ASCII, so any non-ASCII character is written as '?'. With append false,
        // an existing output file is already emptied here, before any input file is looked at.
        foreach (string sourceFile in files)
        {
          string fileName = sourceFile.Trim();

          // Settings is reset for every file so that one file's column choices do not carry over
          // into the next; the ini flag can then switch every optional column on.
          Settings.ReInit();
          if (ini.eventLogShowAllTempLogColumn) Settings.SetAllShow();

          // Only the file name, not its directory, is tested against the identifier letters.
          string fileNameToUpper = new FileInfo(fileName).Name.ToUpper();
          if (fileNameToUpper.StartsWith("X") || fileNameToUpper.StartsWith("Y"))
          {
            // Recognised file type, use it
            MPxLogFileHeader header = new MPxLogFileHeader(new GenericLogFileHeader(fileName));

            MPxEventLogFile events = new MPxEventLogFile(header);

            outFile.WriteLine(LogViewFileFormat.GetEventHeader(header));
            outFile.WriteLine(LogViewFileFormat.GetEventInformation(header, detail));
            outFile.WriteLine(LogViewFileFormat.GetTemperatureHeader(header));
            outFile.WriteLine(LogViewFileFormat.GetTemperatureInformation(header));
            outFile.WriteLine(LogViewFileFormat.GetPtiHeader(header));
            outFile.WriteLine(LogViewFileFormat.GetPtiInformation(header));
            outFile.WriteLine(LogViewFileFormat.GetCommentHeader(header));
            outFile.WriteLine(LogViewFileFormat.GetCommentInformation(header));
            outFile.WriteLine(LogViewFileFormat.GetCommentData(header));

            // The events are copied into a new list, so reversing it leaves events.Events in its
            // own order.
            List<MPxEvent> eventsList = new List<MPxEvent>(events.Events);
            if (ini.eventLogReverse) eventsList.Reverse();

            // Sensor definition for sensor and event types
            outFile.WriteLine(MPxEvent.GetSensorDefinition(header));
            // Both definition lines are written after the event file object is built, so they
            // reflect whatever Settings state holds at that point.
            outFile.WriteLine(MPxEvent.GetSensorTypeDefinition(header));

            // Convert event data
            foreach (MPxEvent evt in eventsList)
            {
              // One event can produce up to three lines; each getter also checks that the event
              // has data ready for that line type.
              if (evt.LogToEventLog) outFile.WriteLine(evt.ToEventData());
              if (evt.LogToTemperatureLog) outFile.WriteLine(evt.ToTemperatureData());
              if (evt.LogToPtiLog) outFile.WriteLine(evt.ToPtiData());
            }

            numFilesConverted++;
          }
          //else ignore
        }
      }

      // This check runs only after the loop, so the output file has already been opened and closed
      // when the exception is thrown.
      if (numFilesConverted == 0)
      {
        throw new ArgumentException(string.Format("None of the files had any of the known identifiers: '{0}'", GetIdentifiers()), "inFileNames");
      }
    }

    #endregion
  }
}
