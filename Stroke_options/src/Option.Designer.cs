namespace Stroke_options
{
    partial class Option
    {
        /// <summary>
        /// Контейнер компонентов формы
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Конфигурирует элементы управления
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Option));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.TabControl = new System.Windows.Forms.TabControl();
            this.Command = new System.Windows.Forms.TabPage();
            this.ViewBtn = new System.Windows.Forms.Button();
            this.DeleteBtn = new System.Windows.Forms.Button();
            this.AddChildBtn = new System.Windows.Forms.Button();
            this.AddRootBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.CommandTreeView = new System.Windows.Forms.TreeView();
            this.Confirmation = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.View = new System.Windows.Forms.TabPage();
            this.button1 = new System.Windows.Forms.Button();
            this.HWBtnBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.GetPicturePathBtn = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.ChangePictureBtn = new System.Windows.Forms.Button();
            this.BackgroundPicturePath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Lock = new System.Windows.Forms.TabPage();
            this.LockScreenBox = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.About = new System.Windows.Forms.TabPage();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.TabControl.SuspendLayout();
            this.Command.SuspendLayout();
            this.Confirmation.SuspendLayout();
            this.View.SuspendLayout();
            this.Lock.SuspendLayout();
            this.About.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.Command);
            this.TabControl.Controls.Add(this.Confirmation);
            this.TabControl.Controls.Add(this.View);
            this.TabControl.Controls.Add(this.Lock);
            this.TabControl.Controls.Add(this.About);
            this.TabControl.Location = new System.Drawing.Point(0, 0);
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.Size = new System.Drawing.Size(240, 268);
            this.TabControl.TabIndex = 0;
            // 
            // Command
            // 
            this.Command.Controls.Add(this.ViewBtn);
            this.Command.Controls.Add(this.DeleteBtn);
            this.Command.Controls.Add(this.AddChildBtn);
            this.Command.Controls.Add(this.AddRootBtn);
            this.Command.Controls.Add(this.label1);
            this.Command.Controls.Add(this.CommandTreeView);
            this.Command.Location = new System.Drawing.Point(0, 0);
            this.Command.Name = "Command";
            this.Command.Size = new System.Drawing.Size(240, 245);
            this.Command.Text = "Команды";
            // 
            // ViewBtn
            // 
            this.ViewBtn.Location = new System.Drawing.Point(3, 191);
            this.ViewBtn.Name = "ViewBtn";
            this.ViewBtn.Size = new System.Drawing.Size(230, 23);
            this.ViewBtn.TabIndex = 6;
            this.ViewBtn.Text = "Просмотр";
            this.ViewBtn.Click += new System.EventHandler(this.ViewBtn_Click);
            // 
            // DeleteBtn
            // 
            this.DeleteBtn.Location = new System.Drawing.Point(3, 220);
            this.DeleteBtn.Name = "DeleteBtn";
            this.DeleteBtn.Size = new System.Drawing.Size(230, 23);
            this.DeleteBtn.TabIndex = 4;
            this.DeleteBtn.Text = "Удалить команду";
            this.DeleteBtn.Click += new System.EventHandler(this.DeleteBtn_Click);
            // 
            // AddChildBtn
            // 
            this.AddChildBtn.Location = new System.Drawing.Point(3, 162);
            this.AddChildBtn.Name = "AddChildBtn";
            this.AddChildBtn.Size = new System.Drawing.Size(230, 23);
            this.AddChildBtn.TabIndex = 3;
            this.AddChildBtn.Text = "Добавить подкоманду";
            this.AddChildBtn.Click += new System.EventHandler(this.AddChildBtn_Click);
            // 
            // AddRootBtn
            // 
            this.AddRootBtn.Location = new System.Drawing.Point(3, 133);
            this.AddRootBtn.Name = "AddRootBtn";
            this.AddRootBtn.Size = new System.Drawing.Size(230, 23);
            this.AddRootBtn.TabIndex = 2;
            this.AddRootBtn.Text = "Добавить команду";
            this.AddRootBtn.Click += new System.EventHandler(this.AddRootBtn_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "Дерево команд";
            // 
            // CommandTreeView
            // 
            this.CommandTreeView.Location = new System.Drawing.Point(3, 27);
            this.CommandTreeView.Name = "CommandTreeView";
            this.CommandTreeView.Size = new System.Drawing.Size(230, 100);
            this.CommandTreeView.TabIndex = 0;
            // 
            // Confirmation
            // 
            this.Confirmation.Controls.Add(this.label4);
            this.Confirmation.Controls.Add(this.radioButton2);
            this.Confirmation.Controls.Add(this.radioButton1);
            this.Confirmation.Location = new System.Drawing.Point(0, 0);
            this.Confirmation.Name = "Confirmation";
            this.Confirmation.Size = new System.Drawing.Size(232, 242);
            this.Confirmation.Text = "Подтверждение";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(3, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(226, 20);
            this.label4.Text = "Выполнение команд";
            // 
            // radioButton2
            // 
            this.radioButton2.Checked = true;
            this.radioButton2.Location = new System.Drawing.Point(7, 53);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(181, 20);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "С подтверждением";
            // 
            // radioButton1
            // 
            this.radioButton1.Location = new System.Drawing.Point(7, 27);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(181, 20);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = false;
            this.radioButton1.Text = "Без подтверждения";
            // 
            // View
            // 
            this.View.Controls.Add(this.button1);
            this.View.Controls.Add(this.HWBtnBox);
            this.View.Controls.Add(this.label5);
            this.View.Controls.Add(this.GetPicturePathBtn);
            this.View.Controls.Add(this.progressBar1);
            this.View.Controls.Add(this.ChangePictureBtn);
            this.View.Controls.Add(this.BackgroundPicturePath);
            this.View.Controls.Add(this.label2);
            this.View.Location = new System.Drawing.Point(0, 0);
            this.View.Name = "View";
            this.View.Size = new System.Drawing.Size(232, 242);
            this.View.Text = "Отображение";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(139, 143);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(94, 21);
            this.button1.TabIndex = 11;
            this.button1.Text = "Сбросить";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // HWBtnBox
            // 
            this.HWBtnBox.Enabled = false;
            this.HWBtnBox.Location = new System.Drawing.Point(7, 143);
            this.HWBtnBox.Name = "HWBtnBox";
            this.HWBtnBox.Size = new System.Drawing.Size(126, 21);
            this.HWBtnBox.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 77);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(230, 63);
            this.label5.Text = "Чтобы задать кнопку для быстрого запуска VELTADEX Stroke, просто нажмите на одну из аппаратных кнопок устройства.";
            // 
            // GetPicturePathBtn
            // 
            this.GetPicturePathBtn.Location = new System.Drawing.Point(212, 27);
            this.GetPicturePathBtn.Name = "GetPicturePathBtn";
            this.GetPicturePathBtn.Size = new System.Drawing.Size(21, 21);
            this.GetPicturePathBtn.TabIndex = 4;
            this.GetPicturePathBtn.Text = "...";
            this.GetPicturePathBtn.Click += new System.EventHandler(this.GetPathBtn_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(3, 54);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(152, 20);
            // 
            // ChangePictureBtn
            // 
            this.ChangePictureBtn.Location = new System.Drawing.Point(161, 54);
            this.ChangePictureBtn.Name = "ChangePictureBtn";
            this.ChangePictureBtn.Size = new System.Drawing.Size(72, 20);
            this.ChangePictureBtn.TabIndex = 2;
            this.ChangePictureBtn.Text = "Сменить";
            this.ChangePictureBtn.Click += new System.EventHandler(this.ChangePictureBtn_Click);
            // 
            // BackgroundPicturePath
            // 
            this.BackgroundPicturePath.Enabled = false;
            this.BackgroundPicturePath.Location = new System.Drawing.Point(3, 27);
            this.BackgroundPicturePath.Name = "BackgroundPicturePath";
            this.BackgroundPicturePath.Size = new System.Drawing.Size(203, 21);
            this.BackgroundPicturePath.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(179, 20);
            this.label2.Text = "Фоновое изображение";
            // 
            // Lock
            // 
            this.Lock.Controls.Add(this.LockScreenBox);
            this.Lock.Controls.Add(this.label3);
            this.Lock.Location = new System.Drawing.Point(0, 0);
            this.Lock.Name = "Lock";
            this.Lock.Size = new System.Drawing.Size(232, 242);
            this.Lock.Text = "Блокировка экрана";
            // 
            // LockScreenBox
            // 
            this.LockScreenBox.Location = new System.Drawing.Point(3, 38);
            this.LockScreenBox.Name = "LockScreenBox";
            this.LockScreenBox.Size = new System.Drawing.Size(230, 20);
            this.LockScreenBox.TabIndex = 1;
            this.LockScreenBox.Text = "Блокировать экран";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(3, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(230, 31);
            this.label3.Text = "Блокировка экрана во время разговора";
            // 
            // About
            // 
            this.About.Controls.Add(this.label9);
            this.About.Controls.Add(this.label8);
            this.About.Controls.Add(this.label7);
            this.About.Controls.Add(this.label6);
            this.About.Controls.Add(this.pictureBox1);
            this.About.Location = new System.Drawing.Point(0, 0);
            this.About.Name = "About";
            this.About.Size = new System.Drawing.Size(240, 245);
            this.About.Text = "О программе";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(7, 149);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(226, 20);
            this.label9.Text = "www.renlemexinc.example";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(7, 129);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(226, 20);
            this.label8.Text = "Copyright (c) 2008 by RenleMex Inc.";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(7, 109);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(140, 20);
            this.label7.Text = "Версия: 0.6.1 beta";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.label6.Location = new System.Drawing.Point(3, 82);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(234, 27);
            this.label6.Text = "VELTADEX Stroke";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(234, 76);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // Option
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.TabControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "Option";
            this.Text = "Stroke option";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Option_Closing);
            this.TabControl.ResumeLayout(false);
            this.Command.ResumeLayout(false);
            this.Confirmation.ResumeLayout(false);
            this.View.ResumeLayout(false);
            this.Lock.ResumeLayout(false);
            this.About.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.TabControl TabControl;
        private System.Windows.Forms.TabPage Command;
        private System.Windows.Forms.TabPage View;
        private System.Windows.Forms.TabPage Lock;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TreeView CommandTreeView;
        private System.Windows.Forms.Button DeleteBtn;
        private System.Windows.Forms.Button AddChildBtn;
        private System.Windows.Forms.Button AddRootBtn;
        private System.Windows.Forms.TextBox BackgroundPicturePath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox LockScreenBox;
        private System.Windows.Forms.Button ChangePictureBtn;
        private System.Windows.Forms.Button GetPicturePathBtn;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.TabPage Confirmation;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.TextBox HWBtnBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button ViewBtn;
        private System.Windows.Forms.TabPage About;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button button1;
    }
}
