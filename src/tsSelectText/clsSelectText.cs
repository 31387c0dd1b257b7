/*
 * A combo box that, on Enter or on opening its drop-down, reads which table is registered for
 * FrmID in menu. It queries that table with Where, the typed text and Orderby, and shows the rows
 * in a borderless grid window below itself. Choosing a row with Enter or a double-click copies its
 * display and value columns into Text and Value, closes the list and raises DropDownReted.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using tsPublicFun;

namespace tsSelectText
{
    //选择控件: 回车或下拉时, 在控件下方的表格中列出 FrmID 所对应表的数据以供选择
    public class clsSelectText : ComboBox
    {
        /// <summary>
        /// Raised with this control once a row is chosen; closing the list with ESC does not raise
        /// it.
        /// </summary>
        public delegate void DropDownRet(object sender);
        public event DropDownRet DropDownReted;

        public int AmountPoint { get; set; }
        public int CurrentRowIndex { get; set; }
        public string DateFormatString { get; set; }
        public DataTable DtblData { get; set; }
        public DataTable DtblDataSave { get; set; }
        public string FrmID { get; set; }
        public string Orderby { get; set; }
        public int PricePoint { get; set; }
        public int QuantityPoint { get; set; }
        public string SetTitle { get; set; }
        public bool Spacious { get; set; }
        public string SpMenu_FG { get; set; }
        public string UserLogin { get; set; }
        public string UserName { get; set; }
        public string UserPas { get; set; }
        public string Value { get; set; }
        public string Where { get; set; }

        /// <summary>
        /// The list now shown; a new lookup closes the previous one first.
        /// </summary>
        private frmSelectList frmList;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter)
                ShowList();
        }

        protected override void OnDropDown(System.EventArgs e)
        {
            base.OnDropDown(e);
            ShowList();
        }

        //取数据: FrmID 的表, Where, 所输入文本匹配显示字段, Orderby
        private void ShowList()
        {
            // Rows[0] requires a menu row for FrmID. FrmID is quoted into the SQL, while the typed
            // text is bound as @text.
            string strTable = clsPublicFun.GetDataTable("select menu_table from menu where menu_id = '" + FrmID + "'").Rows[0][0].ToString();
            string strSql = "select * from " + strTable + Where;
            // Empty text lists every row that Where allows. Otherwise DisplayMember must contain
            // the text, so "张" finds names containing that character.
            if (Text != "")
                strSql += (string.IsNullOrEmpty(Where) ? " where " : " and ") + DisplayMember + " like @text";
            DtblData = clsPublicFun.GetDataTable(strSql + Orderby, new Dictionary<string, string> { { "@text", "%" + Text + "%" } });
            if (frmList != null)
                frmList.Close();
            frmList = new frmSelectList(this);
            // The list is owned by the containing form, so it appears in that form's OwnedForms.
            // Focus moves to the grid so arrow keys and Enter act on the list.
            frmList.Show(FindForm());
            frmList.dgvList.Focus();
        }

        //选中表格当前行
        private void ChooseRow()
        {
            // With no current row, as in an empty result, choosing does nothing and the list stays
            // open.
            if (frmList.dgvList.CurrentRow == null)
                return;
            DataRow row = ((DataRowView)frmList.dgvList.CurrentRow.DataBoundItem).Row;
            // The row itself is looked up in DtblData, so this gives its position in the query
            // result even if the grid was sorted.
            CurrentRowIndex = DtblData.Rows.IndexOf(row);
            Text = row[DisplayMember].ToString();
            Value = row[ValueMember].ToString();
            frmList.Close();
            // Raised after closing, so handlers see the new Text and Value with the list already
            // gone.
            DropDownReted?.Invoke(this);
        }

        //选择列表: 回车或双击选中, ESC 关闭
        private class frmSelectList : Form
        {
            public DataGridView dgvList = new DataGridView();
            private clsSelectText mSelectText;

            public frmSelectList(clsSelectText stx)
            {
                mSelectText = stx;
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                // Placed on screen at the control's bottom-left corner.
                Location = stx.PointToScreen(new Point(0, stx.Height));
                Size = new Size(400, 200);
                dgvList.Dock = DockStyle.Fill;
                dgvList.ReadOnly = true;
                dgvList.AllowUserToAddRows = false;
                dgvList.RowHeadersVisible = false;
                dgvList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                dgvList.DataSource = stx.DtblData;
                dgvList.CellDoubleClick += delegate { stx.ChooseRow(); };
                // However the list closes, focus returns to the control.
                FormClosed += delegate { stx.Focus(); };
                Controls.Add(dgvList);
            }

            /// <summary>
            /// Enter and ESC are taken before the grid sees them, since a DataGridView would
            /// otherwise use Enter to move to the next row. Returning true marks them handled.
            /// </summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (keyData == Keys.Enter)
                    mSelectText.ChooseRow();
                else if (keyData == Keys.Escape)
                    Close();
                else
                    return base.ProcessCmdKey(ref msg, keyData);
                return true;
            }
        }
    }
}
