using System;
using System.Globalization;
using System.Text;
using System.Collections;

namespace Ctr4Lv
{
	/// <summary>
	/// A CTRSet is a series of MeasurementSets
	/// </summary>
	internal class CTRSet  
	{
		private const string TAB = "     ";
		private DateTime m_startTime = DateTime.MinValue;
		private DateTime m_endTime = DateTime.MinValue;
		/// <summary>
		/// Holds MeasurementSet objects in the order they were added. The run counting in
		/// GetCTRSection depends on that order.
		/// </summary>
		private ArrayList m_measurementSets = null;
		private TimeSpan m_timeInterval = new TimeSpan(0);
		private string [] m_sensornames = new string [0];
		private int m_measurementCount = 0;
		
		public CTRSet(DateTime starttime, int measurementcount, string [] sensornames)
		{
			m_startTime = starttime;
			m_endTime = m_startTime;
			m_measurementSets = new ArrayList ();
			m_measurementCount = measurementcount;
			m_sensornames = sensornames;
		}
		/// <summary>
		/// Returns the start time of this CTRSet
		/// </summary>
		public DateTime StartTime
		{
			get { return this.m_startTime; }
		}
		/// <summary>
		/// Returns the end time of this CTRSet
		/// </summary>
		public DateTime EndTime
		{
			get { return this.m_endTime; }
		}
		/// <summary>
		/// Returns the time interval 
		/// </summary>
		public TimeSpan TimeInterval
		{
			get { return this.m_timeInterval; }
		}
		public int MeasurementCount
		{
			get { return this.m_measurementCount; }
		}
		public MeasurementSet [] MeasurementSets
		{
			// Builds a new array on each call.
			get { return m_measurementSets.ToArray(typeof (MeasurementSet)) as MeasurementSet []; }
		}
		public void AddMeasurementSet (MeasurementSet measurementSet)
		{
			// The interval is taken once, from the first addition whose time differs from the
			// previous end time (the start time at first). Later gaps are not checked. Example:
			// start 08:00 and first set 08:10 give 10 minutes.
			if(this.m_timeInterval.Ticks == 0)
				this.m_timeInterval = measurementSet.MeasurementTime - m_endTime;
			m_endTime = measurementSet.MeasurementTime;
			m_measurementSets.Add (measurementSet);
		}
		public bool CompareSensorNames (string [] sensornames)
		{
			bool retVal = true;
			if(sensornames.Length == m_sensornames.Length)
			{
				for (int i = 0; i < sensornames.Length; i++)
				{
					// Names must match in the same order. CompareTo compares using the current
					// culture.
					if(sensornames[i].CompareTo(m_sensornames[i]) != 0)
					{
						retVal = false;
						break;
					}
				}
			}
			else retVal = false;
			return retVal;
		}
		/// <summary>
		/// Builds the CTR report, which has this format:
		/// first a header consisting of
		///			*temperatureUnit            maximum consecutive time below (hours)
		///	followed by n columns with the sensor names, 'n' is defined by the m_measurementCount.
		/// followed by m rows, with the sensorreadings, 'm' is defined by the 'step' parameter.
		/// </summary>
		/// <param name="tempintervals">
		/// the temeperature steps, one at a time a row is build
		/// </param>
		/// <param name="interval">
		/// the interval at which measurements are taken.
		/// </param>
		/// <param name="temperatureUnit">
		/// The unit used when displaying temperature values.
		///</param>
		/// <param name="start">
		/// The start date of the CTR determinations. Only measurements that are taken after or on the start Date/Time are taken in to account
		/// when calculating the CTR values. 
		///</param>
		/// <param name="end">
		/// The stop date of the CTR determinations. Only measurements that are taken before or on the stop Date/Time are taken in to account
		/// when calculating the CTR values. 
		/// </param>
		/// <returns>
		/// a string builder in which the CTR section is returned in.
		/// </returns>
		public string GetCTRSection(decimal [] tempintervals, decimal interval, string temperatureUnit, DateTime start, DateTime end)
		{
			// Both arrays are indexed [sensor, step]. incTimes holds the run still in progress and
			// maxTimes the longest finished run.
			TimeSpan [,] maxTimes = new TimeSpan[MeasurementCount, tempintervals.Length];
			TimeSpan [,] incTimes = new TimeSpan[MeasurementCount, tempintervals.Length];
			StringBuilder sb = new StringBuilder ();
			ArrayList measurementSets = GetMeasurementsWithinTimeInterval(start, end);
			
			if(this.MeasurementCount > 0 && measurementSets.Count > 0)
			{
				MeasurementSet measurement = measurementSets[0] as MeasurementSet;
				// write a header
				sb.AppendLine();
				sb.AppendLine(string.Format("Start Date: {0}{1}Stop Date: {2}", measurement.MeasurementTime.ToString("yyyy/MM/dd"), TAB, ((MeasurementSet)measurementSets[measurementSets.Count - 1]).MeasurementTime.ToString("yyyy/MM/dd")));
				sb.AppendLine();
				sb.AppendLine(string.Format("Temperature in {0}    Maximum consecutive time below (Hours)", temperatureUnit));
				sb.Append("".PadLeft(20));
				foreach (Measurement m in measurement.Measurements)
				{
					sb.Append(m.SensorName.PadLeft(10));
				}
				sb.AppendLine();
				
				// outer loop: for a specific temperature
				for(int i = tempintervals.Length-1; i >= 0; i--)
				{
					string tmpTemp = tempintervals[i].ToString("0.0", CultureInfo.InvariantCulture).PadRight(20);
					sb.Append(tmpTemp);
					// Middle loop the different sensor measurements
					for(int j = 0; j < this.MeasurementCount; j++)
					{
						// Inner loop: Iterate all measurement sets and find frost periods
						foreach (MeasurementSet ms in measurementSets)
						{
							// Sensor j is taken by position, so every set must list sensors in the
							// order of the first set, whose names form the header. A reading equal
							// to the step ends the run.
							if(ms.Measurements[j].SensorValue < tempintervals[i])
							{
								// accumulate hours below this treshold
								incTimes[j, i]+=this.TimeInterval;
							}
							// in case we've exceeded the temp treshold 
							else
							{
								if(incTimes[j, i] > maxTimes[j, i])
								{
									maxTimes[j,i] = incTimes[j,i];
								}
								incTimes[j, i] = new TimeSpan(0);
							}
						}
						// if we're outside - and inctime > maxTimes
						if(incTimes[j, i] > maxTimes[j, i])
						{
							maxTimes[j, i] = incTimes[j, i];
							incTimes[j, i] = new TimeSpan(0);
						}
					}
					// Now, display the rows
					for(int j = 0; j < this.MeasurementCount; j++)
					{
						// Hours are shown with one decimal in the invariant culture, so the
						// separator does not depend on the machine.
						sb.Append(maxTimes[j, i].TotalHours.ToString("0.0", CultureInfo.InvariantCulture).PadLeft(10));
					}
						sb.AppendLine();
				}
				sb.AppendLine ();
				sb.AppendLine ();
			}
			return sb.ToString ();
		}
		public override string ToString()
		{
			return string.Format ("Start date: {0}, End date: {1}, Measurement Set Count {2}, Measurements pr. set {3}", this.StartTime.ToString("yyyy/MM/dd HH:mm"), this.EndTime.ToString("yyyy/MM/dd HH:mm"), m_measurementSets.Count, this.MeasurementCount);
		}
		private ArrayList GetMeasurementsWithinTimeInterval(DateTime start, DateTime end)
		{
			ArrayList retVal = new ArrayList ();
			
			foreach (MeasurementSet ms in this.m_measurementSets)
			{
				// Both ends of the range are inclusive.
				if(ms.MeasurementTime <= end && ms.MeasurementTime >= start)
					retVal.Add (ms);
			}
			return retVal;
		}

	}
}
