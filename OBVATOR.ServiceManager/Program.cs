/*
 * Starts the service monitor's window with visual styles on, then runs its message loop until
 * MainDialog closes.
 */
using System;
using System.Windows.Forms;

namespace OBVATOR_Service_Manager
{
    internal static class Program
    {
        /// <summary>
        /// Starts the monitor window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainDialog());
        }
    }
}
