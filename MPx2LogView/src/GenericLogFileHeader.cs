/*
 * Parses the fixed 256-byte generic header at the start of an MPx2 log file, plus an optional
 * extended header after it, and exposes the decoded fields through read-only properties. The
 * constructor does all the work in one pass. It reads fixed-width fields in order and hands the
 * last 125 header bytes to SpecialLogFileHeader. When the log type is 0x19 it also reads an
 * extended block. If the special header carries a SHA-1 fingerprint, it hashes the rest of the
 * file and records whether the hash matches. The private Read helpers all consume bytes from one
 * shared BinaryReader, so their call order fixes the byte offset of every field.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace MPx2LogView
{
    /// <summary>
    /// Class with helper functions to discolve all fields in the generic
    /// header of the MPx2 Logfile.
    /// </summary>
    internal class GenericLogFileHeader
    {
        /// <summary>
        /// Internal member to hold the filename.
        /// </summary>
        private readonly string m_fileName;

        /// <summary>
        /// Internal member to hold the container ID.
        /// </summary>
        private readonly string m_containerID;

        /// <summary>
        /// Internal member to hold the datetime.
        /// </summary>
        private readonly DateTime m_dateTime;

        /// <summary>
        /// Internal member to hold the tripStart date.
        /// </summary>
        private readonly DateTime m_tripStart;

        /// <summary>
        /// Internal member to hold the text field.
        /// </summary>
        private readonly string m_text;

        /// <summary>
        /// Internal member to hold the eeprom version
        /// </summary>
        private readonly string m_eepromVersion;

        /// <summary>
        /// Internal member to hold the userID.
        /// </summary>
        private readonly string m_userID;

        /// <summary>
        /// Internal member to the correction factors.
        /// </summary>
        private readonly float[] m_correctionFactors;

        /// <summary>
        /// Internal member to hold the manufacturing code.
        /// </summary>
        private readonly byte m_manufacturingCode;

        /// <summary>
        /// Internal member to hold the type of the logfile.
        /// </summary>
        private readonly byte m_logType;

        /// <summary>
        /// Internal member to hold the remaining bytes.
        /// </summary>
        private readonly byte[] m_extraInfo;

        /// <summary>
        /// Internal member for the special log file header.
        /// </summary>
        private readonly SpecialLogFileHeader m_specialLogFileHeader;

        /// <summary>
        /// Internal member to hold the information about the extended file header.
        /// </summary>
        /// <remarks>This member is initialized in the constructor and contains
        /// the length of the extended header.</remarks>
        private readonly ushort m_length;

        /// <summary>
        /// Internal member to hold the extended log file header.
        /// </summary>
        private readonly byte[] m_extendedInfo;

        /// <summary>
        /// Extended log file header instance
        /// </summary>
        private readonly ExtendedLogFileHeader m_extendedLogFileHeader;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fileName"></param>
        public GenericLogFileHeader(string fileName)
        {
            // Set member.
            m_fileName = fileName;

            // Open and read file. Just return the read buffer and
            // process it sub-sequently.
            using (System.IO.FileStream fs = new System.IO.FileStream(m_fileName, FileMode.Open, FileAccess.Read))
            {
                // We need at least the 256 bytes of generic log file header.
                if (fs.Length >= 256)
                {
                    // ASCII uses one byte per char, so the field widths below map straight to byte
                    // offsets: 11+5+5+74+7+24+3+1+1+125 = 256. After the special header bytes are
                    // read, the reader sits at offset 256.
                    using (BinaryReader br = new BinaryReader(fs, Encoding.ASCII))
                    {
                        // Each helper advances the shared stream, so swapping any two reads would
                        // shift every later field to the wrong offset.
                        m_containerID = ReadString(br, 11);
                        m_dateTime = ReadDateTime(br);
                        m_tripStart = ReadDateTime(br);
                        m_text = ReadString(br, 74);
                        // Seven BCD bytes become a 14-character string;
                        // CalibrationOffsetIn100Problem later parses only its first six digits.
                        m_eepromVersion = ReadBCDString(br, 7);
                        m_userID = ReadString(br, 24);

                        byte[] bytes = br.ReadBytes(3);
                        m_correctionFactors = new float[3];
                        for (int i = 0; i < 3; i++)
                        {
                            // Each byte is taken as signed, offset by 5 and scaled by 0.1: byte 15
                            // gives 1.0, byte 5 gives 0.0, and byte 0xFF (-1 as sbyte) gives -0.6.
                            m_correctionFactors[i] = Convert.ToSingle(((sbyte)bytes[i] - 5) * 0.1);
                        }

                        m_manufacturingCode = br.ReadByte();
                        m_logType = br.ReadByte();
                        // These 125 bytes end exactly at offset 256 and form the special header,
                        // which holds the fingerprint checked below.
                        m_extraInfo = br.ReadBytes(125);
                        m_specialLogFileHeader = new SpecialLogFileHeader(m_extraInfo);

                        // read the additional header information if this is of type extended log file header
                        if (m_logType == 0x19)
                        {
                            // The length is read big-endian from offsets 256 and 257, which are
                            // the first bytes of the extended block itself. For every other log
                            // type m_length stays 0.
                            m_length = ReadUint16(br);

                            // now jump to the end of the generic header
                            br.BaseStream.Position = 256;

                            // The position is reset to 256 first, so the bytes handed on include
                            // the two length bytes just read. If the file is shorter, ReadBytes
                            // returns fewer than m_length bytes.
                            m_extendedInfo = br.ReadBytes(m_length);
                            m_extendedLogFileHeader = new ExtendedLogFileHeader(m_extendedInfo);
                        }

                        // Just to be pedantic: Check if we are past EOF.
                        if (fs.Position > 256 + m_length)
                        {
                            // For non-extended logs m_length is 0, so this check compares the
                            // position against offset 256 alone.
                            throw new IOException("Failed to read the generic log file header");
                        }

                        // Check the SHA-1 fingerprint
                        if (m_specialLogFileHeader.Fingerprint.type == FingerprintType.SHA1)
                        {
                            using SHA1 sha1Generator = new SHA1CryptoServiceProvider();

                            // Don't forget to jump to the end of the generic and extended log file header
                            fs.Position = 256 + m_length;
                            // ComputeHash reads from the stream's current position to its end, so
                            // the seek above is what limits the hash to the data after both
                            // headers.
                            byte[] hashValue = sha1Generator.ComputeHash(fs);

                            // Check the computed hash against the stored hash
                            bool status = false;
                            int i = 0;
                            // The loop stops at the first mismatching byte; i reaches the hash
                            // length (20 for SHA-1) only when every byte matched.
                            while ((i < hashValue.Length) && (hashValue[i] == m_specialLogFileHeader.Fingerprint.data[i]))
                            {
                                ++i;
                            }
                            if (i == hashValue.Length)
                            {
                                status = true;
                            }

                            // Set membervalue:
                   
                            if (status)
                            {
                                // The status is written only when the fingerprint type is SHA1.
                                // For any other type it keeps the value SpecialLogFileHeader gave
                                // it.
                                m_specialLogFileHeader.Fingerprint.status = FingerprintStatus.OK;
                            }
                            else
                            {
                                m_specialLogFileHeader.Fingerprint.status = FingerprintStatus.NOK;
                            }
                        }
                    }
                }
                else
                {
                    // Files shorter than 256 bytes fail here before any field is read.
                    throw new IOException("File must contain at least 256 bytes (the generic log file header)");
                }
            }
        }

        /// <summary>
        /// Getter for the file name.
        /// </summary>
        public string FileName
        {
            get
            {
                return m_fileName;
            }
        }

        /// <summary>
        /// Getter for the container id information.
        /// </summary>
        public string ContainerID
        {
            get
            {
                return m_containerID;
            }
        }

        /// <summary>
        /// Getter for the comment text
        /// </summary>
        public string CommentText
        {
            get
            {
                return m_text;
            }
        }

        /// <summary>
        /// Getter for the date and time information.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return m_dateTime;
            }
        }

        /// <summary>
        /// Getter for the tripStart field.
        /// </summary>
        public DateTime TripStart
        {
            get
            {
                return m_tripStart;
            }
        }

        /// <summary>
        /// Getter for the eeprom version.
        /// </summary>
        public string EEPromVersion
        {
            get
            {
                return m_eepromVersion;
            }
        }
 
        /// <summary>
        /// Getter for the user ID.
        /// </summary>
        public string UserID
        {
            get
            {
                return m_userID;
            }
        }

        /// <summary>
        /// Getter for the correction factor.
        /// </summary>
        public float[] CorrectionFactor
        {
            get
            {
                // Returns the internal array itself, so a caller that writes into it changes the
                // values this object reports.
                return m_correctionFactors;
            }
        }

        /// <summary>
        /// Getter for the reconized extra info length.
        /// </summary>
        public ushort ExtendedLength
        {
            get
            {
                // Zero unless the log type is 0x19, in which case it counts the whole extended
                // block including its own two length bytes.
                return m_length;
            }
        }
    
        /// <summary>
        /// Getter for the extended log file header.
        /// </summary>
        public ExtendedLogFileHeader ExtendedInfo
        {
            get
            {
                return m_extendedLogFileHeader;
            }
        }

        /// <summary>
        /// Getter for the raw extended log file header data.
        /// </summary>
        public byte[] ExtendedData
        {
            get
            {
                // Null unless the log type is 0x19.
                return m_extendedInfo;
            }
        }

        /// <summary>
        /// Getter for the remaining info in special log file header.
        /// </summary>
        public SpecialLogFileHeader SpecialInfo
        {
            get
            {
                return m_specialLogFileHeader;
            }
        }

        /// <summary>
        /// Getter for the special log file header
        /// </summary>
        public byte[] SpecialData
        {
            get
            {
                // The raw 125 bytes from offsets 131 to 255, the same bytes SpecialLogFileHeader
                // was built from.
                return m_extraInfo;
            }
        }

        public bool CalibrationOffsetIn100Problem
        {
            get
            {
                // The first six BCD characters are parsed as a decimal number, so bytes 0x11 0x08
                // 0x25 give "110825", which is not below the limit and yields false; any lower
                // number yields true. Convert.ToUInt32 throws FormatException if one of those six
                // characters is a hex letter A–F.
                if (Convert.ToUInt32(m_eepromVersion.Substring(0, 6)) < 110825)
                    return true;
                else
                    return false;
            }
        }

        public HardwareIdType HardwareType
        {
            get
            {
                // m_extendedLogFileHeader is set only for log type 0x19; for any other type this
                // getter throws NullReferenceException.
                return m_extendedLogFileHeader.HardwareType;
            }
        }

        /// <summary>
        /// Helper function to read a binary string from stream.
        /// </summary>
        /// <param name="br">Input binary stream.</param>
        /// <param name="length">Length of the string to read.</param>
        /// <returns>Nice string.</returns>
        private string ReadString(BinaryReader br, int length)
        {
            // With the ASCII encoding, ReadChars consumes exactly length bytes. NUL characters
            // anywhere in the field are dropped before trimming, so "AB\0\0 " becomes "AB".
            string s = new string(br.ReadChars(length));

            // Remove all 0 characters.
            s = s.Replace("\0", "");

            // Trim the leading and trailing whitespace.
            s = s.Trim();

            return s;
        }

        /// <summary>
        /// Helper function to read a BCD string from stream.
        /// </summary>
        /// <param name="br">Input binary stream.</param>
        /// <param name="count">Number of bytes to read.</param>
        /// <returns>String decoded from the BCD.</returns>
        private string ReadBCDString(BinaryReader br, int count)
        {
            byte[] bytes = br.ReadBytes(count);
            string s = string.Empty;
            foreach (byte b in bytes)
            {
                // Each byte becomes two uppercase hex digits, so 0x09 0x45 gives "0945". Valid BCD
                // bytes produce only decimal digits.
                s += b.ToString("X2");
            }
            return s;
        }

        /// <summary>
        /// Helper function to read a date time stamp.
        /// </summary>
        /// <param name="br">Input binary stream.</param>
        /// <returns>System.DateTime struct.</returns>
        private DateTime ReadDateTime(BinaryReader br)
        {
            // The five bytes hold years since 2000, then month, day, hour and minute; seconds are
            // always 0.
            byte[] bytes = br.ReadBytes(5);

            // A zero month or day marks an unset stamp and yields DateTime.MinValue. Other
            // out-of-range values, such as month 13 or hour 24, make the DateTime constructor
            // throw ArgumentOutOfRangeException.
            if( (bytes[1] != 0) && (bytes[2] != 0) )
                return new DateTime(bytes[0] + 2000, bytes[1], bytes[2], bytes[3], bytes[4], 0);
            else
                return DateTime.MinValue;
        }

        /// <summary>
        /// Helper function to read a big-endian UInt16 value.
        /// </summary>
        /// <param name="br">Input binary stream.</param>
        /// <returns>UInt16 decoded from input stream.</returns>
        private ushort ReadUint16(BinaryReader br)
        {
            byte[] bytes = br.ReadBytes(2);
            // The high byte comes first, so bytes 0x01 0x2C give 256 + 44 = 300.
            return (ushort)((bytes[0] << 8) | bytes[1]);
        }
    }
}
