using System;

namespace MPx2LogView
{
    /// <summary>
    /// Marks the start of a manual function test; no payload is decoded beyond the base class.
    /// </summary>
    internal sealed class MPxManualFunctionTestStartEvent:
        MPxEvent
    {
        public MPxManualFunctionTestStartEvent(Byte[] data, Int32 numBytes) : 
            base(data, "Manual function test")
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        public string GetManualFunctionTestStartText()
        {
            // cultureInfo is not used by the returned text.
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-us");
            string text = "Manual function test start";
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
                           GetManualFunctionTestStartText()
                       };
        }
    }
}
