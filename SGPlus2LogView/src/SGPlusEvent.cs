using System;
using MPx2LogView;

namespace SGPlus2LogView
{
	/// <summary>
	/// Base for one decoded SG+ log record. The header fields come from the first 7 bytes of the
	/// record, and subclasses supply the event-specific text from byte 7 on.
	/// </summary>
	internal abstract class SGPlusEvent
	{
		protected string m_typeText;

		// Header data
		protected readonly DateTime m_eventDateTime;
		protected readonly SGPlusEventSource m_eventSource;
		protected readonly ushort m_eventNo;

		protected abstract byte GetEventSubNumber();
		protected abstract string[] GetEventDataLines();

		/// <summary>
		/// The data array starts at the record's timestamp; the length byte has been read already.
		/// A record shorter than its 7 header bytes throws.
		/// </summary>
		protected SGPlusEvent( byte[] data, string typeText )
		{
			m_typeText = typeText;
			// The seconds since 2000 are little-endian, and the event number big-endian, as in the
			// MPx records.
			uint secondsSince2000 = (uint)( data[0] | data[1] << 8 | data[2] << 16 | data[3] << 24 );
			m_eventNo = (ushort)( data[4] << 8 | data[5] );
			m_eventSource = (SGPlusEventSource)data[6];
			try
			{
				m_eventDateTime = Utils.ToDateTime( secondsSince2000 );
			}
			catch( Exception )
			{
				// A count the date rule cannot convert prints as the start of 2000.
				m_eventDateTime = new DateTime( 2000, 1, 1, 0, 0, 0 );
			}
		}

		/// <summary>
		/// Produces an "Ed" line: date, time, event number, source, then each data line in double
		/// quotes.
		/// </summary>
		public string ToEventData()
		{
			return MPxEvent.ToEventData( m_eventDateTime, m_eventNo, m_eventSource.ToString(), GetEventDataLines() );
		}
	}
}
