/*
 * Tests App's window placement and centering checks, and the main window's center and exit
 * handlers. Window builds a plain form at exact bounds, with manual start position and a 1×1
 * minimum size so the given size is kept. Expected places are worked out from the primary screen's
 * working area.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Multi_Convert.Tests
{
    public class WindowTests
    {
        private static Rectangle Area
        {
            get { return Screen.PrimaryScreen.WorkingArea; }
        }

        private static Form Window(int left, int top, int width, int height)
        {
            Form form = new Form();
            form.StartPosition = FormStartPosition.Manual;
            form.MinimumSize = new Size(1, 1);
            form.Bounds = new Rectangle(left, top, width, height);
            return form;
        }

        [Fact]
        public void CenterScreenThenExitSavesThePlaceForTheNextStart()
        {
            frmMain main = Run.Fresh();
            main.Location = new Point(0, 0);
            Run.Call(main, "mnuView_CenterScreen_Click", main, EventArgs.Empty);
            // Centering from the corner must land inside the tolerance that
            // isWindowCenteredToScreen allows.
            Assert.True(App.isWindowCenteredToScreen(main));

            // With StartCenterScreen off, the next start must use the saved place instead of
            // centering. DoEvents lets the close that the exit handler starts finish before
            // Dispose.
            main.Settings.StartCenterScreen = false;
            main.Location = new Point(10, 20);
            Run.Call(main, "mnuFile_Exit_Click", main, EventArgs.Empty);
            Application.DoEvents();
            main.Dispose();

            main = Run.Start();
            Assert.Equal(new Point(10, 20), main.Location);
            Run.Exit(main);
        }

        [Fact]
        public void AWindowOffTheScreenIsPulledBackAndABigOneKeepsItsTitleBarReachable()
        {
            // A 200×100 window at 50 from the far edges sticks out by 150 and 50. It is pulled
            // back to Width−200, Height−100, flush with the far corner.
            Form form = Window(Area.Width - 50, Area.Height - 50, 200, 100);
            App.validateWindowLimits(form);
            Assert.Equal(new Point(Area.Width - 200, Area.Height - 100), form.Location);

            form = Window(-30, -40, 200, 100);
            App.validateWindowLimits(form);
            Assert.Equal(Area.Location, form.Location);

            // A window larger than the area is put at its top-left, so its title bar stays on
            // screen.
            form = Window(10, 10, Area.Width + 100, Area.Height + 100);
            App.validateWindowLimits(form);
            Assert.Equal(Area.Location, form.Location);
        }

        [Fact]
        public void CenteredToScreenAllowsFiftyAcrossAndTwentyThreeUpToThirtyThreeDown()
        {
            // From the exact centre, the limits are 50 either way across, 23 up and 33 down; 51
            // across, 24 up or 34 down fail.
            int left = (Area.Width - 200) / 2, top = (Area.Height - 100) / 2;
            Assert.True(App.isWindowCenteredToScreen(Window(left + 50, top + 33, 200, 100)));
            Assert.True(App.isWindowCenteredToScreen(Window(left - 50, top - 23, 200, 100)));
            Assert.False(App.isWindowCenteredToScreen(Window(left + 51, top, 200, 100)));
            Assert.False(App.isWindowCenteredToScreen(Window(left, top - 24, 200, 100)));
            Assert.False(App.isWindowCenteredToScreen(Window(left, top + 34, 200, 100)));
        }

        [Fact]
        public void CenteredToParentAllowsTenEitherWay()
        {
            // The child's centre place is 100+(800−400)/2 = 300 and 100+(600−300)/2 = 250. Offsets
            // of 10 pass, and 11 fail.
            Form parent = Window(100, 100, 800, 600);
            Assert.True(App.isWindowCenteredToParent(Window(300, 250, 400, 300), parent));
            Assert.True(App.isWindowCenteredToParent(Window(310, 240, 400, 300), parent));
            Assert.False(App.isWindowCenteredToParent(Window(311, 250, 400, 300), parent));
            Assert.False(App.isWindowCenteredToParent(Window(300, 261, 400, 300), parent));
        }
    }
}
