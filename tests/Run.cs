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

        /// <summary>
        /// Selects a family in the left list and, when from is given, its function from → to.
        /// </summary>
        public static void Select(frmMain main, string family, string from = null, string to = null)
        {
            main.lstConversions.Items.Cast<ListViewItem>().First(i => i.Text == family).Selected = true;
            if (from != null)
                main.lstFunctions.Items.Cast<ListViewItem>().First(i => i.Text == from && i.SubItems[1].Text == to).Selected = true;
            Application.DoEvents();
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
            int next = 0, waited = 0;
            Form seen = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                // A window left unanswered for ten seconds is closed, so a fault fails the test
                // instead of hanging it.
                if (top == null)
                    return;
                if (top == seen || next >= answer.Length)
                {
                    if (++waited > 100)
                        top.Close();
                    return;
                }
                waited = 0;
                seen = top;
                // Mono's message box draws its text itself and keeps it in msgbox_text.
                FieldInfo message = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                shown.Add(string.Join(" ", Texts(top)) + (message == null ? "" : " " + message.GetValue(top)));
                // Answered after the tick returns, so a window that the answer opens gets ticks too.
                Action<Form> reply = answer[next++];
                top.BeginInvoke((MethodInvoker)delegate { reply(top); });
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
