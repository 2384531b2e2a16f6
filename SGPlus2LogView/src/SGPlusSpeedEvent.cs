/*
 * Decodes speed-change log records into one or two text lines. The constructor reads the sub-code
 * and two little-endian 16-bit values: the current rpm and an info word. GetLogText reads the info
 * word according to the sub-code, as a switching level, a reason code, a temperature or a
 * low-speed rpm.
 */
using System;

namespace SGPlus2LogView
{
	internal sealed class SGPlusSpeedEvent : SGPlusEvent
	{
		private readonly byte m_logNo;
		private readonly ushort m_currentRPM;
		private readonly ushort m_info;

		public SGPlusSpeedEvent( byte[] data )
			: base( data, "Speed" )
		{
			// A record shorter than 12 bytes makes the reads throw. The exception is swallowed and
			// the remaining fields stay zero.
			try
			{
				m_logNo = data[7];
				m_currentRPM = (ushort)( data[8] + ( data[9] << 8 ) );
				m_info = (ushort)( data[10] + ( data[11] << 8 ) );
			}
			catch( Exception ) { }
		}

		public string[] GetLogText()
		{
			string retText = string.Empty;
			string retTextExtendedLine = string.Empty;

			switch( m_logNo )
			{
				case 0x00:
					retText = "High to low speed";
					// A zero current rpm leaves out the "was" suffix.
					if( m_currentRPM != 0 )
						retText += string.Format( " - was {0} rpm", m_currentRPM );
					// The info word is shown as a switching level only when it is strictly between
					// 1200 and 2000.
					if( m_info > 1200 && m_info < 2000 )
						retTextExtendedLine = string.Format( "Switching level: {0} rpm", m_info.ToString() );
					break;
				case 0x01:
					retText = "Low to high speed";
					if( m_currentRPM != 0 )
						retText += string.Format( " - was {0} rpm", m_currentRPM );
					if( m_info > 1200 && m_info < 2000 )
						retTextExtendedLine = string.Format( "Switching level: {0} rpm", m_info.ToString() );
					break;
				case 0x02:
					retText = "Low to high speed";
					if( m_currentRPM != 0 )
						retText += string.Format( " - was {0} rpm", m_currentRPM );
					if( m_info > 1200 && m_info < 2000 )
						retTextExtendedLine = string.Format( "Below limit: {0} rpm", m_info.ToString() );
					break;
				case 0x03:
					retText = "High to low speed";
					if( m_currentRPM != 0 )
						retText += string.Format( " - was {0} rpm", m_currentRPM );
					retTextExtendedLine = "Magnum unit detected";
					break;
				case 0x04:
					retText = "Low to high speed";
					if( m_currentRPM != 0 )
						retText += string.Format( " - was {0} rpm", m_currentRPM );
					// Here the info word is a reason code; values other than 1 to 4 are printed as
					// a number.
					switch( m_info )
					{
						case 1: retTextExtendedLine = "Magnum unit detected"; break;
						case 2: retTextExtendedLine = "Compressor start detected"; break;
						case 3: retTextExtendedLine = "RPM sensor failure"; break;
						case 4: retTextExtendedLine = "Field current above limit"; break;
						default: retTextExtendedLine = string.Format( "Unknown reason. No.: {0}", m_info ); break;
					}
					break;
				case 0x05:
					retText = "Low to high speed - water temperature too high";
					// The info word holds tenths of a degree Celsius, and Fahrenheit is
					// info*9/50+32, so 850 gives 85.0 C and 185.0 F.
					retTextExtendedLine = string.Format( "Water temperature {0:F1} C / {1:F1} F", Convert.ToSingle( m_info ) / 10, Convert.ToSingle( m_info ) * 9 / 50 + 32 );
					break;
				case 0x06:
					retText = "Failed to detect speed solenoid";
					// In this case the info word carries the low-speed rpm and the current-rpm
					// field carries the high-speed rpm.
					retTextExtendedLine = string.Format( "Low speed {0} rpm. High speed {1} rpm", m_info, m_currentRPM );
					break;
				case 0x07:
					retText = "High to low speed - water temperature too high";
					retTextExtendedLine = string.Format( "Water temperature {0:F1} C / {1:F1} F", Convert.ToSingle( m_info ) / 10, Convert.ToSingle( m_info ) * 9 / 50 + 32 );
					break;
				default:
					retText = string.Format( "Unknown log no: 0x{0:X2} {1} {2}", m_logNo, m_currentRPM, m_info );
					break;
			}
			// The detail line is added only when one was produced, giving one or two lines.
			if( retTextExtendedLine != string.Empty )
			{
				return new string[] { retText, retTextExtendedLine };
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
