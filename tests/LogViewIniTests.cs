using System;
using System.IO;
using System.Linq;
using MPx2LogView;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The display options that ConvertLogs reads from LogView.ini beside the output file.
    /// </summary>
    public class LogViewIniTests : TempFolder
    {
        static readonly DateTime Day = new DateTime(2024, 3, 5);

        string[] Convert(string ini, params byte[][] records)
        {
            if (ini != null) File("LogView.ini", ini);
            string output = System.IO.Path.Combine(Path, "out.txt");
            new LogFileConverter().ConvertLogs(MPxFile.Write(Path, "X0000001.DAT", "ABCU1234567", 0, records), output, false, 0);
            return System.IO.File.ReadAllLines(output);
        }

        static string[] Lines(string[] lines, string prefix)
        {
            return lines.Where(line => line.StartsWith(prefix)).ToArray();
        }

        [Fact]
        public void ReverseAndSecondsReachTheEventLines()
        {
            string[] reversed = Lines(Convert("[Common]\ndbgShowReverse=0\n[MPX2LV]\n  dbgshowreverse = 1 \ndbgShowSeconds=1\n", MPxConverterTests.Records()), "Ed,");
            Assert.Equal(new[] { "Ed,2024/03/05,11:00:00,11", "Ed,2024/03/05,10:30:00,4", "Ed,2024/03/05,10:15:00,2" },
                         reversed.Select(line => string.Join(",", line.Split(',').Take(4))));

            string[] plain = Lines(Convert("[MPX2LV]\ndbgShowDida=0\n", MPxConverterTests.Records()), "Ed,");
            Assert.Equal(new[] { "Ed,2024/03/05,10:15,2", "Ed,2024/03/05,10:30,4", "Ed,2024/03/05,11:00,11" },
                         plain.Select(line => string.Join(",", line.Split(',').Take(4))));
        }

        [Fact]
        public void ShowEventExtendedInfoIsOnUnlessZero()
        {
            string power = "Ed,2024/03/05,10:30,4,AUTO,\"Ctrl startup - Power connected (230V 50Hz)";
            Assert.Contains(power + "\"", Convert("[Eventlog Display]\nShow Event Extended Info=0\n", MPxConverterTests.Records()));
            Assert.Contains(power + " | BAT: 12.5V \"", Convert("[Eventlog Display]\nShow Event Number=0\n", MPxConverterTests.Records()));
        }

        [Fact]
        public void MinutesDivBy60KeepsOnlyWholeHourSmartTemperatureRows()
        {
            // smart temperature records holding the setpoint alone
            byte[][] records =
            {
                MPxFile.Record(Day.AddHours(10), 29, 6, 0x40, 0, 0, 0, 0x01, 0xF4),
                MPxFile.Record(Day.AddHours(10).AddMinutes(30), 29, 6, 0x40, 0, 0, 0, 0x01, 0xF4),
                MPxFile.Record(Day.AddHours(11), 29, 6, 0x40, 0, 0, 0, 0x01, 0xF4),
            };

            Assert.Equal(3, Lines(Convert(null, records), "Td,").Length);
            Assert.Equal(new[] { "Td,2024/03/05,10:00", "Td,2024/03/05,11:00" },
                         Lines(Convert("[MPX2LV]\ndbgShowTempOnlyMinutesDivBy60=1\n", records), "Td,").Select(line => line.Substring(0, 19)));
        }
    }
}
