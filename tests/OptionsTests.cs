/*
 * Tests the options window, the settings file and the About box. Options are changed through the
 * property grid's property descriptors, as the grid itself does. The changes are then checked on
 * the main and convert windows, and again after a new start reads the settings file back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Multi_Convert.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void AnOptionSetInTheGridTakesEffectAndIsReadBackAtTheNextStart()
        {
            frmMain main = Run.Fresh();
            Run.Answering(() => Run.Call(main, "mnuTools_Options_Click", main, EventArgs.Empty), delegate (Form options)
            {
                // PG.SelectedObject is the settings object under edit. Setting values through its
                // descriptors uses the same setters the grid would.
                object settings = App.Options.PG.SelectedObject;
                PropertyDescriptorCollection grid = TypeDescriptor.GetProperties(settings);
                grid["QuickFind"].SetValue(settings, false);
                grid["MainFont"].SetValue(settings, new Font(FontFamily.GenericSansSerif, 11f));
                // Close is pressed before the asserts, which expect the main and convert windows
                // to show the changes after it.
                Run.Press("Close")(options);
            });
            Assert.False(main.tscFrom.Visible);
            Assert.Equal(11f, main.lstFunctions.Font.Size);
            Assert.Equal(11f, App.Convert.txtValue.Font.Size);
            Run.Exit(main);

            main = Run.Start();
            Assert.False(main.Settings.QuickFind);
            Assert.False(main.tscFrom.Visible);
            Assert.Equal(11f, main.lstFunctions.Font.Size);
            Run.Exit(main);
        }

        [Fact]
        public void ASettingsFileThatHoldsNoSettingsIsReplaced()
        {
            Run.Exit(Run.Fresh());
            // Text that holds no settings must lead to defaults, with QuickFind on, and be
            // overwritten on start.
            File.WriteAllText(Run.SettingsFile, "not settings");
            frmMain main = Run.Start();
            Assert.True(main.Settings.QuickFind);
            Assert.NotEqual("not settings", File.ReadAllText(Run.SettingsFile));
            Run.Exit(main);
        }

        [Fact]
        public void AboutShowsTheNameAndVersionAndCloses()
        {
            frmMain main = Run.Fresh();
            var shown = Run.Answering(() => Run.Call(main, "mnuHelp_About_Click", main, EventArgs.Empty), Run.Press("OK"));
            // The About box's text must carry the program name and version, and OK must hide it.
            Assert.Contains("Multi-Convert Version 1.0.0", shown[0]);
            Assert.False(App.About.Visible);
            Run.Exit(main);
        }
    }
}
