/*
 * Maps an extra-warning record's sub-code in byte 7 to a single text line and hands it, with the
 * sub-code, to the SGPlusEvent base; unrecognised codes are shown in hex.
 */
namespace SGPlus2LogView
{
	internal sealed class SGPlusExtraWarningsEvent : SGPlusEvent
	{
		private readonly byte m_logNo;

		public SGPlusExtraWarningsEvent( byte[] data )
			: base( data, "Extra" )
		{
			m_logNo = data[7];
		}

		public string GetLogText()
		{
			string retText;

			switch( m_logNo )
			{
				case 0x00:
					retText = "Failed to crank";
					break;
				case 0x01:
					retText = "Failed to start";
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
