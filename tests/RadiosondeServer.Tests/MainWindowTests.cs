/*
 * Runs the main window MainFormV2 against devices that replay I/Q recordings built by TestSignals.
 * Each test gets its own temporary application-data folder through XDG_CONFIG_HOME and a pair of
 * free TCP ports written into Settings. Start then names the recording in SDR_IQ_FILE and the
 * saved data source, and waits until the network worker and a spectrum plot exist. Controls are
 * reached by private field name and touched only inside ui.Do. The results are checked through TCP
 * clients reading hex lines, the raw log file, indicator colours, status text and the reloaded
 * Settings.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using SkySonde_Server;
using SkySonde_Server.Properties;
using SkySonde_Server.SoftwareDefinedRadio;
using Xunit;

namespace RadiosondeServer.Tests
{
    /// <summary>
    /// The main window as Program.Main runs it, fed by the stand-in devices playing recordings.
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// 0.4 s worth of samples. The device replays the file from the start when it reaches the
        /// end, so the packets repeat for as long as a test runs.
        /// </summary>
        private const int RecordingSamples = TestSignals.SampleRate * 2 / 5;
        /// <summary>
        /// One iMet-54 packet built by TestSignals.Packet. It is sent on both channels and expected
        /// as a client's first line before GPSX.
        /// </summary>
        private static readonly byte[] IMet54First = TestSignals.Packet(0x01, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49);

        /// <summary>iMet-1 on both channels: PTU, GPS, XDATA on channel 1; GPSX, PTU on channel 2.</summary>
        private static readonly Lazy<string> IMet1Recording = new Lazy<string>(() =>
        {
            float[] I = new float[RecordingSamples], Q = new float[RecordingSamples];
            // With the 403 MHz setting, −500 kHz and +500 kHz put the carriers at 402.5 MHz and
            // 403.5 MHz, the two channels' nominal frequencies.
            TestSignals.AddCarrier(I, Q, -500000, TestSignals.Afsk(RecordingSamples, TestSignals.PTU, TestSignals.GPS, TestSignals.XDATA));
            TestSignals.AddCarrier(I, Q, 500000, TestSignals.Afsk(RecordingSamples, TestSignals.GPSX, TestSignals.PTU));
            // Static and lazy, so the file is written once, when a test first asks for it, and
            // shared by every later test.
            return TestSignals.WriteRecording("imet1", I, Q);
        });

        /// <summary>iMet-54 on both channels, channel 1's 20 kHz above its nominal frequency.</summary>
        private static readonly Lazy<string> IMet54Recording = new Lazy<string>(() =>
        {
            float[] I = new float[RecordingSamples], Q = new float[RecordingSamples];
            // −480 kHz from 403 MHz is 402.52 MHz, the off-nominal carrier that the tuning and
            // auto-trim tests look for.
            TestSignals.AddCarrier(I, Q, -480000, TestSignals.Bfsk(RecordingSamples, IMet54First, TestSignals.GPSX));
            TestSignals.AddCarrier(I, Q, 500000, TestSignals.Bfsk(RecordingSamples, IMet54First, TestSignals.GPSX));
            return TestSignals.WriteRecording("imet54", I, Q);
        });

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets a fresh folder name.
        /// </summary>
        private readonly string configFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly int port;
        private UiThread ui;

        public MainWindowTests()
        {
            // The application-data folder, where the raw log goes, is this test's own.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configFolder);
            // The server listens on port and port + 1 (one per channel), so both must be free.
            port = FreePorts();
            // Settings.Default is shared by every test, so each constructor resets the values the
            // window reads on Load.
            Settings.Default.serverPort = port;
            Settings.Default.sdrFrequencyMHz = 403;
            Settings.Default.sdrplayAntenna = "A";
        }

        public void Dispose()
        {
            // ui is still null if a test fails before Start.
            ui?.Dispose();
            // The recursive delete also removes the raw log and anything else the window wrote
            // under this folder.
            Directory.Delete(configFolder, true);
        }

        [Fact]
        public void StartOpensTheLogAndBothListenersAndRestartsTheSavedSource()
        {
            Start("SDRplay", IMet1Recording.Value);

            Assert.True(File.Exists(LogPath()));
            // The address text must end with both channel ports, e.g. ":50000,50001".
            Assert.EndsWith(":" + port + "," + (port + 1), Text("txt_ipAddress"));
            Assert.True(CanConnect(port) && CanConnect(port + 1));
            Assert.Contains("SDRplay", Spectrum().Text);
            // The status bar is filled in some time after start, so the test polls for it.
            Assert.True(UiThread.WaitUntil(() => ui.Do(() => Field<ToolStripStatusLabel>("toolStripStatusLabel1").Text).StartsWith("Process CPU Usage")));
        }

        [Fact]
        public void QuitStopsTheReceiverAndTheNetworkClosesTheLogAndSavesTheSettings()
        {
            Start("SDRplay", IMet1Recording.Value);
            // A value other than the saved 403, so the reload below shows whether Quit saved the
            // settings.
            ui.Do(() => Field<NumericUpDown>("numericUpDownFrequencyMHz").Value = 403.25m);
            ConcurrentQueue<List<byte>> queue = Field<ConcurrentQueue<List<byte>>>("packetQueue1");

            Click("quitToolStripMenuItem");

            Assert.True(ui.Closed());
            // Opening with FileShare.None throws IOException while the window still holds the log,
            // so this passes only once the log is closed.
            using (File.Open(LogPath(), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            Assert.True(UiThread.WaitUntil(() => !CanConnect(port)));
            // If the queue's count stays the same over 1.5 s, the receiver has stopped feeding
            // channel 1's packets.
            int queued = queue.Count;
            Thread.Sleep(1500);
            Assert.Equal(queued, queue.Count);
            // Overwritten in memory and then reloaded from the saved file: 403.25 returns only if
            // it was saved.
            Settings.Default.sdrFrequencyMHz = 0;
            Settings.Default.Reload();
            Assert.Equal(403.25, Settings.Default.sdrFrequencyMHz);
        }

        [Fact]
        public void ChoosingRtlSdrStartsItsReceiverAndSpectrumWindowAndSavesTheChoice()
        {
            Start("SDRplay", IMet1Recording.Value);
            // Waits until the SDRplay spectrum window exists, so the switch is made away from a
            // running source.
            Spectrum();

            Click("rTLSDRToolStripMenuItem");

            // The new spectrum window's title names the new device, which tells it apart from the
            // SDRplay window.
            Assert.NotNull(ui.WaitForForm(form => form is SDRFrequencySpectrumDisplayForm2 && form.Text.Contains("RTL-SDR")));
            Assert.Equal("RTLSDR", Settings.Default.dataSource);
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                Assert.True(ReadUntil(client, TestSignals.Hex(TestSignals.XDATA)));
            }
        }

        [Fact]
        public void SourceMistakesShowTheirMessageThenTheSourceDialogUntilCancelClosesTheWindow()
        {
            // A null recording removes SDR_IQ_FILE from the environment, so no device can start,
            // and Start skips its waits.
            Start("", null);
            // The empty saved source: its message, then the dialog. No recording: no SDRplay found.
            ui.Answer(IsMessageBox, form => form.Close());
            ChooseSource(MainForm.InputDataSource.SDRplay);
            ui.Answer(IsMessageBox, form => form.Close());
            Assert.Contains("No SDRplay device found", Text("richTextBoxStatus"));

            // A source this window can't start.
            ChooseSource(MainForm.InputDataSource.Audio);
            ui.Answer(IsMessageBox, form => form.Close());
            Assert.Contains("Unknown input source", Text("richTextBoxStatus"));

            // RTL-SDR without its driver in the working folder: the download dialog first.
            string workingFolder = Environment.CurrentDirectory;
            // The parent of configFolder, which is the system temporary folder. CurrentDirectory
            // is shared by the whole process, so the finally block must restore it.
            Environment.CurrentDirectory = configFolder.Substring(0, configFolder.LastIndexOf(Path.DirectorySeparatorChar));
            try
            {
                ChooseSource(MainForm.InputDataSource.RTLSDR);
                ui.Answer(form => form is RTLSDRDownloadDialog, form => form.Close());
                ui.Answer(IsMessageBox, form => form.Close());
            }
            finally
            {
                Environment.CurrentDirectory = workingFolder;
            }
            Assert.Contains("Missing RTL-SDR DLL file", Text("richTextBoxStatus"));

            // Cancelling the source dialog gives up on a source and closes the main window.
            ui.Answer(form => form is InputDataSourceSelectionDialog, form => form.DialogResult = DialogResult.Cancel);
            Assert.True(ui.Closed());
        }

        [Fact]
        public void IMet1PacketsOnBothChannelsGoToTheirClientsTheLogAndTheIndicators()
        {
            Start("SDRplay", IMet1Recording.Value);
            using (TcpClient client1 = new TcpClient("127.0.0.1", port))
            using (TcpClient client2 = new TcpClient("127.0.0.1", port + 1))
            {
                // ReadUntil needs these lines to arrive one after another in this order, matching
                // the order in which each channel's signal carries its packets.
                Assert.True(ReadUntil(client1, TestSignals.Hex(TestSignals.PTU, TestSignals.GPS, TestSignals.XDATA)));
                Assert.True(ReadUntil(client2, TestSignals.Hex(TestSignals.GPSX, TestSignals.PTU)));
            }

            // The recording repeats every 0.4 s, well within the indicator's 2 s lit time, so the
            // lights stay lit once each packet type has arrived.
            Assert.True(UiThread.WaitUntil(() => Lit("rx_ind_1", "labelPTU") && Lit("rx_ind_1", "labelGPS") && Lit("rx_ind_1", "labelXDATA") && Lit("rx_ind_2", "labelGPSX")));
            // Channel 1 carries no GPSX and channel 2 no XDATA, so these lights must stay dark.
            Assert.False(Lit("rx_ind_1", "labelGPSX") || Lit("rx_ind_2", "labelXDATA"));
            // Closing the window also closes the log before it is read.
            ui.Dispose();
            string log = File.ReadAllText(LogPath());
            // Each log line is a date, a time with milliseconds, then the packet in hex.
            Assert.Matches(@"\d{4}/\d\d/\d\d, \d\d:\d\d:\d\d\.\d{3}, " + TestSignals.Hex(TestSignals.XDATA), log);
            Assert.Contains(TestSignals.Hex(TestSignals.GPSX), log);
        }

        [Fact]
        public void AChannelSwitchedToIMet54ReceivesIMet54PacketsAndTheSpectrumTurnsNarrowBand()
        {
            Start("SDRplay", IMet54Recording.Value);

            // The recording is iMet-54, so channel 2 decodes only after this switch.
            ui.Do(() => Field<RadioButton>("rb_ch2_imet54").Checked = true);

            using (TcpClient client2 = new TcpClient("127.0.0.1", port + 1))
            {
                Assert.True(ReadUntil(client2, TestSignals.Hex(IMet54First, TestSignals.GPSX)));
            }
            Assert.True(UiThread.WaitUntil(() => Lit("rx_ind_2", "labelIMET54")));
            SDRFrequencySpectrumDisplayForm2 spectrum = Spectrum();
            // Switching a channel to iMet-54 turns on the spectrum window's narrow-band option.
            Assert.True(ui.Do(() => UiThread.Field<CheckBox>(spectrum, "cb_narrowBand").Checked));
        }

        [Fact]
        public void ClientsUpToFiftyAChannelGetEachPacketAndOneThatHasGoneIsDropped()
        {
            Start("SDRplay", IMet1Recording.Value);
            List<TcpClient> clients = new List<TcpClient>();
            try
            {
                // 51 connections to channel 1's port: one more than the 50 that are served.
                for (int i = 0; i < 51; i++) clients.Add(new TcpClient("127.0.0.1", port));
                Assert.True(ReadUntil(clients[49], TestSignals.Hex(TestSignals.PTU)));
                // Right after the 50th client has read its packets, the 51st has been sent
                // nothing.
                Assert.Equal(0, clients[50].Available);

                clients[0].Close();
                Assert.True(UiThread.WaitUntil(() => Text("richTextBoxStatus").Contains("Client removed") || Text("richTextBoxStatus").Contains("Client disconnected")));
                // Its place goes to the client that was waiting.
                Assert.True(ReadUntil(clients[50], TestSignals.Hex(TestSignals.GPS)));
                // Clients already connected keep receiving after the removal.
                Assert.True(ReadUntil(clients[1], TestSignals.Hex(TestSignals.GPS)));
            }
            finally
            {
                clients.ForEach(client => client.Close());
            }
        }

        [Fact]
        public void TuningMovesTheChannelLabelsTheReceiverAndTheSpectrumMarkers()
        {
            Start("SDRplay", IMet54Recording.Value);
            // The recording holds only iMet-54 signals, so channel 1 must decode iMet-54.
            ui.Do(() => Field<RadioButton>("rb_ch1_imet54").Checked = true);

            ui.Do(() =>
            {
                // Example: channel 1 is 403.0 − 0.5 + 0.020 = 402.520 MHz; channel 2 is 403.0 +
                // 0.5 − 0.010 = 403.490 MHz.
                Field<NumericUpDown>("numericUpDownFrequencyMHz").Value = 403.0m;
                Field<NumericUpDown>("fine_tune_1").Value = 20m;
                Field<NumericUpDown>("fine_tune_2").Value = -10m;
            });

            Assert.Equal("402.520 Mhz", Text("lbl_mhz1"));
            Assert.Equal("403.490 Mhz", Text("lbl_mhz2"));
            Assert.Equal(402.52, Spectrum().Fc1, 6);
            Assert.Equal(403.49, Spectrum().Fc2, 6);
            // Channel 1's carrier is 20 kHz high: only the retuned receiver decodes it.
            using (TcpClient client1 = new TcpClient("127.0.0.1", port))
            {
                Assert.True(ReadUntil(client1, TestSignals.Hex(IMet54First)));
            }

            // Two wheel notches at once: two increments of 5 kHz.
            ui.Do(() => UiThread.Raise(Field<NumericUpDown>("fine_tune_2"), "OnMouseWheel", new HandledMouseEventArgs(MouseButtons.None, 0, 0, 0, 240)));

            Assert.Equal("403.500 Mhz", Text("lbl_mhz2"));
        }

        [Fact]
        public void TheFftDisplayShowsTheWholeBandOrTheChosenChannelZoomed()
        {
            Start("SDRplay", IMet54Recording.Value);
            SDRFrequencySpectrumDisplayForm2 spectrum = Spectrum();
            // Whole band: centre 403 MHz plus and minus 1 MHz, i.e. 402 to 404 MHz, with 0.01 MHz
            // of slack at each end.
            Assert.True(UiThread.WaitUntil(() => Plot(spectrum).Count > 0));
            Assert.InRange(Plot(spectrum).First().X, 401.99, 402.01);
            Assert.InRange(Plot(spectrum).Last().X, 403.99, 404.01);

            // Index 1 picks channel 1, as the zoom assertions below show.
            ui.Do(() => Field<ComboBox>("cb_FFT_IDX").SelectedIndex = 1);

            Assert.True(ui.Do(() => UiThread.Field<CheckBox>(spectrum, "zoomInCheckBox").Checked));
            ZedGraph.Scale axis = ui.Do(() => UiThread.Field<ZedGraph.ZedGraphControl>(spectrum, "zedGraphControlFFT").GraphPane.XAxis.Scale);
            // A span of 125 kHz (plus and minus 0.0625 MHz) around channel 1's nominal 402.5 MHz.
            Assert.Equal(402.5 - 0.0625, axis.Min, 6);
            Assert.Equal(402.5 + 0.0625, axis.Max, 6);
            // Channel 1's baseband, centred on its frequency: its carrier 20 kHz above.
            Assert.True(UiThread.WaitUntil(() => Plot(spectrum).First().X > 401.4 && Math.Abs(Peak(spectrum) - 402.52) < 0.015));
            // Zoomed, the curve is drawn as points: symbols of a type that ZedGraph draws.
            Assert.True(UiThread.WaitUntil(() => ui.Do(() => UiThread.Field<ZedGraph.ZedGraphControl>(spectrum, "zedGraphControlFFT").GraphPane.CurveList[0] is ZedGraph.LineItem curve
                && curve.Symbol.IsVisible && curve.Symbol.Type != ZedGraph.SymbolType.None)));
        }

        [Fact]
        public void AutoTrimFindsTheCarrierAndADoubleClickSetsTheTrim()
        {
            Start("SDRplay", IMet54Recording.Value);
            SDRFrequencySpectrumDisplayForm2 spectrum = Spectrum();
            Label autoTrimLabel = ui.Do(() => UiThread.Field<Label>(spectrum, "lbl_AutoTrim1"));
            // Matches 402.51 to 402.53 MHz, which brackets the 402.52 MHz carrier.
            Assert.True(UiThread.WaitUntil(() => System.Text.RegularExpressions.Regex.IsMatch(ui.Do(() => autoTrimLabel.Text), @"^Autotune 1: 402\.5[1-3]")));
            Assert.True(UiThread.WaitUntil(() => ui.Do(() => UiThread.Field<ToolStripStatusLabel>(spectrum, "toolStripStatusLabel1").Text).StartsWith("SDR Total Gain")));

            // Double-clicking the auto-trim label copies the found offset into fine_tune_1.
            ui.Do(() => UiThread.Raise(autoTrimLabel, "OnDoubleClick", EventArgs.Empty));

            // Channel 1's FSK carrier sits 10 to 30 kHz above its nominal frequency.
            Assert.InRange(ui.Do(() => Field<NumericUpDown>("fine_tune_1").Value), 10m, 40m);

            // A carrier found 300 kHz below channel 2's nominal frequency: the trim stops at its limit.
            ui.Do(() => spectrum.ControlCommand(SDRAllenLibrary.MainCommandType.SetTrim2, 403.2, -1.0, -1.0, -1.0));
            Assert.Equal(-200m, ui.Do(() => Field<NumericUpDown>("fine_tune_2").Value));

            // Frames labelled before a 0.4 MHz retune either way, eight of them so each channel is
            // scanned: a scan reaching past either end of a frame is skipped, with no error.
            foreach (double centre in new[] { 403.4, 402.6 })
            {
                ui.Do(() =>
                {
                    string status = Field<RichTextBox>("richTextBoxStatus").Text;
                    for (int frame = 0; frame < 8; frame++)
                    {
                        ZedGraph.PointPairList points = new ZedGraph.PointPairList();
                        // Each frame holds 4096 points 1/2048 MHz (about 488 Hz) apart, from
                        // centre − 1 to just below centre + 1 MHz, each at 0 dB.
                        for (int i = 0; i < 4096; i++) points.Add(centre - 1 + i / 2048.0, 0);
                        // Called directly on the window's thread inside ui.Do. The status text
                        // must be unchanged afterwards, which shows that no error was reported.
                        spectrum.FFTPlotDataAvailable(points, 0, 0, 0);
                    }
                    Assert.Equal(status, Field<RichTextBox>("richTextBoxStatus").Text);
                });
            }
        }

        [Fact]
        public void AntennaChoiceIsSetOnTheDeviceAndSavedAndOnlyOfferedForASavedAOrB()
        {
            Start("SDRplay", IMet1Recording.Value);
            // The saved antenna is "A", so the antenna buttons are offered.
            Assert.True(ui.Do(() => Field<RadioButton>("sdrPlayAntennaBPlusBiasTeeRadioButton").Enabled));

            ui.Do(() => Field<RadioButton>("sdrPlayAntennaBPlusBiasTeeRadioButton").Checked = true);

            Assert.True(UiThread.WaitUntil(() => Text("richTextBoxStatus").Contains("SDRplay antenna B selected")));
            Assert.Equal("B", Settings.Default.sdrplayAntenna);

            ui.Dispose();
            // Any saved value other than A or B makes the next start disable the antenna buttons.
            Settings.Default.sdrplayAntenna = "C";
            Start("SDRplay", IMet1Recording.Value);
            Assert.False(ui.Do(() => Field<RadioButton>("sdrplayAntennaARadioButton").Enabled));
        }

        [Fact]
        public void StatusAndErrorsFromAnyThreadShowInTheStatusBoxAndTheErrorWindow()
        {
            Start("SDRplay", IMet1Recording.Value);

            Thread reporter = new Thread(() =>
            {
                ErrorStatusHandler.ReportStatus("status from a receiver thread");
                ErrorStatusHandler.ReportError("error from a receiver thread");
            });
            reporter.Start();
            // Joining means both reports have returned before the checks; only their display can
            // lag, hence the polling.
            reporter.Join();

            Assert.True(UiThread.WaitUntil(() => Text("richTextBoxStatus").Contains("error from a receiver thread")));
            ui.Do(() =>
            {
                RichTextBox box = Field<RichTextBox>("richTextBoxStatus");
                string[] lines = box.Text.Split('\n');
                // Status lines carry a prefix ahead of the message, so the check is on the line's
                // end.
                Assert.Contains(lines, line => line.EndsWith(" status from a receiver thread"));
                box.Select(box.Text.IndexOf("error from a receiver thread"), 5);
                // The first five characters of the error message must be red, and those of the
                // status message not.
                Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
                box.Select(box.Text.IndexOf("status from a receiver thread"), 5);
                Assert.NotEqual(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
            });

            Click("errorWindowPopoutToolStripMenuItem");

            // The viewer shows both earlier messages and later ones, as the checks below show.
            Form viewer = ui.WaitForForm(form => form is ErrorStatusViewerForm);
            ErrorStatusHandler.ReportStatus("status after the window opened");
            Assert.True(UiThread.WaitUntil(() => ui.Do(() => UiThread.Field<RichTextBox>(viewer, "richTextBoxMessages").Text).Contains("status after the window opened")));
            string listed = ui.Do(() =>
            {
                RichTextBox box = UiThread.Field<RichTextBox>(viewer, "richTextBoxMessages");
                box.Select(box.Text.IndexOf("error from a receiver thread"), 5);
                Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
                return box.Text;
            });
            Assert.Contains("status from a receiver thread", listed);
            // The viewer prefixes errors with "ERROR: ", unlike the status box.
            Assert.Contains("ERROR: error from a receiver thread", listed);
            Assert.Contains("Started SDRplay", listed);
        }

        [Fact]
        public void OpenLogFolderStartsTheFileManagerWithTheLogFolder()
        {
            string bin = Path.Combine(configFolder, "bin");
            string opened = Path.Combine(configFolder, "opened");
            Directory.CreateDirectory(bin);
            // A shell script named explorer.exe, placed ahead of everything else on PATH, writes
            // its arguments to the file "opened". chmod makes the script executable, so the test
            // needs a Unix-like system.
            File.WriteAllText(Path.Combine(bin, "explorer.exe"), "#!/bin/sh\necho \"$*\" > '" + opened + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "explorer.exe")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            try
            {
                Start("SDRplay", IMet1Recording.Value);

                Click("openLogFolderToolStripMenuItem");

                Assert.True(UiThread.WaitUntil(() => File.Exists(opened) && File.ReadAllText(opened).Length > 0));
                Assert.Equal(Path.GetDirectoryName(LogPath()), File.ReadAllText(opened).Trim());
            }
            finally
            {
                // PATH is shared by the whole process, so it is restored even when the test fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        private void Start(string dataSource, string recording)
        {
            // Set before the window is created, because the device reads SDR_IQ_FILE in its
            // constructor when the saved source starts.
            Environment.SetEnvironmentVariable("SDR_IQ_FILE", recording);
            Settings.Default.dataSource = dataSource;
            ui = new UiThread(() => new MainFormV2());
            if (recording != null)
            {
                // The window's Load has started the saved source and the network worker.
                Assert.True(UiThread.WaitUntil(() => ui.Do(() => Field<object>("backgroundWorkerSerialAndNetwork")) != null));
                // A drawn plot shows that samples are flowing, so later checks see a running
                // receiver.
                Assert.True(UiThread.WaitUntil(() => Plot(Spectrum()).Count > 0));
            }
        }

        private T Field<T>(string name)
        {
            // Reads a private field of the main window by name. Controls reached this way must be
            // used inside ui.Do.
            return UiThread.Field<T>(ui.Form, name);
        }

        private string Text(string control)
        {
            return ui.Do(() => Field<Control>(control).Text);
        }

        private void Click(string menuItem)
        {
            ui.Do(() => Field<ToolStripMenuItem>(menuItem).PerformClick());
        }

        private bool Lit(string indicator, string light)
        {
            // LimeGreen is the indicator's lit colour; DarkGray is unlit.
            return ui.Do(() => UiThread.Field<Label>(Field<sonde_rx_indicator>(indicator), light).BackColor == Color.LimeGreen);
        }

        private SDRFrequencySpectrumDisplayForm2 Spectrum()
        {
            return (SDRFrequencySpectrumDisplayForm2)ui.WaitForForm(form => form is SDRFrequencySpectrumDisplayForm2);
        }

        /// <summary>The points of the spectrum window's curve, read on its thread in one go.</summary>
        private List<ZedGraph.PointPair> Plot(SDRFrequencySpectrumDisplayForm2 spectrum)
        {
            return ui.Do(() =>
            {
                ZedGraph.CurveList curves = UiThread.Field<ZedGraph.ZedGraphControl>(spectrum, "zedGraphControlFFT").GraphPane.CurveList;
                // Until the first frame has been drawn there is no curve, so the result is an
                // empty list.
                if (curves.Count == 0) return new List<ZedGraph.PointPair>();
                ZedGraph.IPointList points = curves[0].Points;
                // Copies the points while on the window's thread, so a later redraw, which clears
                // the curve list, can't change them under the caller.
                return Enumerable.Range(0, points.Count).Select(i => points[i]).ToList();
            });
        }

        private double Peak(SDRFrequencySpectrumDisplayForm2 spectrum)
        {
            // The X (frequency) of the strongest point; on a tie, the earliest point wins, because
            // OrderByDescending is stable.
            return Plot(spectrum).OrderByDescending(point => point.Y).First().X;
        }

        private void ChooseSource(MainForm.InputDataSource source)
        {
            // Answers the next source dialog by selecting the source and closing it with OK.
            ui.Answer(form => form is InputDataSourceSelectionDialog, form =>
            {
                ((ComboBox)form.Controls.Find("comboBoxInputDataSource", true)[0]).SelectedItem = source;
                form.DialogResult = DialogResult.OK;
            });
        }

        private static bool IsMessageBox(Form form)
        {
            // Forms are matched by type name, so any form whose type name contains "MessageBox"
            // counts.
            return form.GetType().Name.Contains("MessageBox");
        }

        private string LogPath()
        {
            // The first raw log of the current UTC day, e.g. "20240131_1.raw", in the "SkySonde
            // Server" folder under configFolder.
            return Path.Combine(configFolder, "SkySonde Server", DateTime.UtcNow.ToString("yyyyMMdd") + "_1.raw");
        }

        /// <summary>Reads the client's lines until these lines have come in this order.</summary>
        private static bool ReadUntil(TcpClient client, string expectedLines)
        {
            // A read that waits 30 s with no data throws an IOException instead of blocking for
            // ever.
            client.ReceiveTimeout = 30000;
            StreamReader reader = new StreamReader(client.GetStream());
            string[] expected = expectedLines.Split('\n');
            int matched = 0;
            DateTime end = DateTime.UtcNow.AddSeconds(30);
            while (matched < expected.Length && DateTime.UtcNow < end)
            {
                string line = reader.ReadLine();
                if (line == null) return false;
                // A mismatch starts over, at 1 if the line is the first expected line, else at 0.
                // Example: expecting A,B,C and reading A,X,A,B,C gives matched 1,0,1,2,3.
                matched = line == expected[matched] ? matched + 1 : (line == expected[0] ? 1 : 0);
            }
            // False if the deadline passes first; the deadline is checked only between lines.
            return matched == expected.Length;
        }

        private static bool CanConnect(int port)
        {
            try
            {
                // A completed connection means something is listening; the client is closed at
                // once.
                using (new TcpClient("127.0.0.1", port)) return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>A port that is free, with the one after it free too.</summary>
        private static int FreePorts()
        {
            while (true)
            {
                // Port 0 lets the system choose a free port; the listener is stopped straight away
                // so the server can take it.
                TcpListener probe = new TcpListener(IPAddress.Any, 0);
                probe.Start();
                int found = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                // Kept only if it is below 65000 and nothing accepts on the next port, which the
                // second channel needs.
                if (found < 65000 && !CanConnect(found + 1)) return found;
            }
        }
    }
}
