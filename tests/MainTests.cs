/*
 * Drives the main window as a user does. Menu clicks open MDI children whose titles and status-bar
 * texts are checked, and the language items relabel every open and later window. Each test runs
 * inside Ui.WithMain, so all forms share the one UI thread and Main is closed at the end. The
 * language test first sets register 1000 to 3, which the 参数 window shows as the 欠电压 alarm. Its
 * finally block clears that register and saves zh-CN, so later tests start in Chinese.
 */
using System.Windows.Forms;
using Xunit;

namespace 串口测试.Tests
{
    /// <summary>
    /// The start: Main's menu opens each window, its serial-port boxes set the line, 语言 switches.
    /// </summary>
    public class MainTests
    {
        [Fact]
        public void EachMenuItemOpensItsWindow()
        {
            Ui.WithMain(main =>
            {
                // Only the combo box's text is set, with no other click, so the assertion shows
                // that typing a rate is enough to change COM.baudRate.
                Ui.Get<ToolStripComboBox>(main, "波特率ToolStripComboBox").Text = "19200";
                Assert.Equal(19200, COM.baudRate);
                // The 参数 title is "参数 - " followed by the user file name, so only its first five
                // characters are compared.
                Assert.Equal("参数 - ", Ui.Open<ParameterCSForm>(main, "参数ToolStripMenuItem").Text.Substring(0, 5));

                Assert.Equal("采样数据", Ui.Open<SampValue>(main, "采样数据ToolStripMenuItem").Text);
                // Each window's status starts with its own prefix (CY for 采样数据, P6, XT, DJ),
                // followed by the result of its serial read.
                Assert.StartsWith("CY-->串口操作信息-->", Ui.Status(main));

                Assert.Equal("系统设置P06", Ui.Open<P1>(main, "系统设置P06ToolStripMenuItem").Text);
                Assert.Equal("P6-->串口操作信息-->Read successful", Ui.Status(main));
                Assert.Equal("系统参数P0E", Ui.Open<P1>(main, "系统参数P0EToolStripMenuItem").Text);
                // P0E and P0F go on polling while active.
                Assert.Matches("^XT-->(串口操作信息-->Read successful|数据更新中)", Ui.Status(main));
                Assert.Equal("电机参数P0F", Ui.Open<P1>(main, "电机参数P0FToolStripMenuItem").Text);
                Assert.Matches("^DJ-->(串口操作信息-->Read successful|数据更新中)", Ui.Status(main));

                // Answer closes the about box and returns its text, and Single also checks that
                // exactly one message box appeared.
                string about = Assert.Single(Ui.Answer(() => Ui.Click(main, "关于ToolStripMenuItem")));
                Assert.StartsWith("伺服驱动器设置软件（版本 V4.0.3）", about);
            });
        }

        [Fact]
        public void LanguageSwitchesMenusWindowsAndAlarmsAndIsKeptAfterARestart()
        {
            Ui.WriteRegisters(1000, 3);
            try
            {
                Ui.WithMain(main =>
                {
                    ParameterCSForm parameter = Ui.Open<ParameterCSForm>(main, "参数ToolStripMenuItem");
                    Ui.Get<TabControl>(parameter, "tabControl1").SelectedTab = Ui.Get<TabPage>(parameter, "tpg_Un");
                    P1 p6 = Ui.Open<P1>(main, "系统设置P06ToolStripMenuItem");
                    SampValue samp = Ui.Open<SampValue>(main, "采样数据ToolStripMenuItem");
                    parameter.Activate();
                    // The pump lets the reactivated 参数 window's timer run, so the alarm label gets
                    // filled from register 1000.
                    Ui.Pump(700);
                    Assert.Equal("报警：欠电压", Ui.Get<ToolStripLabel>(parameter, "tbtn_info").Text);

                    // Windows that are already open must relabel their titles, grid rows, column
                    // headers, menu items and alarm label without being reopened.
                    Ui.Click(main, "englishToolStripMenuItem");
                    Ui.Pump(700);
                    Assert.Equal("Parameter", Ui.Get<ToolStripMenuItem>(main, "参数ToolStripMenuItem").Text);
                    Assert.Equal("System setting P06", p6.Text);
                    Assert.Equal("Data Collection Method", Ui.Get<DataGridView>(p6, "dataGridView1").Rows[1].Cells[0].Value);
                    Assert.Equal("Sampling data", samp.Text);
                    Assert.Equal("Read data", Ui.Get<ToolStripMenuItem>(samp, "ddToolStripMenuItem").Text);
                    Assert.Equal("Parameter 001", Ui.Get<DataGridView>(parameter, "dgv_Pn").Rows[0].Cells[0].Value);
                    Assert.Equal("Alarm:Undervoltage", Ui.Get<ToolStripLabel>(parameter, "tbtn_info").Text);
                    Assert.Equal("Name", Ui.Get<DataGridView>(p6, "dataGridView1").Columns[0].HeaderText);
                    Assert.Equal("Data 0", Ui.Get<DataGridView>(samp, "dataGridView1").Columns[1].HeaderText);
                    // Windows opened after the switch come up with English headers too.
                    Assert.Equal("Name", Ui.Get<DataGridView>(Ui.Open<P1>(main, "系统参数P0EToolStripMenuItem"), "dataGridView1").Columns[0].HeaderText);
                    Assert.Equal("Data 0", Ui.Get<DataGridView>(Ui.Open<SampValue>(main, "采样数据ToolStripMenuItem"), "dataGridView1").Columns[1].HeaderText);

                    // Switching back to Chinese relabels the same open windows again, and English
                    // is chosen last so that it is the setting that gets saved.
                    Ui.Click(main, "中文ToolStripMenuItem");
                    Assert.Equal("参数", Ui.Get<ToolStripMenuItem>(main, "参数ToolStripMenuItem").Text);
                    Assert.Equal("名称", Ui.Get<DataGridView>(p6, "dataGridView1").Columns[0].HeaderText);
                    Assert.Equal("数据采集方式", Ui.Get<DataGridView>(p6, "dataGridView1").Rows[1].Cells[0].Value);
                    Assert.Equal("读取数据", Ui.Get<ToolStripMenuItem>(samp, "ddToolStripMenuItem").Text);
                    Ui.Click(main, "englishToolStripMenuItem");
                });
                // Reloading reads the settings back from storage, which proves the language choice
                // was saved and not only held in memory.
                Properties.Settings.Default.Reload();
                Assert.Equal("en", Properties.Settings.Default.DefaultLanguage);
                // A new Main must start in English from the saved setting, and choosing Chinese
                // there changes Main.DefaultLanguage as well.
                Ui.WithMain(main =>
                {
                    Assert.Equal("Parameter", Ui.Get<ToolStripMenuItem>(main, "参数ToolStripMenuItem").Text);
                    Assert.Equal("Name", Ui.Get<DataGridView>(Ui.Open<P1>(main, "电机参数P0FToolStripMenuItem"), "dataGridView1").Columns[0].HeaderText);
                    Ui.Click(main, "中文ToolStripMenuItem");
                    Assert.Equal("zh-CN", Main.DefaultLanguage);
                    Assert.Equal("名称", Ui.Get<DataGridView>(Ui.Open<P1>(main, "系统设置P06ToolStripMenuItem"), "dataGridView1").Columns[0].HeaderText);
                });
            }
            finally
            {
                // The alarm register is cleared and zh-CN is saved so that other tests see no
                // alarm and Chinese texts.
                Ui.WriteRegisters(1000, 0);
                Properties.Settings.Default.DefaultLanguage = "zh-CN";
                Properties.Settings.Default.Save();
            }
        }
    }
}
