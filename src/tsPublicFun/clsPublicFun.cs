/*
 * Shared helpers: message boxes with a fixed caption, the first and last day of the current month,
 * and a query runner that opens a new SQLite connection from ConnectionString on each call and
 * fills a table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace tsPublicFun
{
    //公用函数; 数据库以 SQLite (Mono.Data.Sqlite) 代替套件的 SQL Server
    public static class clsPublicFun
    {
        //窗口背景色
        public static Color PictureColor = Color.FromArgb(222, 235, 247);
        //数据库连接串, 由调用程序设置
        public static string ConnectionString = "";

        public static DialogResult MessageBoxShow(string strText, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(strText, "提示", buttons, icon);
        }
        //本月第一天
        public static DateTime GetMonthDateStart()
        {
            return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        }
        //本月最后一天
        public static DateTime GetMonthDateEnd()
        {
            // Adding a month and subtracting a day gives the true last day of a 28-, 29-, 30- or
            // 31-day month, leap years included.
            return GetMonthDateStart().AddMonths(1).AddDays(-1);
        }
        //执行查询, 返回数据表; 参数以名称对应值
        public static DataTable GetDataTable(string strSql, Dictionary<string, string> dicParameters = null)
        {
            DataTable dtbl = new DataTable();
            using (SqliteConnection conn = new SqliteConnection(ConnectionString))
            {
                // Fill opens and closes the connection itself, and the using block disposes it
                // afterward.
                SqliteDataAdapter da = new SqliteDataAdapter(strSql, conn);
                if (dicParameters != null)
                    foreach (KeyValuePair<string, string> par in dicParameters)
                        da.SelectCommand.Parameters.AddWithValue(par.Key, par.Value);
                // Fill creates the columns from the result, so a query with no matches still gives
                // a table with columns and no rows.
                da.Fill(dtbl);
            }
            return dtbl;
        }
    }
}
