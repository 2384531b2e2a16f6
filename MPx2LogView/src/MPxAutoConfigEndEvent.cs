/*
 * Represents the end of an auto configuration: it reads no payload bytes and reports one fixed
 * text line, with sub-number 0, under the "Auto Config" title passed to MPxEvent.
 */
using System;

namespace MPx2LogView
{
    internal sealed class MPxAutoConfigEndEvent:
        MPxEvent
    {
        public MPxAutoConfigEndEvent(Byte[] data, Int32 numBytes) : 
            base(data, "Auto Config")
        {
        }

        public string GetAutoConfigurationEndText()
        {
            return "Auto configuration end";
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
