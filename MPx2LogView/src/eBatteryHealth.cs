/*
 * Battery health codes with explicit values 0 to 8. Good is 0, so an unset value reads as good.
 */
namespace MPx2LogView
{
    internal enum eBatteryHealth
    {
        eBatteryHealthGood = 0,
        eBatteryHealthDead = 1,
        eBatteryHealthUnknown = 2,
        eBatteryHealthFailure = 3,
        eBatteryHealthTesting = 4,
        eBatteryHealthOverheat = 5,
        eBatteryHealthCold = 6,
        eBatteryBelowLimit = 7,
        eBatteryHealthNotValid = 8,
    }
}
