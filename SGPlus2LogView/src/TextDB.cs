namespace SGPlus2LogView
{
	/// <summary>
	/// Names of the type codes of an "Engine running" record, from SGPlusTexts.xml; the code's
	/// number where the file has no name for it.
	/// </summary>
	internal static class TextDB
	{
		public static string GetGensetType( byte type )
		{
			return GetName( "GensetType", type );
		}

		public static string GetEngineType( byte type )
		{
			return GetName( "EngineType", type );
		}

		public static string GetGeneratorType( byte type )
		{
			return GetName( "GeneratorType", type );
		}

		private static string GetName( string kind, byte type )
		{
			string name = XmlFileReader.GetText( kind, type.ToString() );
			return name != string.Empty ? name : type.ToString();
		}
	}
}
