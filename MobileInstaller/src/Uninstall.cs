/*
 * Shows the screen for a product that is already installed on a Windows CE device, letting the
 * user either reinstall it or remove it. Everything happens in the "Далее" menu handler, which
 * reads the two radio buttons. It first removes the install folder, the shortcuts and the marker
 * file. For a reinstall, it then writes the program files, images, shortcuts and marker file back
 * out from embedded resources. At the end it can launch the options program through the native
 * CreateProcess. The other menu item only exits the application.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using Stroke;

namespace MobileInstaller
{
    public class Uninstall : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private PictureBox pictureBox1;
        private Label label1;
        private Label label2;
        /// <summary>
        /// RepareRadioBtn starts checked, so reinstall is the default choice. menuItem2_Click reads
        /// its Checked state twice: once to decide whether to ask about keeping gestures, and again
        /// to decide whether to reinstall.
        /// </summary>
        private RadioButton RepareRadioBtn;
        private RadioButton DeleteRadioBtn;

        /// <summary>
        /// Native process creation from Coredll.dll. The ProcessInfo object receives the new
        /// process and thread handles, which the caller closes with SystemCall.CloseHandle. The int
        /// result is not checked by the caller.
        /// </summary>
        [DllImport("Coredll.dll")]
        public static extern int CreateProcess(string strImageName, string strCmdLine, IntPtr pProcessAttributes,
           IntPtr pThreadAttributes, int bInheritsHandle, int wCreationFlags, IntPtr pEnvironment,
           IntPtr pCurrentDir, byte[] bArray, ProcessInfo oProc);

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 240x268 client area with the controls stacked at x=3 and 234 pixels wide. It
        /// attaches the two menu items: menuItem1 exits and menuItem2 runs the chosen action.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Uninstall));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.RepareRadioBtn = new System.Windows.Forms.RadioButton();
            this.DeleteRadioBtn = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Выход";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Далее";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(234, 76);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.label1.Location = new System.Drawing.Point(3, 82);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(234, 27);
            this.label1.Text = "VELTADEX Stroke";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 109);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(234, 47);
            this.label2.Text = "VELTADEX Stroke уже установлен на устройстве. Выберите одно из действий и нажмите \"Далее\".";
            // 
            // RepareRadioBtn
            // 
            this.RepareRadioBtn.Checked = true;
            this.RepareRadioBtn.Location = new System.Drawing.Point(3, 159);
            this.RepareRadioBtn.Name = "RepareRadioBtn";
            this.RepareRadioBtn.Size = new System.Drawing.Size(234, 20);
            this.RepareRadioBtn.TabIndex = 3;
            this.RepareRadioBtn.Text = "Переустановить";
            // 
            // DeleteRadioBtn
            // 
            this.DeleteRadioBtn.Location = new System.Drawing.Point(3, 185);
            this.DeleteRadioBtn.Name = "DeleteRadioBtn";
            this.DeleteRadioBtn.Size = new System.Drawing.Size(234, 20);
            this.DeleteRadioBtn.TabIndex = 4;
            this.DeleteRadioBtn.TabStop = false;
            this.DeleteRadioBtn.Text = "Удалить";
            // 
            // Uninstall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.DeleteRadioBtn);
            this.Controls.Add(this.RepareRadioBtn);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Menu = this.mainMenu1;
            this.Name = "Uninstall";
            this.Text = "VELTADEX Mobile Installer";
            this.ResumeLayout(false);

        }

        public Uninstall()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exits at once without touching any files.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Disabling both radio buttons keeps the choice fixed, because their Checked state is read
        /// again after the deletions.
        /// </summary>
        private void menuItem2_Click(object sender, EventArgs e)
        {
            RepareRadioBtn.Enabled = false;
            DeleteRadioBtn.Enabled = false;
            bool keepStrokes = false;
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();

            if (RepareRadioBtn.Checked)
            {
                // The question is asked only for reinstall. "Yes" sets keepStrokes, which keeps the
                // Strokes folder; for removal keepStrokes stays false.
                if (MessageBox.Show("Восстановить систему команд после переустановки?", "Система команд", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    keepStrokes = true;
                }
            }

            // GetFiles is not recursive, so only the top-level files go and the Strokes subfolder
            // with the user's gestures survives. With keepStrokes false, the whole tree is deleted
            // recursively instead.
            if (keepStrokes)
            {
                try
                {
                    string[] list = Directory.GetFiles("\\Program Files\\VELTADEX\\VELTADEX Stroke\\");
                    foreach (string file in list)
                    {
                        // A file that cannot be deleted (in use) throws and ends the loop. The
                        // catch below then stops before the shortcuts and the marker are removed.
                        File.Delete(file);
                    }
                }
                catch (DirectoryNotFoundException)
                {
                }
                catch (Exception)
                {
                    // On any failure other than a missing folder, the cursor is restored and the
                    // app exits right away. The shortcuts and the marker file are then left in
                    // place, possibly beside a partly deleted folder.
                    Cursor.Current = Cursors.Default;
                    Cursor.Hide();
                    MessageBox.Show("Не удалось удалить файлы VELTADEX Stroke. Закройте VELTADEX Stroke и повторите попытку.");
                    Application.Exit();
                    return;
                }
            }
            else
            {
                try
                {
                    // A missing folder is caught as DirectoryNotFoundException and counted as
                    // already removed, so the shortcuts and marker file are still cleaned up.
                    Directory.Delete("\\Program Files\\VELTADEX\\VELTADEX Stroke\\", true);
                }
                catch (DirectoryNotFoundException)
                {
                }
                catch (Exception)
                {
                    Cursor.Current = Cursors.Default;
                    Cursor.Hide();
                    MessageBox.Show("Не удалось удалить файлы VELTADEX Stroke. Закройте VELTADEX Stroke и повторите попытку.");
                    Application.Exit();
                    return;
                }
            }

            // File.Delete does not throw for an absent file, only for a missing folder. So the
            // English path is tried only when the localized Russian folder does not exist, and an
            // exception from that fallback leaves the handler uncaught.
            try { File.Delete("\\Windows\\Автозагрузка\\VELTADEX Stroke.lnk"); }
            catch (Exception) { File.Delete("\\Windows\\StartUp\\VELTADEX Stroke.lnk"); }

            try { File.Delete("\\Windows\\Главное меню\\Программы\\VELTADEX Stroke.lnk"); }
            catch (Exception) { File.Delete("\\Windows\\Start Menu\\Programs\\VELTADEX Stroke.lnk"); }

            try { File.Delete("\\Windows\\Главное меню\\Настройка\\Stroke options.lnk"); }
            catch (Exception) { File.Delete("\\Windows\\Start Menu\\Settings\\Stroke options.lnk"); }

            // Removes the marker file that the reinstall branch writes back with a single true
            // value.
            File.Delete("\\Windows\\VELTADEX Stroke.info");

            // This is the same choice that set keepStrokes. Reinstall with "No" reaches here with
            // keepStrokes false and rebuilds everything, gestures included.
            if (RepareRadioBtn.Checked)
            {
                // Every embedded payload is loaded into memory before any file is written.
                byte[] strokeExe = MobileInstaller.Properties.Resources.VELTADEX_Stroke;
                byte[] engineDll = MobileInstaller.Properties.Resources.Dragon_engine__managed_;
                byte[] optionsExe = MobileInstaller.Properties.Resources.Stroke_options;
                byte[] configDat = MobileInstaller.Properties.Resources.config;
                byte[] strokesListDat = MobileInstaller.Properties.Resources.StrokesList;
                byte[] _StrkExit = MobileInstaller.Properties.Resources.Exit1;
                byte[] _StrkCollapse = MobileInstaller.Properties.Resources.Collapse;
                Bitmap Background = MobileInstaller.Properties.Resources.background;
                Bitmap exit = MobileInstaller.Properties.Resources.exit;
                Bitmap time_bar = MobileInstaller.Properties.Resources.Time_bar;

                // The folder is created again because the recursive delete above removed it
                // whenever keepStrokes is false.
                Directory.CreateDirectory("\\Program Files\\VELTADEX\\VELTADEX Stroke\\");

                // FileMode.Create truncates any existing file. The program files and config.dat
                // are therefore always replaced, even when gestures are kept.
                FileStream fs = new FileStream(@"\Program Files\VELTADEX\VELTADEX Stroke\VELTADEX Stroke.exe", FileMode.Create, FileAccess.Write, FileShare.Write);
                BinaryWriter aWriter = new BinaryWriter(fs);
                aWriter.Write(strokeExe, 0, strokeExe.Length);
                aWriter.Close();
                fs.Close();

                fs = new FileStream(@"\Program Files\VELTADEX\VELTADEX Stroke\Dragon engine (managed).dll", FileMode.Create, FileAccess.Write, FileShare.Write);
                aWriter = new BinaryWriter(fs);
                aWriter.Write(engineDll, 0, engineDll.Length);
                aWriter.Close();
                fs.Close();

                fs = new FileStream(@"\Program Files\VELTADEX\VELTADEX Stroke\Stroke options.exe", FileMode.Create, FileAccess.Write, FileShare.Write);
                aWriter = new BinaryWriter(fs);
                aWriter.Write(optionsExe, 0, optionsExe.Length);
                aWriter.Close();
                fs.Close();

                fs = new FileStream("\\Program Files\\VELTADEX\\VELTADEX Stroke\\config.dat", FileMode.Create, FileAccess.Write, FileShare.Write);
                aWriter = new BinaryWriter(fs);
                aWriter.Write(configDat, 0, configDat.Length);
                aWriter.Close();
                fs.Close();

                // When keepStrokes is true, the surviving Strokes folder and its files are left
                // exactly as they were. Otherwise the folder is recreated with the default list
                // and the two default gesture files.
                if (!keepStrokes)
                {
                    Directory.CreateDirectory("\\Program Files\\VELTADEX\\VELTADEX Stroke\\Strokes\\");

                    fs = new FileStream("\\Program Files\\VELTADEX\\VELTADEX Stroke\\Strokes\\StrokesList.dat", FileMode.Create, FileAccess.Write, FileShare.Write);
                    aWriter = new BinaryWriter(fs);
                    aWriter.Write(strokesListDat, 0, strokesListDat.Length);
                    aWriter.Close();
                    fs.Close();

                    fs = new FileStream("\\Program Files\\VELTADEX\\VELTADEX Stroke\\Strokes\\Exit.strk", FileMode.Create, FileAccess.Write, FileShare.Write);
                    aWriter = new BinaryWriter(fs);
                    aWriter.Write(_StrkExit, 0, _StrkExit.Length);
                    aWriter.Close();
                    fs.Close();

                    fs = new FileStream("\\Program Files\\VELTADEX\\VELTADEX Stroke\\Strokes\\Collapse.strk", FileMode.Create, FileAccess.Write, FileShare.Write);
                    aWriter = new BinaryWriter(fs);
                    aWriter.Write(_StrkCollapse, 0, _StrkCollapse.Length);
                    aWriter.Close();
                    fs.Close();
                }

                // Each resource Bitmap is copied through a GDI handle (GetHbitmap, then
                // FromHbitmap) and saved as a BMP file. The copies and the three source Bitmaps
                // are then disposed.
                Image ImgSave = System.Drawing.Image.FromHbitmap(Background.GetHbitmap());
                ImgSave.Save(@"\Program Files\VELTADEX\VELTADEX Stroke\background.bmp", System.Drawing.Imaging.ImageFormat.Bmp);
                ImgSave.Dispose();
                ImgSave = System.Drawing.Image.FromHbitmap(exit.GetHbitmap());
                ImgSave.Save(@"\Program Files\VELTADEX\VELTADEX Stroke\exit.bmp", System.Drawing.Imaging.ImageFormat.Bmp);
                ImgSave.Dispose();
                ImgSave = System.Drawing.Image.FromHbitmap(time_bar.GetHbitmap());
                ImgSave.Save(@"\Program Files\VELTADEX\VELTADEX Stroke\Time_bar.bmp", System.Drawing.Imaging.ImageFormat.Bmp);
                ImgSave.Dispose(); Background.Dispose(); exit.Dispose(); time_bar.Dispose();

                try
                {
                    // Opening a file in a missing folder throws, which sends the shortcut to the
                    // English StartUp path. Each shortcut is one text line: a numeric prefix, '#',
                    // and the quoted target path.
                    fs = new FileStream(@"\Windows\Автозагрузка\VELTADEX Stroke.lnk", FileMode.Create, FileAccess.Write, FileShare.Write);
                    StreamWriter sw = new StreamWriter(fs);

                    sw.WriteLine("13#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\VELTADEX Stroke.exe\"");
                    sw.Close(); fs.Close();
                }
                catch (Exception)
                {
                    fs = new FileStream(@"\Windows\StartUp\VELTADEX Stroke.lnk", FileMode.Create, FileAccess.Write, FileShare.Write);
                    StreamWriter sw = new StreamWriter(fs);

                    sw.WriteLine("13#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\VELTADEX Stroke.exe\"");
                    sw.Close(); fs.Close();
                }

                try
                {
                    // This is the same fallback as for the startup entry, but for the Programs
                    // menu, and it uses the same target executable.
                    fs = new FileStream(@"\Windows\Главное меню\Программы\VELTADEX Stroke.lnk", FileMode.Create, FileAccess.Write, FileShare.Write);
                    StreamWriter sw = new StreamWriter(fs);

                    sw.WriteLine("13#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\VELTADEX Stroke.exe\"");
                    sw.Close(); fs.Close();
                }
                catch (Exception)
                {
                    fs = new FileStream(@"\Windows\Start Menu\Programs\VELTADEX Stroke.lnk", FileMode.Create, FileAccess.Write, FileShare.Write);
                    StreamWriter sw = new StreamWriter(fs);

                    sw.WriteLine("13#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\VELTADEX Stroke.exe\"");
                    sw.Close(); fs.Close();
                }

                try
                {
                    // The options shortcut goes to the Settings menu and points at Stroke
                    // options.exe instead of the main executable.
                    fs = new FileStream(@"\Windows\Главное меню\Настройка\Stroke options.lnk", FileMode.Create, FileAccess.Write, FileShare.Write);

                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine("14#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\Stroke options.exe\"");
                    sw.Close(); fs.Close();
                }
                catch (Exception)
                {
                    fs = new FileStream(@"\Windows\Start Menu\Settings\Stroke options.lnk", FileMode.Create, FileAccess.Write, FileShare.Write);
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine("14#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\Stroke options.exe\"");

                    sw.Close(); fs.Close();
                }

                // BinaryWriter.Write(bool) stores one byte, so the marker file is a single byte
                // meaning true.
                fs = new FileStream("\\Windows\\VELTADEX Stroke.info", FileMode.Create, FileAccess.Write, FileShare.Write);
                aWriter = new BinaryWriter(fs);
                aWriter.Write(true);
                aWriter.Close(); fs.Close();

                // The wait cursor is cleared before the question so that the dialog is not shown
                // under a busy cursor.
                Cursor.Current = Cursors.Default;
                Cursor.Hide();
                if (MessageBox.Show("Прежде чем использовать VELTADEX Stroke советуем настроить приложение. Перейти к настройке?", "Настройка", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    ProcessInfo prInfo = new ProcessInfo();
                    // The program starts with an empty command line and no creation flags. Both
                    // returned handles are closed at once, so the installer keeps no hold on the
                    // launched process, which goes on running after Application.Exit.
                    CreateProcess(@"\Program files\VELTADEX\VELTADEX Stroke\Stroke options.exe", "", IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, new byte[128], prInfo);
                    SystemCall.CloseHandle((IntPtr)prInfo.Process);
                    SystemCall.CloseHandle((IntPtr)prInfo.Thread);
                }

                // This message is shown whether or not the options program was started.
                MessageBox.Show("VELTADEX Stroke успешно переустановлен! Советуем перезагрузить устройство перед продолжением работы.");

                Application.Exit();
            }
            else
            {
                // This is the removal path: the deletions above are all it does, so it only
                // restores the cursor, reports success and exits.
                Cursor.Current = Cursors.Default;
                Cursor.Hide();

                MessageBox.Show("VELTADEX Stroke успешно удален! Советуем перезагрузить устройство перед продолжением работы.");

                Application.Exit();
            }
        }
    }
}
