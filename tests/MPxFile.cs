using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Tests
{
    /// <summary>
    /// Writes MPx event-log files (the 256-byte generic header, the extended header of log type
    /// 0x19, then the records) and SG+ genset logs.
    /// </summary>
    static class MPxFile
    {
        public const int ExtendedLength = 148;
        static readonly DateTime Epoch = new DateTime(2000, 1, 1);

        /// <summary>
        /// One record: its length byte (the record's size less 4, as data format 1 reads it), the
        /// seconds since 2000 (little-endian), the log type and source (big-endian), the payload.
        /// </summary>
        public static byte[] Record(DateTime time, int logType, int source, params byte[] payload)
        {
            uint seconds = (uint)(time - Epoch).TotalSeconds;
            var record = new List<byte> { (byte)(8 + payload.Length - 4) };
            record.AddRange(BitConverter.GetBytes(seconds));
            record.AddRange(new[] { (byte)(logType >> 8), (byte)logType, (byte)(source >> 8), (byte)source });
            record.AddRange(payload);
            return record.ToArray();
        }

        /// <summary>
        /// Big-endian 16-bit words, as the records hold their values.
        /// </summary>
        public static byte[] Words(params int[] values)
        {
            var bytes = new List<byte>();
            foreach (int value in values) bytes.AddRange(new[] { (byte)(value >> 8), (byte)value });
            return bytes.ToArray();
        }

        /// <summary>
        /// fingerprint: 0 none, 1 the SHA-1 of the records, 2 a SHA-1 that does not match them.
        /// </summary>
        public static string Write(string folder, string name, string containerId, int fingerprint, params byte[][] records)
        {
            byte[] body = Concat(records);
            byte[] header = GenericHeader(containerId, 0x19);
            if (fingerprint != 0)
            {
                header[131 + 93] = 1;
                byte[] hash = new SHA1Managed().ComputeHash(body);
                if (fingerprint == 2) hash[0] ^= 0xFF;
                Array.Copy(hash, 0, header, 131 + 97, 20);
            }

            var extended = new byte[ExtendedLength];
            extended[1] = ExtendedLength;
            extended[2] = 1;
            Ascii(extended, 3, "DIDA00000000000001", 18);
            extended[23] = 2; extended[25] = 5; extended[27] = 1;
            Ascii(extended, 43, "PMDIDA000000000002", 18);
            extended[113] = 24;

            return WriteFile(Path.Combine(folder, name), header, extended, body);
        }

        /// <summary>
        /// An SG+ genset log: the generic header, then records of a length byte N and N bytes.
        /// </summary>
        public static string WriteSGPlus(string folder, string name, string containerId, params byte[][] records)
        {
            return WriteFile(Path.Combine(folder, name), GenericHeader(containerId, 0), Concat(records));
        }

        /// <summary>
        /// One SG+ record: its length byte, the seconds since 2000 (little-endian), the event number
        /// (big-endian), the source, then the data from byte 7 on.
        /// </summary>
        public static byte[] SGPlusRecord(DateTime time, int eventNo, int source, params byte[] data)
        {
            var record = new List<byte> { (byte)(7 + data.Length) };
            record.AddRange(BitConverter.GetBytes((uint)(time - Epoch).TotalSeconds));
            record.AddRange(new[] { (byte)(eventNo >> 8), (byte)eventNo, (byte)source });
            record.AddRange(data);
            return record.ToArray();
        }

        static byte[] GenericHeader(string containerId, byte logType)
        {
            var header = new byte[256];
            Ascii(header, 0, containerId, 11);
            header[11] = 24; header[12] = 3; header[13] = 5; header[14] = 12; header[15] = 0;
            header[16] = 24; header[17] = 3; header[18] = 1; header[19] = 8; header[20] = 30;
            Ascii(header, 21, new string(' ', 74), 74);
            Array.Copy(new byte[] { 0x12, 0x03, 0x15, 0x00, 0x00, 0x00, 0x00 }, 0, header, 95, 7);
            Ascii(header, 102, "RETRIEVER-7", 24);
            header[126] = header[127] = header[128] = 5;
            header[130] = logType;
            // special header at 131: serial, unit id, controller id, power module id
            Ascii(header, 131, "SN00000042", 10);
            Ascii(header, 141, "UNIT-0000001", 12);
            Ascii(header, 153, "CTRL00001", 9);
            Ascii(header, 162, "PM0000001", 9);
            return header;
        }

        static byte[] Concat(byte[][] parts)
        {
            return parts.SelectMany(part => part).ToArray();
        }

        static string WriteFile(string path, params byte[][] parts)
        {
            File.WriteAllBytes(path, Concat(parts));
            return path;
        }

        static void Ascii(byte[] target, int offset, string text, int length)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            Array.Copy(bytes, 0, target, offset, Math.Min(length, bytes.Length));
        }
    }
}
