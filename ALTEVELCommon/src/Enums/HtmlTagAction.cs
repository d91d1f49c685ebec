/*
 * Int-valued choices for handling HTML tags, with None as zero.
 */
namespace ALTEVEL.Common.Enums
{
    public enum HtmlTagAction
    {
        None,
        Remove,
        Decode,
    }
}
