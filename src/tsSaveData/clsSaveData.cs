/*
 * Records which control edits which column and drives those controls: it sets label titles and
 * enabled state, restores defaults, and turns the current control values into an SQL condition.
 * GetWhere rebuilds Parameters on each call, so the condition and Parameters must come from the
 * same call. Parameters stays null until GetWhere first runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using tsPublicFun;

namespace tsSaveData
{
    //档案管理: 字段与控件的绑定, 默认值与查询条件
    public class clsSaveData
    {
        public enum tsFieldType { tsText, tsCombo, tsDate }

        /// <summary>
        /// One registered field. Operator sits between the column and the value. When Table is not
        /// empty, a text field matches DisplayField in that table and compares Field with its
        /// ValueField through a subquery.
        /// </summary>
        private class clsField
        {
            public string Field, Operator, Table, ValueField, DisplayField, Title;
            public tsFieldType FieldType;
            public Control Ctrl;
            public int Flag;
            public object DefaultValue;
            public Label Lbl;
        }
        private List<clsField> mFields = new List<clsField>();

        public string Table { get; set; }
        //GetWhere 所得条件中输入文本的参数, 与条件一同交给查询
        public Dictionary<string, string> Parameters { get; private set; }

        /// <summary>
        /// Fields are kept in call order, which is also the order of their conditions in GetWhere.
        /// </summary>
        public void AddFields(string strField, tsFieldType fieldType, Control ctrl, string strOperator, string strTable, string strValueField,
            string strDisplayField, object objReserve1, int intReserve2, int intFlag, object objDefault, Label lbl, string strTitle, int intOrder,
            int intReserve3, int intReserve4)
        {
            mFields.Add(new clsField { Field = strField, FieldType = fieldType, Ctrl = ctrl, Operator = strOperator, Table = strTable,
                ValueField = strValueField, DisplayField = strDisplayField, Flag = intFlag, DefaultValue = objDefault, Lbl = lbl, Title = strTitle });
        }

        //标签显示标题, 标志为 0 的控件不可编辑
        public string RebindControl()
        {
            foreach (clsField fld in mFields)
            {
                // Every field needs a label, since its Text is set unconditionally.
                fld.Lbl.Text = fld.Title;
                fld.Ctrl.Enabled = fld.Flag != 0;
            }
            return "0";
        }

        //文本取默认值, 下拉框选值为默认值的项, 日期取本月起止日
        public string SetDefaultData()
        {
            foreach (clsField fld in mFields)
            {
                if (fld.FieldType == tsFieldType.tsText)
                {
                    // Convert.ToString turns a null default into an empty string.
                    fld.Ctrl.Text = Convert.ToString(fld.DefaultValue);
                }
                else if (fld.FieldType == tsFieldType.tsCombo)
                {
                    ComboBox cbo = (ComboBox)fld.Ctrl;
                    int intIndex = -1;
                    for (int i = 0; i < cbo.Items.Count; i++)
                        if (((DataRowView)cbo.Items[i])[cbo.ValueMember].ToString() == fld.DefaultValue.ToString())
                            intIndex = i;
                    //绑定数据的下拉框, 由选中改为 -1 时须设两次
                    cbo.SelectedIndex = intIndex;
                    cbo.SelectedIndex = intIndex;
                }
                else
                {
                    ((DateTimePicker)fld.Ctrl).Value = fld.Operator == ">=" ? clsPublicFun.GetMonthDateStart() : clsPublicFun.GetMonthDateEnd();
                }
            }
            return "0";
        }

        //有值字段的条件, 以 and 连接, 不含 where; 输入的文本以参数存于 Parameters
        public string GetWhere()
        {
            List<string> lstWhere = new List<string>();
            Parameters = new Dictionary<string, string>();
            foreach (clsField fld in mFields)
            {
                if (fld.FieldType == tsFieldType.tsDate)
                {
                    // With "<=", a picker date becomes "yyyy-MM-dd 23:59:59", so the whole last
                    // day is included; ">=" keeps the bare date, which means midnight.
                    string strDate = ((DateTimePicker)fld.Ctrl).Value.ToString("yyyy-MM-dd") + (fld.Operator == "<=" ? " 23:59:59" : "");
                    // Date conditions are added whatever the picker shows, so the result is never
                    // empty while a date field is registered.
                    lstWhere.Add(fld.Field + " " + fld.Operator + " '" + strDate + "'");
                }
                else if (fld.FieldType == tsFieldType.tsCombo)
                {
                    ComboBox cbo = (ComboBox)fld.Ctrl;
                    // An unselected combo (index -1) adds no condition.
                    if (cbo.SelectedIndex >= 0)
                        lstWhere.Add(fld.Field + " " + fld.Operator + " '" + cbo.SelectedValue + "'");
                }
                else if (fld.Ctrl.Text != "")
                {
                    // Names follow the count of parameters already added: the first text field
                    // gets @p0, the second @p1.
                    string strParameter = "@p" + Parameters.Count;
                    // The % on both sides makes a like operator match the text anywhere. Because
                    // the text is bound rather than inlined, a quote is matched literally, so
                    // "R'01" simply finds nothing.
                    Parameters.Add(strParameter, "%" + fld.Ctrl.Text + "%");
                    string strLike = fld.Operator + " " + strParameter;
                    // For example, with Table "employe" the result is "tsellret_employe in (select
                    // employe_no from employe where employe_name like @p0)".
                    lstWhere.Add(fld.Table == "" ? fld.Field + " " + strLike
                        : fld.Field + " in (select " + fld.ValueField + " from " + fld.Table + " where " + fld.DisplayField + " " + strLike + ")");
                }
            }
            // The result is empty when no field gives a condition.
            return string.Join(" and ", lstWhere);
        }
    }
}
