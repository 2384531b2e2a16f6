/*
 * Decodes a fixed-layout block of header bytes into read-only values. The constructor parses
 * everything once, and the properties then only return what it stored. Multi-byte integers are
 * read big-endian, and each identifier is 18 ASCII characters. Each set of four 16-bit version
 * parts is joined into a dotted string whose fourth part appears only when it is non-zero. The
 * highest offset read is 147, so the array must hold at least 148 bytes; a shorter array makes the
 * constructor throw IndexOutOfRangeException. Only the serial-number getters and
 * RuntimeStateCreated compute anything beyond returning a stored field.
 */
using System;

namespace MPx2LogView
{
    internal class ExtendedLogFileHeader
    {
        private readonly string m_DIDA;
        private readonly string m_powerModuleDIDA;
        private readonly string m_version;
        private readonly UInt16 m_dataFormat;
        private readonly UInt16 m_dateTimeMode;
        private readonly UInt16 m_dateTimeOffset;
        private readonly string m_powerModuleVersion;
        private readonly string m_pm_version;
        private readonly UInt16 m_expansion_module_1_compatibility;
        private readonly UInt16 m_expansion_module_2_compatibility;
        private readonly string m_expansion_module_1_DIDA;
        private readonly string m_expansion_module_2_DIDA;
        private readonly HardwareIdType m_hardwareType;
        private readonly ProductIdType m_productType;
        private readonly UInt32 m_runtimeStateCreated;
        /// <summary>
        /// Seven 24-bit values, filled in the constructor from offsets 119 to 139.
        /// </summary>
        private readonly UInt32[] m_runtimeState;
        private readonly String m_package_version;

        public ExtendedLogFileHeader(Byte[] data)
        {
            // Byte 2 holds the data format; bytes 0 and 1 are not read here.
            m_dataFormat = Convert.ToUInt16(data[2]);
            // The identifier occupies offsets 3 to 20, and offset 21 is skipped before the version
            // words start at 22.
            m_DIDA = System.Text.Encoding.ASCII.GetString(data, 3, 18);
            // Each version part is big-endian, so bytes 0x01, 0x02 give 258.
            UInt16 majorVersion = Convert.ToUInt16((data[22] << 8) | data[23]);
            UInt16 minorVersion = Convert.ToUInt16((data[24] << 8) | data[25]);
            UInt16 revisionVersion = Convert.ToUInt16((data[26] << 8) | data[27]);
            UInt16 buildVersion = Convert.ToUInt16(data[28] << 8 | data[29]);
            m_version = string.Format("{0}.{1}.{2}", majorVersion, minorVersion, revisionVersion);
            if (buildVersion != 0)
            {
                m_version += string.Format(".{0}", buildVersion);
            }

            // These are single bytes widened to UInt16, so both stay in 0 to 255.
            m_dateTimeMode = data[30];
            m_dateTimeOffset = data[31];
            // 32-42 skipped
            m_powerModuleDIDA = System.Text.Encoding.ASCII.GetString(data, 43, 18);
            // Each of the four bytes becomes two uppercase hex digits, so 0x01, 0xAB, 0x00, 0x0F
            // read as "01AB000F".
            m_powerModuleVersion = data[61].ToString("X2") + data[62].ToString("X2") + data[63].ToString("X2") + data[64].ToString("X2");
            // The local version variables are reused for the second version block at offsets 65 to
            // 72, which is formatted by the same rule as m_version.
            majorVersion = Convert.ToUInt16((data[65] << 8) | data[66]);
            minorVersion = Convert.ToUInt16((data[67] << 8) | data[68]);
            revisionVersion = Convert.ToUInt16((data[69] << 8) | data[70]);
            buildVersion = Convert.ToUInt16(data[71] << 8 | data[72]);
            m_pm_version = String.Format("{0}.{1}.{2}", majorVersion, minorVersion, revisionVersion);
            if (buildVersion != 0)
            {
                m_pm_version += string.Format(".{0}", buildVersion);
            }

            // The compatibility words at 73 to 76 are followed directly by the two 18-character
            // identifiers at 77 and 95.
            m_expansion_module_1_compatibility = Convert.ToUInt16((data[73] << 8) | data[74]);
            m_expansion_module_2_compatibility = Convert.ToUInt16((data[75] << 8) | data[76]);
            m_expansion_module_1_DIDA = System.Text.Encoding.ASCII.GetString(data, 77, 18);
            m_expansion_module_2_DIDA = System.Text.Encoding.ASCII.GetString(data, 95, 18);
            // Raw bytes are cast to the enums without a range check, so a value with no named
            // member is kept as its number.
            m_hardwareType = (HardwareIdType) data[113];
            m_productType = (ProductIdType) data[114];
            // The shifted bytes are combined as Int32, which goes negative when byte 115 has its
            // top bit set; the cast to UInt32 in the default unchecked context restores the full
            // 32-bit value.
            m_runtimeStateCreated = (UInt32) (data[115] << 24 | data[116] << 16 | data[117] << 8 | data[118]);
            m_runtimeState = new UInt32[7];
            Int32 n = 119;
            // Each entry takes three big-endian bytes: entry i reads offsets 119+3i to 121+3i, so
            // the last entry ends at 139.
            for (Int32 i = 0; i < 7; i++)
            {
                m_runtimeState[i] = Convert.ToUInt32((data[n] << 16) | (data[n + 1] << 8) | data[n + 2]);
                n += 3;
            }
            majorVersion = Convert.ToUInt16((data[140] << 8) | data[141]);
            minorVersion = Convert.ToUInt16((data[142] << 8) | data[143]);
            revisionVersion = Convert.ToUInt16((data[144] << 8) | data[145]);
            buildVersion = Convert.ToUInt16(data[146] << 8 | data[147]);
            // A zero major, minor and revision gives an empty string instead of "0.0.0"; the build
            // word alone does not count.
            if (majorVersion != 0 || minorVersion != 0 || revisionVersion != 0)
            {
                m_package_version = String.Format("{0}.{1}.{2}", majorVersion, minorVersion, revisionVersion);
                if (buildVersion != 0)
                {
                    m_package_version += string.Format(".{0}", buildVersion);
                }
            }
            else
            {
                m_package_version = String.Empty;
            }
        }

        // DIDA
        public string DIDA
        {
            get { return m_DIDA; }
        }

        // Power Module DIDA
        public string PowerModuleDIDA
        {
            get { return m_powerModuleDIDA; }
        }

        // Power Module Version
        public string PowerModuleVersion
        {
            get { return m_powerModuleVersion; }
        }

        // Version
        public string Version
        {
            get { return m_version; }
        }

        // Package Version
        public string PackageVersion
        {
            get { return m_package_version; }
        }

        // Data format
        public UInt16 DataFormat
        {
            get { return m_dataFormat; }
        }

        // PM Version
        public string PMVersion
        {
            get { return m_pm_version; }
        }

        // Expansion Module 1 Compatibility
        public UInt16 ExpansionModule1Compatibility
        {
            get { return m_expansion_module_1_compatibility; }
        }

        // Expansion Module 2 Compatibility
        public UInt16 ExpansionModule2Compatibility
        {
            get { return m_expansion_module_2_compatibility; }
        }

        // Expansion Module 1 DIDA
        public string ExpansionModule1DIDA
        {
            get { return m_expansion_module_1_DIDA; }
        }

        // Expansion Module 2 DIDA
        public string ExpansionModule2DIDA
        {
            get { return m_expansion_module_2_DIDA; }
        }

        // Expansion Module 1 Serial Number
        public string ExpansionModule1SerialNumber
        {
            get
            {
                // The serial is two 4-character slices of the identifier at offsets 10 and 14,
                // e.g. "...AAAABBBB" gives "AAAA-BBBB". The identifier always has 18 characters; a
                // blank or zero-filled one, from an absent module, gives an empty serial.
                if (m_expansion_module_1_DIDA.Trim(' ', '\0') != String.Empty)
                    return m_expansion_module_1_DIDA.Substring(10, 4) + "-" + m_expansion_module_1_DIDA.Substring(14, 4);
                else
                    return String.Empty;
            }
        }

        // Expansion Module 2 Serial Number
        public string ExpansionModule2SerialNumber
        {
            get
            {
                if (m_expansion_module_2_DIDA.Trim(' ', '\0') != String.Empty)
                    return m_expansion_module_2_DIDA.Substring(10, 4) + "-" + m_expansion_module_2_DIDA.Substring(14, 4);
                else
                    return String.Empty;
            }
        }

        // Hardware type (hardware ID)
        public HardwareIdType HardwareType
        {
            get { return m_hardwareType; }
        }

        public bool RuntimeStateValid
        {
            // True for any non-zero creation time; only zero is treated as invalid.
            get { return m_runtimeStateCreated > 0; }
        }

        public DateTime RuntimeStateCreated
        {
            // This does not consult RuntimeStateValid, so a zero time is still passed to
            // Utils.ToDateTime.
            get { return Utils.ToDateTime(m_runtimeStateCreated); }
        }

        public UInt32[] RuntimeState
        {
            // Returns the internal array rather than a copy, so a caller writing into it changes
            // this header's values.
            get { return m_runtimeState; }
        }
    }
}
