using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Stroke_options
{
    /// <summary>
    /// Окно ввода росчерка команды (в режиме просмотра показывает заданный росчерк)
    /// </summary>
    public class Stroke_input : System.Windows.Forms.Form
    {
        /// <summary>
        /// Точки росчерка
        /// </summary>
        public Point[] arrayPoint;
        /// <summary>
        /// Тип окна
        /// </summary>
        ViewType view;
        /// <summary>
        /// Точки рисуемого росчерка; null, пока стилус не касается экрана
        /// </summary>
        List<Point> drawingPoints;
        //--------//
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            // 
            // Stroke_input
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "Stroke_input";
            this.Text = "Росчерк команды";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Stroke_input_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Stroke_input_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Stroke_input_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Stroke_input_MouseUp);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Stroke_input_Closing);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="vt">тип окна</param>
        public Stroke_input(ViewType vt)
        {
            InitializeComponent();
            view = vt;
        }

        /// <summary>
        /// Стилус коснулся экрана: новый росчерк заменяет прежний
        /// </summary>
        private void Stroke_input_MouseDown(object sender, MouseEventArgs e)
        {
            if (view == ViewType.View)
                return;
            drawingPoints = new List<Point>();
            drawingPoints.Add(new Point(e.X, e.Y));
            arrayPoint = null;
            Invalidate();
        }

        /// <summary>
        /// Движение стилуса: росчерк виден по мере рисования
        /// </summary>
        private void Stroke_input_MouseMove(object sender, MouseEventArgs e)
        {
            if (drawingPoints == null)
                return;
            Point last = drawingPoints[drawingPoints.Count - 1];
            drawingPoints.Add(new Point(e.X, e.Y));
            using (Graphics g = CreateGraphics())
            using (Pen pen = new Pen(Color.Blue, 3))
                g.DrawLine(pen, last, new Point(e.X, e.Y));
        }

        /// <summary>
        /// Стилус поднят: росчерк готов
        /// </summary>
        private void Stroke_input_MouseUp(object sender, MouseEventArgs e)
        {
            if (drawingPoints == null)
                return;
            arrayPoint = drawingPoints.ToArray();
            drawingPoints = null;
            Invalidate();
        }

        /// <summary>
        /// Рисует готовый росчерк
        /// </summary>
        private void Stroke_input_Paint(object sender, PaintEventArgs e)
        {
            if (arrayPoint == null || arrayPoint.Length < 2)
                return;
            using (Pen pen = new Pen(Color.Blue, 3))
                e.Graphics.DrawLines(pen, arrayPoint);
        }

        /// <summary>
        /// Обработчик закрытия окна: без росчерка окно не закрывается
        /// </summary>
        private void Stroke_input_Closing(object sender, CancelEventArgs e)
        {
            if (arrayPoint == null)
            {
                MessageBox.Show("Нарисуйте росчерк команды!");
                e.Cancel = true;
            }
        }
    }
}
