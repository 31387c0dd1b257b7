/*
 * Base form for single-table windows. It owns hidden editor controls and routes toolbar clicks and
 * shortcut keys by item tag to overridable OK and close handlers, or to restoring defaults through
 * SaveDataCls. Any result other than "0" is shown as an error. SaveDataCls must be set before a
 * "p" button runs, since that case calls into it.
 */
using System.Windows.Forms;
using tsPublicFun;
using tsSaveData;
using tsSelectText;
using tsToolOpt;

namespace tsFormSingle
{
    //单表窗口基类: 工具栏, 快捷键, 选择控件参数与表格编辑控件
    public class clsFormSingleTs : Form
    {
        protected DateTimePicker dteGridDateTime = new DateTimePicker();
        protected clsSelectText stxGridSelect = new clsSelectText();
        protected clsSelectText stxGridSelect1 = new clsSelectText();
        protected clsSelectText stxGridSelect2 = new clsSelectText();
        protected clsSelectText stxGridSelect3 = new clsSelectText();
        protected clsSelectText stxGridSelect4 = new clsSelectText();

        public clsToolOpt.tsToolButEnum ToolState { get; set; }
        //窗口关闭后, 调用程序取得的条件, 其参数在 SaveDataCls.Parameters
        public string Where { get; set; }
        public clsSaveData SaveDataCls { get; set; }

        public clsFormSingleTs()
        {
            // Each editor is hidden and added to Controls, so it belongs to the form and is
            // disposed with it.
            foreach (Control ctl in new Control[] { dteGridDateTime, stxGridSelect, stxGridSelect1, stxGridSelect2, stxGridSelect3, stxGridSelect4 })
            {
                ctl.Visible = false;
                Controls.Add(ctl);
            }
        }

        /// <summary>
        /// "0" means success; tlsTsItemClicked shows any other returned string as an error message.
        /// </summary>
        public virtual string OkClick()
        {
            return "0";
        }

        public virtual string CloseClick()
        {
            return "0";
        }

        //工具栏按钮: g 确定, i 离开, p 还原默认值
        protected void tlsTsItemClicked(ToolStrip tlsTs, string strTag)
        {
            // An unknown tag keeps "0", so buttons without a case do nothing and show no message.
            string ret = "0";
            switch (strTag)
            {
                case "g": ret = OkClick(); break;
                case "i": ret = CloseClick(); break;
                case "p": ret = SaveDataCls.SetDefaultData(); break;
            }
            if (ret != "0")
                clsPublicFun.MessageBoxShow(ret, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        //快捷键: 执行提示中注明该键的可见可用按钮, 如 "确定--[F9]"
        protected void FormKey(KeyEventArgs e, ToolStrip tlsTs)
        {
            // The key name follows Keys.ToString, so F9 gives "F9", while Escape is renamed "ESC";
            // with Alt held it becomes "Alt+F9". Ctrl and Shift are not added, so Ctrl+F9 still
            // matches "[F9]".
            string strKey = (e.Alt ? "Alt+" : "") + (e.KeyCode == Keys.Escape ? "ESC" : e.KeyCode.ToString());
            foreach (ToolStripItem item in tlsTs.Items)
            {
                // Only the first available, enabled item whose tooltip ends in "[key]" runs.
                // Concatenating with "" turns a null tooltip into an empty string.
                if (item.Available && item.Enabled && ("" + item.ToolTipText).EndsWith("[" + strKey + "]"))
                {
                    e.Handled = true;
                    // The matching item must have a Tag, since ToString is called on it.
                    tlsTsItemClicked(tlsTs, item.Tag.ToString());
                    return;
                }
            }
        }

        /// <summary>
        /// ShowList appends strWhere and strOrderBy to its query as raw text. When they are not
        /// empty, they must start with " where " and " order by " respectively.
        /// </summary>
        protected void SetSelectParam(clsSelectText stx, string strFrmID, string strDisplayField, string strValueField, string strWhere,
            string strOrderBy, bool blnFlag1, bool blnFlag2)
        {
            stx.FrmID = strFrmID;
            stx.DisplayMember = strDisplayField;
            stx.ValueMember = strValueField;
            stx.Where = strWhere;
            stx.Orderby = strOrderBy;
        }
    }
}
