namespace SkySonde_Server
{
    partial class InputDataSourceSelectionDialog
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
            this.labelInputDataSource = new System.Windows.Forms.Label();
            this.comboBoxInputDataSource = new System.Windows.Forms.ComboBox();
            this.labelCOMPort = new System.Windows.Forms.Label();
            this.comboBoxCOMPort = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInputDataSource
            // 
            this.labelInputDataSource.AutoSize = true;
            this.labelInputDataSource.Location = new System.Drawing.Point(12, 15);
            this.labelInputDataSource.Name = "labelInputDataSource";
            this.labelInputDataSource.Text = "Input Source";
            // 
            // comboBoxInputDataSource
            // 
            this.comboBoxInputDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInputDataSource.Location = new System.Drawing.Point(100, 12);
            this.comboBoxInputDataSource.Name = "comboBoxInputDataSource";
            this.comboBoxInputDataSource.Size = new System.Drawing.Size(160, 21);
            this.comboBoxInputDataSource.TabIndex = 0;
            // 
            // labelCOMPort
            // 
            this.labelCOMPort.AutoSize = true;
            this.labelCOMPort.Location = new System.Drawing.Point(12, 45);
            this.labelCOMPort.Name = "labelCOMPort";
            this.labelCOMPort.Text = "COM Port";
            // 
            // comboBoxCOMPort
            // 
            this.comboBoxCOMPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCOMPort.Location = new System.Drawing.Point(100, 42);
            this.comboBoxCOMPort.Name = "comboBoxCOMPort";
            this.comboBoxCOMPort.Size = new System.Drawing.Size(160, 21);
            this.comboBoxCOMPort.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(104, 78);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(185, 78);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            // 
            // InputDataSourceSelectionDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(274, 113);
            this.Controls.Add(this.labelInputDataSource);
            this.Controls.Add(this.comboBoxInputDataSource);
            this.Controls.Add(this.labelCOMPort);
            this.Controls.Add(this.comboBoxCOMPort);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputDataSourceSelectionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose Input Source";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelInputDataSource;
        private System.Windows.Forms.ComboBox comboBoxInputDataSource;
        private System.Windows.Forms.Label labelCOMPort;
        private System.Windows.Forms.ComboBox comboBoxCOMPort;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
