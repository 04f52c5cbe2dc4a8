/*
 * Sends alert mails over SMTP to every configured recipient, with the body rendered as an HTML
 * page. SendMessage reads the host, port, SSL flag, credentials and addresses from the
 * SmtpConfiguration given at construction. It then builds the message with a body from
 * MakeHtmlBody and sends it, disposing both the message and the client after the send attempt.
 * MakeHtmlBody only builds and returns a string, so the same layout can be rendered without
 * sending anything.
 */
using log4net;
using System;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Web;


namespace OBVATOR.Core
{
    public class SmtpEmailSender
    {
        private ILog _logger;
        private SmtpConfiguration _settings;
        /// <summary>
        /// logger is optional and may stay null. settings must not be null, because SendMessage
        /// reads it without a check.
        /// </summary>
        public SmtpEmailSender( SmtpConfiguration settings, ILog logger = null)
        {
            _settings = settings;
            _logger = logger;
        }

        /// <summary>
        /// An empty recipient list sends nothing; a null list throws. Send failures propagate to
        /// the caller.
        /// </summary>
        public void SendMessage(string subject, string message, string htmllog, bool highPriority = false)
        {
            if (_settings.AlertTo.Count == 0)
                return;

            var NetworkCred = new NetworkCredential(_settings.Username, _settings.Password);
            var smtp = new SmtpClient(_settings.Host, _settings.Port);
            smtp.EnableSsl = _settings.EnableSsl;
            smtp.Credentials = NetworkCred;

            var m = new MailMessage();
            // MailAddressCollection.Add parses each entry as an address string and throws
            // FormatException for a malformed one, before any connection is made.
            foreach (var alertMailTo in _settings.AlertTo)
                m.To.Add(alertMailTo);
            // The sender display name is fixed here. Only the address comes from the settings.
            m.From = new MailAddress(_settings.AlertFrom, "Edison Workflow Integration");
            m.Subject = subject;
            m.IsBodyHtml = true;
            m.Body = MakeHtmlBody(subject, message, htmllog);
            // The priority is only ever raised. Otherwise MailMessage keeps its default of Normal.
            if (highPriority)
                m.Priority = MailPriority.High;

            try
            {
                smtp.Send(m);
            }
            finally
            {
                // Runs whether Send succeeds or throws, so the message and the SMTP client are
                // released in both cases before any exception reaches the caller.
                m.Dispose();
                smtp.Dispose();
            }
        }

        /// <summary>
        /// The subject and htmllog are inserted unencoded, while each message line is HTML-encoded.
        /// </summary>
        public string MakeHtmlBody(string subject, string message, string htmllog)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            sb.AppendLine("<html xmlns=\"http://www.w3.org/1999/xhtml\" >");
            sb.AppendLine("<head>");
            sb.AppendLine("<title>Untitled Page</title>");
            sb.AppendLine("</head>");
            sb.AppendLine("<body>");
            // Layout of nested tables with inline styles: a full-width outer table with a 20 pixel
            // spacer cell, holding a white card table whose rows are the heading, the message and
            // the optional log section.
            sb.AppendLine("<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" style='width:100.0%;border-collapse:collapse;'>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td width=\"20\" style='padding:.75pt .75pt .75pt .75pt'>");
            sb.AppendLine("<p style='margin-top:7.5pt;line-height:14.25pt'>");
            sb.AppendLine("<span style='font-size:9.0pt;font-family:\"Arial\",sans-serif;color:#333333'>&nbsp;</span></p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td  style='padding:.75pt .75pt .75pt .75pt'>");
            sb.AppendLine("<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" style='border-collapse:collapse;'>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td style='background:white;padding:0cm 0cm 0cm 0cm'>");
            sb.AppendLine("<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" style='border-collapse:collapse;'>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td style='font-size:9.0pt;font-family:\"Arial\",sans-serif;color:#555555;padding:15.0pt 15.0pt 7.5pt 15.0pt'>");
            sb.AppendLine("<h3>");
            sb.AppendLine(subject);
            sb.AppendLine("</h3>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td style='font-size:9.0pt;font-family:\"Arial\",sans-serif;padding:3.75pt 15.0pt 11.25pt 15.0pt'>");

            // Lines are split on \n after dropping \r, so both line ending styles give one
            // paragraph per line.
            message = message.Replace("\r", "");
            // For example, "a\r\nb\n" becomes "a\nb\n" and splits into "a", "b" and a trailing
            // empty string. The empty string still yields an empty paragraph.
            var lines = message.Split('\n');
            foreach (var line in lines)
            {
                sb.AppendLine("<p style='line-height:14.25pt;margin-top:2px;margin-bottom:2px;font-size:9.0pt;font-family:\"Arial\",sans-serif;color:#333333'>");
                // Spaces become non-breaking spaces, so indentation and repeated spaces are kept
                // in the mail.
                sb.AppendLine(HttpUtility.HtmlEncode(line).Replace(" ","&nbsp;"));
                sb.AppendLine("</p>");
            }

            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            // The log summary section is left out only when htmllog is null; an empty string still
            // adds it.
            if (htmllog != null)
            {
                sb.AppendLine("<tr>");
                sb.AppendLine("<td style='font-size:9.0pt;font-family:\"Arial\",sans-serif;padding:3.75pt 15.0pt 11.25pt 15.0pt'>");
                sb.AppendLine("<p>Nedan följer en sammanställning av informationen i loggen:</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td style='padding:7.5pt 15.0pt 7.5pt 15.0pt'>");
                // Append rather than AppendLine, so the closing td follows the log markup
                // directly.
                sb.Append(htmllog);
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");
            }
            // Closes the three nested tables in reverse order of opening, along with the cell and
            // row around each inner table, leaving the markup balanced whether or not the log
            // section was added.
            sb.AppendLine("</table>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");
            sb.AppendLine("</body>");
            return sb.ToString();
        }
    }
}
