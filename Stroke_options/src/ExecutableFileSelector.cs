using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Stroke_options
{
    /// <summary>
    /// Выбор файла с заданными расширениями в любой папке телефона
    /// </summary>
    public class ExecutableFileSelector : Component
    {
        /// <summary>
        /// Полный путь к выбранному файлу; "", если файл не выбран
        /// </summary>
        public string fileName = "";
        /// <summary>
        /// Шаблон допустимых файлов, например "*.exe"
        /// </summary>
        string pattern = "";

        /// <summary>
        /// Добавляет допустимое расширение, например ".exe"
        /// </summary>
        public void AddExtensionForFiltering(string extension)
        {
            pattern += (pattern == "" ? "*" : ";*") + extension;
        }

        /// <summary>
        /// Показывает окно выбора файла
        /// </summary>
        public DialogResult ShowDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = pattern + "|" + pattern;
                DialogResult result = dialog.ShowDialog();
                fileName = result == DialogResult.OK ? dialog.FileName : "";
                return result;
            }
        }
    }
}
