/*
 * Parses the fixed-layout binary header of a log file into readonly fields exposed through
 * getters. The constructor reads each field at a hard-coded offset. It takes fixed-width ASCII
 * identifiers first, then big-endian integers, single-byte options and bytes scaled by 0.1, a
 * six-entry runtime table, an optional 20-byte SHA1 fingerprint and the first log index at bytes
 * 117–120. Every exception is caught, so a buffer shorter than 121 bytes yields a partly filled
 * header whose remaining fields stay null or zero. The getters hand back stored values, and only
 * WaterCooled converts its byte, into a bool.
 */
using System;
using System.Text;

namespace MPx2LogView
{
    internal class SpecialLogFileHeader
    {
        private readonly string m_serialNumber;
        private readonly string m_unitId;
        private readonly string m_controllerId;
        private readonly string m_powerModuleId;
        private readonly uint m_unitType;
        private readonly uint m_userType;
        private readonly uint m_containerSize;
        private readonly uint m_evaporatorFanMode;
        private readonly uint m_condenserFanMode;
        private readonly uint m_economyMode;
        private readonly float m_economyMin;
        private readonly float m_economyMax;
        private readonly uint m_caOption;
        private readonly uint m_humidityMode;
        private readonly float m_correctionFactorCargo;
        private readonly uint m_afamMode;
        private readonly uint[] m_runtime;
        private readonly float m_inrange;
        private readonly uint m_waterCooled;
        private readonly uint m_bulbMode;
        private readonly float m_humiditySetPoint;
        private readonly uint m_suctionPressureOption;
        private readonly uint m_dischargePressureOption;
        private readonly uint m_avlOption;
        private readonly uint m_usdaOption;
        private readonly uint m_usdaSensors;
        private readonly uint m_ptiMaxAge;
        private readonly Fingerprint m_fingerprint;
        private readonly uint m_firstLogIndex;

        public SpecialLogFileHeader(Byte[] data)
        {
            // Parsing stops wherever an exception occurs. Fields set before it keep their values
            // and the rest stay null or zero. A 50-byte buffer keeps the identifiers and the
            // options up to economy mode, while Runtime and Fingerprint stay null.
            try
            {
                // Identifiers are fixed-width ASCII slices with no trimming, so any padding bytes
                // remain in the strings: serial 0–9, unit ID 10–21, controller 22–30 and power
                // module 31–39.
                m_serialNumber = Encoding.ASCII.GetString(data, 0, 10);
                m_unitId = Encoding.ASCII.GetString(data, 10, 12);
                m_controllerId = Encoding.ASCII.GetString(data, 22, 9);
                m_powerModuleId = Encoding.ASCII.GetString(data, 31, 9);
                /* Unit capabilities */
                m_unitType = (ushort)(data[40] << 8 | data[41]);
                // This is a big-endian 32-bit value from bytes 42–45.
                m_userType = ((uint)data[42] << 24 | (uint)data[43] << 16 | (uint)data[44] << 8 | (uint)data[45]);
                m_containerSize = data[46];
                m_evaporatorFanMode = data[47];
                m_condenserFanMode = data[48];
                m_economyMode = data[49];
                // Economy limits are byte values in tenths, so 25 becomes 2.5.
                m_economyMin = Convert.ToSingle(data[50] * 0.1);
                m_economyMax = Convert.ToSingle(data[51] * 0.1);
                m_caOption = data[52];
                m_humidityMode = data[53];
                // The cargo correction byte is signed and offset by 5 before scaling: 7 → 0.2, 0 →
                // -0.5, and 0xFF → (-1 - 5) × 0.1 = -0.6, stored as the nearest float.
                m_correctionFactorCargo = Convert.ToSingle(((sbyte)data[54] - 5) * 0.1);
                m_afamMode = data[55];

                /* Runtime */
                m_runtime = new uint[6];
                // Six big-endian 16-bit counters sit at bytes 56–67 in the order listed on
                // Runtime; entry 5 comes from bytes 66–67.
                for (int i = 0; i < 6; i++)
                {
                    m_runtime[i] = (ushort)(data[56 + i * 2] << 8 | data[57 + i * 2]);
                }

                m_inrange = Convert.ToSingle(data[68] * 0.1);
                m_waterCooled = data[69];
                m_bulbMode = data[70];
                // Unlike the tenths-scaled fields, the humidity set point is a big-endian 16-bit
                // value used unscaled, so bytes 00 4B give 75.
                m_humiditySetPoint = Convert.ToSingle((data[71] << 8 | data[72]) * 1.0);
                m_suctionPressureOption = data[73];
                m_dischargePressureOption = data[74];
                m_avlOption = data[75];
                m_usdaOption = data[76];
                // This is a big-endian 16-bit value from bytes 77–78.
                m_usdaSensors = (uint)(data[77] << 8 | data[78]);
                m_ptiMaxAge = data[79];
                /* PTI finger print */
                m_fingerprint = new Fingerprint();
                // Only a type byte of 1 at offset 93 selects SHA1. For any other value the data
                // array stays null, so callers must check the type before reading it.
                m_fingerprint.type = (data[93] == 1 ? FingerprintType.SHA1 : FingerprintType.None);
                if (m_fingerprint.type == FingerprintType.SHA1)
                {
                    // The 20-byte SHA1 digest is copied from bytes 97–116.
                    m_fingerprint.data = new byte[20];
                    for (int i = 0; i < m_fingerprint.data.Length; i++)
                        m_fingerprint.data[i] = data[97 + i];
                }
                /* Event log */
                m_firstLogIndex = (uint)data[117] << 24 | (uint)data[118] << 16 | (uint)data[119] << 8 | (uint)data[120];
            }
            catch (Exception)
            {
            }
        }

        public string SerialNumber
        {
            get
            {
                return m_serialNumber;
            }
        }

        /// <summary>
        /// MP Connect operator defined Id. Not Identcode!
        /// Could or may not have value.
        /// </summary>
        public string UnitId
        {
            get
            {
                return m_unitId;
            }
        }

        public uint UnitType
        {
            get
            {
                return m_unitType;
            }
        }

        public string ControllerId
        {
            get
            {
                return m_controllerId;
            }
        }

        public string PowerModuleId
        {
            get
            {
                return m_powerModuleId;
            }
        }

        public float CorrectionFactorCargo
        {
            get
            {
                return m_correctionFactorCargo;
            }
        }

        /// <summary>
        /// Runtime: Total, Cooling, Reheat, Humidification, Dehumidification, Defrost
        /// </summary>
        /// <value>The runtime.</value>
        public uint[] Runtime
        {
            get
            {
                // This returns the internal array itself, so changes a caller makes to it show up
                // in this header.
                return m_runtime;
            }
        }

        /*********************************************************
         * Container options
         */
        public UInt32 CaOption
        {
            get
            {
                return m_caOption;
            }
        }

        public UInt32 AfamMode
        {
            get
            {
                return m_afamMode;
            }
        }

        public UInt32 ContainerSize
        {
            get
            {
                return m_containerSize;
            }
        }

        public UInt32 EvaporatorFan
        {
            get
            {
                return m_evaporatorFanMode;
            }
        }

        public UInt32 CondenserFan
        {
            get
            {
                return m_condenserFanMode;
            }
        }

        public float Inrange
        {
            get
            {
                return m_inrange;
            }
        }

        public float EconomyMin
        {
            get
            {
                return m_economyMin;
            }
        }

        public float EconomyMax
        {
            get
            {
                return m_economyMax;
            }
        }

        public UInt32 EconomyMode
        {
            get
            {
                return m_economyMode;
            }
        }

        public UInt32 HumidityMode
        {
            get
            {
                return m_humidityMode;
            }
        }

        public bool WaterCooled
        {
            get
            {
                // Any nonzero byte counts as water cooled.
                return m_waterCooled != 0;
            }
        }

        public UInt32 BulbMode
        {
            get
            {
                return m_bulbMode;
            }
        }

        public float HumiditySetPoint
        {
            get
            {
                return m_humiditySetPoint;
            }
        }

        public UInt32 SuctionPressureOption
        {
            get
            {
                return m_suctionPressureOption;
            }
        }

        public UInt32 DischargePressureOption
        {
            get
            {
                return m_dischargePressureOption;
            }
        }

        public UInt32 AvlOption
        {
            get
            {
                return m_avlOption;
            }
        }

        public UInt32 UsdaOption
        {
            get
            {
                return m_usdaOption;
            }
        }

        public UInt32 UsdaSensors
        {
            get
            {
                return m_usdaSensors;
            }
        }

        public UInt32 UsdaSensorsShow
        {
            get
            {
                // This returns the same raw value as UsdaSensors.
                return m_usdaSensors;
            }
        }

        public UInt32 PtiMaxAge
        {
            get
            {
                return m_ptiMaxAge;
            }
        }

        public Fingerprint Fingerprint
        {
            get
            {
                // This is null only when parsing stopped before the fingerprint was created, which
                // happens with a buffer shorter than 80 bytes.
                return m_fingerprint;
            }
        }

        public UInt32 FirstLogIndex
        {
            get
            {
                return m_firstLogIndex;
            }
        }
    }
}
