using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SkySonde_Server;
using SkySonde_Server.Properties;
using SkySonde_Server.RadiosondeByteProcessing;
using SkySonde_Server.SoftwareDefinedRadio;
using Xunit;

namespace RadiosondeServer.Tests
{
    /// <summary>
    /// The single-channel chain (SDRReceiver), through DummySDRReceiver and SDRWithSpectrum.
    /// </summary>
    public class SingleChannelTests
    {
        private static float[][] Centred(Func<int, byte[][], double[]> modulation, int samples, params byte[][] packets)
        {
            float[] I = new float[samples], Q = new float[samples];
            TestSignals.AddCarrier(I, Q, 0, modulation(samples, packets));
            return new[] { I, Q };
        }

        [Fact]
        public void DummyReceiverDemodulatesItsCallersIqThroughTheChromosomeFilters()
        {
            List<byte> afsk = new List<byte>();
            List<byte> bfsk = new List<byte>();
            DummySDRReceiver receiver = new DummySDRReceiver((b, i) => afsk.Add(b), (b, i) => bfsk.Add(b), null, null);
            receiver.SetFilterInfoFromChromosomeIMet1(new[] { 71, 38153, 5, 101, 15000, 2, 151, 1023, 2138, 1200, 2372, 8 });
            // SampleRate * 3 / 10 samples is 0.3 s of signal.
            float[][] iMet1 = Centred(TestSignals.Afsk, TestSignals.SampleRate * 3 / 10, TestSignals.PTU, TestSignals.GPS);

            receiver.ProcessSamples(iMet1[0].ToList(), iMet1[1].ToList());

            // Compared as hex text, so the two packets must arrive back to back, with noise
            // allowed before or after them.
            Assert.Contains(TestSignals.Hex(TestSignals.PTU.Concat(TestSignals.GPS).ToArray()), TestSignals.Hex(afsk.ToArray()));

            receiver.SetFilterInfoFromChromosomeIMet54(new[] { 31, 25000, 1, 69, 11433, 1 });
            float[][] iMet54 = Centred(TestSignals.Bfsk, TestSignals.SampleRate / 10, TestSignals.GPSX);
            // Cleared so that only bytes from the iMet-54 signal are searched.
            bfsk.Clear();

            receiver.ProcessSamples(iMet54[0].ToList(), iMet54[1].ToList(), iMet54[0].Select(x => 0f).ToList(), 0.5f, 0f);

            Assert.Contains(TestSignals.Hex(TestSignals.GPSX), TestSignals.Hex(bfsk.ToArray()));
        }

        [Fact]
        public void ChromosomeSettersRejectAWrongLengthAndAnUnknownWindow()
        {
            DummySDRReceiver receiver = new DummySDRReceiver(null, null, null, null);

            // Assert.Throws needs exactly Exception, so a subclass thrown by the setters would
            // fail the test.
            Assert.Throws<Exception>(() => receiver.SetFilterInfoFromChromosomeIMet54(new[] { 31, 25000, 1, 69, 11433 }));
            // Same array as the valid iMet-1 chromosome apart from its last value.
            Assert.Throws<Exception>(() => receiver.SetFilterInfoFromChromosomeIMet1(new[] { 71, 38153, 5, 101, 15000, 2, 151, 1023, 2138, 1200, 2372, 14 }));
        }

        [Fact]
        public void SdrWithSpectrumReceivesAndItsWindowRetunesSetsTheAntennaAndShowsTheFilterSet()
        {
            float[][] signal = Centred(TestSignals.Afsk, TestSignals.SampleRate * 3 / 10, TestSignals.PTU, TestSignals.XDATA);
            // The packets asserted below come from this recording, so the variable must be set
            // before Start.
            Environment.SetEnvironmentVariable("SDR_IQ_FILE", TestSignals.WriteRecording("centred", signal[0], signal[1]));
            // Starting from 403 MHz and antenna A lets the asserts below show that the window
            // changed them.
            Settings.Default.sdrFrequencyMHz = 403;
            Settings.Default.sdrplayAntenna = "A";
            BlockingCollection<string> packets = new BlockingCollection<string>();
            SDRWithSpectrum sdr = null;

            // The form is built on its own UI thread, so its controls are touched only through
            // ui.Do.
            using (UiThread ui = new UiThread(() =>
            {
                sdr = new SDRWithSpectrum(SDRType.SDRplay, 0, 0, (type, packet, copy, index) => packets.Add(type + " " + index + " " + TestSignals.Hex(packet.ToArray())), ErrorStatusHandler.ReportStatus, ErrorStatusHandler.ReportError);
                sdr.Start();
                // Reads the private field by name, so renaming "spectrum" breaks this test.
                return UiThread.Field<Form>(sdr, "spectrum");
            }))
            {
                try
                {
                    // Up to 30 s per packet; the two packets may arrive in either order.
                    Assert.True(packets.TryTake(out string first, 30000));
                    Assert.True(packets.TryTake(out string second, 30000));
                    // On this path the index is reported as -1.
                    Assert.Contains("PTU -1 " + TestSignals.Hex(TestSignals.PTU), new[] { first, second });
                    Assert.Contains("XDATA -1 " + TestSignals.Hex(TestSignals.XDATA), new[] { first, second });

                    SDRFrequencySpectrumDisplayForm spectrum = (SDRFrequencySpectrumDisplayForm)ui.Form;
                    ui.Do(() =>
                    {
                        ((NumericUpDown)spectrum.Controls.Find("numericUpDownFrequencyMHz", true)[0]).Value = 404.5m;
                        ((RadioButton)spectrum.Controls.Find("antennaBRadioButton", true)[0]).Checked = true;
                        sdr.ChangeRadiosondeFilterSet(SDRReceiver.RadiosondeFilterSetEnum.IMET_54_FILTERS);
                    });

                    // Setting the controls alone must update both Settings and the form.
                    Assert.Equal(404.5, Settings.Default.sdrFrequencyMHz);
                    Assert.Equal(404.5, spectrum.CarrierFrequencyMHz);
                    Assert.Equal("B", Settings.Default.sdrplayAntenna);
                    Assert.Equal("iMet-54 Filters", ui.Do(() => spectrum.FilterSetStatusText));
                }
                finally
                {
                    // Runs in finally, on the UI thread, so the receiver stops even when an assert
                    // fails.
                    ui.Do(() => sdr.Stop());
                }
            }
        }
    }
}
