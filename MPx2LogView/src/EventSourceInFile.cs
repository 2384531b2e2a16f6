/*
 * Declares the int-backed codes that name where a logged event came from, numbered from zero in
 * declaration order.
 */
namespace MPx2LogView
{
    internal enum EventSourceInFile : int
    {
        /// <summary>
        /// NOT_DEF is 0 and each later name counts up by one, so KEYBOARD is 1, COM is 33 and LAST
        /// is 34.
        /// </summary>
        NOT_DEF = 0,
        KEYBOARD,
        RMM,
        RETRIEVER,
        FIRST_TIME,
        POWER_UP,
        AUTO,
        DEFROST_TIMER,
        DEFROST_DEMAND,
        DEFROST_DELTA_SUPPLY,
        DEFROST_SENSOR_TEST,
        PTI,
        OPTI_SET,
        UAC,
        SPECIAL_INFO,
        MANF_INFO,
        PRODUCTION,
        AUTO_HPCO,
        SURVEILLANCE_HANDLER,
        DEFROST,
        DTL,
        VALUE_UPDATE,
        PROBE_TEST,
        ECO_SURVEILLANCE,
        KEYBOARD_AUTO,
        AUTO_TIMEOUT,
        AUTO_UNIT_TEST,
        BATCH_JOB,
        BATCH_JOB_CT,
        BATCH_JOB_MTS,
        SD_CARD,
        RMMP,
        REMOTE_COMMAND_FILE,
        COM,
        LAST
    }
}
