/*
 * Builds a new SQLite database in the temp folder from the script in the program's folder and
 * opens frmSRetSBrow modally. It prints the condition the dialog returns, then lists each tsellret
 * number that matches it, binding the dialog's Parameters to that condition.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using tsPublicFun;

namespace tsPasaretUI.Example
{
    //调用窗口的示例: 打开条件输入, 打印返回的条件与符合条件的单号
    static class Program
    {
        [STAThread]
        static void Main()
        {
            string strDb = Path.Combine(Path.GetTempPath(), "tsPasaretUI.db");
            // Deleting the file first makes each run start from the script's rows only.
            File.Delete(strDb);
            clsPublicFun.ConnectionString = "Data Source=" + strDb;
            using (SqliteConnection conn = new SqliteConnection(clsPublicFun.ConnectionString))
            {
                conn.Open();
                new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tsPasaretUI.sql")), conn).ExecuteNonQuery();
            }

            frmSRetSBrow frm = new frmSRetSBrow();
            frm.ShowDialog();
            Console.WriteLine(frm.Where);
            // "1" means the dialog was left, so nothing is queried; an empty condition queries
            // every bill with no where clause.
            if (frm.Where == "1")
                return;
            foreach (DataRow row in clsPublicFun.GetDataTable("select tsellret_no from tsellret" + (frm.Where == "" ? "" : " where " + frm.Where), frm.SaveDataCls.Parameters).Rows)
                Console.WriteLine(row["tsellret_no"]);
        }
    }
}
