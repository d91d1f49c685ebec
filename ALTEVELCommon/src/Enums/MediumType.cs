/*
 * Medium kinds stored as bytes: All is zero, and the others follow in order.
 */
namespace ALTEVEL.Common.Enums
{
    public enum MediumType : byte
    {
        All,
        Url,
        Document,
        Image,
        InlineDocument,
        InlineImage
    }
}
