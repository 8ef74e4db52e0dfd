/*
 * A Windows Forms dialog for entering or viewing a stroke command: a name, a type chosen in a
 * combo box, and a phone number or program path. The caller builds it with a ViewType and a
 * StrokeManager. In View mode the caller must also set the public type, description and
 * numberORpath fields first, because Activated reads them into disabled controls. Each activation
 * rebuilds the combo list and sets offset, which turns a combo index into a StrokeType for the
 * change handler, the "..." button and the closing check. Closing checks the fields, rejects a
 * name already in use outside View mode, and writes the results into the public fields for the
 * caller to read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Stroke_options
{
	/// <summary>
	/// Окно задания параметров команды
	/// </summary>
	public class CommandSetting : System.Windows.Forms.Form
	{
        /// <summary>
        /// Описание команды
        /// </summary>
        public string description;
        /// <summary>
        /// Параметр команды
        /// </summary>
        public string numberORpath;
        /// <summary>
        /// Тип команды
        /// </summary>
        public Dragon_engine.StrokeType type;
        /// <summary>
        /// Смещение выбранного тип союманды в комбобоксе
        /// </summary>
        int offset;
        /// <summary>
        /// Тип окна
        /// </summary>
        ViewType view;
        /// <summary>
        /// Библиотека узлов росчерков
        /// </summary>
        Stroke.StrokeManager manager;
        //--------//
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Panel XPanel;
        private System.Windows.Forms.Button XButton;
        private System.Windows.Forms.TextBox XBox;
        private System.Windows.Forms.Label XLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox NameBox;
        private System.Windows.Forms.Label PhoneLabel;

        /// <summary>
        /// InitializeComponent never assigns components, so the null check keeps this from calling
        /// Dispose on null.
        /// </summary>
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
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.XPanel = new System.Windows.Forms.Panel();
            this.PhoneLabel = new System.Windows.Forms.Label();
            this.XButton = new System.Windows.Forms.Button();
            this.XBox = new System.Windows.Forms.TextBox();
            this.XLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.NameBox = new System.Windows.Forms.TextBox();
            this.XPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(234, 20);
            this.label1.Text = "Тип действия";
            // 
            // comboBox1
            // 
            this.comboBox1.Items.Add("Переход на ступеньку ниже");
            this.comboBox1.Items.Add("Звонок");
            this.comboBox1.Items.Add("Запуск приложения");
            this.comboBox1.Location = new System.Drawing.Point(3, 70);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(234, 22);
            this.comboBox1.TabIndex = 1;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // XPanel
            // 
            this.XPanel.Controls.Add(this.PhoneLabel);
            this.XPanel.Controls.Add(this.XButton);
            this.XPanel.Controls.Add(this.XBox);
            this.XPanel.Controls.Add(this.XLabel);
            this.XPanel.Location = new System.Drawing.Point(3, 98);
            this.XPanel.Name = "XPanel";
            this.XPanel.Size = new System.Drawing.Size(234, 68);
            this.XPanel.Visible = false;
            // 
            // PhoneLabel
            // 
            this.PhoneLabel.Location = new System.Drawing.Point(3, 47);
            this.PhoneLabel.Name = "PhoneLabel";
            this.PhoneLabel.Size = new System.Drawing.Size(201, 16);
            this.PhoneLabel.Text = "Образец: 89001234567";
            // 
            // XButton
            // 
            this.XButton.Location = new System.Drawing.Point(210, 23);
            this.XButton.Name = "XButton";
            this.XButton.Size = new System.Drawing.Size(21, 21);
            this.XButton.TabIndex = 2;
            this.XButton.Text = "...";
            this.XButton.Click += new System.EventHandler(this.XButton_Click);
            // 
            // XBox
            // 
            this.XBox.Location = new System.Drawing.Point(3, 23);
            this.XBox.Name = "XBox";
            this.XBox.Size = new System.Drawing.Size(201, 21);
            this.XBox.TabIndex = 1;
            // 
            // XLabel
            // 
            this.XLabel.Location = new System.Drawing.Point(3, 0);
            this.XLabel.Name = "XLabel";
            this.XLabel.Size = new System.Drawing.Size(228, 20);
            this.XLabel.Text = "Путь к приложению";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(234, 20);
            this.label4.Text = "Название";
            // 
            // NameBox
            // 
            this.NameBox.Location = new System.Drawing.Point(3, 23);
            this.NameBox.Name = "NameBox";
            this.NameBox.Size = new System.Drawing.Size(234, 21);
            this.NameBox.TabIndex = 4;
            // 
            // CommandSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.NameBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.XPanel);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "CommandSetting";
            this.Text = "Параметры команды";
            this.Activated += new System.EventHandler(this.CommandSetting_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CommandSetting_Closing);
            this.XPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="vt">тип окна</param>
        /// <param name="mng">библиотека узлов росчерков</param>
        public CommandSetting(ViewType vt,Stroke.StrokeManager mng)
        {
            // The three items added by InitializeComponent are cleared and replaced on every
            // activation, so the list the user sees comes from CommandSetting_Activated.
            InitializeComponent();
            // view picks the combo list and offset on activation. manager is used only on closing,
            // to look for a stroke with the same name.
            view = vt; manager = mng;
            
            
        }
        /// <summary>
        /// Обработчик выбора значения в комбобоксе 
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index plus offset gives the command type, so the list order must match the
            // enum order. With offset 1, index 1 maps to StrokeType.Call.
            switch ((Dragon_engine.StrokeType)(comboBox1.SelectedIndex+offset))
            {
                // A group holds no number or path, so the whole parameter panel is hidden.
                case Dragon_engine.StrokeType.Root: //Переход на ступеньку ниже
                XPanel.Visible = false;
                break;
                case Dragon_engine.StrokeType.Call: //Звонок
                // For a number, the sample-format label is shown under the text box.
                XLabel.Text = "Телефонный номер";
                PhoneLabel.Visible = true;
                XPanel.Visible = true;
                break;
                case Dragon_engine.StrokeType.SMS: //Новое SMS
                XLabel.Text = "Телефонный номер";
                PhoneLabel.Visible = true;
                XPanel.Visible = true;
                break;
                case Dragon_engine.StrokeType.Launch: //Запаск программы
                // For a program, the sample label is hidden and the button opens a file picker
                // instead.
                XLabel.Text = "Путь к приложению";
                PhoneLabel.Visible = false;
                XPanel.Visible = true;
                break;
            }
        }

        /// <summary>
        /// Обработчик закрытия окна
        /// </summary>
        private void CommandSetting_Closing(object sender, CancelEventArgs e)
        {
            
            // A group (Root) needs only a name. Every other type also needs the parameter
            // field filled.
            if ((Dragon_engine.StrokeType)(comboBox1.SelectedIndex
                +offset) == Dragon_engine.StrokeType.Root)
            {
                // A group needs only a name, so only NameBox is checked.
                if (String.Compare(NameBox.Text,"")==0)
                {
                    MessageBox.Show("Поля не должны быть пустыми!");
                    e.Cancel = true;
                    return;
                }
                
            }
            else
            {
                if ((String.Compare(NameBox.Text, "") == 0) 
                    || (String.Compare(XBox.Text, "") == 0))
                {
                    MessageBox.Show("Поля не должны быть пустыми!");
                    e.Cancel = true;
                    return;
                }
            }
            // In View mode the controls were filled from the public fields and disabled, so the
            // duplicate check and the writing of description and type are skipped. numberORpath is
            // still copied below.
            if (view != ViewType.View)
            {
                uint id1, id2;
                // FindStroke returns two ids; only when both are zero is the name taken as unused.
                manager.FindStroke(NameBox.Text, out id1, out id2);
                if ((id1 != 0) || (id2 != 0))
                {
                    MessageBox.Show("Росчерк с таким названием уже существует!");
                    e.Cancel = true;
                    return;
                }
                description = NameBox.Text;
                // The type uses the offset of the current list. Under AddChild, offset is 2, so
                // index 0 is stored as type value 2.
                type = (Dragon_engine.StrokeType)(comboBox1.SelectedIndex + offset); 
            }
            // This is copied for a group too, where XBox is hidden and holds whatever text it had.
            numberORpath = XBox.Text;
        }

        /// <summary>
        /// Обработчик активизации окна формы
        /// </summary>
        private void CommandSetting_Activated(object sender, EventArgs e)
        {
            // Activated fires again whenever the form regains focus, such as after the contact or
            // file dialog closes. The selection is saved before the list is rebuilt so it can be
            // put back.
            int oldSelect=comboBox1.SelectedIndex;
            comboBox1.Items.Clear();
            //для представления
            if (view == ViewType.View)
            {
                comboBox1.Items.Add("Переход на ступеньку ниже");
                comboBox1.Items.Add("Звонок");
                comboBox1.Items.Add("Запуск приложения");
                comboBox1.Items.Add("Новое SMS");
                
                // Index type minus one is the inverse of index plus offset when offset is 1, so
                // type must be set before the form is shown.
                comboBox1.SelectedIndex = (int)type - 1; 
                offset = 1;
                NameBox.Text = description;
                // In View mode the dialog is read-only: name, type and parameter are all disabled.
                NameBox.Enabled = false; comboBox1.Enabled = false;
                switch (type)
                {
                    case Dragon_engine.StrokeType.Root:
                        XPanel.Visible = false;
                        break;
                    case Dragon_engine.StrokeType.Call:
                        XLabel.Text = "Телефонный номер";
                        // The picker button is hidden, so the parameter cannot be replaced while
                        // viewing.
                        XButton.Visible = false;
                        PhoneLabel.Visible = false;
                        XPanel.Visible = true;
                        break;
                    case Dragon_engine.StrokeType.SMS:
                        XLabel.Text = "Телефонный номер";
                        XButton.Visible = false;
                        PhoneLabel.Visible = false;
                        XPanel.Visible = true;
                        break;
                    case Dragon_engine.StrokeType.Launch:
                        XLabel.Text = "Путь к приложению";
                        XButton.Visible = false;
                        PhoneLabel.Visible = false;
                        XPanel.Visible = true;
                        break;
                }
                XBox.Text = numberORpath;
                XBox.Enabled = false;
                
                return;
            }
            
            // Outside AddChild the list starts with the main node entry and offset is 1. Under
            // AddChild that entry is left out and offset is 2, so later entries keep their types.
            // For example, "Звонок" is index 1 plus 1, or index 0 plus 2.
            if (view != ViewType.AddChild)
            {
                comboBox1.Items.Add("Главный узел");
            }
            comboBox1.Items.Add("Звонок");
            comboBox1.Items.Add("Запуск приложения");
            comboBox1.Items.Add("Новое SMS");
            // After Clear there may be no earlier selection (-1), so the first entry is chosen.
            if (oldSelect == -1) { comboBox1.SelectedIndex = 0; }
            else { comboBox1.SelectedIndex = oldSelect; }
            XLabel.Text = "Телефонный номер";
            XPanel.Visible = true;
            if (view == ViewType.AddChild) { offset = 2; }
            else { offset = 1; }
            // offset gets its value only after the selection was set, so the handler is called
            // once more to lay out the panel with the right offset.
            comboBox1_SelectedIndexChanged(sender, e);
           
        }
        /// <summary>
        /// Обработчик нажатия кнопки ...
        /// </summary>
        private void XButton_Click(object sender, EventArgs e)
        {
            int oldSelect = comboBox1.SelectedIndex;
            // The wait cursor covers the loading of the contact selector.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();
            switch ((Dragon_engine.StrokeType)(comboBox1.SelectedIndex + offset))
            {
                case Dragon_engine.StrokeType.Call: //Звонок
                    Stroke_options.ContactSelector cs = new Stroke_options.ContactSelector();
                    cs.ShowDialog();
                    // The selected number fills the parameter, and the contact name becomes the
                    // stroke name below.
                    XBox.Text = cs.telephoneNumber;
                    // Reselecting the index mapped to Call makes the handler reset the panel for
                    // a phone number. The index saved at the start is restored after the switch.
                    comboBox1.SelectedIndex = (int)Dragon_engine.StrokeType.Call - offset;
                    NameBox.Text = cs.name;
                    cs.Dispose();
                    break;
                case Dragon_engine.StrokeType.SMS:
                    Stroke_options.ContactSelector ca = new Stroke_options.ContactSelector();
                    ca.ShowDialog(); 
                    XBox.Text = ca.telephoneNumber;
                    // As in the Call branch, the Call index is selected here, and the saved index
                    // is put back after the switch.
                    comboBox1.SelectedIndex = (int)Dragon_engine.StrokeType.Call - offset;
                    //изменим название
                    if (ca.name.IndexOf("Мобильный") != -1)
                    {
                        ca.name=ca.name.Replace("Мобильный","SMS на мобильный");
                    }
                    else
                        if (ca.name.IndexOf("Рабочий") != -1)
                        {
                            ca.name = ca.name.Replace("Рабочий", "SMS на рабочий");
                        }
                        else 
                            if (ca.name.IndexOf("Домашний") != -1)
                            {
                                ca.name = ca.name.Replace("Домашний", "SMS на домашний");
                            }

                    NameBox.Text = ca.name;
                    ca.Dispose();
                    break;
                case Dragon_engine.StrokeType.Launch: //Запаск программы
                    Stroke_options.ExecutableFileSelector efs = new Stroke_options.ExecutableFileSelector();
                    efs.AddExtensionForFiltering(".exe");
                    // The cursor is reset before the file dialog opens, since the user works
                    // inside it.
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    Cursor.Hide();
                    DialogResult dr = efs.ShowDialog();
                    // On cancel, both text boxes keep their earlier text.
                    if (dr == DialogResult.OK)
                    {
                        // The name is the file name without folder or extension. For example,
                        // "\Programs\tool.exe" gives "tool".
                        NameBox.Text = System.IO.Path.GetFileNameWithoutExtension(efs.fileName);
                        XBox.Text = efs.fileName;
                    }
                    efs.Dispose();
                    break;

            }
            // Restoring a different index raises the change handler again, so the panel ends up
            // matching the type the user had selected.
            comboBox1.SelectedIndex = oldSelect;
        }
	}
}
