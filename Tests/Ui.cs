using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Answers the windows that a user's action opens one after another (message boxes, dialogs):
    /// each new top window gets the next step; a step returns false while the window is not yet
    /// the one it is for, and is tried again.
    /// </summary>
    static class Ui
    {
        static List<string> messages = new List<string>();
        static Exception failed;

        /// <summary>
        /// Runs the action, answering its windows; returns the texts of the message boxes
        /// </summary>
        public static List<string> Answer(Action action, params Func<Form, bool>[] steps)
        {
            int next = 0;
            Form done = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form top = null;
                foreach (Form form in Application.OpenForms)
                    if (form.Visible)
                        top = form;
                if (top == null || top == done || next >= steps.Length)
                    return;
                if (steps[next](top))
                {
                    done = top;
                    next++;
                }
            };
            messages = new List<string>();
            failed = null;
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            if (failed != null)
                throw new InvalidOperationException("the menu item failed", failed);
            if (next < steps.Length)
                throw new InvalidOperationException("step " + next + " was not reached");
            return messages;
        }

        /// <summary>
        /// Answers a message box, noting its text
        /// </summary>
        public static Func<Form, bool> Reply(DialogResult result)
        {
            return form =>
            {
                if (form.GetType().Name != "MessageBoxForm")
                    return false;
                messages.Add((string)Field(form, "msgbox_text"));
                form.DialogResult = result;
                return true;
            };
        }

        /// <summary>
        /// Picks a file in the file dialog, once it has listed its folder. Mono's dialog makes
        /// thumbnails of the pictures it lists on a thread that waits for the window, and Open
        /// waits for that thread: so the dialog opens in "My Computer", which lists no pictures.
        /// </summary>
        public static Func<Form, bool> Pick(string file)
        {
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue")
                .Invoke(null, new object[] { "FileDialog", "LastFolder", "MyComputer://" });
            return form =>
            {
                if (form.Text != "Open")
                    return false;
                foreach (Control control in form.Controls)
                    if (control.GetType().Name == "MWFFileView" && Field(control, "thumbCreator") == null)
                        return false;
                foreach (Control control in form.Controls)
                    if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
                        control.Text = file;
                foreach (Control control in form.Controls)
                    if (control is Button && control.Text == "Open")
                        ((Button)control).PerformClick();
                return true;
            };
        }

        /// <summary>
        /// Chooses a menu item of a window of the given type
        /// </summary>
        public static Func<Form, bool> Menu(Type window, string item)
        {
            return form =>
            {
                if (form.GetType() != window)
                    return false;
                // an exception in a BeginInvoke'd call is lost: it ends the program's windows instead
                form.BeginInvoke(new MethodInvoker(delegate
                {
                    try { Field<MenuItem>(form, item).PerformClick(); }
                    catch (Exception e) { failed = e; Application.Exit(); }
                }));
                return true;
            };
        }

        /// <summary>
        /// Closes the window after the step, so that a message it shows while closing is answered too
        /// </summary>
        public static void Close(Form form)
        {
            form.BeginInvoke(new MethodInvoker(form.Close));
        }

        public static object Field(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)Field(owner, name);
        }
    }
}
