namespace MPx2LogView
{
    /// <summary>
    /// Numbering is explicit, so values written to logs or compared as numbers stay fixed even if
    /// names change.
    /// </summary>
    internal enum MPxCTEventType
    {
        eEventCTState_NOT_KNOWN = 0,
        eEventCTState_INITIATED = 1,
        eEventCTState_APPROACHING = 2,
        eEventCTState_PERIOD_STARTED = 3,
        eEventCTState_PERIOD_RESTARTED = 4,
        eEventCTState_PERIOD_PASSED = 5,
        eEventCTState_FINAL_SETPOINT = 6,
        eEventCTState_DONE = 7,
        eEventCTState_ABORTED = 8,
    }
}
