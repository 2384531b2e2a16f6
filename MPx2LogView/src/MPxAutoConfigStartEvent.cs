using System;

namespace MPx2LogView
{
    /// <summary>
    /// Marks the start of auto configuration; the record has no payload beyond what the base class
    /// reads.
    /// </summary>
    internal sealed class MPxAutoConfigStartEvent:
        MPxEvent
    {
        public MPxAutoConfigStartEvent(Byte[] data, Int32 numBytes) : 
            base(data, "Auto Config")
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        public string GetAutoConfigurationStartText()
        {
            // cultureInfo is not used by the returned text.
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-us");
            string text = "Auto configuration start";
            return text;
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new string[]
                       {
                           GetAutoConfigurationStartText()
                       };
        }
    }
}
