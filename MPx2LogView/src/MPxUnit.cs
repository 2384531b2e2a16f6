/*
 * Names measurement units, numbered implicitly from 0. UNIT_NULL is therefore the default, and
 * member order fixes each number.
 */
namespace MPx2LogView
{
    internal enum MPxUnit
    {
        UNIT_NULL,
        UNIT_BLANK,
        UNIT_NO_UNIT,
        UNIT_C,
        UNIT_C_REL,
        UNIT_PCT,
        UNIT_BAR,
        UNIT_AMP,
        UNIT_HZ,
        UNIT_VOLT,
        UNIT_CMH,
        UNIT_HOURS,
        UNIT_DAYS,
    }
}
