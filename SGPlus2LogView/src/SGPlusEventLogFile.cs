using System;
using System.Collections.Generic;
using System.IO;
using MPx2LogView;

namespace SGPlus2LogView
{
	/// <summary>
	/// Reads all events of an SG+ genset log: after the 256-byte generic header, records of one
	/// length byte N and N record bytes.
	/// </summary>
	internal class SGPlusEventLogFile
	{
		private readonly GenericLogFileHeader m_header;
		private readonly List<SGPlusEvent> m_events;

		public SGPlusEventLogFile( GenericLogFileHeader header )
		{
			m_header = header;
			m_events = new List<SGPlusEvent>();

			Read();
		}

		public IList<SGPlusEvent> Events
		{
			get { return m_events; }
		}

		private void Read()
		{
			using( FileStream fs = new FileStream( m_header.FileName, FileMode.Open, FileAccess.Read ) )
			{
				fs.Position = 0x100;

				using( BinaryReader br = new BinaryReader( fs ) )
				{
					while( fs.Position < fs.Length )
					{
						byte[] data = br.ReadBytes( br.ReadByte() );

						try
						{
							// Bytes 4 and 5 hold the event number; any other number is skipped.
							switch( data[4] << 8 | data[5] )
							{
								case 1: m_events.Add( new SGPlusAlarmEvent( data ) ); break;
								case 2: m_events.Add( new SGPlusMessageEvent( data ) ); break;
								case 3: m_events.Add( new SGPlusEngineEvent( data ) ); break;
								case 4: m_events.Add( new SGPlusSpeedEvent( data ) ); break;
								case 5: m_events.Add( new SGPlusConfigurationEvent( data ) ); break;
								case 6: m_events.Add( new SGPlusPTIEvent( data ) ); break;
								case 7: m_events.Add( new SGPlusExtraWarningsEvent( data ) ); break;
							}
						}
						catch( Exception )
						{
							// Ignore corrupt data
						}
					}
				}
			}
		}
	}
}
