using System;
using System.Windows.Forms;

namespace M3060StandardApplication
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Blocks here running the message loop; the program exits once MainForm closes.
            Application.Run(new MainForm());            
        }
    }
}
