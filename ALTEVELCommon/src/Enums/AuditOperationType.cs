/*
 * Audited operation kinds, stored as bytes numbered from zero in declaration order.
 */
namespace ALTEVEL.Common.Enums
{
    public enum AuditOperationType : byte
    {
        Login,
        Logout,
        Create,
        Delete,
        Edit,
        Forced,
        Move
    }
}
