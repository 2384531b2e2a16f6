/*
 * Represents the start of an auto configuration: it reads no payload bytes and reports one fixed
 * text line, with sub-number 0, under the "Auto Config" title passed to MPxEvent.
 */
using System;

namespace MPx2LogView
{
    internal sealed class MPxAutoConfigStartEvent:
        MPxEvent
    {
        public MPxAutoConfigStartEvent(Byte[] data, Int32 numBytes) : 
            base(data, "Auto Config")
        {
        }

        public string GetAutoConfigurationStartText()
        {
            return "Auto configuration start";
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
