using System.Threading.Tasks;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Starts and stops the platform's breadcrumb service.
    /// </summary>
    public interface IBreadCrumbProcessor
    {
        Task StartBreadCrumbService();

        Task StopBreadCrumbService();
    }
}
