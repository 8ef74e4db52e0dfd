using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Stroke_options
{
    /// <summary>
    /// Окно выбора телефонного номера из контактов телефона
    /// </summary>
    public class ContactSelector : System.Windows.Forms.Form
    {
        /// <summary>
        /// Имя контакта с видом номера, например "Иванов Иван (Мобильный)"; "", если номер не выбран
        /// </summary>
        public string name = "";
        /// <summary>
        /// Выбранный номер; "", если номер не выбран
        /// </summary>
        public string telephoneNumber = "";
        /// <summary>
        /// Имена и номера строк списка
        /// </summary>
        List<string> names = new List<string>();
        List<string> numbers = new List<string>();
        //--------//
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.ListBox ContactListBox;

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
            this.ContactListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // ContactListBox
            // 
            this.ContactListBox.Location = new System.Drawing.Point(0, 0);
            this.ContactListBox.Name = "ContactListBox";
            this.ContactListBox.Size = new System.Drawing.Size(240, 268);
            this.ContactListBox.TabIndex = 0;
            this.ContactListBox.SelectedIndexChanged += new System.EventHandler(this.ContactListBox_SelectedIndexChanged);
            // 
            // ContactSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.ContactListBox);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "ContactSelector";
            this.Text = "Контакты";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Конструктор: строка на каждый номер каждого контакта
        /// </summary>
        public ContactSelector()
        {
            InitializeComponent();
            using (OutlookSession session = new OutlookSession())
            {
                foreach (Contact contact in session.Contacts.Items)
                {
                    AddNumber(contact.FileAs, "Мобильный", contact.MobileTelephoneNumber);
                    AddNumber(contact.FileAs, "Рабочий", contact.BusinessTelephoneNumber);
                    AddNumber(contact.FileAs, "Домашний", contact.HomeTelephoneNumber);
                }
            }
        }

        /// <summary>
        /// Добавляет строку списка, если номер задан
        /// </summary>
        private void AddNumber(string contactName, string kind, string number)
        {
            if (String.IsNullOrEmpty(number))
                return;
            names.Add(contactName + " (" + kind + ")");
            numbers.Add(number);
            ContactListBox.Items.Add(contactName + " (" + kind + "): " + number);
        }

        /// <summary>
        /// Выбор строки: запоминает имя и номер и закрывает окно
        /// </summary>
        private void ContactListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ContactListBox.SelectedIndex < 0)
                return;
            name = names[ContactListBox.SelectedIndex];
            telephoneNumber = numbers[ContactListBox.SelectedIndex];
            Close();
        }
    }
}
