using System;

namespace MPx2LogView
{
    /// <summary>
    /// Log event indicating user updated MPX software.
    /// It does not contain any version id, but allow the computer
    /// log program to indicate the date+time at which new software was installed
    /// </summary>
    sealed class MPxSoftwareUpdatedEvent : MPxEvent
    {
        public MPxSoftwareUpdatedEvent(byte[] data, int numBytes) :
            base(data, "Software Updated")
        {
            // no extra data
        }

        public string GetLogText()
        {
            return "Software Updated";
        }


        /// <summary>
        /// Sub-number 0 for every instance, because this event type has no variants.
        /// </summary>
        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new[] { GetLogText() };
        }
    }
}
