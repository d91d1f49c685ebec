using System.Threading.Tasks;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// The state of the platform's breadcrumb service, which reports its start and stop here.
    /// </summary>
    public interface IBreadcrumbService
    {
        /// <summary>
        /// True from StartListening until StopListening.
        /// </summary>
        bool IsListening { get; }

        /// <summary>
        /// Completes when the running service stops.
        /// </summary>
        Task ServiceCompletedTask { get; }

        void StartListening();

        void StopListening();
    }
}
