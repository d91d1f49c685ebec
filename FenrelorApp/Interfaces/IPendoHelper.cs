using ALTEVEL.App.Common.Models;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Sets up the in-app guidance for the user and tenant.
    /// </summary>
    public interface IPendoHelper
    {
        void Init(User user = null, Tenant tenant = null);
    }
}
