namespace ALTEVEL.App.Common.Enumerations
{
    /// <summary>
    /// The permissions a user can be granted at a site; sent to the server by name.
    /// </summary>
    public enum PermissionKeyType
    {
        WorkOrderView,
        WorkOrderEdit,
        PartView
    }
}
