/*
 * Exercises the stroke program directly: its main window, gesture analysis in
 * StrokeLogic.AnalysisCommand, StrokeManager's list and ID rules, ConfigFile's round trip and the
 * shape matching in Dragon.TestAnalysis. Most tests work in a fresh temp folder holding an empty
 * stroke list and config, build a fixed tree through Add and Tree, and feed drawn point arrays to
 * the analysis, checking what it returns, the group it leaves in root and the text captured while
 * it runs. Tests that open MainForm use the files next to the assembly, since the window works
 * with paramFile.dat and config.dat there. Add, Raise and Draw are shared with the options tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dragon_engine;
using NUnit.Framework;
using Stroke;

namespace Tests
{
    /// <summary>
    /// VELTADEX Stroke (Stroke), and the rules its gestures rest on
    /// </summary>
    [TestFixture]
    public class StrokeTests
    {
        string dir;
        /// <summary>
        /// MainForm works with paramFile.dat and config.dat in this folder and not in dir.
        /// </summary>
        string appPath = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);

        [SetUp]
        public void MakeFolder()
        {
            dir = Path.Combine(Path.GetTempPath(), "stroke-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Each test starts with no strokes of its own.
            StrokeManager.MakeEmptyStrokeListFile(Path.Combine(dir, "StrokesList.dat"));
            // A first byte of 0 leaves confirmation off; the confirmation test writes 1 to turn it
            // on.
            File.WriteAllBytes(Path.Combine(dir, "config.dat"), new byte[] { 0, 0, 0, 0, 0, 0 });
        }

        [TearDown]
        public void DropFolder()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Adds a command as Stroke options does: CreateStroke, then its name and number or path
        /// </summary>
        internal static StrokeStructure Add(StrokeManager manager, StrokeStructure kind, Point[] points, StrokeStructure parent, string description, string parameter)
        {
            // CreateStroke takes the stroke by ref and gives it its IDs; it returns false,
            // stopping the test here, when the parent is not a group.
            Assert.IsTrue(manager.CreateStroke(ref kind, points, parent));
            // Fields set after creation are only written to disk by a later SaveEtalons.
            kind.description = description;
            if (kind is CallStroke) ((CallStroke)kind).phoneNumber = parameter;
            if (kind is SMSStroke) ((SMSStroke)kind).phoneNumber = parameter;
            // Only the field of the matching type is set, so a group ignores the parameter.
            if (kind is LaunchStroke) ((LaunchStroke)kind).applicationPath = parameter;
            return kind;
        }

        /// <summary>
        /// Top level: call (right), program (down), group (diagonal) with SMS (right) and call (down)
        /// </summary>
        StrokeManager Tree(string program)
        {
            // The top-level strokes get IDs 1, 2 and 3, and the group's children 301 and 302.
            StrokeManager manager = new StrokeManager(Path.Combine(dir, "StrokesList.dat"));
            Add(manager, new CallStroke(), Device.Line(20, 100, 200, 100), new RootStroke(0, 0), "Иванов Иван (Мобильный)", "89001234567");
            Add(manager, new LaunchStroke(), Device.Line(100, 20, 100, 250), new RootStroke(0, 0), "Программа", program);
            StrokeStructure group = Add(manager, new RootStroke(), Device.Line(20, 20, 200, 200), new RootStroke(0, 0), "Друзья", "");
            Add(manager, new SMSStroke(), Device.Line(20, 100, 200, 100), group, "Петрова Анна (SMS на мобильный)", "89169876543");
            Add(manager, new CallStroke(), Device.Line(100, 20, 100, 250), group, "Петрова Анна (Домашний)", "84957654321");
            manager.SaveEtalons();
            // A new manager reads the saved file, so tests see what was stored and not the objects
            // built above.
            return new StrokeManager(Path.Combine(dir, "StrokesList.dat"));
        }

        internal static void Raise(Form form, string method, EventArgs e)
        {
            // The On* handlers are protected, so they are found by reflection on the exact
            // argument type; a missing method makes GetMethod return null and the Invoke throw.
            form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null).Invoke(form, new object[] { e });
        }

        /// <summary>
        /// Draws a stroke on the window as the stylus does: down, moves, up
        /// </summary>
        internal static void Draw(Form form, Point[] points)
        {
            // A one-point array raises no moves, just down and up at the same point; an empty
            // array throws.
            Raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, points[0].X, points[0].Y, 0));
            for (int i = 1; i < points.Length; i++)
                Raise(form, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, points[i].X, points[i].Y, 0));
            Raise(form, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, points[points.Length - 1].X, points[points.Length - 1].Y, 0));
        }

        [Test]
        public void StartShowsBackgroundAndHoldsParamFileWhileRunning()
        {
            MainForm form = new MainForm();
            form.Show();
            Assert.AreEqual(new Size(240, 320), form.BackgroundImage.Size);
            Assert.IsTrue(File.Exists(Path.Combine(appPath, "paramFile.dat")));
            form.Close();
            Assert.IsFalse(File.Exists(Path.Combine(appPath, "paramFile.dat")));
        }

        [Test]
        public void CallGestureDialsItsNumber()
        {
            StrokeManager manager = Tree("");
            RootStroke root = null;
            // A null root means no group is waiting for its second stroke.
            string said = Device.Output(() =>
                Assert.AreEqual(ResAnalysisCommand.NULL, StrokeLogic.AnalysisCommand(IntPtr.Zero, Device.Line(30, 120, 180, 110, 4), new ConfigFile(Path.Combine(dir, "config.dat")), manager, ref root)));
            StringAssert.Contains("Phone.Talk: 89001234567", said);
            StringAssert.Contains("command 0", said);
        }

        [Test]
        public void ConfirmationAsksFirstAndNoSkipsAndNoGesturesIsSaid()
        {
            // Turns on confirmation before the config is read.
            File.WriteAllBytes(Path.Combine(dir, "config.dat"), new byte[] { 1, 0, 0, 0, 0, 0 });
            ConfigFile cnfFile = new ConfigFile(Path.Combine(dir, "config.dat"));
            StrokeManager manager = Tree("");
            RootStroke root = null;
            Point[] call = Device.Line(30, 120, 180, 110, 4);
            string said = Device.Output(() => CollectionAssert.AreEqual(new[] { "Набрать абоненту Иванов Иван (Мобильный)?" },
                Ui.Answer(() => StrokeLogic.AnalysisCommand(IntPtr.Zero, call, cnfFile, manager, ref root), Ui.Reply(DialogResult.No))));
            StringAssert.DoesNotContain("Phone.Talk", said);
            said = Device.Output(() => Ui.Answer(() => StrokeLogic.AnalysisCommand(IntPtr.Zero, call, cnfFile, manager, ref root), Ui.Reply(DialogResult.Yes)));
            StringAssert.Contains("Phone.Talk: 89001234567", said);

            // With the list emptied, a new manager has no strokes at all and the analysis only
            // reports that none are set.
            StrokeManager.MakeEmptyStrokeListFile(Path.Combine(dir, "StrokesList.dat"));
            CollectionAssert.AreEqual(new[] { "Вы не задали еще ни одного росчерка!" },
                Ui.Answer(() => StrokeLogic.AnalysisCommand(IntPtr.Zero, call, cnfFile, new StrokeManager(Path.Combine(dir, "StrokesList.dat")), ref root), Ui.Reply(DialogResult.OK)));
        }

        [Test]
        public void ProgramGestureStartsProgram()
        {
            string started = Path.Combine(dir, "started");
            string program = Path.Combine(dir, "Program.sh");
            // The script creates the marker file when it runs, which proves the program was
            // started.
            File.WriteAllText(program, "#!/bin/sh\ntouch '" + started + "'\n");
            // chmod and a shell script mean this test needs a Unix-like host.
            System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();
            // Stored program paths use backslashes, as the calc.exe path in the read-back test
            // does.
            StrokeManager manager = Tree(program.Replace('/', '\\'));
            RootStroke root = null;
            StrokeLogic.AnalysisCommand(IntPtr.Zero, Device.Line(90, 30, 95, 200, 3), new ConfigFile(Path.Combine(dir, "config.dat")), manager, ref root);
            // Polls for up to 50 times 100 ms, five seconds, since the program starts on its own
            // and may finish later.
            for (int i = 0; i < 50 && !File.Exists(started); i++)
                Thread.Sleep(100);
            Assert.IsTrue(File.Exists(started));
        }

        [Test]
        public void GroupGestureThenChildGestureRunsTheChild()
        {
            StrokeManager manager = Tree("");
            ConfigFile cnfFile = new ConfigFile(Path.Combine(dir, "config.dat"));
            RootStroke root = null;
            // The diagonal matches the group, so the analysis asks for a second stroke and leaves
            // the group in root.
            Assert.AreEqual(ResAnalysisCommand.NeedTwoStroke, StrokeLogic.AnalysisCommand(IntPtr.Zero, Device.Line(25, 30, 150, 160, 3), cnfFile, manager, ref root));
            Assert.AreEqual("Друзья", root.description);
            // The same rightward stroke that would dial the top-level call is matched against the
            // group's children, so the SMS child runs instead.
            string said = Device.Output(() =>
                Assert.AreEqual(ResAnalysisCommand.NULL, StrokeLogic.AnalysisCommand(IntPtr.Zero, Device.Line(30, 120, 180, 110, 4), cnfFile, manager, ref root)));
            StringAssert.Contains("SMS to 89169876543", said);
            StringAssert.DoesNotContain("Phone.Talk", said);
        }

        [Test]
        public void StrokeFromExitIconCollapsesOrCloses()
        {
            MainForm form = new MainForm();
            form.Show();
            // A leftward stroke that starts on the exit icon only collapses the window.
            string said = Device.Output(() => Draw(form, Device.Line(220, 300, 110, 298, 2)));
            StringAssert.Contains("command 0", said);
            Assert.IsFalse(form.IsDisposed);
            // An upward stroke from the icon closes the window, which also removes paramFile.dat.
            Draw(form, Device.Line(220, 300, 218, 190, 2));
            Assert.IsTrue(form.IsDisposed);
            Assert.IsFalse(File.Exists(Path.Combine(appPath, "paramFile.dat")));
        }

        [Test]
        public void ChosenHardwareButtonShowsTheWindow()
        {
            string config = Path.Combine(appPath, "config.dat");
            // config.dat beside the assembly is shared with other tests, so its bytes are restored
            // in finally.
            byte[] saved = File.ReadAllBytes(config);
            File.WriteAllBytes(config, new byte[] { 1, 0, 2, 0, 0, 0 });
            try
            {
                MainForm form = new MainForm();
                form.Show();
                // F1 is not the chosen button, so nothing is said.
                Assert.AreEqual("", Device.Output(() => Raise(form, "OnKeyUp", new KeyEventArgs(Keys.F1))));
                StringAssert.Contains("command 5", Device.Output(() => Raise(form, "OnKeyUp", new KeyEventArgs(Keys.F2))));
                form.Close();
            }
            finally
            {
                File.WriteAllBytes(config, saved);
            }
        }

        [Test]
        public void SavedTreeIsReadBackByANewManager()
        {
            StrokeManager manager = Tree("\\Windows\\calc.exe");
            CallStroke call = (CallStroke)manager.GetStroke(0, 1);
            Assert.AreEqual("89001234567", call.phoneNumber);
            Assert.AreEqual("Иванов Иван (Мобильный)", call.description);
            Assert.AreEqual(Device.Line(20, 100, 200, 100), call.arrayPoint);
            Assert.AreEqual("\\Windows\\calc.exe", ((LaunchStroke)manager.GetStroke(0, 2)).applicationPath);
            RootStroke group = (RootStroke)manager.GetStroke(0, 3);
            // The group's children are keyed 301 and 302, its ID times a hundred plus their
            // position.
            Assert.AreEqual(new object[] { 301u, 302u }, new System.Collections.ArrayList(group.childStrokes.GetKeyList()));
            Assert.AreEqual("89169876543", ((SMSStroke)manager.GetStroke(3, 301)).phoneNumber);
            Assert.AreEqual("Петрова Анна (Домашний)", manager.GetStroke(3, 302).description);
        }

        [Test]
        public void CreateStrokeTakesSmallestFreeIdAndParentTimesHundredForChildren()
        {
            StrokeManager manager = Tree("");
            // Freeing ID 2 makes it the smallest free one, so the next stroke takes it and the one
            // after takes 4, as 1 to 3 are in use.
            manager.DeleteStroke(0, 2);
            Assert.AreEqual(2u, Add(manager, new CallStroke(), Device.Line(0, 0, 9, 9), new RootStroke(0, 0), "a", "1").StrokeID);
            Assert.AreEqual(4u, Add(manager, new CallStroke(), Device.Line(0, 0, 9, 9), new RootStroke(0, 0), "b", "1").StrokeID);
            StrokeStructure group = manager.GetStroke(0, 3);
            // Freeing child 301 lets the next child of group 3 reuse that ID.
            manager.DeleteStroke(3, 301);
            StrokeStructure child = Add(manager, new LaunchStroke(), Device.Line(0, 0, 9, 9), group, "c", "x");
            Assert.AreEqual(3u, child.ParentID);
            Assert.AreEqual(301u, child.StrokeID);
            StrokeStructure notGroup = new CallStroke(0, 1);
            // A call is not a group, so creating a child under it is refused.
            Assert.IsFalse(manager.CreateStroke(ref notGroup, Device.Line(0, 0, 9, 9), manager.GetStroke(0, 1)));
        }

        [Test]
        public void FindStrokeAndDeleteStroke()
        {
            StrokeManager manager = Tree("");
            uint pID, sID;
            manager.FindStroke("Петрова Анна (Домашний)", out pID, out sID);
            Assert.AreEqual(new uint[] { 3, 302 }, new uint[] { pID, sID });
            manager.FindStroke("Друзья", out pID, out sID);
            Assert.AreEqual(new uint[] { 0, 3 }, new uint[] { pID, sID });
            // An unknown description yields 0 for both IDs.
            manager.FindStroke("Никто", out pID, out sID);
            Assert.AreEqual(new uint[] { 0, 0 }, new uint[] { pID, sID });
            manager.DeleteStroke(3, 302);
            Assert.IsNull(manager.GetStroke(3, 302));
            // Deleting the group leaves two top-level strokes.
            manager.DeleteStroke(0, 3);
            Assert.AreEqual(2, manager.GetStrokeListUpperLevel().Length);
        }

        [Test]
        public void ConfigFileIsWrittenAndReadBack()
        {
            string file = Path.Combine(dir, "config.dat");
            ConfigFile cnfFile = new ConfigFile(file);
            cnfFile.Confirmation = true;
            cnfFile.LockingScreenInTimeTalk = true;
            cnfFile.NumberHardwareButton = 6;
            cnfFile.SaveData();
            ConfigFile read = new ConfigFile(file);
            Assert.IsTrue(read.Confirmation);
            Assert.IsTrue(read.LockingScreenInTimeTalk);
            Assert.AreEqual(6u, read.NumberHardwareButton);
        }

        [Test]
        public void TestAnalysisChoosesTheNearerShape()
        {
            StrokeStructure right = new StrokeStructure { arrayPoint = Device.Line(20, 100, 200, 100) };
            StrokeStructure down = new StrokeStructure { arrayPoint = Device.Line(100, 20, 100, 250) };
            int minIndex;
            // The mostly downward stroke is nearer the second shape, index 1.
            new Dragon().TestAnalysis(new[] { right, down }, new StrokeStructure { arrayPoint = Device.Line(50, 60, 55, 140, 3) }, out minIndex);
            Assert.AreEqual(1, minIndex);
            // The mostly rightward stroke is nearer the first, index 0.
            new Dragon().TestAnalysis(new[] { right, down }, new StrokeStructure { arrayPoint = Device.Line(10, 10, 90, 15, 3) }, out minIndex);
            Assert.AreEqual(0, minIndex);
            // a tap: one point
            new Dragon().TestAnalysis(new[] { right, down }, new StrokeStructure { arrayPoint = new[] { new Point(5, 5) } }, out minIndex);
            // A single point favours neither shape; only a valid index is required.
            Assert.That(minIndex, Is.InRange(0, 1));
        }
    }
}
