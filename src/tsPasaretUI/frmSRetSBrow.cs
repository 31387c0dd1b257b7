/*
 * Shows a filter dialog for querying [tsellret] records. On load it fills three combo boxes from
 * the code table, sets up five lookup selectors, and then registers every criterion control with
 * mSaveData, which is handed to the base form through SaveDataCls. Confirming through OkClick
 * stores mSaveData.GetWhere() in Where and sets ToolState to tsTbOk; any other way of closing
 * makes FormClosing set Where to "1". The setup methods return "0" on success or an error message,
 * and Load stops at the first failure and shows that message.
 */
using System;
using System.Windows.Forms;
using tsSaveData;

namespace tsPasaretUI
{
    using tsPublicFun = tsPublicFun.clsPublicFun;
    public partial class frmSRetSBrow : tsFormSingle.clsFormSingleTs
    {     
        /// <summary>
        /// Holds the column-to-control bindings built in SetSaveClsIni and is read again by OkClick
        /// to produce the where clause.
        /// </summary>
        tsSaveData.clsSaveData mSaveData = new tsSaveData.clsSaveData();
        #region 窗口初始化
        public frmSRetSBrow()
        {
            InitializeComponent();
        }
        #endregion
        public override string OkClick()
        {
            // Must be set before Close, because FormClosing checks ToolState and overwrites Where
            // with "1" unless it is already tsTbOk.
            ToolState = tsToolOpt.clsToolOpt.tsToolButEnum.tsTbOk;
            // The where clause is taken before Close and Dispose so that FormClosing sees tsTbOk
            // and leaves this value in place.
            Where = mSaveData.GetWhere();
            this.Close();
            this.Dispose();
            //返回
            return "0";
        }
        /// <summary>
        /// ToolState is not touched here, so FormClosing resets Where to "1" and the caller gets no
        /// filter from this dialog.
        /// </summary>
        public override string CloseClick()
        {
            this.Close();
            return "0";
        }
        //点击实现菜单图标事件
        #region 工具栏代码
        private void tlsTs_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Only items with a Tag letter are dispatched, for example "g" for 确定 or "i" for 离开.
            // The separators and the tlsTsE1 to tlsTsE7 buttons have no Tag, so clicks on them do
            // nothing.
            if (e.ClickedItem.Tag != null)
            {
                tlsTsItemClicked(tlsTs, e.ClickedItem.Tag.ToString());
            }
        }        

        #endregion

        /// <summary>
        /// Runs the combo setup, then the selector setup, then the field registration. A failing
        /// step shows its message and skips the later ones, so SaveDataCls stays unassigned if any
        /// step fails.
        /// </summary>
        private void frmSRetSBrow_Load(object sender, EventArgs e)
        {
            string ret = "0";
            try
            {
                this.BackColor = tsPublicFun.PictureColor;
                //设置下拉框
                ret = SetCoboBoxIni();
                if (ret != "0")
                {
                    tsPublicFun.MessageBoxShow(ret, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                //设置选择控件
                ret = SetSelectText();
                if (ret != "0")
                {
                    tsPublicFun.MessageBoxShow(ret, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                //设置档案管理程序
                ret = SetSaveClsIni();
                if (ret != "0")
                {
                    tsPublicFun.MessageBoxShow(ret, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception ex)
            {
                tsPublicFun.MessageBoxShow(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Each AddFields call ties one tsellret column to its control, a comparison operator, its
        /// label and caption, and an ordering number. For the three people fields the group of
        /// strings after the operator holds "employe", "employe_no" and "employe_name", and for the
        /// department field it holds the depart equivalents; for every other field it is empty.
        /// Returns "0" or the first error message.
        /// </summary>
        private string SetSaveClsIni()
        {
            string strret = "0";
            try
            {
                DateTime dtmDateStart = tsPublicFun.GetMonthDateStart();
                DateTime dtmDateEnd = tsPublicFun.GetMonthDateEnd();


                mSaveData.Table = "[tsellret]";
                mSaveData.AddFields("tsellret_no", clsSaveData.tsFieldType.tsText, stxtsellret_no,
                    "like", "", "", "", null,0, 1, "", lbltsellret_no, "单号", 1, 0, 0);
                mSaveData.AddFields("tsellret_state", clsSaveData.tsFieldType.tsCombo, cbotsellret_state,
                    "=", "", "", "", null, 0, 0, 1, lbltsellret_state, "状态", 2, 0, 0);
                mSaveData.AddFields("tsellret_type", clsSaveData.tsFieldType.tsCombo, cbotsellret_type,
                    "=", "", "", "", null, 0, 1, -1, lbltsellret_type, "收款类型", 3, 0, 0);
                mSaveData.AddFields("tsellret_clearing", clsSaveData.tsFieldType.tsCombo, cbotsellret_clearing,
                    "=", "", "", "", null, 0, 1, -1, lbltsellret_clearing, "结算方式", 4, 0, 0);
                mSaveData.AddFields("tsellret_employe", clsSaveData.tsFieldType.tsText, stxtsellret_employe,
                    "like", "employe", "employe_no", "employe_name", null, 0, 1, "", lbltsellret_employe, "业务员", 5, 0, 0);
                mSaveData.AddFields("tsellret_depart", clsSaveData.tsFieldType.tsText, stxtsellret_depart,
                    "like", "depart", "depart_no", "depart_name", null, 0, 1, "", lbltsellret_depart, "部门", 6, 0, 0);
                mSaveData.AddFields("tsellret_made", clsSaveData.tsFieldType.tsText, stxtsellret_made,
                    "like", "employe", "employe_no", "employe_name", null, 0, 1, "", lbltsellret_made, "制单人", 7, 0, 0);
                mSaveData.AddFields("tsellret_approve", clsSaveData.tsFieldType.tsText, stxtsellret_approve,
                    "like", "employe", "employe_no", "employe_name", null, 0, 1, "", lbltsellret_approve, "审核人", 8, 0, 0);
                // tsellret_date is registered twice, with >= on the begin picker and <= on the end
                // picker, so the date criterion has both a lower and an upper bound.
                mSaveData.AddFields("tsellret_date", clsSaveData.tsFieldType.tsDate, dtetsellret_dateBegin,
                       ">=", "", "", "", null, 0, 1, null, lbltsellret_dateBegin, "制单时间", 9, 0, 0);
                mSaveData.AddFields("tsellret_date", clsSaveData.tsFieldType.tsDate, dtetsellret_dateEnd,
                    "<=", "", "", "", null, 0, 1, null, lbltsellret_dateEnd, "至", 10, 0, 0);
                mSaveData.AddFields("tsellret_time", clsSaveData.tsFieldType.tsDate, dtetsellret_time,
                     ">=", "", "", "", null, 0, 1, null, lbltsellret_time, "审核时间", 11, 0, 0);
                // tsellret_time is paired in the same way, with >= on dtetsellret_time and <= on
                // dtetsellret_time2.
                mSaveData.AddFields("tsellret_time", clsSaveData.tsFieldType.tsDate, dtetsellret_time2,
                     "<=", "", "", "", null, 0, 1, null, lbltsellret_time2, "至", 11, 0, 0);
                

                //重新绑定控件
                strret = mSaveData.RebindControl();
                // If rebinding fails, the method returns before SaveDataCls is assigned, so the
                // base form never receives a half-built mSaveData.
                if (strret != "0")
                {
                    return strret;
                }
                // Hands the configured mSaveData to the base form, and only after the rebind has
                // succeeded.
                SaveDataCls = mSaveData;

                //设置默认数据
                strret = mSaveData.SetDefaultData();
                // SetDefaultData runs after the handover, so a failure here still leaves
                // SaveDataCls assigned.
                if (strret != "0")
                {
                    return strret;
                }
                return strret;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Fills the state, settlement and receipt-type combos from rows of the code table chosen
        /// by code_id. Each combo uses code_value1 for display and value and also receives
        /// code_seq. Any exception thrown by a query is returned as its message instead of "0".
        /// </summary>
        private string SetCoboBoxIni()
        {
            string strWhere = "";
            try
            {
                //状态
                strWhere = "Select code_seq,code_value1 from code where code_id='A02003010_2' ";
                tsMultiColumnComboBoxEx.clsMultiColumnComboBox combo1 = new tsMultiColumnComboBoxEx.clsMultiColumnComboBox();
                combo1.GetMultiColumnComboBoxDataSource(strWhere, "code_value1", "code_value1", "code_seq", ref cbotsellret_state, lbltsellret_state.Text);
                // Clearing the Text and setting SelectedIndex to -1 leaves the combo empty, so no
                // criterion starts out preselected.
                cbotsellret_state.Text = "";
                cbotsellret_state.SelectedIndex = -1;
                //结算方式
                strWhere = "Select code_seq,code_value1 from code where code_id='settleway' ";
                tsMultiColumnComboBoxEx.clsMultiColumnComboBox combo = new tsMultiColumnComboBoxEx.clsMultiColumnComboBox();
                combo.GetMultiColumnComboBoxDataSource(strWhere, "code_value1", "code_value1", "code_seq", ref cbotsellret_clearing, lbltsellret_clearing.Text);
                cbotsellret_clearing.Text = "";
                cbotsellret_clearing.SelectedIndex = -1;
                //收款类型
                strWhere = "Select code_seq,code_value1 from code where code_id='A02003010_1' ";
                tsMultiColumnComboBoxEx.clsMultiColumnComboBox combo3 = new tsMultiColumnComboBoxEx.clsMultiColumnComboBox();
                combo3.GetMultiColumnComboBoxDataSource(strWhere, "code_value1", "code_value1", "code_seq", ref cbotsellret_type, lbltsellret_type.Text);
                cbotsellret_type.Text = "";
                cbotsellret_type.SelectedIndex = -1;
                return "0";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Configures the five lookup selectors through SetSelectParam, passing a source code, a
        /// display column, a value column, a filter and an ordering for each. The approver,
        /// salesperson and maker selectors all use the same "B02000000" source with employe_name
        /// shown and employe_no as the value.
        /// </summary>
        private string SetSelectText()
        {
            string strWhere = "";
            string strOrderBy = "";
            try
            {

                                // The order-number selector lists only rows whose tsellret_state
                                // is '1', sorted by tsellret_no.
                                strWhere = " Where tsellret_state = '1'";
                strOrderBy = " order by tsellret_no asc ";
                SetSelectParam(stxtsellret_no, "A02003050", "tsellret_no", "tsellret_no", strWhere, strOrderBy, true, false);

                strWhere = "";
                strOrderBy = " order by employe_no asc ";
                SetSelectParam(stxtsellret_approve, "B02000000", "employe_name", "employe_no", strWhere, strOrderBy, true, false);

                strWhere = "";
                strOrderBy = " order by depart_no asc ";
                SetSelectParam(stxtsellret_depart, "B04015000", "depart_name", "depart_no", strWhere, strOrderBy, true, false);

                strWhere = "";
                strOrderBy = " order by employe_no asc ";
                SetSelectParam(stxtsellret_employe, "B02000000", "employe_name", "employe_no", strWhere, strOrderBy, true, false);

                strWhere = "";
                strOrderBy = " order by employe_no asc ";
                SetSelectParam(stxtsellret_made, "B02000000", "employe_name", "employe_no", strWhere, strOrderBy, true, false);

               

                return "0";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        #region 窗口处理代码
        /// <summary>
        /// Every close that does not go through OkClick reaches this handler without tsTbOk, so
        /// Where becomes "1". Setting Cancel to false makes sure the close is not blocked.
        /// </summary>
        private void frmSRetSBrow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ToolState != tsToolOpt.clsToolOpt.tsToolButEnum.tsTbOk)
            {
                Where = "1";
            }

            e.Cancel = false;
            this.Dispose();
        }

        #endregion

        private void frmSRetSBrow_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set to true on the form, so keys reach this handler before the focused
            // control. They are passed to FormKey together with the toolstrip.
            FormKey(e, tlsTs);
        }

        /// <summary>
        /// After a salesperson is picked, the department selector is filled from the same DtblData
        /// row at CurrentRowIndex: employe_dept becomes its Text and employe_deptNo its Value. If
        /// the table is null, a column is missing or the index is out of range, the exception is
        /// caught and the department is left unchanged.
        /// </summary>
        private void stxtsellret_employe_DropDownReted(object sender)
        {
            try
            {
                int intRow = stxtsellret_employe.CurrentRowIndex;
                stxtsellret_depart.Text = stxtsellret_employe.DtblData.Rows[intRow]["employe_dept"].ToString();
                stxtsellret_depart.Value = stxtsellret_employe.DtblData.Rows[intRow]["employe_deptNo"].ToString();
            }
            catch
            { }
        }
        
    }
}
