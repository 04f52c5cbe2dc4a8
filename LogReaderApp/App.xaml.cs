/*
 * Copies the startup arguments into a static list; MainWindow takes the first entry as the log
 * file path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LogReader
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        public static List<string> CommandLineArgs;

        private void ApplicationStart(object sender, StartupEventArgs e)
        {
            CommandLineArgs = e.Args.ToList();
        }
    }
}
