using System;
using System.IO;
using System.Linq;
using MPx2LogView;
using Xunit;

namespace Tests
{
    public class MPxConverterTests : TempFolder
    {
        static readonly DateTime Day = new DateTime(2024, 3, 5);

        readonly ILogFileConverter m_converter = new LogFileConverter();

        internal static byte[][] Records()
        {
            return new[]
            {
                // temperature: setpoint, return, supply, evaporator, condenser, compressor, ambient, four USDA probes off,
                // flags, status, CO2, O2, humidity, pressures, AVL, spot supply
                MPxFile.Record(Day.AddHours(10), 1, 6, MPxFile.Words(500, 450, 420, -100, 3000, 6000, 2500, 0x7FFE, 0x7FFE, 0x7FFE, 0x7FFE,
                                                                    0, 0, 0, 0, 0x7FFE, 0x7FFE, 0x7FFE, 0x7FFE, 0x7FFE, 0x7FFE, 420)),
                // alarm 0 set, shutting the unit down
                MPxFile.Record(Day.AddHours(10).AddMinutes(15), 2, 6, 0, 0, 0, 0, 1, 0, 1),
                // power: startup, connected, 230 V, 50 Hz, reset and power source, battery 12.50 V
                MPxFile.Record(Day.AddHours(10).AddMinutes(30), 4, 6, MPxFile.Words(1, 1, 2300, 500, 0, 0, 0, 0, 1250)),
                // PTI start
                MPxFile.Record(Day.AddHours(11), 11, 11, MPxFile.Words(0)),
            };
        }

        string Convert(int detail, int fingerprint = 0)
        {
            string output = System.IO.Path.Combine(Path, "out.txt");
            m_converter.ConvertLogs(MPxFile.Write(Path, "X0000001.DAT", "ABCU1234567", fingerprint, Records()), output, false, detail);
            return System.IO.File.ReadAllText(output);
        }

        [Fact]
        public void ConvertLogsWritesHeaderBlocksAndEventTemperatureAndPtiLines()
        {
            string[] lines = Convert(0).Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.Contains("Eh,\"Time for transfer     : 240305 12:00\"", lines);
            Assert.Contains("Eh,\"Retriever ID          : RETRIEVER-7\"", lines);
            Assert.Contains("Eh,\"Trip begin            : 240301 08:30\"", lines);
            Assert.Contains("Ei,\"MP-4000 Event Log:\"", lines);
            Assert.Contains("Th,\"Controller SN         : DIDA00000000000001\"", lines);
            Assert.Contains("Ti,\"MP-4000 Temperature Log:\"", lines);
            Assert.Contains("Pi,\"MP-4000 PTI Log:\"", lines);
            Assert.Contains("Ci,\"MP-4000 Comment Log\",\"\"", lines);
            Assert.Contains("Ts,DATE,TIME,SETP,SUPPLY,RETURN,\"DEFROST\",\"C COIL\",COMP,AMB,RH,\"RH.SP\",FLAGS,STATE", lines);
            Assert.Contains("Tt,-1,-1,0,0,0,0,0,0,0,1,1,3,5", lines);
            Assert.Contains(lines, line => line.StartsWith("Td,2024/03/05,10:00,5.0,4.2,4.5,-1.0,30.0,60.0,25.0,"));
            Assert.Contains("Ed,2024/03/05,10:15,2,AUTO,\"Alarm #0 Set - SUP AIR SENSOR OPEN CIRCUIT - Unit shutdown\"", lines);
            Assert.Contains("Ed,2024/03/05,10:30,4,AUTO,\"Ctrl startup - Power connected (230V 50Hz) | BAT: 12.5V \"", lines);
            Assert.Contains("Ed,2024/03/05,11:00,11,PTI,\"PTI start\"", lines);
            Assert.Contains("Pd,2024/03/05,11:00,11,\"PTI start\"", lines);
            Assert.DoesNotContain("Ei,\"\",\"Extra:\"", lines);
            Assert.DoesNotContain(lines, line => line.StartsWith("Ci,\"Fingerprint"));
        }

        [Fact]
        public void EventLinesKeepTheDateTheTypeAndEveryCountedValueOfTheirRecord()
        {
            string input = MPxFile.Write(Path, "X0000001.DAT", "ABCU1234567", 0,
                // a power record in the year 2000
                MPxFile.Record(new DateTime(2000, 3, 1, 12, 0, 0), 4, 6, MPxFile.Words(1, 1, 2300, 500)),
                // log type 0x0104 is no power record
                MPxFile.Record(Day.AddHours(10), 0x0104, 6, MPxFile.Words(1, 1, 2300, 500)),
                // misch parms: a record holding no descriptor, then an unknown descriptor counting 51 values
                MPxFile.Record(Day.AddHours(10).AddMinutes(1), 39, 6),
                MPxFile.Record(Day.AddHours(10).AddMinutes(2), 39, 6, MPxFile.Words(new[] { 5, 51 }.Concat(Enumerable.Range(1, 51)).ToArray())));
            string output = System.IO.Path.Combine(Path, "out.txt");
            m_converter.ConvertLogs(input, output, false, 0);
            string[] lines = System.IO.File.ReadAllLines(output).Where(line => line.StartsWith("Ed,")).ToArray();

            Assert.Equal(4, lines.Length);
            Assert.Equal("Ed,2000/03/01,12:00,4,AUTO,\"Ctrl startup - Power connected (230V 50Hz)\"", lines[0]);
            Assert.StartsWith("Ed,2024/03/05,10:00,260,AUTO,\"01 04 00 06 00 01", lines[1]);
            Assert.StartsWith("Ed,2024/03/05,10:01,39,AUTO,\"UnitTest readings[A]: Zero:0.000", lines[2]);
            Assert.Equal("Ed,2024/03/05,10:02,39,AUTO,\"Unknown: " + string.Join(" ", Enumerable.Range(1, 51)) + "\"", lines[3]);
        }

        [Fact]
        public void DetailAddsTheEventSourceLegend()
        {
            string text = Convert(1);

            Assert.Contains("Ei,\"\",\"Extra:\"", text);
            Assert.Contains("Ei,\" KBD  - Keyboard activated.\"", text);
            Assert.Contains("Ei,\" RMMP - RMM+ activated.\"", text);
        }

        [Fact]
        public void AppendKeepsWhatTheOutputHeld()
        {
            string input = MPxFile.Write(Path, "Y0000001.DAT", "ABCU1234567", 0, Records());
            string output = System.IO.Path.Combine(Path, "out.txt");

            m_converter.ConvertLogs(input, output, false, 0);
            m_converter.ConvertLogs(input, output, true, 0);
            Assert.Equal(2, System.IO.File.ReadAllText(output).Split(new[] { "Ei,\"MP-4000 Event Log:\"" }, StringSplitOptions.None).Length - 1);

            m_converter.ConvertLogs(input + ", " + input, output, false, 0);
            Assert.Equal(2, System.IO.File.ReadAllText(output).Split(new[] { "Ei,\"MP-4000 Event Log:\"" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void FingerprintLineTellsWhetherTheRecordsMatchTheirSha1()
        {
            Assert.Contains("Ci,\"Fingerprint (SHA1)  : Match\"", Convert(0, 1));
            Assert.Contains("Ci,\"Fingerprint (SHA1)  : No match\"", Convert(0, 2));
        }

        [Fact]
        public void ConvertLogsRefusesFilesWithoutAKnownIdentifier()
        {
            string input = MPxFile.Write(Path, "Z0000001.DAT", "ABCU1234567", 0, Records());

            var error = Assert.Throws<ArgumentException>(() => m_converter.ConvertLogs(input, System.IO.Path.Combine(Path, "out.txt"), false, 0));
            Assert.Equal("inFileNames", error.ParamName);
            Assert.Throws<ArgumentNullException>(() => m_converter.ConvertLogs(null, "out.txt", false, 0));
            Assert.Throws<ArgumentException>(() => m_converter.ConvertLogs(input, " ", false, 0));
        }

        [Fact]
        public void ConverterIdentity()
        {
            Assert.Equal("MPx Controller", m_converter.GetName());
            Assert.Equal("1.0.0", m_converter.GetRevision());
            Assert.Equal("XY", m_converter.GetIdentifiers());
            Assert.Equal(string.Empty, m_converter.GetExtensions());
        }

        [Fact]
        public void GetContainerIdReadsTheGenericHeader()
        {
            Assert.Equal("ABCU1234567", m_converter.GetContainerID(MPxFile.Write(Path, "X0000002.DAT", "ABCU1234567", 0)));
            Assert.Throws<IOException>(() => m_converter.GetContainerID(File("X0000003.DAT", "too short")));
        }
    }
}
