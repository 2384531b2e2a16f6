/*
 * Reads a comma- or semicolon-separated temperature log and writes one of two text reports into an
 * output file that must already exist. Each public entry point checks the paths, then calls
 * ParseInputFile, which groups rows into CTRSet objects in m_coldTreatmentReports and widens the
 * StartDate/StopDate range. It then shows a setup dialog and, on OK, calls the matching
 * WriteOutputFile overload. One overload appends a temperature-sorted section per CTRSet; the
 * other builds one line per USDA reading keyed by minutes after the chosen start and writes them
 * about an hour apart, filling gaps with blank rows. Every outcome is reported as an integer code,
 * and each call uses a fresh engine.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Ctr4Lv
{
    /// <summary>
    /// Provides methods to generate a temperature-sorted report (aka CTR report) or a timelog report (aka USDA report).
    /// </summary>
    internal class ReportEngine
    {
        #region " Class constants "

        //INFORMATION
        private const int CREATED_SUCCESSFULLY = 0x00000000;
        /// <summary>
        /// Shares the value 0 with CREATED_SUCCESSFULLY, so the parse result and the write result
        /// can each be compared with a zero success code. Every nonzero code is a failure except
        /// CREATED_SUCCESSFULLY_TEXTONLY.
        /// </summary>
        private const int PARSED_SUCCESSFULLY = 0x00000000;
        /// <summary>
        /// Returned only by GenerateUSDAReport, when a textual-only report was written without
        /// error.
        /// </summary>
        private const int CREATED_SUCCESSFULLY_TEXTONLY = 0x00000001;
        
        //ERROR
        private const int UNEXPECTED_ERROR_PARSING = 10;
        private const int UNEXPECTED_ERROR_WRITING = 20;
        private const int UNEXPECTED_ERROR_GENERATING = 30;
        private const int USER_CANCELED = 40;
        private const int INPUTFILE_NOT_FOUND = 50;
        private const int OUTPUTFILE_NOT_FOUND = 60;
        private const int INPUTHEADER_CORRUPTED = 70;
        /// <summary>
        /// Returned by the writers when parsing produced no CTRSet at all.
        /// </summary>
        private const int NO_MEASUREMENTS_TO_REPORT = 80;
        /// <summary>
        /// Returned by parsing when no USDA sensor value was read, and by the USDA writer when no
        /// row falls inside the chosen start/end range.
        /// </summary>
        private const int NO_USDA_MEASUREMENTS_TO_REPORT = 81;
        /// <summary>
        /// Checked before any file access; the container ID must be 10 or 11 characters long.
        /// </summary>
        private const int CONTAINER_ID_LENGTH_FAILURE = 90;

        #endregion

        #region " Class variables "

        //list of container reports (expected to be one, but if data is uneven, may have more than one container report) 
        private ArrayList m_coldTreatmentReports = null;

        //enhanced as reading input measurements start datetime
        private DateTime m_startDate = DateTime.MaxValue;

        //enhanced as reading input measurements end datetime
        private DateTime m_stopDate = DateTime.MinValue;

        //from input - enhanced as parsing input temperature unit
        private string m_temperatureUnit = "";

        #endregion

        #region " Class constructors "

        /// <summary>
        /// Private, so instances exist only inside the static Generate methods, one per run.
        /// Because of that the set list, date range and unit always start empty for each parse.
        /// </summary>
        private ReportEngine()
        {
            this.m_coldTreatmentReports = new ArrayList();
        }

        #endregion

        #region " Class public properties "

        /// <summary>
        /// Earliest timestamp of a kept row. It stays DateTime.MaxValue if no row was kept.
        /// </summary>
        public DateTime StartDate
        {
            get { return this.m_startDate; }
        }

        /// <summary>
        /// Latest timestamp of a kept row. It stays DateTime.MinValue if no row was kept.
        /// </summary>
        public DateTime StopDate
        {
            get { return this.m_stopDate; }
        }

        /// <summary>
        /// Second character of the input's first line. It is passed to the setup form and to every
        /// CTRSet section.
        /// </summary>
        public string TemperatureUnit
        {
            get { return this.m_temperatureUnit; }
        }

        #endregion

        #region " Class public methods "

        /// <summary>
        /// Runs the CTR report: parse all rows, let the user choose the temperature range, step and
        /// dates, then append one section per parsed set to OutFileName. Returns one of the class
        /// codes; USER_CANCELED if the dialog is not confirmed.
        /// </summary>
        public static int GenerateReport(string InFileName, string OutFileName)
        {
            var res = USER_CANCELED;
            var saveCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var engine = new ReportEngine();

                // These early returns still pass through the finally block, so the cursor is
                // restored. Both files must exist because the report is appended to the output
                // file rather than creating it.
                if ((InFileName == null) || (!File.Exists(InFileName))) return INPUTFILE_NOT_FOUND;

                if ((OutFileName == null) || (!File.Exists(OutFileName))) return OUTPUTFILE_NOT_FOUND;

                // 0xFF marks "decimals not yet detected". The CTR path ignores the detected value
                // and writes with the fixed arguments below.
                byte noOfDecimals = 0xFF;

                res = engine.ParseInputFile(InFileName, ref noOfDecimals);
                if (res != PARSED_SUCCESSFULLY) return res;

                // Normal cursor is restored before the modal dialog opens.
                Cursor.Current = saveCursor;

                // The parsed range is widened to whole days. For example, rows from 14:10 on one
                // day to 09:30 three days later become midnight of the first day through 23:59:59
                // and 99 ms of the last day.
                var frm = new frmReportSetup(engine.TemperatureUnit)
                {
                    StartDate = new DateTime(engine.StartDate.Year, engine.StartDate.Month, engine.StartDate.Day, 0, 0, 0, 0),
                    StopDate = new DateTime(engine.StopDate.Year, engine.StopDate.Month, engine.StopDate.Day, 23, 59, 59, 99)
                };
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    res = engine.WriteOutputFile(OutFileName, frm.MaxTemp, frm.MinTemp, frm.StepInterval,
                                                 frm.StartDate, frm.StopDate, false /*don't prepend 0's to values*/, 1 /*1 decimal place by default*/);
                    Cursor.Current = saveCursor;
                }
                else
                {
                    res = USER_CANCELED;
                }

            }
            catch (Exception Ex)
            {
                // Exceptions thrown by the dialog or form code land here. Parsing and writing
                // catch their own exceptions and return codes instead.
                MessageBox.Show(string.Format("An exception occured trying to generate Cold Treatment Report\nException:\n{0}",
                                              Ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                res = UNEXPECTED_ERROR_GENERATING;
            }
            finally
            {
                Cursor.Current = saveCursor;
            }

            return res;
        }

        /// <summary>
        /// Runs the USDA report for one container: parse only from the first USDA reading on, let
        /// the user pick range, decimals and output options, then write hourly lines. The container
        /// ID is validated first, before any file check.
        /// </summary>
        public static int GenerateUSDAReport(string ContainerID, string InFileName, string OutFileName, bool Allow2decimals)
        {
            if (string.IsNullOrEmpty(ContainerID) || (ContainerID.Length < 10) || (ContainerID.Length > 11)) return CONTAINER_ID_LENGTH_FAILURE;

            // An 11-character ID drops its last character. For example, ABCU1234567 becomes
            // ABCU123456, the 10-character form written on every line.
            if (ContainerID.Length == 11) ContainerID = ContainerID.Substring(0, 10); //cut out check digit

            var res = USER_CANCELED;
            var saveCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var engine = new ReportEngine();

                if ((InFileName == null) || (!File.Exists(InFileName))) return INPUTFILE_NOT_FOUND;

                if ((OutFileName == null) || (!File.Exists(OutFileName))) return OUTPUTFILE_NOT_FOUND;

                byte noOfDecimals = 0xFF;

                // usdaOnly true makes the parser drop rows until a sensor whose name contains
                // "usda" has yielded a value.
                res = engine.ParseInputFile(InFileName, true, ref noOfDecimals);
                if (res != PARSED_SUCCESSFULLY) return res;

                // Without Allow2decimals, any count above 1 is capped to 1, including the
                // undetected marker 0xFF. With Allow2decimals set, an undetected 0xFF reaches the
                // form unchanged.
                if (!(Allow2decimals) && (noOfDecimals > 1)) noOfDecimals = 1;

                Cursor.Current = saveCursor;

                // Unlike the CTR report, the range keeps its exact times instead of being widened
                // to whole days.
                var frm = new frmUSDAReportSetup
                {
                    StartDate = engine.StartDate,
                    StopDate = engine.StopDate,
                    SupportedNoOfDecimals = noOfDecimals
                };
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    //Container ID must be set to CTC's 10 digits (3 owner letters + U + 6 digits)
                    // e.g. OOLU1234567 - U is the category identifier letter plus random 6 digits and Check Digit								
                    res = engine.WriteOutputFile(OutFileName, ContainerID, frm.StartDate, frm.StopDate,
                                                    frm.TextualOnly, frm.Prefix0, frm.SelectedNoOfDecimals);
                    // A textual-only report overwrites the file instead of appending. Its success
                    // is reported with the separate code so callers can tell the two apart.
                    if ((frm.TextualOnly) && (res == CREATED_SUCCESSFULLY)) res = CREATED_SUCCESSFULLY_TEXTONLY;
                    Cursor.Current = saveCursor;
                }
                else
                {
                    res = USER_CANCELED;
                }

            }
            catch (Exception Ex)
            {
                MessageBox.Show(string.Format("An exception occured trying to generate USDA Report\nException:\n{0}",
                                              Ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                res = UNEXPECTED_ERROR_GENERATING;
            }
            finally
            {
                Cursor.Current = saveCursor;
            }

            return res;
        }

        #endregion

        #region " Class helper methods "

        /// <summary>
        /// CTR variant: every row is kept, with no USDA filtering.
        /// </summary>
        private int ParseInputFile(string inputfile, ref byte noOfDecimals)
        {
            return ParseInputFile(inputfile, false, ref noOfDecimals);
        }

        private int ParseInputFile(string inputfile, bool usdaOnly, ref byte noOfDecimals)
        {
            //return result -  just to predefine the result - initialize res with no error == complete success
            var res = PARSED_SUCCESSFULLY;

            //used for parsing USDA Report only - stays true until a value of a USDA sensor has been read;
            //rows of measurements are not collected while it is true
            var validDataOnly = true;

            try
            {
                if ((inputfile != null) && (File.Exists(inputfile)))
                {
                    //this arrangement will preserve total numbers of lines in inputfile 
                    //(i.e. does not remove lines with empty string, if any)
                    var rawInput = new ArrayList();
                    // Splitting on '\n' keeps empty lines, so linenumber matches physical lines.
                    // The '\r' of CRLF endings is trimmed per line below.
                    using (var sr = new StreamReader(inputfile))
                        rawInput.AddRange(sr.ReadToEnd().Split('\n'));

                    var line = "";
                    var linenumber = 0;

                    var headerLine = new ArrayList();
                    CTRSet ctrReport = null;

                    foreach (string originalLine in rawInput)
                    {
                        line = originalLine.Trim('\r');
                        if (linenumber == 0) //line 0 - 'F' or 'C'
                        {
                            // The unit is the second character of the first line. A first line
                            // shorter than two characters throws, and the outer catch turns that
                            // into UNEXPECTED_ERROR_PARSING.
                            m_temperatureUnit = line[1].ToString();
                        }
                        else if (linenumber == 1) //line 1 - USDA MAX:22.2  MIN:18.0 AVG:20.3 START:09/14/2012 22:10:15 END 09/14/2012 22:10:15 T COUNT 23
                        {
                            //line parsing not necessary
                        }
                        else if (linenumber == 2) //line 2 - ID,DATE,TIME,sensor names...
                        {
                            // Columns from the third field on are taken as sensor names. Their
                            // order must match the value columns of the data rows, which are read
                            // from the same index.
                            var fields = SplitLine(line);
                            if ((fields != null) && (fields.Length > 2))
                            {
                                for (var i = 2; i < fields.Length; i++)
                                {
                                    headerLine.Add(fields[i]);
                                }
                            }
                            else
                            {
                                // Without at least one sensor column, rows can't be named, so the
                                // loop stops. In USDA mode the check after the loop returns
                                // NO_USDA_MEASUREMENTS_TO_REPORT instead, because no USDA value
                                // was read yet.
                                res = INPUTHEADER_CORRUPTED;
                                break;
                            }
                        }
                        else //line 3 onwards - DATE,TIME,measured temps...
                        {
                            // An empty or short line, including the one after a trailing newline,
                            // yields fewer than three fields and is skipped.
                            var fields = SplitLine(line);
                            if ((fields != null) && (fields.Length > 2))
                            {
                                var measDate = DateTime.MinValue;
                                try
                                {
                                    // Date and time are joined and parsed with the current
                                    // culture. An empty part or a parse failure leaves MinValue,
                                    // and the row is dropped by the check below.
                                    if ((fields[0].Length > 0) && (fields[1].Length > 0))
                                        measDate = Convert.ToDateTime(string.Format("{0} {1}", fields[0], fields[1]));
                                }
                                catch { ;}

                                if ((measDate > DateTime.MinValue) && (measDate < DateTime.MaxValue))
                                {
                                    var measSet = new MeasurementSet(measDate);
                                    for (var i = 2; i < fields.Length; i++)
                                    {
                                        // Value column i belongs to header name i-2, because both
                                        // lists start at the third field.
                                        var measurement = new Measurement(headerLine[i - 2] as string);
                                        try
                                        {
                                            if (fields[i].Length > 0)
                                            {
                                                // Runs before decimal.Parse, so the first non-empty
                                                // value field fixes the decimal count whether or not
                                                // it then parses.
                                                TryDetectNoOfDecimals(fields[i], ref noOfDecimals);

                                                // en-US parsing means '.' is the decimal separator
                                                // whatever the machine culture. A value that fails
                                                // to parse is dropped by the empty catch and never
                                                // added, which lowers that row's MeasurementCount.
                                                measurement.SensorValue = decimal.Parse(fields[i], new CultureInfo("en-US"));
                                                measSet.AddMeasurement(measurement);

                                                // The first successfully parsed value of a column
                                                // whose header contains "usda" (any case) switches
                                                // USDA mode to collecting. That row itself is the
                                                // first one kept.
                                                if ((usdaOnly) && (validDataOnly))
                                                {
                                                    var sensorName = headerLine[i - 2] as string;
                                                    //never set validDataOnly back to true once it's set to false
                                                    if (sensorName.ToLower().Contains("usda"))
                                                    {
                                                        validDataOnly = false;
                                                    }
                                                }
                                            }
                                        }
                                        catch { ;}
                                    }

                                    //no USDA sensor value read yet - skip this row when parsing for the USDA Report
                                    if (!((usdaOnly) && (validDataOnly)))
                                    {
                                        // A row continues the current CTRSet only if it has the
                                        // same number and names of sensors and, once the set has
                                        // an interval, the same gap in whole minutes. Otherwise it
                                        // starts a new set.
                                        var goToNext = false;

                                        //Cold Treatment Report initialized - NO continuation 
                                        if (ctrReport == null)
                                        {
                                            goToNext = true;
                                        }
                                        else
                                        {
                                            //Cold Treatment Report initialized - BUT different number of or different sensors
                                            if ((ctrReport.MeasurementCount != measSet.MeasurementCount) ||
                                                 (!ctrReport.CompareSensorNames(measSet.SensorNames)))
                                            {
                                                goToNext = true;
                                            }
                                            //OK so far - sensors are same, compare time intervals
                                            else if (ctrReport.TimeInterval.Ticks > 0)
                                            {
                                                //Cold Treatment Report initialized - BUT different time interval
                                                var timeDiff = measDate - ctrReport.EndTime;
                                                // Minutes are truncated before comparing. For
                                                // example, with a 15-minute interval and the set
                                                // ending at 10:00, a row at 10:15 is appended, but a
                                                // row at 10:20 gives 20 ≠ 15 and starts a new set.
                                                if ((int)ctrReport.TimeInterval.Duration().TotalMinutes != (int)timeDiff.TotalMinutes)
                                                {
                                                    goToNext = true;
                                                }
                                                //save measSet 
                                                else
                                                {
                                                    ctrReport.AddMeasurementSet(measSet);
                                                }
                                            }
                                            //OK so far - calculate time interval, for the first time              
                                            else
                                            {
                                                // While the set reports a zero TimeInterval, the row
                                                // is appended with no gap check.
                                                ctrReport.AddMeasurementSet(measSet);
                                            }
                                        }

                                        //MeasurementSet is of new Cold Treatment Report - need to add Cold Treatment Report and initialize new one   
                                        if (goToNext)
                                        {
                                            // The finished set is stored only when it is replaced.
                                            // The last open set is stored after the loop.
                                            if (ctrReport != null) m_coldTreatmentReports.Add(ctrReport);
                                            ctrReport = new CTRSet(measDate, measSet.MeasurementCount, measSet.SensorNames);
                                            ctrReport.AddMeasurementSet(measSet);
                                        }

                                        // Only rows actually kept widen the range, so rows dropped
                                        // before the first USDA value don't affect it.
                                        if (measDate < m_startDate) m_startDate = measDate;
                                        if (measDate > m_stopDate) m_stopDate = measDate;
                                    }
                                }
                                else
                                {
                                    //corrupted measDate - just skip that line of input and continue with next
                                }
                            }
                            else
                            {
                                //corrupted fields - just skip that line of input and continue with next
                            }
                        }

                        //increment 
                        linenumber++;
                    }

                    // This return skips storing the open set; it is empty in this case anyway,
                    // because no row was kept.
                    if ((usdaOnly) && (validDataOnly)) return NO_USDA_MEASUREMENTS_TO_REPORT;

                    // Stores the last open set. The Contains check keeps it from being listed
                    // twice.
                    if ((ctrReport != null) && (!m_coldTreatmentReports.Contains(ctrReport)))
                        m_coldTreatmentReports.Add(ctrReport);
                }
                else
                {
                    res = INPUTFILE_NOT_FOUND;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(string.Format("An exception occured trying to parse the input file for the Cold Treatment Report\nException:\n{0}",
                                              Ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                res = UNEXPECTED_ERROR_PARSING;
            }

            return res;
        }

        /// <summary>
        /// Sets noOfDecimals only while it still holds the 0xFF marker, from the first value having
        /// one '.' and one or two digits after it. For example, "20.35" sets 2 and "18.0" sets 1.
        /// Values like "20", "20.123" or "-" leave the marker for later fields.
        /// </summary>
        private void TryDetectNoOfDecimals(string source, ref byte noOfDecimals)
        {
            if (noOfDecimals == 0xFF)
            {
                //not checked yet
                var sensorValueParts = source.Split('.');
                if ((sensorValueParts.Length == 2) && (sensorValueParts[1].Length > 0))
                {
                    if ((sensorValueParts[1].Length <= 2)) noOfDecimals = (byte)sensorValueParts[1].Length;
                }
            }
        }

        /// <summary>
        /// Appends one section per CTRSet to the existing file, built by CTRSet.GetCTRSection from
        /// the temperature row list, step, unit and date range. The prefix0 and noOfDecimals
        /// arguments are not read here.
        /// </summary>
        private int WriteOutputFile(string outputfile, decimal maxtemp, decimal mintemp, decimal interval,
                                    DateTime start, DateTime end, bool prefix0, byte noOfDecimals)
        {
            //return result -  just to predefine the result - initialize res with no error == complete success
            var res = CREATED_SUCCESSFULLY;

            try
            {
                if ((outputfile != null) && (File.Exists(outputfile)))
                {
                    if (m_coldTreatmentReports.Count > 0)
                    {
                        var tempList = new ArrayList();
                        var temp = mintemp;
                        // The do/while always adds mintemp, even when it exceeds maxtemp. For
                        // example, min 0, max 1 and step 0.5 give 0, 0.5 and 1.0.
                        do
                        {
                            tempList.Add(temp);
                            temp += interval;
                        } while (temp <= maxtemp);

                        // Append mode with ASCII encoding: existing file content is kept and each
                        // section follows it.
                        using (var sw = new StreamWriter(outputfile, true, Encoding.ASCII))
                        {
                            foreach (CTRSet set in m_coldTreatmentReports)
                            {
                                sw.Write(set.GetCTRSection((decimal[])tempList.ToArray(typeof(decimal)), interval, m_temperatureUnit, start, end));
                            }
                        }
                    }
                    else
                    {
                        res = NO_MEASUREMENTS_TO_REPORT;
                    }
                }
                else
                {
                    res = OUTPUTFILE_NOT_FOUND;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(string.Format("An exception occured trying to write the Cold Treatment Report\nException:\n{0}",
                                              Ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                res = UNEXPECTED_ERROR_WRITING;
            }

            return res;
        }

        /// <summary>
        /// Builds one line per minute offset from start with up to three USDA columns. It then
        /// picks a first row that has readings about 1, 2 and 3 hours later, backfills blank rows
        /// every 60 minutes before it down to under an hour, and writes rows spaced at least 59
        /// minutes apart, adding blank rows for gaps of two hours or more.
        /// </summary>
        private int WriteOutputFile(string outputfile, string containerID10, DateTime start, DateTime end,
                                    bool textualOnly, bool prefix0, byte noOfDecimals)
        {
            //return result -  just to predefine the result - initialize res with no error == complete success
            var res = CREATED_SUCCESSFULLY;

            // Builds a right-aligned 7-character numeric format with at least one decimal. For
            // example, prefix0 false with 1 decimal gives {0,7:0.0}, and prefix0 true with 2
            // decimals gives {0,7:00.00}. With 0 decimals the loop does not run and one decimal is
            // still shown.
            var valueFormatPattern = @"{0,7:0";

            if (prefix0) valueFormatPattern += "0";

            valueFormatPattern += ".0";
            for (byte dec = 1; dec < noOfDecimals; dec++)
                valueFormatPattern += "0";

            valueFormatPattern += "}";

            try
            {
                if ((outputfile != null) && (File.Exists(outputfile)))
                {
                    if (m_coldTreatmentReports.Count > 0)
                    {
                        // Keys are whole minutes after start, so the list stays ordered by time
                        // and holds at most one row per minute.
                        var usdaMeasurements = new System.Collections.Generic.SortedList<int, string>();
                        var cultInfo = new CultureInfo("en-US");

                        foreach (CTRSet set in m_coldTreatmentReports)
                        {
                            if (set.MeasurementCount > 0)
                                foreach (MeasurementSet measSet in set.MeasurementSets)
                                {
                                    // Rows after end are skipped here. Rows before start give a
                                    // negative offset and are skipped below, as is any later row
                                    // in an already used minute, so the first row of each minute
                                    // wins.
                                    if ((measSet.MeasurementCount > 0) && (measSet.MeasurementTime <= end))
                                    {
                                        var timeSpan = (int)measSet.MeasurementTime.Subtract(start).TotalMinutes;

                                        if ((timeSpan < 0) || (usdaMeasurements.ContainsKey(timeSpan)))
                                            continue;

                                        var dateTimeStr = measSet.MeasurementTime.ToString("yyyy/MM/dd HH:mm");
                                        var allUsdaStr = containerID10 + " " + dateTimeStr;

                                        Measurement usda1 = null;
                                        Measurement usda2 = null;
                                        Measurement usda3 = null;
                                        // Sensors whose name contains USDA are matched by digit,
                                        // testing 1, then 2, then 3. A name containing several
                                        // digits goes to the first match. A later sensor with the
                                        // same digit replaces an earlier one.
                                        foreach (Measurement meas in measSet.Measurements)
                                        {
                                            var sensorName = meas.SensorName.ToUpper();
                                            if (!(sensorName.Contains("USDA")))
                                                continue;

                                            if (sensorName.Contains("1"))
                                                usda1 = meas;
                                            else if (sensorName.Contains("2"))
                                                usda2 = meas;
                                            else if (sensorName.Contains("3"))
                                                usda3 = meas;
                                        }

                                        // Each missing or invalid column is filled with 7 spaces
                                        // so the columns stay aligned. For example, 20.37 with one
                                        // decimal is rounded to 20.4 and written as "   20.4".
                                        if ((usda1 != null) && (usda1.ValidSensorValue))
                                        {
                                            var value = Math.Round(usda1.SensorValue, noOfDecimals);
                                            allUsdaStr += string.Format(cultInfo, valueFormatPattern, value);
                                        }
                                        else
                                            allUsdaStr += "       ";

                                        if ((usda2 != null) && (usda2.ValidSensorValue))
                                        {
                                            var value = Math.Round(usda2.SensorValue, noOfDecimals);
                                            allUsdaStr += string.Format(cultInfo, valueFormatPattern, value);
                                        }
                                        else
                                            allUsdaStr += "       ";

                                        if ((usda3 != null) && (usda3.ValidSensorValue))
                                        {
                                            var value = Math.Round(usda3.SensorValue, noOfDecimals);
                                            allUsdaStr += string.Format(cultInfo, valueFormatPattern, value);
                                        }
                                        else
                                            allUsdaStr += "       ";
                                                                                
                                        usdaMeasurements.Add(timeSpan, allUsdaStr);
                                    }
                                }
                        }

                        // Reached when every row lies outside start..end or shares an earlier
                        // minute.
                        if (usdaMeasurements.Count == 0) return NO_USDA_MEASUREMENTS_TO_REPORT;

                        int from = 0;

                        // idx becomes the index of the first key at least 60 minutes after the
                        // first key, or Count. Only rows within the first hour are tried as the
                        // starting row.
                        var fromTimeSpan = usdaMeasurements.Keys[from];
                        var idx = 1;
                        while (idx < usdaMeasurements.Count)
                        {
                            if (usdaMeasurements.Keys[idx] >= (fromTimeSpan + 60))
                                break;

                            idx++;
                        }

                        //look for a from that is followed by measurements one, two and three hours later
                        try
                        {
                            // For example, keys 5, 20, 65, 80, 140, 200 give idx 2. Key 5 fails
                            // because nothing lies in 124..126. Key 20 finds 80, 140 and 200
                            // within one minute of +60, +120 and +180, so from becomes 1.
                            do
                            {
                                fromTimeSpan = usdaMeasurements.Keys[from];

                                if ((usdaMeasurements.ContainsKey(fromTimeSpan + 59)
                                      || usdaMeasurements.ContainsKey(fromTimeSpan + 60)
                                      || usdaMeasurements.ContainsKey(fromTimeSpan + 61))
                                    &&
                                      (usdaMeasurements.ContainsKey(fromTimeSpan + 119)
                                      || usdaMeasurements.ContainsKey(fromTimeSpan + 120)
                                      || usdaMeasurements.ContainsKey(fromTimeSpan + 121))
                                    &&
                                      (usdaMeasurements.ContainsKey(fromTimeSpan + 179)
                                      || usdaMeasurements.ContainsKey(fromTimeSpan + 180)
                                      || usdaMeasurements.ContainsKey(fromTimeSpan + 181)))
                                    break;

                                from++;

                                // If no row in the first hour qualifies, the first row is used.
                                if ((from >= idx))
                                {
                                    from = 0;
                                    break;
                                }
                            } while (from < idx);
                        }
                        catch (Exception)
                        {
                            from = 0;
                        }

                        //add missing earlier measurements in intervals of 60 minutes
                        fromTimeSpan = usdaMeasurements.Keys[from];
                        // Every key in the first hour is below Keys[0] + 60, so each subtracted
                        // key falls below Keys[0] and can't collide with a recorded one. For
                        // example, a start key of 140 adds blank rows at 80 and 20, and
                        // fromTimeSpan ends at 20.
                        while (fromTimeSpan >= 60)
                        {
                            fromTimeSpan -= 60;
                            usdaMeasurements.Add(fromTimeSpan, BuildEmptyLog(start, fromTimeSpan, containerID10));
                        }

                        // The append flag is the inverse of textualOnly, so a textual-only report
                        // replaces the file's content.
                        using (var sw = new StreamWriter(outputfile, !(textualOnly), Encoding.ASCII))
                        {
                            sw.WriteLine("CONTAINER  DATE       TIME    USDA1  USDA2  USDA3");
                            // The first line written is the earliest backfilled row, or the chosen
                            // start row if none was added.
                            sw.WriteLine(usdaMeasurements[fromTimeSpan]);

                            int prevTimespan = fromTimeSpan;
                            int x = from + 1;
                            while (x < usdaMeasurements.Count)
                            {
                                // Entries less than 59 minutes after the last written one are
                                // passed over, including rows between backfill and start and extra
                                // rows inside an hour.
                                if (usdaMeasurements.Keys[x] >= (prevTimespan + 59))
                                {
                                    // For each further 60-minute step that still leaves the next
                                    // entry at least 119 minutes away, a blank row is written. For
                                    // example, last written 130 and next 310 give blank rows at
                                    // 190 and 250, then the row at 310.
                                    while (usdaMeasurements.Keys[x] >= (prevTimespan + 119))
                                    {
                                        prevTimespan += 60;
                                        sw.WriteLine(BuildEmptyLog(start, prevTimespan, containerID10));
                                    }
                                    prevTimespan = usdaMeasurements.Keys[x];
                                    sw.WriteLine(usdaMeasurements[prevTimespan]);
                                }
                                x++;
                            }
                        }
                    }
                    else
                    {
                        res = NO_MEASUREMENTS_TO_REPORT;
                    }
                }
                else
                {
                    res = OUTPUTFILE_NOT_FOUND;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(string.Format("An exception occured trying to write the Cold Treatment Report\nException:\n{0}",
                                              Ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                res = UNEXPECTED_ERROR_WRITING;
            }

            return res;
        }

        /// <summary>
        /// The time is start plus logTime minutes, followed by 21 spaces standing for the three
        /// empty 7-character value columns.
        /// </summary>
        private string BuildEmptyLog(DateTime start, int logTime, string containerID10)
        {
            var nonUsdaDate = start.AddMinutes(logTime);

            var dateTimeStr = nonUsdaDate.ToString("yyyy/MM/dd HH:mm");
            var allUsdaStr = containerID10 + " " + dateTimeStr + "                     ";

            return allUsdaStr;
        }

        /// <summary>
        /// Commas are tried first. Only a line with no comma at all is split on ';'. An empty line
        /// stays a single empty field.
        /// </summary>
        private string[] SplitLine(string line)
        {
            var fields = line.Split(',');
            if ((fields != null) && (fields.Length == 1))
                fields = line.Split(';');

            return fields;
        }

        #endregion
    }

    /// <summary>
    /// One timestamp's readings, in column order. Only successfully parsed values are added, so the
    /// count can differ from the header's sensor count.
    /// </summary>
    internal class MeasurementSet
    {
        #region " Class variables "

        private readonly DateTime m_dateTime = DateTime.MinValue;
        private ArrayList m_measurements = null;

        #endregion

        #region " Class constructors "

        public MeasurementSet(DateTime datetime)
        {
            m_dateTime = datetime;
            m_measurements = new ArrayList();
        }
        #endregion

        #region " Class public properties "

        public DateTime MeasurementTime
        {
            get { return m_dateTime; }
        }

        public int MeasurementCount
        {
            get { return m_measurements.Count; }
        }

        /// <summary>
        /// Names are returned in insertion order, which follows the input's column order. CTRSet
        /// uses them to decide whether a row continues a set.
        /// </summary>
        public string[] SensorNames
        {
            get
            {
                var names = new string[this.MeasurementCount];

                var idx = 0;
                foreach (Measurement measurement in m_measurements)
                    if (idx < names.Length)
                    {
                        names[idx] = measurement.SensorName;
                        idx++;
                    }
                    else break;

                return names;
            }
        }

        /// <summary>
        /// Returns a new array on each call, so changing it does not change the stored list.
        /// </summary>
        public Measurement[] Measurements
        {
            get { return m_measurements.ToArray(typeof(Measurement)) as Measurement[]; }
        }
        #endregion

        #region " Class public methods "

        public void AddMeasurement(Measurement measurement)
        {
            m_measurements.Add(measurement);
        }

        /// <summary>
        /// Date with a 12-hour hh hour and minutes.
        /// </summary>
        public override string ToString()
        {
            return m_dateTime.ToString("yyyy/MM/dd hh:mm");
        }
        #endregion
    }
}
