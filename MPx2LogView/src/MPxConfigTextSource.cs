/*
 * Names seven text sources, numbered implicitly from 0 in declaration order.
 */
namespace MPx2LogView
{
    internal enum MPxConfigTextSource
    {
        CONTAINER_ID,
        CONTROLLER_ID,
        POWER_MODULE_ID,
        UNIT_SERIAL,
        UNIT_ID,
        LOAD_TEXT,
        MESSAGE_LST_FILTER,
    }
}
