/*
 * Drives the options program's windows through their buttons, tree and dialogs, and checks both
 * what the forms show and what lands in the stroke list, the .strk files, config.dat and
 * background.bmp beside the assembly. Each test starts from files reset by DefaultData, may build
 * a small tree with the Add helper from StrokeTests, then opens Option through Start. Nested
 * dialogs are handled by functions built here, such as Draw and Fill, that recognise their window
 * by type and content, act on it, close it and return whether they did. TearDown disposes every
 * form still open so that no window carries into the next test.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Dragon_engine;
using NUnit.Framework;
using Stroke;
using Stroke_options;

namespace Tests
{
    /// <summary>
    /// Stroke options (Stroke_options), through Option and its dialogs
    /// </summary>
    [TestFixture]
    public class OptionTests
    {
        /// <summary>
        /// The files the options program reads (config, paramFile, the Strokes folder, the
        /// background) sit next to the Option assembly, so the tests write there and not in a temp
        /// folder.
        /// </summary>
        string appPath = Path.GetDirectoryName(typeof(Option).Assembly.Location);
        string Strokes { get { return Path.Combine(appPath, "Strokes"); } }
        /// <summary>
        /// Per-test temp folder for the pictures, made in SetUp and deleted with its contents in
        /// TearDown.
        /// </summary>
        string dir;

        [SetUp]
        public void DefaultData()
        {
            // Stroke files are named parent_id, as the delete test asserts with 0_1.strk and
            // 1_101.strk, so this pattern removes strokes left by earlier tests while keeping
            // StrokesList.dat.
            foreach (string file in Directory.GetFiles(Strokes, "*_*.strk"))
                File.Delete(file);
            StrokeManager.MakeEmptyStrokeListFile(Path.Combine(Strokes, "StrokesList.dat"));
            // Every test starts from the same six-byte config; the start test overwrites it to
            // check that saved settings are loaded.
            File.WriteAllBytes(Path.Combine(appPath, "config.dat"), new byte[] { 1, 0, 0, 0, 0, 0 });
            // The presence of this file alone makes the options program refuse to start, as the
            // first test shows.
            File.Delete(Path.Combine(appPath, "paramFile.dat")); // left by a VELTADEX Stroke test that failed
            // Overwrites with the bundled picture because the picture test replaces
            // background.bmp.
            File.Copy(Path.Combine(appPath, "../../Stroke/data/background.bmp"), Path.Combine(appPath, "background.bmp"), true);
            // The "N" format gives 32 hex digits with no hyphens, so each test gets its own
            // folder.
            dir = Path.Combine(Path.GetTempPath(), "options-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
        }

        [TearDown]
        public void CloseWindows()
        {
            // Disposing a form removes it from Application.OpenForms, and changing that collection
            // while enumerating it directly would throw, so a copy is walked.
            foreach (Form form in new ArrayList(Application.OpenForms))
                form.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A group "Друзья" (ID 1) with a call "Петрова" (101), and a call "Иванов" (2)
        /// </summary>
        void Tree()
        {
            StrokeManager manager = new StrokeManager(Path.Combine(Strokes, "StrokesList.dat"));
            StrokeStructure group = StrokeTests.Add(manager, new RootStroke(), Device.Line(20, 20, 200, 200), new RootStroke(0, 0), "Друзья", "");
            StrokeTests.Add(manager, new CallStroke(), Device.Line(20, 100, 200, 100), new RootStroke(0, 0), "Иванов", "89001234567");
            StrokeTests.Add(manager, new CallStroke(), Device.Line(100, 20, 100, 250), group, "Петрова", "84957654321");
            // SaveEtalons writes the list and the stroke files; Option, created afterwards, shows
            // this saved tree.
            manager.SaveEtalons();
        }

        static Option Start()
        {
            Option option = new Option();
            // Show and not ShowDialog, so the call returns and the test can read and drive the
            // form.
            option.Show();
            return option;
        }

        /// <summary>
        /// Clicks a button, on its tab as the user would
        /// </summary>
        static void Click(Form form, string name)
        {
            Button button = Ui.Field<Button>(form, name);
            // The Tag holds the description while Text holds the type prefix shown in the tree.
            TabPage page = button.Parent as TabPage;
            // PerformClick does nothing for a button that cannot be selected, as one on a hidden
            // tab page is, so its tab is brought to the front first.
            if (page != null)
                ((TabControl)page.Parent).SelectedTab = page;
            button.PerformClick();
        }

        static void Select(Option option, string description)
        {
            TreeView tree = Ui.Field<TreeView>(option, "CommandTreeView");
            foreach (TreeNode node in tree.Nodes)
            {
                // Matches on Tag, so callers pass the bare description; only the top level and one
                // child level are searched, the last match wins, and no match leaves the selection
                // as it was.
                if ((string)node.Tag == description) tree.SelectedNode = node;
                foreach (TreeNode child in node.Nodes)
                    if ((string)child.Tag == description) tree.SelectedNode = child;
            }
        }

        static string[] Nodes(Option option)
        {
            ArrayList texts = new ArrayList();
            foreach (TreeNode node in Ui.Field<TreeView>(option, "CommandTreeView").Nodes)
            {
                // Children get a two-space indent so the asserted arrays show the nesting; deeper
                // levels are not listed.
                texts.Add(node.Text);
                foreach (TreeNode child in node.Nodes)
                    texts.Add("  " + child.Text);
            }
            return (string[])texts.ToArray(typeof(string));
        }

        /// <summary>
        /// Draws the stroke in Stroke_input with the stylus and closes it
        /// </summary>
        static Func<Form, bool> Draw(Point[] points)
        {
            return form =>
            {
                // Any other form is left untouched.
                if (!(form is Stroke_input))
                    return false;
                StrokeTests.Draw(form, points);
                Ui.Close(form);
                return true;
            };
        }

        /// <summary>
        /// CommandSetting fills its list on Activated; the designer's list, there before, has no SMS
        /// </summary>
        static bool Activated(Form form)
        {
            return form is CommandSetting && Ui.Field<ComboBox>(form, "comboBox1").Items.Contains("Новое SMS");
        }

        /// <summary>
        /// Chooses the type in CommandSetting's list, types the name and number or path, and closes it
        /// </summary>
        static Func<Form, bool> Fill(int index, string name, string numberOrPath)
        {
            return form =>
            {
                if (!Activated(form))
                    return false;
                ComboBox combo = Ui.Field<ComboBox>(form, "comboBox1");
                // The type is chosen by position; the tests bear out that at the top level 0 makes
                // a group, 1 a call and 3 an SMS, while under a group 2 makes an SMS.
                combo.SelectedIndex = index;
                Ui.Field<TextBox>(form, "NameBox").Text = name;
                // Holds the phone number or program path; a group is given an empty string.
                Ui.Field<TextBox>(form, "XBox").Text = numberOrPath;
                Ui.Close(form);
                return true;
            };
        }

        [Test]
        public void StartRefusesWhileStrokeRunsElseShowsSavedSettingsAndTree()
        {
            string paramFile = Path.Combine(appPath, "paramFile.dat");
            File.Create(paramFile).Close();
            try
            {
                // Invoking the entry point runs start-up as a real launch would; the one expected
                // message is the refusal, answered with OK.
                CollectionAssert.AreEqual(new[] { "Прежде чем начать настройку, закройте VELTADEX Stroke." },
                    Ui.Answer(() => typeof(Option).Assembly.EntryPoint.Invoke(null, null), Ui.Reply(DialogResult.OK)));
                Application.DoEvents(); // takes the quit message that Application.Exit left for the next loop
                Assert.AreEqual(0, Application.OpenForms.Count, "the refused start opened its window");
            }
            finally
            {
                // In finally so a failing assert still removes the file, which would otherwise
                // make later tests refuse to start.
                File.Delete(paramFile);
            }

            Tree();
            // With these bytes the window must show radioButton1 checked, the lock box checked and
            // button 3, as the three asserts below require.
            File.WriteAllBytes(Path.Combine(appPath, "config.dat"), new byte[] { 0, 1, 3, 0, 0, 0 });
            Option option = Start();
            Assert.IsTrue(Ui.Field<RadioButton>(option, "radioButton1").Checked);
            Assert.IsTrue(Ui.Field<CheckBox>(option, "LockScreenBox").Checked);
            Assert.AreEqual("Кнопка №3", Ui.Field<TextBox>(option, "HWBtnBox").Text);
            CollectionAssert.AreEqual(new[] { "Узел: Друзья", "  Звонок: Петрова", "Звонок: Иванов" }, Nodes(option));
        }

        [Test]
        public void AddCommandRefusesEmptyFieldsAndUsedNames()
        {
            Option option = Start();
            // The first group takes the name that the second attempt below reuses.
            Ui.Answer(() => Click(option, "AddRootBtn"), Draw(Device.Line(20, 20, 200, 200)), Fill(0, "Друзья", ""));
            // The first Fill leaves the number empty and gets the empty-fields message, the second
            // reuses the group's name and gets the name-taken message, and only the third is
            // accepted.
            CollectionAssert.AreEqual(new[] { "Поля не должны быть пустыми!", "Росчерк с таким названием уже существует!" },
                Ui.Answer(() => Click(option, "AddRootBtn"), Draw(Device.Line(20, 100, 200, 100)),
                    Fill(1, "Иванов", ""), Ui.Reply(DialogResult.OK),
                    Fill(1, "Друзья", "89001234567"), Ui.Reply(DialogResult.OK),
                    Fill(1, "Иванов", "89001234567")));
            Ui.Answer(() => Click(option, "AddRootBtn"), Draw(Device.Line(100, 20, 100, 250)), Fill(3, "Петрова SMS", "89169876543"));

            CollectionAssert.AreEqual(new[] { "Узел: Друзья", "Звонок: Иванов", "SMS: Петрова SMS" }, Nodes(option));
            // A new manager reads the list back from disk, so these checks prove the commands were
            // saved and not only shown; IDs 1, 2 and 3 follow the order of adding.
            StrokeManager saved = new StrokeManager(Path.Combine(Strokes, "StrokesList.dat"));
            Assert.IsInstanceOf<RootStroke>(saved.GetStroke(0, 1));
            Assert.AreEqual("89001234567", ((CallStroke)saved.GetStroke(0, 2)).phoneNumber);
            Assert.AreEqual("89169876543", ((SMSStroke)saved.GetStroke(0, 3)).phoneNumber);
            // The stored points are exactly the ones drawn in the stroke window.
            Assert.AreEqual(Device.Line(20, 100, 200, 100), saved.GetStroke(0, 2).arrayPoint);
        }

        [Test]
        public void AddSubCommandOnlyToASelectedGroup()
        {
            Tree();
            Option option = Start();
            // With nothing selected the button only shows the no-command message.
            CollectionAssert.AreEqual(new[] { "Не выбрана команда!" }, Ui.Answer(() => Click(option, "AddChildBtn"), Ui.Reply(DialogResult.OK)));
            Select(option, "Иванов");
            // A call cannot take children, so a second message refuses it.
            CollectionAssert.AreEqual(new[] { "Выбранная команда не является родительским узлом!" }, Ui.Answer(() => Click(option, "AddChildBtn"), Ui.Reply(DialogResult.OK)));
            Select(option, "Друзья");
            Ui.Answer(() => Click(option, "AddChildBtn"), Draw(Device.Line(20, 100, 200, 100)), Fill(2, "Петрова SMS", "89169876543"));

            CollectionAssert.AreEqual(new[] { "Узел: Друзья", "  Звонок: Петрова", "  SMS: Петрова SMS", "Звонок: Иванов" }, Nodes(option));
            // Group 1 already holds child 101, so the new child gets 102.
            StrokeStructure child = new StrokeManager(Path.Combine(Strokes, "StrokesList.dat")).GetStroke(1, 102);
            Assert.AreEqual("89169876543", ((SMSStroke)child).phoneNumber);
        }

        [Test]
        public void ViewShowsTheCommandsStrokeAndSettings()
        {
            Tree();
            Option option = Start();
            Select(option, "Петрова");
            Point[] shown = null;
            string[] fields = null;
            // View opens the stroke window and then the settings window; both handlers only read
            // them and close them.
            Ui.Answer(() => Click(option, "ViewBtn"),
                form =>
                {
                    if (!(form is Stroke_input))
                        return false;
                    shown = ((Stroke_input)form).arrayPoint;
                    Ui.Close(form);
                    return true;
                },
                form =>
                {
                    if (!Activated(form))
                        return false;
                    ComboBox combo = Ui.Field<ComboBox>(form, "comboBox1");
                    // The combo's Text shows the type name, which is what the assertion compares.
                    fields = new[] { Ui.Field<TextBox>(form, "NameBox").Text, combo.Text, Ui.Field<TextBox>(form, "XBox").Text };
                    Ui.Close(form);
                    return true;
                });
            Assert.AreEqual(Device.Line(100, 20, 100, 250), shown);
            CollectionAssert.AreEqual(new[] { "Петрова", "Звонок", "84957654321" }, fields);
        }

        [Test]
        public void DeleteAGroupDeletesItsChildrensFiles()
        {
            Tree();
            Option option = Start();
            Select(option, "Друзья");
            // Yes answers the delete confirmation; the group goes with its child.
            Ui.Answer(() => Click(option, "DeleteBtn"), Ui.Reply(DialogResult.Yes));
            CollectionAssert.AreEqual(new[] { "Звонок: Иванов" }, Nodes(option));
            // The group's file and its child's file are both removed while the unrelated top-level
            // call keeps its file.
            Assert.IsFalse(File.Exists(Path.Combine(Strokes, "0_1.strk")));
            Assert.IsFalse(File.Exists(Path.Combine(Strokes, "1_101.strk")));
            Assert.IsTrue(File.Exists(Path.Combine(Strokes, "0_2.strk")));
        }

        [Test]
        public void SettingsAreSavedWhenTheWindowCloses()
        {
            Option option = Start();
            // Checking radioButton1 is saved as Confirmation false, as asserted below.
            Ui.Field<RadioButton>(option, "radioButton1").Checked = true;
            Ui.Field<CheckBox>(option, "LockScreenBox").Checked = true;
            CollectionAssert.AreEqual(new[] { "Задана аппаратная кнопка №2" },
                Ui.Answer(() => StrokeTests.Raise(option, "OnKeyUp", new KeyEventArgs(Keys.F2)), Ui.Reply(DialogResult.OK)));
            // Closing the window is what writes config.dat here; nothing else in this test saves
            // it.
            option.Close();
            ConfigFile saved = new ConfigFile(Path.Combine(appPath, "config.dat"));
            Assert.IsFalse(saved.Confirmation);
            Assert.IsTrue(saved.LockingScreenInTimeTalk);
            Assert.AreEqual(2u, saved.NumberHardwareButton);

            option = Start();
            // button1 clears the hardware button, saved as 0 on close, after showing its message.
            Ui.Answer(() => Click(option, "button1"), Ui.Reply(DialogResult.OK));
            option.Close();
            Assert.AreEqual(0u, new ConfigFile(Path.Combine(appPath, "config.dat")).NumberHardwareButton);
        }

        [Test]
        public void BackgroundOf240x320IsBlendedWithTimeBarAndExitIcon()
        {
            string broken = Path.Combine(dir, "broken.bmp"), small = Path.Combine(dir, "small.png"), picture = Path.Combine(dir, "picture.png");
            File.WriteAllText(broken, "not a picture");
            // A 100x100 picture opens fine but is refused on size, unlike the text file, which
            // fails to open.
            new Bitmap(100, 100).Save(small, ImageFormat.Png);
            Bitmap background = new Bitmap(240, 320);
            using (Graphics g = Graphics.FromImage(background))
                g.Clear(Color.FromArgb(200, 100, 50));
            background.Save(picture, ImageFormat.Png);

            Option option = Start();
            // The picks are answered in order: the broken file, then the small one, each followed
            // by its error message, then the valid 240x320 picture.
            CollectionAssert.AreEqual(new[] { "Произошла ошибка во время открытия. Выберите другой файл.", "Размер изображения не соответствует 240x320! Выберите другое изображение." },
                Ui.Answer(() => Click(option, "GetPicturePathBtn"),
                    Ui.Pick(broken), Ui.Reply(DialogResult.OK), Ui.Pick(small), Ui.Reply(DialogResult.OK), Ui.Pick(picture)));
            CollectionAssert.AreEqual(new[] { "Изображение сохранено." }, Ui.Answer(() => Click(option, "ChangePictureBtn"), Ui.Reply(DialogResult.OK)));

            // Reading through a MemoryStream keeps the Bitmap from holding background.bmp open,
            // since a Bitmap built from a path keeps its file locked.
            Bitmap saved = new Bitmap(new MemoryStream(File.ReadAllBytes(Path.Combine(appPath, "background.bmp"))));
            // The overlay colours are read from their own files so the expected blend does not
            // hard-code them.
            Color timeBar = new Bitmap(Path.Combine(appPath, "Time_bar.bmp")).GetPixel(10, 5);
            Color exit = new Bitmap(Path.Combine(appPath, "exit.bmp")).GetPixel(15, 15);
            // (10, 60) lies outside both overlays, so the picked colour is kept unchanged.
            Assert.AreEqual(Color.FromArgb(200, 100, 50).ToArgb(), saved.GetPixel(10, 60).ToArgb());
            // The time bar starts at y 114 and weighs 153/255 against 102/255 for the picture;
            // with a bar red of 0 the red would be 200 * 102 / 255 = 80.
            Assert.AreEqual(Color.FromArgb((200 * 102 + timeBar.R * 153) / 255, (100 * 102 + timeBar.G * 153) / 255, (50 * 102 + timeBar.B * 153) / 255).ToArgb(), saved.GetPixel(10, 114 + 5).ToArgb());
            // The exit icon sits at (205, 285) and weighs 192/255 against 63/255; with an icon red
            // of 255 the red would be (12600 + 48960) / 255 = 241 after integer division.
            Assert.AreEqual(Color.FromArgb((200 * 63 + exit.R * 192) / 255, (100 * 63 + exit.G * 192) / 255, (50 * 63 + exit.B * 192) / 255).ToArgb(), saved.GetPixel(205 + 15, 285 + 15).ToArgb());

            // a picture with a palette, picked next, is blended too
            Bitmap indexed = new Bitmap(240, 320, PixelFormat.Format8bppIndexed);
            // Bitmap.Palette returns a copy, so the edited palette has to be assigned back.
            ColorPalette palette = indexed.Palette;
            palette.Entries[0] = Color.FromArgb(20, 40, 60);
            indexed.Palette = palette;
            // The assertion below relies on every pixel of the new bitmap using entry 0.
            indexed.Save(picture = Path.Combine(dir, "indexed.bmp"), ImageFormat.Bmp);
            // Picking a new file replaces the earlier choice before the next save.
            Ui.Answer(() => Click(option, "GetPicturePathBtn"), Ui.Pick(picture));
            CollectionAssert.AreEqual(new[] { "Изображение сохранено." }, Ui.Answer(() => Click(option, "ChangePictureBtn"), Ui.Reply(DialogResult.OK)));
            saved = new Bitmap(new MemoryStream(File.ReadAllBytes(Path.Combine(appPath, "background.bmp"))));
            // An indexed picture is saved blended as well, and outside the overlays it keeps the
            // palette colour.
            Assert.AreEqual(Color.FromArgb(20, 40, 60).ToArgb(), saved.GetPixel(10, 60).ToArgb());
        }
    }
}
