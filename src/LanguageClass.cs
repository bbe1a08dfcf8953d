/*
 * Holds the interface text shown to the user and switches it between Chinese and English at run
 * time. The public static string fields start in Chinese and are rewritten by langString.
 * SetDefaultLanguage sets the thread's UI culture and then calls langString; SetFormLang then
 * walks a form's controls, tool strips and menu items and reapplies the form's resource strings
 * for that culture. Alarm texts are loaded separately by InitAlarm from two text files into a
 * shared array, which GetAlarm searches by code. Also declares the alarm entry type and the Pdata
 * record.
 */
using System;


using System.Windows.Forms;

using System.ComponentModel;

using System.IO;

using System.Text;

using System.Globalization;

using System.Threading;



using 串口测试.NewFolder1;



namespace 串口测试

{
    class LanguageClass

    {

        /// <summary>
        /// The Chinese default breaks the line with "\r\n\n", while both branches of langString pad
        /// with spaces instead, so this text changes after the first language switch even when
        /// Chinese is chosen.
        /// </summary>
        public static string rjsm = "伺服驱动器设置软件（版本 V4.0.3）\r\n\n            ----示例科技有限公司"; 

        public static    string gy = "关于：";

        public static    string bbgxls = "版本更新历史";



        public static string canshuo = "参数"; 

        public static    string cysj = "采样数据";

        public static    string sdtxjk = "速度图形监控"; 

        public static    string wztxjk = "位置图形监控"; 

        public static    string xtszp6 = "系统设置P06";

        public static    string xtcspe = "系统参数P0E";

        public static    string djcspf = "电机参数P0F";

        public static    string tlsj = "凸轮数据";



        public static    string dqsb = "读取失败";

        public static    string dqcg = "读取成功";

        public static    string xrsb = "写入失败";

        public static    string xrcg = "写入成功";

        public static string wjydk = "文件已打开"; 

        public static    string dkwjsb = "打开文件失败";

        public static    string bcwjcg = "保存Excel文件成功！";

        public static    string bcwjsb = "保存Excel文件失败！";

        public static    string sjwx = "数据无效"; 

        public static    string szzccfw = "设置值超出范围"; 

        public static    string szjcqcg = "设置寄存器成功"; 

        public static    string szjcqsb = "设置寄存器失败"; 

        public static    string sbcs = "更新数据失败-->失败次数："; 

        public static    string gxsjsb = "更新数据失败"; 

        public static string sjgxz = "数据更新中";

        public static    string bcdqz = "当前值已保存到用户的Excel文件！";

        public static    string bcdqzsb = "当前值已保存失败！"; 

        public static string bjsb = "报警信息读取失败";

        public static    string bj = "报警：";

        /// <summary>
        /// Stays null until InitAlarm reads both alarm files; GetAlarm checks for null before
        /// scanning.
        /// </summary>
        public static    AlarmClass[] AlarmClassList;



        /// <summary>
        /// These private instance fields are never reassigned by langString, so they keep their
        /// Chinese text whatever language is chosen.
        /// </summary>
        private string p0dqsb = "读取失败";

        private string p0bfdqsb = "部分读取失败";

        private string p0dqcg = "读取成功";

        private string tishi = "提示";

        private string chenggong = "成功！";

        private string shibai = "失败！";

        private string dryhsj = "导入用户数据";

        private string drcg = "导入成功";

        private string drsb = "导入失败";

        private string drwc = "导入完成！";

        private string qbdrcg = "用户数据全部导入成功！";

        private string qbdrsb = "用户数据全部导入失败！";

        private string dqjcqsb = "读取寄存器失败";

        private string zdjcq = "此为只读存储器，不能写入";

        private string qxzck = "请选择串口";

        private string dqbjxx = "当前报警信息：";

        private string ljwk = "若为空路径，请使用另存为。";

        private string yhsj = "用户数据";

        private string wazexcel = "无法创建Excel对象，可能您的电脑未安装Excel";



        /// <summary>
        /// Only the exact string "en" selects English; any other value, including "en-US", "zh-CN"
        /// or null, restores the Chinese text. Only the public static fields change, so text
        /// already copied into controls stays as it was until it is read again.
        /// </summary>
        public static void langString(string lang)

        {

            if(lang == "en")

            {

                rjsm = "Servo Drive Setup Software (Version V4.0.3)                                                            ----Example Technology Co., Ltd.";

                gy = "about：";

                bbgxls = "Version update history";



                canshuo = "parameter";

                cysj = "Sampling data";

                sdtxjk = "Speed graphic monitoring";

                wztxjk = "Location graphics monitoring";

                xtcspe = "System parameter P0E";

                xtszp6 = "System setting P06";

                djcspf = "Motor parameter P0F";

                tlsj = "Cam data";



                dqsb = " Read failed";

                dqcg = " Read successfully";

                xrsb = " Write failure";

                xrcg = " Write successfully";

                wjydk = " File has been opened";

                dkwjsb = "Failed to open file";

                bcwjcg = "Save the Excel file successfully!";

                bcwjsb = "Failed to save Excel file!";

                sjwx = "Invalid data";

                szzccfw = "Set value out of range";

                szjcqcg = "Set register successfully";

                szjcqsb = "Failed to set register";

                sbcs = "Failed to update data-->Failed times:";

                gxsjsb = "Failed to update data";

                sjgxz = "Data updating";

                bcdqz = "The current value has been saved to the user's Excel file!";

                bcdqzsb = "Failed to save the current value!";

                bjsb = "Failed to read alarm information";

                bj="Alarm:";
            }else

            {

                rjsm = "伺服驱动器设置软件（版本 V4.0.3）                                                                       ----示例科技有限公司";

                gy = "关于：";

                bbgxls = "版本更新历史";



                canshuo = "参数";

                cysj = "采样数据";

                sdtxjk = "速度图形监控";

                wztxjk = "位置图形监控";

                xtszp6 = "系统设置P06";

                xtcspe = "系统参数P0E";

                djcspf = "电机参数P0F";

                tlsj = "凸轮数据";



                dqsb = "读取失败";

                dqcg = "读取成功";

                xrsb = "写入失败";

                xrcg = "写入成功";

                wjydk = "文件已打开";

                dkwjsb = "打开文件失败";

                bcwjcg = "保存Excel文件成功！";

                bcwjsb = "保存Excel文件失败！";

                sjwx = "数据无效";

                szzccfw = "设置值超出范围";

                szjcqcg = "设置寄存器成功";

                szjcqsb = "设置寄存器失败";

                sbcs = "更新数据失败-->失败次数：";

                gxsjsb = "更新数据失败";

                sjgxz = "数据更新中";

                bcdqz = "当前值已保存到用户的Excel文件！";

                bcdqzsb = "当前值已保存失败！";

                bjsb = "报警信息读取失败";

                bj = "报警：";

            }

           

        }



        /// <summary>
        /// The same string drives both the culture and langString, so "en" switches both, while
        /// "en-US" gives an English UI culture but Chinese static strings. An unknown culture name
        /// makes the CultureInfo constructor throw before anything is changed.
        /// </summary>
        public static void SetDefaultLanguage(string lang, Form form)

        {

            CultureInfo culture = new CultureInfo(lang);

            // Only the calling thread's UI culture changes; ComponentResourceManager reads it when
            // SetFormLang runs later on this thread, so this call must come first.
            Thread.CurrentThread.CurrentUICulture = culture;

            langString(lang);

        }

        /// <summary>
        /// A null form does nothing; otherwise resources are looked up from the resource set
        /// belonging to the form's own type.
        /// </summary>
        public static void SetFormLang(Form form)

        {

            if (form != null)

            {

                ComponentResourceManager resources = new ComponentResourceManager(form.GetType());

                // "$this" is the key the Windows Forms designer uses for the form's own
                // properties, such as its title text.
                resources.ApplyResources(form, "$this");

                AppLang(form, resources);

            }

           

        }



        /// <summary>
        /// ToolStrip items are not members of the Controls collection, so a ToolStrip needs its
        /// items walked separately before its child controls are recursed.
        /// </summary>
        static private void AppLang(Control control, ComponentResourceManager resources)

        {

            // Apply localized text to control if possible

            if (control is ToolStrip)

            {

                resources.ApplyResources(control, control.Name);



                ToolStrip t = (ToolStrip)control;

                if (t.Items.Count > 0)

                {

                    foreach (ToolStripItem item in t.Items)

                    {

                        Loading(item, resources);

                    }

                }

            }

            // Each child is given its resources by its Name and then recursed, so controls nested
            // at any depth are reached.
            foreach (Control childC in control.Controls)

            {

                resources.ApplyResources(childC, childC.Name);

                // Recurse into this control

                AppLang(childC, resources);

            }

        }



        /// <summary>
        /// Only ToolStripMenuItem entries are descended into through DropDownItems, which handles
        /// submenus at any depth.
        /// </summary>
        static private void Loading(ToolStripItem item, ComponentResourceManager resources)

        {

            if (item != null)

            {

                resources.ApplyResources(item, item.Name);



                if (item is ToolStripMenuItem)

                {

                    ToolStripMenuItem t = (ToolStripMenuItem)item;

                    foreach (ToolStripItem sItem in t.DropDownItems)

                    {

                        Loading(sItem, resources);

                    }

                }

            }



        }







        /// <summary>

        /// 加载报警语言文件

        /// </summary>

        public static void InitAlarm()

        {

            // Any failure, such as a missing file, a bad line or a shorter English file, is
            // swallowed. Entries filled before the failure are kept, and the rest of the array
            // stays null.
            try

            {

                // Both files sit under StaticClass.AppPath and are decoded with the gb2312 code
                // page.
                string[] linesZH = File.ReadAllLines(StaticClass.AppPath + @"\zh-CN\alarm.txt", Encoding.GetEncoding("gb2312"));

                string[] linesEN = File.ReadAllLines(StaticClass.AppPath + @"\en\alarm.txt", Encoding.GetEncoding("gb2312"));

                // The array is sized by the Chinese file. English line i is paired with Chinese
                // line i by position alone, so the two files must list codes in the same order.
                AlarmClassList = new AlarmClass[linesZH.Length];

                for (int i = 0; i < linesZH.Length; i++)

                {

                    AlarmClassList[i] = new AlarmClass();

                    // Each line has the form code=text. For example, "12=X" gives val 12 and the
                    // text "X". Only the part between the first and second '=' is kept as the
                    // text.
                    string[] fields = linesZH[i].Split('=');

                    // The code must be a decimal number from 0 to 65535. Otherwise
                    // Convert.ToUInt16 throws, and loading stops at that line.
                    AlarmClassList[i].val = Convert.ToUInt16(fields[0]);

                    AlarmClassList[i].nameZH = fields[1];



                    fields = linesEN[i].Split('=');

                    AlarmClassList[i].nameEN = fields[1];

                }

            }catch

            {

                

            }

           

        }

        /// <summary>

        /// 获取报警语言

        /// </summary>

        /// <param name="val"></param>

        /// <returns></returns>

        public static string GetAlarm(ushort val)

        {

            string text = ""; 

            if(AlarmClassList != null)

            {

                for(int i=0;i<AlarmClassList.Length;i++)

                {

                    // This is a linear scan where the first matching code wins. A duplicate code
                    // later in the file is never returned. Entries after a failed line stay null.
                    if (AlarmClassList[i] != null && AlarmClassList[i].val == val)

                    {



                        // Only an exact "en" in Main.DefaultLanguage selects the English text.
                        if(Main.DefaultLanguage == "en")

                            text = AlarmClassList[i].nameEN;

                        else

                            text = AlarmClassList[i].nameZH;

                        break;

                    }

                }

            }

            // If the code is unknown, the list was never loaded, or the matched text is empty or
            // missing, the result is the decimal code. For example, 12 returns "12".
            if (string.IsNullOrEmpty(text))

                text = val.ToString();

            return text;

        }



    }



    /// <summary>
    /// One alarm entry, holding the numeric code and its Chinese and English texts as read by
    /// InitAlarm.
    /// </summary>
    class AlarmClass

    {

        public ushort val;



        public string nameZH;

        public string nameEN;

    }

   

    public struct Pdata   // Pn数据结构
    {
        public ushort defaultvalue;
        public string currentvalue;
        public string filevalue;
        /// <summary>
        /// The limits and default are ushort and so lie in 0 to 65535, while the current and file
        /// values are kept as strings.
        /// </summary>
        public ushort minvalue;
        public ushort maxvalue;
        public int operation;
        public int dispformat;
        public string description;
        public string address;
        public string name;
    }

    

}
