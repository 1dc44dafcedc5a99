using System;
using System.Windows.Forms;

namespace M3060_Menus
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Runs the message loop until Form1 closes; the program ends when this returns.
            Application.Run(new Form1());
        }
    }
}
