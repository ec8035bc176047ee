/*
 * Draws a live power spectrum for a two-channel receiver and estimates, for each channel, where
 * the strongest signal lies near its tuned frequency. Frames arrive through FFTPlotDataAvailable,
 * which is moved onto the UI thread, shifted down by sdrGain, and handed to autoTune, one channel
 * every eight frames; the chart itself is redrawn at most every 200 ms. autoTune writes its
 * estimate into autoTrim1 or autoTrim2, and sendTrimCommand passes that estimate to the
 * ControlCommand delegate when it differs enough from Fc1 or Fc2. The zoom and narrow-band check
 * boxes change the visible span and the signal window width that both the overlays and the
 * estimator use. A background worker posts the gain to the status bar once a second until the form
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;
using SDRAllenLibrary;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    public partial class SDRFrequencySpectrumDisplayForm2 : Form
    {
        public delegate void FrequencyChangedDelegate(double frequencyMHz);
        public FrequencyChangedDelegate FrequencyChanged { get; set; }

        public UsefulDelegates.ControlCommandDelegate ControlCommand { get; set; }

        public delegate void SDRPlayAntennaTypeChangedDelegate(string antennaType);
        public SDRPlayAntennaTypeChangedDelegate SDRPlayAntennaTypeChanged { get; set; }
        /// <summary>
        /// Written from the check box handler and read in SetCarrierFrequencyMHz; when set, the
        /// visible span shrinks from the full sample rate to one sixteenth of it.
        /// </summary>
        volatile bool fftZoomIn;
        DateTime timeOfLastAxisChange = DateTime.MinValue;
        /// <summary>
        /// When true, the next redraw seeds the smoothed Y limits from the current frame instead of
        /// blending them in.
        /// </summary>
        bool resetGraphYAverage = true;
        double graphYMinAvg = -80;
        double graphYMaxAvg = 20.0;
        DateTime prevDateTime = DateTime.UtcNow;

        /// <summary>
        /// Width in MHz of the band scanned around each channel frequency, half on either side.
        /// </summary>
        double scan_bw = 0.4;
        const double BW_WIDE = 0.06;
        const double BW_NARROW = 0.006;
        double sig_bw = BW_WIDE;

        const double DB_AUTO_WB = 0.001;
        const double DB_AUTO_NB = 0.0005;
        /// <summary>
        /// Step in MHz by which the search window slides; converted to whole bins in autoTune.
        /// </summary>
        double scan_step = 0.0025;
        /// <summary>
        /// Margin in dB that the best window must differ from the median before its position is
        /// used as the estimate.
        /// </summary>
        const double DB_SNR = 5.0;
        double autoTrim1 = 0.0;
        double autoTrim2 = 0.0;
        double autoLevel1 = 0.0;
        double autoLevel2 = 0.0;
        double noiseLevel1 = 0.0;
        double noiseLevel2 = 0.0;
        int autoTimer1 = 0;
        int autoTimer2 = 0;
        ExtraCalculations.MovingAverageFastFloatWithDoubleAccum autoTrimAvg1 = new ExtraCalculations.MovingAverageFastFloatWithDoubleAccum(10);
        ExtraCalculations.MovingAverageFastFloatWithDoubleAccum autoTrimAvg2 = new ExtraCalculations.MovingAverageFastFloatWithDoubleAccum(10);

        /// <summary>
        /// Counts frames so each channel is autotuned on a fixed slot of an eight-frame cycle;
        /// because 256 is a multiple of 8, wrapping this byte keeps the cycle intact.
        /// </summary>
        byte trimRunCount = 0;
        /// <summary>
        /// Set through SetDisplayIndex: 1 stops channel 2 from being autotuned, 2 stops channel 1,
        /// and any nonzero value turns zoom on.
        /// </summary>
        int displayIndex = 0;
        /// <summary>
        /// Subtracted in dB from every point and from the min and max of each frame; also shown by
        /// the status worker.
        /// </summary>
        public int sdrGain = 0;
        double carrierFrequencyMHz = 402.0;
        ZedGraph.BoxObj selectionBox1 = new ZedGraph.BoxObj();
        ZedGraph.BoxObj selectionBox2 = new ZedGraph.BoxObj();
        ZedGraph.BoxObj tuneBox1 = new ZedGraph.BoxObj();
        ZedGraph.BoxObj tuneBox2 = new ZedGraph.BoxObj();
        double sampleRate = 2e6;
        ZedGraph.LineObj centerLine1;
        ZedGraph.LineObj centerLine2;

        /// <summary>
        /// Centres of the two receiver channels in MHz; they place the selection boxes and centre
        /// lines and are where each autotune scan is centred.
        /// </summary>
        public double Fc1;
        public double Fc2;

        /// <summary>
        /// Initializes a new instance of the <see cref="SDRFrequencySpectrumDisplayForm2" /> class.
        /// </summary>
        /// <param name="carrierFreqMHz">The carrier frequency MHz.</param>
        /// <param name="sampRate">The samp rate.</param>
        /// <param name="radioDescription">Description of the radio.</param>
        public SDRFrequencySpectrumDisplayForm2(double carrierFreqMHz, double sampRate, string radioDescription, double freq1, double freq2, UsefulDelegates.ControlCommandDelegate commandDelegate)
        {
            // Must run first, since every later step touches the chart control it creates.
            InitializeComponent();
            Text = "Frequency Spectrum (" + radioDescription + ") Dual Receiver";

            this.ControlCommand = commandDelegate;
            this.FrequencyChanged = null;

            // The setter spans the X axis using the default 402 MHz carrier; the next call then
            // re-centres it on the carrier passed in.
            this.SampleRate = sampRate;
            this.SetCarrierFrequencyMHz(carrierFreqMHz, false);

            this.Fc1 = freq1;
            this.Fc2 = freq2;

            // A vertical line from the bottom to the top of the pane, given in pane-fraction
            // coordinates.
            centerLine1 = new ZedGraph.LineObj(0, 0, 0, 1);
            centerLine1.Location.CoordinateFrame = CoordType.PaneFraction;
            centerLine1.Line.Width = 1f;
            centerLine1.Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            centerLine1.Line.Color = Color.Gray;

            centerLine2 = new ZedGraph.LineObj(0, 0, 0, 1);
            centerLine2.Location.CoordinateFrame = CoordType.PaneFraction;
            centerLine2.Line.Width = 1f;
            centerLine2.Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            centerLine2.Line.Color = Color.Gray;
            zedGraphControlFFT.GraphPane.GraphObjList.Add(centerLine1);
            zedGraphControlFFT.GraphPane.GraphObjList.Add(centerLine2);

            selectionBox1.Border.IsVisible = false;
            var fillColor1 = Color.Green;
            this.selectionBox1.Fill.Color = Color.FromArgb(40, fillColor1.R, fillColor1.G, fillColor1.B);
            this.selectionBox1.IsVisible = true;
            this.zedGraphControlFFT.GraphPane.GraphObjList.Add(selectionBox1);

            this.selectionBox2.Border.IsVisible = false;
            this.selectionBox2.Fill.Color = Color.FromArgb(40, fillColor1.R, fillColor1.G, fillColor1.B);
            this.selectionBox2.IsVisible = true;
            this.zedGraphControlFFT.GraphPane.GraphObjList.Add(selectionBox2);

            // The blue tune boxes mark the autotune estimates; each is shown only while its
            // estimate differs from its channel frequency.
            tuneBox1.Border.IsVisible = false;
            var fillColor2 = Color.MediumSlateBlue;
            this.tuneBox1.Fill.Color = Color.FromArgb(40, fillColor2.R, fillColor2.G, fillColor2.B);
            this.zedGraphControlFFT.GraphPane.GraphObjList.Add(this.tuneBox1);

            this.tuneBox2.Border.IsVisible = false;
            this.tuneBox2.Fill.Color = Color.FromArgb(40, fillColor2.R, fillColor2.G, fillColor2.B);
            this.zedGraphControlFFT.GraphPane.GraphObjList.Add(this.tuneBox2);

            zedGraphControlFFT.GraphPane.Legend.IsVisible = false;
            zedGraphControlFFT.GraphPane.Title.IsVisible = false;
            zedGraphControlFFT.GraphPane.YAxis.Scale.Min = 0;
            zedGraphControlFFT.GraphPane.YAxis.Scale.Max = 100;
            zedGraphControlFFT.GraphPane.XAxis.Title.Text = @"Frequency [MHz]";
            zedGraphControlFFT.GraphPane.YAxis.Title.Text = @"Power [dB]";
            zedGraphControlFFT.IsEnableWheelZoom = false;
            zedGraphControlFFT.AxisChange();
            zedGraphControlFFT.Refresh();

            // Runs until FormClosing cancels it.
            backgroundWorkerGainStatus.RunWorkerAsync();
        }

        public void FFTPlotDataAvailable(ZedGraph.PointPairList fftPlotData, double minPowerDB, double maxPowerDB, double millisecondsPerCycle)
        {
            // Frames that arrive while the form is hidden or has no handle are dropped, so
            // autotune also pauses then.
            if (!this.Visible)
                return;

            if (!this.IsHandleCreated)
                return;

            if (this.InvokeRequired)
            {
                // Posts the same call to the UI thread and returns at once; the frame is processed
                // later there.
                this.BeginInvoke(new FFTCalculator.FFTPlotDataAvailableDelegate(FFTPlotDataAvailable), new object[] { fftPlotData, minPowerDB, maxPowerDB, millisecondsPerCycle });
                return;
            }

            try
            {
                foreach (ZedGraph.PointPair pp in fftPlotData)
                {
                    pp.Y = pp.Y - sdrGain;
                }
                minPowerDB = minPowerDB - sdrGain;
                maxPowerDB = maxPowerDB - sdrGain;

                // The increment runs on every frame, even when displayIndex skips this branch.
                // Channel 1 runs when the count before the increment is a multiple of 8 (0, 8, …);
                // channel 2 runs when the count after it is 4 more than a multiple of 8, so a
                // pre-increment value of 3 gives 4.
                if (trimRunCount++ % 8 == 0 && displayIndex != 2)
                {
                    autoTune(0, fftPlotData, Fc1);
                    if (cb_autoTrim1.Checked)
                        sendTrimCommand(0);
                    // The double-click handler on this label sends the current estimate even while
                    // automatic trimming is off.
                    lbl_AutoTrim1.Text = string.Format("Autotune 1: {0:0.000} Level: {1:0.0} Noise: {2:0.0}. DblClk to Set. ", autoTrim1, autoLevel1, noiseLevel1);
                }
                else if ((trimRunCount % 8 == 4) && displayIndex != 1)
                {
                    autoTune(1, fftPlotData, Fc2);
                    if (cb_autoTrim2.Checked)
                        sendTrimCommand(1);
                    lbl_AutoTrim2.Text = string.Format("Autotune 2: {0:0.000} Level: {1:0.0} Noise: {2:0.0}. DblClk to Set.", autoTrim2, autoLevel2, noiseLevel2);
                }

                DateTime timeNow = DateTime.UtcNow;
                // Autotune above runs for every frame, but the chart is redrawn at most once every
                // 200 ms.
                if ((timeNow - prevDateTime).TotalMilliseconds < 200)
                {
                    return;
                }
                prevDateTime = timeNow;

                zedGraphControlFFT.GraphPane.CurveList.Clear();
                // Replaces the single curve each redraw; zoomed views show points as symbols, wide
                // views as a line.
                ZedGraph.LineItem myCurve = zedGraphControlFFT.GraphPane.AddCurve("fft", fftPlotData, Color.Black, SymbolType.Circle);
                if (this.zoomInCheckBox.Checked)
                {
                    myCurve.Symbol.IsVisible = true;
                    myCurve.Line.IsVisible = false;
                }
                else
                {
                    myCurve.Symbol.IsVisible = false;
                    myCurve.Line.IsVisible = true;
                }

                centerLine1.Location.X1 = Fc1;
                centerLine2.Location.X1 = Fc2;

                double newMin = minPowerDB - 5.0;
                double newMax = maxPowerDB + 5.0;

                // Seeding both averages with the current frame makes the first blend below leave
                // them unchanged.
                if (resetGraphYAverage)
                {
                    graphYMinAvg = newMin;
                    graphYMaxAvg = newMax;
                    resetGraphYAverage = false;
                }
                double facNew = 0.2;
                // Exponential smoothing keeps the Y axis from jumping: a running min of -80 with a
                // new min of -60 gives 0.8·-80 + 0.2·-60 = -76.
                graphYMinAvg = (1.0 - facNew) * graphYMinAvg + facNew * newMin;
                graphYMaxAvg = (1.0 - facNew) * graphYMaxAvg + facNew * newMax;

                zedGraphControlFFT.GraphPane.YAxis.Scale.Min = graphYMinAvg;
                zedGraphControlFFT.GraphPane.YAxis.Scale.Max = graphYMaxAvg;

                // update the "selection" boxes
                double halfBandwidthHz = ((sig_bw * 1e6) / 2.0);
                // Box X and Y give the top-left corner in axis units, so with Y at the axis
                // maximum and Height equal to the axis range, each box spans the full height. In
                // wide mode it covers Fc ± 0.03 MHz.
                this.selectionBox1.Location.X = Fc1 - (halfBandwidthHz / 1e6);
                this.selectionBox1.Location.Y = zedGraphControlFFT.GraphPane.YAxis.Scale.Max;
                this.selectionBox1.Location.Width = 2 * (halfBandwidthHz / 1e6);
                this.selectionBox1.Location.Height = zedGraphControlFFT.GraphPane.YAxis.Scale.Max - zedGraphControlFFT.GraphPane.YAxis.Scale.Min;

                this.selectionBox2.Location.X = Fc2 - (halfBandwidthHz / 1e6);
                this.selectionBox2.Location.Y = zedGraphControlFFT.GraphPane.YAxis.Scale.Max;
                this.selectionBox2.Location.Width = 2 * (halfBandwidthHz / 1e6);
                this.selectionBox2.Location.Height = zedGraphControlFFT.GraphPane.YAxis.Scale.Max - zedGraphControlFFT.GraphPane.YAxis.Scale.Min;

                this.tuneBox1.Location.X = autoTrim1 - (halfBandwidthHz / 1e6);
                this.tuneBox1.Location.Y = zedGraphControlFFT.GraphPane.YAxis.Scale.Max;
                this.tuneBox1.Location.Width = 2 * (halfBandwidthHz / 1e6);
                this.tuneBox1.Location.Height = zedGraphControlFFT.GraphPane.YAxis.Scale.Max - zedGraphControlFFT.GraphPane.YAxis.Scale.Min;
                this.tuneBox1.IsVisible = Fc1 != this.autoTrim1;
                this.tuneBox2.Location.X = this.autoTrim2 - (halfBandwidthHz / 1e6);
                this.tuneBox2.Location.Y = zedGraphControlFFT.GraphPane.YAxis.Scale.Max;
                this.tuneBox2.Location.Width = 2 * (halfBandwidthHz / 1e6);
                this.tuneBox2.Location.Height = zedGraphControlFFT.GraphPane.YAxis.Scale.Max - zedGraphControlFFT.GraphPane.YAxis.Scale.Min;
                this.tuneBox2.IsVisible = Fc2 != this.autoTrim2;

                zedGraphControlFFT.AxisChange();
                zedGraphControlFFT.Refresh();
            }
            catch (Exception e)
            {
                ErrorStatusHandler.ReportError(e.ToString());
            }
        }

        public void SetCarrierFrequencyMHz(double Fc, bool updateZoom = false)
        {
            this.carrierFrequencyMHz = Fc;
            if (fftZoomIn)
            {
                // With a 2e6 sample rate this is ±0.0625 MHz, so a 402 MHz carrier shows 401.9375
                // to 402.0625; unzoomed, it shows 401 to 403.
                zedGraphControlFFT.GraphPane.XAxis.Scale.Min = carrierFrequencyMHz - sampleRate / 32.0 / 1e6;
                zedGraphControlFFT.GraphPane.XAxis.Scale.Max = carrierFrequencyMHz + sampleRate / 32.0 / 1e6;
            }
            else
            {
                zedGraphControlFFT.GraphPane.XAxis.Scale.Min = carrierFrequencyMHz - sampleRate / 2.0 / 1e6;
                zedGraphControlFFT.GraphPane.XAxis.Scale.Max = carrierFrequencyMHz + sampleRate / 2.0 / 1e6;
            }
            zedGraphControlFFT.AxisChange();
            zedGraphControlFFT.Refresh();

            // Fresh averagers discard estimates gathered at the previous carrier, so they are not
            // blended with new ones.
            autoTrimAvg1 = new ExtraCalculations.MovingAverageFastFloatWithDoubleAccum(10);
            autoTrimAvg2 = new ExtraCalculations.MovingAverageFastFloatWithDoubleAccum(10);

        }

        public void SetDisplayIndex(int idx)
        {
            if (idx != displayIndex)
            {
                displayIndex = idx;
                if (displayIndex > 0)
                {
                    // Changing Checked raises zoomInCheckBox_CheckedChanged, which updates
                    // fftZoomIn and the span before the call below repeats the span update.
                    zoomInCheckBox.Checked = true;
                }
                else
                {
                    zoomInCheckBox.Checked = false;
                }
            }
            this.SetCarrierFrequencyMHz(carrierFrequencyMHz, false);
        }

        /// <summary>
        /// Gets or sets the sample rate. (in Hz)
        /// </summary>
        /// <value>
        /// The sample rate.
        /// </value>
        public double SampleRate
        {
            get { return sampleRate; }
            set
            {
                sampleRate = value;
                // Always sets the full unzoomed span, whatever fftZoomIn holds; the next
                // SetCarrierFrequencyMHz call applies zoom again.
                zedGraphControlFFT.GraphPane.XAxis.Scale.Min = carrierFrequencyMHz - sampleRate / 2.0 / 1e6;
                zedGraphControlFFT.GraphPane.XAxis.Scale.Max = carrierFrequencyMHz + sampleRate / 2.0 / 1e6;
                zedGraphControlFFT.AxisChange();
                zedGraphControlFFT.Refresh();
            }
        }

        private void SDRFrequencySpectrumDisplayForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only sets CancellationPending; the worker loop notices it after its current
            // one-second sleep.
            backgroundWorkerGainStatus.CancelAsync();
        }

        private void zoomInCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            fftZoomIn = zoomInCheckBox.Checked;
            SetCarrierFrequencyMHz(carrierFrequencyMHz, false);
        }

        /// <summary>
        /// May be called from the worker thread; it is moved to the UI thread with BeginInvoke, and
        /// messages are dropped while the form has no handle or is hidden.
        /// </summary>
        private void ShowStatus(string message)
        {
            if (!this.IsHandleCreated)
                return;

            if (!this.Visible)
                return;

            if (this.InvokeRequired)
            {
                if (!this.IsHandleCreated)
                    return;
                this.BeginInvoke(new UsefulDelegates.ReportMessageDelegate(ShowStatus), new object[] { message });
                return;
            }
            toolStripStatusLabel1.Text = message.Trim();
        }


        private void BackgroundWorkerGainStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                while (!backgroundWorkerGainStatus.CancellationPending)
                {
                    // The minus sign in the format is literal text, so a gain of 30 shows as
                    // "-30.000".
                    ShowStatus(string.Format("SDR Total Gain: {0:-0.000} db", this.sdrGain));

                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch (Exception ee)
            {
                ShowStatus("FFT Background Worker: " + ee.Message);
            }
        }

        /// <summary>
        /// Finds the strongest signal-wide window within scan_bw of trimIn and stores its frequency
        /// as the estimate for channel idx. It uses the first two points' spacing as the bin width.
        /// For example, with 0.001 MHz bins, a first X of 401.0 and trimIn of 402.1, the scan
        /// starts at bin 900 and is 400 bins long; in wide mode the window is 60 bins and the step
        /// 2 bins.
        /// </summary>
        private void autoTune(int idx, PointPairList fftPlotData, double trimIn)
        {
            double binWidthMHz = fftPlotData[1].X - fftPlotData[0].X;
            int startBin = (int)((trimIn - scan_bw / 2.0 - fftPlotData[0].X) / binWidthMHz);
            int numBins = (int)(scan_bw / binWidthMHz);

            // A frame that does not hold the whole scan, such as one labelled before a retune, is
            // skipped.
            if (startBin < 0 || startBin + numBins > fftPlotData.Count)
                return;

            double[] scanArray = new double[numBins];
            int windowBins = (int)(sig_bw / binWidthMHz);
            int dBins = (int)(scan_step / binWidthMHz);

            for (int i = 0; i < numBins; i++)
            {
                scanArray[i] = fftPlotData[startBin+i].Y;
            }
            double vmax = scanArray.Max();
            // The median of the scanned bins is taken as the noise floor and compared with the
            // best window's level.
            double vmed = MathNet.Numerics.Statistics.Statistics.Median(scanArray);

            // The best window's mean level in dB is compared against the median noise floor below.
            double bestLevel = -200.0;
            int bestBin = 0;
            // Slides a window of windowBins bins across the scan in steps of dBins, keeping the
            // window with the highest mean level. bestBin is that window's centre, as an index into
            // the full plot list.
            for (int i = 0; i < (scanArray.Length - windowBins); i += dBins)
            {
                double sum = 0;
                for (int j = 0; j < windowBins; j++)
                    sum += scanArray[j + i];

                double signal = sum / windowBins;
                if(signal > bestLevel)
                {
                    bestLevel = signal;
                    // Continuing the example, i = 100 gives 900 + 100 + 30 = bin 1030, which is
                    // 402.03 MHz.
                    bestBin = startBin + i + windowBins / 2;
                }
            }

            if (idx == 0)
            {
                // Channel 1 averages its last ten estimates, cast to float, so one noisy frame
                // moves it only a tenth as far. If the SNR test fails, trimIn is pushed, which
                // pulls the average back toward the current channel frequency.
                autoTrimAvg1.Push((float)((Math.Abs(bestLevel - vmed) > DB_SNR) ? fftPlotData[bestBin].X : trimIn));
                autoTrim1 = autoTrimAvg1.ComputeAverage();
                this.autoLevel1 = bestLevel;
                this.noiseLevel1 = vmed;
            }
            else
            {
                // Channel 2 takes each frame's estimate directly, without averaging.
                autoTrim2 = (Math.Abs(bestLevel - vmed) > DB_SNR) ? fftPlotData[bestBin].X : trimIn;
                this.autoLevel2 = bestLevel;
                this.noiseLevel2 = vmed;
            }
        }

        /// <summary>
        /// Sends the estimate only if it differs from the channel frequency by more than the
        /// threshold: 0.001 MHz in wide mode, 0.0005 MHz in narrow mode. For example, Fc1 =
        /// 402.0000 and autoTrim1 = 402.0015 differ by 0.0015, so the command is sent in either
        /// mode. The three unused command arguments are passed as -1.0.
        /// </summary>
        private void sendTrimCommand(int idx)
        {
            double DB_AUTO = cb_narrowBand.Checked ? DB_AUTO_NB : DB_AUTO_WB;
            if (idx == 0)
            {
                if (Math.Abs(this.Fc1 - autoTrim1) > DB_AUTO)
                {
                    this.ControlCommand(SDRAllenLibrary.MainCommandType.SetTrim1, this.autoTrim1, -1.0, -1.0, -1.0);
                }
            }
            if (idx == 1)
            {
                if (Math.Abs(this.Fc2 - autoTrim2) > DB_AUTO)
                {
                    this.ControlCommand(SDRAllenLibrary.MainCommandType.SetTrim2, this.autoTrim2, -1.0, -1.0, -1.0);
                }
            }
        }

        private void lbl_AutoTrim1_DoubleClick(object sender, EventArgs e)
        {
            sendTrimCommand(0);
        }

        private void lbl_AutoTrim2_DoubleClick(object sender, EventArgs e)
        {
            sendTrimCommand(1);
        }

        private void cb_narrowBand_CheckedChanged(object sender, EventArgs e)
        {
            // Changes both the width of the overlay boxes and the autotune window, which takes
            // effect on the next frame.
            sig_bw = cb_narrowBand.Checked ? BW_NARROW : BW_WIDE; // 6 or 60 khz
        }

        /// <summary>
        /// Setting Checked raises cb_narrowBand_CheckedChanged, which switches sig_bw, and this
        /// also changes the send threshold that sendTrimCommand reads from the check box.
        /// </summary>
        public void setNarrowBandMode()
        {
            cb_narrowBand.Checked = true;
        }
    }
}
