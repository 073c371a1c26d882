/*
 * Checks backup and restore of the program's database through the main window's File menu
 * handlers. Each handler runs inside Run.Answering, and its dialogs and message boxes are answered
 * by button presses in the order they appear. Folder gives each test its own empty temporary
 * folder. Choose writes the target path into main.Settings so that pressing Save or Open acts on
 * that file, as the assertions rely on. App.validateDatabase is checked on a file it wrote, on
 * plain text, on a missing path and on a copy whose Header Application value was changed.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Multi_Convert.Tests
{
    public class BackupTests
    {
        private static string Folder()
        {
            // The GUID name makes each call a new, empty folder, so no test sees another's files.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static void Choose(frmMain main, string file)
        {
            main.Settings.appNewFileDIR = Path.GetDirectoryName(file);
            main.Settings.appNewFileName = file;
        }

        [Fact]
        public void BackupWritesTheDatabaseToTheChosenFile()
        {
            frmMain main = Run.Fresh();
            string file = Path.Combine(Folder(), "backup.mcb");
            Choose(main, file);
            // Two windows are answered in turn, the save dialog and then the message box, so
            // shown[1] holds the message box's text.
            var shown = Run.Answering(() => Run.Call(main, "mnuFile_Backup_Click", main, EventArgs.Empty), Run.Press("Save"), Run.Press("OK"));
            Assert.Contains("Database has been saved.", shown[1]);
            Assert.True(App.validateDatabase(file));
            Run.Exit(main);
        }

        [Fact]
        public void OnlyADatabaseOfThisProgramIsValid()
        {
            string dir = Folder();
            string text = Path.Combine(dir, "text.mcb");
            File.WriteAllText(text, "not a database");
            Assert.False(App.validateDatabase(text));
            Assert.False(App.validateDatabase(Path.Combine(dir, "missing.mcb")));

            Run.Exit(Run.Fresh());
            // The data file written by a fresh start must pass, which makes it the base for the
            // altered copy below.
            Assert.True(App.validateDatabase(UserSettings.DBfile));
            DataSet other = new DataSet();
            other.ReadXml(UserSettings.DBfile, XmlReadMode.ReadSchema);
            // Only the Application value in the Header table is changed, so the copy can only be
            // refused because of that value.
            other.Tables["Header"].Rows.Find("Application")["Value"] = "Another Program";
            string foreign = Path.Combine(dir, "other.mcb");
            other.WriteXml(foreign, XmlWriteMode.WriteSchema);
            Assert.False(App.validateDatabase(foreign));
        }

        [Fact]
        public void RestoreRefusesANonDatabaseThenLoadsShowsAndKeepsABackup()
        {
            frmMain main = Run.Fresh();
            string dir = Folder();
            string text = Path.Combine(dir, "text.mcb");
            File.WriteAllText(text, "not a database");
            Choose(main, text);
            // The answers go in order: Yes to the first question, Open in the dialog, OK on the
            // refusal, then Cancel on the window that follows. shown[2] is the refusal text.
            var shown = Run.Answering(() => Run.Call(main, "mnuFile_Restore_Click", main, EventArgs.Empty),
                Run.Press("Yes"), Run.Press("Open"), Run.Press("OK"), Run.Press("Cancel"));
            Assert.Contains("This is not a valid Multi-Convert file.", shown[2]);
            // After the refusal the list still starts with the default first family.
            Assert.Equal("Angle", main.lstConversions.Items[0].Text);

            string backup = Path.Combine(dir, "backup.mcb");
            // The renamed row is saved to the backup, then RejectChanges puts the live database
            // back to Angle. That way "Angles" below can only come from the restore.
            App.db.Tables["Conversions"].Rows[0]["Name"] = "Angles";
            App.saveDatabase(App.db, backup);
            App.db.RejectChanges();
            Choose(main, backup);
            shown = Run.Answering(() => Run.Call(main, "mnuFile_Restore_Click", main, EventArgs.Empty),
                Run.Press("Yes"), Run.Press("Open"), Run.Press("OK"));
            Assert.Contains("Database has been restored.", shown[2]);
            Assert.Equal("Angles", main.lstConversions.Items[0].Text);
            // The restored data must also reach the program's own data file on disk.
            Assert.Contains("Angles", File.ReadAllText(UserSettings.DBfile));
            Run.Exit(main);
        }
    }
}
