namespace SkySonde_Server.SoftwareDefinedRadio
{
    partial class SDRFrequencySpectrumDisplayForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelFrequency = new System.Windows.Forms.Label();
            this.numericUpDownFrequencyMHz = new SkySonde_Server.NumericUpDownFix();
            this.enableAudioOutCheckBox = new System.Windows.Forms.CheckBox();
            this.antennaARadioButton = new System.Windows.Forms.RadioButton();
            this.antennaBRadioButton = new System.Windows.Forms.RadioButton();
            this.zedGraphControlFFT = new ZedGraph.ZedGraphControl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelFilterSet = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequencyMHz)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelFrequency
            // 
            this.labelFrequency.AutoSize = true;
            this.labelFrequency.Location = new System.Drawing.Point(12, 15);
            this.labelFrequency.Name = "labelFrequency";
            this.labelFrequency.Text = "Frequency [MHz]";
            // 
            // numericUpDownFrequencyMHz
            // 
            this.numericUpDownFrequencyMHz.DecimalPlaces = 4;
            this.numericUpDownFrequencyMHz.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.numericUpDownFrequencyMHz.Location = new System.Drawing.Point(110, 12);
            this.numericUpDownFrequencyMHz.Maximum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.numericUpDownFrequencyMHz.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownFrequencyMHz.Name = "numericUpDownFrequencyMHz";
            this.numericUpDownFrequencyMHz.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownFrequencyMHz.TabIndex = 0;
            this.numericUpDownFrequencyMHz.Value = new decimal(new int[] { 403, 0, 0, 0 });
            this.numericUpDownFrequencyMHz.ValueChanged += new System.EventHandler(this.numericUpDownFrequencyMHz_ValueChanged);
            // 
            // enableAudioOutCheckBox
            // 
            this.enableAudioOutCheckBox.AutoSize = true;
            this.enableAudioOutCheckBox.Location = new System.Drawing.Point(250, 13);
            this.enableAudioOutCheckBox.Name = "enableAudioOutCheckBox";
            this.enableAudioOutCheckBox.TabIndex = 1;
            this.enableAudioOutCheckBox.Text = "Enable Audio Out";
            this.enableAudioOutCheckBox.CheckedChanged += new System.EventHandler(this.enableAudioOutCheckBox_CheckedChanged);
            // 
            // antennaARadioButton
            // 
            this.antennaARadioButton.AutoSize = true;
            this.antennaARadioButton.Location = new System.Drawing.Point(390, 13);
            this.antennaARadioButton.Name = "antennaARadioButton";
            this.antennaARadioButton.TabIndex = 2;
            this.antennaARadioButton.Text = "Antenna A";
            this.antennaARadioButton.CheckedChanged += new System.EventHandler(this.antennaRadioButton_CheckedChanged);
            // 
            // antennaBRadioButton
            // 
            this.antennaBRadioButton.AutoSize = true;
            this.antennaBRadioButton.Location = new System.Drawing.Point(480, 13);
            this.antennaBRadioButton.Name = "antennaBRadioButton";
            this.antennaBRadioButton.TabIndex = 3;
            this.antennaBRadioButton.Text = "Antenna B + Bias Tee";
            this.antennaBRadioButton.CheckedChanged += new System.EventHandler(this.antennaRadioButton_CheckedChanged);
            // 
            // zedGraphControlFFT
            // 
            this.zedGraphControlFFT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.zedGraphControlFFT.Location = new System.Drawing.Point(12, 44);
            this.zedGraphControlFFT.Name = "zedGraphControlFFT";
            this.zedGraphControlFFT.Size = new System.Drawing.Size(776, 480);
            this.zedGraphControlFFT.TabIndex = 4;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.toolStripStatusLabelFilterSet });
            this.statusStrip1.Location = new System.Drawing.Point(0, 538);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(800, 22);
            // 
            // toolStripStatusLabelFilterSet
            // 
            this.toolStripStatusLabelFilterSet.Name = "toolStripStatusLabelFilterSet";
            this.toolStripStatusLabelFilterSet.Text = "iMet-1/4 Filters";
            // 
            // SDRFrequencySpectrumDisplayForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 560);
            this.Controls.Add(this.labelFrequency);
            this.Controls.Add(this.numericUpDownFrequencyMHz);
            this.Controls.Add(this.enableAudioOutCheckBox);
            this.Controls.Add(this.antennaARadioButton);
            this.Controls.Add(this.antennaBRadioButton);
            this.Controls.Add(this.zedGraphControlFFT);
            this.Controls.Add(this.statusStrip1);
            this.Name = "SDRFrequencySpectrumDisplayForm";
            this.Text = "Frequency Spectrum";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequencyMHz)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelFrequency;
        private SkySonde_Server.NumericUpDownFix numericUpDownFrequencyMHz;
        private System.Windows.Forms.CheckBox enableAudioOutCheckBox;
        private System.Windows.Forms.RadioButton antennaARadioButton;
        private System.Windows.Forms.RadioButton antennaBRadioButton;
        private ZedGraph.ZedGraphControl zedGraphControlFFT;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelFilterSet;
    }
}
