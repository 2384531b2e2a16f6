namespace SGPlus2LogView
{
	/// <summary>
	/// The unit's types, as the last "Engine running" record left them.
	/// </summary>
	internal static class ValueDB
	{
		public static byte GensetType;
		public static byte EngineType;
		public static byte GeneratorType;
	}
}
