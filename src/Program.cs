/*
 * Starts the app with visual styles and GDI+ text rendering enabled, then runs an ImageTo form as
 * the main window.
 */
using System;
using System.Windows.Forms;

namespace ImageToSvgToMif
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ImageTo());
        }
    }
}
