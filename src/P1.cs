/*
 * Shows one block of drive parameters in a grid and keeps it in step with registers read over a
 * serial Modbus link. The constructor loads the table chosen by ParaName from a local SQL CE
 * database into dt; P1_Load relabels it and copies each row into ParaData, whose entry i stands
 * for register StartAddress + i. Each activation opens the port, reads ReadLength registers into
 * the current-value column and, if needupdata is set, starts a timer that repeats the read;
 * deactivation stops the timer and closes the port. Editing column 3 checks write permission and
 * limits, writes one register, reads it back and restores the old text on any failure.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.IO.Ports;
using System.Threading;

namespace 串口测试
{
    public partial class P1 : Form
    {
        public int FormFlag;
        /// <summary>
        /// Selects the table (XT, DJ, anything else tbl_P06) and the label set in langCE, and
        /// prefixes every status message.
        /// </summary>
        private string ParaName;
        /// <summary>
        /// Port name and, below, the baud rate handed to mb.Open on every activation.
        /// </summary>
        private string ComName;
        private int baudrate;
        /// <summary>
        /// Register address of row 0; row i maps to StartAddress + i in block reads and
        /// single-register writes.
        /// </summary>
        private ushort StartAddress;
        /// <summary>
        /// Registers read per poll and the limit on editable rows; the loops index ParaData up to
        /// this count, so it must not exceed 100.
        /// </summary>
        private ushort ReadLength;
        /// <summary>
        /// True makes the timer poll while the form is active; false gives one read per activation.
        /// </summary>
        private bool needupdata;

        /// <summary>
        /// One entry per parameter row, filled from the database columns in the order name,
        /// address, default, current, min, max, description, operation, display format. The entry
        /// at index i always describes the register at StartAddress + i.
        /// </summary>
        public struct Pdata
        {
            public int defaultvalue;
            public int currentvalue;
            public int minvalue;
            public int maxvalue;
            /// <summary>
            /// 0 marks the register read-only and makes CellEndEdit restore the old value without
            /// sending anything; any other value allows writes.
            /// </summary>
            public int operation;
            /// <summary>
            /// Parsed as hex. Values 128 to 255 (dispformat / 128 == 1) show the value in hex after
            /// "n."; a low part (dispformat % 128) of 1 reads the register as signed 16-bit,
            /// anything else as unsigned. E.g. 0x80 shows register 0x1234 as "n.1234", 0x01 shows
            /// 0xFFFF as -1.
            /// </summary>
            public int dispformat;
            public string description;
            public string address;
            public string name;
        }
        /// <summary>
        /// Successful timer reads, shown in the status text.
        /// </summary>
        private uint timecount = 0;
        /// <summary>
        /// Consecutive failed timer reads; a successful timer read resets it.
        /// </summary>
        private int ErrComTimes = 0;
        /// <summary>
        /// Indexed by row number and sized 100 regardless of how many rows the table has.
        /// </summary>
        private Pdata[] ParaData = new Pdata[100];
        /// <summary>
        /// Shared by the activation read, the timer polls and the cell writes; opened in Activated
        /// and closed in Deactivate.
        /// </summary>
        private modbus mb = new modbus();

        private SqlCeDataAdapter sda = new SqlCeDataAdapter();
        /// <summary>
        /// Holds the rows of the chosen table and is the grid's DataSource, so a value written to a
        /// DataRow shows in the grid.
        /// </summary>
        private DataTable dt = new DataTable();
        SqlCeConnection conn = new SqlCeConnection(@"Data Source=|DataDirectory|\Database.sdf");

        //langCE() 换语言
        private string ckczxx = "串口操作信息";
        private string zdjcq = "此为只读存储器，不能写入";
        private string szzccfw = "设置值超出范围";
        private string szjcqcg = "设置寄存器成功";
        private string dqjcqsb = "读取寄存器失败";
        private string szjcqsb = "设置寄存器失败";
        private string sjwx = "数据无效";
        private string sbcs = "更新数据失败-->失败次数：";
        private string gxsjsb = "更新数据失败";
        private string sjgxz = "数据更新中";
        private string p601 = "0：不进行数据采集 1：连续数据采集 2：单次数据采集";
        private string p602 = "0：数据采集暂停 1：数据采集开始";
        private string p609 = "1：Speed 2：Torque 4：正在计算";
        private string pf06 = "0：正转时加计数   1：正转时减计数";
        /// <summary>
        /// Label arrays for the P6, XT and DJ tables respectively, one entry per row, filled by
        /// langCE.
        /// </summary>
        private string[] NameP6 = new string[32];
        private string[] NamePE = new string[29];
        private string[] NamePF = new string[21];


        /// <summary>
        /// Captured by CellBeginEdit and written back by CellEndEdit whenever the new value is
        /// refused, fails to parse or fails to write.
        /// </summary>
        private int preEditValue = 0;//P1窗体数据修改前的值
        /// <summary>
        /// First the parsed edit value, then the value read back from the device.
        /// </summary>
        private int writeValue = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Columns are used by position throughout: 0 name, 1 address, 2 default, 3 current, 4 min,
        /// 5 max, 6 description. For XT and DJ even column 3 is read-only, so those forms only
        /// display values; any other name leaves column 3 as the one editable column.
        /// </summary>
        public P1(int pFormFlag , string pParaName, string pComName, int pbaudrate ,
            ushort pStartAddress, ushort pReadLength ,bool pneedupdata)
        {
            FormFlag = pFormFlag;
            ParaName = pParaName;
            ComName = pComName;
            baudrate = pbaudrate;
            StartAddress = pStartAddress;
            ReadLength = pReadLength;
            needupdata = pneedupdata;
            
            // Must run before dataGridView1 is touched below.
            InitializeComponent();

            if (pParaName == "XT")
            {
                sda = new SqlCeDataAdapter("select * from tbl_P0E", conn);
                // Fill opens the connection when it is closed and closes it again afterwards, so
                // the connection is not held open by the form.
                sda.Fill(dt);
                dataGridView1.DataSource = dt;

                dataGridView1.Columns[3].ReadOnly = true; 
                dataGridView1.Columns[0].ReadOnly = true;  
                dataGridView1.Columns[1].ReadOnly = true;  
                dataGridView1.Columns[6].ReadOnly = true;  
                // 默认值、最小值、最大值列隐藏不显示
                dataGridView1.Columns[5].Visible = false;
                dataGridView1.Columns[2].Visible = false;
                dataGridView1.Columns[4].Visible = false;

                dataGridView1.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[6].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
            }
            else if (pParaName == "DJ")
            {
                sda = new SqlCeDataAdapter("select * from tbl_P0F", conn);
                sda.Fill(dt);
                dataGridView1.DataSource = dt;

                dataGridView1.Columns[3].ReadOnly = true;
                dataGridView1.Columns[0].ReadOnly = true;
                dataGridView1.Columns[1].ReadOnly = true;
                dataGridView1.Columns[6].ReadOnly = true;
                // 默认值、最小值、最大值列隐藏不显示
                dataGridView1.Columns[5].Visible = false;
                dataGridView1.Columns[2].Visible = false;
                dataGridView1.Columns[4].Visible = false;

                dataGridView1.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[6].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
            }
            else
            {
                sda = new SqlCeDataAdapter("select * from tbl_P06", conn);
                sda.Fill(dt);
                dataGridView1.DataSource = dt;

                // Only the current-value column accepts edits for this table.
                dataGridView1.Columns[3].ReadOnly = false;
                dataGridView1.Columns[0].ReadOnly = true;
                dataGridView1.Columns[1].ReadOnly = true;
                dataGridView1.Columns[2].ReadOnly = true;
                dataGridView1.Columns[4].ReadOnly = true;
                dataGridView1.Columns[5].ReadOnly = true;
                dataGridView1.Columns[6].ReadOnly = true;

                dataGridView1.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[5].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
                dataGridView1.Columns[6].SortMode = DataGridViewColumnSortMode.NotSortable; //不许排序
            }
        }

        /// <summary>
        /// Copies every dt row into ParaData in table order, so ParaData[i] matches dt.Rows[i]. It
        /// runs after langCE, so the stored names are the translated ones. Each number is parsed
        /// from the cell's text, so a DBNull cell, whose text is empty, or any non-integer cell
        /// throws out of P1_Load; column 8 is read as hex, so "80" gives 128.
        /// </summary>
        private void intdata()
        {//初始化参数结构体数组，用于记录数据库中各参数值，为发送数据时提供地址和更改参数值进行参数读写
            int i = 0;
            foreach (DataRow R in dt.Rows)
            {
                //是在设置每一行中的某列的值，dt.Rows[某行][某列]，其中参数可以是某列索引也可以是列的字符索引名
                ParaData[i].name = R[0].ToString();                 //参数名
                ParaData[i].address = R[1].ToString();              //参数地址
                ParaData[i].defaultvalue = int.Parse( R[2].ToString(), System.Globalization.NumberStyles.Integer);    //默认值
                ParaData[i].currentvalue = int.Parse( R[3].ToString(), System.Globalization.NumberStyles.Integer);    //当前值
                ParaData[i].minvalue = int.Parse(R[4].ToString(), System.Globalization.NumberStyles.Integer);         //最小值
                ParaData[i].maxvalue = int.Parse(R[5].ToString(), System.Globalization.NumberStyles.Integer);         //最大值
                ParaData[i].description = R[6].ToString();              //参数说明
                ParaData[i].operation = int.Parse(R[7].ToString(), System.Globalization.NumberStyles.Integer);        //操作允许
                ParaData[i].dispformat = int.Parse(R[8].ToString(), System.Globalization.NumberStyles.HexNumber);      //数据显示格式
                i++;
            }

        }

        /// <summary>
        /// Appends ReadLength blank rows to the first table of dataSet, one per register in the
        /// block.
        /// </summary>
        private void InitTable(DataSet dataSet, int AddRowNum)
        {
            for (int i = 0; i < ReadLength; i++)
            {
                DataRow newRow = dataSet.Tables[0].NewRow();
                dataSet.Tables[0].Rows.Add(newRow);
            }
        }
        //功能：打开DAT数据文件后关闭
        private void FillTableText()
        {
            // The dialog is never shown; only its FileName, ParaName.dat in the start-up folder,
            // is used.
            OpenFileDialog fileDialog = new OpenFileDialog();
            string filePath = Application.StartupPath;
            fileDialog.InitialDirectory = filePath;
            fileDialog.Filter = "数据文件(*.DAT)|*.DAT|All file( *.* )| *.*";
            fileDialog.FilterIndex = 1;
            fileDialog.RestoreDirectory = true;
            fileDialog.FileName = filePath + "\\" + ParaName + ".dat";

            System.IO.Stream iStream;
            System.IO.StreamReader reader;
            try
            {
                // OpenFile opens the path in FileName read-only; a missing file or any other error
                // lands in the catch and returns without closing anything.
                iStream = fileDialog.OpenFile();
                reader = new System.IO.StreamReader(iStream);
            }
            catch
            {
                return;
            }
            reader.Close();
            iStream.Close();
        }
        //功能将数据文件中的数据写入分隔并显示到串口操作界面
        private void SetRows(DataSet dataSet, System.IO.StreamReader reader)
        {
            //将DAT数据文件中的数据读出
            int i = 0;
            // Reads ReadLength comma-separated lines whose fields follow the database order (name,
            // address, default, current, min, max, description, operation, hex display format)
            // into ParaData, then writes them to the rows of dataSet's first table.
            char[] charSeparators = new char[] { ',' };

            // A line with fewer than nine fields throws IndexOutOfRangeException, running out of
            // lines throws on the null line, and a description containing a comma shifts every
            // later field.
            for (int j = 0; j < ReadLength; j++)
            {
                string line = reader.ReadLine();
                //通过","和reader.ReadLine()读每一行的数据
                string[] SValue = line.Split(charSeparators);

                //提取每一行的数据
                ParaData[i].defaultvalue = int.Parse(SValue[2], System.Globalization.NumberStyles.Integer);
                ParaData[i].currentvalue = int.Parse(SValue[3], System.Globalization.NumberStyles.Integer);
                ParaData[i].minvalue = int.Parse(SValue[4], System.Globalization.NumberStyles.Integer);
                ParaData[i].maxvalue = int.Parse(SValue[5], System.Globalization.NumberStyles.Integer);
                ParaData[i].operation = int.Parse(SValue[7], System.Globalization.NumberStyles.Integer);
                ParaData[i].dispformat = int.Parse(SValue[8], System.Globalization.NumberStyles.HexNumber);
                ParaData[i].description = SValue[6];
                ParaData[i].name = SValue[0];
                ParaData[i].address = SValue[1];
                i++;
            }
            //将读出的提取每个数据显示到串口表格操作界面上
            i = 0;
            foreach (DataRow R in dataSet.Tables[0].Rows)
            {
                R[0] = ParaData[i].name;
                R[1] = ParaData[i].address;
                // In this path the values after "n." are written in decimal.
                if (ParaData[i].dispformat / 128 == 1)
                {
                    R[2] = "n." + ParaData[i].defaultvalue.ToString();
                    R[3] = "n." + ParaData[i].currentvalue;
                }
                else
                {
                    R[2] = ParaData[i].defaultvalue.ToString();
                    R[3] = ParaData[i].currentvalue;
                }

                R[4] = ParaData[i].minvalue;
                R[5] = ParaData[i].maxvalue;
                R[6] = ParaData[i].description;
                i++;
            }

        }

        /// <summary>
        /// Runs each time the form gains focus, so the port is reopened and the block reread on
        /// every switch back to this MDI child.
        /// </summary>
        private void P1_Activated(object sender, EventArgs e)
        {
            //激活串口进行通讯
            ushort[] RevValue = new ushort[ReadLength];

            // The timer starts even if Open fails below; its reads then fail and count up
            // ErrComTimes.
            if (needupdata) timer1.Enabled = true;
            //发送数据
            int i, j;
            // 8 data bits, even parity, one stop bit at the stored baud rate. If Open or the read
            // fails, the grid keeps its previous values and only the status line reports
            // mb.modbusStatus.
            if (mb.Open(ComName, baudrate, 8, Parity.Even, StopBits.One))
            {
                //读取寄存器
                if (mb.SendFc3(1, 3, StartAddress, ReadLength, ref RevValue))
                {

                    //判断数据格式进行显示
                    for (i = 0; i < ReadLength; i++)
                    {
                        // Low part 1 sign-extends the 16-bit register (0xFFFF becomes -1); 0 or
                        // any other value keeps it unsigned (0xFFFF stays 65535).
                        if (ParaData[i].dispformat % 128 == 0)
                            ParaData[i].currentvalue = RevValue[i];
                        else if (ParaData[i].dispformat % 128 == 1)
                            ParaData[i].currentvalue = (short)RevValue[i];
                        else
                            ParaData[i].currentvalue = RevValue[i];
                    }
                    j = 0;

                    //显示数据
                    foreach (DataRow R in dt.Rows)
                    {
                        // Hex rows print the int in hex: 0x1A2B gives "n.1A2B", while a negative
                        // signed value prints all 32 bits, e.g. -1 gives "n.FFFFFFFF".
                        if (ParaData[j].dispformat / 128 == 1)
                        {
                            R[3] = "n." + ParaData[j].currentvalue.ToString("X");
                        }
                        else
                        {
                            R[3] = ParaData[j].currentvalue.ToString();
                        }
                        j++;
                    }
                   

                }
            }
            ((Main)MdiParent).disstatue(ParaName + "-->" + ckczxx + "-->" + mb.modbusStatus);
        }

        /// <summary>
        /// The timer is stopped before the port closes so no later Tick tries to read through the
        /// closed port.
        /// </summary>
        private void P1_Deactivate(object sender, EventArgs e)
        {
            //关闭串口，即将离开当前串口操作界面时被执行
            if (needupdata) timer1.Enabled = false;
            mb.Close();

            ((Main)MdiParent).disstatue(ParaName + "-->" + ckczxx + "-->" + mb.modbusStatus);
        }
        //在表格操作界面写数据 dataGridView1
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Ten slots, though only slot 0 is written and read back.
            ushort[] RevValue = new ushort[10];
            //判断操作的是表格1中的参数列
            if (e.ColumnIndex == 3)
            {
                // The edited row's place in the table, not in the grid that a click on a column
                // header may have sorted, selects the parameter and the register: StartAddress + row.
                int cIndex = dt.Rows.IndexOf(((DataRowView)dataGridView1.CurrentRow.DataBoundItem).Row);
                // The cell just edited; its Value is parsed and, on any refusal, overwritten with
                // the old value.
                DataGridViewCell ccell = dataGridView1.CurrentCell;
                //如果当前数据区超出1区参数范围则返回
                if (!(cIndex < ReadLength))
                {
                    // Rows past the register block keep whatever was typed, and nothing is sent.
                    return;
                }
                // Parse errors, including a hex cell typed without a '.' so that splitTxt[1] does
                // not exist, and exceptions from mb all land in the catch, which restores
                // preEditValue.
                try
                {
                    //判断参数的数据显示格式进行设置
                    if (ParaData[cIndex].dispformat / 128 == 1)
                    {
                        string datatxt = ccell.Value.ToString();
                        char[] fendelineParameter = new char[1] { '.' };
                        string[] splitTxt = datatxt.Split(fendelineParameter);
                        // The text after the first '.' is parsed as hex, so "n.1F" writes 31; the
                        // part before the dot is not checked.
                        writeValue = int.Parse(splitTxt[1], System.Globalization.NumberStyles.HexNumber);
                    }
                    else
                    {
                        // Plain rows take a decimal integer; "1F" throws and the old value is
                        // restored.
                        writeValue = int.Parse(ccell.Value.ToString(), System.Globalization.NumberStyles.Integer);
                    }
                    //判断参数操作位，不允许操作的参数恢复修改前的值
                    if (ParaData[cIndex].operation == 0)
                    {

                        // A read-only row is refused before any serial traffic.
                        if (ParaData[cIndex].dispformat / 128 == 1)
                            ccell.Value = "n." + preEditValue.ToString("X");
                        else
                            ccell.Value = preEditValue;

                        ((Main)MdiParent).disstatue(ParaName + "-->" + zdjcq);
                        return;
                    }

                    //判断修改后是否超出限制范围，如果超出则恢复修改前的值
                    if ((writeValue < ParaData[cIndex].minvalue) || (writeValue > ParaData[cIndex].maxvalue))
                    {
                        // Limits come from the table's min and max columns and compare the parsed
                        // int, so with a min of -100 the value -100 passes and -101 is restored.
                        if (ParaData[cIndex].dispformat / 128 == 1)
                            ccell.Value = "n." + preEditValue.ToString("X");
                        else
                            ccell.Value = preEditValue;

                        ((Main)MdiParent).disstatue(ParaName + "-->" + szzccfw);
                        return;
                    }
                    // The cast keeps the low 16 bits: -1 is sent as 0xFFFF and 70000 as 4464.
                    RevValue[0] = (ushort)(writeValue);
                    //设置寄存器并返回成功和失败信息
                    if (mb.SendFc16(1, (ushort)(StartAddress + cIndex), 1, RevValue))
                    {
                        // After a successful write the register is read back, so the cell ends up
                        // showing the device's value rather than the typed one.
                        if (mb.SendFc3(1, 3, (ushort)(StartAddress + cIndex), 1, ref RevValue))
                        {
                            //判断写入值的数据格式
                            writeValue = RevValue[0];
                            // Same decoding as the activation read: low part 1 is signed, anything
                            // else unsigned.
                            if (ParaData[cIndex].dispformat % 128 == 0)
                                writeValue = RevValue[0];
                            else if (ParaData[cIndex].dispformat % 128 == 1)
                                writeValue = (short)RevValue[0];
                            else
                                writeValue = RevValue[0];
                            //判断显示格式
                            if (ParaData[cIndex].dispformat / 128 == 1)
                                ccell.Value = "n." + writeValue.ToString("X"); //带格式
                            else
                                ccell.Value = writeValue;                      //不带格式

                            ((Main)MdiParent).disstatue(ParaName + "-->" + szjcqcg + "-->" + mb.modbusStatus);

                        }
                        else
                        {
                            ((Main)MdiParent).disstatue(ParaName + "-->" + dqjcqsb + "-->" + mb.modbusStatus);
                        }
                    }
                    else
                    {
                        //写入失败之后的退回操作
                        if (ParaData[cIndex].dispformat / 128 == 1)
                            ccell.Value = "n." + preEditValue.ToString("X"); //带格式
                        else
                            ccell.Value = preEditValue;                      //不带格式
                        ((Main)MdiParent).disstatue(ParaName + "-->" + szjcqsb + "-->" + mb.modbusStatus);
                    }
                }
                catch
                {
                    // The catch reports invalid data and restores the old text, whether the
                    // failure came from parsing or from the serial calls.
                    if (ParaData[cIndex].dispformat / 128 == 1)
                        ccell.Value = "n." + preEditValue.ToString("X"); //带格式
                    else
                        ccell.Value = preEditValue;                      //不带格式

                    ((Main)MdiParent).disstatue(ParaName + "-->" + sjwx);
                }
            }
        }
        //在开始编辑操作界面表格中某个单元格时被触发，将单元格中的数据先保存到内存,dataGridView1，对应单元格
        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            //判断操作的是表格1中的参数列
            if (e.ColumnIndex == 3)
            {
                // Captures the value about to be replaced so every refusal path in CellEndEdit can
                // put it back; the row is located in dt the same way as there.
                int rIndex = dt.Rows.IndexOf(((DataRowView)dataGridView1.CurrentRow.DataBoundItem).Row);
                DataGridViewCell ccell = dataGridView1.CurrentCell;
                //如果当前数据区超出1区参数范围则不执行
                if (!(rIndex < ReadLength))
                {
                    return;
                }
                try
                {
                    //判断参数的数据显示格式进行设置
                    if (ParaData[rIndex].dispformat / 128 == 1)
                    {
                        string datatxt = ccell.Value.ToString();
                        char[] fendelineParameter = new char[1] { '.' };
                        string[] splitTxt = datatxt.Split(fendelineParameter);
                        // Same parse as the end-edit path: "n.1F" stores 31.
                        preEditValue = int.Parse(splitTxt[1], System.Globalization.NumberStyles.HexNumber);
                    }
                    else
                    {
                        preEditValue = int.Parse(ccell.Value.ToString(), System.Globalization.NumberStyles.Integer);
                    }
                }
                catch
                {
                    // A hex cell still holding the database's text, without the "n." prefix, is
                    // restored to its own row's value, not to an earlier cell's.
                    preEditValue = ParaData[rIndex].currentvalue;
                    ((Main)MdiParent).disstatue(ParaName + "-->" + sjwx);
                }

            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            //创建数组结构
            ushort[] RevValue = new ushort[ReadLength];
            //发送数据
            int i, j;
            // Once 10 consecutive reads have failed, no further read is tried; every later tick
            // only repeats the failure count, and since the count is reset only by a successful
            // read here, polling stays stopped for this form instance.
            if (ErrComTimes < 10)
            {
                // The whole block from StartAddress is read on each tick. This runs on the UI
                // thread, so a slow reply blocks the window.
                if (mb.SendFc3(1, 3, StartAddress, ReadLength, ref RevValue))
                {
                    // timecount is a uint, so it wraps to 0 after 4294967295 successful reads.
                    timecount++;
                    ErrComTimes = 0;
                    //判断数据格式进行显示
                    for (i = 0; i < ReadLength; i++)
                    {
                        // Same decoding as in P1_Activated; the two copies have to agree on the
                        // format rules.
                        if (ParaData[i].dispformat % 128 == 0)
                            ParaData[i].currentvalue = RevValue[i];
                        else if (ParaData[i].dispformat % 128 == 1)
                            ParaData[i].currentvalue = (short)RevValue[i];
                        else
                            ParaData[i].currentvalue = RevValue[i];
                    }
                    j = 0;
                    ////显示数据////
                    foreach (DataRow R in dt.Rows)
                    {
                        if (ParaData[j].dispformat / 128 == 1)
                        {
                            R[3] = "n." + ParaData[j].currentvalue.ToString("X");
                        }
                        else
                        {
                            R[3] = ParaData[j].currentvalue.ToString();
                        }
                        j++;
                    }
                    ((Main)MdiParent).disstatue(ParaName + "-->" + sjgxz + "......" + timecount);
                }
                else
                {
                    // Each failed read counts toward the limit of 10 checked above.
                    ErrComTimes++;
                    ((Main)MdiParent).disstatue(ParaName + "-->" + gxsjsb + "-->" + mb.modbusStatus);
                }
            }
            else
            {
                ((Main)MdiParent).disstatue(ParaName + "-->" + sbcs + ErrComTimes + "--> " + mb.modbusStatus);
            }
        }

        /// <summary>
        /// langCE relabels dt first, then intdata copies the names, limits and formats into
        /// ParaData, which Activated, Tick and the edit handlers depend on; Load runs before the
        /// first Activated, so ParaData is ready before the first read.
        /// </summary>
        private void P1_Load(object sender, EventArgs e)
        {
            langCE();
            intdata();
        }

        /// <summary>
        /// Disposes the designer container that owns timer1; the serial port is closed in
        /// Deactivate.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and timer and wires their events. EditOnF2 lets a cell enter edit mode
        /// only with F2, which is when CellBeginEdit captures preEditValue. No Interval is set for
        /// timer1, so it ticks at the default 100 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(P1));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // P1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Name = "P1";
            this.Activated += new System.EventHandler(this.P1_Activated);
            this.Deactivate += new System.EventHandler(this.P1_Deactivate);
            this.Load += new System.EventHandler(this.P1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
