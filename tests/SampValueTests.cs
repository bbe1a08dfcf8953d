/*
 * Tests the 采样数据 window. A format menu item reads registers from 4096 into 512 rows of eight
 * columns, and the rows are kept in tbl_cy. The table can be saved to and opened from .czd files,
 * with one comma-separated row per line. The graph window TX splits the data into channels, and it
 * can save its data back as .czd.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;
using 串口测试.NewFolder1;

namespace 串口测试.Tests
{
    /// <summary>
    /// 采样数据: reading registers 4096 on, the .czd files and the graph window.
    /// </summary>
    public class SampValueTests
    {
        [Fact]
        public void ReadSaveOpenAndPlot()
        {
            Ui.WriteRegisters(4096, 1, 2, 3, 4, 5, 6, 7, 8);
            string file = Path.Combine(Path.GetTempPath(), "串口测试.czd");
            Ui.WithMain(main =>
            {
                SampValue samp = Ui.Open<SampValue>(main, "采样数据ToolStripMenuItem");
                DataGridView grid = Ui.Get<DataGridView>(samp, "dataGridView1");
                // The grid already has 512 rows before anything is read.
                Assert.Equal(512, grid.RowCount);
                Ui.Click(samp, "位无符号ToolStripMenuItem");
                // In 16-bit unsigned format, row 0's columns 1 to 8 show registers 4096 to 4103,
                // so column 3 is the third register, 3.
                Assert.Equal("3", grid.Rows[0].Cells[3].Value);
                DataTable stored = new DataTable();
                // Rows are keyed by address text, "0X0" being the first.
                DatabaseClass.GetInstance().ReadWriteData("select 数据0, 数据7 from tbl_cy where 地址 = '0X0'", stored);
                Assert.Equal(new object[] { "1", "8" }, stored.Rows[0].ItemArray);

                Assert.Equal(new[] { "已保存czd文件！" }, Ui.Answer(() => Ui.Click(samp, "保存数据文件ToolStripMenuItem"), file));
                string[] lines = File.ReadAllLines(file);
                Assert.Equal(512, lines.Length);
                // Each line holds the eight values of a row, each followed by a comma.
                Assert.Equal("1,2,3,4,5,6,7,8,", lines[0]);
                // A line with only two values must open with the rest of that row as 0.
                lines[0] = "40,50";
                File.WriteAllLines(file, lines);
                Assert.Empty(Ui.Answer(() => Ui.Click(samp, "打开数据文件ToolStripMenuItem"), file));
                Assert.Equal(new object[] { "0X0", "40", "50", "0", "0", "0", "0", "0", "0" }, ((DataRowView)grid.Rows[0].DataBoundItem).Row.ItemArray);

                Ui.Click(samp, "sampData1ToolStripMenuItem1");
                TX graph = (TX)main.ActiveMdiChild;
                // This menu item opens the graph for 采样数据2: channels 0 and 1 start with row 0's 40
                // and 50, each holds 2048 points, and channel 2 stays empty.
                Assert.Equal("采样数据图形分析--采样数据2", graph.Text);
                List<long>[] channels = Ui.Get<List<long>[]>(graph, "ScopeData");
                Assert.Equal(2048, channels[1].Count);
                Assert.Equal(new long[] { 40, 0, 0, 0 }, channels[0].GetRange(0, 4));
                Assert.Equal(new long[] { 50, 0, 0, 0 }, channels[1].GetRange(0, 4));
                Assert.Empty(channels[2]);
                File.Delete(file);
                // Saving from the graph writes its data back in the same line format, with one
                // message box.
                Assert.Single(Ui.Answer(() => Ui.Click(graph, "保存数据文件ToolStripMenuItem"), file));
                Assert.Equal("40,50,0,0,0,0,0,0,", File.ReadAllLines(file)[0]);
            });
            File.Delete(file);
        }

        [Fact]
        public void EachReadFormatShowsTheRegisters()
        {
            Ui.WriteRegisters(4096, 0x0001, 0xFFFF, 0xFFFF, 0x7FFF);
            Ui.WithMain(main =>
            {
                SampValue samp = Ui.Open<SampValue>(main, "采样数据ToolStripMenuItem");
                DataGridView grid = Ui.Get<DataGridView>(samp, "dataGridView1");
                Ui.Click(samp, "位有符号ToolStripMenuItem");
                // Column 2 is register 4097 = 0xFFFF, which is -1 signed and 65535 unsigned.
                Assert.Equal("-1", grid.Rows[0].Cells[2].Value);
                Ui.Click(samp, "位无符号ToolStripMenuItem");
                Assert.Equal("65535", grid.Rows[0].Cells[2].Value);
                // 32 bits: the even register is the low word, the next one the high word.
                Ui.Click(samp, "位有符号ToolStripMenuItem1");
                // Column 1 joins 0x0001 (low) and 0xFFFF (high) into 0xFFFF0001, which is -65535
                // signed and 4294901761 unsigned; column 2 joins 0xFFFF and 0x7FFF into
                // 0x7FFFFFFF.
                Assert.Equal("-65535", grid.Rows[0].Cells[1].Value);
                Assert.Equal("2147483647", grid.Rows[0].Cells[2].Value);
                Ui.Click(samp, "位无符号ToolStripMenuItem1");
                Assert.Equal("4294901761", grid.Rows[0].Cells[1].Value);
            });
        }
    }
}
