/*
 * Asks which data to save: OK raises SaveChosen with true for the current-value box and false for
 * the file-value box, then closes; with neither checked it stays open and shows a localized
 * prompt.
 */
using System;
using System.Windows.Forms;

namespace 串口测试
{
    public partial class Save : Form
    {
        COM cms = new COM();

        /// <summary>
        /// Set again by lang on load; a language setting other than "en" or "zh-CN" leaves this
        /// Chinese text.
        /// </summary>
        private String qxzsj = "请选择保存数据";

        public Save()
        {
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        public delegate void SaveChoiceHandler(bool currentValue);
        public event SaveChoiceHandler SaveChosen;

        /// <summary>
        /// 判断当前语言，译出相应的句子
        /// </summary>
        private void lang()
        {
            string str = 串口测试.Properties.Settings.Default.DefaultLanguage;
            if (str == "en")
            {
                qxzsj = "Please choose to save the data";
            }
            else if (str == "zh-CN")
            {
                qxzsj = "请选择保存数据";
            }
        }

        private void btnSaveOK_Click(object sender, EventArgs e)
        {
            if (chbCurrentValue.Checked)
            {
                SaveChosen(true);
            }
            // With both boxes checked, true was already raised above, so control falls to the
            // else-if branch to raise false as well.
            if (chbCurrentValue.Checked && !chbFileValue.Checked)
            {
                this.Close();
            }
            else if (chbFileValue.Checked)
            {
                SaveChosen(false);
                this.Close();
            }
            else
            {
                MessageBox.Show(qxzsj);
            }
        }

        private void Save_Load(object sender, EventArgs e)
        {
            lang();
        }
    }
}
