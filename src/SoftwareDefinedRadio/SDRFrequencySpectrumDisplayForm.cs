/*
 * Shows the receiver's power spectrum on a ZedGraph plot whose frequency axis spans the carrier
 * frequency plus and minus half the sample rate. The user's frequency, audio-output and antenna
 * changes go to the owner through the three delegate properties. Spectrum frames may arrive on any
 * thread: FFTPlotDataAvailable reposts itself to the window's thread, drops frames while the
 * window is hidden, and throttles how often it redraws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using SDRAllenLibrary;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    /// <summary>
    /// Spectrum window of the single-channel receiver, with its frequency, audio output and
    /// antenna controls; the owner is told of each change through the delegates.
    /// </summary>
    public partial class SDRFrequencySpectrumDisplayForm : Form
    {
        public delegate void EnableAudioOutChangedDelegate(bool enable);

        /// <summary>
        /// The owner sets these after construction; while one is null, its handler below does
        /// nothing.
        /// </summary>
        public SDRFrequencySpectrumDisplayForm2.FrequencyChangedDelegate FrequencyChanged { get; set; }
        public EnableAudioOutChangedDelegate EnableAudioOutChanged { get; set; }
        public SDRFrequencySpectrumDisplayForm2.SDRPlayAntennaTypeChangedDelegate SDRPlayAntennaTypeChanged { get; set; }

        private double carrierFrequencyMHz;
        /// <summary>
        /// Fixed for the window's life: the frequency axis is as wide as this rate, and only the
        /// centre moves when the carrier changes.
        /// </summary>
        private readonly double sampleRateHz;
        /// <summary>
        /// Starting at DateTime.MinValue makes the first frame's age huge, so the first frame is
        /// always drawn.
        /// </summary>
        private DateTime previousDraw = DateTime.MinValue;

        public SDRFrequencySpectrumDisplayForm(double carrierFreqMHz, double sampleRateHz, string radioDescription, bool audioOutputEnabled, string antenna)
        {
            InitializeComponent();
            Text = "Frequency Spectrum (" + radioDescription + ")";
            this.sampleRateHz = sampleRateHz;
            // Throws ArgumentOutOfRangeException if the frequency lies outside the control's
            // Minimum and Maximum. Any change handler these assignments trigger finds the delegate
            // properties still null, so the owner is not told of the initial values.
            numericUpDownFrequencyMHz.Value = (decimal)carrierFreqMHz;
            enableAudioOutCheckBox.Checked = audioOutputEnabled;
            // Any antenna text other than "A", null included, selects B, so exactly one button
            // starts checked.
            antennaARadioButton.Checked = antenna == "A";
            antennaBRadioButton.Checked = antenna != "A";

            zedGraphControlFFT.GraphPane.Legend.IsVisible = false;
            zedGraphControlFFT.GraphPane.Title.IsVisible = false;
            zedGraphControlFFT.GraphPane.XAxis.Title.Text = @"Frequency [MHz]";
            zedGraphControlFFT.GraphPane.YAxis.Title.Text = @"Power [dB]";
            // Assigned through the property so that the axis range is set up as well.
            CarrierFrequencyMHz = carrierFreqMHz;
        }

        public double CarrierFrequencyMHz
        {
            get { return carrierFrequencyMHz; }
            set
            {
                carrierFrequencyMHz = value;
                // Example: carrier 403 MHz and sample rate 2,000,000 Hz give 403 − 1.0 = 402.0 MHz
                // to 404.0 MHz.
                zedGraphControlFFT.GraphPane.XAxis.Scale.Min = value - sampleRateHz / 2.0 / 1e6;
                zedGraphControlFFT.GraphPane.XAxis.Scale.Max = value + sampleRateHz / 2.0 / 1e6;
                // AxisChange recomputes the scales after the limits change, and Refresh repaints;
                // without them the old range stays on screen.
                zedGraphControlFFT.AxisChange();
                zedGraphControlFFT.Refresh();
            }
        }

        public string FilterSetStatusText
        {
            get { return toolStripStatusLabelFilterSet.Text; }
            set { toolStripStatusLabelFilterSet.Text = value; }
        }

        /// <summary>
        /// Both buttons are switched together, so the user can't reach one antenna and not the
        /// other.
        /// </summary>
        public void EnableAntennaSelectionRadioButtons(bool enable)
        {
            antennaARadioButton.Enabled = enable;
            antennaBRadioButton.Enabled = enable;
        }

        /// <summary>
        /// Matches FFTCalculator.FFTPlotDataAvailableDelegate, so it can be assigned to that
        /// delegate and reposted through it.
        /// </summary>
        public void FFTPlotDataAvailable(PointPairList fftPlotData, double minPowerDB, double maxPowerDB, double millisecondsPerCycle)
        {
            // Checked before InvokeRequired because BeginInvoke needs a window handle. Frames that
            // arrive while the window is hidden are dropped, not queued.
            if (!Visible || !IsHandleCreated) return;
            if (InvokeRequired)
            {
                // BeginInvoke posts the call and returns at once, so the calculating thread is not
                // held up. On the window's thread InvokeRequired is false and the method goes on
                // to draw.
                BeginInvoke(new FFTCalculator.FFTPlotDataAvailableDelegate(FFTPlotDataAvailable), new object[] { fftPlotData, minPowerDB, maxPowerDB, millisecondsPerCycle });
                return;
            }

            // Redrawn at most every 200 ms.
            if ((DateTime.UtcNow - previousDraw).TotalMilliseconds < 200) return;
            // Frames that arrive inside the interval are discarded rather than kept for later.
            previousDraw = DateTime.UtcNow;

            // Clearing first leaves one curve, so CurveList[0] is always the latest frame.
            zedGraphControlFFT.GraphPane.CurveList.Clear();
            zedGraphControlFFT.GraphPane.AddCurve("fft", fftPlotData, Color.Black, SymbolType.None);
            // 5 dB of margin on each side: a frame from −80 to −20 dB is shown from −85 to −15 dB.
            zedGraphControlFFT.GraphPane.YAxis.Scale.Min = minPowerDB - 5.0;
            zedGraphControlFFT.GraphPane.YAxis.Scale.Max = maxPowerDB + 5.0;
            zedGraphControlFFT.AxisChange();
            zedGraphControlFFT.Refresh();
        }

        private void numericUpDownFrequencyMHz_ValueChanged(object sender, EventArgs e)
        {
            // The decimal value is converted to double for the delegate.
            FrequencyChanged?.Invoke((double)numericUpDownFrequencyMHz.Value);
        }

        private void enableAudioOutCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableAudioOutChanged?.Invoke(enableAudioOutCheckBox.Checked);
        }

        /// <summary>
        /// Shared by both antenna buttons. Unchecking one also raises CheckedChanged, so only the
        /// newly checked button reports, giving one call per switch.
        /// </summary>
        private void antennaRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            if (button.Checked)
            {
                // Any button other than A reports "B".
                SDRPlayAntennaTypeChanged?.Invoke(button == antennaARadioButton ? "A" : "B");
            }
        }
    }
}
