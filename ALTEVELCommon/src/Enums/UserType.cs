/*
 * User kinds stored as bytes, each with a Description attribute for display text. Contractor's
 * description reads "Worker", so its display text differs from its member name.
 */
using System.ComponentModel;

namespace ALTEVEL.Common.Enums
{
    public enum UserType : byte
    {
        [Description("Daemon")]
        Daemon,
        [Description("User")]
        User,
        [Description("Requester")]
        Requester,
        [Description("Worker")]
        Contractor,
        [Description("Operator")]
        Operator,
        [Description("Buyer")]
        Buyer,
        [Description("Administrator")]
        Administrator
    }
}
