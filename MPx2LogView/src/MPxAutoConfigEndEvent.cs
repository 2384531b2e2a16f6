using System;

namespace MPx2LogView
{
    /// <summary>
    /// Marks the end of auto configuration; the record has no payload beyond what the base class
    /// reads.
    /// </summary>
    internal sealed class MPxAutoConfigEndEvent:
        MPxEvent
    {
        public MPxAutoConfigEndEvent(Byte[] data, Int32 numBytes) : 
            base(data, "Auto Config")
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        public string GetAutoConfigurationEndText()
        {
            // cultureInfo is not used by the returned text.
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-us");
            string text = "Auto configuration end";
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
                           GetAutoConfigurationEndText()
                       };
        }
    }
}
