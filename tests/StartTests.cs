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
            System.Console.WriteLine(UserSettings.DBfile + " " + Application.ProductName);

            App.db.Tables["Conversions"].Rows[0]["Name"] = "Angles";
            App.saveDatabase(App.db, UserSettings.DBfile);
            main.Settings.StartCenterScreen = false;
            Run.Exit(main);

            main = Run.Start();
            Assert.Equal("Angles", main.lstConversions.Items[0].Text);
            Assert.False(main.Settings.StartCenterScreen);
            Run.Exit(main);
        }
    }
}
