/*
 * Tests the 参数 window (ParameterCSForm) on Pn001 to Pn300. It has 50-row block tabs, the
 * all-parameters grid dgv_Pn and the Un monitor tab. Column 3 holds the current value, which
 * reading fills from the drive and editing writes to it. Column 4 holds user data, which is kept
 * in the program's database and in .xls files and is written to the drive by import. Helpers open
 * the form on a tab, fetch a grid, read a stored column back, and put user data into tbl_Pn before
 * a window opens. Each test undoes its changes in a finally block or by editing values back to 0.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;
using 串口测试.NewFolder1;

namespace 串口测试.Tests
{
    /// <summary>
    /// 参数 (ParameterCSForm) opened from Main against the drive stand-in.
    /// </summary>
    public class ParameterTests
    {
        /// <summary>
        /// Selecting the tab after the window opens fires the window's tab change, which is what
        /// reads that tab's registers in the export test.
        /// </summary>
        static ParameterCSForm Open(Main main, string tab)
        {
            ParameterCSForm form = Ui.Open<ParameterCSForm>(main, "参数ToolStripMenuItem");
            Ui.Get<TabControl>(form, "tabControl1").SelectedTab = Ui.Get<TabPage>(form, tab);
            return form;
        }

        static DataGridView Grid(ParameterCSForm form, string name)
        {
            return Ui.Get<DataGridView>(form, name);
        }

        /// <summary>
        /// Column 1 of the row whose column 0 is the address, read through the program's database.
        /// </summary>
        static object Stored(string query, string address)
        {
            DataTable table = new DataTable();
            Assert.True(DatabaseClass.GetInstance().ReadWriteData(query, table));
            // Single needs exactly one row for the address, so a missing or repeated address fails
            // the test; row[0] is cast to string, so the address column must be text.
            return table.Rows.Cast<DataRow>().Single(row => (string)row[0] == address)[1];
        }

        /// <summary>
        /// The user data a window finds in the database when it opens.
        /// </summary>
        static void StoreUserData(string address, string value)
        {
            // This writes straight to the database file rather than through an open form, so the
            // value is already there when the next window loads its user data.
            SqlCeConnection conn = new SqlCeConnection(@"Data Source=|DataDirectory|\Database.sdf");
            conn.Open();
            SqlCeCommand cmd = new SqlCeCommand("update tbl_Pn set 文件数据 = @value where 地址 = @address", conn);
            cmd.Parameters.Add(new SqlCeParameter("@value", value));
            cmd.Parameters.Add(new SqlCeParameter("@address", address));
            cmd.ExecuteNonQuery();
            conn.Close();
        }

        [Fact]
        public void OpensWithTheTablesNamesAndColours()
        {
            // Pn003's user data 9 must appear in dgv_P001 row 2 in red, while row 0 of dgv_Pn with
            // its 0 stays black.
            StoreUserData("Pn003", "9");
            try
            {
                Ui.WithMain(main =>
                {
                    ParameterCSForm form = Open(main, "tpg_P1");
                    DataGridView pn = Grid(form, "dgv_Pn"), block = Grid(form, "dgv_P251");
                    // 300 rows cover Pn001 to Pn300, each block grid holds 50 of them (dgv_P251
                    // starting at Pn251), and the Un grid has 20.
                    Assert.Equal(300, pn.RowCount);
                    Assert.Equal(50, block.RowCount);
                    Assert.Equal("Pn251", block.Rows[0].Cells[1].Value);
                    Assert.Equal(20, Grid(form, "dgv_Un").RowCount);
                    Assert.Equal("参数001", pn.Rows[0].Cells[0].Value);
                    // Row 4 (Pn005) is signed with limits -500 to 500, and row 9 (Pn010) is hex
                    // with its upper limit shown as "0x213".
                    Assert.Equal(new object[] { "-500", "500" }, new[] { pn.Rows[4].Cells[5].Value, pn.Rows[4].Cells[6].Value });
                    Assert.Equal("0x213", pn.Rows[9].Cells[6].Value);
                    DataGridViewRow row = Grid(form, "dgv_P001").Rows[2];
                    Assert.Equal("9", row.Cells[4].Value);
                    Assert.Equal(Color.Red, row.Cells[4].Style.ForeColor);
                    Assert.Equal(Color.Black, pn.Rows[0].Cells[4].Style.ForeColor);
                });
            }
            finally
            {
                StoreUserData("Pn003", "0");
            }
        }

        [Fact]
        public void ExportReadsEveryBlockOnThePnTabElseTheShownBlock()
        {
            // A register's address is its Pn number, so Pn005 = 65526 should read back as "-10",
            // Pn010 = 0x213 as "213" and Pn300 = 7 in the last row.
            Ui.WriteRegisters(5, 65526);
            Ui.WriteRegisters(10, 0x213);
            Ui.WriteRegisters(300, 7);
            Ui.WithMain(main =>
            {
                ParameterCSForm form = Open(main, "tpg_all");
                DataGridView pn = Grid(form, "dgv_Pn");
                // On the all tab every block is read, and the status ends on the last one,
                // Pn251-300.
                Assert.Equal("Pn251-300-->读取成功", Ui.Status(main));
                Assert.Equal(new object[] { "-10", "213", "7" }, new[] { pn.Rows[4].Cells[3].Value, pn.Rows[9].Cells[3].Value, pn.Rows[299].Cells[3].Value });
                Assert.Equal(Color.Red, pn.Rows[4].Cells[3].Style.ForeColor);
                // The shown text, not the raw register, also goes into tbl_all01, which is why
                // Pn005 is stored as "-10".
                Assert.Equal("-10", Stored("select 地址, 当前值 from tbl_all01", "Pn005"));
                Assert.True(Ui.Get<Timer>(form, "timer1").Enabled);

                // Register 51 changes after the first read; selecting the Pn051-100 tab reads only
                // that block, and the new 42 appears both there and in row 50 of dgv_Pn.
                Ui.WriteRegisters(51, 42);
                Ui.Get<TabControl>(form, "tabControl1").SelectedTab = Ui.Get<TabPage>(form, "tpg_P51");
                Assert.Equal("Pn051-100-->读取成功", Ui.Status(main));
                Assert.Equal("42", Grid(form, "dgv_P051").Rows[0].Cells[3].Value);
                Assert.Equal("42", pn.Rows[50].Cells[3].Value);
            });
        }

        [Fact]
        public void ImportWritesTheUserDataAndNamesWhatFailed()
        {
            StoreUserData("Pn120", "2000");
            try
            {
                Ui.WithMain(main =>
                {
                    ParameterCSForm form = Open(main, "tpg_P1");
                    // Row 2 of dgv_P001 is Pn003, so importing the shown block has to put its user
                    // data 33 into register 3.
                    Ui.Edit(Grid(form, "dgv_P001"), 2, 4, "33");
                    Assert.Equal(new[] { "Pn001-050写入成功" }, Ui.Answer(() => Ui.Click(form, "tbtn_import")));
                    Assert.Equal(33, Ui.ReadRegisters(3, 1)[0]);

                    Ui.Get<TabControl>(form, "tabControl1").SelectedTab = Ui.Get<TabPage>(form, "tpg_all");
                    // On the all tab all six blocks are imported. Pn120's stored 2000 is out of
                    // range, so Pn101-150 is reported as failed and the status names Pn120.
                    Assert.Equal(new[] { "Pn001-050 Pn051-100 Pn151-200 Pn201-250 Pn251-300 写入成功, Pn101-150 写入失败" },
                        Ui.Answer(() => Ui.Click(form, "tbtn_import")));
                    Assert.Equal("Pn120设置值超出范围", Ui.Status(main));
                    // Pn003 is set back to 0 so that later imports and openings don't pick up 33.
                    Ui.Edit(Grid(form, "dgv_P001"), 2, 4, "0");
                });
            }
            finally
            {
                StoreUserData("Pn120", "0");
            }
        }

        [Fact]
        public void EditingWritesACurrentValueAndMirrorsUserData()
        {
            Ui.WithMain(main =>
            {
                ParameterCSForm form = Open(main, "tpg_P1");
                DataGridView block = Grid(form, "dgv_P001"), pn = Grid(form, "dgv_Pn");
                // The address header does not sort: row 4 stays Pn005, with its limits and register.
                Ui.ClickHeader(block, 1);
                Ui.ClickHeader(block, 1);
                // -20 goes to register 5 as 65516 and is mirrored into dgv_Pn row 4.
                Ui.Edit(block, 4, 3, "-20");
                Assert.Equal("Pn005-->设置寄存器成功", Ui.Status(main));
                Assert.Equal(65516, Ui.ReadRegisters(5, 1)[0]);
                Assert.Equal("-20", pn.Rows[4].Cells[3].Value);
                // -600 is below Pn005's -500, so nothing is written and the cell keeps -20.
                Ui.Edit(block, 4, 3, "-600");
                Assert.Equal("Pn005-->设置值超出范围", Ui.Status(main));
                Assert.Equal("-20", block.Rows[4].Cells[3].Value);

                Ui.Get<TabControl>(form, "tabControl1").SelectedTab = Ui.Get<TabPage>(form, "tpg_all");
                // Row 51 of dgv_Pn is Pn052, which is row 1 of dgv_P051; user data typed on the
                // all tab is copied there and marked red.
                Ui.Edit(pn, 51, 4, "12");
                DataGridViewCell mirrored = Grid(form, "dgv_P051").Rows[1].Cells[4];
                Assert.Equal("12", mirrored.Value);
                Assert.Equal(Color.Red, mirrored.Style.ForeColor);
                Ui.Edit(pn, 51, 4, "0");
            });
        }

        [Fact]
        public void CheckValueKeepsEachFormatWithinItsLimits()
        {
            Ui.WithMain(main =>
            {
                DataGridView block = Grid(Open(main, "tpg_P1"), "dgv_P001");
                // row: 0 unsigned 0..1000, 4 signed -500..500, 9 hex checked digit by digit up to 0x213
                string[,] cases = {
                    { "0", "1000", "" }, { "0", "1001", "设置值超出范围" }, { "0", "-1", "设置值超出范围" }, { "0", "abc", "数据无效" },
                    { "4", "-500", "" }, { "4", "-501", "设置值超出范围" }, { "4", "501", "设置值超出范围" },
                    { "9", "112", "" }, { "9", "301", "设置值超出范围" }, { "9", "1F", "设置值超出范围" }, { "9", "G", "数据无效" } };
                // Each case starts the cell at "0", so a refused value shows as the cell going
                // back to "0". The status is then the row's address, "-->" and the message, or
                // only "-->" when the value is accepted. For row 9, "1F" is refused even though
                // 0x1F is below 0x213, because its last digit F is above 3.
                for (int i = 0; i < cases.GetLength(0); i++)
                {
                    int row = int.Parse(cases[i, 0]);
                    block.Rows[row].Cells[4].Value = "0";
                    Ui.Edit(block, row, 4, cases[i, 1]);
                    bool refused = cases[i, 2] != "";
                    Assert.Equal(refused ? "0" : cases[i, 1], block.Rows[row].Cells[4].Value);
                    Assert.Equal(refused ? block.Rows[row].Cells[1].Value + "-->" + cases[i, 2] : "-->", Ui.Status(main));
                }
                // The three rows go back to 0 so that the user data the window stores does not
                // carry into other tests.
                Ui.Edit(block, 0, 4, "0");
                Ui.Edit(block, 4, 4, "0");
                Ui.Edit(block, 9, 4, "0");
            });
        }

        [Fact]
        public void UserFilesAreSavedAsOpenedAndSavedWithTheCurrentValues()
        {
            // XDG_DESKTOP_DIR points the desktop at a temporary folder, so a save with no user
            // file name lands there and the test can delete it.
            string desktop = Path.Combine(Path.GetTempPath(), "串口测试-desktop");
            string file = Path.Combine(desktop, "user.xls");
            Directory.CreateDirectory(desktop);
            File.Delete(file);
            string userDesktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            Properties.Settings.Default.UserFileName = "";
            // Pn002 = 77 is read by export into row 1's current value, and the save later turns it
            // into user data.
            Ui.WriteRegisters(2, 77);
            try
            {
                Ui.WithMain(main =>
                {
                    ParameterCSForm form = Open(main, "tpg_P1");
                    DataGridView block = Grid(form, "dgv_P001"), pn = Grid(form, "dgv_Pn");
                    Ui.Click(form, "tbtn_export");
                    Ui.Edit(block, 0, 4, "5");
                    Ui.Click(form, "tbtn_saveas");
                    Save save = Application.OpenForms.OfType<Save>().Single();
                    // With no checkbox ticked, the save is refused with a prompt; ticking
                    // chbFileValue saves the user data to the name given to the save dialog.
                    Assert.Equal(new[] { "请选择保存数据" }, Ui.Answer(() => Ui.Click(save, "btnSaveOK")));
                    Ui.Get<CheckBox>(save, "chbFileValue").Checked = true;
                    Assert.Equal(new[] { "保存Excel文件成功！" }, Ui.Answer(() => Ui.Click(save, "btnSaveOK"), file));
                    // A user data cell the user blanked in the file opens as empty.
                    HSSFWorkbook book;
                    using (FileStream stream = File.OpenRead(file)) book = new HSSFWorkbook(stream);
                    // Sheet row 3, cell 4 holds the user data shown in grid row 2 (Pn003);
                    // removing the cell blanks it in the file.
                    IRow blanked = book.GetSheetAt(0).GetRow(3);
                    blanked.RemoveCell(blanked.GetCell(4));
                    using (FileStream stream = File.Create(file)) book.Write(stream);

                    Ui.Edit(block, 0, 4, "6");
                    // Opening the file replaces the typed 6 with the saved 5, leaves row 2 empty
                    // and mirrors the values to dgv_Pn; the title then shows the path.
                    Assert.Equal(new[] { "文件已打开" }, Ui.Answer(() => Ui.Click(form, "tbtn_open"), file));
                    Assert.Equal("5", block.Rows[0].Cells[4].Value);
                    Assert.Equal("", block.Rows[2].Cells[4].Value);
                    Assert.Equal("5", pn.Rows[0].Cells[4].Value);
                    Assert.Equal("参数 - " + file, form.Text);

                    // Save writes the current values, as user data, to the user's file.
                    Assert.Equal(new[] { "当前值已保存到用户的Excel文件！" }, Ui.Answer(() => Ui.Click(form, "tbtn_save")));
                    // Pn002's current 77 became its user data, and reopening the file shows that
                    // the file holds it too.
                    Assert.Equal("77", block.Rows[1].Cells[4].Value);
                    Ui.Answer(() => Ui.Click(form, "tbtn_open"), file);
                    Assert.Equal("77", pn.Rows[1].Cells[4].Value);

                    // With no user file name, save writes csfile.xls to the desktop folder.
                    form.UserFileName = "";
                    Ui.Answer(() => Ui.Click(form, "tbtn_save"));
                    Assert.True(File.Exists(Path.Combine(desktop, "csfile.xls")));
                    Ui.Edit(pn, 0, 4, "0");
                    Ui.Edit(pn, 1, 4, "0");
                });
            }
            finally
            {
                // The saved file name is cleared, the temporary desktop removed and the
                // environment variable restored so nothing carries into other tests.
                Properties.Settings.Default.UserFileName = "";
                Properties.Settings.Default.Save();
                Directory.Delete(desktop, true);
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", userDesktop);
            }
        }

        [Fact]
        public void TimerShowsUnValuesAndTheAlarmThenStopsAfterFiveFailures()
        {
            // The Un registers start at 2000: 1234 shows unsigned, 65535 signed as "-1", 0x1234 as
            // "H.1234" and 5 in binary as "B.00000101"; register 1000 = 3 is the alarm code.
            Ui.WriteRegisters(2000, 1234, 65535, 0x1234, 5);
            Ui.WriteRegisters(1000, 3);
            try
            {
                Ui.WithMain(main =>
                {
                    ParameterCSForm form = Open(main, "tpg_Un");
                    Ui.Pump(700);
                    DataGridView un = Grid(form, "dgv_Un");
                    Assert.Equal(new object[] { "1234", "-1", "H.1234", "B.00000101" }, Enumerable.Range(0, 4).Select(i => un.Rows[i].Cells[3].Value));
                    Assert.Equal("报警：欠电压", Ui.Get<ToolStripLabel>(form, "tbtn_info").Text);
                    Assert.StartsWith("Un-->数据更新中...", Ui.Status(main));

                    // With the port pointed at a missing device, every timer read fails; within 3
                    // s the timer must stop and the status must report the failure count.
                    Ui.Get<ToolStripComboBox>(main, "串口ToolStripComboBox").Text = "/dev/null-port";
                    Ui.Pump(3000);
                    Assert.False(Ui.Get<Timer>(form, "timer1").Enabled);
                    Assert.StartsWith("更新数据失败-->失败次数：", Ui.Status(main));
                });
            }
            finally
            {
                // The alarm is cleared so that later windows show no alarm.
                Ui.WriteRegisters(1000, 0);
            }
        }

        [Fact]
        public void UserDataIsStoredOnClosingAndThereOnReopening()
        {
            Ui.WithMain(main =>
            {
                ParameterCSForm form = Open(main, "tpg_P1");
                // Row 6 is Pn007; closing the form must store its 8 in tbl_Pn, and a new window
                // must load it back.
                Ui.Edit(Grid(form, "dgv_P001"), 6, 4, "8");
                form.Close();
                Assert.Equal("8", Stored("select 地址, 文件数据 from tbl_Pn", "Pn007"));
                form = Open(main, "tpg_P1");
                Assert.Equal("8", Grid(form, "dgv_Pn").Rows[6].Cells[4].Value);
                // Pn007 is set back to 0, which is stored again when this window closes.
                Ui.Edit(Grid(form, "dgv_P001"), 6, 4, "0");
            });
        }
    }
}
