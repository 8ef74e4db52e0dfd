/*
 * Drives the installer through its entry point and checks what it leaves in this machine's
 * /Program Files and /Windows folders. SetUp moves any existing install folder, marker file and
 * shortcuts aside under a ".before-test" suffix. TearDown deletes whatever the test produced and
 * moves those back, so each test starts from a clean state and leaves none behind. Which window
 * appears depends only on whether the marker exists; Start records that window's type while
 * passing the caller's steps to Ui.Answer. Installed performs a full install that later tests
 * reinstall or remove.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MobileInstaller;
using NUnit.Framework;

namespace Tests
{
    /// <summary>
    /// The installer (MobileInstaller), started as Program starts it; the phone's
    /// folders (this machine's /Program Files and /Windows) are left as they were found
    /// </summary>
    [TestFixture]
    public class InstallerTests
    {
        const string folder = "/Program Files/VELTADEX/VELTADEX Stroke";
        const string marker = "/Windows/VELTADEX Stroke.info";
        static readonly string[] shortcuts = { "/Windows/StartUp/VELTADEX Stroke.lnk", "/Windows/Start Menu/Programs/VELTADEX Stroke.lnk", "/Windows/Start Menu/Settings/Stroke options.lnk" };
        static readonly string[] phonePaths = { folder, marker, shortcuts[0], shortcuts[1], shortcuts[2] };
        /// <summary>
        /// Folder of the installer assembly; installed files are compared byte for byte with the
        /// ones beside it.
        /// </summary>
        string appPath = Path.GetDirectoryName(typeof(Install).Assembly.Location);
        /// <summary>
        /// Recorded before the test so TearDown removes only parent folders the test itself
        /// created.
        /// </summary>
        bool hadProgramFiles, hadVeltadex;

        [SetUp]
        public void PutAsideWhatIsInstalled()
        {
            hadProgramFiles = Directory.Exists("/Program Files");
            hadVeltadex = Directory.Exists("/Program Files/VELTADEX");
            foreach (string path in phonePaths)
                if (File.Exists(path) || Directory.Exists(path))
                    Directory.Move(path, path + ".before-test");
        }

        [TearDown]
        public void PutBack()
        {
            foreach (string path in phonePaths)
            {
                // Deleting first matters: moving the saved copy back fails while something already
                // exists at the path.
                if (Directory.Exists(path)) Directory.Delete(path, true);
                if (File.Exists(path)) File.Delete(path);
                if (File.Exists(path + ".before-test") || Directory.Exists(path + ".before-test"))
                    Directory.Move(path + ".before-test", path);
            }
            if (!hadVeltadex && Directory.Exists("/Program Files/VELTADEX")) Directory.Delete("/Program Files/VELTADEX", true);
            if (!hadProgramFiles && Directory.Exists("/Program Files")) Directory.Delete("/Program Files", true);
        }

        /// <summary>
        /// Starts the installer as the phone does, answering its windows; returns the first window's type
        /// </summary>
        Type Start(params Func<Form, bool>[] steps)
        {
            Type shown = null;
            // The first step is kept in a local before steps[0] is replaced, so the wrapper calls
            // the caller's step rather than itself.
            Func<Form, bool> first = steps[0];
            steps[0] = form => { shown = form.GetType(); return first(form); };
            Ui.Answer(() => typeof(Install).Assembly.EntryPoint.Invoke(null, null), steps);
            return shown;
        }

        void Installed()
        {
            // Uses No for the second reply where the install test uses Yes, the reply that starts
            // the options program there.
            Start(Ui.Menu(typeof(Install), "menuItem2"), Ui.Reply(DialogResult.No), Ui.Reply(DialogResult.OK));
        }

        static Func<Form, bool> Choose(string radioButton)
        {
            // Acts only on an Uninstall window and returns false for any other; it ticks the named
            // radio button before handing the form to the menuItem2 step.
            return form =>
            {
                if (!(form is Uninstall))
                    return false;
                Ui.Field<RadioButton>(form, radioButton).Checked = true;
                return Ui.Menu(typeof(Uninstall), "menuItem2")(form);
            };
        }

        [Test]
        public void StartPicksTheWindowByTheMarkerAndExitWritesNothing()
        {
            Assert.AreEqual(typeof(Install), Start(Ui.Menu(typeof(Install), "menuItem1")));
            Assert.IsFalse(File.Exists(marker) || Directory.Exists(folder));
            // One byte is enough because the installer only checks that the marker exists.
            File.WriteAllBytes(marker, new byte[] { 1 });
            Assert.AreEqual(typeof(Uninstall), Start(Ui.Menu(typeof(Uninstall), "menuItem1")));
            Assert.IsTrue(File.Exists(marker));
            Assert.IsFalse(Directory.Exists(folder));
        }

        [Test]
        public void InstallWritesEveryFileShortcutsAndMarkerAndStartsStrokeOptions()
        {
            Start(Ui.Menu(typeof(Install), "menuItem2"), Ui.Reply(DialogResult.Yes), Ui.Reply(DialogResult.OK));
            string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            for (int i = 0; i < files.Length; i++)
                files[i] = files[i].Substring(folder.Length + 1);
            // Equivalence ignores order but fails on any missing or extra file.
            CollectionAssert.AreEquivalent(new[] { "VELTADEX Stroke.exe", "Dragon engine (managed).dll", "Stroke options.exe", "config.dat", "background.bmp", "exit.bmp", "Time_bar.bmp", "Strokes/StrokesList.dat", "Strokes/Exit.strk", "Strokes/Collapse.strk" }, files);
            foreach (string name in new[] { "VELTADEX Stroke.exe", "Stroke options.exe", "config.dat", "Strokes/Exit.strk" })
                Assert.AreEqual(File.ReadAllBytes(Path.Combine(appPath, name)), File.ReadAllBytes(Path.Combine(folder, name)), name);
            // Trim drops surrounding whitespace such as a trailing line break, so only the
            // shortcut text is compared.
            Assert.AreEqual("13#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\VELTADEX Stroke.exe\"", File.ReadAllText(shortcuts[0]).Trim());
            Assert.IsTrue(File.Exists(shortcuts[1]));
            Assert.AreEqual("14#\"\\Program Files\\VELTADEX\\VELTADEX Stroke\\Stroke options.exe\"", File.ReadAllText(shortcuts[2]).Trim());
            Assert.IsTrue(File.Exists(marker));

            // "Yes" started the installed Stroke options
            Process options = null;
            // Polls /proc up to 50 times, 100 ms apart, for a process whose command line holds the
            // installed options executable; entries that aren't processes or vanish mid-read throw
            // and are skipped.
            for (int i = 0; i < 50 && options == null; i++, Thread.Sleep(100))
                foreach (string proc in Directory.GetDirectories("/proc"))
                    try
                    {
                        if (File.ReadAllText(proc + "/cmdline").Contains(folder + "/Stroke options.exe"))
                            options = Process.GetProcessById(int.Parse(Path.GetFileName(proc)));
                    }
                    catch (Exception) { }
            Assert.IsNotNull(options);
            // Killing it and waiting for it to exit keeps the started process from outliving the
            // test.
            options.Kill();
            options.WaitForExit();
        }

        [Test]
        public void ReinstallKeepsTheGesturesOnYesAndNotOnNo()
        {
            Installed();
            File.WriteAllText(Path.Combine(folder, "Strokes/0_1.strk"), "a user's gesture");
            // The first Yes answers whether to restore the command set after reinstalling, so the
            // user's gesture file survives.
            Assert.AreEqual(typeof(Uninstall), Start(Ui.Menu(typeof(Uninstall), "menuItem2"), Ui.Reply(DialogResult.Yes), Ui.Reply(DialogResult.No), Ui.Reply(DialogResult.OK)));
            Assert.IsTrue(File.Exists(Path.Combine(folder, "Strokes/0_1.strk")));
            Assert.IsTrue(File.Exists(Path.Combine(folder, "VELTADEX Stroke.exe")));
            Assert.IsTrue(File.Exists(marker));

            // Answering No instead leaves only the three shipped files in Strokes, and the marker
            // stays because this is still a reinstall.
            Start(Ui.Menu(typeof(Uninstall), "menuItem2"), Ui.Reply(DialogResult.No), Ui.Reply(DialogResult.No), Ui.Reply(DialogResult.OK));
            CollectionAssert.AreEquivalent(new[] { "StrokesList.dat", "Exit.strk", "Collapse.strk" }, Array.ConvertAll(Directory.GetFiles(Path.Combine(folder, "Strokes")), Path.GetFileName));
            Assert.IsTrue(File.Exists(marker));
        }

        /// <summary>
        /// A file in use can't be deleted (played by an immutable file): reinstall and removal stop
        /// and say so, before the shortcuts and the marker are gone
        /// </summary>
        [Test]
        public void AFileInUseStopsReinstallAndRemoval()
        {
            Installed();
            string exe = "\"" + Path.Combine(folder, "VELTADEX Stroke.exe") + "\"";
            string refused = "Не удалось удалить файлы VELTADEX Stroke. Закройте VELTADEX Stroke и повторите попытку.";
            // chattr +i makes the file immutable, so deleting it fails even for root.
            Process.Start("chattr", "+i " + exe).WaitForExit();
            try
            {
                // Reinstall asks the restore question first and reports the refusal after it;
                // removal through DeleteRadioBtn reports only the refusal.
                CollectionAssert.AreEqual(new[] { "Восстановить систему команд после переустановки?", refused },
                    Ui.Answer(() => typeof(Install).Assembly.EntryPoint.Invoke(null, null), Ui.Menu(typeof(Uninstall), "menuItem2"), Ui.Reply(DialogResult.Yes), Ui.Reply(DialogResult.OK)));
                CollectionAssert.AreEqual(new[] { refused },
                    Ui.Answer(() => typeof(Install).Assembly.EntryPoint.Invoke(null, null), Choose("DeleteRadioBtn"), Ui.Reply(DialogResult.OK)));
            }
            finally
            {
                // Clearing the flag in finally lets TearDown delete the folder even when an
                // assertion failed.
                Process.Start("chattr", "-i " + exe).WaitForExit();
            }
            // Both stop before touching shortcuts or marker, so all of them remain.
            foreach (string shortcut in shortcuts)
                Assert.IsTrue(File.Exists(shortcut), shortcut);
            Assert.IsTrue(File.Exists(marker));
        }

        [Test]
        public void RemoveLeavesNoFileShortcutOrMarker()
        {
            Installed();
            Assert.AreEqual(typeof(Uninstall), Start(Choose("DeleteRadioBtn"), Ui.Reply(DialogResult.OK)));
            Assert.IsFalse(Directory.Exists(folder));
            foreach (string shortcut in shortcuts)
                Assert.IsFalse(File.Exists(shortcut), shortcut);
            Assert.IsFalse(File.Exists(marker));
            // With the marker gone, the next start shows the Install window again.
            Assert.AreEqual(typeof(Install), Start(Ui.Menu(typeof(Install), "menuItem1")));
        }
    }
}
