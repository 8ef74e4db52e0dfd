using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Dragon_engine;

namespace Stroke
{
    /// <summary>
    /// Главное окно VELTADEX Stroke: принимает росчерки пользователя и выполняет их команды
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Путь к папке с программой
        /// </summary>
        string appPath;
        /// <summary>
        /// Настройки VELTADEX Stroke
        /// </summary>
        ConfigFile cnfFile;
        /// <summary>
        /// Библиотека узлов росчерков
        /// </summary>
        StrokeManager manager;
        /// <summary>
        /// Специальные росчерки: 0 - выход, 1 - свертывание
        /// </summary>
        StrokeStructure[] specialStrokes;
        /// <summary>
        /// Выбранный узел, среди потомков которого ищется следующий росчерк
        /// </summary>
        RootStroke rootStroke;
        /// <summary>
        /// Точки рисуемого росчерка; null, пока стилус не касается экрана
        /// </summary>
        List<Point> strokePoints;
        /// <summary>
        /// Аппаратная кнопка, показывающая окно
        /// </summary>
        HardwareButton hardwareButton;
        //--------//
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            if (disposing && hardwareButton != null)
                hardwareButton.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "VELTADEX Stroke";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseUp);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
            this.Closed += new System.EventHandler(this.MainForm_Closed);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Конструктор: загружает фон, настройки, дерево команд и специальные росчерки
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            //Определяет путь к папке с файлами
            appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);

            BackgroundImage = new Bitmap(appPath + "\\background.bmp");
            cnfFile = new ConfigFile(appPath + "\\config.dat");
            manager = new StrokeManager(appPath + "\\Strokes\\StrokesList.dat");

            Dragon dragon = new Dragon();
            specialStrokes = new StrokeStructure[] { new StrokeStructure(), new StrokeStructure() };
            dragon.LoadEtalon(ref specialStrokes[0], appPath + "\\Strokes\\Exit.strk");
            dragon.LoadEtalon(ref specialStrokes[1], appPath + "\\Strokes\\Collapse.strk");

            //Пока файл существует, Stroke options не начинает настройку
            File.Create(appPath + "\\paramFile.dat").Close();

            //Подключаем аппаратную кнопку, заданную в Stroke options
            if (cnfFile.NumberHardwareButton >= 1 && cnfFile.NumberHardwareButton <= 6)
            {
                hardwareButton = new HardwareButton();
                hardwareButton.AssociatedControl = this;
                hardwareButton.HardwareKey = HardwareKeys.ApplicationKey1 + (int)cnfFile.NumberHardwareButton - 1;
                KeyPreview = true;
            }
        }

        /// <summary>
        /// Стилус коснулся экрана: начало росчерка
        /// </summary>
        private void MainForm_MouseDown(object sender, MouseEventArgs e)
        {
            strokePoints = new List<Point>();
            strokePoints.Add(new Point(e.X, e.Y));
        }

        /// <summary>
        /// Движение стилуса: добавляет точку и рисует след
        /// </summary>
        private void MainForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (strokePoints == null)
                return;
            Point last = strokePoints[strokePoints.Count - 1];
            strokePoints.Add(new Point(e.X, e.Y));
            using (Graphics g = CreateGraphics())
            using (Pen pen = new Pen(Color.Red, 3))
                g.DrawLine(pen, last, new Point(e.X, e.Y));
        }

        /// <summary>
        /// Стилус поднят: росчерк передается на распознавание
        /// </summary>
        private void MainForm_MouseUp(object sender, MouseEventArgs e)
        {
            if (strokePoints == null)
                return;
            Point[] arrayPoint = strokePoints.ToArray();
            strokePoints = null;
            Invalidate();

            //Росчерк, начатый на значке выхода, - специальная команда
            if (arrayPoint[0].X >= 205 && arrayPoint[0].Y >= 285)
            {
                int command = StrokeLogic.AnalysisSpecialCommand(Handle, specialStrokes, arrayPoint);
                if (command == 0)
                    Close();
                else if (command == 1)
                    SystemCall.ShowWindow(Handle, SystemCall.SW_HIDE);
                return;
            }
            StrokeLogic.AnalysisCommand(Handle, arrayPoint, cnfFile, manager, ref rootStroke);
        }

        /// <summary>
        /// Аппаратная кнопка показывает окно
        /// </summary>
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (hardwareButton != null && (HardwareKeys)e.KeyCode == hardwareButton.HardwareKey)
                SystemCall.ShowWindow(Handle, SystemCall.SW_SHOW);
        }

        /// <summary>
        /// Закрытие программы: Stroke options снова может начать настройку
        /// </summary>
        private void MainForm_Closed(object sender, EventArgs e)
        {
            File.Delete(appPath + "\\paramFile.dat");
        }
    }
}
