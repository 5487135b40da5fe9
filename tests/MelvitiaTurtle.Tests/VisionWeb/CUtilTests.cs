/*
 * Tests two web form helpers of CUtil on controls built in memory. BuildFormValues collects the
 * values of TextBox and DropDownList controls whose ID starts with the prefix, keyed 0, 1 and so
 * on in control order. Other IDs and other control types are skipped. GetListPosition finds an
 * item's index by its value.
 */
using System.Collections;
using System.Web.UI.WebControls;
using Vision.Web.UI;
using Xunit;

namespace MelvitiaTurtle.Tests.VisionWeb
{
    public class CUtilTests
    {
        [Fact]
        public void BuildFormValuesCollectsThePrefixedTextBoxesAndDropDownListsInOrder()
        {
            var form = new System.Web.UI.Control();
            var city = new DropDownList { ID = "LK_City" };
            city.Items.Add(new ListItem("Madrid", "mad"));
            city.Items.Add(new ListItem("Bogota", "bog"));
            city.SelectedIndex = 1;
            form.Controls.Add(new TextBox { ID = "LK_Name", Text = "Ana" });
            form.Controls.Add(new TextBox { ID = "Other", Text = "skipped" });
            form.Controls.Add(city);
            form.Controls.Add(new Label { ID = "LK_Label", Text = "skipped" });

            Hashtable values = CUtil.BuildFormValues(form.Controls, true, "LK_");

            Assert.Equal(2, values.Count);
            // With the second argument true, the values are upper-cased. For the drop-down list,
            // the selected item's value "bog" is used, not its text.
            Assert.Equal("ANA", values[0]);
            Assert.Equal("BOG", values[1]);
            // With false, the value is returned exactly as stored.
            Assert.Equal("bog", CUtil.BuildFormValues(form.Controls, false, "LK_")[1]);
        }

        [Fact]
        public void GetListPositionFindsTheItemOfTheValueAndGivesZeroWhenNoneHasIt()
        {
            var list = new DropDownList();
            list.Items.Add(new ListItem("A", "a"));
            list.Items.Add(new ListItem("B", "b"));
            list.Items.Add(new ListItem("C", "c"));

            Assert.Equal(2, CUtil.GetListPosition(list, "c"));
            // A value with no matching item gives 0, which is also the index of the first item.
            Assert.Equal(0, CUtil.GetListPosition(list, "x"));
        }
    }
}
