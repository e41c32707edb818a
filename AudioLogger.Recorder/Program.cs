/*
 * Starts the recorder's Windows Forms app: sets visual styles, switches the thread to a Persian
 * calendar culture when the setting asks for it, then runs the Main form through the startup
 * helper.
 */
using System;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;

using Galrovel.Common;

using AudioLogger.Recorder.Setting;
using AudioLogger.Common.Settings;

namespace AudioLogger.Recorder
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
            if (Setting.Setting.Current.Calendar == CalendarMode.Persian)
            {
                // Set before Main is constructed, so formatting done while building the form
                // already uses this culture.
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = 
                    new PersianCulture("en-US", true);
            }
            ApplicationStartup.Instance.Run(new Main());
        }
    }
}
