/*
 * A public enum with one member, Default, whose value is 0.
 */
namespace MPx2LogView
{
    public enum ProductIdType
    {
        Default,
    }
}
