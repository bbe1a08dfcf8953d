/*
 * Opens 系统设置P06, 系统参数P0E and 电机参数P0F from Main's menu after seeding registers, then checks how
 * column 3 shows values and how edits to it are written. In address order, grid row n shows
 * register 0x0600+n for P06 and 0x0E00+n for P0E. Each row has its own format and limits, and an
 * edit that breaks them is refused with a status message and leaves the register alone.
 */
using System.Windows.Forms;
using Xunit;

namespace 串口测试.Tests
{
    /// <summary>
    /// 系统设置P06, 系统参数P0E and 电机参数P0F (P1) opened from Main against the drive stand-in.
    /// </summary>
    public class P1Tests
    {
        [Fact]
        public void ActivationReadsTheBlockByItsFormatAndP0EKeepsPolling()
        {
            // Register 0x0603 = 12 shows as plain "12", 0x0604 = 0x1A shows as hex "n.1A", and
            // 0x0609 = 65526 shows signed as "-10".
            Ui.WriteRegisters(0x0603, 12, 0x1A);
            Ui.WriteRegisters(0x0609, 65526);
            Ui.WithMain(main =>
            {
                DataGridView grid = Ui.Get<DataGridView>(Ui.Open<P1>(main, "系统设置P06ToolStripMenuItem"), "dataGridView1");
                Assert.Equal(new object[] { "12", "n.1A", "-10" }, new[] { grid.Rows[3].Cells[3].Value, grid.Rows[4].Cells[3].Value, grid.Rows[9].Cells[3].Value });

                grid = Ui.Get<DataGridView>(Ui.Open<P1>(main, "系统参数P0EToolStripMenuItem"), "dataGridView1");
                // The value is written after the window has read its block, so it can only reach
                // the grid through P0E's polling during the 300 ms pump.
                Ui.WriteRegisters(0x0E02, 2026);
                Ui.Pump(300);
                Assert.Equal("2026", grid.Rows[2].Cells[3].Value);
                Assert.StartsWith("XT-->数据更新中......", Ui.Status(main));
            });
        }

        [Fact]
        public void P06RefusesReadOnlyRowsAndValuesOutOfRangeAndWritesAGoodValue()
        {
            Ui.WriteRegisters(0x0600, 0, 0, 0, 3);
            Ui.WithMain(main =>
            {
                DataGridView grid = Ui.Get<DataGridView>(Ui.Open<P1>(main, "系统设置P06ToolStripMenuItem"), "dataGridView1");
                // Row 0 is read-only: the edit is refused and the cell shows the register's 0
                // again.
                Ui.Edit(grid, 0, 3, "5");
                Assert.Equal("P6-->此为只读存储器，不能写入", Ui.Status(main));
                Assert.Equal("0", grid.Rows[0].Cells[3].Value.ToString());
                // 1001 is above row 3's limit and -1001 is below row 9's; the register reads
                // afterwards show that nothing was sent.
                Ui.Edit(grid, 3, 3, "1001");
                Assert.Equal("P6-->设置值超出范围", Ui.Status(main));
                Assert.Equal("3", grid.Rows[3].Cells[3].Value.ToString());
                Ui.Edit(grid, 9, 3, "-1001");
                Assert.Equal("P6-->设置值超出范围", Ui.Status(main));
                Assert.Equal(new ushort[] { 0, 3 }, new[] { Ui.ReadRegisters(0x0600, 1)[0], Ui.ReadRegisters(0x0603, 1)[0] });

                Ui.Edit(grid, 3, 3, "1000");
                Assert.Equal("P6-->设置寄存器成功-->Read successful", Ui.Status(main));
                Ui.Edit(grid, 4, 3, "n.1B");
                // -20 is stored as 65516, its 16-bit two's complement, and the hex text "n.1B" is
                // written as 0x1B.
                Ui.Edit(grid, 9, 3, "-20");
                Assert.Equal(new ushort[] { 1000, 0x1B }, Ui.ReadRegisters(0x0603, 2));
                Assert.Equal(65516, Ui.ReadRegisters(0x0609, 1)[0]);
                Assert.Equal("n.1B", grid.Rows[4].Cells[3].Value);

                // Sorted by address, descending, grid row 1 is P6-30: its own limits and register.
                Ui.ClickHeader(grid, 1);
                Ui.ClickHeader(grid, 1);
                // If the sort had left the row mapped to the old address, 7 would land in 0x0601;
                // the check shows 0x0601 stays 0 and 0x061E gets 7.
                Ui.Edit(grid, 1, 3, "7");
                Assert.Equal(new ushort[] { 0, 7 }, new[] { Ui.ReadRegisters(0x0601, 1)[0], Ui.ReadRegisters(0x061E, 1)[0] });
            });
        }
    }
}
