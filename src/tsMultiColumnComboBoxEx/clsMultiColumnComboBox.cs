/*
 * Fills a multi-column combo box from a SQL query's table, naming the shown column and the value
 * column.
 */
using tsPublicFun;

namespace tsMultiColumnComboBoxEx
{
    public class clsMultiColumnComboBox
    {
        //以查询结果填充下拉框: 显示 strDisplayMember, 值为 strValueMember
        public void GetMultiColumnComboBoxDataSource(string strSql, string strColumns, string strDisplayMember, string strValueMember, ref clsMultiColumnComboBoxEx cbo, string strTitle)
        {
            cbo.DisplayMember = strDisplayMember;
            cbo.ValueMember = strValueMember;
            // Members are set first, so binding uses them at once.
            cbo.DataSource = clsPublicFun.GetDataTable(strSql);
        }
    }
}
