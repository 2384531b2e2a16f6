/*
 * Holds one sensor's reading, which counts as invalid until SensorValue is first set, whatever
 * value is assigned.
 */
namespace Ctr4Lv
{
	internal class Measurement
	{
		private readonly string m_sensorName = "";
		/// <summary>
		/// Zero with one decimal place, that is 0.0.
		/// </summary>
		private decimal m_sensorValue = new decimal (0, 0, 0, false, 1);
		private bool m_validSensorValue=false;
		public Measurement(string sensorname)
		{
			this.m_sensorName = sensorname;
		}
		public decimal SensorValue
		{
			get { return this.m_sensorValue; }
			set
			{
				this.m_sensorValue = value;
				this.m_validSensorValue = true;
			}
		}
		public string SensorName
		{
			get { return this.m_sensorName; }
		}
		public bool ValidSensorValue
		{
			get { return this.m_validSensorValue; }
		}
	}
}
