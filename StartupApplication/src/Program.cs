using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Startup_Application
{
  /// <summary>
  /// Starts the program named in \ALNEREX_DRV1\startup.dat, or else runs the start-up picker
  /// form until it closes.
  /// </summary>
  static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [MTAThread]
    static void Main()
    {
      // The first line is the picker's full path ("\ALNEREX_DRV2\...\x.exe") or the menus'
      // "ALNEREX_DRV2\x.exe" (relative paths start at the root); both start as written.
      string startup = null;
      try
      {
        using (StreamReader reader = new StreamReader(@"\ALNEREX_DRV1\startup.dat"))
        {
          startup = reader.ReadLine();
        }
      }
      catch
      {
      }

      // A missing or empty file, or a program that won't start, shows the picker.
      if (!string.IsNullOrEmpty(startup))
      {
        try
        {
          Process.Start(startup);
          return;
        }
        catch
        {
        }
      }

      Application.Run(new frmSelectUpdate());
    }
  }
}
