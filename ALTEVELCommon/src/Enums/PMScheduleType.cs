/*
 * Schedule recurrence units stored as bytes, from Daily at zero upward.
 */
namespace ALTEVEL.Common.Enums
{
    public enum PMScheduleType : byte
    {
        Daily,
        Weekly,
        Monthly,
        Yearly
    }
}
