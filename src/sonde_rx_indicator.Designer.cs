namespace SkySonde_Server
{
    partial class sonde_rx_indicator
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelPTU = new System.Windows.Forms.Label();
            this.labelPTUX = new System.Windows.Forms.Label();
            this.labelGPS = new System.Windows.Forms.Label();
            this.labelGPSX = new System.Windows.Forms.Label();
            this.labelXDATA = new System.Windows.Forms.Label();
            this.labelIMET54 = new System.Windows.Forms.Label();
            this.timerLights = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelPTU
            // 
            this.labelPTU.BackColor = System.Drawing.Color.DarkGray;
            this.labelPTU.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelPTU.Location = new System.Drawing.Point(4, 4);
            this.labelPTU.Name = "labelPTU";
            this.labelPTU.Size = new System.Drawing.Size(75, 40);
            this.labelPTU.TabIndex = 0;
            this.labelPTU.Text = "PTU";
            this.labelPTU.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelPTUX
            // 
            this.labelPTUX.BackColor = System.Drawing.Color.DarkGray;
            this.labelPTUX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelPTUX.Location = new System.Drawing.Point(83, 4);
            this.labelPTUX.Name = "labelPTUX";
            this.labelPTUX.Size = new System.Drawing.Size(75, 40);
            this.labelPTUX.TabIndex = 1;
            this.labelPTUX.Text = "PTUX";
            this.labelPTUX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelGPS
            // 
            this.labelGPS.BackColor = System.Drawing.Color.DarkGray;
            this.labelGPS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelGPS.Location = new System.Drawing.Point(162, 4);
            this.labelGPS.Name = "labelGPS";
            this.labelGPS.Size = new System.Drawing.Size(75, 40);
            this.labelGPS.TabIndex = 2;
            this.labelGPS.Text = "GPS";
            this.labelGPS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelGPSX
            // 
            this.labelGPSX.BackColor = System.Drawing.Color.DarkGray;
            this.labelGPSX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelGPSX.Location = new System.Drawing.Point(4, 48);
            this.labelGPSX.Name = "labelGPSX";
            this.labelGPSX.Size = new System.Drawing.Size(75, 40);
            this.labelGPSX.TabIndex = 3;
            this.labelGPSX.Text = "GPSX";
            this.labelGPSX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelXDATA
            // 
            this.labelXDATA.BackColor = System.Drawing.Color.DarkGray;
            this.labelXDATA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelXDATA.Location = new System.Drawing.Point(83, 48);
            this.labelXDATA.Name = "labelXDATA";
            this.labelXDATA.Size = new System.Drawing.Size(75, 40);
            this.labelXDATA.TabIndex = 4;
            this.labelXDATA.Text = "XDATA";
            this.labelXDATA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelIMET54
            // 
            this.labelIMET54.BackColor = System.Drawing.Color.DarkGray;
            this.labelIMET54.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelIMET54.Location = new System.Drawing.Point(162, 48);
            this.labelIMET54.Name = "labelIMET54";
            this.labelIMET54.Size = new System.Drawing.Size(75, 40);
            this.labelIMET54.TabIndex = 5;
            this.labelIMET54.Text = "iMet-54";
            this.labelIMET54.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timerLights
            // 
            this.timerLights.Enabled = true;
            this.timerLights.Interval = 200;
            this.timerLights.Tick += new System.EventHandler(this.timerLights_Tick);
            // 
            // sonde_rx_indicator
            // 
            this.Controls.Add(this.labelPTU);
            this.Controls.Add(this.labelPTUX);
            this.Controls.Add(this.labelGPS);
            this.Controls.Add(this.labelGPSX);
            this.Controls.Add(this.labelXDATA);
            this.Controls.Add(this.labelIMET54);
            this.Name = "sonde_rx_indicator";
            this.Size = new System.Drawing.Size(241, 92);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelPTU;
        private System.Windows.Forms.Label labelPTUX;
        private System.Windows.Forms.Label labelGPS;
        private System.Windows.Forms.Label labelGPSX;
        private System.Windows.Forms.Label labelXDATA;
        private System.Windows.Forms.Label labelIMET54;
        private System.Windows.Forms.Timer timerLights;
    }
}
