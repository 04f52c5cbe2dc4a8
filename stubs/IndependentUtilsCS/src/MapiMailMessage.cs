// Stand-in for the maker's IndependentUtilsCS.MapiMailMessage, which opens a new mail in the user's
// mail program (a host these machines lack). This one writes the mail as an .eml file that a mail
// program can open, and says where it lies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace IndependentUtilsCS
{
    public class MapiMailMessage
    {
        readonly string _subject;
        readonly string _body;

        public MapiMailMessage(string subject, string body)
        {
            _subject = subject;
            _body = body;
            Recipients = new List<string>();
            Files = new List<string>();
        }

        public List<string> Recipients { get; private set; }

        public List<string> Files { get; private set; }

        /// <summary>Writes the mail with its attachments to a file in the temp folder; returns its path.</summary>
        public string Save()
        {
            var boundary = "obvator-" + Guid.NewGuid().ToString("N");
            var mail = new StringBuilder();
            mail.AppendLine("To: " + string.Join(", ", Recipients));
            mail.AppendLine("Subject: " + _subject);
            mail.AppendLine("X-Unsent: 1");
            mail.AppendLine("MIME-Version: 1.0");
            mail.AppendLine("Content-Type: multipart/mixed; boundary=\"" + boundary + "\"");
            mail.AppendLine();
            mail.AppendLine("--" + boundary);
            mail.AppendLine("Content-Type: text/plain; charset=utf-8");
            mail.AppendLine();
            mail.AppendLine(_body);
            foreach (var file in Files)
            {
                if (!File.Exists(file)) continue;
                mail.AppendLine("--" + boundary);
                mail.AppendLine("Content-Type: application/octet-stream; name=\"" + Path.GetFileName(file) + "\"");
                mail.AppendLine("Content-Transfer-Encoding: base64");
                mail.AppendLine("Content-Disposition: attachment; filename=\"" + Path.GetFileName(file) + "\"");
                mail.AppendLine();
                mail.AppendLine(Convert.ToBase64String(File.ReadAllBytes(file), Base64FormattingOptions.InsertLineBreaks));
            }
            mail.AppendLine("--" + boundary + "--");
            var path = Path.Combine(Path.GetTempPath(), "OBVATOR-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".eml");
            File.WriteAllText(path, mail.ToString(), new UTF8Encoding(false));
            return path;
        }

        public void ShowDialog()
        {
            var path = Save();
            MessageBox.Show("Mailet är sparat som " + path + " och kan öppnas i ditt mailprogram.", _subject);
        }
    }
}
