using System;
using System.Threading;
using System.Windows.Forms;

namespace BoF3Viewer
{
  static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      // Fixes the culture so formatted numbers look the same on every machine's locale.
      Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new MainForm());
    }
  }
}
