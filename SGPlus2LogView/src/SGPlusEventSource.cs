namespace SGPlus2LogView
{
	/// <summary>
	/// Who set an SG+ event, as byte 6 of each record holds it.
	/// </summary>
	internal enum SGPlusEventSource
	{
		AUTO = 0,
		KEY = 1,
		AUTO_ACK = 2,
		KEY_ACK = 3,
		PTI = 4,
	}
}
