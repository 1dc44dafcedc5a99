using System;
using System.Windows.Forms;

namespace Startup_Application
{
  /// <summary>
  /// Runs the single start-up picker form until it closes.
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
