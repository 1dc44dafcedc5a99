using System;
using System.Windows.Forms;

namespace M3060_Update_Application
{
    /// <summary>
    /// Runs the update form until it closes.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            Application.Run(new frmSelectUpdate());
        }
    }
}
