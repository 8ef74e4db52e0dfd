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
            Option option = new Option();
            //Окно не открывается, если настройка отказала (VELTADEX Stroke запущена)
            if (!option.IsDisposed)
                Application.Run(option);
        }
    }
}
