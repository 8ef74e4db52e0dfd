using System;
using System.Windows.Forms;

namespace Stroke
{
    static class Program
    {
        /// <summary>
        /// Точка входа VELTADEX Stroke
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
