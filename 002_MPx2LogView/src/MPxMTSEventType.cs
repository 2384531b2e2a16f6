namespace MPx2LogView
{
    /// <summary>
    /// Explicit numbering keeps state values stable; states run from initiation through ending or
    /// abort.
    /// </summary>
    internal enum MPxMTSEventType
    {
        eEventMTSState_NOT_KNOWN = 0,
        eEventMTSState_INITIATED = 1,
        eEventMTSState_ACTIVATION_ENTRY = 2,
        eEventMTSState_ACTIVATION = 3,
        eEventMTSState_TIMEOUT_ACTIVATION = 4,
        eEventMTSState_DEACTIVATED = 5,
        eEventMTSState_SETTING_ACTIVATED = 6,
        eEventMTSState_SETTING_INRANGE = 7,
        eEventMTSState_ENDED = 8,
        eEventMTSState_ABORTED = 9,
    }
}
