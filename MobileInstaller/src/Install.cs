/*
 * Sets up the first-install screen and, on one menu command, copies the embedded program onto the
 * device. The constructor builds the controls and hooks the two soft-menu items to their handlers.
 * The exit handler only closes the app, while the other runs every step synchronously on the UI
 * thread. The step order matters: each folder the handler creates exists before files go into it,
 * the shortcuts follow the files they point at, and the marker file comes last. The paths and
 * shortcut names match those the Uninstall form deletes or rewrites, so a change to one should be
 * mirrored in the other.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using Stroke;

namespace MobileInstaller
{
    /// <summary>
    /// First-run installer. A single "Далее" unpacks the app, engine, settings tool, config,
    /// default gestures and images, then adds shortcuts and the installed marker.
    /// </summary>
    public class Install : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        /// <summary>
        /// Labelled Выход; its handler closes the app without writing anything.
        /// </summary>
        private MenuItem menuItem1;
        /// <summary>
        /// Labelled Далее; its handler performs the whole install.
        /// </summary>
        private MenuItem menuItem2;
        private Label label1;
        private PictureBox pictureBox1;
        private Label label2;
    
        /// <summary>
        /// This is the same Coredll.dll import used by Uninstall. The launch result is ignored.
        /// </summary>
        [DllImport("Coredll.dll")]
        public static extern int CreateProcess(string strImageName, string strCmdLine, IntPtr pProcessAttributes,
            IntPtr pThreadAttributes, int bInheritsHandle, int wCreationFlags, IntPtr pEnvironment,
            IntPtr pCurrentDir, byte[] bArray, ProcessInfo oProc);

        public Install()
        {
            // Builds the controls and wires both menu handlers, so it has to run before the form
            // is shown.
            InitializeComponent();
        }

        /// <summary>
        /// Кнопка "Выход"
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            // Exits without touching any files on the device.
            Application.Exit();
        }

        /// <summary>
        /// Кнопка "Далее"
        /// </summary>
        private void menuItem2_Click(object sender, EventArgs e)
        {
            // The wait cursor stays until just before the first question, since all writes run
            // synchronously on the UI thread.
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();

            //Ресурсы

            byte[] strokeExe = MobileInstaller.Properties.Resources.VELTADEX_Stroke;
            // Every resource is loaded before anything is written, so a missing resource throws
            // before any file is created.
            byte[] engineDll = MobileInstaller.Properties.Resources.Dragon_engine__managed_;
            byte[] optionsExe = MobileInstaller.Properties.Resources.Stroke_options;
            byte[] configDat = MobileInstaller.Properties.Resources.config;
            byte[] strokesListDat = MobileInstaller.Properties.Resources.StrokesList;
            byte[] _StrkExit = MobileInstaller.Properties.Resources.Exit1;
            byte[] _StrkCollapse = MobileInstaller.Properties.Resources.Collapse;
            // The three bitmaps are kept until all of them have been saved, and are then disposed
            // together further down.
            Bitmap Background = MobileInstaller.Properties.Resources.background;
            Bitmap exit = MobileInstaller.Properties.Resources.exit;
            Bitmap time_bar = MobileInstaller.Properties.Resources.Time_bar;

            //Установка

            Directory.CreateDirectory("\\Program Files\\VELTADEX\\VELTADEX Stroke\\");

            // FileMode.Create overwrites files left from an earlier install.
            FileStream fs = new FileStream(@"\Program Files\VELTADEX\VELTADEX Stroke\VELTADEX Stroke.exe", FileMode.Create, FileAccess.Write, FileShare.Write);
            // Write(byte[], int, int) copies the raw bytes with no length prefix, so the file on
            // disk is byte-for-byte the resource.
            BinaryWriter aWriter = new BinaryWriter(fs);
            aWriter.Write(strokeExe, 0, strokeExe.Length);
            // Each writer and stream is closed before the next file is opened. An exception on any
            // file aborts the rest of the install, because none of these writes are caught.
            aWriter.Close();
            fs.Close();

            // The engine DLL is placed in the same folder as the exe.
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

            // Because of FileMode.Create, running the installer again replaces any settings saved
            // in config.dat with the packaged defaults.
            fs = new FileStream("\\Program Files\\VELTADEX\\VELTADEX Stroke\\config.dat", FileMode.Create, FileAccess.Write, FileShare.Write);
            aWriter = new BinaryWriter(fs);
            aWriter.Write(configDat, 0, configDat.Length);
            aWriter.Close();
            fs.Close();

            // Strokes has to exist before the gesture list and the default gesture files are
            // written into it.
            Directory.CreateDirectory("\\Program Files\\VELTADEX\\VELTADEX Stroke\\Strokes\\");

            // Only these three gesture files are written. Any other files already in Strokes are
            // left as they are, while these three are replaced.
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

            // The bitmaps are re-encoded as BMP through an HBITMAP rather than copied as raw
            // bytes.
            Image ImgSave = System.Drawing.Image.FromHbitmap(Background.GetHbitmap());
            // ImageFormat.Bmp fixes the on-disk format regardless of how the resource was stored.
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
                // The localized startup folder is tried first. If opening the file throws, the
                // English "StartUp" folder is used. A failure there is not caught.
                fs = new FileStream(@"\Windows\Автозагрузка\VELTADEX Stroke.lnk", FileMode.Create, FileAccess.Write, FileShare.Write);
                StreamWriter sw = new StreamWriter(fs);

                // After C# escaping, the file holds one text line: 13#, then the exe path in
                // double quotes, then the line break added by WriteLine.
                sw.WriteLine("13#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\VELTADEX Stroke.exe\"");
                sw.Close(); fs.Close();
            }
            catch (Exception)
            {
                // If this fallback also throws, the exception leaves the handler, so the later
                // shortcuts and the marker file are never written.
                fs = new FileStream(@"\Windows\StartUp\VELTADEX Stroke.lnk", FileMode.Create, FileAccess.Write, FileShare.Write);
                StreamWriter sw = new StreamWriter(fs);

                sw.WriteLine("13#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\VELTADEX Stroke.exe\"");
                sw.Close(); fs.Close();
            }

            try
            {
                // Program-menu shortcut, with the same content and the same localized-then-English
                // fallback as the startup one.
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
                // The settings-tool shortcut goes under the settings menu, with its own number
                // prefix.
                fs = new FileStream(@"\Windows\Главное меню\Настройка\Stroke options.lnk", FileMode.Create, FileAccess.Write, FileShare.Write);

                StreamWriter sw = new StreamWriter(fs);

                sw.WriteLine("14#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\Stroke options.exe\"");
                sw.Close(); fs.Close();
            }
            catch (Exception)
            {
                // English settings folder, used when the localized one cannot be opened. An error
                // here is not caught.
                fs = new FileStream(@"\Windows\Start Menu\Settings\Stroke options.lnk", FileMode.Create, FileAccess.Write, FileShare.Write);
                StreamWriter sw = new StreamWriter(fs);
                sw.WriteLine("14#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\Stroke options.exe\"");

                sw.Close(); fs.Close();
            }

            // Marker file holding one boolean true. It is written last, after every file and
            // shortcut.
            fs = new FileStream("\\Windows\\VELTADEX Stroke.info", FileMode.Create, FileAccess.Write, FileShare.Write);
            aWriter = new BinaryWriter(fs);
            // Write(bool) stores a single byte, 1 for true, so the marker is one byte long.
            aWriter.Write(true);
            aWriter.Close(); fs.Close();

            Cursor.Current = Cursors.Default;
            // The cursor is restored before the questions so the wait cursor does not sit over the
            // dialogs.
            Cursor.Hide();
            // MessageBoxDefaultButton.Button1 makes Yes the default answer.
            if (MessageBox.Show("Прежде чем использовать VELTADEX Stroke советуем настроить приложение. Перейти к настройке?", "Настройка", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                // CreateProcess fills this object with the new process and thread handles, which
                // are read right after the call.
                ProcessInfo prInfo = new ProcessInfo();
                // Launches Stroke options.exe and continues at once. The process is not awaited
                // and its result is not checked.
                CreateProcess(@"\Program files\VELTADEX\VELTADEX Stroke\Stroke options.exe", "", IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, new byte[128], prInfo);
                // Closing these handles only releases the installer's references; the settings
                // tool keeps running.
                SystemCall.CloseHandle((IntPtr)prInfo.Process);
                SystemCall.CloseHandle((IntPtr)prInfo.Thread);
            }

            // Shown whether or not the settings tool was launched.
            MessageBox.Show("VELTADEX Stroke успешно установлен! Советуем перезагрузить устройство перед продолжением работы.");

            // Ends the message loop, so the install form closes after a single run.
            Application.Exit();

        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it exists and the call comes from Dispose rather
            // than from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup. label1's text and the picture come from the form's resource file,
        /// and the menu items are added to mainMenu1 in order, Выход first, then Далее.
        /// AutoScaleMode.Dpi with 96-DPI base dimensions rescales the 240 by 268 layout on denser
        /// screens.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Install));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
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
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 122);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(234, 120);
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(234, 76);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.label2.Location = new System.Drawing.Point(3, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(234, 27);
            this.label2.Text = "VELTADEX Stroke";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Install
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.Name = "Install";
            this.Text = "VELTADEX Mobile Installer";
            this.ResumeLayout(false);

        }
    }
}
