/*
 * Exercises the SGPlus log converter end to end. Each test builds binary records with Record and
 * has MPxFile write them into a .DAT file in the per-test temp folder. Convert turns that file
 * into text, and the test compares the resulting lines. Events trims event lines down to their
 * quoted data. Files dropped into the folder with File change the output between conversions in
 * the same test.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    public class SGPlusConverterTests : TempFolder
    {
        static readonly DateTime Day = new DateTime(2024, 3, 5);

        /// <summary>
        /// Source codes passed to Record. The expected lines show that both ACK values print the
        /// state as Ack, while AUTO and KEY print Set.
        /// </summary>
        const int AUTO = 0, KEY = 1, AUTO_ACK = 2, KEY_ACK = 3;

        readonly MPx2LogView.ILogFileConverter m_converter = new SGPlus2LogView.LogFileConverter();

        /// <summary>
        /// Writes the records into a file named with the G prefix the converter accepts, converts
        /// it and returns every output line, header lines included.
        /// </summary>
        string[] Convert(params byte[][] records)
        {
            string output = System.IO.Path.Combine(Path, "out.txt");
            m_converter.ConvertLogs(MPxFile.WriteSGPlus(Path, "G0000001.DAT", "GSET1234567", records), output, false, 0);
            return System.IO.File.ReadAllLines(output);
        }

        static byte[] Record(int minute, int eventNo, int source, params byte[] data)
        {
            // Every record falls on Day at 10:00 plus minute, which is why the expected time
            // column runs 10:00, 10:01 and so on.
            return MPxFile.SGPlusRecord(Day.AddHours(10).AddMinutes(minute), eventNo, source, data);
        }

        /// <summary>
        /// The quoted data lines of the event lines, one string per event.
        /// </summary>
        static string[] Events(string[] lines)
        {
            // Keeps only lines starting with Ed and cuts each at its first quote. This drops date,
            // time, event number and source but keeps any extra quoted detail fields.
            return lines.Where(line => line.StartsWith("Ed,")).Select(line => line.Substring(line.IndexOf('"'))).ToArray();
        }

        [Fact]
        public void ConvertLogsWritesTheHeaderAndOneEventLinePerKnownRecord()
        {
            string[] lines = Convert(
                Record(0, 1, AUTO, 0),
                Record(1, 2, AUTO, 0x01, 0, 0xA1, 0x04, 0, 0, 0, 0, 0),
                Record(2, 3, AUTO, 0x00, 0, 0, 0, 0, 0, 0, 0),
                Record(3, 4, AUTO, 0x01, 0x08, 0x07, 0xDC, 0x05),
                Record(4, 5, KEY, 0x00),
                Record(5, 6, AUTO, 0x02),
                Record(6, 7, AUTO, 0x00),
                Record(7, 9, AUTO, 0x00),
                Record(8, 1, AUTO));

            // Nine records go in but only seven event lines come out: the event 9 record and the
            // trailing event 1 record with no data bytes produce none.
            Assert.Equal(new[]
            {
                "Eh,\"Time for transfer     : 240305 12:00\"",
                "Eh,\"Retriever ID          : RETRIEVER-7\"",
                "Eh,\"Trip begin            : 240301 08:30\"",
                "Ei,\"SGPlus Genset Event Log:\"",
                "Ed,2024/03/05,10:00,1,AUTO,\"Alarm A101 Set - Water temperature high\"",
                "Ed,2024/03/05,10:01,2,AUTO,\"Message M101 Set - Battery voltage low\"",
                "Ed,2024/03/05,10:02,3,AUTO,\"Engine shutdown\"",
                "Ed,2024/03/05,10:03,4,AUTO,\"Low to high speed - was 1800 rpm\",\"Switching level: 1500 rpm\"",
                "Ed,2024/03/05,10:04,5,KEY,\"Factory reset\"",
                "Ed,2024/03/05,10:05,6,AUTO,\"Ok\"",
                "Ed,2024/03/05,10:06,7,AUTO,\"Failed to crank\"",
            }, lines);
        }

        [Fact]
        public void AlarmsAndMessagesTakeTheirNumberStateAndConfiguredText()
        {
            byte[][] records =
            {
                Record(0, 1, AUTO_ACK, 5),
                Record(1, 1, KEY_ACK, 6),
                Record(2, 1, KEY, 200),
                Record(3, 2, KEY_ACK, 0x01, 0, 0xA1, 0x04, 0, 0, 0, 0, 0),
                Record(4, 2, KEY_ACK, 0x1E, 0, 0xE7, 0xFF, 0, 0, 0, 0, 0),
            };
            // The expected IDs follow from the data byte: alarms are 101 plus it (5 gives A106,
            // 200 gives A301) and messages are 100 plus it (0x1E, which is 30, gives M130).
            Assert.Equal(new[]
            {
                "\"Alarm A106 Ack - RL5 (STARTER) feedback failure\"",
                "\"Alarm A107 Ack - External overload\"",
                "\"Alarm A301 Set - Unknown alarm ID\"",
                "\"Message M101 Ack - Battery voltage low\",\"Voltage: 11.85 V\"",
                "\"Message M130 Ack - Delayed output timed out\",\"Temperature: -2.5 C\"",
            }, Events(Convert(records)));

            // An AlarmList.xml in the input folder replaces the text only for listed codes; A107
            // is not listed and keeps its built-in text.
            File("AlarmList.xml", "<AlarmList><Alarm code=\"106\">Starter relay</Alarm><Message code=\"101\">Battery low</Message></AlarmList>");
            string[] configured = Events(Convert(records));
            Assert.Equal("\"Alarm A106 Ack - Starter relay\"", configured[0]);
            Assert.Equal("\"Alarm A107 Ack - External overload\"", configured[1]);
            Assert.StartsWith("\"Message M101 Ack - Battery low\"", configured[3]);
        }

        [Fact]
        public void ExtendedSpecialAndAllInfoOptionsChooseTheDetailLines()
        {
            byte[][] records =
            {
                // engine running: high and low no-load speed, engine, generator and genset type
                Record(0, 3, AUTO, 0x01, 0xDC, 0x05, 0xE8, 0x03, 2, 3, 1),
                // engine protect lamp, acknowledged at the unit: DTC P0217 and a 50 % load
                Record(1, 2, KEY_ACK, 0x24, 0, 0x17, 0x02, 0, 0, 0, 0, 50),
            };
            string running = "\"Engine running\"", speeds = ",\"No load rpm: 1000 rpm (low) / 1500 rpm (high)\"";
            string lamp = "\"Message M136 Ack - Engine protect lamp\"", dtc = ",\"DTC-code: P0217, Current load: 50 %\",\"Engine coolant over temperature condition\"";

            Assert.Equal(new[] { running + speeds, lamp + dtc }, Events(Convert(records)));

            // With dbgShowAllInfo on, one more detail line with the genset, engine and generator
            // types is appended.
            File("LogView.ini", "[Common]\ndbgShowAllInfo=1\n");
            Assert.Equal(running + speeds + ",\"Genset type: 1, Engine type: 2, Generator type: 3\"", Events(Convert(records))[0]);

            // This write replaces the earlier LogView.ini, so dbgShowAllInfo no longer applies,
            // and turning both options off leaves only the main text.
            File("LogView.ini", "[Eventlog Display]\nShow Event Extended Info=0\nShow Event Special Info=0\n");
            Assert.Equal(new[] { running, lamp }, Events(Convert(records)));
        }

        [Fact]
        public void ConverterIdentityContainerIdAndUnknownFiles()
        {
            Assert.Equal("SGPlus Genset", m_converter.GetName());
            Assert.Equal("G", m_converter.GetIdentifiers());
            Assert.Equal("GSET1234567", m_converter.GetContainerID(MPxFile.WriteSGPlus(Path, "G0000002.DAT", "GSET1234567")));

            // Same content but with an X prefix, which does not match the G identifier, so the
            // converter rejects the file name argument.
            string other = MPxFile.WriteSGPlus(Path, "X0000002.DAT", "GSET1234567");
            var error = Assert.Throws<ArgumentException>(() => m_converter.ConvertLogs(other, System.IO.Path.Combine(Path, "out.txt"), false, 0));
            Assert.Equal("inFileNames", error.ParamName);
        }
    }
}
