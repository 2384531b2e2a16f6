/*
 * Single-bit values combine by OR. For example, 4 | 16 = 20.
 */
namespace MPx2LogView
{
    internal enum MPxPtiSensorError
    {
        SensorError = 1,
        PhaseSensor = 2,
        HighPressureSwitch = 4,
        DigitalValve = 8,
        HumiditySensor = 16,
    }
}
