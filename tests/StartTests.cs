/*
 * Tests start-up. A fresh start writes the default families, the data file and the settings file,
 * and a second start reads changes back. A copy of the program run in its own process, with a
 * settings path it cannot write, must end without making its data file. Selecting a family and
 * then a function drives the function list and the Edit button.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Multi_Convert.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartWritesDefaultsAndSecondStartReadsThemBack()
        {
            frmMain main = Run.Fresh();
            string[] families = main.lstConversions.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
            Assert.Equal(new[] { "Angle", "Area", "Length", "Mass", "Pressure", "Speed", "Torque", "Volume" }, families);
            Assert.True(File.Exists(UserSettings.DBfile));
            Assert.True(File.Exists(Run.SettingsFile));

            // The first row is renamed and saved straight to the data file, so the second start
            // shows "Angles" only if it reads the file.
            App.db.Tables["Conversions"].Rows[0]["Name"] = "Angles";
            App.saveDatabase(App.db, UserSettings.DBfile);
            main.Settings.StartCenterScreen = false;
            Run.Exit(main);

            main = Run.Start();
            Assert.Equal("Angles", main.lstConversions.Items[0].Text);
            Assert.False(main.Settings.StartCenterScreen);
            Run.Exit(main);
        }

        [Fact]
        public void SettingsThatCannotBeWrittenEndTheProgramBeforeTheDatabaseIsMade()
        {
            // The child process gets this new folder as XDG_CONFIG_HOME, and the settings and data
            // paths used below are built under it.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // A folder where the settings file belongs cannot be written as a file.
            Directory.CreateDirectory(Path.Combine(folder, "Multi-Convert", "Multi-Convert", "Multi-Convert.cfg"));
            // The built program runs under mono as a separate process, so it can end on its own
            // without ending the tests.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Multi-Convert.exe") + "\"");
            start.UseShellExecute = false;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = folder;
            using (Process program = Process.Start(start))
            {
                // Each message is answered with a click on its OK button, as a user does.
                for (int i = 0; i < 100 && !program.WaitForExit(200); i++)
                {
                    // xdotool finds the child's visible windows titled exactly OK and clicks 10,10
                    // inside the first. The loop waits at most 100 × 200 ms, about 20 seconds, for
                    // the program to end.
                    ProcessStartInfo click = new ProcessStartInfo("xdotool", "search --onlyvisible --pid " + program.Id + " --name ^OK$ mousemove --window %1 10 10 click 1");
                    click.UseShellExecute = false;
                    Process.Start(click).WaitForExit();
                }
                // HasExited is read before Kill, so a program that had to be killed fails the test
                // instead of counting as ended.
                bool ended = program.HasExited;
                if (!ended)
                    program.Kill();
                Assert.True(ended);
                // The data file must not exist, so the program ended before making the database.
                Assert.False(File.Exists(Path.Combine(folder, "Multi-Convert", "Multi-Convert", "Multi-Convert.dat")));
            }
        }

        [Fact]
        public void SelectingAFamilyListsItsFunctionsAndOneSelectedFunctionEnablesEdit()
        {
            frmMain main = Run.Fresh();
            Run.Select(main, "Angle");
            // Angle has six default functions, one of them grad to deg with multiplier 0.9.
            Assert.Equal(6, main.lstFunctions.Items.Count);
            Assert.Contains(main.lstFunctions.Items.Cast<ListViewItem>(), i => i.Text == "grad" && i.SubItems[1].Text == "deg" && i.SubItems[2].Text == "0.9");
            ToolStripItem edit = Run.Field<ToolStripItem>(main, "tsbEdit");
            // With only a family selected Edit is off, and it turns on once a single function is
            // selected.
            Assert.False(edit.Enabled);
            Run.Select(main, "Angle", "grad", "deg");
            Assert.True(edit.Enabled);
            Run.Exit(main);
        }
    }
}
