/*
 * Draws up to four channels of long samples as coloured polylines scaled to the form. Callers push
 * values with AddScopeData, which prepends and repaints. TX_Paint finds one min and max across all
 * channels, so every curve shares a vertical scale, and stretches each channel across the full
 * width. The context-menu item only raises ESaveData; its subscriber does the saving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace 串口测试
{
    /// <summary>
    /// 采样数据图形分析：每个通道一条曲线，一个通道一种颜色，按窗口大小缩放
    /// </summary>
    public partial class TX : Form
    {
        public int FormFlag;
        private string ParaName;
        private string ComName;
        private int baudrate;
        private ushort StartAddress;
        private ushort ReadLength;

        /// <summary>
        /// 四个通道的数据，按采样顺序
        /// </summary>
        private List<long>[] ScopeData = { new List<long>(), new List<long>(), new List<long>(), new List<long>() };
        private Color[] ScopeColor = { Color.Red, Color.Blue, Color.Green, Color.DarkOrange };

        /// <summary>
        /// 保存数据文件
        /// </summary>
        public event EventHandler ESaveData;

        public TX(int pFormFlag, string pParaName, string pComName, int pbaudrate, ushort pStartAddress, ushort pReadLength)
        {
            FormFlag = pFormFlag;
            ParaName = pParaName;
            ComName = pComName;
            baudrate = pbaudrate;
            StartAddress = pStartAddress;
            ReadLength = pReadLength;

            InitializeComponent();
        }

        /// <summary>
        /// 给通道添加一个数据，放在该通道已有数据的前面
        /// </summary>
        public void AddScopeData(int channel, long value)
        {
            // Index 0 is the newest value, so the newest sample is drawn at the left edge; a
            // channel outside 0 to 3 throws.
            ScopeData[channel].Insert(0, value);
            Invalidate();
        }

        private void TX_Paint(object sender, PaintEventArgs e)
        {
            // With no data min stays at MaxValue, but every channel then has fewer than two points
            // and nothing is drawn.
            long min = long.MaxValue, max = long.MinValue;
            foreach (List<long> data in ScopeData)
            {
                foreach (long value in data)
                {
                    min = Math.Min(min, value);
                    max = Math.Max(max, value);
                }
            }
            // A flat signal would divide by zero below; widening the range by one puts every point
            // on the bottom edge.
            if (min == max) max++;
            Rectangle area = ClientRectangle;
            area.Inflate(-10, -10);
            for (int c = 0; c < ScopeData.Length; c++)
            {
                List<long> data = ScopeData[c];
                // DrawLines needs at least two points.
                if (data.Count < 2) continue;
                PointF[] points = new PointF[data.Count];
                for (int i = 0; i < data.Count; i++)
                {
                    // Example: 3 points across a width of 200 give x at Left, Left+100 and
                    // Left+200; the max value maps to Top and the min to Bottom.
                    points[i] = new PointF(area.Left + (float)i * area.Width / (data.Count - 1),
                        area.Bottom - (float)(data[i] - min) * area.Height / (max - min));
                }
                using (Pen pen = new Pen(ScopeColor[c]))
                {
                    e.Graphics.DrawLines(pen, points);
                }
            }
        }

        private void 保存数据文件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ESaveData != null) ESaveData(this, e);
        }
    }
}
