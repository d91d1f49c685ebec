/*
 * Approval states stored as bytes, numbered by declaration order from zero.
 */
namespace ALTEVEL.Common.Enums
{
    public enum ApprovalType : byte
    {
        NeedsApproval,
        CurrentlyApproved,
        CurrentlyDenied,
        WithoutApprovalStatus,
        NotRequired
    }
}
