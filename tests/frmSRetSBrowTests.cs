/*
 * Tests frmSRetSBrow against a temporary SQLite database built from the script. Each test opens
 * the dialog modally through Run and drives its controls by calling their protected event methods
 * through reflection. It then checks the returned condition and the bills that condition selects.
 * Controls are found by name, so renaming one on the form breaks these tests.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using tsPasaretUI;
using tsPublicFun;
using tsSelectText;
using Xunit;

//通过 frmSRetSBrow 测试, 数据库由 tsPasaretUI.sql 建立
public class frmSRetSBrowTests
{
    /// <summary>
    /// Runs once, before any test, with a new temp file. All tests share this database and only
    /// read from it.
    /// </summary>
    static frmSRetSBrowTests()
    {
        clsPublicFun.ConnectionString = "Data Source=" + Path.GetTempFileName();
        using (SqliteConnection conn = new SqliteConnection(clsPublicFun.ConnectionString))
        {
            conn.Open();
            new SqliteCommand(File.ReadAllText("tsPasaretUI.sql"), conn).ExecuteNonQuery();
        }
    }

    //如调用窗口一样以 ShowDialog 打开, 显示后在其消息循环中执行 act; act 须关闭窗口
    static frmSRetSBrow Run(Action<frmSRetSBrow> act)
    {
        frmSRetSBrow frm = new frmSRetSBrow();
        Exception error = null;
        // Waiting for Shown and then BeginInvoke runs act inside the dialog's own message loop,
        // after the form is on screen.
        frm.Shown += delegate
        {
            frm.BeginInvoke((MethodInvoker)delegate
            {
                // An exception thrown in the dialog's message loop would not reach the test, so it
                // is kept and rethrown with its original stack once ShowDialog returns.
                try { act(frm); }
                catch (Exception ex) { error = ex; }
                if (!frm.IsDisposed)
                {
                    error = error ?? new Exception("对话框未关闭");
                    frm.Close();
                }
            });
        };
        // Blocks until the dialog closes, as the real caller does.
        frm.ShowDialog();
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
        return frm;
    }

    static T Ctl<T>(Form frm, string strName) where T : Control
    {
        // Searches only direct children of the form, so a control inside a panel would not be
        // found.
        return (T)frm.Controls[strName];
    }

    //受保护的事件方法, 即鼠标或按键所调用的
    static object Raise(object target, Type type, string strMethod, params object[] args)
    {
        // Calling OnKeyDown or OnItemClicked this way runs the same handlers as a real key or
        // click, without input focus.
        return type.GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
    }

    static void ClickTool(Form frm, string strItem)
    {
        ToolStrip tls = Ctl<ToolStrip>(frm, "tlsTs");
        // OnItemClicked raises ItemClicked for the named item, such as "tlsTsOk", which reaches
        // the form's toolbar handling.
        Raise(tls, typeof(ToolStrip), "OnItemClicked", new ToolStripItemClickedEventArgs(tls.Items[strItem]));
    }

    static void Key(Control ctl, Keys key)
    {
        // The KeyEventArgs carries only the key, so Alt is never set.
        Raise(ctl, typeof(Control), "OnKeyDown", new KeyEventArgs(key));
    }

    static void SetDecember(Form frm)
    {
        foreach (string strName in new[] { "dtetsellret_dateBegin", "dtetsellret_time" })
            Ctl<DateTimePicker>(frm, strName).Value = new DateTime(2026, 12, 1);
        foreach (string strName in new[] { "dtetsellret_dateEnd", "dtetsellret_time2" })
            Ctl<DateTimePicker>(frm, strName).Value = new DateTime(2026, 12, 31);
    }

    //在选择控件中输入文本并回车, 返回其列表窗口
    static Form LookUp(Form frm, clsSelectText stx, string strText)
    {
        stx.Text = strText;
        Key(stx, Keys.Enter);
        // ShowList adds each new list after the form's other owned forms, so the last one is the
        // list just opened.
        return frm.OwnedForms.Last();
    }

    static void ListKey(Form frmList, Keys key)
    {
        // An empty Message is enough, since the list handles Enter and ESC without reading it.
        Raise(frmList, frmList.GetType(), "ProcessCmdKey", new Message(), key);
    }

    static string[] FirstColumn(DataTable dtbl)
    {
        // The value of each row's first column, in row order, as a string.
        return dtbl.Rows.Cast<DataRow>().Select(row => row[0].ToString()).ToArray();
    }

    //如调用窗口一样, 以返回的条件与参数查询单号
    static string[] Bills(frmSRetSBrow frm)
    {
        // "where" is always written, which works because the form's date fields always give
        // conditions.
        return FirstColumn(clsPublicFun.GetDataTable("select tsellret_no from tsellret where " + frm.Where + " order by tsellret_no",
            frm.SaveDataCls.Parameters));
    }

    [Fact]
    public void Opens_with_combos_from_code_and_defaults_then_leave_gives_1()
    {
        frmSRetSBrow frm = Run(f =>
        {
            ComboBox cboState = Ctl<ComboBox>(f, "cbotsellret_state");
            Assert.Equal("正常", cboState.Text);
            Assert.Equal("1", cboState.SelectedValue.ToString());
            Assert.False(cboState.Enabled);
            Assert.Equal(3, Ctl<ComboBox>(f, "cbotsellret_clearing").Items.Count);
            Assert.Equal(-1, Ctl<ComboBox>(f, "cbotsellret_type").SelectedIndex);
            Assert.Equal(clsPublicFun.GetMonthDateStart(), Ctl<DateTimePicker>(f, "dtetsellret_dateBegin").Value.Date);
            Assert.Equal(clsPublicFun.GetMonthDateEnd(), Ctl<DateTimePicker>(f, "dtetsellret_time2").Value.Date);
            ClickTool(f, "tlsTsClose");
        });
        // Leaving gives "1", the value the example program treats as having no condition.
        Assert.Equal("1", frm.Where);
    }

    [Fact]
    public void Ok_gives_where_of_number_clearing_and_whole_days()
    {
        frmSRetSBrow frm = Run(f =>
        {
            Ctl<Control>(f, "stxtsellret_no").Text = "R01";
            Ctl<ComboBox>(f, "cbotsellret_clearing").SelectedIndex = 0;
            SetDecember(f);
            ClickTool(f, "tlsTsOk");
        });
        // The typed number becomes @p0. The disabled state combo still adds its default "1"
        // because it stays selected, and every date field adds its condition.
        Assert.Equal("tsellret_no like @p0 and tsellret_state = '1' and tsellret_clearing = '1'"
            + " and tsellret_date >= '2026-12-01' and tsellret_date <= '2026-12-31 23:59:59'"
            + " and tsellret_time >= '2026-12-01' and tsellret_time <= '2026-12-31 23:59:59'", frm.Where);
        Assert.Equal(new[] { "R0101", "R0104" }, Bills(frm));
        frm = Run(f =>
        {
            // The quote is bound rather than inlined, so the query runs and matches no bill.
            Ctl<Control>(f, "stxtsellret_no").Text = "R'01";
            ClickTool(f, "tlsTsOk");
        });
        Assert.Empty(Bills(frm));
    }

    [Fact]
    public void Keys_run_the_visible_button_that_names_them()
    {
        // F9 is expected to trigger the OK button and Escape the leave button, each found through
        // its tooltip.
        Assert.NotEqual("1", Run(f => Key(f, Keys.F9)).Where);
        Assert.Equal("1", Run(f => Key(f, Keys.Escape)).Where);
    }

    [Fact]
    public void Restore_defaults_brings_back_text_combos_and_month()
    {
        Run(f =>
        {
            ComboBox cboState = Ctl<ComboBox>(f, "cbotsellret_state");
            ComboBox cboClearing = Ctl<ComboBox>(f, "cbotsellret_clearing");
            Ctl<Control>(f, "stxtsellret_no").Text = "R01";
            cboState.SelectedIndex = 1;
            cboClearing.SelectedIndex = 1;
            SetDecember(f);
            // Changing the begin date after SetDecember checks that restoring replaces any date
            // with the month start.
            Ctl<DateTimePicker>(f, "dtetsellret_dateBegin").Value = new DateTime(2020, 1, 5);
            ClickTool(f, "tlsTsClear");
            Assert.Equal("", Ctl<Control>(f, "stxtsellret_no").Text);
            Assert.Equal("1", cboState.SelectedValue.ToString());
            // Restoring leaves the clearing combo at -1, meaning its default matches no item.
            Assert.Equal(-1, cboClearing.SelectedIndex);
            Assert.Equal(clsPublicFun.GetMonthDateStart(), Ctl<DateTimePicker>(f, "dtetsellret_dateBegin").Value.Date);
            ClickTool(f, "tlsTsClose");
        });
    }

    [Fact]
    public void Lookup_lists_the_rows_its_text_and_where_match()
    {
        Run(f =>
        {
            clsSelectText stxEmploye = Ctl<clsSelectText>(f, "stxtsellret_employe");
            LookUp(f, stxEmploye, "张");
            // Only employees whose display column contains the text are listed, in query order.
            Assert.Equal(new[] { "E01", "E03" }, FirstColumn(stxEmploye.DtblData));
            clsSelectText stxNo = Ctl<clsSelectText>(f, "stxtsellret_no");
            LookUp(f, stxNo, "");
            // With empty text, every bill the control's Where allows is listed.
            Assert.Equal(new[] { "R0101", "R0102", "R0104", "R0201" }, FirstColumn(stxNo.DtblData));
            LookUp(f, stxNo, "R'01");
            Assert.Empty(stxNo.DtblData.Rows);
            Form frmList = LookUp(f, stxEmploye, "无此人");
            Assert.Empty(stxEmploye.DtblData.Rows);
            // Enter on an empty list chooses nothing, so the text stays and the list stays open.
            ListKey(frmList, Keys.Enter);
            Assert.Equal("无此人", stxEmploye.Text);
            Assert.True(frmList.Visible);
            ListKey(frmList, Keys.Escape);
            Assert.False(frmList.Visible);
            ClickTool(f, "tlsTsClose");
        });
    }

    [Fact]
    public void Choosing_an_employe_fills_depart_and_ok_gives_his_bills()
    {
        frmSRetSBrow frm = Run(f =>
        {
            clsSelectText stxEmploye = Ctl<clsSelectText>(f, "stxtsellret_employe");
            Form frmList = LookUp(f, stxEmploye, "张");
            DataGridView dgv = (DataGridView)frmList.Controls[0];
            // Choosing the second row of the list makes CurrentRowIndex 1.
            dgv.CurrentCell = dgv.Rows[1].Cells[0];
            ListKey(frmList, Keys.Enter);
            Assert.False(frmList.Visible);
            Assert.Equal(new object[] { "张伟", "E03", 1 }, new object[] { stxEmploye.Text, stxEmploye.Value, stxEmploye.CurrentRowIndex });
            clsSelectText stxDepart = Ctl<clsSelectText>(f, "stxtsellret_depart");
            // The depart control is expected to be filled once the employee is chosen, that is,
            // after DropDownReted.
            Assert.Equal(new[] { "采购部", "D03" }, new[] { stxDepart.Text, stxDepart.Value });
            SetDecember(f);
            ClickTool(f, "tlsTsOk");
        });
        // The employee field matches by name through a subquery, and @p0 holds the chosen name
        // "张伟" wrapped in %.
        Assert.Contains("tsellret_employe in (select employe_no from employe where employe_name like @p0)", frm.Where);
        Assert.Equal(new[] { "R0102" }, Bills(frm));
    }
}
