using System.IO;
using System.Xml;

namespace SGPlus2LogView
{
	/// <summary>
	/// Reads the texts of the data file SGPlusTexts.xml, which ships beside this assembly: elements
	/// named by their kind, each with a code attribute and its text.
	/// </summary>
	internal static class XmlFileReader
	{
		private static XmlDocument m_document;

		/// <summary>
		/// The description of a DTC code such as P0217; string.Empty when the file has none.
		/// </summary>
		public static string GetDTCText( string code )
		{
			return GetText( "DTC", code );
		}

		public static string GetText( string kind, string code )
		{
			// The file is read once, at the first look-up.
			if( m_document == null )
			{
				XmlDocument document = new XmlDocument();
				document.Load( Path.Combine( Path.GetDirectoryName( typeof( XmlFileReader ).Assembly.Location ), "SGPlusTexts.xml" ) );
				m_document = document;
			}
			return GetText( m_document, kind, code );
		}

		/// <summary>
		/// The text of the first element of that kind whose code attribute is the code;
		/// string.Empty when there is none, or no document.
		/// </summary>
		public static string GetText( XmlDocument document, string kind, string code )
		{
			if( document != null )
			{
				foreach( XmlElement entry in document.DocumentElement.GetElementsByTagName( kind ) )
				{
					if( entry.GetAttribute( "code" ) == code )
						return entry.InnerText.Trim();
				}
			}
			return string.Empty;
		}
	}
}
