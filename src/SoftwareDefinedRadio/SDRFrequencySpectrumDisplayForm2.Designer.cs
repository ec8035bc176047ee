namespace SkySonde_Server.SoftwareDefinedRadio
{
    partial class SDRFrequencySpectrumDisplayForm2
    {
        /// <summary>
        /// Required designer variable.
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
            this.zedGraphControlFFT = new ZedGraph.ZedGraphControl();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.backgroundWorkerGainStatus = new System.ComponentModel.BackgroundWorker();
            this.zoomInCheckBox = new System.Windows.Forms.CheckBox();
            this.lbl_AutoTrim1 = new System.Windows.Forms.Label();
            this.lbl_AutoTrim2 = new System.Windows.Forms.Label();
            this.cb_narrowBand = new System.Windows.Forms.CheckBox();
            this.cb_autoTrim1 = new System.Windows.Forms.CheckBox();
            this.cb_autoTrim2 = new System.Windows.Forms.CheckBox();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // zedGraphControlFFT
            // 
            this.zedGraphControlFFT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zedGraphControlFFT.Location = new System.Drawing.Point(16, 73);
            this.zedGraphControlFFT.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.zedGraphControlFFT.Name = "zedGraphControlFFT";
            this.zedGraphControlFFT.PanButtons = System.Windows.Forms.MouseButtons.None;
            this.zedGraphControlFFT.PanButtons2 = System.Windows.Forms.MouseButtons.None;
            this.zedGraphControlFFT.ScrollGrace = 0D;
            this.zedGraphControlFFT.ScrollMaxX = 0D;
            this.zedGraphControlFFT.ScrollMaxY = 0D;
            this.zedGraphControlFFT.ScrollMaxY2 = 0D;
            this.zedGraphControlFFT.ScrollMinX = 0D;
            this.zedGraphControlFFT.ScrollMinY = 0D;
            this.zedGraphControlFFT.ScrollMinY2 = 0D;
            this.zedGraphControlFFT.Size = new System.Drawing.Size(1097, 772);
            this.zedGraphControlFFT.TabIndex = 0;
            this.zedGraphControlFFT.UseExtendedPrintDialog = true;
            this.zedGraphControlFFT.ZoomButtons = System.Windows.Forms.MouseButtons.Middle;
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 859);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
            this.statusStrip1.Size = new System.Drawing.Size(1131, 22);
            this.statusStrip1.TabIndex = 9;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(55, 17);
            this.toolStripStatusLabel1.Text = "SDR Gain";
            // 
            // backgroundWorkerGainStatus
            // 
            this.backgroundWorkerGainStatus.WorkerSupportsCancellation = true;
            this.backgroundWorkerGainStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorkerGainStatus_DoWork);
            // 
            // zoomInCheckBox
            // 
            this.zoomInCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.zoomInCheckBox.AutoSize = true;
            this.zoomInCheckBox.Location = new System.Drawing.Point(1057, 18);
            this.zoomInCheckBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.zoomInCheckBox.Name = "zoomInCheckBox";
            this.zoomInCheckBox.Size = new System.Drawing.Size(74, 20);
            this.zoomInCheckBox.TabIndex = 8;
            this.zoomInCheckBox.Text = "Zoom In";
            this.zoomInCheckBox.UseVisualStyleBackColor = true;
            this.zoomInCheckBox.CheckedChanged += new System.EventHandler(this.zoomInCheckBox_CheckedChanged);
            // 
            // lbl_AutoTrim1
            // 
            this.lbl_AutoTrim1.AutoSize = true;
            this.lbl_AutoTrim1.Location = new System.Drawing.Point(184, 6);
            this.lbl_AutoTrim1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_AutoTrim1.Name = "lbl_AutoTrim1";
            this.lbl_AutoTrim1.Size = new System.Drawing.Size(61, 16);
            this.lbl_AutoTrim1.TabIndex = 10;
            this.lbl_AutoTrim1.Text = "AutoTrim";
            this.lbl_AutoTrim1.DoubleClick += new System.EventHandler(this.lbl_AutoTrim1_DoubleClick);
            // 
            // lbl_AutoTrim2
            // 
            this.lbl_AutoTrim2.AutoSize = true;
            this.lbl_AutoTrim2.Location = new System.Drawing.Point(184, 31);
            this.lbl_AutoTrim2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_AutoTrim2.Name = "lbl_AutoTrim2";
            this.lbl_AutoTrim2.Size = new System.Drawing.Size(61, 16);
            this.lbl_AutoTrim2.TabIndex = 11;
            this.lbl_AutoTrim2.Text = "AutoTrim";
            this.lbl_AutoTrim2.DoubleClick += new System.EventHandler(this.lbl_AutoTrim2_DoubleClick);
            // 
            // cb_narrowBand
            // 
            this.cb_narrowBand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cb_narrowBand.AutoSize = true;
            this.cb_narrowBand.Location = new System.Drawing.Point(920, 18);
            this.cb_narrowBand.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cb_narrowBand.Name = "cb_narrowBand";
            this.cb_narrowBand.Size = new System.Drawing.Size(104, 20);
            this.cb_narrowBand.TabIndex = 12;
            this.cb_narrowBand.Text = "Narrow Band";
            this.cb_narrowBand.UseVisualStyleBackColor = true;
            this.cb_narrowBand.CheckedChanged += new System.EventHandler(this.cb_narrowBand_CheckedChanged);
            // 
            // cb_autoTrim1
            // 
            this.cb_autoTrim1.Location = new System.Drawing.Point(16, 6);
            this.cb_autoTrim1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cb_autoTrim1.Name = "cb_autoTrim1";
            this.cb_autoTrim1.Size = new System.Drawing.Size(160, 30);
            this.cb_autoTrim1.TabIndex = 13;
            this.cb_autoTrim1.Text = "AutoTrim Low";
            this.cb_autoTrim1.UseVisualStyleBackColor = true;
            // 
            // cb_autoTrim2
            // 
            this.cb_autoTrim2.Location = new System.Drawing.Point(16, 31);
            this.cb_autoTrim2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cb_autoTrim2.Name = "cb_autoTrim2";
            this.cb_autoTrim2.Size = new System.Drawing.Size(160, 30);
            this.cb_autoTrim2.TabIndex = 14;
            this.cb_autoTrim2.Text = "AutoTrim High";
            this.cb_autoTrim2.UseVisualStyleBackColor = true;
            // 
            // SDRFrequencySpectrumDisplayForm2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1131, 881);
            this.Controls.Add(this.cb_autoTrim2);
            this.Controls.Add(this.cb_autoTrim1);
            this.Controls.Add(this.cb_narrowBand);
            this.Controls.Add(this.lbl_AutoTrim2);
            this.Controls.Add(this.lbl_AutoTrim1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.zoomInCheckBox);
            this.Controls.Add(this.zedGraphControlFFT);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "SDRFrequencySpectrumDisplayForm2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SDRFrequencySpectrumDisplayForm_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ZedGraph.ZedGraphControl zedGraphControlFFT;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.ComponentModel.BackgroundWorker backgroundWorkerGainStatus;
        private System.Windows.Forms.CheckBox zoomInCheckBox;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Label lbl_AutoTrim1;
        private System.Windows.Forms.Label lbl_AutoTrim2;
        private System.Windows.Forms.CheckBox cb_narrowBand;
        private System.Windows.Forms.CheckBox cb_autoTrim1;
        private System.Windows.Forms.CheckBox cb_autoTrim2;
    }
}
