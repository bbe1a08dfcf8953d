namespace 串口测试
{
    partial class TX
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TX));
            this.txContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.保存数据文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // txContextMenuStrip
            // 
            this.txContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.保存数据文件ToolStripMenuItem});
            this.txContextMenuStrip.Name = "txContextMenuStrip";
            // 
            // 保存数据文件ToolStripMenuItem
            // 
            this.保存数据文件ToolStripMenuItem.Name = "保存数据文件ToolStripMenuItem";
            resources.ApplyResources(this.保存数据文件ToolStripMenuItem, "保存数据文件ToolStripMenuItem");
            this.保存数据文件ToolStripMenuItem.Click += new System.EventHandler(this.保存数据文件ToolStripMenuItem_Click);
            // 
            // TX
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ContextMenuStrip = this.txContextMenuStrip;
            this.DoubleBuffered = true;
            this.Name = "TX";
            this.ResizeRedraw = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TX_Paint);
            this.txContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip txContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem 保存数据文件ToolStripMenuItem;
    }
}
