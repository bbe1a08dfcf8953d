/*
 * Backs a parameter form for a device reached through the modbus object mb: it holds parameter
 * records and display names, reads registers, saves the parameter table dt to an .xls workbook
 * with NPOI, and reads address and value columns back from a chosen workbook. Display names and
 * message strings follow the DefaultLanguage setting, which Parameter_Load applies and lang()
 * applies again together with the form's resources. COM.sfxl chooses between two families of SQL
 * CE tables: "CZ" uses tbl_all01 and tbl_P0n, "AM" uses tbl_all02 and tbl_P0n1. With any other
 * value, toolStripButton1_Click and savewjm write nothing to the database. The wenjian array and
 * the shared connection conn carry state from opening a file through saving it, and conn must be
 * closed before any method opens it again.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System.Data.Common;

namespace 串口测试
{
    public partial class Parameter : Form
    {
        /// <summary>
        /// ReadP and timer2_Tick read one register at a time through SendFc3 with a count of 1,
        /// taking the value from res[0] and treating the bool result as success.
        /// </summary>
        modbus mb = new modbus();
        COM cm = new COM();
        int ErrComTimes = 0;
        string dqt, dqf;

        private int flag = 0;
        /// <summary>
        /// The initial values are the Chinese prompts. PromptEN replaces every one of them and
        /// PromptZH writes these same values back, so the language can be switched in either
        /// direction without a stale string left over.
        /// </summary>
        string wjydk = "文件已打开", p0dqsb = "读取失败", p0bfdqsb = "部分读取失败", p0dqcg = "读取成功", tishi = "提示", chenggong = "成功！", shibai = "失败！", szjcqsb = "设置寄存器失败", dqjcqsb = "读取寄存器失败";
        /// <summary>
        /// drt and drf start empty, and backgroundWorker1_RunWorkerCompleted picks its message by
        /// testing each of them against "".
        /// </summary>
        string dryhsj = "导入用户数据", drcg = "导入成功", drsb = "导入失败", drwc = "导入完成！", qbdrcg = "用户数据全部导入成功！", qbdrsb = "用户数据全部导入失败！", drt = "", drf = "";
        string dqbjxx = "当前报警信息：", bjsb = "报警信息读取失败", bcdqz = "当前值已保存到用户的Excel文件！", ljwk = "若为空路径，请使用另存为。", yhsj = "用户数据", wazexcel = "无法创建Excel对象，可能您的电脑未安装Excel";
        string sjwx = "数据无效", zdjcq = "此为只读存储器，不能写入", szzccfw = "设置值超出范围", szjcqcg = "设置寄存器成功", qxzck = "请选择串口", sbcs = "更新数据失败-->失败次数：", gxsjsb = "更新数据失败", sjgxz = "数据更新中";
        string bcwjsb = "保存文件时出错！", bcwjcg = "保存Excel文件成功！";
        string writT = "", writF = "";
        object cellTempValue = null;
        int preEditValue = 0;
        int writeValue = 0;

        /// <summary>
        /// The parameter table. NameToEnglish overwrites column 0 row by row, and NSaveE writes
        /// every row to the sheet except for the last three columns. While the table is empty, both
        /// of them loop zero times.
        /// </summary>
        DataTable dt = new DataTable();
        private uint timecount = 0;
        private static int progressNum = 0;
        /// <summary>
        /// Read once when the form is built. Parameter_Load uses this value, and lang() reads the
        /// setting again so that a later change takes effect.
        /// </summary>
        string language = global::串口测试.Properties.Settings.Default.DefaultLanguage;

        /// <summary>
        /// One parameter held as text. cellcolor compares a grid cell against defaultvalue and uses
        /// dispformat to decide how to compare.
        /// </summary>
        public struct Pdata
        {
            public string defaultvalue;
            public string currentvalue;
            public string filevalue;
            public int minvalue;
            public int maxvalue;
            public short operation;
            public short dispformat;
            public string description;
            public string address;
            public string name;

        }

        /// <summary>
        /// Carries the same fields as Pdata, except that the current value and the file value are
        /// held as int.
        /// </summary>
        public struct Pdata1
        {
            public string defaultvalue;
            public int currentvalue;
            public int filevalue;
            public int minvalue;
            public int maxvalue;
            public short operation;
            public short dispformat;
            public string description;
            public string address;
            public string name;

        }


        /// <summary>
        /// InitializeComponent builds the toolbar and the two tabs and hooks up the Click, Load and
        /// Activated handlers. No language is applied until Load runs.
        /// </summary>
        public Parameter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Records for each parameter group, with 100 slots each and 200 in ParaDataAll. cellcolor
        /// takes an array like these and indexes it in step with grid rows.
        /// </summary>
        Pdata[] ParaData = new Pdata[100];
        Pdata[] ParaData1 = new Pdata[100];
        Pdata[] ParaData2 = new Pdata[100];
        Pdata[] ParaData3 = new Pdata[100];
        Pdata[] ParaData4 = new Pdata[100];
        Pdata[] ParaData5 = new Pdata[100];
        Pdata[] ParaData7 = new Pdata[100];
        Pdata[] ParaData8 = new Pdata[100];
        Pdata[] ParaDataAll = new Pdata[200];
        Pdata[] ParaData81 = new Pdata[100];


        /// <summary>
        /// One connection shared by every database method. Each method opens it and closes it
        /// again, so the order of calls matters: ADO.NET throws InvalidOperationException when Open
        /// is called on a connection that is already open. For example, toolStripButton1_Click
        /// finishes its own updates and closes conn before calling dkwj, which opens it again.
        /// </summary>
        private SqlCeConnection conn = new SqlCeConnection("Data Source=|DataDirectory|\\Database.sdf");
        SqlCeDataAdapter sda = new SqlCeDataAdapter();
        DataSet ds = new DataSet();

        public int FormFlag = new int();

        public static string ComName;

        //设置串口号,波特率,数据停止位，校验位
        public static Int32 baudrate = 0;
        public static StopBits stopbits;
        public static Parity paritys;
        public static Int32 dataBits = 0;

        private string ParaName;
        private bool[] intpstu = new bool[8];

        private static bool selectone = false;
        private static bool selecttwo = false;
        private bool needupdata = false;



        //用于保存对应的P参数,如P0-00,P0-01
        string[] NameP0 = new string[20];
        /// <summary>
        /// The array sizes 20, 20, 47, 13, 11 and 44 set the row ranges in NameToEnglish's loop:
        /// rows 0–19, 20–39, 40–86, 87–99, 100–110 and 111–154. That loop copies neither NameP7 nor
        /// NameP8.
        /// </summary>
        string[] NameP1 = new string[20];
        string[] NameP2 = new string[47];
        string[] NameP3 = new string[13];
        string[] NameP4 = new string[11];
        string[] NameP5 = new string[44];
        string[] NameP7 = new string[58];
        string NameP8 = "输入点状态";
        /// <summary>
        /// Index 0 holds the full file path and index 1 the bare file name. The save button tests
        /// index 0 for no file, null or empty.
        /// </summary>
        public string[] wenjian = new string[200];

        private void SwitchEN()
        {
        }

        private void SwitchZH()
        {
        }

        private void NameToEC()
        {
            
        }

        //提示语言切换--英文
        private void PromptEN()
        {
            wjydk = "File is open";
            // The leading spaces in several of these English strings separate them from text
            // placed in front of them. For example, backgroundWorker1_RunWorkerCompleted appends
            // drcg and drsb to drt and drf. The Chinese forms need no space.
            p0dqsb = " Read failed";
            p0bfdqsb = " Partial read failure";
            p0dqcg = " Read successfully";
            tishi = "Prompt";
            chenggong = " Success!";
            shibai = " Fail!";
            dryhsj = "Import User Data ";
            drcg = " Imported successfully";
            drsb = " Import failed";
            drwc = "Import complete!";
            qbdrcg = "User data is imported successfully!";
            qbdrsb = "All user data import failed!";
            szjcqsb = "Set register failed";
            dqjcqsb = "Read register failed";
            sjwx = "data is invalid";
            zdjcq = "This is a read-only memory and cannot be written";
            szzccfw = "Set value out of range";
            szjcqcg = "Set register success";
            qxzck = "Please select serial port";
            sbcs = "Update data failed --> Failures:";
            gxsjsb = "Update data failed";
            sjgxz = "data update";
            dqbjxx = "current alarm information:";
            bjsb = "Alarm information failed to read";
            bcdqz = "The current value has been saved to the user's Excel file!";
            ljwk = "If it is an empty path, please use Save As.";
            yhsj = "User data  ";
            wazexcel = "Unable to create Excel object, maybe Excel is not installed on your computer";
            bcwjsb = "An error occurred while saving the file!";
            bcwjcg = "Save Excel file successfully!";
        }

        //提示语言切换--中文
        private void PromptZH()
        {
            // Restores exactly the values given in the field initializers, field for field with
            // PromptEN.
            wjydk = "文件已打开";
            p0dqsb = "读取失败";
            p0bfdqsb = "部分读取失败";
            p0dqcg = "读取成功";
            tishi = "提示";
            chenggong = "成功！";
            shibai = "失败！";
            dryhsj = "导入用户数据";
            drcg = "导入成功";
            drsb = "导入失败";
            drwc = "导入完成！";
            qbdrcg = "用户数据全部导入成功！";
            qbdrsb = "用户数据全部导入失败！";
            szjcqsb = "设置寄存器失败";
            dqjcqsb = "读取寄存器失败";
            sjwx = "数据无效";
            zdjcq = "此为只读存储器，不能写入";
            szzccfw = "设置值超出范围";
            szjcqcg = "设置寄存器成功";
            qxzck = "请选择串口";
            sbcs = "更新数据失败-->失败次数：";
            gxsjsb = "更新数据失败";
            sjgxz = "数据更新中";
            dqbjxx = "当前报警信息：";
            bjsb = "报警信息读取失败";
            bcdqz = "当前值已保存到用户的Excel文件！";
            ljwk = "若为空路径，请使用另存为。";
            yhsj = "用户数据";
            wazexcel = "无法创建Excel对象，可能您的电脑未安装Excel";
            bcwjsb = "保存文件时出错！";
            bcwjcg = "保存Excel文件成功！";
        }

        //名字语言切换--英文
        private void NameToEnglish()
        {
            // The names are filled in first and then copied into column 0 of dt by row position.
            // The table must therefore already hold its rows in group order for each name to land
            // on the right row.
            NameP8 = "Input Point Status";
            NameP0[0] = "Main mode";
            NameP0[1] = "Submode 0";
            NameP0[2] = "Submode 1";
            NameP0[3] = "Modbus stack number";
            NameP0[4] = "Serial port parameter";
            NameP0[5] = "Turn around";
            NameP0[6] = "Shutdown method";
            NameP0[7] = "T-REF allocation";
            NameP0[8] = "V-REF allocation";
            NameP0[9] = "Initial monitoring status";
            NameP0[10] = "Rigid setting";
            NameP0[11] = "Motor selection";
            NameP0[12] = "Overload multiple selection";
            NameP0[13] = "Overload alarm time setting";
            NameP0[14] = "Busbar alarm limit";
            NameP0[15] = "Reserved";
            NameP0[16] = "Reserved";
            NameP0[17] = "Reserved";
            NameP0[18] = "Reserved";
            NameP0[19] = "Reserved";

            int t = 0;
            NameP1[0] = "Speed loop gain";
            NameP1[1] = "Speed loop integral time parameter";
            NameP1[2] = "Position loop gain";
            NameP1[3] = "Moment of inertia ratio";
            NameP1[4] = "2nd speed loop gain";
            NameP1[5] = "2nd speed loop integral time parameter";
            NameP1[6] = "2nd position loop gain";
            NameP1[7] = "Offset";
            NameP1[8] = "Offset overlay";
            NameP1[9] = "Feedforward";
            NameP1[10] = "Feedforward filter time parameter";
            NameP1[11] = "Mode switch selection";
            NameP1[12] = "Mode switch (torque command)";
            NameP1[13] = "Mode switch (speed command)";
            NameP1[14] = "Mode switch (acceleration command)";
            NameP1[15] = "Mode switch (offset pulse)";
            NameP1[16] = "Reserved";
            NameP1[17] = "Reserved";
            NameP1[18] = "Reserved";
            NameP1[19] = "Reserved";

            t = 0;
            NameP2[0] = "Command pulse form";
            NameP2[1] = "Position command filter selection";
            NameP2[2] = "Electronic gear ratio (molecular)";
            NameP2[3] = "Electronic gear ratio (denominator)";
            NameP2[4] = "Position command acceleration/deceleration time parameter (ms)";
            NameP2[5] = "Maximum number of rotations";
            NameP2[6] = "Command pulse frequency at rated speed (100Hz)";
            NameP2[7] = "Speed command pulse filter time (0.1ms)";
            NameP2[8] = "PG frequency";
            NameP2[9] = "PG frequency";
            NameP2[10] = "Command pulse input rate";
            NameP2[11] = "Internal pulse trigger";
            NameP2[12] = "Position loop speed given maximum";
            NameP2[13] = "Pulse positioning mark";
            NameP2[14] = "Internal pulse command";
            NameP2[15] = "Internal pulse command";
            NameP2[16] = "Reserved";
            NameP2[17] = "Dead zone compensation";
            NameP2[18] = "Dead zone compensation";
            NameP2[19] = "Dead zone compensation";
            NameP2[20] = "Zero regression mode";
            NameP2[21] = "Zero return speed 1";
            NameP2[22] = "Zero return speed 2";
            NameP2[23] = "Zero point return offset";
            NameP2[24] = "Zero-point regression offset pulse number";
            NameP2[25] = "Position command operation mode";
            NameP2[26] = "Segment 1 internal pulse command";
            NameP2[27] = "Segment 1 internal pulse command";
            NameP2[28] = "Segment 1 given speed";
            NameP2[29] = "Segment 1 adjustment time";
            NameP2[30] = "Segment 1 filter time";
            NameP2[31] = "Segment 2 internal pulse command";
            NameP2[32] = "Segment 2 internal pulse command";
            NameP2[33] = "Segment 2 given speed";
            NameP2[34] = "Segment 2 adjustment time";
            NameP2[35] = "Segment 2 filter time";
            NameP2[36] = "Segment 3 pulse number";
            NameP2[37] = "Segment 3 pulse number";
            NameP2[38] = "Segment 3 speed";
            NameP2[39] = "Segment 3 waiting time";
            NameP2[40] = "Segment 3 acceleration and deceleration time";
            NameP2[41] = "Segment 4 pulse number";
            NameP2[42] = "Segment 4 pulse number";
            NameP2[43] = "Segment 4 speed";
            NameP2[44] = "Segment 4 waiting time";
            NameP2[45] = "Segment 4 acceleration and deceleration time";
            NameP2[46] = "Position S type acceleration and deceleration time";

            t = 0;
            NameP3[0] = "Speed command input gain";
            NameP3[1] = "Internal setting speed 1";
            NameP3[2] = "Internal command speed 2";
            NameP3[3] = "Internal command speed 3";
            NameP3[4] = "JOG fretting speed";
            NameP3[5] = "Soft start acceleration time";
            NameP3[6] = "Soft start deceleration time";
            NameP3[7] = "Speed command filter time parameter";
            NameP3[8] = "Speed feedback filter time parameter";
            NameP3[9] = "Maximum operating speed";
            NameP3[10] = "Dead zone voltage";
            NameP3[11] = "Speed s acceleration time";
            NameP3[12] = "Brake delay when enabled";

            t = 0;
            NameP4[0] = "Torque command input gain";
            NameP4[1] = "Torque command filter time parameter";
            NameP4[2] = "Internal positive torque limit";
            NameP4[3] = "Internal anti-torque limit";
            NameP4[4] = "External positive torque limit";
            NameP4[5] = "External anti-torque limit";
            NameP4[6] = "Emergency stop torque";
            NameP4[7] = "Speed limit during torque control";
            NameP4[8] = "Torque type function switch";
            NameP4[9] = "Internal torque reference";
            NameP4[10] = "Torque dead zone";

            t = 0;
            NameP5[0] = "Positioning completion signal width";
            NameP5[1] = "Zero clamp level";
            NameP5[2] = "Rotation detection level";
            NameP5[3] = "Same speed signal output width";
            NameP5[4] = "Proximity signal width";
            NameP5[5] = "Overflow level";
            NameP5[6] = "Servo OFF delay time";
            NameP5[7] = "Brake command output speed";
            NameP5[8] = "Brake command waiting time";
            NameP5[9] = "Reserved";
            NameP5[10] = "Input Signal Distribution Mode";
            NameP5[11] = "/SON";
            NameP5[12] = "P-CON";
            NameP5[13] = "P-OT";
            NameP5[14] = "N-OT";
            NameP5[15] = "/ALM-RST";
            NameP5[16] = "/P-CL";
            NameP5[17] = "/N-CL";
            NameP5[18] = "/SPD-D";
            NameP5[19] = "/SPD-A";
            NameP5[20] = "/SPD-B";
            NameP5[21] = "/C-SEL";
            NameP5[22] = "/ZCLAMP";
            NameP5[23] = "/INHIBIT";
            NameP5[24] = "/G-SEL";
            NameP5[25] = "/CLR";
            NameP5[26] = "/ORGP";
            NameP5[27] = "/CTRG";
            NameP5[28] = "/SHOM";
            NameP5[29] = "Reserved";
            NameP5[30] = "Reserved";
            NameP5[31] = "Reserved";
            NameP5[32] = "/COIN";
            NameP5[33] = "/VCMP";
            NameP5[34] = "/TGON";
            NameP5[35] = "/S-RDY";
            NameP5[36] = "/CLT";
            NameP5[37] = "/VLT";
            NameP5[38] = "/BK";
            NameP5[39] = "/WARM";
            NameP5[40] = "/NEAR";
            NameP5[41] = "/ALM";
            NameP5[42] = "/HOM";
            NameP5[43] = "Reserved";

            t = 0;
            NameP7[0] = "motor speed";
            NameP7[1] = "Speed \u200B\u200BCommand";
            NameP7[2] = "Internal torque command";
            NameP7[3] = "rotation angle (physical angle)";
            NameP7[4] = "x rotation angle (electrical angle)";
            NameP7[5] = "Bus Voltage";
            NameP7[6] = "module temperature";
            NameP7[7] = "Input command pulse speed";
            NameP7[8] = "offset pulse value L";
            NameP7[9] = "offset pulse value H";
            NameP7[10] = "rotation angle (encoder value) L";
            NameP7[11] = "rotation angle (encoder value) H";
            NameP7[12] = "Input command pulse number L";
            NameP7[13] = "Input command pulse number H";
            NameP7[14] = "feedback pulse number L";
            NameP7[15] = "feedback pulse number H";
            NameP7[16] = "current position (cumulative value) L";
            NameP7[17] = "current position (cumulative value) H";
            NameP7[18] = "current current 0.1mA";
            NameP7[19] = "Analog Input (Speed)";
            NameP7[20] = "Analog Input (Torque)";
            NameP7[21] = "Reserved";
            NameP7[22] = "current alarm code";
            NameP7[23] = "current alarm code";
            NameP7[24] = "Alarm/Warning Code 1";
            NameP7[25] = "Reserved";
            NameP7[26] = "Reserved";
            NameP7[27] = "Reserved";
            NameP7[28] = "Reserved";
            NameP7[29] = "Reserved";
            NameP7[30] = "Reserved";
            NameP7[31] = "Reserved";
            NameP7[32] = "Reserved";
            NameP7[33] = "Reserved";
            NameP7[34] = "Reserved";
            NameP7[35] = "Reserved";
            NameP7[36] = "Reserved";
            NameP7[37] = "Reserved";
            NameP7[38] = "Reserved";
            NameP7[39] = "Reserved";
            NameP7[40] = "Alarm/Warning Code 2";
            NameP7[41] = "Alarm/Warning Code 3";
            NameP7[42] = "Alarm/Warning Code 4";
            NameP7[43] = "Alarm/Warning Code 5";
            NameP7[44] = "Alarm/Warning Code 6";
            NameP7[45] = "Alarm/Warning Code 7";
            NameP7[46] = "actual feed speed mm/min";
            NameP7[47] = "actual feed rate *10000 mm/min";
            NameP7[48] = "cumulative feed length um";
            NameP7[49] = "cumulative feed length *10000um";
            NameP7[50] = "machine actual position um";
            NameP7[51] = "The actual position of the machine *10000um";
            NameP7[52] = "machine movement stroke um";
            NameP7[53] = "Machine movement stroke *10000um";
            NameP7[54] = "Crop length um";
            NameP7[55] = "Crop length *10000um";
            NameP7[56] = "pulse wave / meter";
            NameP7[57] = "Pulse wave *10000/m"; t = 0;

            t = 0;
            // t counts rows from 0 and picks the group array and its offset. For example, row 45
            // falls in 40–86, so it gets NameP2[45 - 40], which is NameP2[5], "Maximum number of
            // rotations". Rows from 155 on are not touched by this loop.
            foreach (DataRow rows in dt.Rows)
            {
                if (t >= 0 && t < 20)
                {
                    rows[0] = NameP0[t];
                }
                else if (t >= 20 && t < 40)
                {
                    rows[0] = NameP1[t - 20];
                }
                else if (t >= 40 && t < 87)
                {
                    rows[0] = NameP2[t - 40];
                }
                else if (t >= 87 && t < 100)
                {
                    rows[0] = NameP3[t - 87];
                }
                else if (t >= 100 && t < 111)
                {
                    rows[0] = NameP4[t - 100];
                }
                else if (t >= 111 && t < 155)
                {
                    rows[0] = NameP5[t - 111];
                }
                t++;
            }

            // These four rows are named by fixed index, outside the group loop, once the table
            // holds them.
            if (dt.Rows.Count > 186)
            {
                dt.Rows[183][0] = "Reserved";
                dt.Rows[184][0] = "Reserved";
                dt.Rows[185][0] = "Input Point Status";
                dt.Rows[186][0] = "Input Point Status";
            }
        }

        //名字语言切换--中文
        private void NameToChina()
        {
            
            
        }


        //窗体语言切换
        public void lang()
        {
            // The language is read from settings again here, so a change made after the form was
            // built is picked up.
            language = global::串口测试.Properties.Settings.Default.DefaultLanguage;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(串口测试.Parameter));
            // Loading applies resources to the children of the control it is given, not to that
            // control itself, so the form's own Text is set on the next line.
            this.Loading(this, resources);
            this.Text = resources.GetString("$this.Text");
            // Items on a ToolStrip are not in any Controls collection, and toolStrip1 is not a
            // MenuStrip, so Loading never reaches these items. Their texts are therefore set one
            // by one.
            tbtn_export.ToolTipText = resources.GetString("tbtn_export.ToolTipText");
            tbtn_import.ToolTipText = resources.GetString("tbtn_import.ToolTipText");
            tbtn_open.Text = resources.GetString("tbtn_open.Text");
            tbtn_save.Text = resources.GetString("tbtn_save.Text");
            tbtn_save.ToolTipText = resources.GetString("tbtn_save.ToolTipText");
            toolStripButton1.ToolTipText = resources.GetString("toolStripButton1.ToolTipText");
            toolStripButton3.ToolTipText = resources.GetString("toolStripButton3.ToolTipText");
            // Cleared here. timer2_Tick fills it in again on its next call with a nonzero alarm
            // code.
            this.toolStripLabel1.Text = "";
            // For a language other than "en" or "zh-CN", the names and prompts stay as they were.
            if (language == "en")
            {
                NameToEnglish();
                SwitchEN();
                PromptEN();
            }
            else if (language == "zh-CN")
            {
                NameToChina();
                SwitchZH();
                PromptZH();
            }
        }

        //加载多国语言
        private void Loading(Control control, ComponentResourceManager resources)
        {
            // A MenuStrip gets its resources twice: once from its parent's loop below, and once
            // here. The foreach casts every entry to ToolStripMenuItem, so the menu is expected to
            // hold only that item type.
            if (control is MenuStrip)
            {
                resources.ApplyResources(control, control.Name);
                MenuStrip menu = (MenuStrip)control;
                if (menu.Items.Count > 0)
                {
                    foreach (ToolStripMenuItem item in menu.Items)
                    {
                        // item is typed ToolStripMenuItem, so the compiler picks the static
                        // ToolStripMenuItem overload, which goes on into drop-down items.
                        Loading(item, resources);
                    }
                }
            }
            if (control is DataGridView)
            {
                resources.ApplyResources(control, control.Name);
                DataGridView dgv = (DataGridView)control;
                if (dgv.Columns.Count > 0)
                {
                    foreach (DataGridViewColumn item in dgv.Columns)
                    {
                        Loading(item, resources);
                    }
                }
            }
            // Depth first: each child gets the resources stored under its Name, and then its own
            // children are visited.
            foreach (Control item in control.Controls)
            {
                resources.ApplyResources(item, item.Name);
                this.Loading(item, resources);
            }

        }

        /// <summary>
        /// Applies only the column's own resources, keyed by its Name. A null column is skipped.
        /// </summary>
        private static void Loading(DataGridViewColumn item, ComponentResourceManager resources)
        {
            if (item != null)
            {
                resources.ApplyResources(item, item.Name);
            }
        }

        /// <summary>
        /// Applies resources to the item and then recurses into its drop-down items. As in the
        /// MenuStrip case, each drop-down entry is cast to ToolStripMenuItem.
        /// </summary>
        private static void Loading(ToolStripMenuItem item, ComponentResourceManager resources)
        {
            if (item != null)
            {
                resources.ApplyResources(item, item.Name);
                if (item.DropDownItems.Count > 0)
                {
                    foreach (ToolStripMenuItem tsmiItem in item.DropDownItems)
                    {
                        Loading(tsmiItem, resources);
                    }
                }
            }

        }

        //加载窗口时的事件
        private void Parameter_Load(object sender, EventArgs e)
        {
            //获取用户设置语言，并根据语言切换语言
            if (language == "en")
            {
                // Applies the language read when the form was built. This is the same three-step
                // switch that lang() performs after reloading the setting.
                NameToEnglish();
                SwitchEN();
                PromptEN();
            }
            else if (language == "zh-CN")
            {
                NameToChina();
                SwitchZH();
                PromptZH();
            }
        }




        //保存EXCEL操作（参数菜单：保存）
        private void tbtn_save_Click(object sender, EventArgs e)
        {
            // The Save form calls back through SaveChosen, and each click makes a new form with
            // its own subscription. StartPosition is set after Show, so it does not affect
            // placement.
            Save save = new Save();
            save.SaveChosen += SaveExcelData;
            save.Show();
            save.StartPosition = FormStartPosition.CenterScreen;

        }

        //打开EXCEL操作（参数菜单：打开）
        private void tbtn_open_Click(object sender, EventArgs e)
        {
            // Hands off to OpenExcelData, which leads through OpenExcel to the file dialog,
            // savewjm and NpoiReadExcel.
            OpenExcelData(sender, e);
        }

        /// <summary>
        /// Reads values.Length consecutive registers, one request each. For example, start 0x0100
        /// with a length of 3 reads 0x0100, 0x0101 and 0x0102. val must be at least as long as
        /// values, and val[i] records whether values[i] came from a successful read; values[i] is
        /// stored either way.
        /// </summary>
        private void ReadP(UInt16 start, ref UInt16[] values, ref bool[] val)
        {
            UInt16[] res = new UInt16[1];
            for (int i = 0; i < values.Length; i++)
            {
                val[i] = mb.SendFc3(1, 3, (UInt16)(start + i), 1, ref res);
                values[i] = res[0];
            }

        }

        //导出操作（参数菜单：导出）
        private void tbtn_export_Click(object sender, EventArgs e)
        {
            return;
        }


        //导入操作(参数菜单：导入)
        private void tbtn_import_Click(object sender, EventArgs e)
        {
            return;
        }


        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // ReportProgress raises ProgressChanged, whose handler casts MdiParent to Main and
            // shows the text there. The form must therefore be an MDI child of Main when this
            // runs.
            worker.ReportProgress(100, string.Format(drwc));
        }

        private void aa(int flg)
        {
        }


        //线程执行完后操作的数据
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The error is checked before the cancel flag, so a failed run shows its message even
            // if it was also cancelled.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else
            {
                if (e.Cancelled)
                    return;
                // An empty drf counts as complete success even when drt is also empty. Only when
                // drf holds text and drt is empty does the all-failed message appear. For example,
                // in English, drt = "A" and drf = "B" give "A Imported successfully, B Import
                // failed!".
                if (drf == "")
                {
                    MessageBox.Show(qbdrcg);
                }
                else if (drt == "")
                {
                    MessageBox.Show(qbdrsb);
                }
                else
                {
                    MessageBox.Show(drt + drcg + ", " + drf + drsb + "!");
                }
            }
        }

        //工具栏显示
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ((Main)MdiParent).disstatue(e.UserState.ToString());

        }


        private void xryhsj(DataGridView dgv, DataGridViewCell clickedCell)
        {
        }

        private void tbc_Parameter_Click(object sender, EventArgs e)
        {
            return;
        }


        private void timer1_Tick(object sender, EventArgs e)
        {
            return;
        }


        /// <summary>
        /// After int.MaxValue calls this wraps to a negative number in the default unchecked
        /// context. Because -1 % 2 is -1 and not 0, red and green still alternate.
        /// </summary>
        int ColorCount = 0;
        //实时显示报警信息
        private void timer2_Tick(object sender, EventArgs e)
        {
            // The sender is unboxed as UInt16, so this method is expected to be called with a
            // boxed UInt16 alarm code in place of a timer. A boxed int or any other type would
            // throw InvalidCastException.
            UInt16[] tempvalue = new UInt16[1];
            tempvalue[0] = (UInt16)sender;
            if (tempvalue[0] == 0)
            {
                toolStripLabel1.ForeColor = Color.White;
                this.toolStripLabel1.Text = "";
            }
            else
            {
                // Each call with a nonzero code flips the color: three calls in a row show red,
                // green, red. ColorCount is not reset when the code goes back to 0, so the
                // sequence carries on from where it stopped.
                if (ColorCount % 2 == 0)
                {
                    this.toolStripLabel1.Text = dqbjxx + tempvalue[0].ToString();
                    toolStripLabel1.ForeColor = Color.Red;
                }
                else
                {
                    this.toolStripLabel1.Text = dqbjxx + tempvalue[0].ToString();
                    toolStripLabel1.ForeColor = Color.Green;
                }
                ColorCount++;
            }

            UInt16[] res = new UInt16[1];
            // A failed read leaves the button's text and color as they were. Only a successful
            // read switches it between OFF and ON.
            if (mb.SendFc3(1, 3, 0x0800, 1, ref res))
            {
                if (res[0] == 0)
                {
                    toolStripButton3.Text = "OFF";
                    toolStripButton3.ForeColor = Color.Red;
                }
                else
                {
                    toolStripButton3.Text = "ON";
                    toolStripButton3.ForeColor = Color.LimeGreen;
                }
            }
        }



        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // The "CZ" and "AM" branches differ only in the table that receives the file name and
            // in the error text. Any other COM.sfxl value does nothing.
            if (COM.sfxl.Equals("CZ"))
            {
                //文件名为空判断
                string path = wenjian[0];
                // With no file open yet, the save target defaults to myfile.xls on the desktop.
                // The path and the name are recorded in wenjian and in the database before saving.
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\myfile.xls";
                    wenjian[0] = path;
                    wenjian[1] = "myfile.xls";
                    //保存文件名
                    string[] value = new string[5] { "P0-00", "P0-01", null, null, null };
                    for (int i = 0; i < 2; i++)
                    {
                        string column1 = value[i];
                        //数据库语句
                        string column3 = "文件名";
                        string column5 = wenjian[i];
                        string sql = string.Format("update tbl_all01 set " + column3 + "=@" + column3 + " where 地址= '" + column1 + "'");
                        // The connection is opened and closed for each row, and each update runs
                        // in its own committed transaction, so conn is closed again before dkwj
                        // opens it.
                        conn.Open();
                        SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlCeParameter("@" + column3, column5));
                        SqlCeTransaction sCmd = conn.BeginTransaction();
                        cmd.Transaction = sCmd;
                        cmd.ExecuteNonQuery();
                        sCmd.Commit();
                        conn.Close();
                    }
                }

                // The try covers only dkwj and NSaveE; the file-name updates above run before it.
                // Within the try, the database copy always runs before the workbook is written.
                try
                {
                    //刷新表格
                    dkwj();
                    NSaveE(path);
                }
                catch (Exception ex)
                {
                    if (MessageBox.Show(ex.Message, tishi + ":", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {
                        return;
                    }
                }
            }
            else if (COM.sfxl.Equals("AM"))
            {
                //文件名为空判断
                string path = wenjian[0];
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\myfile.xls";
                    wenjian[0] = path;
                    wenjian[1] = "myfile.xls";
                    //保存文件名
                    string[] value = new string[5] { "P0-00", "P0-01", null, null, null };
                    for (int i = 0; i < 2; i++)
                    {
                        string column1 = value[i];
                        //数据库语句
                        string column3 = "文件名";
                        string column5 = wenjian[i];
                        string sql = string.Format("update tbl_all02 set " + column3 + "=@" + column3 + " where 地址= '" + column1 + "'");
                        conn.Open();
                        SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlCeParameter("@" + column3, column5));
                        SqlCeTransaction sCmd = conn.BeginTransaction();
                        cmd.Transaction = sCmd;
                        cmd.ExecuteNonQuery();
                        sCmd.Commit();
                        conn.Close();
                    }
                }

                try
                {
                    //刷新表格
                    dkwj();
                    NSaveE(path);
                }
                catch (Exception ex)
                {
                    // Unlike the "CZ" branch, this message adds the ljwk hint below the exception
                    // text.
                    if (MessageBox.Show(ex.Message + "\r\n\n" + ljwk, tishi + ":", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {
                        return;
                    }
                }
            }
  

            
        }

        /// <summary>
        /// Builds a fresh .xls workbook, so the file holds only what dt contains now. Row 0 gets
        /// nine empty title cells, and dt row i goes to sheet row i + 1, written as text.
        /// </summary>
        private void NSaveE(string saveName)
        {
            HSSFWorkbook workbook = new HSSFWorkbook();
            workbook.CreateSheet("Sheet1");
            HSSFSheet sheet = (HSSFSheet)workbook.GetSheet("Sheet1");

            DataTable data = dt;

            if (data == null)
                return;
            int rowsnums = data.Rows.Count;//行数量
            int colnums = data.Columns.Count;//列数量
            for (int k = 0; k < rowsnums + 1; k++)
            {
                // Every row is created up front so that GetRow below never returns null.
                sheet.CreateRow(k);     //设置行名称(第一行为标题)
            }
            HSSFRow titlerow = (HSSFRow)sheet.GetRow(0);
            // CellRowOne has nine slots, and the data loop indexes it by column, so dt can have at
            // most 12 columns here. For example, with 187 rows and 8 columns, the sheet gets rows
            // 0–187 with columns 0–4 filled. These are the rows and columns that NpoiReadExcel
            // reads back.
            HSSFCell[] CellRowOne = new HSSFCell[9];//表格第一行(标题行)
            for (int i = 0; i < 9; i++)
            {
                CellRowOne[i] = (HSSFCell)titlerow.CreateCell(i);
            }
            //循环赋值
            for (int i = 0; i < rowsnums; i++)
            {
                titlerow = (HSSFRow)sheet.GetRow(i + 1);
                for (int j = 0; j < colnums - 3; j++)
                {
                    CellRowOne[j] = (HSSFCell)titlerow.CreateCell(j);
                    CellRowOne[j].SetCellValue(data.Rows[i][j].ToString());
                }
            }

            // FileMode.Create replaces any existing file at this path. The confirmation message
            // appears only after the workbook has been written and the stream closed.
            FileStream sfs = new FileStream(saveName, FileMode.Create);
            workbook.Write(sfs);
            sfs.Close();
            MessageBox.Show(bcdqz, tishi, MessageBoxButtons.OK);

        }

        /// <summary>
        /// Opens conn once for all seven tables. For each row, the text in column 3 is copied into
        /// the 文件数据 column of the database, matched on 地址 against the row's column 1. The finally
        /// block closes the connection even when a query throws.
        /// </summary>
        private void dkwj()
        {
            conn.Open();
            try
            {
                DataRowCollection[] dr = new DataRowCollection[10];
                string[] values = new string[10];
                for (int j = 0; j < 7; j++)
                {

                    // For "CZ", j = 0..5 gives tbl_P00 to tbl_P05, and j = 6 maps to tbl_P08. For
                    // "AM", the same names get a trailing "1", so j = 6 gives tbl_P081.
                    if (COM.sfxl.Equals("CZ"))
                    {
                        values[j] = "tbl_P0" + j.ToString();
                        if (j == 6)
                            values[j] = "tbl_P0" + (j + 2).ToString();
                    }
                    else if (COM.sfxl.Equals("AM"))
                    {
                        values[j] = "tbl_P0" + j.ToString() + "1";
                        if (j == 6)
                            values[j] = "tbl_P0" + (j + 2).ToString() + "1";
                    }

                    // The rows of each table come from the database, read on the shared connection.
                    DataTable table = new DataTable();
                    // Fill leaves an open connection open, so the updates that follow can run on
                    // conn without reopening it.
                    new SqlCeDataAdapter("select * from " + values[j], conn).Fill(table);
                    dr[j] = table.Rows;
                    for (int i = 0; i < dr[j].Count; i++)
                    {
                        //行数不变修改第4列文件数据
                        dr[j][i][4] = dr[j][i][3];
                        // The change to column 4 on the line above affects only this local table.
                        // The database is changed only by the UPDATE built below.
                        string column1 = dr[j][i][1].ToString();
                        string column3 = "文件数据";
                        string column5 = dr[j][i][3].ToString();

                        //数据库语句
                        string sql = string.Format("update " + values[j] + " set " + column3 + "=@" + column3 + " where 地址= @地址");
                        SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlCeParameter("@" + column3, column5));
                        cmd.Parameters.Add(new SqlCeParameter("@地址", column1));
                        SqlCeTransaction sCmd = conn.BeginTransaction();
                        cmd.Transaction = sCmd;
                        cmd.ExecuteNonQuery();
                        sCmd.Commit();

                    }
                }
            }
            finally
            {
                conn.Close();
            }
        }

        private void xrdqz(DataGridViewCell clickedCell)
        {
            return;
        }
        /// <summary>
        /// The loop variable row is not used. The loop only sets the count, once per grid row, and
        /// each pass works on row j1 and then advances it. Starting from j1 = 0 it covers every
        /// row, and j1 plus the row count must stay within both dgv.Rows and pd. Cells[4] must hold
        /// a value, because ToString is called on it.
        /// </summary>
        private void cellcolor(DataGridView dgv, Pdata[] pd, int j1)
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                //文件值
                string filevalue = dgv.Rows[j1].Cells[4].Value.ToString();
                // For a non-negative dispformat, integer division makes this true for 128–255. For
                // example, 130 / 128 is 1, so the cell is compared with the text after the first
                // '.' in defaultvalue, giving "5" for "3.5". defaultvalue must then contain a '.',
                // or res[1] throws IndexOutOfRangeException.
                if (pd[j1].dispformat / 128 == 1)
                {
                    string defvalue = pd[j1].defaultvalue;
                    char[] split = { '.' };
                    string[] res;
                    res = defvalue.Split(split);
                    if (filevalue != res[1])
                    {
                        // Red marks a file value that differs from the default, and black marks
                        // one that matches.
                        dgv.Rows[j1].Cells[4].Style.ForeColor = Color.Red;
                    }
                    else
                    {
                        dgv.Rows[j1].Cells[4].Style.ForeColor = Color.Black;
                    }
                }
                else
                {
                    if (filevalue != pd[j1].defaultvalue)
                    {
                        dgv.Rows[j1].Cells[4].Style.ForeColor = Color.Red;
                    }
                    else
                    {
                        dgv.Rows[j1].Cells[4].Style.ForeColor = Color.Black;
                    }
                }
                j1++;
            }
        }

        public static bool TimerEnabled = false;
        //参数菜单激活时触发
        private void Parameter_Activated(object sender, EventArgs e)
        {
        }

        private void SaveExcelData(bool dy)
        {
            // SaveExcelData is the target of Save.SaveChosen and passes on the flag given by the
            // Save form.
            NpoiSaveToExcel(dy);
        }
        private void OpenExcelData(object sender, EventArgs e)
        {
            OpenExcel(sender, e);
        }

        private void NpoiSaveToExcel(bool dy)
        {
            return;
        }

        private void OpenExcel(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Excel(*.xls)|*.xls";
            // FilterIndex starts at 1, so the first test passes and the dialog opens. If the user
            // cancels, wenjian, the database and the view are left as they were.
            if ((ofd.FilterIndex == 1) && (ofd.ShowDialog() == DialogResult.OK))
            {
                wenjian[0] = ofd.FileName;
                wenjian[1] = ofd.SafeFileName;
                // The path and name are stored in the database before the workbook is read, so
                // they stay recorded even if reading then throws.
                savewjm(sender, e);
                NpoiReadExcel(ofd.FileName);
            }
        }

        private void savewjm(object sender, EventArgs e)
        {
            // Writes the full path to the row whose 地址 is 'P0-00' and the bare name to the row
            // 'P0-01'. The table is chosen by COM.sfxl on each pass, and any other value writes
            // nothing.
            string[] value = new string[5] { "P0-00", "P0-01", null, null, null };
            for (int i = 0; i < 2; i++)
            {
                string column1 = value[i];
                //数据库语句
                string column3 = "文件名";
                string column5 = wenjian[i];
                string sql;
                if (COM.sfxl.Equals("CZ"))
                {
                    sql = string.Format("update tbl_all01 set " + column3 + "=@" + column3 + " where 地址= '" + column1 + "'");
                    // The connection is opened and closed around each single statement, and each
                    // statement runs in its own committed transaction.
                    conn.Open();
                    SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlCeParameter("@" + column3, column5));
                    SqlCeTransaction sCmd = conn.BeginTransaction();
                    cmd.Transaction = sCmd;
                    cmd.ExecuteNonQuery();
                    sCmd.Commit();
                    conn.Close();
                }
                else if (COM.sfxl.Equals("AM"))
                {
                    sql = string.Format("update tbl_all02 set " + column3 + "=@" + column3 + " where 地址= '" + column1 + "'");
                    conn.Open();
                    SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlCeParameter("@" + column3, column5));
                    SqlCeTransaction sCmd = conn.BeginTransaction();
                    cmd.Transaction = sCmd;
                    cmd.ExecuteNonQuery();
                    sCmd.Commit();
                    conn.Close();
                }

            }
        }
        private void NpoiReadExcel(string strFileName)
        {
            IWorkbook workbook = null;
            FileStream fs = new FileStream(strFileName, FileMode.Open, FileAccess.Read);
            try
            {
                // ".xlsx" is tested first because the path of an .xlsx file also contains ".xls"
                // and would otherwise be opened as the older format. A match at index 0 does not
                // count, because the test is > 0.
                if (strFileName.IndexOf(".xlsx") > 0) // 2007版本
                    workbook = new XSSFWorkbook(fs);
                else if (strFileName.IndexOf(".xls") > 0) // 2003版本
                    workbook = new HSSFWorkbook(fs);
                ISheet sheet = workbook.GetSheetAt(0);//得到excel表中第一个工作表

                IRow row;
                // The 187 slots read sheet rows 1–187, skipping the title row written at row 0. A
                // row missing from the sheet leaves its slot null. For example, a sheet with only
                // 50 data rows leaves entries 50–186 null.
                string[] Address = new string[187];
                string[] arry = new string[187];
                for (int i = 0; i < 187; i++)
                {
                    row = sheet.GetRow(i + 1);
                    if (row != null)
                    {
                        // Column 1 holds the parameter address and column 4 the value, the same column
                        // positions NSaveE writes. A row that exists but lacks either cell gives an
                        // empty text.
                        Address[i] = Convert.ToString(row.GetCell(1));
                        arry[i] = Convert.ToString(row.GetCell(4));
                    }
                }

                // The two arrays are index-aligned: Address[i] and arry[i] both come from sheet
                // row i + 1.
                opendata1(Address, arry);
            }
            finally
            {
                //关闭流: after parsing, and also when anything above throws
                fs.Close();
            }
        }

        private void opendata1(string[] Address, string[] arry)
        {
            return;
        }
    }
}
