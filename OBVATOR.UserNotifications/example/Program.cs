using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OBVATOR.Model;

namespace OBVATOR.UserNotifications
{
    /// <summary>
    /// Sends the error report to the addresses on the command line, as the program does after a
    /// failed sync, and shows the retry dialog while some address fails. Ends when the dialog is
    /// closed or aborted, or at once when every address is accepted.
    /// </summary>
    internal class Program : ICore
    {
        private readonly List<string> _mailAddresses;

        private Program(IEnumerable<string> mailAddresses)
        {
            _mailAddresses = mailAddresses.ToList();
        }

        public List<string> Get_ObvatorSettings_ListErrorReportMailAddresses()
        {
            return _mailAddresses;
        }

        [STAThread]
        private static void Main(string[] args)
        {
            // The first access creates the dialog on this thread, which runs the message loop below.
            SendNotificationAboutError.Instance.SetReferenceToObvatorSettings(new Program(args));
            SendNotificationAboutError.Instance.StartErrorReportMailSender();

            // Closing or Avbryt only hides the dialog: end the loop once no window is visible.
            var timer = new Timer { Interval = 1000 };
            timer.Tick += (sender, e) =>
            {
                if (!Application.OpenForms.Cast<Form>().Any(form => form.Visible))
                    Application.ExitThread();
            };
            timer.Start();
            Application.Run();
            SendNotificationAboutError.Instance.StopSendMailTimer();
        }
    }
}
