/*
 * Runs a two-channel radiosonde receiver server. A chosen SDR source is wrapped in
 * SDRWithSpectrum2, which calls RadiosondePacketReceived with decoded packets tagged by channel.
 * Those packets go into one concurrent queue per channel. A network background worker drains both
 * queues, writes each packet as hex to a raw log file and sends it to the TCP clients of that
 * channel's listener. The constructor must run before the Load handler, because it creates the log
 * writer, queues and listeners that the network worker started in Load relies on; UI controls push
 * center frequency, trims, filter sets and FFT selection into the receiver.
 */
using NAudio.Wave;
using SDRAllenLibrary;
using SkySonde_Server.SoftwareDefinedRadio;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace SkySonde_Server
{
    public partial class MainFormV2 : Form
    {
        /// <summary>
        /// Null until StartInputDataSource builds a receiver, and null again after
        /// StopAllDataSources; some handlers test for null before forwarding to it.
        /// </summary>
        private SDRWithSpectrum2 sdrReceiverWithSpectrum;
        /// <summary>
        /// Accepts TCP clients and drains the packet queues; created in the Load handler and
        /// cancelled in FormClosing.
        /// </summary>
        private BackgroundWorker backgroundWorkerSerialAndNetwork;
        /// <summary>
        /// listener1 serves channel 1 (packetQueue1) and listener2 serves channel 2 (packetQueue2);
        /// their ports are found by probing in the constructor.
        /// </summary>
        private TcpListener listener1;
        private TcpListener listener2;
        /// <summary>
        /// Raw packet log, written and flushed in dequeuePackets on the network worker thread and
        /// closed in FormClosing.
        /// </summary>
        private StreamWriter rawWriter;
        /// <summary>
        /// Filled from the receiver's callback thread and emptied on the network worker thread;
        /// ConcurrentQueue lets both threads use it without locking.
        /// </summary>
        private ConcurrentQueue<List<byte>> packetQueue1;
        private ConcurrentQueue<List<byte>> packetQueue2;
        /// <summary>
        /// Last source that started successfully; its name is saved to the settings.
        /// </summary>
        private MainForm.InputDataSource inputDataSource;
        /// <summary>
        /// Remembered so the Open Log Folder menu item can show it in Explorer.
        /// </summary>
        private string logFileDirectory;



        /// <summary>
        /// Order matters: designer controls first, then message callbacks, restored settings, the
        /// CPU worker, the log file and finally the two TCP listeners.
        /// </summary>
        public MainFormV2()
        {
            InitializeComponent();

            // Callers may be on any thread. Messages are dropped until the form has a handle and
            // is visible; otherwise they are marshalled with BeginInvoke so the caller never waits
            // on the UI. The handle is checked again right before BeginInvoke, which needs a
            // handle.
            ErrorStatusHandler.CallbackShowStatusMessage = (string message) =>
            {
                if (!this.IsHandleCreated) return;
                if (!this.Visible) return;
                if (richTextBoxStatus.InvokeRequired)
                {
                    if (!this.IsHandleCreated) return;
                    BeginInvoke(new UsefulDelegates.ReportMessageBoolDelegate(RichTextBoxStatusAppend_NOT_TREAD_SAFE), new object[] { message, false });
                }
                else
                {
                    RichTextBoxStatusAppend_NOT_TREAD_SAFE(message, false);
                }
            };

            // Same path as status messages, but with isError true so the text is drawn in red.
            ErrorStatusHandler.CallbackShowErrorMessage = (string message) =>
            {
                if (!this.IsHandleCreated) return;
                if (!this.Visible) return;
                if (richTextBoxStatus.InvokeRequired)
                {
                    if (!this.IsHandleCreated) return;
                    BeginInvoke(new UsefulDelegates.ReportMessageBoolDelegate(RichTextBoxStatusAppend_NOT_TREAD_SAFE), new object[] { message, true });
                }
                else
                {
                    RichTextBoxStatusAppend_NOT_TREAD_SAFE(message, true);
                }
            };


            // Raises ValueChanged, so frequency_change refreshes both channel labels; the receiver
            // is still null, so nothing is retuned. The stored value must fall in 25 to 1750 or
            // NumericUpDown throws.
            numericUpDownFrequencyMHz.Value = (decimal)Properties.Settings.Default.sdrFrequencyMHz;

            // Raises SelectedIndexChanged, which forwards nothing yet because no receiver exists.
            cb_FFT_IDX.SelectedIndex = 0;


            // "A" or "B" restores that antenna and enables both buttons. Any other stored value
            // checks Antenna A and disables the pair. Checking a button runs
            // sdrplayAntennaRadioButton_CheckedChanged, which skips the null receiver.
            string antenna = Properties.Settings.Default.sdrplayAntenna;
            // The box already starts unchecked, so this raises no CheckedChanged and the audio
            // handler does not run against the null receiver.
            enableAudioOutCheckBox.Checked = false;
            if (antenna == "A")
            {
                sdrplayAntennaARadioButton.Checked = true;
                EnableAntennaSelectionRadioButtons(true);
            }
            else if (antenna == "B")
            {
                sdrPlayAntennaBPlusBiasTeeRadioButton.Checked = true;
                EnableAntennaSelectionRadioButtons(true);
            }
            else
            {
                sdrplayAntennaARadioButton.Checked = true;
                EnableAntennaSelectionRadioButtons(false);
            }

            // Starts BackgroundWorker1_DoWork, which reports process CPU usage once a second.
            backgroundWorker1.RunWorkerAsync();

            DateTime currentDateTime = DateTime.UtcNow;
            try
            {
                // The log folder is "SkySonde Server" under the roaming application data folder,
                // created if absent.
                logFileDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SkySonde Server");
                if (!Directory.Exists(logFileDirectory)) Directory.CreateDirectory(logFileDirectory);

                // Tries names yyyyMMdd_1.raw, yyyyMMdd_2.raw and so on from the current UTC date.
                // Append mode reuses an existing file of the same name, so a new suffix is tried
                // only when opening fails, e.g. because another instance holds the file. The
                // counter advances after every attempt, and the loop throws once it passes 20.
                bool openFileOK = false;
                int suffix = 1;
                string logFileName = "";
                while (!openFileOK)
                {
                    logFileName = logFileDirectory + Path.DirectorySeparatorChar + string.Format("{0:d4}{1:d2}{2:d2}_{3:d}.raw", currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, suffix);
                    ErrorStatusHandler.ReportStatus("Opening log file for writing: " + logFileName);
                    try
                    {
                        rawWriter = new StreamWriter(new FileStream(logFileName, FileMode.Append, FileAccess.Write));
                        openFileOK = true;
                    }
                    catch (System.Exception)
                    {
                        ErrorStatusHandler.ReportError("Unable to open log file for writing, trying a new file");
                    }
                    ++suffix;
                    if (suffix > 20)
                    {
                        throw new Exception("Could not open raw log file for writing (or too many SkySonde Server instances are running)");
                    }
                }
                // Extra check that the file really exists after the writer was built.
                if (!File.Exists(logFileName))
                {
                    throw new Exception("For some reason the log file was not created even though the StreamWriter construction was successful\r\n");
                }
            }
            catch (System.Exception ex)
            {
                // Any log file failure closes the form and returns before the queues and listeners
                // are created.
                MessageBox.Show(ex.Message, "Log File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
                return;
            }

            try
            {
                // Appends the assembly version to the window title.
                this.Text += " " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
                packetQueue1 = new ConcurrentQueue<List<byte>>();
                packetQueue2 = new ConcurrentQueue<List<byte>>();
                bool portOK = false;
                bool portOK2 = false;
                // A port outside 0 to 65535 is replaced by 1234, and the replacement is saved back
                // to the settings.
                int port = Properties.Settings.Default.serverPort;
                if (port < 0 || port > 65535)
                {
                    Properties.Settings.Default.serverPort = 1234;
                    Properties.Settings.Default.Save();
                    port = 1234;
                    MessageBox.Show("Invalid TCP port in properties.settings, reverting to default", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Probes upward from the configured port; a SocketException, such as a port
                // already in use, moves to the next port. Probing stops with an exception once the
                // trial port passes port + 20.
                int portTrial = port;
                while (!portOK)
                {
                    try
                    {
                        listener1 = new TcpListener(IPAddress.Any, portTrial);
                        listener1.Start();
                        portOK = true;
                    }
                    catch (SocketException)
                    {
                        ++portTrial;
                    }
                    if (portTrial > port + 20) throw new Exception("Could not find an open port for the TCP connection");
                }

                // Channel 2 starts one above channel 1's port and has the same upper bound, port +
                // 20. With 1234 configured and busy, listener1 gets 1235 and listener2 tries 1236
                // first.
                int portTrial2 = portTrial + 1;
                while (!portOK2)
                {
                    try
                    {
                        listener2 = new TcpListener(IPAddress.Any, portTrial2);
                        listener2.Start();
                        portOK2 = true;
                    }
                    catch (SocketException)
                    {
                        ++portTrial2;
                    }
                    if (portTrial2 > port + 20) throw new Exception("Could not find an open port for the TCP connection");
                }

                // Shows the first IPv4 address of this host with both ports, as
                // "address:port1,port2", so clients know where to connect.
                var host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (var ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        txt_ipAddress.Text = ip + ":" + portTrial + "," + portTrial2;
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Listener or address errors are only shown; the form stays open.
                MessageBox.Show(this, ex.ToString(), "Initialization Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Forwards the audio toggle to the receiver.
        /// </summary>
        private void enableAudioOutCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            sdrReceiverWithSpectrum.EnableAudioOutChanged(enableAudioOutCheckBox.Checked);
        }

        /// <summary>
        /// Both antenna buttons share this handler and read both buttons instead of the sender;
        /// when neither is checked, nothing is sent.
        /// </summary>
        private void sdrplayAntennaRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            string antenna = "";
            if (sdrplayAntennaARadioButton.Checked)
            {
                antenna = "A";
            }
            else if (sdrPlayAntennaBPlusBiasTeeRadioButton.Checked)
            {
                antenna = "B";
            }
            else return;

            if (sdrReceiverWithSpectrum != null)
            {
                sdrReceiverWithSpectrum.SDRPlayAntennaTypeChanged(antenna);
            }
        }

        public void EnableAntennaSelectionRadioButtons(bool enable)
        {
            sdrplayAntennaARadioButton.Enabled = enable;
            sdrPlayAntennaBPlusBiasTeeRadioButton.Enabled = enable;
        }

        private void numericUpDownFrequencyMHz_ValueChanged(object sender, EventArgs e)
        {
            frequency_change();
        }
        /// <summary>
        /// Channel 1 sits 0.5 MHz below the center and channel 2 sits 0.5 MHz above, each shifted
        /// by its trim in kHz / 1000. With center 400.0000, trim 1 = 20.00 and trim 2 = -5.00, the
        /// labels read 399.520 and 400.495 MHz. The receiver gets the center, the FFT index and
        /// both raw trims in kHz.
        /// </summary>
        private void frequency_change()
        {
            lbl_mhz1.Text = string.Format("{0:0.000} Mhz", ((double)numericUpDownFrequencyMHz.Value - 0.50 + ((double)fine_tune_1.Value / 1000.0)));
            lbl_mhz2.Text = string.Format("{0:0.000} Mhz", ((double)numericUpDownFrequencyMHz.Value + 0.50 + ((double)fine_tune_2.Value / 1000.0)));


            if (sdrReceiverWithSpectrum != null)
            {
                sdrReceiverWithSpectrum.FrequencyChanged((double)numericUpDownFrequencyMHz.Value, cb_FFT_IDX.SelectedIndex, (double)fine_tune_1.Value, (double)fine_tune_2.Value);
            }
        }

        /// <summary>
        /// Reuses FrequencyChanged to pass the new FFT index; the tuning values are unchanged.
        /// </summary>
        private void cb_FFT_IDX_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sdrReceiverWithSpectrum != null)
            {
                sdrReceiverWithSpectrum.FrequencyChanged((double)numericUpDownFrequencyMHz.Value, cb_FFT_IDX.SelectedIndex, (double)fine_tune_1.Value, (double)fine_tune_2.Value);
            }
        }


        /// <summary>
        /// Called by the receiver, often off the UI thread. packetIndex 2 routes to channel 2; any
        /// other value, including the default -1, routes to channel 1. The list is queued as given,
        /// then the matching indicator for the packet type is signalled.
        /// </summary>
        private void RadiosondePacketReceived(RadiosondeByteProcessing.PacketType packetType, List<byte> packetList, bool performShallowCopy, int packetIndex = -1)
        {
            if (packetIndex == 2)
            {
                packetQueue2.Enqueue(packetList);
                if (packetType == RadiosondeByteProcessing.PacketType.PTU) rx_ind_2.gotPTU();
                if (packetType == RadiosondeByteProcessing.PacketType.PTUX) rx_ind_2.gotPTUX();
                if (packetType == RadiosondeByteProcessing.PacketType.GPS) rx_ind_2.gotGPS();
                if (packetType == RadiosondeByteProcessing.PacketType.GPSX) rx_ind_2.gotGPSX();
                if (packetType == RadiosondeByteProcessing.PacketType.XDATA) rx_ind_2.gotXDATA();
                if (packetType == RadiosondeByteProcessing.PacketType.IMET_54) rx_ind_2.gotIMET54();
            }
            else
            {
                packetQueue1.Enqueue(packetList);
                if (packetType == RadiosondeByteProcessing.PacketType.PTU) rx_ind_1.gotPTU();
                if (packetType == RadiosondeByteProcessing.PacketType.PTUX) rx_ind_1.gotPTUX();
                if (packetType == RadiosondeByteProcessing.PacketType.GPS) rx_ind_1.gotGPS();
                if (packetType == RadiosondeByteProcessing.PacketType.GPSX) rx_ind_1.gotGPSX();
                if (packetType == RadiosondeByteProcessing.PacketType.XDATA) rx_ind_1.gotXDATA();
                if (packetType == RadiosondeByteProcessing.PacketType.IMET_54) rx_ind_1.gotIMET54();
            }
        }


        /// <summary>
        /// Commands from the receiver are echoed to the console. A trim is set by converting a
        /// target frequency in MHz back into kHz relative to the channel's base.
        /// </summary>
        private void ControlCommand(MainCommandType cmd_id, double param1, double param2, double param3, double param4)
        {
            Console.WriteLine($"Control Command {cmd_id} {param1} {param2} {param3} {param4}");
            switch (cmd_id)
            {
                case MainCommandType.SetTrim1:
                    // This reverses frequency_change: trim kHz = (target MHz - (center - 0.5)) *
                    // 1000. With center 400.0000 and target 399.520, the trim is 20.00 kHz.
                    // Setting Value fires fine_tune_1_ValueChanged, which retunes the receiver. A
                    // trim past the control's limits is clamped to them.
                    fine_tune_1.Value = Math.Max(fine_tune_1.Minimum, Math.Min(fine_tune_1.Maximum, (decimal)((param1 - ((double)numericUpDownFrequencyMHz.Value - 0.5)) * 1000.0)));
                    break;
                // Same conversion for channel 2, with base center + 0.5. Center 400.0000 and
                // target 400.480 give -20.00 kHz.
                case MainCommandType.SetTrim2:
                    fine_tune_2.Value = Math.Max(fine_tune_2.Minimum, Math.Min(fine_tune_2.Maximum, (decimal)((param1 - ((double)numericUpDownFrequencyMHz.Value + 0.5)) * 1000.0)));
                    break;
                case MainCommandType.SetCenterFrequency:
                    break;
            }
        }

        /// <summary>
        /// Must run on the UI thread. Text is cleared once it passes 100000 characters.
        /// SelectionColor is set before AppendText so the appended text takes that color; the caret
        /// then moves to the end to scroll.
        /// </summary>
        private void RichTextBoxStatusAppend_NOT_TREAD_SAFE(string message, bool isError)
        {
            if (richTextBoxStatus.Text.Length > 100000)
            {
                richTextBoxStatus.Clear();
            }
            richTextBoxStatus.SelectionColor = isError ? Color.Red : richTextBoxStatus.ForeColor;
            richTextBoxStatus.AppendText(message);
            richTextBoxStatus.SelectionStart = richTextBoxStatus.Text.Length;
            richTextBoxStatus.ScrollToCaret();

        }

        /// <summary>
        /// Restores the saved source. Enum.Parse throws on an unknown or empty name, and that leads
        /// to the selection dialog, which starts on Audio. Choosing OK retries with the chosen
        /// source; cancelling closes the form.
        /// </summary>
        private void MainFormV2_Load(object sender, EventArgs e)
        {
            string previousInputDataSource = Properties.Settings.Default.dataSource;
            try
            {
                MainForm.InputDataSource dataSource = (MainForm.InputDataSource)Enum.Parse(typeof(MainForm.InputDataSource), previousInputDataSource);
                StartInputDataSource(dataSource, Properties.Settings.Default.serialCOMPort);

            }
            catch (System.Exception ex)
            {
                ErrorStatusHandler.ReportError(ex.ToString());
                MessageBox.Show(this, "Cound not connect to previous device, choose a new one.  Error Message: " + ex.Message, "");
                InputDataSourceSelectionDialog inputDataSelectionDialog = new InputDataSourceSelectionDialog(MainForm.InputDataSource.Audio);
                if (inputDataSelectionDialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        StartInputDataSource(inputDataSelectionDialog.SelectedInputDataSource, inputDataSelectionDialog.COMPort);

                    }
                    catch (System.Exception)
                    {
                        Close();
                    }
                }
                else
                {
                    this.Close();
                }
            }
            // The network worker starts after source selection, whichever way it ended.
            backgroundWorkerSerialAndNetwork = new BackgroundWorker();
            backgroundWorkerSerialAndNetwork.DoWork += new DoWorkEventHandler(BackgroundWorkerSerialAndNetwork_DoWork);
            backgroundWorkerSerialAndNetwork.WorkerSupportsCancellation = true;
            backgroundWorkerSerialAndNetwork.RunWorkerAsync();


        }

        /// <summary>
        /// Invariant culture keeps formatting the same on every machine. Each pass accepts at most
        /// one pending client per listener, up to 50 clients each, then drains both queues. Any
        /// exception is reported as status and the loop keeps going.
        /// </summary>
        private void BackgroundWorkerSerialAndNetwork_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;

            List<TcpClient> clientList = new List<TcpClient>();
            List<TcpClient> clientList2 = new List<TcpClient>();

            while (!backgroundWorkerSerialAndNetwork.CancellationPending)
            {
                try
                {
                    //We need to keep track
                    //  of which clients are new, and then accept them
                    //  if we did not, the new clients would never be accepted.

                    if (listener1.Pending() && clientList.Count < 50)
                    {
                        TcpClient client1 = listener1.AcceptTcpClient();
                        clientList.Add(client1);
                        ErrorStatusHandler.ReportStatus("TCP 1 Client added: " + client1.Client.RemoteEndPoint.ToString());
                    }
                    if (listener2.Pending() && clientList2.Count < 50)
                    {
                        TcpClient client2 = listener2.AcceptTcpClient();
                        clientList2.Add(client2);
                        ErrorStatusHandler.ReportStatus("TCP 2 Client added: " + client2.Client.RemoteEndPoint.ToString());
                    }

                    dequeuePackets(clientList, packetQueue1);
                    dequeuePackets(clientList2, packetQueue2);
                }
                catch (System.Exception ex)
                {
                    ErrorStatusHandler.ReportStatus(ex.Message);
                }
                // The 50 ms pause sets the polling rate and how soon cancellation is noticed.
                Thread.Sleep(50);

            }
            // After cancellation, every client's stream and socket are closed, then both listeners
            // stop.
            foreach (TcpClient client in clientList)
            {
                if (client != null)
                {
                    if (client.Connected)
                    {
                        client.GetStream().Close();
                    }
                    client.Close();
                }
            }
            foreach (TcpClient client in clientList2)
            {
                if (client != null)
                {
                    if (client.Connected)
                    {
                        client.GetStream().Close();
                    }
                    client.Close();
                }
            }
            listener1.Stop();
            listener2.Stop();
        }

        /// <summary>
        /// Drains every queued packet. Each byte becomes two uppercase hex digits, so 0x01 0xAB
        /// gives "01AB". The line "yyyy/MM/dd, HH:mm:ss.fff, hex" in UTC is logged and flushed per
        /// packet, then the hex line is sent to each client of this channel.
        /// </summary>
        private void dequeuePackets(List<TcpClient> clientListIn, ConcurrentQueue<List<byte>> packetQueueIn)
        {
            while (true)
            {
                List<byte> packet;
                if (!packetQueueIn.TryDequeue(out packet)) break;
                StringBuilder sb = new StringBuilder();
                foreach (var b in packet)
                {
                    sb.Append(String.Format("{0:X2}", b));
                }
                string packetString = sb.ToString();

                DateTime currentDateTime = DateTime.UtcNow;
                rawWriter.WriteLine(string.Format("{0:d4}/{1:d2}/{2:d2}, {3:d2}:{4:d2}:{5:d2}.{6:d3}, {7}",
                    currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, currentDateTime.Hour, currentDateTime.Minute, currentDateTime.Second, currentDateTime.Millisecond, packetString));
                rawWriter.Flush();
                // Walks backwards so RemoveAt does not shift an unvisited client into the current
                // index.
                for (int i = clientListIn.Count - 1; i >= 0; i--)
                {
                    TcpClient tcpClient = clientListIn[i];
                    if (tcpClient.Connected)
                    {
                        try
                        {
                            // A StreamWriter is created for each packet and never disposed,
                            // because disposing it would close the client's network stream.
                            StreamWriter sw = new StreamWriter(tcpClient.GetStream());
                            sw.WriteLine(packetString);
                            sw.Flush();
                        }
                        catch (System.IO.IOException)
                        {
                            // An IOException drops the client; other exceptions are only reported
                            // and the client is kept.
                            ErrorStatusHandler.ReportStatus("Client removed: " + tcpClient.Client.RemoteEndPoint);
                            clientListIn.RemoveAt(i);
                            tcpClient.Close();
                        }
                        catch (System.Exception ex)
                        {
                            ErrorStatusHandler.ReportError("Unusual error when outputting TCP packet data: " + ex.ToString());
                        }
                    }
                    else
                    {
                        // Connected reflects the last socket operation, so a client seen as
                        // disconnected is dropped.
                        ErrorStatusHandler.ReportStatus("Client disconnected: " + tcpClient.Client.RemoteEndPoint);
                        clientListIn.RemoveAt(i);
                        tcpClient.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the receiver, signals the network worker (it closes its own clients and listeners
        /// on exit), closes the log, disposes the CPU worker, closes the message handler and saves
        /// settings.
        /// </summary>
        private void MainFormV2_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                StopAllDataSources();
            }
            catch (System.Exception)
            {
                Close();
            }

            if (backgroundWorkerSerialAndNetwork != null)
            {
                backgroundWorkerSerialAndNetwork.CancelAsync();
            }
            if (rawWriter != null)
            {
                rawWriter.Close();
            }
            if (backgroundWorker1 != null)
            {
                backgroundWorker1.Dispose();
            }

            ErrorStatusHandler.Close();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Overload that passes an empty options string.
        /// </summary>
        private void StartInputDataSource(MainForm.InputDataSource source)
        {
            StartInputDataSource(source, "");
        }

        /// <summary>
        /// Any running receiver is stopped first. The new one is placed to the right of this form
        /// and given the packet, status, error and command callbacks. The source is saved only
        /// after Start returns. On failure, the user picks another source and this method runs
        /// again; cancelling closes the form.
        /// </summary>
        private void StartInputDataSource(MainForm.InputDataSource source, string options)
        {
            try
            {
                StopAllDataSources();
                switch (source)
                {

                    case MainForm.InputDataSource.SDRplay:


                        sdrReceiverWithSpectrum = new SDRWithSpectrum2(SDRType2.SDRplay, Location.X + this.Width, Location.Y, RadiosondePacketReceived,
                            ErrorStatusHandler.ReportStatus, ErrorStatusHandler.ReportError, ControlCommand);
                        sdrReceiverWithSpectrum.Start();
                        ErrorStatusHandler.ReportStatus("Started SDRplay");

                        break;

                    case MainForm.InputDataSource.RTLSDR:

                        sdrReceiverWithSpectrum = new SDRWithSpectrum2(SDRType2.RTLSDR, Location.X + this.Width, Location.Y, RadiosondePacketReceived,
                            ErrorStatusHandler.ReportStatus, ErrorStatusHandler.ReportError, ControlCommand);
                        sdrReceiverWithSpectrum.Start();
                        ErrorStatusHandler.ReportStatus("Started RTLSDR");
                        break;
                    default:
                        // Other enum values, such as the dialog's default Audio, reach this throw
                        // and go through the recovery path.
                        throw new Exception("Unknown input source enum value");
                }
                inputDataSource = source;
                Properties.Settings.Default.dataSource = inputDataSource.ToString();
                Properties.Settings.Default.Save();
            }
            catch (System.Exception ex)
            {


                StopAllDataSources();
                ErrorStatusHandler.ReportError(ex.ToString());
                MessageBox.Show(this, "Cound not connect to previous device, choose a new one.  Error Message: " + ex.Message, "");
                InputDataSourceSelectionDialog inputDataSelectionDialog = new InputDataSourceSelectionDialog(MainForm.InputDataSource.Audio);
                if (inputDataSelectionDialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        StartInputDataSource(inputDataSelectionDialog.SelectedInputDataSource, inputDataSelectionDialog.COMPort);

                    }
                    catch (System.Exception)
                    {
                        Close();
                    }
                }
                else
                {
                    this.Close();
                }
            }

        }

        /// <summary>
        /// Stop errors are shown in a message box and not rethrown; the receiver reference is
        /// cleared only after Stop returns.
        /// </summary>
        private void StopAllDataSources()
        {
            try
            {

                if (sdrReceiverWithSpectrum != null)
                {
                    sdrReceiverWithSpectrum.Stop();
                    sdrReceiverWithSpectrum = null;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(this, ex.ToString(), "Error Stopping Data Source", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Both trims go through frequency_change, so both labels and the receiver are updated.
        /// </summary>
        private void fine_tune_1_ValueChanged(object sender, EventArgs e)
        {
            frequency_change();
        }

        private void fine_tune_2_ValueChanged(object sender, EventArgs e)
        {
            frequency_change();

        }

        /// <summary>
        /// Unchecking also raises this event, so only the newly checked button sends its channel
        /// number and filter set.
        /// </summary>
        private void rb_ch1_imet1_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_ch1_imet1.Checked) sdrReceiverWithSpectrum.changeDemodulator(1, RadiosondeFilterSetEnum.IMET_1_4_FILTERS);
        }

        private void rb_ch1_imet54_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_ch1_imet54.Checked) sdrReceiverWithSpectrum.changeDemodulator(1, RadiosondeFilterSetEnum.IMET_54_FILTERS);
        }

        private void rb_ch2_imet1_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_ch2_imet1.Checked) sdrReceiverWithSpectrum.changeDemodulator(2, RadiosondeFilterSetEnum.IMET_1_4_FILTERS);
        }

        private void rb_ch2_imet54_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_ch2_imet54.Checked) sdrReceiverWithSpectrum.changeDemodulator(2, RadiosondeFilterSetEnum.IMET_54_FILTERS);
        }

        /// <summary>
        /// Writes to the status strip; from another thread it re-posts itself onto the UI thread
        /// with BeginInvoke.
        /// </summary>
        private void ShowStatus(string message)
        {
            if (!this.IsHandleCreated) return;
            if (!this.Visible) return;

            if (this.InvokeRequired)
            {
                if (!this.IsHandleCreated) return;
                this.BeginInvoke(new UsefulDelegates.ReportMessageDelegate(ShowStatus), new object[] { message });
            }
            else
            {
                toolStripStatusLabel1.Text = message.Trim();
            }
        }

        /// <summary>
        /// The process "% Processor Time" counter adds up usage across cores, so it is divided by
        /// ProcessorCount: 200 on 8 cores shows 25.0 %. Any counter error ends the loop with a
        /// status message.
        /// </summary>
        private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {

            try
            {
                PerformanceCounter cpuCounter = new PerformanceCounter("Process", "% Processor Time", Process.GetCurrentProcess().ProcessName);
                while (!backgroundWorker1.CancellationPending)
                {
                    var cpuUsage = cpuCounter.NextValue();
                    ShowStatus(string.Format("Process CPU Usage: {0:0.0} %", cpuUsage / Environment.ProcessorCount));
                    Thread.Sleep(1000);
                }
            }
            catch (System.Exception ex)
            {
                ShowStatus("CPU usage thread error: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the separate error and status log viewer.
        /// </summary>
        private void showErrorStatusLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ErrorStatusHandler.ShowViewerForm(true);
        }

        /// <summary>
        /// Restarts reception with an SDRplay device; any running source is stopped first.
        /// </summary>
        private void sdrPlayMenuItem_Click(object sender, EventArgs e)
        {
            StartInputDataSource(MainForm.InputDataSource.SDRplay);
        }


 
        /// <summary>
        /// Opens Explorer only when the log folder exists; errors are shown in a box.
        /// </summary>
        private void openLogFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Directory.Exists(logFileDirectory))
                {
                    Process.Start("explorer.exe", logFileDirectory);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(this, ex.ToString(), "Error Opening Log File Directory", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Restarts reception with an RTL-SDR device; any running source is stopped first.
        /// </summary>
        private void rtlSDRMenuItem_Click(object sender, EventArgs e)
        {
            StartInputDataSource(MainForm.InputDataSource.RTLSDR);
        }

        /// <summary>
        /// Closing goes through MainFormV2_FormClosing, which does the shutdown.
        /// </summary>
        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
