/*
 * Turns an alarm message record into one to three display lines. The constructor reads fixed
 * offsets 7 to 15 of the record into fields. GetMessage builds a header line of the form "Message
 * M<id+100> Set|Ack - text", then picks detail text for the message ID with the GetSensorValue and
 * GetDTCCode helpers. It returns one to three lines, depending on the ini flags and the event
 * source. The two overrides give the raw message ID and these lines to the base class. Message
 * text and DTC descriptions can come from the XML readers instead of the built-in strings.
 */
using System;
using MPx2LogView;

namespace SGPlus2LogView
{
	/// <summary>
	/// Decodes an alarm message record. The same three words at bytes 9 to 14 are kept both
	/// unsigned and signed, and each message picks the reading it needs.
	/// </summary>
	internal sealed class SGPlusMessageEvent : SGPlusEvent
	{
		/// <summary>
		/// Byte 7 of the record. It picks the switch case, is the lookup key for the alarm list
		/// file and is the event sub number.
		/// </summary>
		private readonly byte m_messageID;
		private readonly byte m_engineState;
		/// <summary>
		/// Bytes 9 and 10 read as a little-endian unsigned word. For example, bytes 0xA1 0x04 give
		/// 0x04A1 = 1185, which the battery message shows as 11.85 V.
		/// </summary>
		private readonly ushort m_logValue;
		private readonly ushort m_logValue2;
		private readonly ushort m_logValue3;
		/// <summary>
		/// The same bytes read as a signed word. Bytes 0xF6 0xFF give -10, which GetSensorValue
		/// shows as -1.0, where the unsigned copy would read 65526.
		/// </summary>
		private readonly short m_sensorValue;
		private readonly short m_sensorValue2;
		private readonly short m_sensorValue3;
		/// <summary>
		/// Byte 15. The overload and output-voltage messages show it directly as the frequency in
		/// Hz.
		/// </summary>
		private readonly byte m_lastValue;
		private readonly byte[] m_dataBytes;

		/// <summary>
		/// Unlike the configuration record, nothing here catches a short array: data must hold at
		/// least 16 bytes, or an IndexOutOfRangeException is thrown.
		/// </summary>
		public SGPlusMessageEvent( byte[] data )
			: base( data, "Message" )
		{
			m_messageID = data[7];
			m_engineState = data[8];
			m_logValue = (ushort)( data[9] + ( data[10] << 8 ) );
			m_logValue2 = (ushort)( data[11] + ( data[12] << 8 ) );
			m_logValue3 = (ushort)( data[13] + ( data[14] << 8 ) );
			// The signed copies let negative sensor readings, such as temperatures, come out
			// correctly.
			m_sensorValue = (short)( data[9] + ( data[10] << 8 ) );
			m_sensorValue2 = (short)( data[11] + ( data[12] << 8 ) );
			m_sensorValue3 = (short)( data[13] + ( data[14] << 8 ) );
			m_lastValue = data[15];
			m_dataBytes = new byte[9];
			// Copies bytes 7 to 15, so m_dataBytes[8] is the same byte as m_lastValue.
			for( int i = 0 ; i < 9 ; ++i ) m_dataBytes[i] = data[7 + i];
		}

		/// <summary>
		/// Gets the text for the sensor value.
		/// </summary>
		/// <param name="val">The value.</param>
		private string GetSensorValue( int val )
		{
			// Callers pass the signed words, so a status code arrives as a positive value from
			// 32761 to 32767. Any negative reading falls to the default branch.
			string retVal = string.Empty;
			switch( val )
			{
				// Values 0x7FF9 to 0x7FFF are status codes. Anything else is a reading in tenths,
				// so 253 shows as 25.3.
				case 0x7FFF: retVal = "INIT"; break;
				case 0x7FFE: retVal = "N.A."; break;
				case 0x7FFD: retVal = "ERROR"; break;
				case 0x7FFC: retVal = "OPEN"; break;
				case 0x7FFB: retVal = "SHORT"; break;
				case 0x7FFA: retVal = "ABOVE"; break;
				case 0x7FF9: retVal = "BELOW"; break;
				// The number is formatted with the current culture, so the decimal separator can
				// differ between machines.
				default: retVal = ( val / 10.0 ).ToString( "F1" );
					break;
			}
			return retVal;
		}

		/// <summary>
		/// Gets the DTC code.
		/// </summary>
		/// <param name="value">The value.</param>
		private string GetDTCCode( int value )
		{
			// Callers pass 16-bit words, so value & 0xC000 always matches one of the four cases
			// and a letter is always added. 0x3FFF fits in four hex digits, so a non-zero code is
			// always five characters long.
			string retVal = string.Empty;
			// Zero means no code is present and gives an empty string.
			if( value != 0 )
			{
				// The top two bits pick the letter and the lower 14 bits become four hex digits.
				// For example, 0x4123 gives C0123.
				switch( value & 0xC000 )
				{
					case 0x0000:
						retVal += "P";
						break;
					case 0x4000:
						retVal += "C";
						break;
					case 0x8000:
						retVal += "B";
						break;
					case 0xC000:
						retVal += "U";
						break;
				}
			retVal += ( value & 0x3FFF ).ToString( "X4" );
			}
			return retVal;
		}

		public string[] GetMessage()
		{
			// message holds the built-in header text, messageExtendedInfo the second line and
			// messageExtendedSpecialInfo the third line (a DTC description).
			string message = string.Empty;
			string messageExtendedInfo = string.Empty;
			string messageExtendedSpecialInfo = string.Empty;
			string retText = string.Empty;

			// Message IDs are shown with 100 added, so 0x01 appears as M101.
			retText += "Message M" + ( m_messageID + 100 ).ToString() + " ";
			// Any source other than the two acknowledge sources, PTI included, is labelled Set.
			retText += m_eventSource == SGPlusEventSource.AUTO_ACK || m_eventSource == SGPlusEventSource.KEY_ACK ? "Ack" : "Set";

			retText += " - ";

			// Each case fills the built-in text. Most also fill a detail line, and the cases with
			// DTCs also fill the special line.
			switch( m_messageID )
			{
				case 0x01:
					message += "Battery voltage low";
					// The battery value is in hundredths of a volt, so 1185 shows as 11.85 V.
					messageExtendedInfo += string.Format( "Voltage: {0} V", ( m_logValue / 100.0 ).ToString( "F2" ) );
					break;
				case 0x02:
					message += "Digital input failure";
					break;
				case 0x03:
					message += "Output voltage below 180 V";
					// The output voltage is in tenths of a volt, so 1795 shows as 179.5 V.
					messageExtendedInfo += string.Format( "Voltage: {0} V", ( m_logValue / 10.0 ).ToString( "F1" ) );
					break;
				case 0x04:
					message += "Air filter blocked";
					break;
				case 0x05:
					message += "Coolant level low";
					break;
				case 0x06:
					message += "Output frequency low";
					// The frequency is a whole number, so F0 adds no decimals. A raw 50 shows as
					// 50.
					messageExtendedInfo += string.Format( "Frequency: {0} Hz", Convert.ToDouble( m_logValue ).ToString( "F0" ) );
					break;
				case 0x07:
					message += "Output frequency high";
					messageExtendedInfo += string.Format( "Frequency: {0} Hz", Convert.ToDouble( m_logValue ).ToString( "F0" ) );
					break;
				case 0x08:
					message += "Low oil level";
					break;
				case 0x09:
					message += "Hour meter 1 has exceeded threshold";
					// Thresholds, timer values and speeds are shown as the raw unsigned word, with
					// no scaling.
					messageExtendedInfo += string.Format( "Threshold: {0}", m_logValue );
					break;
				case 0x0A:
					message += "Hour meter 2 has exceeded threshold";
					messageExtendedInfo += string.Format( "Threshold: {0}", m_logValue );
					break;
				case 0x0B:
					message += "Fuel level low";
					messageExtendedInfo += string.Format( "Fuel Level: {0}", GetSensorValue( m_sensorValue ) );
					// Zero in the second word means no DTC. GetDTCCode is called twice: once for
					// the text shown and once as the key passed to GetDTCText.
					if( m_logValue2 != 0 )
						messageExtendedSpecialInfo += "DTC-code: " + GetDTCCode( m_logValue2 ) + " - " + XmlFileReader.GetDTCText( GetDTCCode( m_logValue2 ) );
					break;
				case 0x0C:
					message += "Engine RPM sensor failure";
					messageExtendedInfo += string.Format( "Current speed: {0} rpm", m_logValue );
					break;
				case 0x0D:
					message += "Water temperature sensor failure";
					messageExtendedInfo += string.Format( "Sensor value: {0}", GetSensorValue( m_sensorValue ) );
					break;
				case 0x0E:
					message += "Low oil pessure";
					break;
				case 0x0F:
					message += "RL6 (air heat) feedback failure";
					break;
				case 0x10:
					message += "Countdown timer has expired";
					messageExtendedInfo += string.Format( "Timer value: {0}", m_logValue );
					break;
				case 0x11:
					message += "Oil pressure high while engine is not running";
					break;
				case 0x12:
					message += "Oil pressure switch failure";
					break;
				case 0x13:
					message += "Engine water temperature high";
					messageExtendedInfo += string.Format( "Temperature: {0} C", GetSensorValue( m_sensorValue ) );
					break;
				case 0x14:
					message += "Engine failed to crank";
					messageExtendedInfo += string.Format( "Current speed: {0} rpm", m_logValue );
					break;
				case 0x15:
					message += "Engine failed to start";
					messageExtendedInfo += string.Format( "Current speed: {0} rpm", m_logValue );
					break;
				case 0x16:
					message += "External overload";
					// The voltage goes through GetSensorValue, so 2301 shows as 230.1 V and a
					// status code shows as its text. The extra fields are the signed second word
					// in hundredths (250 shows as 2.50 A), byte 15 and the raw signed third word.
					messageExtendedInfo += string.Format( "Voltage: {0} V", GetSensorValue( m_sensorValue ) );
					if( ini.eventlogShowAllInfo )
					{
						// The exciter current is in hundredths of an ampere, and the frequency
						// comes from byte 15.
						messageExtendedInfo += string.Format( ", Exciter current: {0} A, Freq.: {1} Hz, REGOUT: {2}", ( m_sensorValue2 / 100.0 ).ToString( "F2" ), m_lastValue, m_sensorValue3 );
					}
					break;
				case 0x17:
					message += "Engine stopped reason unknown";
					if( ini.eventlogShowAllInfo )
					{
						messageExtendedInfo += string.Format( "Current speed: {0} rpm", m_logValue );
					}
					break;
				case 0x18:
					message += "Check Engine High and Low RPM";
					messageExtendedInfo += string.Format( "Current speed: {0} rpm", m_logValue );
					break;
				case 0x19:
					message += "RL3 (speed solenoid) feedback failure";
					break;
				case 0x1A:
					message += "Fuel level sensor out of range";
					messageExtendedInfo += string.Format( "Sensor value: {0}", GetSensorValue( m_sensorValue ) );
					break;
				case 0x1B:
					message += "Fuel level decreased to fast";
					break;
				case 0x1C:
					message += "Speed solenoid failure";
					messageExtendedInfo += string.Format( "Diff. high and low: {0} rpm", m_logValue );
					break;
				case 0x1D:
					message += "RPM below limit";
					messageExtendedInfo += string.Format( "Current speed: {0} rpm", m_logValue );
					break;
				case 0x1E:
					message += "Delayed output timed out";
					// The value is divided directly instead of going through GetSensorValue, so
					// here a status word such as 0x7FFF shows as 3276.7.
					messageExtendedInfo += string.Format( "Temperature: {0} C", ( m_sensorValue / 10.0 ).ToString( "F1" ) );
					break;
				case 0x1F:
					message += "RL5 (starter) feedback failure";
					break;
				case 0x20:
					message += "Internal overload";
					messageExtendedInfo += string.Format( "Voltage: {0} V", GetSensorValue( m_sensorValue ) );
					if( ini.eventlogShowAllInfo )
					{
						messageExtendedInfo += string.Format( ", Exciter current: {0} A, Freq.: {1} Hz, REGOUT: {2}", ( m_sensorValue2 / 100.0 ).ToString( "F2" ), m_lastValue, m_sensorValue3 );
					}
					break;
				case 0x21:
					message += "Exciter controller shutdown";
					break;
				case 0x22:
					message += "Low excitaion voltage";
					messageExtendedInfo += string.Format( "Voltage: {0} V", GetSensorValue( m_sensorValue ) );
					if( ini.eventlogShowAllInfo )
					{
						messageExtendedInfo += string.Format( ", Exciter current: {0} A, Freq.: {1} Hz, REGOUT: {2}", ( m_sensorValue2 / 100.0 ).ToString( "F2" ), m_lastValue, m_sensorValue3 );
					}
					break;
				case 0x23:
					message += "Engine controller shutdown";
					break;
				case 0x24:
					message += "Engine protect lamp";
					// For example, words 0x0123, 0x0000 and 0x4010 with byte 15 = 45 give
					// "DTC-code: P0123 C0010, Current load: 45 %". Only the first code's
					// description goes to the special line.
					if( m_logValue != 0 )
					{
						messageExtendedInfo += "DTC-code:";
						messageExtendedInfo += " " + GetDTCCode( m_logValue );
						messageExtendedSpecialInfo += XmlFileReader.GetDTCText( GetDTCCode( m_logValue ) );
						// The second and third codes are checked one at a time, so a zero second
						// code does not hide a non-zero third one.
						if( m_logValue2 != 0 )
							messageExtendedInfo += " " + GetDTCCode( m_logValue2 );
						if( m_logValue3 != 0 )
							messageExtendedInfo += " " + GetDTCCode( m_logValue3 );

						messageExtendedInfo += ", ";
					}
					// Byte 15 holds the load percentage. It is shown even when no DTC is present.
					messageExtendedInfo += string.Format( "Current load: {0} %", m_dataBytes[8] );
					break;
				case 0x25:
					message += "Engine amber lamp";
					// The same layout as the protect-lamp message. Only the header text differs.
					if( m_logValue != 0 )
					{
						messageExtendedInfo += "DTC-code:";
						messageExtendedInfo += " " + GetDTCCode( m_logValue );
						messageExtendedSpecialInfo += XmlFileReader.GetDTCText( GetDTCCode( m_logValue ) );
						if( m_logValue2 != 0 )
							messageExtendedInfo += " " + GetDTCCode( m_logValue2 );
						if( m_logValue3 != 0 )
							messageExtendedInfo += " " + GetDTCCode( m_logValue3 );

						messageExtendedInfo += ", ";
					}
					messageExtendedInfo += string.Format( "Current load: {0} %", m_dataBytes[8] );
					break;
				case 0x26:
					message += "Engine stop lamp";
					// The same layout as the protect-lamp message. Only the header text differs.
					if( m_logValue != 0 )
					{
						messageExtendedInfo += "DTC-code:";
						messageExtendedInfo += " " + GetDTCCode( m_logValue );
						messageExtendedSpecialInfo += XmlFileReader.GetDTCText( GetDTCCode( m_logValue ) );
						if( m_logValue2 != 0 )
							messageExtendedInfo += " " + GetDTCCode( m_logValue2 );
						if( m_logValue3 != 0 )
							messageExtendedInfo += " " + GetDTCCode( m_logValue3 );

						messageExtendedInfo += ", ";
					}
					messageExtendedInfo += string.Format( "Current load: {0} %", m_dataBytes[8] );
					break;
				case 0x27:
					message += "Engine mailfunction indicator lamp";
					// The same layout as the protect-lamp message. Only the header text differs.
					if( m_logValue != 0 )
					{
						messageExtendedInfo += "DTC-code:";
						messageExtendedInfo += " " + GetDTCCode( m_logValue );
						messageExtendedSpecialInfo += XmlFileReader.GetDTCText( GetDTCCode( m_logValue ) );
						if( m_logValue2 != 0 )
							messageExtendedInfo += " " + GetDTCCode( m_logValue2 );
						if( m_logValue3 != 0 )
							messageExtendedInfo += " " + GetDTCCode( m_logValue3 );

						messageExtendedInfo += ", ";
					}
					messageExtendedInfo += string.Format( "Current load: {0} %", m_dataBytes[8] );
					break;
				case 0x28:
					message += "DSR checksum";
					messageExtendedInfo += string.Format( "Voltage: {0} V", GetSensorValue( m_sensorValue ) );
					break;
				case 0x29:
					message += "DSR short circuit";
					messageExtendedInfo += string.Format( "Voltage: {0} V", GetSensorValue( m_sensorValue ) );
					// The raw-byte fields appear only when all info is on. The voltage above is
					// shown either way.
					if( ini.eventlogShowAllInfo )
					{
						// Bytes 11, 12 and 13 of the record are shown as raw numbers.
						messageExtendedInfo += string.Format( " - Change: {0} High: {1} Low: {2}", m_dataBytes[4], m_dataBytes[5], m_dataBytes[6] );
					}
					break;
				case 0x2A:
					message += "DSR excitation overcurrent";
					messageExtendedInfo += string.Format( "Voltage: {0} V", GetSensorValue( m_sensorValue ) );
					if( ini.eventlogShowAllInfo )
					{
						messageExtendedInfo += string.Format( " - Change: {0} High: {1} Low: {2}", m_dataBytes[4], m_dataBytes[5], m_dataBytes[6] );
					}
					break;
				case 0x2B:
					message += "DSR event";
					messageExtendedInfo += string.Format( "Voltage: {0} V", GetSensorValue( m_sensorValue ) );
					if( ini.eventlogShowAllInfo )
					{
						messageExtendedInfo += string.Format( " - Change: {0} High: {1} Low: {2}", m_dataBytes[4], m_dataBytes[5], m_dataBytes[6] );
					}

					break;
				case 0x2C:
					message += "DSR overcurrent and speed";
					messageExtendedInfo += string.Format( "Voltage: {0} V", GetSensorValue( m_sensorValue ) );
					break;
				case 0x2D:
					message += "DSR stop";
					break;
				case 0x2E:
					message += "Output voltage high";
					messageExtendedInfo += string.Format( "Voltage: {0} V", GetSensorValue( m_sensorValue ) );
					if( ini.eventlogShowAllInfo )
					{
						messageExtendedInfo += string.Format( ", Exciter current: {0} A, Freq.: {1} Hz, REGOUT: {2}", ( m_sensorValue2 / 100.0 ).ToString( "F2" ), m_lastValue, m_sensorValue3 );
					}
					break;
				case 0x2F:
					message += "Generator unit error";
					break;
				case 0x30:
					message += "Exciter protection activated";
					break;
				case 0x31:
					message += "Engine coolant fan failure";
					break;
				case 0x32:

					message += "Engine P-code information";
					// When the first word is zero this message has no detail line at all, so only
					// the header is returned.
					if( m_logValue != 0 )
					{
						// Only this message puts the first code into the header line as well.
						message += ": " + GetDTCCode( m_logValue );
						messageExtendedInfo += "DTC-code:";
						messageExtendedInfo += " " + GetDTCCode( m_logValue );
						messageExtendedSpecialInfo += XmlFileReader.GetDTCText( GetDTCCode( m_logValue ) );
						if( m_logValue2 != 0 )
							messageExtendedInfo += " " + GetDTCCode( m_logValue2 );
						if( m_logValue3 != 0 )
							messageExtendedInfo += " " + GetDTCCode( m_logValue3 );
						messageExtendedInfo += ", ";
						// Unlike the lamp messages, byte 15 appears here only when a code is
						// present, and it is labelled as a fault count, not a load.
						messageExtendedInfo += string.Format( "First fault count: {0}", m_dataBytes[8] );
					}
					break;
				case 0x33:
					message += "Timing belt expired";
					// Both words are shown unscaled. Run hours come from bytes 9 and 10 and the
					// day count from bytes 11 and 12.
					messageExtendedInfo += string.Format( "Run hours: {0}  Operation time: {1} days", m_logValue, m_logValue2 );
					break;
				default:
					// An unknown ID still gets a header, and text from the alarm list file can
					// still replace this built-in text below.
					message += "Unknown message ID";
					break;
			}

			// Text from the alarm list file takes precedence over the built-in text. The built-in
			// text is used only when the lookup returns an empty string.
			string messageFromXML = XmlAlarmListFileReader.GetMessageText( 100 + m_messageID );
			if( messageFromXML != string.Empty )
				retText += messageFromXML;
			else
				retText += message;

			// Detail lines appear only for key-acknowledged or PTI records, and only when there is
			// detail text. The DTC description is never shown without the detail line above it.
			if( messageExtendedInfo != string.Empty && ini.eventlogShowEventSpecialInfo && ( m_eventSource == SGPlusEventSource.KEY_ACK || m_eventSource == SGPlusEventSource.PTI ) )
			{
				// The special line holds only the first code's description. If GetDTCText returns
				// an empty string, the result stays at two lines.
				if( messageExtendedSpecialInfo != string.Empty )
					return new string[] { retText, messageExtendedInfo, messageExtendedSpecialInfo };
				else
					return new string[] { retText, messageExtendedInfo };
			}
			else
			{
				// AUTO_ACK and SET-style records, records with no detail text, and the case where
				// the special-info flag is off all fall here and show only the header.
				return new string[] { retText };
			}
		}

		/// <summary>
		/// The raw ID is returned, without the 100 that is added for display.
		/// </summary>
		protected override byte GetEventSubNumber()
		{
			return m_messageID;
		}

		/// <summary>
		/// The base class gets the lines from GetMessage. Each call rebuilds them and reads the
		/// current ini flags and XML lookups again.
		/// </summary>
		protected override string[] GetEventDataLines()
		{
			return GetMessage();
		}
	}
}
