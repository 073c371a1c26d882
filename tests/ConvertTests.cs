/*
 * Tests the conversion window that double-clicking in either of the main window's lists opens.
 * Each handler call runs inside Run.Answering. Its callback reads and changes the window's
 * controls while the window is modal, then closes it. Values are kept in locals and asserted after
 * the call returns.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Multi_Convert.Tests
{
    public class ConvertTests
    {
        [Fact]
        public void FunctionDoubleClickShowsValueTimesMultiplierAndTellsANonNumber()
        {
            frmMain main = Run.Fresh();
            Run.Select(main, "Length", "in", "mm");
            string answer = null, notes = null, badAnswer = null, message = null;
            Run.Answering(() => Run.Call(main, "lstFunctions_ItemActivate", main, EventArgs.Empty), delegate (Form convert)
            {
                // Typing a value updates the answer while the window is open: 2 in × 25.4 = 50.8.
                App.Convert.txtValue.Text = "2";
                answer = App.Convert.txtAnswer.Text;
                notes = App.Convert.txtNotes.Text;
                // A value that is not a number empties the answer and sets lblMessage instead.
                App.Convert.txtValue.Text = "abc";
                badAnswer = App.Convert.txtAnswer.Text;
                message = Run.Field<Label>(App.Convert, "lblMessage").Text;
                convert.Close();
            });
            Assert.Equal("50.8", answer);
            Assert.Equal("Multiplier = 25.4", notes);
            Assert.Equal("", badAnswer);
            Assert.Equal("The value is not a number.", message);
            Run.Exit(main);
        }

        [Fact]
        public void FamilyDoubleClickShowsTheTipOnceWithoutAnAnswer()
        {
            frmMain main = Run.Fresh();
            Run.Select(main, "Mass");
            // The window is filled and its answer emptied beforehand, so the empty answers
            // asserted below are not left over from another test.
            App.Convert.cmbConversion.Text = "Mass";
            App.Convert.cmbFrom.Text = "kg";
            App.Convert.cmbTo.Text = "lb";
            App.Convert.txtAnswer.Text = "";
            string[] tips = new string[2], answers = new string[2];
            for (int i = 0; i < 2; i++)
            {
                // The delegate runs during this pass's Answering call, so i still holds this
                // pass's index. The tip shows only on the first of the two opens.
                Run.Answering(() => Run.Call(main, "lstConversions_ItemActivate", main, EventArgs.Empty), delegate (Form convert)
                {
                    tips[i] = Run.Field<Label>(App.Convert, "lblMessage").Text;
                    answers[i] = App.Convert.txtAnswer.Text;
                    convert.Close();
                });
            }
            Assert.StartsWith("Tip:", tips[0]);
            Assert.Equal("", tips[1]);
            Assert.Equal(new[] { "", "" }, answers);
            Assert.False(main.Settings.firstRun);
            Run.Exit(main);
        }
    }
}
