/*
 * Orders events by EventDateTime, earliest first, so event lists can be sorted chronologically.
 */
using System.Collections.Generic;

namespace MPx2LogView
{
    class MPxEventComparer : IComparer<MPxEvent>
    {

        public int Compare(MPxEvent x, MPxEvent y)
        {
            return x.EventDateTime.CompareTo(y.EventDateTime);
        }

    }
}
