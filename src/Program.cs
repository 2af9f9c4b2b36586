/*
 * Turns on visual styles and runs MainForm's message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace PAlpha
{
    /// <summary>
    /// The program's entry point
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
