/*
 * Explicit byte values: each member's value equals the number it names.
 */
namespace ALTEVEL.Common.Enums
{
    public enum WONotificationFrequency : byte
    {
        One = 1,
        Five = 5,
        Ten = 10
    }
}
