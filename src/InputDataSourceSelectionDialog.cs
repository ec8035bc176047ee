/*
 * Modal dialog for choosing the input source, listing every InputDataSource value and the
 * machine's serial port names. The caller reads the two properties after the dialog closes.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace SkySonde_Server
{
    /// <summary>
    /// Asks for the input source, and a serial port where the machine has any.
    /// </summary>
    public partial class InputDataSourceSelectionDialog : Form
    {
        public MainForm.InputDataSource SelectedInputDataSource
        {
            // The cast holds because the list holds only InputDataSource values, and one is
            // selected in the constructor.
            get { return (MainForm.InputDataSource)comboBoxInputDataSource.SelectedItem; }
        }

        public string COMPort
        {
            // Gives an empty string when no port is listed.
            get { return comboBoxCOMPort.SelectedItem as string ?? ""; }
        }

        public InputDataSourceSelectionDialog(MainForm.InputDataSource initialInputDataSource)
        {
            InitializeComponent();
            foreach (MainForm.InputDataSource source in Enum.GetValues(typeof(MainForm.InputDataSource)))
            {
                comboBoxInputDataSource.Items.Add(source);
            }
            comboBoxInputDataSource.SelectedItem = initialInputDataSource;
            comboBoxCOMPort.Items.AddRange(SerialPort.GetPortNames());
            if (comboBoxCOMPort.Items.Count > 0) comboBoxCOMPort.SelectedIndex = 0;
        }
    }
}
