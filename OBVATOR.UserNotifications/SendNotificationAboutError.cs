using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using IndependentUtilsCS;
using OBVATOR.Model;

namespace OBVATOR.UserNotifications
{
    /// <summary>
    /// Process-wide singleton that owns the error dialog and the retry timer. SendMail runs on
    /// thread-pool threads while the button handlers run on the UI thread.
    /// </summary>
    public sealed class SendNotificationAboutError : IDisposable
    {
        private static readonly Object _syncRoot = new Object();
        private static volatile SendNotificationAboutError _instance;
        private readonly DlgSendNotificationAboutError _dlgSendNotificationAboutError;
        private const int _mailSendIntervalInMilliseconds = (30 * 1000); // In case we lose `access to mail server' we need to have some waiting time between each new attempt.
        private volatile bool _interruptMailSending;
        private volatile int _noOfTimesMailHasTriedToSend;
        private readonly ConcurrentBag<MailRecipientAddressAndSendStatus> _errorMailReceivers = new ConcurrentBag<MailRecipientAddressAndSendStatus>();
        private ICore _core;
        private System.Threading.Timer _timerCheckNextSendInterval;
        private bool _disposedValue = false;

        /// <summary>
        /// Create an instance of this class as old gently using DI might encounter problems
        /// with all old singletons. Remove/get rid of all singletons and use DI instead.
        /// For the time being this approach is good enough.
        /// </summary>
        public static SendNotificationAboutError Instance
        {
            // Double-checked locking. The field is volatile, so a second reader never sees a
            // half-built instance.
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new SendNotificationAboutError();
                    }
                }
                return _instance;
            }
        }

        private SendNotificationAboutError()
        {
            _dlgSendNotificationAboutError = new DlgSendNotificationAboutError(this);
            // Reading Handle creates the window on this thread. Without a handle, InvokeRequired
            // returns false and the timer thread would touch the controls directly. The first
            // access to Instance must therefore come from a UI thread that has a message loop.
            IntPtr h = _dlgSendNotificationAboutError.Handle; // Just to have it created... weird hack that does not feel too natural...
            // Mono creates a child's handle only when the dialog is shown, and a child without one
            // answers InvokeRequired = false on every thread: create the children's handles here too.
            foreach (System.Windows.Forms.Control control in _dlgSendNotificationAboutError.Controls)
                h = control.Handle;
        }

        /// <summary>
        /// Must be called before StartErrorReportMailSender, which reads the address list through
        /// _core.
        /// </summary>
        public void SetReferenceToObvatorSettings(ICore core)
        {
            _core = core;
        }

        public void SendMailErrorReportToDraravoSupport()
        {
            try
            {
                // Only recipients whose status is not OK are listed. If every recipient is OK, the
                // body is just the support questions.
                string mailMessage = _errorMailReceivers.Where(
                        receiver => (MailRecipientAddressAndSendStatus._ErrorCode_OK != receiver.ErrorDescription)
                    ).Aggregate(
                        "För att vi ska kunna hjälpa dig så snabbt som möjligt behöver vi veta följande:\n\n" +
                        "Licensnummer för ekonomisystemet (Detta hittar ni under Hjälp->Support->Systeminformation inifrån Draravo Ekonomi):\n\n\n" +
                        "Vilket operativsystem använder du? (Windowsversion inkl. servicepack):\n\n\n\n\n" +
                        "Status för mail till administratör vid problem med synkning\n\n",
                        (current, item) => current + "Mailadress: " + item.MailAddress + ":\n"
                        + "Descrpitpion: " + item.ErrorDescription + "\n"
                        + "Details: " + item.ErrorDetails +"\n\n"
                    );

                MapiMailMessage message = new MapiMailMessage("OBVATOR", mailMessage);
                message.Recipients.Add("support@helpdesk.example");
                message.ShowDialog();
            }
            catch (System.Exception ex)
            {
                log4net.LogManager.GetLogger("OBVATOR").WarnFormat("{0}", ex.Message);
            }
        }

        /// <summary>
        /// Resets the counters, the dialog and the recipient list before the timer starts. A due
        /// time of 0 runs the first SendMail at once on a pool thread, so the timer is stored before
        /// it starts: SendMail begins by turning it off.
        /// </summary>
        public void StartErrorReportMailSender()
        {
            _noOfTimesMailHasTriedToSend = 0;
            _interruptMailSending = false;

            ResetDialog();
            FetchMailAddressesAndSetSendStatusToBlank();

            _timerCheckNextSendInterval = new Timer(SendMail, null, Timeout.Infinite, _mailSendIntervalInMilliseconds);
            _timerCheckNextSendInterval.Change(0, _mailSendIntervalInMilliseconds);
        }

        /// <summary>
        /// An empty settings list leaves the bag empty, so the first round sends nothing and hides
        /// the dialog.
        /// </summary>
        private void FetchMailAddressesAndSetSendStatusToBlank()
        {
            // Try to empty the bag:
            while (!_errorMailReceivers.IsEmpty)
            {
                MailRecipientAddressAndSendStatus tmp;
                _errorMailReceivers.TryTake(out tmp);
            }

            // Try to fill it again with all mail addresses in OBVATOR settings:
            foreach (string mailAddress in _core.Get_ObvatorSettings_ListErrorReportMailAddresses())
                _errorMailReceivers.Add(new MailRecipientAddressAndSendStatus(mailAddress));
        }

        /// <summary>
        /// Only valid after StartErrorReportMailSender has created the timer. A due time of -1
        /// disables it. The flag stops a round already in progress from rescheduling.
        /// </summary>
        public void StopSendMailTimer()
        {
            _interruptMailSending = true;
            _timerCheckNextSendInterval.Change(Timeout.Infinite, _mailSendIntervalInMilliseconds);
        }

        /// <summary>
        /// Timer callback. It turns the timer off first so a slow web service call cannot start an
        /// overlapping round. A null return from the send means success for that recipient.
        /// </summary>
        private void SendMail(Object state)
        {
            try
            {
                // From now on until we determine if we shall continue => Turn off time-outs:
                _timerCheckNextSendInterval.Change(Timeout.Infinite, _mailSendIntervalInMilliseconds);

                // Let us create a copy of the bag so that we _might_ be able to change it "simultaneously"
                // while sending the mail...
                List<MailRecipientAddressAndSendStatus> copyOfBag = _errorMailReceivers.ToList();

                WebServiceMailMessage mail = new WebServiceMailMessage();
                foreach (var receiver in copyOfBag)
                {
                    var retVal = mail.SendErrorReportMailViaWebService(receiver.MailAddress, WebServiceMailMessage.MessageId.ErwReport);
                    if (null == retVal)
                        receiver.ClearErrorDescriptionAndDeactivateResend();
                    else
                        receiver.SetErrorDescriptionAndActivateResend(retVal._errorDescription, retVal._errorDetails);
                }
            }
            catch (System.Exception ex)
            {
                log4net.LogManager.GetLogger("OBVATOR").WarnFormat("{0}", ex.Message);
            }
            finally
            {
                // If some continues to have wrong status and we don't cancel => Wait and then try again:
                if (_errorMailReceivers.Where(n => n.ResendThisAddress).Any() && !_interruptMailSending)
                {
                    _noOfTimesMailHasTriedToSend++;
                    UpdateDialogResendInfo();
                    SetDialogMailAddresses();
                    // Re-arms for one retry in 30 s. The next callback turns the timer off again,
                    // so the period never takes effect.
                    _timerCheckNextSendInterval.Change(_mailSendIntervalInMilliseconds, _mailSendIntervalInMilliseconds);
                }
                else
                {
                    _dlgSendNotificationAboutError.MakeDialogInvisible();
                }
            }
        }

        private void ResetDialog()
        {
            UpdateDialogResendInfo();
            _dlgSendNotificationAboutError.SetTimeErrorFirstDisplayed(DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        private void UpdateDialogResendInfo()
        {
            // Shows now plus 30 s, for example 14:00:05 becomes 14:00:35.
            _dlgSendNotificationAboutError.SetNextSendRetryTime(DateTime.Now.AddMilliseconds(_mailSendIntervalInMilliseconds));
            _dlgSendNotificationAboutError.SetNoOfTimesMailHasTriedToSend(_noOfTimesMailHasTriedToSend);
        }

        private void SetDialogMailAddresses()
        {
            // Rebuilds every row each round, because the bag has no stable order to update rows in
            // place.
            _dlgSendNotificationAboutError.ClearListViewMailAddressesAndSendStatus();
            foreach (var receiver in _errorMailReceivers)
                _dlgSendNotificationAboutError.SetListViewMailAddressesAndSendStatus(receiver);

            _dlgSendNotificationAboutError.MakeDialogVisible();
        }

        ~SendNotificationAboutError()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) below.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) below.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called from the finalizer, this touches no managed objects. It only marks the
        /// instance as disposed.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    if (_timerCheckNextSendInterval != null)
                        _timerCheckNextSendInterval.Dispose();
                    if (_dlgSendNotificationAboutError != null)
                        _dlgSendNotificationAboutError.Dispose();
                }

                _disposedValue = true;
            }
        }
    }
}
