/*
 * Holds the SMTP settings used for alerts: recipient list, sender address, credentials, host and
 * the SSL flag, all mutable through public properties.
 */
using log4net;
using System.Collections.Generic;
using System.Net.Mail;
using System.Web;

namespace OBVATOR.Core
{
    public class SmtpConfiguration
    {
        public List<string> AlertTo { get; set; }
        public string AlertFrom { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public bool EnableSsl { get; set; }

        public SmtpConfiguration(List<string> alertTo, string alertFrom, string smtphost, string username, string password, bool useSSL)
        {
            AlertTo = alertTo;
            AlertFrom = alertFrom;
            Username = username;
            Password = password;
            Host = smtphost;
            EnableSsl = useSSL;
            // Port has no constructor parameter; it starts at 0 and must be set through the
            // property.
            Port = 0;
        }
    }
}
