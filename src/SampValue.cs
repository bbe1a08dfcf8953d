/*
 * Shows a table of sampled values, eight per row, each row keyed by a hexadecimal address string,
 * as an MDI child form backed by table tbl_cy in a SQL Server Compact database. While the form is
 * active it holds a serial port through a modbus object. The read menu entries fetch registers in
 * blocks into ReadValue and convert them to 16- or 32-bit signed or unsigned numbers in
 * SampValue1. SaveData then writes those numbers into the grid and, when COM.sfxl is "CZ", back to
 * the database. The four chart entries re-parse the grid into SampValue1 and feed every value to a
 * new TX window, each entry splitting the values differently. The grid can also be saved to or
 * loaded from a comma-separated .czd file, and the message texts follow the DefaultLanguage
 * setting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;

namespace 串口测试
{
    /// <summary>
    /// SampValue1 is the buffer every path goes through: reads, file loads and form load fill it,
    /// while SaveData and the chart handlers consume it. Its 512 rows, like ReadValue's, pair one
    /// to one with the table rows in order.
    /// </summary>
    public class SampValue : Form
    {
        /// <summary>
        /// These four constants are used only as arguments to the TX constructor in the chart
        /// handlers.
        /// </summary>
        private const int FX1Form = 1;//采样数据独立FORM窗口号
        private const string FX1 = "FX";//采样数据FORM后缀
        private const UInt16 FX1MaxLength = 0;//采样数据FORM起始地址
        private const UInt16 FX1StartAdd = 0;//采样数据FORM起始后缀

        private DataGridView dataGridView1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem ddToolStripMenuItem;
        private ToolStripMenuItem ddToolStripMenuItem1;
        private ToolStripMenuItem sampData1ToolStripMenuItem;
        private ToolStripMenuItem sampData1ToolStripMenuItem1;
        private ToolStripMenuItem sampData1ToolStripMenuItem2;
        private ToolStripMenuItem sampData1ToolStripMenuItem3;
        private ToolStripMenuItem 打开数据文件ToolStripMenuItem;
        private ToolStripMenuItem 保存数据文件ToolStripMenuItem;
        private ToolStripMenuItem 位有符号ToolStripMenuItem;
        private ToolStripMenuItem 位无符号ToolStripMenuItem;
        private ToolStripMenuItem 位有符号ToolStripMenuItem1;
        private ToolStripMenuItem 位无符号ToolStripMenuItem1;
        private DataGridViewTextBoxColumn 地址DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn 数据0DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn 数据1DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn 数据2DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn 数据3DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn 数据4DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn 数据5DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn 数据6DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn 数据7DataGridViewTextBoxColumn;
        private DataSet dataSet1;

        /// <summary>
        /// Public and only assigned, from the constructor.
        /// </summary>
        public int FormFlag;
        private String ParaName;
        private String ComName;
        private int baudrate;
        /// <summary>
        /// Both are rounded down to multiples of 8 in the constructor, so a read always covers
        /// whole grid rows of eight registers.
        /// </summary>
        private UInt16 StartAddress;
        private UInt16 ReadLength;

        private IContainer components = null;
        /// <summary>
        /// Opened in SampValue_Activated and closed in SampValue_Deactivate; ReadDataFromCom1 only
        /// sends requests while openComm records a successful open.
        /// </summary>
        modbus mb = new modbus();//modbus对象

        //控制modbus通讯否（bool变量）
        bool openComm = false;

        /// <summary>
        /// Shared by SaveData and the file-open handler, each of which opens it, runs one update
        /// per row and closes it again.
        /// </summary>
        SqlCeConnection conn = new SqlCeConnection("Data Source=|DataDirectory|\\Database.sdf");


        //采样数据
        //为什么要定义2个变量：一个用于保存长整数，一个用于保存整数（为了手动测试方便保存也）
        Int64[,] SampValue1 = new Int64[512, 8];//长整数
        /// <summary>
        /// Raw registers as received: row r holds the eight registers starting at address 4096 +
        /// 8r, following the index arithmetic in ReadDataFromCom1.
        /// </summary>
        UInt16[,] ReadValue = new UInt16[512, 8];//整数
        //采样数据
        Int32[] SampValue2 = new Int32[4096];  //一个数据保存2个16位数据
        /// <summary>
        /// In the 32-bit handlers SampValue2 takes the low word (even column) and SampValue3 the
        /// high word (odd column) of each register pair; 4096 entries equal 512 rows times 8
        /// columns.
        /// </summary>
        Int32[] SampValue3 = new Int32[4096];  //一个数据保存2个16位数据

        //=========================================================================================================
        //数据语言选择（预设）

        string dqcysj = "读取采样数据";

        /// <summary>
        /// Placed before the block number in status messages; the English setting empties it.
        /// </summary>
        string di = "第";

        string sjkcg = "数据块成功！";

        string sjksb = "数据块失败！";

        string ckczxx = "串口操作信息";

        string ckwdk = "串口未打开！";

        string cysjtxfx = "采样数据图形分析--采样数据";

        string ybcwj = "已保存czd文件！";

        #region Windows窗体设计器生成的代码
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampValue));
            this.components = new System.ComponentModel.Container();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.位有符号ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.位无符号ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.位有符号ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.位无符号ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ddToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.sampData1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sampData1ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.sampData1ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.sampData1ToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.打开数据文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.保存数据文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseUp);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ddToolStripMenuItem,
            this.ddToolStripMenuItem1,
            this.打开数据文件ToolStripMenuItem,
            this.保存数据文件ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // ddToolStripMenuItem
            // 
            this.ddToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.位有符号ToolStripMenuItem,
            this.位无符号ToolStripMenuItem,
            this.位有符号ToolStripMenuItem1,
            this.位无符号ToolStripMenuItem1});
            this.ddToolStripMenuItem.Name = "ddToolStripMenuItem";
            resources.ApplyResources(this.ddToolStripMenuItem, "ddToolStripMenuItem");
            // 
            // 位有符号ToolStripMenuItem
            // 
            this.位有符号ToolStripMenuItem.Name = "位有符号ToolStripMenuItem";
            resources.ApplyResources(this.位有符号ToolStripMenuItem, "位有符号ToolStripMenuItem");
            this.位有符号ToolStripMenuItem.Click += new System.EventHandler(this.位有符号ToolStripMenuItem_Click);
            // 
            // 位无符号ToolStripMenuItem
            // 
            this.位无符号ToolStripMenuItem.Name = "位无符号ToolStripMenuItem";
            resources.ApplyResources(this.位无符号ToolStripMenuItem, "位无符号ToolStripMenuItem");
            this.位无符号ToolStripMenuItem.Click += new System.EventHandler(this.位无符号ToolStripMenuItem_Click);
            // 
            // 位有符号ToolStripMenuItem1
            // 
            this.位有符号ToolStripMenuItem1.Name = "位有符号ToolStripMenuItem1";
            resources.ApplyResources(this.位有符号ToolStripMenuItem1, "位有符号ToolStripMenuItem1");
            this.位有符号ToolStripMenuItem1.Click += new System.EventHandler(this.位有符号ToolStripMenuItem1_Click);
            // 
            // 位无符号ToolStripMenuItem1
            // 
            this.位无符号ToolStripMenuItem1.Name = "位无符号ToolStripMenuItem1";
            resources.ApplyResources(this.位无符号ToolStripMenuItem1, "位无符号ToolStripMenuItem1");
            this.位无符号ToolStripMenuItem1.Click += new System.EventHandler(this.位无符号ToolStripMenuItem1_Click);
            // 
            // ddToolStripMenuItem1
            // 
            this.ddToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sampData1ToolStripMenuItem,
            this.sampData1ToolStripMenuItem1,
            this.sampData1ToolStripMenuItem2,
            this.sampData1ToolStripMenuItem3});
            this.ddToolStripMenuItem1.Name = "ddToolStripMenuItem1";
            resources.ApplyResources(this.ddToolStripMenuItem1, "ddToolStripMenuItem1");
            // 
            // sampData1ToolStripMenuItem
            // 
            this.sampData1ToolStripMenuItem.Name = "sampData1ToolStripMenuItem";
            resources.ApplyResources(this.sampData1ToolStripMenuItem, "sampData1ToolStripMenuItem");
            this.sampData1ToolStripMenuItem.Click += new System.EventHandler(this.sampData1ToolStripMenuItem_Click);
            // 
            // sampData1ToolStripMenuItem1
            // 
            this.sampData1ToolStripMenuItem1.Name = "sampData1ToolStripMenuItem1";
            resources.ApplyResources(this.sampData1ToolStripMenuItem1, "sampData1ToolStripMenuItem1");
            this.sampData1ToolStripMenuItem1.Click += new System.EventHandler(this.sampData1ToolStripMenuItem1_Click);
            // 
            // sampData1ToolStripMenuItem2
            // 
            this.sampData1ToolStripMenuItem2.Name = "sampData1ToolStripMenuItem2";
            resources.ApplyResources(this.sampData1ToolStripMenuItem2, "sampData1ToolStripMenuItem2");
            this.sampData1ToolStripMenuItem2.Click += new System.EventHandler(this.sampData1ToolStripMenuItem2_Click);
            // 
            // sampData1ToolStripMenuItem3
            // 
            this.sampData1ToolStripMenuItem3.Name = "sampData1ToolStripMenuItem3";
            resources.ApplyResources(this.sampData1ToolStripMenuItem3, "sampData1ToolStripMenuItem3");
            this.sampData1ToolStripMenuItem3.Click += new System.EventHandler(this.sampData1ToolStripMenuItem3_Click);
            // 
            // 打开数据文件ToolStripMenuItem
            // 
            this.打开数据文件ToolStripMenuItem.Name = "打开数据文件ToolStripMenuItem";
            resources.ApplyResources(this.打开数据文件ToolStripMenuItem, "打开数据文件ToolStripMenuItem");
            this.打开数据文件ToolStripMenuItem.Click += new System.EventHandler(this.打开数据文件ToolStripMenuItem_Click);
            // 
            // 保存数据文件ToolStripMenuItem
            // 
            this.保存数据文件ToolStripMenuItem.Name = "保存数据文件ToolStripMenuItem";
            resources.ApplyResources(this.保存数据文件ToolStripMenuItem, "保存数据文件ToolStripMenuItem");
            this.保存数据文件ToolStripMenuItem.Click += new System.EventHandler(this.保存数据文件ToolStripMenuItem_Click);
            // 
            // SampValue
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Name = "SampValue";
            this.Activated += new System.EventHandler(this.SampValue_Activated);
            this.Deactivate += new System.EventHandler(this.SampValue_Deactivate);
            this.Load += new System.EventHandler(this.SampValue_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #region 每FORM开启时候数据语言默认本地化

        /// <summary>
        /// Overwrites the message strings from the DefaultLanguage setting; any value other than
        /// "en" or "zh-CN" keeps the current strings, which start as the Chinese texts.
        /// </summary>
        private void langCE()
        {
            String lang = global::串口测试.Properties.Settings.Default.DefaultLanguage;

            if (lang == "en")
            {
                dqcysj = "Read sampled data";

                di = "";

                sjkcg = "data block success!";

                sjksb = "data block failed!";

                ckczxx = "serial operation information";

                ckwdk = "The serial port is not open!";

                cysjtxfx = "Sample data graph analysis - sample data";

                ybcwj = "saved czd file!";

            }
            else if (lang == "zh-CN")
            {
                dqcysj = "读取采样数据";

                di = "第";

                sjkcg = "数据块成功！";

                sjksb = "数据块失败！";

                ckczxx = "串口操作信息";

                ckwdk = "串口未打开！";

                cysjtxfx = "采样数据图形分析--采样数据";

                ybcwj = "已保存czd文件！";
            }

        }
        #endregion
        #region 手动刷新语言包
        //在某个窗体中，调用切换语言方法
        public void lang()
        {
            String lang = global::串口测试.Properties.Settings.Default.DefaultLanguage;

            ComponentResourceManager resources = new ComponentResourceManager(typeof(SampValue));

            // ApplyResources reads resources for the current UI culture, so what this applies
            // depends on that culture rather than on the setting read above.
            Loading(this, resources);

            //制右键菜单
            this.Text = (resources.GetString("$this.Text"));
            // The context menu is never added to Controls, so Loading does not reach its items and
            // their texts are set one by one here.
            ddToolStripMenuItem.Text = resources.GetString("ddToolStripMenuItem.Text");
            ddToolStripMenuItem1.Text = resources.GetString("ddToolStripMenuItem1.Text");
            sampData1ToolStripMenuItem.Text = resources.GetString("sampData1ToolStripMenuItem.Text");
            sampData1ToolStripMenuItem1.Text = resources.GetString("sampData1ToolStripMenuItem1.Text");
            sampData1ToolStripMenuItem2.Text = resources.GetString("sampData1ToolStripMenuItem2.Text");
            sampData1ToolStripMenuItem3.Text = resources.GetString("sampData1ToolStripMenuItem3.Text");
            位无符号ToolStripMenuItem.Text = resources.GetString("位无符号ToolStripMenuItem.Text");
            位无符号ToolStripMenuItem1.Text = resources.GetString("位无符号ToolStripMenuItem1.Text");
            位有符号ToolStripMenuItem.Text = resources.GetString("位有符号ToolStripMenuItem.Text");
            位有符号ToolStripMenuItem1.Text = resources.GetString("位有符号ToolStripMenuItem1.Text");
            位有符号ToolStripMenuItem.Text = resources.GetString("位有符号ToolStripMenuItem.Text");
            保存数据文件ToolStripMenuItem.Text = resources.GetString("保存数据文件ToolStripMenuItem.Text");
            打开数据文件ToolStripMenuItem.Text = resources.GetString("打开数据文件ToolStripMenuItem.Text");

            // The message strings are plain fields, not resources, so they are reset from the
            // setting as a separate step.
            langCE();
        }

        /// <summary>
        /// Recursively applies resources keyed by each control's Name: a context menu descends into
        /// its items, a grid into its columns, and every child control is applied and then recursed
        /// into.
        /// </summary>
        private void Loading(Control control, ComponentResourceManager resources)//载入UI语言包
        {
            if (control is ContextMenuStrip)
            {
                resources.ApplyResources(control, control.Name);

                ContextMenuStrip c = (ContextMenuStrip)control;
                if (c.Items.Count > 0)
                {
                    foreach (ToolStripMenuItem cs in c.Items)
                    {

                        Loading(cs, resources);
                    }
                }
            }
            if (control is DataGridView)
            {
                resources.ApplyResources(control, control.Name);
                DataGridView dgv = (DataGridView)control;
                if (dgv.Columns.Count > 0)
                {
                    foreach (DataGridViewColumn ctl in dgv.Columns)
                    {
                        Loading(ctl, resources);
                    }
                }
            }

            foreach (Control ctl in control.Controls)
            {
                resources.ApplyResources(ctl, ctl.Name);
                this.Loading(ctl, resources);
            }
        }
        /// <summary>
        /// Grid columns are not Controls, so they need their own overload to be looked up by Name.
        /// </summary>
        private static void Loading(DataGridViewColumn item, ComponentResourceManager resources)
        {
            if (item != null)
            {
                resources.ApplyResources(item, item.Name);
            }
        }
        /// <summary>
        /// Applies resources to the item and then, depth first, to every item of its drop-down.
        /// </summary>
        private static void Loading(ToolStripMenuItem item, ComponentResourceManager resources)
        {
            if (item != null)
            {
                resources.ApplyResources(item, item.Name);

                if (item.DropDownItems.Count > 0)
                {

                    foreach (ToolStripMenuItem c in item.DropDownItems)
                    {
                        Loading(c, resources);
                    }

                }
            }
        }
        #endregion

        #endregion


        public SampValue(int pFormFlag, String pParaName, String pComName, int pbaudrate, UInt16 pStartAddress, UInt16 pReadLength)
        {
            FormFlag = pFormFlag;
            ParaName = pParaName;
            ComName = pComName;
            baudrate = pbaudrate;
            // Example: pStartAddress 4107 and pReadLength 13 give StartAddress 4104 and ReadLength
            // 8.
            StartAddress = (UInt16)(pStartAddress - pStartAddress % 8);
            ReadLength = (UInt16)(pReadLength - pReadLength % 8);
            // A length below 8 rounds to 0 and is raised to 8, so at least one row is always
            // requested.
            if (ReadLength == 0) ReadLength = 8;

            InitializeComponent();

            //采样数据表 tbl_cy
            dataSet1 = new DataSet();
            // Every handler reads dr[0] as the address and dr[1] to dr[8] as the values, so tbl_cy
            // must have that column layout.
            new SqlCeDataAdapter("select * from tbl_cy", conn).Fill(dataSet1.Tables.Add());
            dataGridView1.DataSource = dataSet1.Tables[0];
        }

        /// <summary>
        /// 初始化DATATABLE，动态向DATAGRIDVIEW表格添加行
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="AddRowNum"></param>
        private void InitTable(DataSet dataSet, int AddRowNum)
        {
            // Each added row's address is 8·i in uppercase hex after "0X"; for example, i = 2
            // gives "0X10". The row is added before its address cell is set.
            for (int i = 0; i < AddRowNum; i++)
            {
                DataRow dr = dataSet.Tables[0].NewRow();
                dataSet.Tables[0].Rows.Add(dr);
                dr[0] = "0X" + (i * 8).ToString("X");
            }
        }
        //重新保存数据库

        private void mdftosdf()
        {
            // Seeds tbl_cy with 512 rows, addresses "0X0" through "0XFF8" (511 × 8 = 4088 =
            // 0xFF8), through a connection local to this method.
            string conn_string = "Data Source=|DataDirectory|\\Database.sdf";

            SqlCeConnection conn = new SqlCeConnection(conn_string);

            conn.Open();

            string[] cyz = new string[512];
            int icyz = 0;
            for (int i = 0; i < 512; i++)
            {
                cyz[icyz] = "0X" + (i * 8).ToString("X");
                // The eight value columns are inserted as NULL; such cells make Int64.Parse fail
                // in the load and chart paths until values are written.
                string SQL2 = "INSERT INTO tbl_cy VALUES ( @dizhi,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL) ";
                string sql = string.Format(SQL2);
                SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                cmd.Parameters.Add(new SqlCeParameter("@dizhi", cyz[icyz]));
                cmd.ExecuteNonQuery();
                icyz++;
            }

            conn.Close();

        }

        //界面及事件处理
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void dataGridView1_MouseUp(object sender, MouseEventArgs e)
        {
            // The button is compared by its enum name; the menu opens at the cursor's screen
            // position.
            if ((e.Button).ToString() == "Right")
            {
                contextMenuStrip1.Show(MousePosition.X, MousePosition.Y);
            }
        }


        /// <summary>
        /// Reads Readlength registers from StartAddress in requests of 64, then one request for the
        /// remainder, copying each answer into ReadValue eight registers per row. Every block is
        /// reported through the MDI parent's disstatue. The first failed request returns false,
        /// leaving the blocks already stored in place.
        /// </summary>
        private bool ReadDataFromCom1(UInt16 StartAddress, UInt16 Readlength)
        {
            UInt16[] ReadBuff = new UInt16[ReadLength];

            UInt16 i = 0;

            if (openComm)
            {
                // Example: Readlength 200 gives three full blocks at StartAddress, +64 and +128,
                // with a remainder of 8 handled below.
                for (i = 0; i < Readlength / 64; i++)
                {
                    if (mb.SendFc3(1, 3, (UInt16)(StartAddress + i * 64), 64, ref ReadBuff))
                    {

                        // The row index is (address − 4096) / 8 plus j: with StartAddress 4096,
                        // block i = 1 fills rows 8 to 15.
                        for (int j = 0; j < 8; j++)
                        {
                            for (int k = 0; k < 8; k++)
                                ReadValue[((StartAddress - 4096) + i * 64) / 8 + j, k] = ReadBuff[j * 8 + k];
                        }

                        ((Main)MdiParent).disstatue(ParaName + "-->" + dqcysj + "-->" + di + i.ToString() + sjkcg + mb.modbusStatus);

                    }
                    else
                    {
                        ((Main)MdiParent).disstatue(ParaName + "-->" + dqcysj + "-->" + di + i.ToString() + sjksb + mb.modbusStatus);
                        // Returning here skips the remainder request; rows filled by earlier
                        // blocks keep their new values.
                        return false;
                    }
                }
                // After the loop, i equals the number of full blocks, so the remainder starts
                // right after them. With 200, tmp = 8 at StartAddress + 192, filling 8 / 8 = 1
                // row.
                UInt16 tmp = (UInt16)(Readlength % 64);
                if (tmp != 0)
                {
                    if (mb.SendFc3(1, 3, (UInt16)(StartAddress + i * 64), tmp, ref ReadBuff))
                    {
                        for (int j = 0; j < Readlength % 64 / 8; j++)
                        {
                            for (int k = 0; k < 8; k++)
                                ReadValue[((StartAddress - 4096) + i * 64) / 8 + j, k] = ReadBuff[j * 8 + k];
                        }

                        ((Main)MdiParent).disstatue(ParaName + "-->" + dqcysj + "-->" + di + i.ToString() + sjkcg + mb.modbusStatus);
                    }
                    else
                    {
                        ((Main)MdiParent).disstatue(ParaName + "-->" + dqcysj + "-->" + di + i.ToString() + sjksb + mb.modbusStatus);
                        return false;
                    }
                }


            }
            else
            {
                ((Main)MdiParent).disstatue(ParaName + "-->" + ckczxx + "-->" + ckwdk);
                // No request is attempted when the last activation failed to open the port.
                return false;
            }

            return true;
        }


        private void 位有符号ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Every table row is converted below, including rows outside the range just read;
            // those keep what ReadValue held before, or zero.
            if (!ReadDataFromCom1(StartAddress, ReadLength)) return;

            //显示读出的数据
            int icyz = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Casting through Int16 reads the register as two's complement, so 0xFFFF
                    // becomes −1 and 0x8000 becomes −32768.
                    SampValue1[icyz, j] = (Int16)ReadValue[icyz, j];
                }
                icyz++;
            }
            //存储采样数据

            SaveData();


        }

        private void 位无符号ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!ReadDataFromCom1(StartAddress, ReadLength)) return;

            //显示读出的数据
            int icyz = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Plain widening, so 0xFFFF stays 65535.
                    SampValue1[icyz, j] = ReadValue[icyz, j];
                }
                icyz++;

            }
            SaveData();
        }

        private void 位有符号ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (!ReadDataFromCom1(StartAddress, ReadLength)) return;

            //显示读出的数据
            int icyz = 0;
            int ixuhao = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                // Each row's eight registers form four pairs, stored at consecutive indices, so
                // row r fills indices 4r to 4r + 3.
                for (int j = 0; j < 8; j = j + 2)
                {
                    SampValue2[icyz] = ReadValue[ixuhao, j];
                    SampValue3[icyz] = ReadValue[ixuhao, j + 1];

                    icyz++;

                }
                ixuhao++;
            }

            icyz = 0;
            ixuhao = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                // This pass consumes eight combined values per row, so result row 0 takes the
                // pairs from ReadValue rows 0 and 1.
                for (int j = 0; j < 8; j++)
                {
                    // Example: low 0x0001 and high 0x0002 give 1 | 0x20000 = 131073. When both
                    // words are 0xFFFF the shift reaches the Int32 sign bit, so the result is −1.
                    SampValue1[ixuhao, j] = SampValue2[icyz] | (SampValue3[icyz] << 16);

                    icyz++;
                }
                ixuhao++;
            }

            SaveData();
        }

        private void 位无符号ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (!ReadDataFromCom1(StartAddress, ReadLength)) return;

            //显示读出的数据
            int icyz = 0;
            int ixuhao = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                for (int j = 0; j < 8; j = j + 2)
                {
                    SampValue2[icyz] = ReadValue[ixuhao, j];
                    SampValue3[icyz] = ReadValue[ixuhao, j + 1];

                    icyz++;

                }
                ixuhao++;
            }

            icyz = 0;
            ixuhao = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                for (int j = 0; j < 8; j++)
                {
                    // The same bits are cast to uint before widening, so both words at 0xFFFF give
                    // 4294967295 instead of −1.
                    SampValue1[ixuhao, j] = (uint)(SampValue2[icyz] | (SampValue3[icyz] << 16));

                    icyz++;
                }
                ixuhao++;
            }
            SaveData();
        }

        /// <summary>
        /// Writes SampValue1 into columns 1 to 8 of each grid row as decimal text. Only when
        /// COM.sfxl equals "CZ" does it also update the tbl_cy row whose 地址 matches that row's
        /// address; otherwise the change exists only in the grid.
        /// </summary>
        private void SaveData()
        {
            conn.Open();

            int icyz = 0;


            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                String[] ReadValueStr = new String[8];
                for (int j = 0; j < 8; j++)
                {
                    // Row icyz of SampValue1 pairs with the icyz-th table row, so table order and
                    // array order must match.
                    dr[j + 1] = (SampValue1[icyz, j]).ToString();
                    ReadValueStr[j] = dr[j + 1].ToString();//保存数据构造数组写入数据库

                }
                icyz++;

                //保存数据（所有上位机内存数据都基于address）
                String dizhi = dr[0].ToString();

                String ystr1 = "数据0";
                String ystr2 = "数据1";
                String ystr3 = "数据2";
                String ystr4 = "数据3";
                String ystr5 = "数据4";
                String ystr6 = "数据5";
                String ystr7 = "数据6";
                String ystr8 = "数据7";

                if (COM.sfxl.Equals("CZ"))
                {
                    String SQL2 = "update tbl_cy set " + ystr1 + "=@p0," + ystr2 + "=@p1," + ystr3 + "=@p2,"
                       + ystr4 + "=@p3," + ystr5 + "=@p4," + ystr6 + "=@p5," + ystr7 + "=@p6," + ystr8 + "=@p7" + " where 地址= @dizhi";
                    string sql = string.Format(SQL2);

                    SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                    cmd.Parameters.Clear();
                    //带参数的sql语句来更新数据
                    cmd.Parameters.Add(new SqlCeParameter("@p0", ReadValueStr[0]));
                    cmd.Parameters.Add(new SqlCeParameter("@p1", ReadValueStr[1]));
                    cmd.Parameters.Add(new SqlCeParameter("@p2", ReadValueStr[2]));
                    cmd.Parameters.Add(new SqlCeParameter("@p3", ReadValueStr[3]));
                    cmd.Parameters.Add(new SqlCeParameter("@p4", ReadValueStr[4]));
                    cmd.Parameters.Add(new SqlCeParameter("@p5", ReadValueStr[5]));
                    cmd.Parameters.Add(new SqlCeParameter("@p6", ReadValueStr[6]));
                    cmd.Parameters.Add(new SqlCeParameter("@p7", ReadValueStr[7]));
                    cmd.Parameters.Add(new SqlCeParameter("@dizhi", dizhi));
                    //打开事务
                    SqlCeTransaction tx = conn.BeginTransaction();
                    cmd.Transaction = tx;

                    //执行数据库修改命令
                    cmd.ExecuteNonQuery();
                    //提交变化
                    tx.Commit();

                }
            }


            conn.Close();

        }
        private void SampValue_Activated(object sender, EventArgs e)
        {
            // The port is opened each time the form gains focus, with 8 data bits, even parity and
            // one stop bit; openComm keeps the result for ReadDataFromCom1.
            if (mb.Open(ComName, baudrate, 8, System.IO.Ports.Parity.Even, StopBits.One))
            {
                openComm = true;
            }
            else
            {
                openComm = false;
            }
            //开通就显示通讯是否成功，所以放在外面。

            ((Main)MdiParent).disstatue(ParaName + "-->" + ckczxx + "-->" + mb.modbusStatus);
        }

        private void SampValue_Deactivate(object sender, EventArgs e)
        {
            // The port is released whenever the form loses focus; the Close result is not acted on
            // and only the status text is shown.
            if (mb.Close())
            {
            }
            else
            {

            }
            ((Main)MdiParent).disstatue(ParaName + "-->" + ckczxx + "-->" + mb.modbusStatus);
        }

        /// <summary>
        /// Creates a TX window under the same MDI parent, wires its ESaveData to the file-save
        /// handler and shows it. It then re-parses the grid into SampValue1 and passes all 512 × 8
        /// values with first argument 0, from the last row and column back to the first.
        /// </summary>
        private void sampData1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TX temp = new TX(FX1Form, FX1, COM.portName, COM.baudRate, FX1StartAdd, FX1MaxLength);
            temp.MdiParent = MdiParent;

            temp.Text = cysjtxfx + "1";
            temp.ESaveData += 保存数据文件ToolStripMenuItem_Click;
            temp.Show();

            //将datatable中的采集数据赋值到SampValue1
            int icyz = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Each cell must hold an integer as text; an empty or NULL cell gives an empty
                    // string here, and Int64.Parse throws FormatException.
                    SampValue1[icyz, j] = Int64.Parse(dr[j + 1].ToString(), System.Globalization.NumberStyles.Integer);
                }
                icyz++;
            }

            //将512个数据(0/7)传给添加n个子窗口
            for (int i = 512 - 1; i >= 0; i--)
            {

                // The loops cover all 512 rows whatever the table size, so rows beyond the table
                // send what SampValue1 last held.
                for (int j = 8 - 1; j >= 0; j--)
                {
                    //给每个通道添加一条数据
                    temp.AddScopeData(0, SampValue1[i, j]);
                }
            }
        }

        private void sampData1ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            TX temp = new TX(FX1Form, FX1, COM.portName, COM.baudRate, FX1StartAdd, FX1MaxLength);
            temp.MdiParent = MdiParent;

            temp.Text = cysjtxfx + "2";
            temp.ESaveData += 保存数据文件ToolStripMenuItem_Click;
            temp.Show();

            //将datatable中的采集数据赋值到SampValue1
            int icyz = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                for (int j = 0; j < 8; j++)
                {
                    SampValue1[icyz, j] = Int64.Parse(dr[j + 1].ToString(), System.Globalization.NumberStyles.Integer);
                }
                icyz++;
            }

            //将512个数据(0/7)传给添加n个子窗口
            for (int i = 512 - 1; i >= 0; i--)
            {

                // Even columns go to argument 0 and odd columns to 1, so each row contributes four
                // values to each.
                for (int j = 8 - 1; j >= 0; j--)
                {
                    //给每个通道添加一条数据
                    if (j % 2 == 0)
                        temp.AddScopeData(0, SampValue1[i, j]);
                    else
                        temp.AddScopeData(1, SampValue1[i, j]);
                }
            }
        }

        private void sampData1ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            TX temp = new TX(FX1Form, FX1, COM.portName, COM.baudRate, FX1StartAdd, FX1MaxLength);
            temp.MdiParent = MdiParent;

            temp.Text = cysjtxfx + "3";
            temp.ESaveData += 保存数据文件ToolStripMenuItem_Click;
            temp.Show();

            //将datatable中的采集数据赋值到SampValue1
            int icyz = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                for (int j = 0; j < 8; j++)
                {
                    SampValue1[icyz, j] = Int64.Parse(dr[j + 1].ToString(), System.Globalization.NumberStyles.Integer);
                }
                icyz++;
            }

            //将512个数据(0/7)传给添加n个子窗口
            int k1 = 4096 - 1;
            // k1 starts at 4095 and drops by one per value, so it always equals 8i + j. The split
            // is therefore by overall position modulo 3: row 0 columns 0, 1, 2 and 3 go to 0, 1, 2
            // and 0, not by column as in the other handlers.
            for (int i = 512 - 1; i >= 0; i--)
            {

                for (int j = 8 - 1; j >= 0; j--)
                {
                    //给每个通道添加一条数据

                    if (k1 % 3 == 0)
                        temp.AddScopeData(0, SampValue1[i, j]);
                    else if (k1 % 3 == 1)
                        temp.AddScopeData(1, SampValue1[i, j]);
                    else if (k1 % 3 == 2)
                        temp.AddScopeData(2, SampValue1[i, j]);

                    k1--;
                }
            }
        }

        private void sampData1ToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            TX temp = new TX(FX1Form, FX1, COM.portName, COM.baudRate, FX1StartAdd, FX1MaxLength);
            temp.MdiParent = MdiParent;

            temp.Text = cysjtxfx + "4";
            temp.ESaveData += 保存数据文件ToolStripMenuItem_Click;
            temp.Show();

            //将datatable中的采集数据赋值到SampValue1

            int icyz = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                for (int j = 0; j < 8; j++)
                {
                    SampValue1[icyz, j] = Int64.Parse(dr[j + 1].ToString(), System.Globalization.NumberStyles.Integer);
                }
                icyz++;
            }

            //将512个数据(0/7)传给添加n个子窗口

            for (int i = 512 - 1; i >= 0; i--)
            {

                // Column j goes to j % 4, so columns 0 and 4 share argument 0, columns 1 and 5
                // share 1, and so on.
                for (int j = 8 - 1; j >= 0; j--)
                {
                    //给每个通道添加一条数据
                    if (j % 4 == 0)
                        temp.AddScopeData(0, SampValue1[i, j]);
                    else if (j % 4 == 1)
                        temp.AddScopeData(1, SampValue1[i, j]);
                    else if (j % 4 == 2)
                        temp.AddScopeData(2, SampValue1[i, j]);
                    else if (j % 4 == 3)
                        temp.AddScopeData(3, SampValue1[i, j]);
                }
            }
        }

        /// <summary>
        /// Loads a .czd file into the grid and SampValue1, then writes every row to tbl_cy under
        /// the same "CZ" condition as SaveData. Any exception while opening, parsing or updating is
        /// swallowed by the empty catch, leaving the rows already processed changed and the later
        /// ones not.
        /// </summary>
        private void 打开数据文件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //显示打开文件对话框
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.Filter = "File(*.czd)|*.czd";

            openFileDialog1.FilterIndex = 1;

            openFileDialog1.RestoreDirectory = true;

            DialogResult result = openFileDialog1.ShowDialog();

            if (result == DialogResult.OK)
            {

            }

            try
            {
                Stream myStream = openFileDialog1.OpenFile();
                StreamReader sr = new StreamReader(myStream);
                //定义存储数据
                int icyz = 0;

                foreach (DataRow dr in dataSet1.Tables[0].Rows)
                {
                    // Line n of the file fills table row n. If the file has fewer lines than the
                    // table, ReadLine returns null, Split throws, and the catch ends the load
                    // before the database is touched.
                    String read_value_s = sr.ReadLine();

                    char[] character = { ',' };

                    // Lines written by the save handler end in a comma, so splitting gives nine
                    // parts whose empty last part is never read. Fields past a line's end become
                    // 0; for example, "5,6" gives 5, 6, 0, 0, 0, 0, 0, 0.
                    String[] s = read_value_s.Split(character);//将行数据按逗号拆分

                    int j = 0;
                    for (int i = 0; i < 8; i++)//将数据保存到datatable
                    {
                        if (j >= s.Length)
                        {
                            dr[i + 1] = 0;
                            SampValue1[icyz, i] = Int64.Parse(dr[i + 1].ToString(), System.Globalization.NumberStyles.Integer);
                        }
                        else
                        {
                            dr[i + 1] = s[j];
                            // An empty or non-integer field throws here, and the catch abandons
                            // the rest of the load.
                            SampValue1[icyz, i] = Int64.Parse(dr[i + 1].ToString(), System.Globalization.NumberStyles.Integer);
                            j++;
                        }
                    }
                    icyz++;
                }
                sr.Close();

                conn.Open();
                //更新到数据库中(采样数据)
                foreach (DataRow dr in dataSet1.Tables[0].Rows)
                {
                    String[] ReadValueStr = new String[8];
                    for (int i = 0; i < 8; i++)
                    {
                        ReadValueStr[i] = (dr[i + 1]).ToString();
                    }

                    //保存数据（所有上位机内存数据都基于address）
                    String dizhi = dr[0].ToString();
                    String ystr1 = "数据0";
                    String ystr2 = "数据1";
                    String ystr3 = "数据2";
                    String ystr4 = "数据3";
                    String ystr5 = "数据4";
                    String ystr6 = "数据5";
                    String ystr7 = "数据6";
                    String ystr8 = "数据7";

                    // Same gated per-row update as SaveData, with values taken from the cells just
                    // loaded.
                    if (COM.sfxl.Equals("CZ"))
                    {
                        String SQL2 = "update tbl_cy set " + ystr1 + "=@p0," + ystr2 + "=@p1," + ystr3 + "=@p2,"
                       + ystr4 + "=@p3," + ystr5 + "=@p4," + ystr6 + "=@p5," + ystr7 + "=@p6," + ystr8 + "=@p7" + " where 地址= @dizhi";
                        string sql = string.Format(SQL2);

                        SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                        cmd.Parameters.Clear();
                        //带参数的sql语句来更新数据
                        cmd.Parameters.Add(new SqlCeParameter("@p0", ReadValueStr[0]));
                        cmd.Parameters.Add(new SqlCeParameter("@p1", ReadValueStr[1]));
                        cmd.Parameters.Add(new SqlCeParameter("@p2", ReadValueStr[2]));
                        cmd.Parameters.Add(new SqlCeParameter("@p3", ReadValueStr[3]));
                        cmd.Parameters.Add(new SqlCeParameter("@p4", ReadValueStr[4]));
                        cmd.Parameters.Add(new SqlCeParameter("@p5", ReadValueStr[5]));
                        cmd.Parameters.Add(new SqlCeParameter("@p6", ReadValueStr[6]));
                        cmd.Parameters.Add(new SqlCeParameter("@p7", ReadValueStr[7]));
                        cmd.Parameters.Add(new SqlCeParameter("@dizhi", dizhi));
                        //打开事务
                        SqlCeTransaction tx = conn.BeginTransaction();
                        cmd.Transaction = tx;

                        //执行数据库修改命令
                        cmd.ExecuteNonQuery();
                        //提交变化
                        tx.Commit();

                    }
                }


                conn.Close();
            }
            catch
            {


            }

        }

        /// <summary>
        /// Sets the message strings, then copies the grid cells into SampValue1 so the array
        /// mirrors the database before any read; a NULL or non-integer cell throws here.
        /// </summary>
        private void SampValue_Load(object sender, EventArgs e)
        {
            langCE();

            //内存参数更新到内存数据

            int icyz = 0;
            foreach (DataRow dr in dataSet1.Tables[0].Rows)
            {
                for (int j = 0; j < 8; j++)
                {
                    SampValue1[icyz, j] = Int64.Parse(dr[j + 1].ToString(), System.Globalization.NumberStyles.Integer);
                }
                icyz++;

            }
        }

        /// <summary>
        /// Writes the grid to the chosen file, one line per row, each of the eight cells followed
        /// by a comma and the line ended by CRLF, as in "1,2,3,4,5,6,7,8,\r\n". The open handler
        /// reads this layout back, and the chart windows reach this handler through ESaveData.
        /// </summary>
        private void 保存数据文件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //显示保存文件对话框
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Filter = "czd file|*.czd";

            saveFileDialog1.FilterIndex = 2;

            saveFileDialog1.ShowHelp = true;

            saveFileDialog1.Title = "Save czd";

            saveFileDialog1.FileName = "";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                String fileText = "";

                //将datatable中的采集数据保存到文件
                foreach (DataRow dr in dataSet1.Tables[0].Rows)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        fileText = fileText + dr[j + 1].ToString() + ",";
                    }
                    fileText = fileText + "\r\n";

                }
                // The whole text is written in one call, replacing any existing file of that name.
                File.WriteAllText(saveFileDialog1.FileName, fileText);
                MessageBox.Show(ybcwj);
            }
        }
    }

}
