/*
 * Runs the MDI parent window, whose menu opens a parameter form, a sampled-data form and three P1
 * pages, each built with the COM port and baud rate current at click time. The port and baud combo
 * boxes write into COM on every text change, so only forms opened afterwards use new values.
 * Language is read from settings before InitializeComponent so the resource lookup uses that
 * culture. Switching language saves the setting, reapplies it to this window and refreshes each
 * open child of a known type.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using 串口测试.NewFolder1;

namespace 串口测试
{
    public partial class Main : Form
    {
        /// <summary>
        /// 当前语言，与设置 DefaultLanguage 保持一致
        /// </summary>
        public static string DefaultLanguage;

        public Main()
        {
            // 先设语言再建窗体，窗体资源才是该语言
            DefaultLanguage = 串口测试.Properties.Settings.Default.DefaultLanguage;
            LanguageClass.SetDefaultLanguage(DefaultLanguage, this);
            StaticClass.Init();
            InitializeComponent();
            // Lists only the ports present when the window is built; a name can still be typed in.
            串口ToolStripComboBox.Items.AddRange(SerialPort.GetPortNames());
            // Setting Text fires TextChanged, which writes the same value back into COM.
            串口ToolStripComboBox.Text = COM.portName;
            波特率ToolStripComboBox.Text = COM.baudRate.ToString();
        }

        /// <summary>
        /// 状态栏显示
        /// </summary>
        public void disstatue(string str)
        {
            toolStripStatusLabel1.Text = str;
        }

        private void ShowChild(Form form)
        {
            form.MdiParent = this;
            form.Show();
        }

        private void ShowP1(P1 form)
        {
            form.Text = P1Title(form.FormFlag);
            ShowChild(form);
            form.lang();
        }

        /// <summary>
        /// Chooses a P1 title from its flag: 6 and 14 have their own strings, and any other flag,
        /// 15 included, gets LanguageClass.djcspf.
        /// </summary>
        private static string P1Title(int formFlag)
        {
            if (formFlag == 6) return LanguageClass.xtszp6;
            if (formFlag == 14) return LanguageClass.xtcspe;
            return LanguageClass.djcspf;
        }

        private void 参数ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowChild(new ParameterCSForm());
        }

        private void 采样数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SampValue form = new SampValue(2, "CY", COM.portName, COM.baudRate, 4096, 4096);
            ShowChild(form);
            form.lang();
        }

        private void 系统设置P06ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The fifth argument is the flag in the high byte: 6 gives 0x0600, 14 gives 0x0E00, 15
            // gives 0x0F00.
            ShowP1(new P1(6, "P6", COM.portName, COM.baudRate, 0x0600, 32, false));
        }

        private void 系统参数P0EToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowP1(new P1(14, "XT", COM.portName, COM.baudRate, 0x0E00, 29, true));
        }

        private void 电机参数P0FToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowP1(new P1(15, "DJ", COM.portName, COM.baudRate, 0x0F00, 21, true));
        }

        private void 串口ToolStripComboBox_TextChanged(object sender, EventArgs e)
        {
            // Stored on every keystroke, with no check that a port of that name exists.
            COM.portName = 串口ToolStripComboBox.Text;
        }

        private void 波特率ToolStripComboBox_TextChanged(object sender, EventArgs e)
        {
            int baudRate;
            // Text that does not parse, such as an empty box mid-edit, leaves the previous rate in
            // COM.
            if (int.TryParse(波特率ToolStripComboBox.Text, out baudRate)) COM.baudRate = baudRate;
        }

        private void 中文ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLanguage("zh-CN");
        }

        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLanguage("en");
        }

        /// <summary>
        /// 切换语言：保存设置，刷新主窗口和打开的子窗口
        /// </summary>
        private void SetLanguage(string lang)
        {
            // Saved first, so the next start reads this language in the constructor.
            串口测试.Properties.Settings.Default.DefaultLanguage = lang;
            串口测试.Properties.Settings.Default.Save();
            DefaultLanguage = lang;
            LanguageClass.SetDefaultLanguage(lang, this);
            LanguageClass.SetFormLang(this);
            // Only open MDI children are refreshed; children of other types are skipped.
            foreach (Form form in MdiChildren)
            {
                if (form is ParameterCSForm) ((ParameterCSForm)form).lang();
                else if (form is SampValue) ((SampValue)form).lang();
                else if (form is P1)
                {
                    ((P1)form).lang();
                    // Recomputed after lang() because P1Title reads LanguageClass strings, which
                    // the language switch above has just changed.
                    form.Text = P1Title(((P1)form).FormFlag);
                }
            }
        }

        private void 关于ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(LanguageClass.rjsm, LanguageClass.gy);
        }
    }
}
