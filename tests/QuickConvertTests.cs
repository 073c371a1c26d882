/*
 * Tests the quick-find toolbar. The From list holds each unit once, and picking a From fills To
 * with the units it converts to. Picking To selects the matching family and function, and Go opens
 * the convert window, whose answer is read before it is closed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Multi_Convert.Tests
{
    public class QuickConvertTests
    {
        [Fact]
        public void FromAndToSelectTheFunctionAndGoConvertsIt()
        {
            frmMain main = Run.Fresh();
            string[] from = main.tscFrom.Items.Cast<object>().Select(o => o.ToString()).ToArray();
            // The distinct count equals the full count only when no unit appears twice.
            Assert.Equal(from.Distinct().Count(), from.Length);
            Assert.Contains("kg", from);

            main.tscFrom.SelectedItem = "kg";
            // For kg, the To list holds exactly these four units in this order.
            Assert.Equal(new[] { "g", "lb", "oz", "ton" }, main.tscTo.Items.Cast<object>().Select(o => o.ToString()).ToArray());
            main.tscTo.SelectedItem = "lb";
            Assert.Equal("Mass", main.lstConversions.SelectedItems[0].Text);
            Assert.Equal("kg", main.lstFunctions.SelectedItems[0].Text);
            Assert.Equal("lb", main.lstFunctions.SelectedItems[0].SubItems[1].Text);

            string answer = null;
            Run.Answering(() => Run.Call(main, "tsbGo_Click", main, EventArgs.Empty), delegate (Form convert)
            {
                answer = App.Convert.txtAnswer.Text;
                convert.Close();
            });
            Assert.Equal("2.20462", answer);
            Run.Exit(main);
        }
    }
}
