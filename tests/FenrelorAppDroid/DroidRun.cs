using System;
using System.IO;
using System.Text;
using System.Threading;
using Android.App;
using Fenrelor.App.Droid;
using Xunit;

namespace Enterprise.Tests.Droid
{
    /// <summary>
    /// Every test of the Android head shares the process-wide state of Forms and the device, so they run one at a time.
    /// </summary>
    [CollectionDefinition("Droid")]
    public class DroidCollection
    {
    }

    /// <summary>
    /// A MainActivity driven on the main thread as Android drives it, against the web API stand-in,
    /// with what the app writes to the console kept for the test.
    /// </summary>
    public sealed class DroidRun : TextWriter
    {
        private readonly StringBuilder _console = new StringBuilder();
        private readonly TextWriter _originalOut = Console.Out;

        public DroidRun(WebApiServer server)
        {
            Application.Context.PackageManager.SetMetaData("AEServerUrl", server.Url);
            Console.SetOut(this);
        }

        public Instrumentation Instrumentation { get; } = new Instrumentation();

        public MainActivity Activity { get; } = new MainActivity();

        public override Encoding Encoding => Encoding.UTF8;

        public string Output
        {
            get
            {
                lock (_console)
                {
                    return _console.ToString();
                }
            }
        }

        /// <summary>
        /// Runs OnCreate and waits until its awaited start-up is done.
        /// </summary>
        public void Create()
        {
            OnMain(() => Instrumentation.CallActivityOnCreate(Activity, null));
            Assert.True(SpinWait.SpinUntil(() => Output.Contains("Droid Framework Setup Completed") || Output.Contains("Warning:"), TimeSpan.FromSeconds(30)), Output);
            Instrumentation.WaitForIdleSync();
        }

        public void OnMain(Action action)
        {
            Instrumentation.RunOnMainSync(action);
            Instrumentation.WaitForIdleSync();
        }

        public override void Write(char value)
        {
            lock (_console)
            {
                _console.Append(value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            Console.SetOut(_originalOut);
            base.Dispose(disposing);
        }
    }
}
