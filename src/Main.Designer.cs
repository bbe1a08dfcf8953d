namespace 串口测试
{
    partial class Main
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.参数ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.采样数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.系统设置P06ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.系统参数P0EToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.电机参数P0FToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.串口ToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.串口ToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.波特率ToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.波特率ToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.语言ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.中文ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.参数ToolStripMenuItem,
            this.采样数据ToolStripMenuItem,
            this.系统设置P06ToolStripMenuItem,
            this.系统参数P0EToolStripMenuItem,
            this.电机参数P0FToolStripMenuItem,
            this.串口ToolStripLabel,
            this.串口ToolStripComboBox,
            this.波特率ToolStripLabel,
            this.波特率ToolStripComboBox,
            this.语言ToolStripMenuItem,
            this.关于ToolStripMenuItem});
            this.menuStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.menuStrip1.Name = "menuStrip1";
            // 
            // 参数ToolStripMenuItem
            // 
            this.参数ToolStripMenuItem.Name = "参数ToolStripMenuItem";
            resources.ApplyResources(this.参数ToolStripMenuItem, "参数ToolStripMenuItem");
            this.参数ToolStripMenuItem.Click += new System.EventHandler(this.参数ToolStripMenuItem_Click);
            // 
            // 采样数据ToolStripMenuItem
            // 
            this.采样数据ToolStripMenuItem.Name = "采样数据ToolStripMenuItem";
            resources.ApplyResources(this.采样数据ToolStripMenuItem, "采样数据ToolStripMenuItem");
            this.采样数据ToolStripMenuItem.Click += new System.EventHandler(this.采样数据ToolStripMenuItem_Click);
            // 
            // 系统设置P06ToolStripMenuItem
            // 
            this.系统设置P06ToolStripMenuItem.Name = "系统设置P06ToolStripMenuItem";
            resources.ApplyResources(this.系统设置P06ToolStripMenuItem, "系统设置P06ToolStripMenuItem");
            this.系统设置P06ToolStripMenuItem.Click += new System.EventHandler(this.系统设置P06ToolStripMenuItem_Click);
            // 
            // 系统参数P0EToolStripMenuItem
            // 
            this.系统参数P0EToolStripMenuItem.Name = "系统参数P0EToolStripMenuItem";
            resources.ApplyResources(this.系统参数P0EToolStripMenuItem, "系统参数P0EToolStripMenuItem");
            this.系统参数P0EToolStripMenuItem.Click += new System.EventHandler(this.系统参数P0EToolStripMenuItem_Click);
            // 
            // 电机参数P0FToolStripMenuItem
            // 
            this.电机参数P0FToolStripMenuItem.Name = "电机参数P0FToolStripMenuItem";
            resources.ApplyResources(this.电机参数P0FToolStripMenuItem, "电机参数P0FToolStripMenuItem");
            this.电机参数P0FToolStripMenuItem.Click += new System.EventHandler(this.电机参数P0FToolStripMenuItem_Click);
            // 
            // 串口ToolStripLabel
            // 
            this.串口ToolStripLabel.Name = "串口ToolStripLabel";
            resources.ApplyResources(this.串口ToolStripLabel, "串口ToolStripLabel");
            // 
            // 串口ToolStripComboBox
            // 
            this.串口ToolStripComboBox.Name = "串口ToolStripComboBox";
            this.串口ToolStripComboBox.Size = new System.Drawing.Size(160, 25);
            this.串口ToolStripComboBox.TextChanged += new System.EventHandler(this.串口ToolStripComboBox_TextChanged);
            // 
            // 波特率ToolStripLabel
            // 
            this.波特率ToolStripLabel.Name = "波特率ToolStripLabel";
            resources.ApplyResources(this.波特率ToolStripLabel, "波特率ToolStripLabel");
            // 
            // 波特率ToolStripComboBox
            // 
            this.波特率ToolStripComboBox.Items.AddRange(new object[] {
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.波特率ToolStripComboBox.Name = "波特率ToolStripComboBox";
            this.波特率ToolStripComboBox.Size = new System.Drawing.Size(80, 25);
            this.波特率ToolStripComboBox.TextChanged += new System.EventHandler(this.波特率ToolStripComboBox_TextChanged);
            // 
            // 语言ToolStripMenuItem
            // 
            this.语言ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.中文ToolStripMenuItem,
            this.englishToolStripMenuItem});
            this.语言ToolStripMenuItem.Name = "语言ToolStripMenuItem";
            resources.ApplyResources(this.语言ToolStripMenuItem, "语言ToolStripMenuItem");
            // 
            // 中文ToolStripMenuItem
            // 
            this.中文ToolStripMenuItem.Name = "中文ToolStripMenuItem";
            this.中文ToolStripMenuItem.Text = "中文";
            this.中文ToolStripMenuItem.Click += new System.EventHandler(this.中文ToolStripMenuItem_Click);
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Text = "English";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            // 
            // 关于ToolStripMenuItem
            // 
            this.关于ToolStripMenuItem.Name = "关于ToolStripMenuItem";
            resources.ApplyResources(this.关于ToolStripMenuItem, "关于ToolStripMenuItem");
            this.关于ToolStripMenuItem.Click += new System.EventHandler(this.关于ToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Main";
            resources.ApplyResources(this, "$this");
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 参数ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 采样数据ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 系统设置P06ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 系统参数P0EToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 电机参数P0FToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel 串口ToolStripLabel;
        private System.Windows.Forms.ToolStripComboBox 串口ToolStripComboBox;
        private System.Windows.Forms.ToolStripLabel 波特率ToolStripLabel;
        private System.Windows.Forms.ToolStripComboBox 波特率ToolStripComboBox;
        private System.Windows.Forms.ToolStripMenuItem 语言ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 中文ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 关于ToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    }
}
