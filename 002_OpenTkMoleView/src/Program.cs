/*
 * Starts the Windows Forms message loop on the main OpenTK window.
 */
using System;
using System.Windows.Forms;

namespace OpenTkMoleView
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormOpenTk());
        }
    }
}
