/*
 * Extends the standard ComboBox with two plain integer height properties, stored without checks.
 */
using System.Windows.Forms;

namespace tsMultiColumnComboBoxEx
{
    //多列下拉框
    public class clsMultiColumnComboBoxEx : ComboBox
    {
        public int ComboBoxHeight { get; set; }
        public int ItemDropDownHeight { get; set; }
    }
}
