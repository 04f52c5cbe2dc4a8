using System;
using System.Windows.Forms;

namespace OBVATOR.GUI
{
    internal static class Program
    {
        /// <summary>
        /// log4net is configured from the program's .config file before the main window exists,
        /// since the window attaches its ProgressAppender to the "OBVATOR" logger.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainDialog());
        }
    }
}
