/*
 * Tests adding, editing and deleting conversion functions through the main toolbar handlers. Each
 * handler opens the function window, which is answered by filling its fields and pressing OK.
 * Enter builds such an answer, and Families reads the family names shown in the main list. Saved
 * reads the data file back from disk with its schema and returns a family's function rows through
 * the ConversionFunctions relation. So each test checks both what the windows show and what was
 * written.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Multi_Convert.Tests
{
    public class FunctionTests
    {
        /// <summary>
        /// The returned action fills App.Function's family, from, to and multiplier text, then
        /// presses OK on the form it is handed.
        /// </summary>
        private static Action<Form> Enter(string family, string from, string to, string multiplier)
        {
            return delegate (Form form)
            {
                App.Function.cmbConversion.Text = family;
                App.Function.cmbFrom.Text = from;
                App.Function.cmbTo.Text = to;
                App.Function.txtMultiplier.Text = multiplier;
                Run.Press("OK")(form);
            };
        }

        private static string[] Families(frmMain main)
        {
            return main.lstConversions.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        private static DataRow[] Saved(string family)
        {
            DataSet saved = new DataSet();
            saved.ReadXml(UserSettings.DBfile, XmlReadMode.ReadSchema);
            // With no Conversions row of this name an empty array is returned, so a removed family
            // can be checked with Assert.Empty.
            DataRow conversion = saved.Tables["Conversions"].Rows.Cast<DataRow>().FirstOrDefault(r => (string)r["Name"] == family);
            return conversion == null ? new DataRow[0] : conversion.GetChildRows("ConversionFunctions");
        }

        [Fact]
        public void AddMakesANewFamilyThatIsShownAndSavedWithANewIdAfterARestart()
        {
            frmMain main = Run.Fresh();
            Run.Answering(() => Run.Call(main, "tsbAdd_Click", main, EventArgs.Empty), Enter("Time", "h", "min", "60"));
            Assert.Contains("Time", Families(main));
            Assert.Equal("Time", main.lstConversions.SelectedItems[0].Text);
            // The new function's list row holds from, to and multiplier in that order.
            Assert.Equal(new[] { "h", "min", "60" }, main.lstFunctions.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
            Assert.Equal(60.0, Saved("Time").Single()["Multiplier"]);
            Run.Exit(main);

            // Start deletes nothing, so this second start must read the file the first one saved.
            main = Run.Start();
            Assert.Contains("Time", Families(main));
            Run.Answering(() => Run.Call(main, "tsbAdd_Click", main, EventArgs.Empty), Enter("Data", "byte", "bit", "8"));
            // Eight default families plus Time and Data make ten rows. All ten IDs must differ, so
            // an ID given after a restart must not repeat one already in the file.
            int[] ids = App.db.Tables["Conversions"].Rows.Cast<DataRow>().Select(r => (int)r["ID"]).ToArray();
            Assert.Equal(10, ids.Distinct().Count());
            Run.Exit(main);
        }

        [Fact]
        public void EditChangesTheMultiplierInTheListAndTheFile()
        {
            frmMain main = Run.Fresh();
            Run.Select(main, "Mass", "kg", "lb");
            Run.Answering(() => Run.Call(main, "tsbEdit_Click", main, EventArgs.Empty), delegate (Form form)
            {
                App.Function.txtMultiplier.Text = "2.2";
                Run.Press("OK")(form);
            });
            // The edit keeps from and to, and only the multiplier changes.
            Assert.Contains(main.lstFunctions.Items.Cast<ListViewItem>(), i => i.Text == "kg" && i.SubItems[1].Text == "lb" && i.SubItems[2].Text == "2.2");
            Assert.Equal(2.2, Saved("Mass").Single(r => (string)r["From"] == "kg" && (string)r["To"] == "lb")["Multiplier"]);
            Run.Exit(main);
        }

        [Fact]
        public void AnEmptyFieldOrAMultiplierThatIsNoNumberIsToldAndChangesNothing()
        {
            frmMain main = Run.Fresh();
            int rows = App.db.Tables["Functions"].Rows.Count;
            // The function window comes back after each message, so it is answered three times:
            // once with an empty From, once with a multiplier of "sixty", then with Cancel. Each
            // of the first two answers is followed by OK on a message box, so five windows are
            // seen and the messages sit at 1 and 3.
            var shown = Run.Answering(() => Run.Call(main, "tsbAdd_Click", main, EventArgs.Empty),
                Enter("Time", "", "min", "60"), Run.Press("OK"),
                Enter("Time", "h", "min", "sixty"), Run.Press("OK"),
                Run.Press("Cancel"));
            Assert.Equal(5, shown.Count);
            Assert.Contains("multiplier", shown[1]);
            Assert.Contains("multiplier", shown[3]);
            // Neither refused entry added a row, and the Cancel left the families as they were.
            Assert.Equal(rows, App.db.Tables["Functions"].Rows.Count);
            Assert.DoesNotContain("Time", Families(main));
            Run.Exit(main);
        }

        [Fact]
        public void DeletingAFamilysLastFunctionRemovesTheFamily()
        {
            frmMain main = Run.Fresh();
            Run.Answering(() => Run.Call(main, "tsbAdd_Click", main, EventArgs.Empty), Enter("Time", "h", "min", "60"));
            Run.Select(main, "Time", "h", "min");
            // The confirmation names the function as Family: 'from' to 'to', and Yes accepts it.
            var shown = Run.Answering(() => Run.Call(main, "tsbDelete_Click", main, EventArgs.Empty), Run.Press("Yes"));
            Assert.Contains("Time: 'h' to 'min'", shown[0]);
            Assert.DoesNotContain("Time", Families(main));
            // The family must leave the family lists of both the convert and function windows, as
            // well as the main list and the file.
            Assert.DoesNotContain("Time", App.Convert.cmbConversion.Items.Cast<string>());
            Assert.DoesNotContain("Time", App.Function.cmbConversion.Items.Cast<string>());
            Assert.Empty(Saved("Time"));
            // The quick-find From list must no longer offer h, so no remaining function may start
            // from it.
            Assert.DoesNotContain("h", main.tscFrom.Items.Cast<object>().Select(o => o.ToString()));
            Run.Exit(main);
        }
    }
}
