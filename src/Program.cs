using System;
using System.Windows.Forms;
using Elmetro.Ef.Broker.Control;

namespace Elmetro.Ef.Broker
{
    static class Program
    {
        /// <summary>
        /// 트레이 프로그램 시작점
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both settings must run before any window is created, so they come before the form is
            // constructed.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The tray form runs the message loop, and the application exits when that form
            // closes.
            Application.Run(new NorvaTix(new Common()));
        }
    }
}
