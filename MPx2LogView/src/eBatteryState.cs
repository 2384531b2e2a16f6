/*
 * Battery states numbered implicitly from 0 to 6, so eBatteryError is the default.
 */
namespace MPx2LogView
{
    internal enum eBatteryState
    {
        eBatteryError,
        eBatteryCharging,
        eBatteryDone,
        eBatteryNotMounted,
        eBatteryStateNotKnown,
        eBatteryDischarging,
        eBatteryStateNotValid,
    }
}
