/*
 * Represents the end of a manual function test: it reads no payload bytes and reports one fixed
 * text line, with sub-number 0, under the "Manual function test" title given to MPxEvent.
 */
using System;

namespace MPx2LogView
{
    internal sealed class MPxManualFunctionTestEndEvent:
        MPxEvent
    {
        public MPxManualFunctionTestEndEvent(Byte[] data, Int32 numBytes) : 
            base(data, "Manual function test")
        {
        }

        public string GetManualFunctionTestEndText()
        {
            return "Manual function test end";
        }

        protected override UInt16 GetEventSubNumber()
        {
            return 0;
        }

        protected override string[] GetEventDataLines()
        {
            return new string[]
                       {
                           GetManualFunctionTestEndText()
                       };
        }
    }
}
