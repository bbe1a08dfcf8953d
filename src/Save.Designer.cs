namespace 串口测试
{
    partial class Save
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Save));
            this.chbCurrentValue = new System.Windows.Forms.CheckBox();
            this.chbFileValue = new System.Windows.Forms.CheckBox();
            this.btnSaveOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chbCurrentValue
            // 
            resources.ApplyResources(this.chbCurrentValue, "chbCurrentValue");
            this.chbCurrentValue.Name = "chbCurrentValue";
            this.chbCurrentValue.UseVisualStyleBackColor = true;
            // 
            // chbFileValue
            // 
            resources.ApplyResources(this.chbFileValue, "chbFileValue");
            this.chbFileValue.Name = "chbFileValue";
            this.chbFileValue.UseVisualStyleBackColor = true;
            // 
            // btnSaveOK
            // 
            resources.ApplyResources(this.btnSaveOK, "btnSaveOK");
            this.btnSaveOK.Name = "btnSaveOK";
            this.btnSaveOK.UseVisualStyleBackColor = true;
            this.btnSaveOK.Click += new System.EventHandler(this.btnSaveOK_Click);
            // 
            // Save
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSaveOK);
            this.Controls.Add(this.chbFileValue);
            this.Controls.Add(this.chbCurrentValue);
            this.Name = "Save";
            this.Load += new System.EventHandler(this.Save_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chbCurrentValue;
        private System.Windows.Forms.CheckBox chbFileValue;
        private System.Windows.Forms.Button btnSaveOK;
    }
}
