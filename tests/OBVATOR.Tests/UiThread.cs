using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using OBVATOR.UserNotifications;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace OBVATOR.Tests
{
    /// <summary>
    /// The one thread that makes the windows and handles their messages for the whole run, as a
    /// program's UI thread does. Mono's WinForms posts every WinForms synchronization context through
    /// one control, made on the first thread that makes a control, and it is not made for windows on
    /// several threads; so the window tests run their bodies here, and this thread makes its control
    /// and the error-report dialog (as the GUI's start does) before any test runs.
    /// </summary>
    public static class UiThread
    {
        static readonly Control _control = _start();

        static Control _start()
        {
            Control control = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                var errorReport = SendNotificationAboutError.Instance;
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return control;
        }

        /// <summary>
        /// Runs the body on the UI thread and waits for it; what it throws is thrown here.
        /// </summary>
        public static void Run(Action body)
        {
            ExceptionDispatchInfo failure = null;
            _control.Invoke(new Action(() =>
            {
                try { body(); }
                catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
            }));
            failure?.Throw();
        }
    }

    /// <summary>
    /// xunit's own framework, which starts the UI thread before the first test runs.
    /// </summary>
    public class UiThreadTestFramework : XunitTestFramework
    {
        public UiThreadTestFramework(IMessageSink messageSink) : base(messageSink)
        {
        }

        protected override ITestFrameworkExecutor CreateExecutor(AssemblyName assemblyName)
        {
            UiThread.Run(() => { });
            return base.CreateExecutor(assemblyName);
        }
    }
}
