/*
 * Names the kinds of log record, numbered from 0 through 39. Every member has an explicit value,
 * so each name stays tied to its number whatever the member order. The numbers run without gaps.
 * An integer outside 0 to 39 still casts to MPxLogType but matches no name.
 */
namespace MPx2LogView
{
    internal enum MPxLogType
    {
        /// <summary>
        /// Zero is the default value of the type, so an unset MPxLogType reads as not known.
        /// </summary>
        LOG_ID_NOT_KNOWN = 0,
        LOG_ID_TEMPERATURE_EVENT = 1,
        LOG_ID_ALARM_EVENT = 2,
        LOG_ID_WARNING_EVENT = 3,
        LOG_ID_POWER_EVENT = 4,
        LOG_ID_RETRIEVED_EVENT = 5,
        LOG_ID_DEFROST_START_EVENT = 6,
        LOG_ID_DEFROST_END_EVENT = 7,
        LOG_ID_PASS_THROUGH_TEXT_EVENT = 8,
        LOG_ID_CONFIG_ITEM_TEXT_EVENT = 9,
        LOG_ID_CONFIG_ITEM_EVENT = 10,
        LOG_ID_PTI_START_EVENT = 11,
        LOG_ID_PTI_END_EVENT = 12,
        LOG_ID_WATCH_CHANGED_EVENT = 13,
        LOG_ID_BATTERY_STATE_EVENT = 14,
        LOG_ID_TRIP_START_EVENT = 15,
        LOG_ID_CORRECTION_FACTOR_EVENT = 16,
        LOG_ID_PROBE_STATUS_EVENT = 17,
        LOG_ID_EVENT_LOG_STATUS_EVENT = 18,
        LOG_ID_CURRENT_EVENT = 19,
        LOG_ID_TIME_STAMP_EVENT = 20,
        LOG_ID_HEADER_INFO_EVENT = 21,
        LOG_ID_NEW_SOFTWARE_EVENT = 22,
        LOG_ID_MANUAL_FUNCTION_TEST_START_EVENT = 23,
        LOG_ID_MANUAL_FUNCTION_TEST_END_EVENT = 24,
        LOG_ID_AUTO_CONFIGURATION_START_EVENT = 25,
        LOG_ID_AUTO_CONFIGURATION_END_EVENT = 26,
        LOG_ID_SMART_PTI = 27,
        LOG_ID_PTI_ABORTED_EVENT = 28,
        LOG_ID_TEMPERATURE_EVENT_SMART = 29,
        LOG_ID_RMM_STATE_EVENT = 30,
        LOG_ID_BATTERY_LOGGING_INFO = 31,
        LOG_ID_OPTION_CHANGE_EVENT = 32,
        LOG_ID_AFAM_STATE_EVENT = 33,
        LOG_ID_SETTINGS_GENERAL_EVENT = 34,
        LOG_ID_CT_EVENT = 35,
        LOG_ID_MTS_EVENT = 36,
        LOG_ID_EVENT_LOG_SW_UPDATED = 37,
        LOG_ID_DEBUG_PASS_THROUGH_TEXT_EVENT = 38,
        /// <summary>
        /// This is the highest value. A new kind numbered 40 keeps the sequence without gaps.
        /// </summary>
        LOG_ID_MISCH_PARMS = 39,
    }
}
