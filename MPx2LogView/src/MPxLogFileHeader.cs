/*
 * Wraps a generic log file header and presents it as read-only properties. The constructor copies
 * the version strings and computes the four correction factors once. The other properties read
 * through to the wrapped header on each access.
 */
namespace MPx2LogView
{
    class MPxLogFileHeader
    {
        private readonly GenericLogFileHeader m_header;

        private readonly string m_applicationVersion;
        private readonly string m_applicationRevision;
        private readonly string m_powerModuleVersion;
        private readonly string m_powerModuleRevision;
        private readonly string m_packageVersion;

        private readonly float[] m_correctionFactors;

        public MPxLogFileHeader(GenericLogFileHeader header)
        {
            m_header = header;

            // The application revision is the first six characters of the EEPROM version; a
            // shorter string gives six question marks instead.
            if (header.EEPromVersion.Length >= 6)
            {
                m_applicationRevision = header.EEPromVersion.Substring(0, 6);
            }
            else
            {
                m_applicationRevision = "".PadRight(6, '?');
            }

            m_applicationVersion = header.ExtendedInfo.Version;
            // Note the cross-over: the revision comes from ExtendedInfo.PowerModuleVersion and the
            // version comes from ExtendedInfo.PMVersion.
            m_powerModuleRevision = header.ExtendedInfo.PowerModuleVersion;
            m_powerModuleVersion = header.ExtendedInfo.PMVersion;
            m_packageVersion = header.ExtendedInfo.PackageVersion;

            m_correctionFactors = new float[4];
            // When the header flags the calibration offset issue, each factor is scaled down by
            // ten: a stored 25 becomes (250 + 5 - 5) * 0.01 = 2.5. Otherwise the stored values are
            // used as they are. Index 3 always takes the cargo factor from the special header.
            if (header.CalibrationOffsetIn100Problem)
            {
                m_correctionFactors[0] = (header.CorrectionFactor[0] * 10 + 5 - 5) * 0.01f;
                m_correctionFactors[1] = (header.CorrectionFactor[1] * 10 + 5 - 5) * 0.01f;
                m_correctionFactors[2] = (header.CorrectionFactor[2] * 10 + 5 - 5) * 0.01f;
                m_correctionFactors[3] = (header.SpecialInfo.CorrectionFactorCargo * 10 + 5 - 5) * 0.01f;
            }
            else
            {
                m_correctionFactors[0] = header.CorrectionFactor[0];
                m_correctionFactors[1] = header.CorrectionFactor[1];
                m_correctionFactors[2] = header.CorrectionFactor[2];
                m_correctionFactors[3] = header.SpecialInfo.CorrectionFactorCargo;
            }
        }

        public string FileName
        {
            get { return m_header.FileName; }
        }

        public string TransferDateTime
        {
            // Uses the same pattern as Settings.stdDateTimeFormat, written out here; the trip
            // start below uses it too.
            get { return m_header.DateTime.ToString("yyMMdd HH:mm"); }
        }

        public string TransferTripStart
        {
            get { return m_header.TripStart.ToString("yyMMdd HH:mm"); }
        }

        public string RetrieverID
        {
            get { return m_header.UserID; }
        }

        public string ApplicationVersion
        {
            get { return m_applicationVersion; }
        }

        public string ApplicationRevision
        {
            get { return m_applicationRevision; }
        }

        public string PowerModuleVersion
        {
            get { return m_powerModuleVersion; }
        }

        public string PowerModuleRevision
        {
            get { return m_powerModuleRevision; }
        }

        public string PackageVersion
        {
            get { return m_packageVersion; }
        }

        public SpecialLogFileHeader Special
        {
            get { return m_header.SpecialInfo; }
        }

        public ExtendedLogFileHeader Extended
        {
            get { return m_header.ExtendedInfo; }
        }

        public ushort ExtendedHeaderLength
        {
            get { return m_header.ExtendedLength; }
        }

        public ushort EventDataFormat
        {
            get { return m_header.ExtendedInfo.DataFormat; }
        }

        public string DIDA
        {
            get { return m_header.ExtendedInfo.DIDA; }
        }

        public float[] CorrectionFactor
        {
            // Returns the internal array itself, so a caller that writes an element changes what
            // later readers see.
            get { return m_correctionFactors; }
        }

        public string Comment
        {
            get { return m_header.CommentText; }
        }
    }
}
