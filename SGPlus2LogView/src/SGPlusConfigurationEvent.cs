/*
 * Turns a configuration log record into one line of text. The constructor copies the sub-code from
 * byte 7 and the nine data bytes 8 to 16. GetLogText picks a message by sub-code and appends
 * details decoded from those bytes. The two overrides hand the sub-code and that single line to
 * the SGPlusEvent base.
 */
using System;
using System.Collections.Generic;
using MPx2LogView;

namespace SGPlus2LogView
{
	internal sealed class SGPlusConfigurationEvent : SGPlusEvent
	{
		private readonly byte m_logNo;
		private readonly byte[] m_dataBytes;

		public SGPlusConfigurationEvent( byte[] data )
			: base( data, "Config" )
		{
			// An exception while copying, such as from a record shorter than 17 bytes, is
			// swallowed, so fields not yet set keep their defaults.
			try
			{
				m_logNo = data[7];
				m_dataBytes = new byte[9];
				for( int i = 0 ; i < 9 ; ++i ) m_dataBytes[i] = data[8 + i];
			}
			catch( Exception ) { }
		}

		public string GetLogText()
		{
			string retText;

			switch( m_logNo )
			{
				case 0x00:
					retText = "Factory reset";
					break;
				case 0x01:
					retText = "Clock set";
					// A date suffix is added only when the year and month bytes are both nonzero.
					// These fields pass through BCD.ToBinary first, and an invalid date makes the
					// DateTime constructor throw, which drops the suffix.
					if( m_dataBytes[0] != 0 && m_dataBytes[1] != 0 )
					{
						try
						{
							DateTime dtClockDateSet = new DateTime( BCD.ToBinary( m_dataBytes[0] ) + 2000, BCD.ToBinary( m_dataBytes[1] ), BCD.ToBinary( m_dataBytes[2] ), BCD.ToBinary( m_dataBytes[3] ), BCD.ToBinary( m_dataBytes[4] ), BCD.ToBinary( m_dataBytes[5] ) );
							retText += string.Format( " - was {0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}", dtClockDateSet.Year, dtClockDateSet.Month, dtClockDateSet.Day, dtClockDateSet.Hour, dtClockDateSet.Minute );
						}
						catch( Exception ) { }
					}
					break;
				case 0x02:
					retText = "Equipment id changed";
					// Four bytes become characters and four more become two hex digits each,
					// giving 12 characters. Remove(11) keeps the first 11, so the last hex digit
					// is dropped: "ABCD" plus 01 02 03 04 shows as ABCD0102030.
					string eIdString = string.Empty;
					eIdString += Convert.ToChar( m_dataBytes[0] );
					eIdString += Convert.ToChar( m_dataBytes[1] );
					eIdString += Convert.ToChar( m_dataBytes[2] );
					eIdString += Convert.ToChar( m_dataBytes[3] );
					eIdString += m_dataBytes[4].ToString( "X2" );
					eIdString += m_dataBytes[5].ToString( "X2" );
					eIdString += m_dataBytes[6].ToString( "X2" );
					eIdString += m_dataBytes[7].ToString( "X2" );
					retText += string.Format( " - was {0}", eIdString.Remove( 11 ) );
					break;
				case 0x03:
					retText = "Serial number changed";
					break;
				case 0x04:
					retText = "Timing Belt Replaced";
					if( m_dataBytes[0] != 0 && m_dataBytes[1] != 0 )
					{
						try
						{
							// Unlike the clock case, these bytes are used directly as binary
							// values, so 24 in byte 0 gives year 2024.
							DateTime dtTimingBeltChanged = new DateTime( m_dataBytes[0] + 2000, m_dataBytes[1], m_dataBytes[2], m_dataBytes[3], m_dataBytes[4], m_dataBytes[5] );
							retText += string.Format( " - last {0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}", dtTimingBeltChanged.Year, dtTimingBeltChanged.Month, dtTimingBeltChanged.Day, dtTimingBeltChanged.Hour, dtTimingBeltChanged.Minute );
						}
						catch( Exception ) { }
					}
					break;
				default:
					// Unknown sub-codes dump all nine data bytes in hex.
					retText = string.Format( "Unknown log no: {0:X2}h Data: {1:X2} {2:X2} {3:X2} {4:X2} {5:X2} {6:X2} {7:X2} {8:X2} {9:X2}", m_logNo, m_dataBytes[0], m_dataBytes[1], m_dataBytes[2], m_dataBytes[3], m_dataBytes[4], m_dataBytes[5], m_dataBytes[6], m_dataBytes[7], m_dataBytes[8] );
					break;
			}
			return retText;
		}

		protected override byte GetEventSubNumber()
		{
			return m_logNo;
		}

		protected override string[] GetEventDataLines()
		{
			return new string[] { GetLogText() };
		}
	}
}
