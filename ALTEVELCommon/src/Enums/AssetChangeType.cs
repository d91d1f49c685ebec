/*
 * Asset change kinds stored as bytes, numbered by declaration order from zero.
 */
namespace ALTEVEL.Common.Enums
{
    public enum AssetChangeType : byte
    {
        Created,
        Updated,
        Review,
        Signed,
        Forced,
        CrewCreated,
        CrewDeleted
    }
}
