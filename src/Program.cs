/*
 * Starts the Windows Forms message loop with MainFormV2 as the main window; closing that window
 * ends the program.
 */
using System;
using System.Windows.Forms;

namespace SkySonde_Server
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainFormV2());
        }
    }
}
