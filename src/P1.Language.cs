/*
 * Relabels the parameter form in the language set by the DefaultLanguage setting. lang() reapplies
 * P1's localized resources to every nested control and DataGridView column through the two Loading
 * overloads, then calls langCE(). langCE swaps the status-message strings and, depending on
 * ParaName, rewrites the name column and some description cells of the rows already loaded into
 * dt. Only "en" and "zh-CN" are handled; any other setting leaves strings and table as they were.
 * langCE writes into dt, so the constructor must have filled the table before langCE runs.
 */
using System;
using System.Threading;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.IO.Ports;

namespace 串口测试
{
    public partial class P1 : Form
    {
        /// <summary>
        /// Bound to dt in the constructor; column 3 holds register values and is the only column
        /// the edit handlers act on.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView1;
        /// <summary>
        /// Enabled only while the form is active and needupdata is true; each Tick rereads the
        /// whole register block.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.DataGridViewTextBoxColumn 名称DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn 地址DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn 默认值DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn 当前值DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn 最小值DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn 最大值DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn 参数说明DataGridViewTextBoxColumn;
        //langCE()、lang()、Loading()、Loading() 用于显示 英文/中文
        private void langCE()
        {
            // Read again on every call, so a changed setting takes effect the next time lang() or
            // P1_Load runs.
            string strCulture = global::串口测试.Properties.Settings.Default.DefaultLanguage;
            // These fields are joined into the status text that the handlers in P1.cs pass to
            // Main.disstatue, so switching here changes every later message.
            if (strCulture == "en")   //英文
            {
                ckczxx = "serial operation information";
                zdjcq = "This is a read-only memory and cannot be written";
                szzccfw = "Set value out of range";
                szjcqcg = "Set register success";
                dqjcqsb = "Read register failed";
                szjcqsb = "Set register failed";
                sjwx = "data is invalid";
                sbcs = "Update data failed --> Failures:";
                gxsjsb = "Update data failed";
                sjgxz = "data update";
            }
            else if (strCulture == "zh-CN")
            {
                ckczxx = "串口操作信息";
                zdjcq = "此为只读存储器，不能写入";
                szzccfw = "设置值超出范围";
                szjcqcg = "设置寄存器成功";
                dqjcqsb = "读取寄存器失败";
                szjcqsb = "设置寄存器失败";
                sjwx = "数据无效";
                sbcs = "更新数据失败-->失败次数：";
                gxsjsb = "更新数据失败";
                sjgxz = "数据更新中";
            }

            // ParaName picks both the table the constructor loaded and the label set: P6 uses
            // tbl_P06 with 32 names, DJ uses tbl_P0F with 21 and XT uses tbl_P0E with 29. Any
            // other ParaName also loads tbl_P06 in the constructor but gets no relabelling here.
            if (ParaName == "P6") //语言切换 P6
            {
                if (strCulture == "en")   //英文
                {
                    // Index i labels the row for register StartAddress + i, so this order must
                    // match the row order of tbl_P06.
                    NameP6[0] = "Reserved";
                    NameP6[1] = "Data Collection Method";
                    NameP6[2] = "Data Acquisition Startup";
                    NameP6[3] = "sampling interval";
                    NameP6[4] = "Sampling ID 01";
                    NameP6[5] = "Sampling ID 23";
                    NameP6[6] = "Sampling ID 45";
                    NameP6[7] = "Sampling ID 67";
                    NameP6[8] = "JOG direction";
                    NameP6[9] = "External AD Offset";
                    NameP6[10] = "idKp";
                    NameP6[11] = "idKi";
                    NameP6[12] = "id given value";
                    NameP6[13] = "idKd";
                    NameP6[14] = "id coupling coefficient";
                    NameP6[15] = "iq coupling coefficient";
                    NameP6[16] = "iqKp";
                    NameP6[17] = "iqKi";
                    NameP6[18] = "iq given value";
                    NameP6[19] = "iqKd";
                    NameP6[20] = "Speed \u200B\u200BInput Offset";
                    NameP6[21] = "Torque input offset";
                    NameP6[22] = "Ia offset";
                    NameP6[23] = "Ib offset";
                    NameP6[24] = "current password level";
                    NameP6[25] = "Password 0";
                    NameP6[26] = "Password 1";
                    NameP6[27] = "Password 2";
                    NameP6[28] = "Password 3";
                    NameP6[29] = "Password Settings";
                    NameP6[30] = "Restore factory value";
                    NameP6[31] = "Reserved";

                    // A separate counter addresses dt.Rows by position, so row 0 gets NameP6[0],
                    // row 1 gets NameP6[1], and so on through the last row; a table with more than
                    // 32 rows would index past the array.
                    int P6RowNumber = 0;
                    foreach (DataRow P6 in dt.Rows)
                    {
                        //是在设置每一行中的某列的值，dt.Rows[某行][某列]，其中某列也可以是列的字符索引名
                        dt.Rows[P6RowNumber][0] = NameP6[P6RowNumber];//名称
                        P6RowNumber++;
                    }
                    // The fields start out holding the Chinese text, so the description cells show
                    // Chinese until this branch rewrites them.
                    p601 = "0: does not perform data acquisition  1: continuous data acquisition  2: single data acquisition";
                    p602 = "0: data acquisition pause 1: data acquisition start";
                    p609 = "1: Speed 2: Torque 4: Calculating";

                    // Column 6 is the description column; rows 1, 2 and 9 are the registers at
                    // StartAddress + 1, + 2 and + 9, the only rows with enumerated settings to
                    // explain.
                    dt.Rows[1][6] = p601;//参数说明
                    dt.Rows[2][6] = p602;//参数说明
                    dt.Rows[9][6] = p609;//参数说明
                }
                else if (strCulture == "zh-CN")   //中文
                {
                    // Same indices as the English branch, so a row keeps its position and register
                    // when the language changes back and forth.
                    NameP6[0] = "保留";
                    NameP6[1] = "数据采集方式";
                    NameP6[2] = "数据采集启动";
                    NameP6[3] = "采样间隔";
                    NameP6[4] = "采样标识01";
                    NameP6[5] = "采样标识23";
                    NameP6[6] = "采样标识45";
                    NameP6[7] = "采样标识67";
                    NameP6[8] = "JOG方向";
                    NameP6[9] = "外部AD偏移";
                    NameP6[10] = "idKp";
                    NameP6[11] = "idKi";
                    NameP6[12] = "id给定值";
                    NameP6[13] = "idKd";
                    NameP6[14] = "id耦合系数";
                    NameP6[15] = "iq耦合系数";
                    NameP6[16] = "iqKp";
                    NameP6[17] = "iqKi";
                    NameP6[18] = "iq给定值";
                    NameP6[19] = "iqKd";
                    NameP6[20] = "速度输入偏移";
                    NameP6[21] = "转矩输入偏移";
                    NameP6[22] = "Ia偏移";
                    NameP6[23] = "Ib偏移";
                    NameP6[24] = "当前密码级别";
                    NameP6[25] = "密码0";
                    NameP6[26] = "密码1";
                    NameP6[27] = "密码2";
                    NameP6[28] = "密码3";
                    NameP6[29] = "密码设置";
                    NameP6[30] = "恢复出厂值";
                    NameP6[31] = "保留";

                    // Same positional copy as above: row r takes NameP6[r].
                    int P6RowNumber = 0;
                    foreach (DataRow P6 in dt.Rows)
                    {
                        //是在设置每一行中的某列的值，dt.Rows[某行][某列]，其中某列也可以是列的字符索引名
                        dt.Rows[P6RowNumber][0] = NameP6[P6RowNumber];//名称
                        P6RowNumber++;
                    }
                    // Written back into the fields as well as the cells, so both stay in the
                    // Chinese form until the next switch.
                    p601 = "0：不进行数据采集 1：连续数据采集 2：单次数据采集";
                    p602 = "0：数据采集暂停 1：数据采集开始";
                    p609 = "1：Speed 2：Torque 4：正在计算";

                    dt.Rows[1][6] = p601;//参数说明
                    dt.Rows[2][6] = p602;//参数说明
                    dt.Rows[9][6] = p609;//参数说明
                }
            }
            else if (ParaName == "DJ")
            {
                if (strCulture == "en")   //英文
                {
                    // Same index-to-row rule as NameP6, for the 21 rows of tbl_P0F.
                    NamePF[0] = "Motor model index value";
                    NamePF[1] = "Motor pole number";
                    NamePF[2] = "Motor rated speed";
                    NamePF[3] = "Maximum motor speed";
                    NamePF[4] = "number of encoder lines";
                    NamePF[5] = "maximum torque (current)";
                    NamePF[6] = "Encoder Direction";
                    NamePF[7] = "maximum torque (current)";
                    NamePF[8] = "Encoder Correction Angle";
                    NamePF[9] = "rated torque (0.01Nm)";
                    NamePF[10] = "Spd Kp";
                    NamePF[11] = "Spd Ki";
                    NamePF[12] = "Pos Kp";
                    NamePF[13] = "Pos Kff";
                    NamePF[14] = "Id Kp";
                    NamePF[15] = "Id Ki";
                    NamePF[16] = "Id Kd";
                    NamePF[17] = "Iq Kp";
                    NamePF[18] = "Iq Ki";
                    NamePF[19] = "Iq Kd";
                    NamePF[20] = "Rotor inertia (10-6th power)";

                    // Row r takes NamePF[r]; more than 21 rows in tbl_P0F would go past the array.
                    int PFRowNumber = 0;
                    foreach (DataRow PF in dt.Rows)
                    {
                        dt.Rows[PFRowNumber][0] = NamePF[PFRowNumber];//名称
                        PFRowNumber++;
                    }

                    // Only row 6 gets a translated description for DJ; every other description
                    // cell keeps the text read from the database.
                    pf06 = "0: increase count when forward rotation 1: count down when forward rotation";
                    dt.Rows[6][6] = pf06;//参数说明
                }
                else if (strCulture == "zh-CN")   //中文
                {
                    // Mirrors the English DJ list index for index.
                    NamePF[0] = "电机型号索引值";
                    NamePF[1] = "电机极数";
                    NamePF[2] = "电机额定转速";
                    NamePF[3] = "电机最大转速";
                    NamePF[4] = "编码器线数";
                    NamePF[5] = "最大转矩（电流）";
                    NamePF[6] = "编码器方向";
                    NamePF[7] = "最大转矩（电流）";
                    NamePF[8] = "编码器校正角";
                    NamePF[9] = "额定转矩（0.01Nm）";
                    NamePF[10] = "Spd  Kp";
                    NamePF[11] = "Spd  Ki";
                    NamePF[12] = "Pos  Kp";
                    NamePF[13] = "Pos  Kff";
                    NamePF[14] = "Id  Kp";
                    NamePF[15] = "Id  Ki";
                    NamePF[16] = "Id  Kd";
                    NamePF[17] = "Iq  Kp";
                    NamePF[18] = "Iq  Ki";
                    NamePF[19] = "Iq  Kd";
                    NamePF[20] = "转子惯量（10-6次方）";

                    int PFRowNumber = 0;
                    foreach (DataRow PF in dt.Rows)
                    {
                        dt.Rows[PFRowNumber][0] = NamePF[PFRowNumber];//名称
                        PFRowNumber++;
                    }

                    // Row 6, the register at StartAddress + 6, carries the only enumerated
                    // description in this table.
                    pf06 = "0：正转时加计数   1：正转时减计数";
                    dt.Rows[6][6] = pf06;//参数说明
                }
            }
            else if (ParaName == "XT")
            {
                if (strCulture == "en")   //英文
                {
                    // XT rows get names only; no description cell is rewritten for this table.
                    NamePE[0] = "Driver Series Index";
                    NamePE[1] = "Drive Model Index";
                    NamePE[2] = "Production Date: Year";
                    NamePE[3] = "Production Date: Month";
                    NamePE[4] = "Software Version";
                    NamePE[5] = "Hardware version";
                    NamePE[6] = "Highest compatible hardware version";
                    NamePE[7] = "Minimum compatible hardware version";
                    NamePE[8] = "CPU type";
                    NamePE[9] = "P0 array length";
                    NamePE[10] = "P1 array length";
                    NamePE[11] = "P2 array length";
                    NamePE[12] = "P3 array length";
                    NamePE[13] = "P4 array length";
                    NamePE[14] = "P5 array length";
                    NamePE[15] = "P6 array length";
                    NamePE[16] = "P7 array length";
                    NamePE[17] = "P8 array length";
                    NamePE[18] = "P9 array length";
                    NamePE[19] = "PA array length";
                    NamePE[20] = "PB array length";
                    NamePE[21] = "PC array length";
                    NamePE[22] = "PD array length";
                    NamePE[23] = "PE array length";
                    NamePE[24] = "PF array length";
                    NamePE[25] = "Number of input terminals";
                    NamePE[26] = "number of input signals";
                    NamePE[27] = "Number of output terminals";
                    NamePE[28] = "number of output signals";

                    // Row r takes NamePE[r]; the XT table must have no more than 29 rows.
                    int PERowNumber = 0;
                    foreach (DataRow PE in dt.Rows)
                    {
                        dt.Rows[PERowNumber][0] = NamePE[PERowNumber];//名称
                        PERowNumber++;
                    }
                }
                else if (strCulture == "zh-CN")   //中文
                {
                    // Mirrors the English XT list index for index.
                    NamePE[0] = "驱动器系列索引";
                    NamePE[1] = "驱动器型号索引";
                    NamePE[2] = "生产日期：  年";
                    NamePE[3] = "生产日期：  月";
                    NamePE[4] = "软件版本";
                    NamePE[5] = "硬件版本";
                    NamePE[6] = "最高兼容硬件版本";
                    NamePE[7] = "最低兼容硬件版本";
                    NamePE[8] = "CPU类型";
                    NamePE[9] = "P0数组长度";
                    NamePE[10] = "P1数组长度";
                    NamePE[11] = "P2数组长度";
                    NamePE[12] = "P3数组长度";
                    NamePE[13] = "P4数组长度";
                    NamePE[14] = "P5数组长度";
                    NamePE[15] = "P6数组长度";
                    NamePE[16] = "P7数组长度";
                    NamePE[17] = "P8数组长度";
                    NamePE[18] = "P9数组长度";
                    NamePE[19] = "PA数组长度";
                    NamePE[20] = "PB数组长度";
                    NamePE[21] = "PC数组长度";
                    NamePE[22] = "PD数组长度";
                    NamePE[23] = "PE数组长度";
                    NamePE[24] = "PF数组长度";
                    NamePE[25] = "输入端子数";
                    NamePE[26] = "输入信号数";
                    NamePE[27] = "输出端子数";
                    NamePE[28] = "输出信号数";

                    int PERowNumber = 0;
                    foreach (DataRow PE in dt.Rows)
                    {
                        dt.Rows[PERowNumber][0] = NamePE[PERowNumber];//名称
                        PERowNumber++;
                    }
                }
            }
        }
        //P1 使用的 语言切换
        public void lang()
        {
            string strCulture = global::串口测试.Properties.Settings.Default.DefaultLanguage;
            // ApplyResources without a culture argument uses the thread's current UI culture, so
            // that culture has to match DefaultLanguage before lang() for the control texts and
            // the strings set by langCE to agree.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(P1));
            // Control and column properties come first; langCE then rewrites the bound data in dt,
            // which the resources do not touch.
            this.Loading(this, resources);
            // Relabels dt and the message fields for the current setting after the controls are
            // done.
            langCE();
        }
        //窗体嵌套的控件（DataGridView）  两个使用的一个
        private void Loading(Control control, System.ComponentModel.ComponentResourceManager resources)
        {
            // A DataGridView's columns are not in its Controls collection, so they are reached
            // separately through the column overload.
            if (control is System.Windows.Forms.DataGridView)
            {
                // Resources are looked up under the control's Name, so a control whose Name has no
                // entry in P1's resources is left unchanged.
                resources.ApplyResources(control, control.Name);
                System.Windows.Forms.DataGridView dataGridView = (System.Windows.Forms.DataGridView)control;
                if (dataGridView.Columns.Count > 0)
                {
                    foreach (System.Windows.Forms.DataGridViewColumn item in dataGridView.Columns)
                    {
                        Loading(item, resources);
                    }
                }
            }
            // Each child is applied by its parent's loop before the recursion goes deeper, so
            // every nested control is covered, while the control first passed in, the form itself,
            // is only walked, not applied.
            foreach (Control controls in control.Controls)
            {
                resources.ApplyResources(controls, controls.Name);
                Loading(controls, resources);
            }
        }
        //窗体嵌套的控件（DataGridView列）   两个使用的一个
        private static void Loading(System.Windows.Forms.DataGridViewColumn item, System.ComponentModel.ComponentResourceManager resources)
        {
            // Null columns are skipped; otherwise the column's resources are looked up under its
            // Name.
            if (item != null)
            {
                resources.ApplyResources(item, item.Name);
            }
        }
    }
}
