// Stand-in for the maker's IndependentUtilsCS.WebServiceMailMessage, which hands an error report to
// the maker's mail web service (a server that can't be had). This one accepts the mail when the
// address is a valid mail address and writes it to the temp folder; else it answers the error.
using System;
using System.IO;
using System.Net.Mail;

namespace IndependentUtilsCS
{
    public class WebServiceMailMessage
    {
        public enum MessageId
        {
            ErwReport
        }

        public class SendResult
        {
            public string _errorDescription;
            public string _errorDetails;
        }

        /// <summary>Returns null when the mail was accepted, else what went wrong.</summary>
        public SendResult SendErrorReportMailViaWebService(string address, MessageId messageId)
        {
            try
            {
                var recipient = new MailAddress(address);
                File.AppendAllText(Path.Combine(Path.GetTempPath(), "OBVATOR-webservicemail.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + messageId + " " + recipient.Address + Environment.NewLine);
                return null;
            }
            catch (Exception ex)
            {
                return new SendResult { _errorDescription = "Ogiltig mailadress", _errorDetails = ex.Message };
            }
        }
    }
}
