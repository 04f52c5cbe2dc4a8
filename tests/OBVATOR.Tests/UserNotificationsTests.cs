/*
 * Checks one round of error-report mail: this class supplies the addresses as the settings source,
 * the sender starts on the UI thread, and its private receiver bag, read by reflection, is polled
 * until each entry has a result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using OBVATOR.Model;
using OBVATOR.UserNotifications;
using Xunit;

namespace OBVATOR.Tests
{
    public class UserNotificationsTests : ICore
    {
        public List<string> Get_ObvatorSettings_ListErrorReportMailAddresses()
        {
            return new List<string> { "ok@example.com", "inte en adress" };
        }

        [Fact]
        public void ARoundMarksTheBadAddressForResendAndTheGoodOneOk()
        {
            // Started as a program starts it, on the UI thread, in an instance of its own with this test's
            // addresses: the shared one reads them through the presenter built last.
            SendNotificationAboutError sender = null;
            UiThread.Run(() =>
            {
                // The true flag allows the non-public constructor, giving an instance apart from
                // the shared Instance.
                sender = (SendNotificationAboutError)Activator.CreateInstance(typeof(SendNotificationAboutError), true);
                sender.SetReferenceToObvatorSettings(this);
                sender.StartErrorReportMailSender();
            });
            var receivers = (ConcurrentBag<MailRecipientAddressAndSendStatus>)typeof(SendNotificationAboutError)
                .GetField("_errorMailReceivers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sender);
            try
            {
                // Waits at most 100 times 100 ms, about ten seconds, while any receiver still has
                // an empty ErrorDescription; on timeout the asserts still run.
                for (int i = 0; i < 100 && receivers.Any(r => r.ErrorDescription == ""); i++)
                    Thread.Sleep(100);

                Assert.True(receivers.Single(r => r.MailAddress == "inte en adress").ResendThisAddress);
                var good = receivers.Single(r => r.MailAddress == "ok@example.com");
                Assert.Equal("Ok", good.ErrorDescription);
                Assert.False(good.ResendThisAddress);
            }
            finally
            {
                // Stops the send timer even when an assert fails.
                sender.StopSendMailTimer();
            }
        }
    }
}
