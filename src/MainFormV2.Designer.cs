using System;
using System.Windows.Forms;

namespace SkySonde_Server
{
    partial class MainFormV2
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
            this.richTextBoxStatus = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.sdrPlayAntennaBPlusBiasTeeRadioButton = new System.Windows.Forms.RadioButton();
            this.sdrplayAntennaARadioButton = new System.Windows.Forms.RadioButton();
            this.enableAudioOutCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_FFT_IDX = new System.Windows.Forms.ComboBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.txt_ipAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lbl_mhz1 = new System.Windows.Forms.Label();
            this.lbl_mhz2 = new System.Windows.Forms.Label();
            this.fine_tune_2 = new NumericUpDownFix();
            this.fine_tune_1 = new NumericUpDownFix();
            this.rx_ind_2 = new SkySonde_Server.sonde_rx_indicator();
            this.rx_ind_1 = new SkySonde_Server.sonde_rx_indicator();
            this.numericUpDownFrequencyMHz = new NumericUpDownFix();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rb_ch1_imet54 = new System.Windows.Forms.RadioButton();
            this.rb_ch1_imet1 = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rb_ch2_imet54 = new System.Windows.Forms.RadioButton();
            this.rb_ch2_imet1 = new System.Windows.Forms.RadioButton();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.errorWindowPopoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLogFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sDRPlayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rTLSDRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fine_tune_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fine_tune_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequencyMHz)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBoxStatus
            // 
            this.richTextBoxStatus.Location = new System.Drawing.Point(16, 380);
            this.richTextBoxStatus.Margin = new System.Windows.Forms.Padding(2);
            this.richTextBoxStatus.Name = "richTextBoxStatus";
            this.richTextBoxStatus.Size = new System.Drawing.Size(489, 280);
            this.richTextBoxStatus.TabIndex = 0;
            this.richTextBoxStatus.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(18, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(209, 18);
            this.label1.TabIndex = 4;
            this.label1.Text = "SDR Center Frequency [MHz]:";
            // 
            // sdrPlayAntennaBPlusBiasTeeRadioButton
            // 
            this.sdrPlayAntennaBPlusBiasTeeRadioButton.AutoSize = true;
            this.sdrPlayAntennaBPlusBiasTeeRadioButton.Enabled = false;
            this.sdrPlayAntennaBPlusBiasTeeRadioButton.Location = new System.Drawing.Point(98, 284);
            this.sdrPlayAntennaBPlusBiasTeeRadioButton.Name = "sdrPlayAntennaBPlusBiasTeeRadioButton";
            this.sdrPlayAntennaBPlusBiasTeeRadioButton.Size = new System.Drawing.Size(129, 17);
            this.sdrPlayAntennaBPlusBiasTeeRadioButton.TabIndex = 10;
            this.sdrPlayAntennaBPlusBiasTeeRadioButton.TabStop = true;
            this.sdrPlayAntennaBPlusBiasTeeRadioButton.Text = "Antenna B + Bias Tee";
            this.sdrPlayAntennaBPlusBiasTeeRadioButton.UseVisualStyleBackColor = true;
            this.sdrPlayAntennaBPlusBiasTeeRadioButton.CheckedChanged += new System.EventHandler(this.sdrplayAntennaRadioButton_CheckedChanged);
            // 
            // sdrplayAntennaARadioButton
            // 
            this.sdrplayAntennaARadioButton.AutoSize = true;
            this.sdrplayAntennaARadioButton.Checked = true;
            this.sdrplayAntennaARadioButton.Enabled = false;
            this.sdrplayAntennaARadioButton.Location = new System.Drawing.Point(17, 284);
            this.sdrplayAntennaARadioButton.Name = "sdrplayAntennaARadioButton";
            this.sdrplayAntennaARadioButton.Size = new System.Drawing.Size(75, 17);
            this.sdrplayAntennaARadioButton.TabIndex = 9;
            this.sdrplayAntennaARadioButton.TabStop = true;
            this.sdrplayAntennaARadioButton.Text = "Antenna A";
            this.sdrplayAntennaARadioButton.UseVisualStyleBackColor = true;
            this.sdrplayAntennaARadioButton.CheckedChanged += new System.EventHandler(this.sdrplayAntennaRadioButton_CheckedChanged);
            // 
            // enableAudioOutCheckBox
            // 
            this.enableAudioOutCheckBox.AutoSize = true;
            this.enableAudioOutCheckBox.Location = new System.Drawing.Point(18, 358);
            this.enableAudioOutCheckBox.Name = "enableAudioOutCheckBox";
            this.enableAudioOutCheckBox.Size = new System.Drawing.Size(109, 17);
            this.enableAudioOutCheckBox.TabIndex = 8;
            this.enableAudioOutCheckBox.Text = "Enable Audio Out";
            this.enableAudioOutCheckBox.UseVisualStyleBackColor = true;
            this.enableAudioOutCheckBox.CheckedChanged += new System.EventHandler(this.enableAudioOutCheckBox_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(16, 321);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 18);
            this.label2.TabIndex = 11;
            this.label2.Text = "FFT Display";
            // 
            // cb_FFT_IDX
            // 
            this.cb_FFT_IDX.FormattingEnabled = true;
            this.cb_FFT_IDX.Items.AddRange(new object[] {
            "SDR",
            "Baseband 1",
            "Baseband 2"});
            this.cb_FFT_IDX.Location = new System.Drawing.Point(176, 316);
            this.cb_FFT_IDX.Margin = new System.Windows.Forms.Padding(2);
            this.cb_FFT_IDX.Name = "cb_FFT_IDX";
            this.cb_FFT_IDX.Size = new System.Drawing.Size(121, 21);
            this.cb_FFT_IDX.TabIndex = 12;
            this.cb_FFT_IDX.SelectedIndexChanged += new System.EventHandler(this.cb_FFT_IDX_SelectedIndexChanged);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker1_DoWork);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 713);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.statusStrip1.Size = new System.Drawing.Size(532, 22);
            this.statusStrip1.TabIndex = 13;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // txt_ipAddress
            // 
            this.txt_ipAddress.Location = new System.Drawing.Point(189, 679);
            this.txt_ipAddress.Margin = new System.Windows.Forms.Padding(2);
            this.txt_ipAddress.Name = "txt_ipAddress";
            this.txt_ipAddress.Size = new System.Drawing.Size(316, 20);
            this.txt_ipAddress.TabIndex = 14;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(14, 682);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(139, 18);
            this.label3.TabIndex = 15;
            this.label3.Text = "IP Address and Port";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(384, 74);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 15);
            this.label4.TabIndex = 20;
            this.label4.Text = "Trim 1 [kHz]";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(384, 189);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 15);
            this.label5.TabIndex = 21;
            this.label5.Text = "Trim 2 [kHz]";
            // 
            // lbl_mhz1
            // 
            this.lbl_mhz1.AutoSize = true;
            this.lbl_mhz1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_mhz1.Location = new System.Drawing.Point(265, 100);
            this.lbl_mhz1.Name = "lbl_mhz1";
            this.lbl_mhz1.Size = new System.Drawing.Size(67, 18);
            this.lbl_mhz1.TabIndex = 22;
            this.lbl_mhz1.Text = "lbl_Mhz1";
            // 
            // lbl_mhz2
            // 
            this.lbl_mhz2.AutoSize = true;
            this.lbl_mhz2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_mhz2.Location = new System.Drawing.Point(268, 218);
            this.lbl_mhz2.Name = "lbl_mhz2";
            this.lbl_mhz2.Size = new System.Drawing.Size(67, 18);
            this.lbl_mhz2.TabIndex = 23;
            this.lbl_mhz2.Text = "lbl_Mhz2";
            // 
            // fine_tune_2
            // 
            this.fine_tune_2.DecimalPlaces = 2;
            this.fine_tune_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fine_tune_2.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.fine_tune_2.Location = new System.Drawing.Point(386, 207);
            this.fine_tune_2.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.fine_tune_2.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
            this.fine_tune_2.Name = "fine_tune_2";
            this.fine_tune_2.Size = new System.Drawing.Size(120, 29);
            this.fine_tune_2.TabIndex = 19;
            this.fine_tune_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.fine_tune_2.ValueChanged += new System.EventHandler(this.fine_tune_2_ValueChanged);
            // 
            // fine_tune_1
            // 
            this.fine_tune_1.DecimalPlaces = 2;
            this.fine_tune_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fine_tune_1.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.fine_tune_1.Location = new System.Drawing.Point(387, 94);
            this.fine_tune_1.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.fine_tune_1.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
            this.fine_tune_1.Name = "fine_tune_1";
            this.fine_tune_1.Size = new System.Drawing.Size(120, 29);
            this.fine_tune_1.TabIndex = 18;
            this.fine_tune_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.fine_tune_1.ValueChanged += new System.EventHandler(this.fine_tune_1_ValueChanged);
            // 
            // rx_ind_2
            // 
            this.rx_ind_2.Location = new System.Drawing.Point(21, 181);
            this.rx_ind_2.Margin = new System.Windows.Forms.Padding(4);
            this.rx_ind_2.Name = "rx_ind_2";
            this.rx_ind_2.Size = new System.Drawing.Size(241, 92);
            this.rx_ind_2.TabIndex = 17;
            // 
            // rx_ind_1
            // 
            this.rx_ind_1.Location = new System.Drawing.Point(18, 64);
            this.rx_ind_1.Margin = new System.Windows.Forms.Padding(4);
            this.rx_ind_1.Name = "rx_ind_1";
            this.rx_ind_1.Size = new System.Drawing.Size(241, 92);
            this.rx_ind_1.TabIndex = 16;
            // 
            // numericUpDownFrequencyMHz
            // 
            this.numericUpDownFrequencyMHz.DecimalPlaces = 4;
            this.numericUpDownFrequencyMHz.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            this.numericUpDownFrequencyMHz.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDownFrequencyMHz.Location = new System.Drawing.Point(279, 27);
            this.numericUpDownFrequencyMHz.Maximum = new decimal(new int[] {
            1750,
            0,
            0,
            0});
            this.numericUpDownFrequencyMHz.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.numericUpDownFrequencyMHz.Name = "numericUpDownFrequencyMHz";
            this.numericUpDownFrequencyMHz.Size = new System.Drawing.Size(228, 29);
            this.numericUpDownFrequencyMHz.TabIndex = 5;
            this.numericUpDownFrequencyMHz.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDownFrequencyMHz.Value = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numericUpDownFrequencyMHz.ValueChanged += new System.EventHandler(this.numericUpDownFrequencyMHz_ValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rb_ch1_imet54);
            this.groupBox1.Controls.Add(this.rb_ch1_imet1);
            this.groupBox1.Location = new System.Drawing.Point(387, 123);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(120, 59);
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filters 1";
            // 
            // rb_ch1_imet54
            // 
            this.rb_ch1_imet54.AutoSize = true;
            this.rb_ch1_imet54.Location = new System.Drawing.Point(5, 38);
            this.rb_ch1_imet54.Margin = new System.Windows.Forms.Padding(2);
            this.rb_ch1_imet54.Name = "rb_ch1_imet54";
            this.rb_ch1_imet54.Size = new System.Drawing.Size(60, 17);
            this.rb_ch1_imet54.TabIndex = 1;
            this.rb_ch1_imet54.TabStop = true;
            this.rb_ch1_imet54.Text = "iMet 54";
            this.rb_ch1_imet54.UseVisualStyleBackColor = true;
            this.rb_ch1_imet54.CheckedChanged += new System.EventHandler(this.rb_ch1_imet54_CheckedChanged);
            // 
            // rb_ch1_imet1
            // 
            this.rb_ch1_imet1.AutoSize = true;
            this.rb_ch1_imet1.Checked = true;
            this.rb_ch1_imet1.Location = new System.Drawing.Point(5, 18);
            this.rb_ch1_imet1.Margin = new System.Windows.Forms.Padding(2);
            this.rb_ch1_imet1.Name = "rb_ch1_imet1";
            this.rb_ch1_imet1.Size = new System.Drawing.Size(65, 17);
            this.rb_ch1_imet1.TabIndex = 0;
            this.rb_ch1_imet1.TabStop = true;
            this.rb_ch1_imet1.Text = "iMet 1/4";
            this.rb_ch1_imet1.UseVisualStyleBackColor = true;
            this.rb_ch1_imet1.CheckedChanged += new System.EventHandler(this.rb_ch1_imet1_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rb_ch2_imet54);
            this.groupBox2.Controls.Add(this.rb_ch2_imet1);
            this.groupBox2.Location = new System.Drawing.Point(387, 236);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(120, 59);
            this.groupBox2.TabIndex = 25;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Filters  2";
            // 
            // rb_ch2_imet54
            // 
            this.rb_ch2_imet54.AutoSize = true;
            this.rb_ch2_imet54.Location = new System.Drawing.Point(5, 38);
            this.rb_ch2_imet54.Margin = new System.Windows.Forms.Padding(2);
            this.rb_ch2_imet54.Name = "rb_ch2_imet54";
            this.rb_ch2_imet54.Size = new System.Drawing.Size(60, 17);
            this.rb_ch2_imet54.TabIndex = 1;
            this.rb_ch2_imet54.TabStop = true;
            this.rb_ch2_imet54.Text = "iMet 54";
            this.rb_ch2_imet54.UseVisualStyleBackColor = true;
            this.rb_ch2_imet54.CheckedChanged += new System.EventHandler(this.rb_ch2_imet54_CheckedChanged);
            // 
            // rb_ch2_imet1
            // 
            this.rb_ch2_imet1.AutoSize = true;
            this.rb_ch2_imet1.Checked = true;
            this.rb_ch2_imet1.Location = new System.Drawing.Point(5, 18);
            this.rb_ch2_imet1.Margin = new System.Windows.Forms.Padding(2);
            this.rb_ch2_imet1.Name = "rb_ch2_imet1";
            this.rb_ch2_imet1.Size = new System.Drawing.Size(65, 17);
            this.rb_ch2_imet1.TabIndex = 0;
            this.rb_ch2_imet1.TabStop = true;
            this.rb_ch2_imet1.Text = "iMet 1/4";
            this.rb_ch2_imet1.UseVisualStyleBackColor = true;
            this.rb_ch2_imet1.CheckedChanged += new System.EventHandler(this.rb_ch2_imet1_CheckedChanged);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.sourceToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(532, 24);
            this.menuStrip1.TabIndex = 26;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openLogFolderToolStripMenuItem,
            this.quitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.errorWindowPopoutToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // errorWindowPopoutToolStripMenuItem
            // 
            this.errorWindowPopoutToolStripMenuItem.Name = "errorWindowPopoutToolStripMenuItem";
            this.errorWindowPopoutToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.errorWindowPopoutToolStripMenuItem.Text = "Error Window Popout";
            this.errorWindowPopoutToolStripMenuItem.Click += new System.EventHandler(this.showErrorStatusLogToolStripMenuItem_Click);
            // 
            // openLogFolderToolStripMenuItem
            // 
            this.openLogFolderToolStripMenuItem.Name = "openLogFolderToolStripMenuItem";
            this.openLogFolderToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.openLogFolderToolStripMenuItem.Text = "Open Log Folder";
            this.openLogFolderToolStripMenuItem.Click += new System.EventHandler(this.openLogFolderToolStripMenuItem_Click);
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            this.quitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.quitToolStripMenuItem.Text = "Quit";
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // sourceToolStripMenuItem
            // 
            this.sourceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sDRPlayToolStripMenuItem,
            this.rTLSDRToolStripMenuItem});
            this.sourceToolStripMenuItem.Name = "sourceToolStripMenuItem";
            this.sourceToolStripMenuItem.Size = new System.Drawing.Size(55, 20);
            this.sourceToolStripMenuItem.Text = "Source";
            // 
            // sDRPlayToolStripMenuItem
            // 
            this.sDRPlayToolStripMenuItem.Name = "sDRPlayToolStripMenuItem";
            this.sDRPlayToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.sDRPlayToolStripMenuItem.Text = "SDR Play";
            this.sDRPlayToolStripMenuItem.Click += new System.EventHandler(this.sdrPlayMenuItem_Click);
            // 
            // rTLSDRToolStripMenuItem
            // 
            this.rTLSDRToolStripMenuItem.Name = "rTLSDRToolStripMenuItem";
            this.rTLSDRToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.rTLSDRToolStripMenuItem.Text = "RTL SDR";
            this.rTLSDRToolStripMenuItem.Click += new System.EventHandler(this.rtlSDRMenuItem_Click);
            // 
            // MainFormV2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 735);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lbl_mhz2);
            this.Controls.Add(this.lbl_mhz1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.fine_tune_2);
            this.Controls.Add(this.fine_tune_1);
            this.Controls.Add(this.rx_ind_2);
            this.Controls.Add(this.rx_ind_1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txt_ipAddress);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.cb_FFT_IDX);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.sdrPlayAntennaBPlusBiasTeeRadioButton);
            this.Controls.Add(this.sdrplayAntennaARadioButton);
            this.Controls.Add(this.enableAudioOutCheckBox);
            this.Controls.Add(this.numericUpDownFrequencyMHz);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.richTextBoxStatus);
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "MainFormV2";
            this.Text = "SkySonde Server Dual";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormV2_FormClosing);
            this.Load += new System.EventHandler(this.MainFormV2_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fine_tune_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fine_tune_1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequencyMHz)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.RichTextBox richTextBoxStatus;
        private NumericUpDownFix numericUpDownFrequencyMHz;
        private Label label1;
        private RadioButton sdrPlayAntennaBPlusBiasTeeRadioButton;
        private RadioButton sdrplayAntennaARadioButton;
        private CheckBox enableAudioOutCheckBox;
        private Label label2;
        private ComboBox cb_FFT_IDX;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private TextBox txt_ipAddress;
        private Label label3;
        private sonde_rx_indicator rx_ind_1;
        private sonde_rx_indicator rx_ind_2;
        private NumericUpDownFix fine_tune_1;
        private NumericUpDownFix fine_tune_2;
        private Label label4;
        private Label label5;
        private Label lbl_mhz1;
        private Label lbl_mhz2;
        private GroupBox groupBox1;
        private RadioButton rb_ch1_imet54;
        private RadioButton rb_ch1_imet1;
        private GroupBox groupBox2;
        private RadioButton rb_ch2_imet54;
        private RadioButton rb_ch2_imet1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openLogFolderToolStripMenuItem;
        private ToolStripMenuItem quitToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem errorWindowPopoutToolStripMenuItem;
        private ToolStripMenuItem sourceToolStripMenuItem;
        private ToolStripMenuItem sDRPlayToolStripMenuItem;
        private ToolStripMenuItem rTLSDRToolStripMenuItem;
    }
}
