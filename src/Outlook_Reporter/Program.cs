/*
 * Turns on visual styles, shows an alert and exits if another instance is already running, and
 * otherwise runs SplashForm as the main form.
 */
using System;
using System.Windows.Forms;
using Outlook_Reporter.Common;

namespace Outlook_Reporter
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (PrinoVex.Gadgets.Util.checkPrevInstance())
            {
                PrinoVex.Gadgets.Util.ShowAlert(MessageClass.APPTITLE, "Another instance of the same Application is running, please Close one and try again.");
                return;
            }

            // Run ends when SplashForm closes, so that form stays alive, hidden, while frmMain is
            // in use.
            Application.Run(new SplashForm());
        }
    }
}
