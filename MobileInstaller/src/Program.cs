using System;
using System.IO;
using System.Windows.Forms;

namespace MobileInstaller
{
    static class Program
    {
        /// <summary>
        /// Точка входа: если VELTADEX Stroke уже установлен, предлагает переустановку или удаление
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (File.Exists("\\Windows\\VELTADEX Stroke.info"))
                Application.Run(new Uninstall());
            else
                Application.Run(new Install());
        }
    }
}
