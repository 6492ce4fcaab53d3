/*
 * Entry point: enables visual styles, then runs a NestingForm as the main window until that form
 * closes.
 */
using System;

namespace Evolution
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            // Must run before any window is created.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.Run(new NestingForm());
        }
    }
}
