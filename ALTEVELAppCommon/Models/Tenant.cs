namespace ALTEVEL.App.Common.Models
{
    /// <summary>
    /// The tenant that the signed-in user works for.
    /// </summary>
    public class Tenant
    {
    }
}
