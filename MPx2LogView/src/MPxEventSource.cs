/*
 * Names event sources by short codes, numbered implicitly from 0 in declaration order, so KBD is 0
 * and COM is 28.
 */
namespace MPx2LogView
{
    internal enum MPxEventSource
    {
        /// <summary>
        /// Inserting or reordering members renumbers every member after that point.
        /// </summary>
        KBD,
        RMM,
        DRU,
        FTI,
        PWR,
        AUTO,
        TIM,
        DEM,
        SUP,
        PRB,
        PTI,
        OPTI,
        UAC,
        INFO,
        MANF,
        PROD,
        SURV,
        DEF,
        DTL,
        TIMO,
        ECO,
        AUT,
        JOB,
        CT,
        MTS,
        SDC,
        RMMP,
        RCF,
        COM,
    }
}
