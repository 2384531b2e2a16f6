/*
 * Maps a PTI record's sub-code in byte 7 to a started, failed or ok message and hands it as a
 * single line, with the sub-code, to the SGPlusEvent base; other codes appear in hex.
 */
namespace SGPlus2LogView
{
	internal sealed class SGPlusPTIEvent : SGPlusEvent
	{
		private readonly byte m_logNo;

		public SGPlusPTIEvent( byte[] data )
			: base( data, "PTI" )
		{
			m_logNo = data[7];
		}

		public string GetLogText()
		{
			string retText;

			switch( m_logNo )
			{
				case 0x00:
					retText = "Started";
					break;
				case 0x01:
					retText = "Failed";
					break;
				case 0x02:
					retText = "Ok";
					break;
				default:
					retText = string.Format( "Unknown log no: 0x{0:X2}", m_logNo );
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
