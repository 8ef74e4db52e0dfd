using System;
using System.Windows.Forms;

namespace Stroke_options
{
    static class Program
    {
        /// <summary>
        /// Точка входа Stroke options
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new Option());
        }
    }
}
