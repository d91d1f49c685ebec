using System.Threading.Tasks;
using Fenrelor.App.Interfaces;

namespace Fenrelor.App.Services
{
    public class BreadcrumbService : IBreadcrumbService
    {
        private TaskCompletionSource<bool> _serviceCompleted = new TaskCompletionSource<bool>();

        public bool IsListening { get; private set; }

        public Task ServiceCompletedTask => _serviceCompleted.Task;

        /// <summary>
        /// Called by the platform's service when it starts; a new run gets a new completion task.
        /// </summary>
        public void StartListening()
        {
            _serviceCompleted = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            IsListening = true;
        }

        /// <summary>
        /// Called by the platform's service when it stops.
        /// </summary>
        public void StopListening()
        {
            IsListening = false;
            _serviceCompleted.TrySetResult(true);
        }
    }
}
