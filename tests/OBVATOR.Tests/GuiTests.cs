using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using OBVATOR.Core;
using OBVATOR.GUI;
using Xunit;

namespace OBVATOR.Tests
{
    /// <summary>
    /// The main window (under Xvfb): a new job through the job dialog, and the kept window geometry.
    /// </summary>
    public class GuiTests
    {
        [Fact]
        public void NewJobFromTheJobDialogIsSavedToObvatorConfAndListed()
        {
            var oldEdisonPath = ObvatorSettings.EdisonPath;
            try
            {
                using (var edison = new SampleFolder())
                {
                    ObvatorSettings.EdisonPath = edison.Path;
                    using (var dialog = new MainDialog())
                    {
                        var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                        T Field<T>(string name) => (T)typeof(MainDialog).GetField(name, flags).GetValue(dialog);
                        // The view marshals through Invoke, which needs the window handle.
                        Assert.NotEqual(IntPtr.Zero, dialog.Handle);
                        Field<MainPresenter>("_presenter").Initialize(new Configurator(edison.Path));

                        // The job dialog is modal: a timer in its message loop fills it in as a user does and presses OK.
                        var timer = new Timer { Interval = 100 };
                        timer.Tick += (s, e) =>
                        {
                            var job = Application.OpenForms.OfType<JobSettings>().FirstOrDefault(f => f.Visible);
                            if (job == null) return;
                            timer.Stop();
                            job.RALTAVEXServerName = "http://127.0.0.1:8090/";
                            job.RALTAVEXDatabase = "PALETTE";
                            job.RALTAVEXUserName = "edisonintegration";
                            job.RALTAVEXPassword = "hemligt";
                            job.RALTAVEXCompanyId = "BG2test";
                            ((Button)job.AcceptButton).PerformClick();
                        };
                        timer.Start();
                        Field<ToolStripButton>("toolStripButton_Nytt").PerformClick();
                        timer.Dispose();

                        // The first company without a job is chosen, with its active year.
                        var company = XDocument.Load(Path.Combine(edison.Path, "obvator.conf")).Root.Elements("company").Single();
                        var baltzar = company.Element("baltzar");
                        Assert.Equal(new[] { "100", "http://127.0.0.1:8090/", "BG2test", "PALETTE", "edisonintegration", "hemligt" },
                            new[] { (string)company.Attribute("id"), (string)baltzar.Attribute("url"), (string)baltzar.Attribute("company"),
                                (string)baltzar.Attribute("database"), (string)baltzar.Attribute("username"), (string)baltzar.Attribute("password") });
                        var row = Field<List<MainDialog.Configuration>>("_configurations").Single();
                        Assert.Equal(("100", "Exempelbolaget AB", new DateTime(2026, 1, 1).ToShortDateString(), "Aktiv"),
                            (row.ID, row.Foretag, row.AktivtAr, row.PausePlay));
                    }
                }
            }
            finally
            {
                ObvatorSettings.EdisonPath = oldEdisonPath;
                // The job log's appender stays on the company logger, pointing at the deleted folder.
                log4net.LogManager.GetRepository().ResetConfiguration();
            }
        }

        [Theory]
        [InlineData("100|50|800|600|Normal", "100|50|800|600|Normal")]
        [InlineData("100|50|800|600|Maximized", "100|100|300|300|Maximized")]
        public void GeometryStringIsRestoredAndWrittenBack(string stored, string written)
        {
            using (var form = new Form())
            {
                MainDialog.GeometryFromString(stored, form);
                Assert.Equal(written, MainDialog.GeometryToString(form));
            }
        }
    }
}
