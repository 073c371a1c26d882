using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// App is static and the forms share it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Multi_Convert.Tests
{
    /// <summary>
    /// Starts the program as Program.Main does, reaches its private handlers and answers the
    /// modal windows that the handlers open.
    /// </summary>
    static class Run
    {
        public static string SettingsFile
        {
            get { return Path.ChangeExtension(UserSettings.DBfile, ".cfg"); }
        }

        /// <summary>
        /// Starts with no data file and no settings file.
        /// </summary>
        public static frmMain Fresh()
        {
            File.Delete(UserSettings.DBfile);
            File.Delete(SettingsFile);
            return Start();
        }

        /// <summary>
        /// Builds and shows the main window as Program.Main does.
        /// </summary>
        public static frmMain Start()
        {
            frmMain main = new frmMain();
            main.Show();
            Application.DoEvents();
            return main;
        }

        public static void Exit(frmMain main)
        {
            main.Close();
            main.Dispose();
        }

        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo info = type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            return info.Invoke(target is Type ? null : target, args);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>
        /// Runs act; each modal window that opens meanwhile is handed to answer, in turn. Returns
        /// the texts those windows showed.
        /// </summary>
        public static List<string> Answering(Action act, params Action<Form>[] answer)
        {
            List<string> shown = new List<string>();
            int next = 0;
            Form seen = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (top == null || top == seen || next >= answer.Length)
                    return;
                seen = top;
                shown.Add(string.Join(" ", Texts(top)));
                answer[next++](top);
            };
            timer.Start();
            try { act(); }
            finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }

        private static IEnumerable<string> Texts(Control control)
        {
            yield return control.Text;
            foreach (Control child in control.Controls)
                foreach (string text in Texts(child))
                    yield return text;
        }

        /// <summary>
        /// Presses the button of the window whose text is given, as a user does.
        /// </summary>
        public static Action<Form> Press(string text)
        {
            return delegate (Form form)
            {
                Button button = All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == text);
                button.PerformClick();
            };
        }

        private static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                    yield return inner;
            }
        }
    }
}
