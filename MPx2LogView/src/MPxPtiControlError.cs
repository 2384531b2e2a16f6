/*
 * Only 1 is named, so 0, the default, matches no member.
 */
namespace MPx2LogView
{
    internal enum MPxPtiControlError
    {
        DefrostTooLong = 1,
    }
}
