using System.IO;
using System.Xml;

namespace SGPlus2LogView
{
	/// <summary>
	/// The configured alarm list, AlarmList.xml beside LogView.ini, keyed by the displayed number:
	/// &lt;Alarm code="101"&gt;text&lt;/Alarm&gt; for A101, &lt;Message code="101"&gt;text&lt;/Message&gt;
	/// for M101.
	/// </summary>
	internal static class XmlAlarmListFileReader
	{
		private static XmlDocument m_document;

		/// <summary>
		/// Reads the list again; without the file there is no list.
		/// </summary>
		public static void Read( string fileName )
		{
			m_document = null;
			if( File.Exists( fileName ) )
			{
				XmlDocument document = new XmlDocument();
				document.Load( fileName );
				m_document = document;
			}
		}

		public static string GetAlarmText( int number )
		{
			return XmlFileReader.GetText( m_document, "Alarm", number.ToString() );
		}

		public static string GetMessageText( int number )
		{
			return XmlFileReader.GetText( m_document, "Message", number.ToString() );
		}
	}
}
