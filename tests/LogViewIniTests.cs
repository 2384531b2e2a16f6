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
        public void RegulationEconomiserAndEnergyColumnsLineUpWithTheirTypeCodes()
        {
            // smart temperature record: setpoint 5.0, modulation 50 %, economiser SH 5.5 and OD 50, energy 1234.5 kWh
            byte[] record = MPxFile.Record(Day.AddHours(10), 29, 6, 0x40, 0, 0, 0x98, 0x01, 0xF4, 150, 0x02, 0x26, 0x13, 0x88, 0, 0, 0x30, 0x39);
            string[] lines = Convert("[MPX2LV]\ndbgShowRegulationValues=1\ndbgShowPower=1\n", record);

            string names = Lines(lines, "Ts,").Single();
            Assert.EndsWith(",AMB,SH,OD,ModPct,EhsPct,kWh,FLAGS,STATE", names);
            Assert.Equal(names.Split(',').Length, Lines(lines, "Tt,").Single().Split(',').Length);
            Assert.Contains(",5.5,50,50,  ,1234.5,", Lines(lines, "Td,").Single());

            // the next file, without the regulation switch, has no regulation columns
            Assert.DoesNotContain("ModPct", Lines(Convert("[MPX2LV]\n", record), "Ts,").Single());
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
