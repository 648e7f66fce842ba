using System;
using System.Windows.Forms;

namespace DralaDex
{
    static class Program
    {
        /// <summary>
        /// Main entry point: runs the main window fMain.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new fMain());
        }
    }
}
