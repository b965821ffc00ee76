/*
 * Starts a WPF application that runs a new MainWindow and shuts down when that window closes.
 */
using System;
using System.Windows;

namespace HostExample
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new Application { ShutdownMode = ShutdownMode.OnMainWindowClose }.Run(new MainWindow());
        }
    }
}
