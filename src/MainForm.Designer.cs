namespace Lannovik
{
    partial class MainForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        private void InitializeComponent()
        {
            this.lblKeyword = new System.Windows.Forms.Label();
            this.lblFilter = new System.Windows.Forms.Label();
            this.lblSvrScore = new System.Windows.Forms.Label();
            this.txtKeyword = new System.Windows.Forms.TextBox();
            this.cbBaoYou = new System.Windows.Forms.CheckBox();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.nudSvrScore = new System.Windows.Forms.NumericUpDown();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.cbIncludeMonthlySales = new System.Windows.Forms.CheckBox();
            this.cbIncludeTianjin = new System.Windows.Forms.CheckBox();
            this.cbAppendItemId = new System.Windows.Forms.CheckBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnReCo = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.richTextBox2 = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudSvrScore)).BeginInit();
            this.SuspendLayout();
            // 
            // lblKeyword, lblFilter, lblSvrScore
            // 
            SetControlAutoSize(this.lblKeyword, true);
            this.lblKeyword.Location = new System.Drawing.Point(12, 16);
            this.lblKeyword.Text = "关键词";
            SetControlAutoSize(this.lblFilter, true);
            this.lblFilter.Location = new System.Drawing.Point(284, 16);
            this.lblFilter.Text = "过滤";
            SetControlAutoSize(this.lblSvrScore, true);
            this.lblSvrScore.Location = new System.Drawing.Point(440, 16);
            this.lblSvrScore.Text = "评分";
            // 
            // txtKeyword
            // 
            this.txtKeyword.Location = new System.Drawing.Point(60, 12);
            SetControlName(this.txtKeyword, "txtKeyword");
            this.txtKeyword.Size = new System.Drawing.Size(160, 21);
            // 
            // cbBaoYou
            // 
            SetControlAutoSize(this.cbBaoYou, true);
            this.cbBaoYou.Location = new System.Drawing.Point(228, 14);
            SetControlName(this.cbBaoYou, "cbBaoYou");
            this.cbBaoYou.Text = "包邮";
            // 
            // txtFilter
            // 
            this.txtFilter.Location = new System.Drawing.Point(316, 12);
            SetControlName(this.txtFilter, "txtFilter");
            this.txtFilter.Size = new System.Drawing.Size(116, 21);
            // 
            // nudSvrScore
            // 
            this.nudSvrScore.DecimalPlaces = 1;
            this.nudSvrScore.Increment = 0.1M;
            this.nudSvrScore.Location = new System.Drawing.Point(472, 12);
            SetNumericUpDownMinimum(this.nudSvrScore, 0M);
            SetControlName(this.nudSvrScore, "nudSvrScore");
            this.nudSvrScore.Size = new System.Drawing.Size(42, 21);
            SetNumericUpDownValue(this.nudSvrScore, 0M);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(520, 10);
            SetControlName(this.button1, "button1");
            this.button1.Size = new System.Drawing.Size(80, 25);
            this.button1.Text = "开始采集";
            SetButtonUseVisualStyleBackColor(this.button1, true);
            AddControlClickHandler(this.button1, new System.EventHandler(this.button1_Click));
            // 
            // button2
            // 
            SetControlAnchor(this.button2, System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.button2.Location = new System.Drawing.Point(692, 10);
            SetControlName(this.button2, "button2");
            this.button2.Size = new System.Drawing.Size(80, 25);
            this.button2.Text = "退出";
            SetButtonUseVisualStyleBackColor(this.button2, true);
            AddControlClickHandler(this.button2, new System.EventHandler(this.button2_Click));
            // 
            // cbIncludeMonthlySales
            // 
            SetControlAutoSize(this.cbIncludeMonthlySales, true);
            this.cbIncludeMonthlySales.Location = new System.Drawing.Point(12, 45);
            SetControlName(this.cbIncludeMonthlySales, "cbIncludeMonthlySales");
            this.cbIncludeMonthlySales.Text = "导出月售";
            // 
            // cbIncludeTianjin
            // 
            SetControlAutoSize(this.cbIncludeTianjin, true);
            this.cbIncludeTianjin.Location = new System.Drawing.Point(110, 45);
            SetControlName(this.cbIncludeTianjin, "cbIncludeTianjin");
            this.cbIncludeTianjin.Text = "导出天津";
            // 
            // cbAppendItemId
            // 
            SetControlAutoSize(this.cbAppendItemId, true);
            this.cbAppendItemId.Location = new System.Drawing.Point(208, 45);
            SetControlName(this.cbAppendItemId, "cbAppendItemId");
            this.cbAppendItemId.Text = "附加商品ID";
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(520, 41);
            SetControlName(this.btnExport, "btnExport");
            this.btnExport.Size = new System.Drawing.Size(80, 25);
            this.btnExport.Text = "导出";
            SetButtonUseVisualStyleBackColor(this.btnExport, true);
            AddControlClickHandler(this.btnExport, new System.EventHandler(this.btnExport_Click));
            // 
            // btnReCo
            // 
            this.btnReCo.Enabled = false;
            this.btnReCo.Location = new System.Drawing.Point(606, 41);
            SetControlName(this.btnReCo, "btnReCo");
            this.btnReCo.Size = new System.Drawing.Size(80, 25);
            this.btnReCo.Text = "重新采集";
            SetButtonUseVisualStyleBackColor(this.btnReCo, true);
            AddControlClickHandler(this.btnReCo, new System.EventHandler(this.btnReCo_Click));
            // 
            // btnClear
            // 
            SetControlAnchor(this.btnClear, System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnClear.Location = new System.Drawing.Point(692, 41);
            SetControlName(this.btnClear, "btnClear");
            this.btnClear.Size = new System.Drawing.Size(80, 25);
            this.btnClear.Text = "清理内存";
            SetButtonUseVisualStyleBackColor(this.btnClear, true);
            AddControlClickHandler(this.btnClear, new System.EventHandler(this.btnClear_Click));
            // 
            // listView1
            // 
            SetControlAnchor(this.listView1, System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            AddListViewColumns(GetListViewColumns(this.listView1), new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(12, 72);
            SetControlName(this.listView1, "listView1");
            this.listView1.Size = new System.Drawing.Size(760, 330);
            SetListViewUseCompatibleStateImageBehavior(this.listView1, false);
            SetListViewView(this.listView1, System.Windows.Forms.View.Details);
            AddControlMouseDoubleClickHandler(this.listView1, new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDoubleClick));
            SetColumnHeaderText(this.columnHeader1, "链接");
            SetColumnHeaderWidth(this.columnHeader1, 400);
            SetColumnHeaderText(this.columnHeader2, "评分");
            SetColumnHeaderWidth(this.columnHeader2, 80);
            SetColumnHeaderText(this.columnHeader3, "销量");
            SetColumnHeaderWidth(this.columnHeader3, 120);
            SetColumnHeaderText(this.columnHeader4, "学校");
            SetColumnHeaderWidth(this.columnHeader4, 120);
            // 
            // richTextBox2
            // 
            SetControlAnchor(this.richTextBox2, System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.richTextBox2.Location = new System.Drawing.Point(12, 408);
            SetControlName(this.richTextBox2, "richTextBox2");
            this.richTextBox2.ReadOnly = true;
            this.richTextBox2.Size = new System.Drawing.Size(760, 140);
            // 
            // MainForm
            // 
            SetContainerAutoScaleDimensions(this, new System.Drawing.SizeF(6F, 12F));
            SetContainerAutoScaleMode(this, System.Windows.Forms.AutoScaleMode.Font);
            SetFormClientSize(this, new System.Drawing.Size(784, 560));
            ((System.Windows.Forms.Control.ControlCollection)GetControlControls(this)).AddRange(new System.Windows.Forms.Control[] {
            this.lblKeyword,
            this.lblFilter,
            this.lblSvrScore,
            this.txtKeyword,
            this.cbBaoYou,
            this.txtFilter,
            this.nudSvrScore,
            this.button1,
            this.button2,
            this.cbIncludeMonthlySales,
            this.cbIncludeTianjin,
            this.cbAppendItemId,
            this.btnExport,
            this.btnReCo,
            this.btnClear,
            this.listView1,
            this.richTextBox2});
            SetControlName(this, "MainForm");
            SetFormStartPosition(this, System.Windows.Forms.FormStartPosition.CenterScreen);
            this.Text = "Lannovik";
            AddFormClosingHandler(this, new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing));
            EndInitComponent(this.nudSvrScore);
            ResumeControlLayout(this, false);
            PerformControlLayout(this);
        }

        private System.Windows.Forms.Label lblKeyword;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.Label lblSvrScore;
        private System.Windows.Forms.TextBox txtKeyword;
        private System.Windows.Forms.CheckBox cbBaoYou;
        private System.Windows.Forms.TextBox txtFilter;
        private System.Windows.Forms.NumericUpDown nudSvrScore;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox cbIncludeMonthlySales;
        private System.Windows.Forms.CheckBox cbIncludeTianjin;
        private System.Windows.Forms.CheckBox cbAppendItemId;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnReCo;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.RichTextBox richTextBox2;
    }
}
