/*
 * Decodes engine log records into one to three text lines. The constructor reads the sub-code,
 * little-endian 16-bit values and type bytes. For a running record it also stores any nonzero type
 * bytes in ValueDB, and it does this at construction rather than when text is requested.
 * GetLogText chooses the main line by sub-code and adds detail lines only when the ini flags allow
 * them.
 */
using MPx2LogView;

namespace SGPlus2LogView
{
	internal sealed class SGPlusEngineEvent : SGPlusEvent
	{
		private readonly byte m_logNo;
		private readonly ushort m_alarmNumber;
		private readonly ushort m_lowSpeedNoLoadRPM;
		private readonly ushort m_highSpeedNoLoadRPM;
		private readonly byte m_engineType;
		private readonly byte m_generatorType;
		private readonly byte m_gensetType;

		public SGPlusEngineEvent( byte[] data )
			: base( data, "Engine" )
		{
			m_logNo = data[7];
			// Bytes 8 and 9 form a little-endian 16-bit value, so 0x4C, 0x04 gives 0x044C = 1100.
			// The same pair feeds both the alarm number and the high-speed figure.
			m_alarmNumber = (ushort)( data[8] + ( data[9] << 8 ) );
			m_highSpeedNoLoadRPM = (ushort)( data[8] + ( data[9] << 8 ) );
			m_lowSpeedNoLoadRPM = (ushort)( data[10] + ( data[11] << 8 ) );
			m_engineType = data[12];
			m_generatorType = data[13];
			m_gensetType = data[14];
			if( m_logNo == 0x01 )
			{
				if( m_generatorType != 0 )
					ValueDB.GeneratorType = m_generatorType;
				if( m_engineType != 0 )
					ValueDB.EngineType = m_engineType;
				if( m_gensetType != 0 )
					ValueDB.GensetType = m_gensetType;
			}
		}

		public string[] GetLogText()
		{
			string retText = string.Empty;
			string retTextExtendedLine0 = string.Empty;
			string retTextExtendedLine1 = string.Empty;

			switch( m_logNo )
			{
				case 0x00:
					retText = "Engine shutdown";
					break;
				case 0x01:
					retText = "Engine running";
					if( ini.eventlogShowEventExtendedInfo )
					{
						// The rpm line is shown only when both speeds lie strictly between 800 and
						// 2000, so zero values are left out.
						if( m_lowSpeedNoLoadRPM > 800 && m_lowSpeedNoLoadRPM < 2000
							&& m_highSpeedNoLoadRPM > 800 && m_highSpeedNoLoadRPM < 2000 )
							retTextExtendedLine0 = string.Format( "No load rpm: {0} rpm (low) / {1} rpm (high)", m_lowSpeedNoLoadRPM, m_highSpeedNoLoadRPM );
						if( ini.eventlogShowAllInfo )
						{
							string moreRetTextExtendedLine0 = string.Format( "Genset type: {0}, Engine type: {1}, Generator type: {2}",
								TextDB.GetGensetType( m_gensetType ),
								TextDB.GetEngineType( m_engineType ),
								TextDB.GetGeneratorType( m_generatorType )
							);
							// The type line takes the second slot when an rpm line exists and the
							// first slot otherwise, so no empty line sits between them.
							if( retTextExtendedLine0 != string.Empty )
								retTextExtendedLine1 = moreRetTextExtendedLine0;
							else
								retTextExtendedLine0 = moreRetTextExtendedLine0;
						}
					}
					break;
				case 0x02:
					retText = "Engine restart";
					if( ini.eventlogShowEventExtendedInfo )
					{
						// The cast keeps only the low byte of the 16-bit value.
						retTextExtendedLine0 = string.Format( "Caused by: {0}", SGPlusAlarmEvent.GetAlarmText( (byte)m_alarmNumber ) );
					}
					break;
				default:
					retText = string.Format( "Unknown log no: 0x{0:X2}", m_logNo );
					break;
			}

			// Empty detail strings are left out, so the array has 1, 2 or 3 entries.
			if( retTextExtendedLine0 != string.Empty )
			{
				if( retTextExtendedLine1 != string.Empty )
				{
					return new string[] { retText, retTextExtendedLine0, retTextExtendedLine1 };
				}
				else
				{
					return new string[] { retText, retTextExtendedLine0 };
				}
			}
			else
			{
				return new string[] { retText };
			}
		}

		protected override byte GetEventSubNumber()
		{
			return m_logNo;
		}

		protected override string[] GetEventDataLines()
		{
			return GetLogText();
		}
	}
}
