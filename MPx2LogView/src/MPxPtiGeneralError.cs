/*
 * Each member is a single bit, so values combine by OR: 2 | 8 = 10 means Cap1Test and Cap3Test.
 */
namespace MPx2LogView
{
    internal enum MPxPtiGeneralError
    {
        GeneralError = 1,
        Cap1Test = 2,
        Cap2Test = 4,
        Cap3Test = 8,
        Cap4Test = 16,
        EvaTest = 32,
        HeatTest = 64,
        Current = 128,
    }
}
