/*
 * A Windows Forms MDI child that lists device parameters from the database table tbl_Pn and reads
 * and writes them over Modbus. It shows them in one full grid (dgv_Pn) and in six 50-row slice
 * grids, and keeps the slices and the full grid in step by row offset. It loads and saves user
 * values through .xls files and polls monitor values and an alarm code on a timer. The dgvRowsNum
 * table maps each slice to its start row in dgv_Pn and its first register. PData_Pn holds the
 * per-row limits and display formats that every check uses. Load must run first, since it builds
 * the grids, their Tags and the limit table that every other handler relies on.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using 串口测试.NewFolder1;

namespace 串口测试
{
    /// <summary>
    /// Each parameter grid's Tag holds a ParameterInfoClass whose RegAddress is a block index from
    /// 0 to 5 into dgvRowsNum, not a register number. Each tab page's Tag holds the grid it shows,
    /// and the toolbar handlers use it to find the active grid.
    /// </summary>
    public class ParameterCSForm : Form
    {
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tbtn_open;
        private System.Windows.Forms.ToolStripButton tbtn_save;
        private System.Windows.Forms.ToolStripButton tbtn_saveas;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tbtn_import;
        private System.Windows.Forms.ToolStripButton tbtn_export;
        private System.Windows.Forms.ToolStripButton tbtn_NF;
        /// <summary>
        /// Shows the alarm text that timer1_Tick builds from the alarm register; it is blank when
        /// that register reads 0.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel tbtn_info;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpg_P1;
        private System.Windows.Forms.TabPage tpg_P51;
        /// <summary>
        /// The six dgv_P### grids each show a 50-row slice of tbl_Pn. They are bound to their own
        /// copied tables, so edits reach dgv_Pn only through the CellEndEdit handlers.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_P001;
        private System.Windows.Forms.DataGridView dgv_P051;
        private System.Windows.Forms.TabPage tpg_all;
        /// <summary>
        /// Full parameter list bound to dt_Pn; its row index is also the index into PData_Pn and
        /// dgvPnName.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_Pn;
        private System.Windows.Forms.TabPage tpg_Un;
        /// <summary>
        /// Read-only monitor grid filled from tbl_Un2; column 3 is refreshed by timer1_Tick while
        /// its tab is selected.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_Un;
        /// <summary>
        /// Ticks every 500 ms. InitializeComponent does not enable it, so polling starts only once
        /// the import or export handler has run, for example after a tab change.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TabPage tpg_P101;
        private System.Windows.Forms.DataGridView dgv_P101;
        private System.Windows.Forms.TabPage tpg_P151;
        private System.Windows.Forms.DataGridView dgv_P151;
        private System.Windows.Forms.TabPage tpg_P201;
        private System.Windows.Forms.DataGridView dgv_P201;
        private System.Windows.Forms.TabPage tpg_P251;
        private System.Windows.Forms.DataGridView dgv_P251;

        /// <summary>
        /// Set from MdiParent in Load, so the form must be shown as a child of Main: every status
        /// message goes through its disstatue method.
        /// </summary>
        Main MainFrm;
      
        ////串口参数
        public static string ComName;
        public static Int32 baudrate;
        public static System.IO.Ports.StopBits stopbits;
        public static System.IO.Ports.Parity paritys;
        public static Int32 dataBits;

        /// <summary>
        /// Owns timer1, so disposing it here also disposes the timer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
 
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterCSForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbtn_open = new System.Windows.Forms.ToolStripButton();
            this.tbtn_save = new System.Windows.Forms.ToolStripButton();
            this.tbtn_saveas = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtn_import = new System.Windows.Forms.ToolStripButton();
            this.tbtn_export = new System.Windows.Forms.ToolStripButton();
            this.tbtn_NF = new System.Windows.Forms.ToolStripButton();
            this.tbtn_info = new System.Windows.Forms.ToolStripLabel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpg_P1 = new System.Windows.Forms.TabPage();
            this.dgv_P001 = new System.Windows.Forms.DataGridView();
            this.tpg_P51 = new System.Windows.Forms.TabPage();
            this.dgv_P051 = new System.Windows.Forms.DataGridView();
            this.tpg_P101 = new System.Windows.Forms.TabPage();
            this.dgv_P101 = new System.Windows.Forms.DataGridView();
            this.tpg_P151 = new System.Windows.Forms.TabPage();
            this.dgv_P151 = new System.Windows.Forms.DataGridView();
            this.tpg_P201 = new System.Windows.Forms.TabPage();
            this.dgv_P201 = new System.Windows.Forms.DataGridView();
            this.tpg_P251 = new System.Windows.Forms.TabPage();
            this.dgv_P251 = new System.Windows.Forms.DataGridView();
            this.tpg_Un = new System.Windows.Forms.TabPage();
            this.dgv_Un = new System.Windows.Forms.DataGridView();
            this.tpg_all = new System.Windows.Forms.TabPage();
            this.dgv_Pn = new System.Windows.Forms.DataGridView();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpg_P1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P001)).BeginInit();
            this.tpg_P51.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P051)).BeginInit();
            this.tpg_P101.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P101)).BeginInit();
            this.tpg_P151.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P151)).BeginInit();
            this.tpg_P201.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P201)).BeginInit();
            this.tpg_P251.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P251)).BeginInit();
            this.tpg_Un.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Un)).BeginInit();
            this.tpg_all.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Pn)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.Color.Silver;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(45, 45);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtn_open,
            this.tbtn_save,
            this.tbtn_saveas,
            this.toolStripSeparator1,
            this.tbtn_import,
            this.tbtn_export,
            this.tbtn_NF,
            this.tbtn_info});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tbtn_open
            // 
            resources.ApplyResources(this.tbtn_open, "tbtn_open");
            this.tbtn_open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtn_open.Name = "tbtn_open";
            this.tbtn_open.Click += new System.EventHandler(this.tbtn_open_Click);
            // 
            // tbtn_save
            // 
            this.tbtn_save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtn_save, "tbtn_save");
            this.tbtn_save.Name = "tbtn_save";
            this.tbtn_save.Click += new System.EventHandler(this.tbtn_save_Click);
            // 
            // tbtn_saveas
            // 
            this.tbtn_saveas.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtn_saveas, "tbtn_saveas");
            this.tbtn_saveas.Name = "tbtn_saveas";
            this.tbtn_saveas.Click += new System.EventHandler(this.tbtn_saveas_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tbtn_import
            // 
            this.tbtn_import.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtn_import, "tbtn_import");
            this.tbtn_import.Name = "tbtn_import";
            this.tbtn_import.Click += new System.EventHandler(this.tbtn_import_Click);
            // 
            // tbtn_export
            // 
            this.tbtn_export.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtn_export, "tbtn_export");
            this.tbtn_export.Name = "tbtn_export";
            this.tbtn_export.Click += new System.EventHandler(this.tbtn_export_Click);
            // 
            // tbtn_NF
            // 
            resources.ApplyResources(this.tbtn_NF, "tbtn_NF");
            this.tbtn_NF.BackColor = System.Drawing.Color.Silver;
            this.tbtn_NF.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbtn_NF.ForeColor = System.Drawing.Color.Red;
            this.tbtn_NF.Name = "tbtn_NF";
            // 
            // tbtn_info
            // 
            resources.ApplyResources(this.tbtn_info, "tbtn_info");
            this.tbtn_info.Margin = new System.Windows.Forms.Padding(100, 1, 0, 2);
            this.tbtn_info.Name = "tbtn_info";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpg_P1);
            this.tabControl1.Controls.Add(this.tpg_P51);
            this.tabControl1.Controls.Add(this.tpg_P101);
            this.tabControl1.Controls.Add(this.tpg_P151);
            this.tabControl1.Controls.Add(this.tpg_P201);
            this.tabControl1.Controls.Add(this.tpg_P251);
            this.tabControl1.Controls.Add(this.tpg_Un);
            this.tabControl1.Controls.Add(this.tpg_all);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tpg_P1
            // 
            this.tpg_P1.Controls.Add(this.dgv_P001);
            resources.ApplyResources(this.tpg_P1, "tpg_P1");
            this.tpg_P1.Name = "tpg_P1";
            this.tpg_P1.UseVisualStyleBackColor = true;
            // 
            // dgv_P001
            // 
            this.dgv_P001.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgv_P001, "dgv_P001");
            this.dgv_P001.Name = "dgv_P001";
            this.dgv_P001.RowTemplate.Height = 23;
            this.dgv_P001.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_P001_CellBeginEdit);
            this.dgv_P001.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_P001_CellEndEdit);
            // 
            // tpg_P51
            // 
            this.tpg_P51.Controls.Add(this.dgv_P051);
            resources.ApplyResources(this.tpg_P51, "tpg_P51");
            this.tpg_P51.Name = "tpg_P51";
            this.tpg_P51.UseVisualStyleBackColor = true;
            // 
            // dgv_P051
            // 
            this.dgv_P051.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgv_P051, "dgv_P051");
            this.dgv_P051.Name = "dgv_P051";
            this.dgv_P051.RowTemplate.Height = 23;
            this.dgv_P051.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_P001_CellBeginEdit);
            this.dgv_P051.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_P001_CellEndEdit);
            // 
            // tpg_P101
            // 
            this.tpg_P101.Controls.Add(this.dgv_P101);
            resources.ApplyResources(this.tpg_P101, "tpg_P101");
            this.tpg_P101.Name = "tpg_P101";
            this.tpg_P101.UseVisualStyleBackColor = true;
            // 
            // dgv_P101
            // 
            this.dgv_P101.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgv_P101, "dgv_P101");
            this.dgv_P101.Name = "dgv_P101";
            this.dgv_P101.RowTemplate.Height = 23;
            this.dgv_P101.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_P001_CellBeginEdit);
            this.dgv_P101.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_P001_CellEndEdit);
            // 
            // tpg_P151
            // 
            this.tpg_P151.Controls.Add(this.dgv_P151);
            resources.ApplyResources(this.tpg_P151, "tpg_P151");
            this.tpg_P151.Name = "tpg_P151";
            this.tpg_P151.UseVisualStyleBackColor = true;
            // 
            // dgv_P151
            // 
            this.dgv_P151.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgv_P151, "dgv_P151");
            this.dgv_P151.Name = "dgv_P151";
            this.dgv_P151.RowTemplate.Height = 23;
            this.dgv_P151.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_P001_CellBeginEdit);
            this.dgv_P151.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_P001_CellEndEdit);
            // 
            // tpg_P201
            // 
            this.tpg_P201.Controls.Add(this.dgv_P201);
            resources.ApplyResources(this.tpg_P201, "tpg_P201");
            this.tpg_P201.Name = "tpg_P201";
            this.tpg_P201.UseVisualStyleBackColor = true;
            // 
            // dgv_P201
            // 
            this.dgv_P201.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgv_P201, "dgv_P201");
            this.dgv_P201.Name = "dgv_P201";
            this.dgv_P201.RowTemplate.Height = 23;
            this.dgv_P201.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_P001_CellBeginEdit);
            this.dgv_P201.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_P001_CellEndEdit);
            // 
            // tpg_P251
            // 
            this.tpg_P251.Controls.Add(this.dgv_P251);
            resources.ApplyResources(this.tpg_P251, "tpg_P251");
            this.tpg_P251.Name = "tpg_P251";
            this.tpg_P251.UseVisualStyleBackColor = true;
            // 
            // dgv_P251
            // 
            this.dgv_P251.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgv_P251, "dgv_P251");
            this.dgv_P251.Name = "dgv_P251";
            this.dgv_P251.RowTemplate.Height = 23;
            this.dgv_P251.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_P001_CellBeginEdit);
            this.dgv_P251.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_P001_CellEndEdit);
            // 
            // tpg_Un
            // 
            this.tpg_Un.Controls.Add(this.dgv_Un);
            resources.ApplyResources(this.tpg_Un, "tpg_Un");
            this.tpg_Un.Name = "tpg_Un";
            this.tpg_Un.UseVisualStyleBackColor = true;
            // 
            // dgv_Un
            // 
            this.dgv_Un.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgv_Un, "dgv_Un");
            this.dgv_Un.Name = "dgv_Un";
            this.dgv_Un.RowTemplate.Height = 23;
            // 
            // tpg_all
            // 
            this.tpg_all.Controls.Add(this.dgv_Pn);
            resources.ApplyResources(this.tpg_all, "tpg_all");
            this.tpg_all.Name = "tpg_all";
            this.tpg_all.UseVisualStyleBackColor = true;
            // 
            // dgv_Pn
            // 
            this.dgv_Pn.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgv_Pn, "dgv_Pn");
            this.dgv_Pn.Name = "dgv_Pn";
            this.dgv_Pn.RowTemplate.Height = 23;
            this.dgv_Pn.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_Pn_CellBeginEdit);
            this.dgv_Pn.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Pn_CellEndEdit);
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ParameterCSForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ParameterCSForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParameterCSForm_FormClosing);
            this.Load += new System.EventHandler(this.ParameterCSForm_Load);
            this.Enter += new System.EventHandler(this.ParameterCSForm_Enter);
            this.Leave += new System.EventHandler(this.ParameterCSForm_Leave);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tpg_P1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P001)).EndInit();
            this.tpg_P51.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P051)).EndInit();
            this.tpg_P101.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P101)).EndInit();
            this.tpg_P151.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P151)).EndInit();
            this.tpg_P201.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P201)).EndInit();
            this.tpg_P251.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_P251)).EndInit();
            this.tpg_Un.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Un)).EndInit();
            this.tpg_all.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Pn)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// A single Modbus connection shared by every read, write and poll. Each operation opens it
        /// through Open(), and the toolbar and timer paths close it again afterwards.
        /// </summary>
        modbus mb = new modbus();

        /// <summary>
        /// Row 0 holds the names read from column 0 of tbl_Pn in Load. Row 1 holds the English
        /// names loaded by dgvPnUnNameEn. There is room for 400 parameters.
        /// </summary>
        public static string[,] dgvPnName=new string[2,400]; 
        /// <summary>
        /// The same two-row name layout as dgvPnName, for the up to 50 monitor rows of dgv_Un.
        /// </summary>
        public static string[,] dgvUnName=new string[2,50];

        /// <summary>
        /// Default, limits and display format per dgv_Pn row, filled by InitPData. CheckValue looks
        /// entries up by dgv_Pn row index, so slice handlers add the block start row first.
        /// </summary>
        Pdata[] PData_Pn = new Pdata[400];

        /// <summary>
        /// Backing table of dgv_Pn. Save and Save As write it to Excel, so edits made in dgv_Pn are
        /// what gets saved.
        /// </summary>
        DataTable dt_Pn = new DataTable();

        /// <summary>
        /// Setting the file name also stores it in the application settings and retitles the form,
        /// so the last used file is reopened as the default on the next start.
        /// </summary>
        public string UserFileName
        {
            get
            {
                return userFileName;
            }
            set
            {
                userFileName = value;
                串口测试.Properties.Settings.Default.UserFileName = userFileName;
                串口测试.Properties.Settings.Default.Save();
                ChangeFormText();
            }
        }
        string userFileName;


        public ParameterCSForm()
        {
            InitializeComponent();          
        }
        /// <summary>
        /// The title is LanguageClass.canshuo followed by the current file name.
        /// </summary>
        public void ChangeFormText()
        {
            this.Text = LanguageClass.canshuo + " - " + userFileName;
        }
        /// <summary>
        /// Load order matters: dt_Pn must be bound before InitPData writes into the grid cells. The
        /// names must be copied before lang() overwrites column 0. The Tags must be set before any
        /// toolbar or tab handler runs.
        /// </summary>
        private void ParameterCSForm_Load(object sender, EventArgs e)
        {
            UserFileName = 串口测试.Properties.Settings.Default.UserFileName;
            MainFrm = (Main)this.MdiParent;
            dt_Pn = new DataTable();
            串口测试.NewFolder1.DatabaseClass.GetInstance().ReadWriteData("select * from tbl_Pn", dt_Pn);
            dgv_Pn.DataSource = dt_Pn;
            // tbl_Pn may have at most 400 rows, the size of PData_Pn, or this call throws during
            // Load.
            InitPData(dt_Pn, PData_Pn, dgv_Pn);
            SetDataGridView(dgv_Pn, 0, "Pn");  

            // Saves the database names as row 0 of dgvPnName, since lang() later replaces column 0
            // with whichever language is chosen.
            for (int i = 0; i < dgv_Pn.RowCount; i++)
            {
                dgvPnName[0, i] = dgv_Pn.Rows[i].Cells[0].Value.ToString();
            }

            // Each slice takes rows [dgvRowsNum[0,k], dgvRowsNum[0,k+1]) of dt_Pn and gets block
            // index k. For example dgv_P101 gets rows 100–149 and index 2.
            InitDataGridView(dgv_P001, dt_Pn, dgvRowsNum[0, 0], dgvRowsNum[0, 1], 0,"Pn001-050");
            InitDataGridView(dgv_P051, dt_Pn, dgvRowsNum[0, 1], dgvRowsNum[0, 2], 1,"Pn051-100");
            InitDataGridView(dgv_P101, dt_Pn, dgvRowsNum[0, 2], dgvRowsNum[0, 3], 2,"Pn101-150");
            InitDataGridView(dgv_P151, dt_Pn, dgvRowsNum[0, 3], dgvRowsNum[0, 4], 3,"Pn151-200");
            InitDataGridView(dgv_P201, dt_Pn, dgvRowsNum[0, 4], dgvRowsNum[0, 5], 4,"Pn201-250");
            InitDataGridView(dgv_P251, dt_Pn, dgvRowsNum[0, 5], dgvRowsNum[0, 6], 5,"Pn251-300"); 
            
            // The toolbar handlers cast SelectedTab.Tag to DataGridView, so every tab that can be
            // selected needs a grid here.
            tpg_all.Tag = dgv_Pn;
            tpg_P1.Tag = dgv_P001;
            tpg_P51.Tag = dgv_P051;
            tpg_P101.Tag = dgv_P101;
            tpg_P151.Tag = dgv_P151;
            tpg_P201.Tag = dgv_P201;
            tpg_P251.Tag = dgv_P251;

            DataTable dt_Un = new DataTable();
            串口测试.NewFolder1.DatabaseClass.GetInstance().ReadWriteData("select * from tbl_Un2", dt_Un);
            dgv_Un.DataSource = dt_Un;
            dgv_Un.AllowUserToAddRows = false;
            dgv_Un.ReadOnly = true;
            // The same column layout as tbl_Pn is assumed. Columns 9 and 10 are hidden but still
            // read: column 10 holds the display format used by timer1_Tick.
            dgv_Un.Columns[9].Visible = false;
            dgv_Un.Columns[10].Visible = false;
            dgv_Un.Columns[2].Visible = false;
            dgv_Un.Columns[4].Visible = false;
            dgv_Un.Columns[5].Visible = false;
            dgv_Un.Columns[6].Visible = false;
            tpg_Un.Tag = dgv_Un;

            // Fills row 0 of dgvUnName; more than 50 rows in tbl_Un2 would overrun the array.
            for (int i = 0; i < dgv_Un.RowCount; i++)
            {
                dgvUnName[0, i] = dgv_Un.Rows[i].Cells[0].Value.ToString();
            }
            lang();
        }

        /// <summary>
        /// Columns used are 1 address, 2 default, 5 min, 6 max, 9 operation and 10 display format.
        /// All values are parsed as unsigned 16-bit decimals, so each must be text between 0 and
        /// 65535. With format 1, stored 65436 is shown as signed -100. With formats above 1, 255 is
        /// shown as "FF" and the limits as "0x" plus hex. Format 0 leaves the cells as loaded.
        /// </summary>
        private void InitPData(DataTable pDt, Pdata[] pPData, DataGridView dgv)
        {
            for (int i = 0, rows = pDt.Rows.Count; i < rows; i++)
            {
                DataRow dr = pDt.Rows[i];
                pPData[i].defaultvalue = UInt16.Parse(dr[2].ToString());
                pPData[i].address = dr[1].ToString();
                pPData[i].operation = Int16.Parse(dr[9].ToString());
                pPData[i].dispformat = Int16.Parse(dr[10].ToString());
                pPData[i].minvalue = UInt16.Parse(dr[5].ToString());
                pPData[i].maxvalue = UInt16.Parse(dr[6].ToString());
                if (pPData[i].dispformat == 1)
                {
                    dgv.Rows[i].Cells[2].Value = (Int16)pPData[i].defaultvalue;
                    dgv.Rows[i].Cells[5].Value = (Int16)pPData[i].minvalue;
                    dgv.Rows[i].Cells[6].Value = (Int16)pPData[i].maxvalue;
                }
                else if (pPData[i].dispformat > 1)
                {
                    dgv.Rows[i].Cells[2].Value = pPData[i].defaultvalue.ToString("X");
                    dgv.Rows[i].Cells[5].Value = "0x" + pPData[i].minvalue.ToString("X");
                    dgv.Rows[i].Cells[6].Value = "0x" + pPData[i].maxvalue.ToString("X");
                }
            } 
        }
        /// <summary>
        /// Copies rows rowS to rowE-1 of dt into a clone with the same columns, so each slice grid
        /// edits its own table. dt must have at least rowE rows.
        /// </summary>
        private void InitDataGridView(DataGridView dgv, DataTable dt, UInt16 rowS, UInt16 rowE, UInt16 addr, string pn)
        {
            DataTable tmpDt = dt.Clone();
            DataRow tmpDr=null;      
            for (int i = rowS; i < rowE; i++)
            {
                tmpDr=tmpDt.NewRow();
                for(int j=0;j<tmpDr.ItemArray.Length;j++)
                {
                    tmpDr[j] = dt.Rows[i][j];
                }
                tmpDt.Rows.Add(tmpDr);
            }
            dgv.DataSource = tmpDt;
            SetDataGridView(dgv, addr, pn);
        }
        /// <summary>
        /// Only columns 3 (current value) and 4 (user data) stay editable. Columns 9 and 10 are
        /// hidden. Sorting is off on the shown columns so each row keeps its table position, which
        /// the offset arithmetic with dgvRowsNum relies on.
        /// </summary>
        private void SetDataGridView(DataGridView dgv, UInt16 addr, string pn)
        {
            dgv.AllowUserToAddRows = false;
            dgv.Tag = new ParameterInfoClass(addr, pn);
            CellColor(dgv, 4);
            dgv.Columns[9].Visible = false;
            dgv.Columns[10].Visible = false;
            dgv.Columns[0].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgv.Columns[1].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgv.Columns[2].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgv.Columns[3].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgv.Columns[4].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgv.Columns[5].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgv.Columns[6].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgv.Columns[7].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgv.Columns[8].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgv.Columns[0].ReadOnly = true;
            dgv.Columns[1].ReadOnly = true;
            dgv.Columns[2].ReadOnly = true;
            dgv.Columns[5].ReadOnly = true;
            dgv.Columns[6].ReadOnly = true;
            dgv.Columns[7].ReadOnly = true;
            dgv.Columns[8].ReadOnly = true;
            dgv.Columns[0].Width = 200;
        }
        /// <summary>
        /// Any language setting other than "en" shows the Chinese headers and the names from row 0
        /// of the name tables.
        /// </summary>
        public void lang()
        {
            string dllanguage = 串口测试.Properties.Settings.Default.DefaultLanguage;
            LanguageClass.SetFormLang(this);
            bool isZH = true;
            if (dllanguage=="en") isZH = false;
            dgvLang(dgv_P001,isZH);
            dgvLang(dgv_P051, isZH);
            dgvLang(dgv_P101, isZH);
            dgvLang(dgv_P151, isZH);
            dgvLang(dgv_P201, isZH);
            dgvLang(dgv_P251, isZH);
            dgvLang(dgv_Pn, isZH);
            dgvLang(dgv_Un, isZH);
           
            #region//变量名
            // Each slice passes its start row as the offset, so slice row i takes the name of
            // dgv_Pn row i plus that start.
            Set_dgvName(dgv_Un, isZH, dgvUnName, 0);
            Set_dgvName(dgv_Pn, isZH, dgvPnName,0);
            Set_dgvName(dgv_P001, isZH, dgvPnName, dgvRowsNum[0, 0]);
            Set_dgvName(dgv_P051, isZH, dgvPnName, dgvRowsNum[0, 1]);
            Set_dgvName(dgv_P101, isZH, dgvPnName, dgvRowsNum[0, 2]);
            Set_dgvName(dgv_P151, isZH, dgvPnName, dgvRowsNum[0, 3]);
            Set_dgvName(dgv_P201, isZH, dgvPnName, dgvRowsNum[0, 4]);
            Set_dgvName(dgv_P251, isZH, dgvPnName, dgvRowsNum[0, 5]);
            #endregion
            ChangeFormText();

        }
        /// <summary>
        /// Sets the nine visible headers in column order. Every grid passed here must have at least
        /// nine columns.
        /// </summary>
        private void dgvLang(DataGridView dgv, bool isZH)
        {
            if (isZH)
            {
                dgv.Columns[0].HeaderText = "名称";
                dgv.Columns[1].HeaderText = "地址";
                dgv.Columns[2].HeaderText = "默认值";
                dgv.Columns[3].HeaderText = "当前值";
                dgv.Columns[4].HeaderText = "用户数据";
                dgv.Columns[5].HeaderText = "最小值";
                dgv.Columns[6].HeaderText = "最大值";
                dgv.Columns[7].HeaderText = "单位";
                dgv.Columns[8].HeaderText = "参数说明";
            }
            else
            {
                dgv.Columns[0].HeaderText = "Name";
                dgv.Columns[1].HeaderText = "Address";
                dgv.Columns[2].HeaderText = "Default";
                dgv.Columns[3].HeaderText = "The current value";
                dgv.Columns[4].HeaderText = "User data";
                dgv.Columns[5].HeaderText = "Minimum value";
                dgv.Columns[6].HeaderText = "Maximum value";
                dgv.Columns[7].HeaderText = "Unit";
                dgv.Columns[8].HeaderText = "Parameter description";
            }
        }
        /// <summary>
        /// Static, and it fills only row 1 of the name tables. If it has not run when lang()
        /// selects English, the names stay null. Line i of each gb2312 text file becomes name i, so
        /// Un.txt may hold at most 50 lines and Pn.txt at most 400.
        /// </summary>
        public static void dgvPnUnNameEn()
        {
            string[] tmpUn = System.IO.File.ReadAllLines(串口测试.NewFolder1.StaticClass.AppPath+ "\\en\\" +  "Un.txt", Encoding.GetEncoding("gb2312"));
            for (int i = 0; i < tmpUn.Length; i++)
            {
                dgvUnName[1, i] = tmpUn[i];
            }
            string[] tmpPn = System.IO.File.ReadAllLines(串口测试.NewFolder1.StaticClass.AppPath + "\\en\\" + "Pn.txt",Encoding.GetEncoding("gb2312"));
            for (int i = 0; i < tmpPn.Length; i++)
            {
                dgvPnName[1, i] = tmpPn[i];
            }
        }
        /// <summary>
        /// For example, dgv_P151 is called with ind 150, so its row 3 gets dgvName[tmpind, 153].
        /// </summary>
        public void Set_dgvName(DataGridView dgv, bool isZH, string[,] dgvName,int ind)
        {
            int tmpind = 0;
            if (!isZH) tmpind = 1;  //en
            for (int i = 0; i < dgv.RowCount; i++) 
            {
                dgv.Rows[i].Cells[0].Value = dgvName[tmpind, i + ind];
            }
        }

        private void tbtn_open_Click(object sender, EventArgs e)
        {
            OpenExcel();
        }
        /// <summary>
        /// With no file chosen yet, it saves to csfile.xls on the desktop and remembers that path
        /// through UserFileName.
        /// </summary>
        private void tbtn_save_Click(object sender, EventArgs e)
        {
            if (UserFileName == null || UserFileName == "")
            {
                UserFileName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\csfile.xls";
            }
            try
            {
                // Writes dt_Pn with the third argument true; Save As passes the user's choice
                // instead.
                串口测试.NewFolder1.StaticClass.NpoiSaveToExcel(dt_Pn, userFileName,true);
                // After saving, the current values (column 3) of dgv_Pn are copied into the
                // user-data column 4 of the six slices at their offsets; column 4 of dgv_Pn itself
                // is not changed here.
                string[] tmp = new string[dgv_Pn.RowCount];
                for (int i = 0; i < dgv_Pn.RowCount; i++)
                {
                    tmp[i] = dgv_Pn.Rows[i].Cells[3].Value.ToString();
                }
                SetDgvCellValue(dgv_P001, tmp, dgvRowsNum[0, 0]);
                SetDgvCellValue(dgv_P051, tmp, dgvRowsNum[0, 1]);
                SetDgvCellValue(dgv_P101, tmp, dgvRowsNum[0, 2]);
                SetDgvCellValue(dgv_P151, tmp, dgvRowsNum[0, 3]);
                SetDgvCellValue(dgv_P201, tmp, dgvRowsNum[0, 4]);
                SetDgvCellValue(dgv_P251, tmp, dgvRowsNum[0, 5]);
                MessageBox.Show(LanguageClass.bcdqz);
            }
            catch
            {
                MessageBox.Show(LanguageClass.bcdqzsb);
            }
        }
        /// <summary>
        /// The Save form is shown modeless and calls SaveExcelData through SaveChosen with the
        /// option the user picked.
        /// </summary>
        private void tbtn_saveas_Click(object sender, EventArgs e)
        {
            Save frm = new Save();
            frm.SaveChosen += SaveExcelData;
            frm.Show();
            frm.StartPosition = FormStartPosition.CenterScreen;
        }
        private void SaveExcelData(bool is3)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Excel|*.xls";
            sfd.Title = "Excel file";
            // Nothing is written if the dialog is cancelled or returns an empty name.
            if (sfd.ShowDialog() == DialogResult.OK && !string.Empty.Equals(sfd.FileName))
            {
                try
                {
                    串口测试.NewFolder1.StaticClass.NpoiSaveToExcel(dt_Pn, sfd.FileName,is3);
                    MessageBox.Show(LanguageClass.bcwjcg);
                }
                catch
                {
                    MessageBox.Show(LanguageClass.bcwjsb);
                }
            }
        }
        /// <summary>
        /// Writes the user-data column (column 4) to the device. The timer is paused so the poll
        /// does not use mb during the write, and it is re-enabled at the end whatever the outcome.
        /// </summary>
        private void tbtn_import_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (tabControl1.SelectedTab == tpg_all)
            {
                // The slices are written in order, and their ParameterName values are collected
                // into success or failure lists.
                string okStr = "", faiStr = "", tipStr = "", errStr = "";              
                ParameterInfoClass tmpDataRang;

                tmpDataRang = (ParameterInfoClass)dgv_P001.Tag;
                if (WritePn(dgv_P001) == 0) okStr = okStr + tmpDataRang.ParameterName + " ";
                else faiStr = faiStr + tmpDataRang.ParameterName + " ";
                tmpDataRang = (ParameterInfoClass)dgv_P051.Tag;
                if (WritePn(dgv_P051) == 0) okStr = okStr + tmpDataRang.ParameterName + " ";
                else faiStr = faiStr + tmpDataRang.ParameterName + " ";
                tmpDataRang = (ParameterInfoClass)dgv_P101.Tag;
                if (WritePn(dgv_P101) == 0) okStr = okStr + tmpDataRang.ParameterName + " ";
                else faiStr = faiStr + tmpDataRang.ParameterName + " ";
                tmpDataRang = (ParameterInfoClass)dgv_P151.Tag;
                if (WritePn(dgv_P151) == 0) okStr = okStr + tmpDataRang.ParameterName + " ";
                else faiStr = faiStr + tmpDataRang.ParameterName + " ";
                tmpDataRang = (ParameterInfoClass)dgv_P201.Tag;
                if (WritePn(dgv_P201) == 0) okStr = okStr + tmpDataRang.ParameterName + " ";
                else faiStr = faiStr + tmpDataRang.ParameterName + " ";
                tmpDataRang = (ParameterInfoClass)dgv_P251.Tag;
                if (WritePn(dgv_P251) == 0) okStr = okStr + tmpDataRang.ParameterName + " ";
                else faiStr = faiStr + tmpDataRang.ParameterName + " ";

                mb.Close();
                // Message building: if P001 succeeds and P051 fails, the text is "Pn001-050 " +
                // xrcg + ", " + "Pn051-100 " + xrsb. If nothing failed it becomes "Pn" + xrcg. If
                // nothing succeeded it becomes "Pn" + xrsb alone.
                tipStr = okStr + LanguageClass.xrcg + ", ";
                if (faiStr == "")
                {
                    tipStr = "Pn" + LanguageClass.xrcg;
                }
                else
                {
                    errStr = faiStr + LanguageClass.xrsb;
                }
                if (okStr == "")
                {
                    tipStr = "";
                    errStr = "Pn" + LanguageClass.xrsb;
                }
                MessageBox.Show(tipStr + errStr);
            }
            else if (tabControl1.SelectedTab == tpg_Un)
            {
            }
            else
            {
                // Writes only the slice on the selected tab and reports through WritePn2.
                WritePn2((DataGridView)tabControl1.SelectedTab.Tag);
            }
            timer1.Enabled = true;
        }
        /// <summary>
        /// Reads current values from the device into column 3. It also runs on every tab change.
        /// Like import, it pauses the timer and re-enables it at the end.
        /// </summary>
        private void tbtn_export_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            int rowsInd = 0;
            DataGridView tmpDgv;
            ParameterInfoClass tmpDataRang;

            if (tabControl1.SelectedTab == tpg_all)
            {
                ReadPn(dgv_P001);
                ReadPn(dgv_P051);
                ReadPn(dgv_P101);
                ReadPn(dgv_P151);
                ReadPn(dgv_P201);
                ReadPn(dgv_P251);
                // The six slices are copied back in order into consecutive dgv_Pn rows. This
                // relies on the slices being the contiguous 50-row blocks built in Load.
                foreach (DataGridViewRow dr in dgv_P001.Rows)
                {
                    dgv_Pn.Rows[rowsInd].Cells[3].Value = dr.Cells[3].Value;
                    rowsInd ++;
                }
                foreach (DataGridViewRow dr in dgv_P051.Rows)
                {
                    dgv_Pn.Rows[rowsInd].Cells[3].Value = dr.Cells[3].Value;
                    rowsInd++;
                }
                foreach (DataGridViewRow dr in dgv_P101.Rows)
                {
                    dgv_Pn.Rows[rowsInd].Cells[3].Value = dr.Cells[3].Value;
                    rowsInd++;
                }
                foreach (DataGridViewRow dr in dgv_P151.Rows)
                {
                    dgv_Pn.Rows[rowsInd].Cells[3].Value = dr.Cells[3].Value;
                    rowsInd++;
                }
                foreach (DataGridViewRow dr in dgv_P201.Rows)
                {
                    dgv_Pn.Rows[rowsInd].Cells[3].Value = dr.Cells[3].Value;
                    rowsInd++;
                }
                foreach (DataGridViewRow dr in dgv_P251.Rows)
                {
                    dgv_Pn.Rows[rowsInd].Cells[3].Value = dr.Cells[3].Value;
                    rowsInd++;
                }
                CellColor(dgv_Pn,3);
            }
            else if (tabControl1.SelectedTab == tpg_Un)
            {
                // On the monitor tab nothing is read here. Clearing the error count lets the
                // re-enabled timer resume polling after it had stopped at five errors.
                ErrComTimes = 0;
            }
            else
            {
                tmpDgv = (DataGridView)tabControl1.SelectedTab.Tag;
                tmpDataRang = (ParameterInfoClass)tmpDgv.Tag; 
                // The block index from the grid's Tag gives the start row in dgv_Pn; for example
                // dgv_P201 copies into rows 200–249.
                rowsInd = dgvRowsNum[0, tmpDataRang.RegAddress];
                ReadPn(tmpDgv);
                foreach (DataGridViewRow dr in tmpDgv.Rows)
                {
                    dgv_Pn.Rows[rowsInd].Cells[3].Value = dr.Cells[3].Value;
                    rowsInd++;
                }
            }
            timer1.Enabled = true;
        }

        #region//Excel操作
        private void OpenExcel()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Excel(*.xls)|*.xls";
            // A new dialog's FilterIndex defaults to 1, so this branch is the one taken.
            if (ofd.FilterIndex == 1)
            {
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        string[] tmp;
                        // The returned array is indexed by dgv_Pn row and must cover all rows. A
                        // shorter array throws inside SetDgvCellValue, which shows the
                        // open-failure message and leaves UserFileName unchanged.
                        串口测试.NewFolder1.StaticClass.NpoiReadExcel(ofd.FileName, out tmp);
                        SetDgvCellValue(dgv_Pn, tmp, 0);
                        SetDgvCellValue(dgv_P001, tmp, dgvRowsNum[0, 0]);
                        SetDgvCellValue(dgv_P051, tmp, dgvRowsNum[0, 1]);
                        SetDgvCellValue(dgv_P101, tmp, dgvRowsNum[0, 2]);
                        SetDgvCellValue(dgv_P151, tmp, dgvRowsNum[0, 3]);
                        SetDgvCellValue(dgv_P201, tmp, dgvRowsNum[0, 4]);
                        SetDgvCellValue(dgv_P251, tmp, dgvRowsNum[0, 5]);
                        UserFileName = ofd.FileName;
                        MessageBox.Show(LanguageClass.wjydk);
                    }
                    catch
                    {
                        MessageBox.Show(LanguageClass.dkwjsb);
                    }                    
                }
            }          
        }
        /// <summary>
        /// Fills column 4 from val starting at rowS. For example rowS 50 puts val[50] into dgv_P051
        /// row 0. The cells are then recoloured against the defaults.
        /// </summary>
        private void SetDgvCellValue(DataGridView dgv, string[] val, int rowS)
        {
            for (int i = 0; i < dgv.RowCount; i++)
            {
                dgv.Rows[i].Cells[4].Value = val[i + rowS];
            }
            CellColor(dgv,4);
        }
        #endregion
        #region//Modbus通讯
        /// <summary>
        /// Reads one register per row, starting at dgvRowsNum[1, block]. For dgv_P051 that is 50
        /// registers from 51. Each value is formatted by column 10: above 1 as hex, 1 as signed,
        /// otherwise unsigned. It returns true only after a successful read; on failure the status
        /// line gets modbusStatus.
        /// </summary>
        private bool ReadPn(DataGridView dgv)
        {
            ParameterInfoClass tmpDataRang = (ParameterInfoClass)dgv.Tag;
            UInt16 addr = tmpDataRang.RegAddress;
            UInt16 rows = (UInt16)dgv.Rows.Count;
            UInt16[] response = new UInt16[rows];
            string curtStr;
            int dispF;           
            String sqlStr;
            if (Open())
            {
                if (mb.SendFc3(1, 3, dgvRowsNum[1,addr], rows, ref response))
                {
                    for (int i = 0; i < rows; i++)
                    {
                        dispF = (int)dgv.Rows[i].Cells[10].Value;
                        if (dispF > 1)
                        {
                            curtStr = response[i].ToString("X");
                        }
                        else if (dispF == 1)
                        {
                            curtStr = ((Int16)response[i]).ToString();
                        }
                        else
                        {
                            curtStr = response[i].ToString();
                        }
                        dgv.Rows[i].Cells[3].Value = curtStr;

                        // Stores each formatted current value in tbl_all01, matched on the row's
                        // address, with single quotes doubled.
                        sqlStr = string.Format("update tbl_all01 set 当前值='{0}' where 地址= '{1}'",
                                              curtStr,
                                              Convert.ToString(dgv.Rows[i].Cells[1].Value).Replace("'", "''"));
                        串口测试.NewFolder1.DatabaseClass.GetInstance().ReadWriteData(sqlStr, null);
                    }
                    CellColor(dgv,3);
                    MainFrm.disstatue(tmpDataRang.ParameterName + "-->"
                        + LanguageClass.dqcg);
                }
                else
                {
                    MainFrm.disstatue(tmpDataRang.ParameterName + "-->"
                        + LanguageClass.dqsb + "-->" + mb.modbusStatus);
                    return false;
                }
            }
            else
            {
                MainFrm.disstatue(tmpDataRang.ParameterName + "-->"
                    + LanguageClass.dqsb + "-->" + mb.modbusStatus);
                return false;
            }
            mb.Close();
            return true;
        }
        
        /// <summary>
        /// Turns WritePn's result code into a message. Codes 3 and 4 are connection failures, so
        /// modbusStatus is also shown on the status line.
        /// </summary>
        private void WritePn2(DataGridView dgv)
        {
            ParameterInfoClass tmpDataRang = (ParameterInfoClass)dgv.Tag;            
            switch (WritePn(dgv))
            {
                case 0:
                    MessageBox.Show(tmpDataRang.ParameterName + LanguageClass.xrcg); 
                    break;
                case 1:
                case 2:
                    MessageBox.Show(tmpDataRang.ParameterName + LanguageClass.xrsb); 
                    break;
                case 3:
                case 4:
                    MainFrm.disstatue(mb.modbusStatus);
                    MessageBox.Show(tmpDataRang.ParameterName + LanguageClass.xrsb); 
                    break;
            }
            mb.Close();
        }
        /// <summary>
        /// Returns 0 on success, 1 if a value cannot be parsed, 2 if a value fails CheckValue, 3 if
        /// the port cannot be opened, and 4 if the write is refused. All rows are written in one
        /// function-16 request starting at the block's first register. The port is left for the
        /// caller to close.
        /// </summary>
        private int WritePn(DataGridView dgv)
        {
            // Waits sl (20 ms) before each block, which spaces out the six writes made by a full
            // import.
            System.Threading.Thread.Sleep(sl);
            UInt16 addr = ((ParameterInfoClass)dgv.Tag).RegAddress;
            UInt16 rows = (UInt16)dgv.Rows.Count;
            UInt16[] value = new UInt16[rows];
            try
            {
                int disF;
                for (int i = 0; i < rows; i++)
                {
                    disF = (int)dgv.Rows[i].Cells[10].Value;
                    if (disF > 1)
                    {
                        // Hex-format cells hold digits without a prefix; "1A" parses to 26. Text
                        // that does not parse throws and ends in code 1.
                        value[i] = (UInt16)Int32.Parse(dgv.Rows[i].Cells[4].Value.ToString(), System.Globalization.NumberStyles.HexNumber);
                    }
                    else
                    {
                        value[i] = (UInt16)Convert.ToInt32(dgv.Rows[i].Cells[4].Value);
                    }
                    String err;
                    // CheckValue's out parameter replaces value[i] with the validated value. The
                    // row index is shifted by the block's start so the right PData_Pn entry is
                    // used.
                    if (!CheckValue(dgv.Rows[i], i+dgvRowsNum[0, addr], 4, out value[i], out err))
                    {
                        MainFrm.disstatue(dgv.Rows[i].Cells[1].Value + err);
                        return 2;
                    }
                }
                if (Open())
                {
                    if (mb.SendFc16(1, dgvRowsNum[1, addr], rows, value)) { return 0; }
                    else return 4;
                }
                else return 3;
            }
            catch
            {
                return 1;
            }
        }
        /// <summary>
        /// Reuses an open connection; otherwise it opens with the settings held in COM.
        /// </summary>
        public bool Open()
        {          
            if (mb.IsOpen()) return true;
            else
            {
                if (mb.Open(COM.portName, COM.baudRate, COM.databits,
                    COM.parity, COM.stopBits)) return true;
                else return false;
            }
        }
        #endregion
        #region//单元格值改变
        private void dgv_Pn_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView tmpDgv = (DataGridView)sender;
            // Stores the cell value before editing in the field shared with the end-edit handlers,
            // so a rejected edit can be restored.
            CellValueOld = tmpDgv.CurrentCell.Value;
        }
        /// <summary>
        /// Handles edits in the full grid. Column 4 edits are only mirrored to the matching slice
        /// row. Column 3 edits are written straight to the device as one register and then
        /// mirrored.
        /// </summary>
        private void dgv_Pn_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            MainFrm.disstatue("-->");
            DataGridView tmpDgv = (DataGridView)sender;
            // If the value did not change, nothing is checked or sent.
            if (Object.Equals(CellValueOld, tmpDgv.CurrentCell.Value)) return;
            UInt16[] value = new UInt16[1];
            String err;
            // In dgv_Pn the row index is already the PData_Pn index.
            if (!CheckValue(tmpDgv.CurrentRow, e.RowIndex,
                e.ColumnIndex, out value[0], out err))
            {
                tmpDgv.CurrentCell.Value = CellValueOld;
                MainFrm.disstatue(tmpDgv.CurrentRow.Cells[1].Value + "-->" + err);
                return;
            }
            UInt16 tmpAddr = ((ParameterInfoClass)tmpDgv.Tag).RegAddress;
            DataGridViewRow rowTmpPart;
            // Finds the slice that holds this row. For example row 120 is below 150, so it maps to
            // dgv_P101 row 20 and register 20 + 101 = 121.
            if (e.RowIndex < dgvRowsNum[0, 1])
            {
                rowTmpPart = dgv_P001.Rows[tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 0]];
                tmpAddr = (ushort)(tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 0] + dgvRowsNum[1, 0]);
            }
            else if (e.RowIndex < dgvRowsNum[0, 2])
            {
                rowTmpPart = dgv_P051.Rows[tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 1]];
                tmpAddr = (ushort)(tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 1] + dgvRowsNum[1, 1]);
            }
            else if (e.RowIndex < dgvRowsNum[0, 3])
            {
                rowTmpPart = dgv_P101.Rows[tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 2]];
                tmpAddr = (ushort)(tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 2] + dgvRowsNum[1, 2]);
            }
            else if (e.RowIndex < dgvRowsNum[0, 4])
            {
                rowTmpPart = dgv_P151.Rows[tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 3]];
                tmpAddr = (ushort)(tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 3] + dgvRowsNum[1, 3]);
            }
            else if (e.RowIndex < dgvRowsNum[0, 5])
            {
                rowTmpPart = dgv_P201.Rows[tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 4]];
                tmpAddr = (ushort)(tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 4] + dgvRowsNum[1, 4]);
            }
            else if (e.RowIndex < dgvRowsNum[0, 6])
            {
                rowTmpPart = dgv_P251.Rows[tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 5]];
                tmpAddr = (ushort)(tmpDgv.CurrentCell.RowIndex - dgvRowsNum[0, 5] + dgvRowsNum[1, 5]);
            }
            else
            {
                // Rows past 300 have no slice. They update only themselves, with register = row +
                // 1.
                rowTmpPart = tmpDgv.CurrentRow;
                tmpAddr = (ushort)(e.RowIndex + 1);
            }
            if (e.ColumnIndex == 4)
            {
                CellColor(tmpDgv.CurrentRow,4);
                rowTmpPart.Cells[4].Value = tmpDgv.CurrentCell.Value;
                CellColor(rowTmpPart,4);
            }
            else if (e.ColumnIndex == 3)
            {
                // A failed open or write puts the old value back, so the mirror below copies the
                // restored value, not the rejected one.
                if (this.Open())
                {
                    if (mb.SendFc16(1, tmpAddr, 1, value))
                    {
                        MainFrm.disstatue(tmpDgv.CurrentRow.Cells[1].Value + "-->" + LanguageClass.szjcqcg);
                    }
                    else
                    {
                       tmpDgv.CurrentCell.Value = CellValueOld;
                       MainFrm.disstatue("Un-->"
                           + LanguageClass.szjcqsb + "-->" + mb.modbusStatus);
                    }
                }
                else
                {
                    tmpDgv.CurrentCell.Value = CellValueOld;
                    MainFrm.disstatue("Un-->"
                        + LanguageClass.szjcqsb + "-->" + mb.modbusStatus);
                }
                rowTmpPart.Cells[3].Value = tmpDgv.CurrentCell.Value;
                CellColor(rowTmpPart, 3);
                CellColor(tmpDgv.CurrentRow, 3);
            }
        }

        private void dgv_P001_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView tmpDgv = (DataGridView)sender;
            CellValueOld = tmpDgv.CurrentCell.Value;
        }
        /// <summary>
        /// The shared end-edit handler for all six slice grids, mirroring dgv_Pn_CellEndEdit in the
        /// other direction.
        /// </summary>
        private void dgv_P001_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            MainFrm.disstatue("-->");
            DataGridView tmpDgv = (DataGridView)sender;
            if (Object.Equals(CellValueOld, tmpDgv.CurrentCell.Value)) return;
            UInt16 addr = ((ParameterInfoClass)tmpDgv.Tag).RegAddress;
            UInt16[] value = new UInt16[1];
            String err;
            // The slice row index plus the block start gives the dgv_Pn row, which is also the
            // PData_Pn index.
            if (!CheckValue(tmpDgv.CurrentRow, e.RowIndex + dgvRowsNum[0, addr],
                e.ColumnIndex, out value[0], out err))
            {
                tmpDgv.CurrentCell.Value = CellValueOld;
                MainFrm.disstatue(tmpDgv.CurrentRow.Cells[1].Value + "-->" + err);
                return;
            }
                      
            DataGridViewRow row = dgv_Pn.Rows[dgvRowsNum[0, addr] + tmpDgv.CurrentCell.RowIndex];
            if (e.ColumnIndex == 4)
            {
                CellColor(tmpDgv.CurrentRow,4);
                row.Cells[4].Value = tmpDgv.CurrentCell.Value;
                CellColor(row,4);
            }
            else if (e.ColumnIndex == 3)
            {
                if (this.Open())
                {
                    // The register is the block's first register plus the row. For example, row 7
                    // of dgv_P051 writes register 51 + 7 = 58.
                    if (mb.SendFc16(1, (UInt16)(dgvRowsNum[1, addr]
                        + tmpDgv.CurrentCell.RowIndex), 1, value))
                    {
                        MainFrm.disstatue(tmpDgv.CurrentRow.Cells[1].Value + "-->" + LanguageClass.szjcqcg);
                    }
                    else
                    {
                        tmpDgv.CurrentCell.Value = CellValueOld;
                        MainFrm.disstatue("Un-->"
                            + LanguageClass.szjcqsb + "-->" + mb.modbusStatus);
                    }
                }
                else
                {
                    tmpDgv.CurrentCell.Value = CellValueOld;
                    MainFrm.disstatue("Un-->"
                        + LanguageClass.szjcqsb + "-->" + mb.modbusStatus);
                }
                row.Cells[3].Value = tmpDgv.CurrentCell.Value;
                CellColor(row, 3);
                CellColor(tmpDgv.CurrentRow, 3);
            }
        }
        #endregion
        /// <summary>
        /// Marks each cell in column colu red when its text differs from the default in column 2,
        /// and black when it matches. The cell value is upper-cased first, so "1a" matches a
        /// default shown as "1A". Every row must have non-null values in both cells.
        /// </summary>
        private void CellColor(DataGridView dgv, int colu)//显示不同颜色
        {
            String strV;
            String strD;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                strV =row.Cells[colu].Value.ToString().ToUpper();
                strD = row.Cells[2].Value.ToString();
                if (strV != strD)
                {
                    row.Cells[colu].Style.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    row.Cells[colu].Style.ForeColor = System.Drawing.Color.Black;
                }
            }
        }
        /// <summary>
        /// The same comparison as the grid version, for a single row after one edit.
        /// </summary>
        private void CellColor(DataGridViewRow row, int colu)//显示不同颜色
        {
            String strV;
            String strD;
            strV = row.Cells[colu].Value.ToString().ToUpper();
            strD = row.Cells[2].Value.ToString();
            if (strV != strD)
                row.Cells[colu].Style.ForeColor = System.Drawing.Color.Red;
            else
                row.Cells[colu].Style.ForeColor = System.Drawing.Color.Black;
        }

        #region//单元格数据处理
        /// <summary>
        /// Validates one cell against the limits of PData_Pn[ind] and returns the value as it will
        /// be sent. It returns false with err set to a range message (szzccfw) or a parse message
        /// (sjwx).
        /// </summary>
        private bool CheckValue(DataGridViewRow row, Int32 ind, int colu, 
            out UInt16 rtnV, out string err)
        {
            err = "";
            rtnV = 0;
            int format = PData_Pn[ind].dispformat;
            int value = 0;
            try
            {
                if (format > 1)
                {
                    // Parses the cell as hex. "FFFF" gives 65535, and "FFFFFFFF" gives -1, which
                    // falls outside 0–65535 and is rejected.
                    value = Convert.ToInt32(row.Cells[colu].Value.ToString(), 16);
                    if (value < 0 || value > 65535)
                    {
                        err = LanguageClass.szzccfw;
                        return false;
                    }
                }
                else if (format == 1)
                {
                    value = Convert.ToInt32(row.Cells[colu].Value);
                }
                else
                {
                    value = Convert.ToInt32(row.Cells[colu].Value);
                }

                if (format == 1)
                {
                    // Format 1 compares as signed: stored limits 65436 and 100 become -100 and
                    // 100.
                    if (value < (Int16)PData_Pn[ind].minvalue 
                        || value > (Int16)PData_Pn[ind].maxvalue)
                    {
                        err = LanguageClass.szzccfw;
                        return false;
                    }
                }
                else if (format == 2)
                {                    
                    // Format 2 checks each of the four hex digits on its own against the matching
                    // digits of min and max. With min 0x0000 and max 0x0213, value 0x0105 fails
                    // because its lowest digit 5 is above 3, even though 0x0105 is below 0x0213.
                    rtnV = (UInt16)value;
                    if ((rtnV&0xf) < (PData_Pn[ind].minvalue&0xf)
                        || (rtnV&0xf) > (PData_Pn[ind].maxvalue&0xf)
                        || ((rtnV>>4)&0xf) < ((PData_Pn[ind].minvalue >> 4)&0xf)
                        || ((rtnV>>4)&0xf) > ((PData_Pn[ind].maxvalue >> 4)&0xf)
                        || ((rtnV>>8)&0xf) < ((PData_Pn[ind].minvalue >> 8)&0xf)
                       || ((rtnV >> 8) & 0xf) > ((PData_Pn[ind].maxvalue >> 8) & 0xf)
                        || ((rtnV>>12)&0xf) < ((PData_Pn[ind].minvalue >> 12)&0xf)
                        || ((rtnV>>12)&0xf) > ((PData_Pn[ind].maxvalue >> 12)&0xf))
                       {
                           err = LanguageClass.szzccfw;
                           return false;
                        }
                }
                else  //无符号10进制数
                {
                    // Formats 0 and 3 and above compare the whole value as unsigned.
                    if (value < PData_Pn[ind].minvalue
                        || value > PData_Pn[ind].maxvalue)
                    {
                        err = LanguageClass.szzccfw;
                        return false;
                    }
                }
              
            }
            catch
            {
                err = LanguageClass.sjwx;
                return false;
            }
            // Signed values wrap into 16 bits here; -100 is sent as 65436.
            rtnV = (UInt16)value;
            return true;
        }
        #endregion
        /// <summary>
        /// Switching tabs re-reads the newly selected block from the device. That also re-enables
        /// the timer, so polling starts on the first tab change.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            tbtn_export_Click(null, null);
        }
        /// <summary>
        /// Each tick reads the monitor registers while the monitor tab is selected, then reads the
        /// alarm register in every case. Each successful read clears ErrComTimes and each failure
        /// adds 1. At 5 the timer stops until export on the monitor tab or Enter clears the count.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (ErrComTimes < 5)//判断通信质量
            {
                if (tabControl1.SelectedTab == tpg_Un)
                {
                    ///Un变量读取
                    UInt16 rows = (UInt16)dgv_Un.Rows.Count;
                    UInt16[] response = new UInt16[rows];
                    string strCurt;
                    byte btCurt;
                    int dispF;
                    if (Open())
                    {
                        // Monitor values are read as one register per dgv_Un row, starting at
                        // register 2000.
                        if (mb.SendFc3(1, 3, 2000, rows, ref response))
                        {
                            ErrComTimes = 0;
                            Time1Count++;
                            for (int i = 0; i < rows; i++)
                            {
                                dispF = (int)dgv_Un.Rows[i].Cells[10].Value;
                                if (dispF == 3)
                                {
                                    // Format 3 shows the low byte as eight binary digits. For
                                    // example 5 becomes "B.00000101", and the high byte is
                                    // dropped. Format 2 prefixes hex with "H.", so 0x1A2B becomes
                                    // "H.1A2B".
                                    btCurt = (byte)response[i];
                                    strCurt = Convert.ToString(btCurt, 2);
                                    int Count = 8-strCurt.Length;
                                    for (int c = 0; c < Count; c++)
                                    {
                                        strCurt = "0"+strCurt;
                                    }
                                    strCurt="B." + strCurt;
                                }
                                else if (dispF == 2)
                                {
                                    strCurt = response[i].ToString("X");
                                    strCurt = "H." + strCurt;
                                }
                                else if (dispF == 1)
                                {
                                    strCurt = ((Int16)response[i]).ToString();
                                }
                                else
                                {
                                    strCurt = response[i].ToString();
                                }
                                dgv_Un.Rows[i].Cells[3].Value = strCurt;
                            }
                            MainFrm.disstatue("Un-->" 
                                + LanguageClass.sjgxz + "..." + Time1Count);
                        }
                        else
                        {
                            ErrComTimes++;
                            MainFrm.disstatue("Un-->"
                                + LanguageClass.gxsjsb + "-->" + mb.modbusStatus);
                        }
                    }
                    else
                    {
                        ErrComTimes++;
                        MainFrm.disstatue("Un-->"
                            + LanguageClass.gxsjsb + "-->" + mb.modbusStatus);
                    }
                    mb.Close();
                }
                ///报警变量读取
                UInt16[] response2 = new UInt16[1];
                if (Open())
                {
                    // A single alarm register at 1000. Zero clears the label; any other code is
                    // turned into text by LanguageClass.GetAlarm.
                    if (mb.SendFc3(1, 3, 1000, 1, ref response2))//预警报警码
                    {                        
                        ErrComTimes = 0;
                        if (response2[0] == 0)
                            tbtn_info.Text = "";
                        else
                        {
                            tbtn_info.Text = LanguageClass.bj 
                                + LanguageClass.GetAlarm(response2[0]);
                        }                        
                    }
                    else
                    {
                        ErrComTimes++;
                        tbtn_info.Text = LanguageClass.bjsb;
                    }
                }
                else
                {
                    ErrComTimes++;
                    tbtn_info.Text = LanguageClass.bjsb;
                }
                mb.Close();
            }
            else//出现5次错误停止查询
            {
                // The status message carries the error count and modbusStatus from the last
                // failure.
                timer1.Enabled = false;
                MainFrm.disstatue(LanguageClass.sbcs
                    + ErrComTimes + "-->" + mb.modbusStatus);      
            }
        }
        /// <summary>
        /// On closing, stores each dgv_Pn row's user data (column 4) into column 文件数据 of tbl_Pn,
        /// matched on the address, with quotes doubled. Any row with a null user-data cell throws
        /// here.
        /// </summary>
        private void ParameterCSForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            string tmpSql;
            string userData = "";
            foreach (DataGridViewRow row in dgv_Pn.Rows)
            {
                userData = row.Cells[4].Value.ToString();
                tmpSql = string.Format("update tbl_Pn set 文件数据='{0}' where 地址= '{1}'",
                                      userData.Replace("'", "''"),
                                      Convert.ToString(row.Cells[1].Value).Replace("'", "''"));
                串口测试.NewFolder1.DatabaseClass.GetInstance().ReadWriteData(tmpSql,null);
            }
        }
        /// <summary>
        /// Leaving the form stops polling and closes the port so other forms can use it.
        /// </summary>
        private void ParameterCSForm_Leave(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            mb.Close();
        }
        /// <summary>
        /// Coming back clears the error count, but polling restarts only when import or export runs
        /// again.
        /// </summary>
        private void ParameterCSForm_Enter(object sender, EventArgs e)
        {
            ErrComTimes = 0;           
        }

        #region//缓存
        /// <summary>
        /// Delay in milliseconds before each block write in WritePn.
        /// </summary>
        private Int32 sl = 20;
        /// <summary>
        /// Holds the value from the last CellBeginEdit in any grid; the matching CellEndEdit
        /// compares against it and restores it on rejection.
        /// </summary>
        object CellValueOld = null;
        /// <summary>
        /// Consecutive failed reads counted by timer1_Tick; polling stops when it reaches 5.
        /// </summary>
        private Int32 ErrComTimes = 0;
        /// <summary>
        /// Successful monitor reads since the form was created, shown on the status line as a
        /// progress count.
        /// </summary>
        private Int32 Time1Count = 0;
        /// <summary>
        /// Row 0 gives the dgv_Pn start row of each 50-row block, with 300 as the end of the last
        /// block. Row 1 gives the register that block's first row maps to. For example block 3
        /// covers rows 150–199 and registers 151–200.
        /// </summary>
        private ushort[,] dgvRowsNum = new ushort[,]{
                                                    {0,  50, 100, 150, 200, 250,300},
                                                    {1,  51, 101, 151, 201, 251,301}};
        #endregion

    }
}
