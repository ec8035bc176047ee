/*
 * Builds one receiver of the chosen kind and pairs it with a spectrum display form, sending each
 * demodulated byte to one of two byte processors: AFSK bytes arrive through localProcessByte1 and
 * BFSK bytes through localProcessByte54, and assembled packets go to the caller's
 * packetReceivedCallback. The constructor creates the processors, then the receiver, checks its
 * sample rate, builds the form and wires the form's frequency, audio and antenna events to private
 * handlers that retune the receiver and store settings. Start must run after construction to start
 * the receiver, show the form and attach FFT data. Stop tears both down, skipping whichever is
 * null.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    /// <summary>
    /// Heavyweight class containing an SDR receiver and associated FFT plot form
    /// </summary>
    public class SDRWithSpectrum
    {
        private SDRFrequencySpectrumDisplayForm spectrum;
        private SDRType sdrType;
        private int windowPosX;
        private int windowPosY;

        private RadiosondeByteProcessing.iMet1ByteProcessor byteProcessorAFSK;
        private RadiosondeByteProcessing.iMet54ByteProcessor byteProcessorBFSK;
        private SDRReceiver sdrReceiver;

        public SDRWithSpectrum(SDRType sdrType, int windowPosX, int windowPosY, UsefulDelegates.PacketReceivedDelegate packetReceivedCallback, UsefulDelegates.ReportMessageDelegate reportStatusCallback, UsefulDelegates.ReportMessageDelegate reportErrorCallback)
        {
            this.sdrType = sdrType;
            this.windowPosX = windowPosX;
            this.windowPosY = windowPosY;

            // Both processors get -1 as their last argument. The index passed to
            // localProcessByte1/54 is ignored here, so every byte of one modulation feeds the same
            // single processor.
            byteProcessorAFSK = new RadiosondeByteProcessing.iMet1ByteProcessor(packetReceivedCallback, reportStatusCallback, reportErrorCallback, -1);
            byteProcessorBFSK = new RadiosondeByteProcessing.iMet54ByteProcessor(packetReceivedCallback, reportStatusCallback, reportErrorCallback, -1);

            // Create an SDR receiver
            switch (sdrType)
            {
                case SDRType.SDRplay:
                    // Start frequency and antenna come from saved application settings, and the
                    // receiver reports decoded bytes through this object's two local byte methods.
                    sdrReceiver = new SDRPlayReceiver(Properties.Settings.Default.sdrFrequencyMHz, Properties.Settings.Default.sdrplayAntenna,
                        localProcessByte1, localProcessByte54, reportStatusCallback, reportErrorCallback);
                    break;

                case SDRType.RTLSDR:
                    // Check that the RTL-SDR DLL file exists, show the download dialog box if not
                    if (!File.Exists("rtlsdr.dll"))
                    {
                        // ShowDialog blocks until the user closes the dialog; the exception that
                        // follows aborts construction, so no receiver or form is created.
                        RTLSDRDownloadDialog rtlsdrDownloadForm = new RTLSDRDownloadDialog();
                        rtlsdrDownloadForm.ShowDialog();
                        throw new Exception("Missing RTL-SDR DLL file, manually download it from osmocom and restart SkySonde Server");
                    }
                    sdrReceiver = new RTLSDRReceiver(Properties.Settings.Default.sdrFrequencyMHz, localProcessByte1, localProcessByte54, reportStatusCallback, reportErrorCallback);
                    break;

                default:
                    // Any other enum value aborts construction before a receiver exists.
                    throw new Exception("Unrecognized sdr type: " + sdrType.ToString());
            }
            // Audio starts off; in this class only EnableAudioOutChanged turns it on.
            sdrReceiver.AudioOutput = false;

            // Make sure the SDR receiver is happy with its parameters and states any changes it made back here:
            if (sdrReceiver.FinalSamplingRateHz != SDRReceiver.ExpectedSampleRate)
            {
                // The comparison is exact, so any rate the receiver adjusted, even slightly, makes
                // construction throw instead of running at an unexpected rate.
                throw new Exception(string.Format("SDR receiver sample rate ({0:0.} Hz) not matching expected sample rate ({1:0.} Hz).  Packet processing may not work.  ",
                sdrReceiver.FinalSamplingRateHz, SDRReceiver.ExpectedSampleRate));
            }

            // The form shows the receiver's final centre frequency, which may differ from the
            // stored setting.
            spectrum = new SDRFrequencySpectrumDisplayForm(sdrReceiver.FinalCenterFrequencyMHz, SDRReceiver.ExpectedSampleRate, sdrReceiver.SDRName, false, SkySonde_Server.Properties.Settings.Default.sdrplayAntenna);
            // These delegates make the form's UI events call back into the private handlers below.
            spectrum.FrequencyChanged = FrequencyChanged;
            spectrum.EnableAudioOutChanged = EnableAudioOutChanged;
            spectrum.SDRPlayAntennaTypeChanged = SDRPlayAntennaTypeChanged;

            // Enable/Disable the antenna selection buttons
            spectrum.EnableAntennaSelectionRadioButtons(sdrType == SDRType.SDRplay);
        }

        /// <summary>
        /// The int argument, a receiver index in the byte delegate signature, is not used here.
        /// </summary>
        public void localProcessByte1(byte b, int i)
        {
            byteProcessorAFSK.ProcessByte(b);
        }

        public void localProcessByte54(byte b, int i)
        {
            byteProcessorBFSK.ProcessByte(b);
        }

        public void Start()
        {
            // The FFT callback is assigned only here, so the form gets no plot data until Start
            // has run; Location is set after Show.
            sdrReceiver.StartSDR();
            spectrum.Show();
            spectrum.Location = new Point(windowPosX, windowPosY);

            // Set up the FFT callback
            sdrReceiver.FFTPlotDataAvailable = spectrum.FFTPlotDataAvailable;
        }

        public void ChangeRadiosondeFilterSet(SDRReceiver.RadiosondeFilterSetEnum radiosondeFilterSet)
        {
            // This switch only validates: an unsupported value throws before the receiver is
            // touched.
            switch (radiosondeFilterSet)
            {
                case SDRReceiver.RadiosondeFilterSetEnum.IMET_1_4_FILTERS:
                    break;

                case SDRReceiver.RadiosondeFilterSetEnum.IMET_54_FILTERS:
                    break;

                default:
                    throw new Exception("Unsupported radiosonde filter set: " + radiosondeFilterSet.ToString());
            }

            // A null receiver or a false result from ApplyRadiosondeFilterSet leaves the form's
            // status text unchanged.
            if (sdrReceiver?.ApplyRadiosondeFilterSet(radiosondeFilterSet) ?? false)
            {
                if (spectrum != null)
                {
                    switch (radiosondeFilterSet)
                    {
                        case SDRReceiver.RadiosondeFilterSetEnum.IMET_1_4_FILTERS:
                            spectrum.FilterSetStatusText = "iMet-1/4 Filters";
                            break;

                        case SDRReceiver.RadiosondeFilterSetEnum.IMET_54_FILTERS:
                            spectrum.FilterSetStatusText = "iMet-54 Filters";
                            break;
                        default: break;
                    }
                }
            }
        }

        /// <summary>
        /// The requested frequency is echoed to the form as given; nothing the receiver might
        /// adjust is read back.
        /// </summary>
        private void FrequencyChanged(double frequencyMHz)
        {
            sdrReceiver.SetCenterFrequency(frequencyMHz);
            spectrum.CarrierFrequencyMHz = frequencyMHz;
        }

        private void EnableAudioOutChanged(bool enable)
        {
            sdrReceiver.AudioOutput = enable;
            // The choice is written to application settings so it can be read again later.
            Properties.Settings.Default.sdrAudioOutputEnable = enable;
        }

        private void SDRPlayAntennaTypeChanged(string antennaType)
        {
            // Only SDRPlayReceiver has an antenna setter; for other receiver types the setting is
            // still stored.
            if (sdrReceiver is SDRPlayReceiver)
            {
                // Not actually a parameter in the base SDR class...
                ((SDRPlayReceiver)sdrReceiver).SetAntenna(antennaType);
            }

            Properties.Settings.Default.sdrplayAntenna = antennaType;
        }

        public void Stop()
        {
            // Each part is stopped only if it was created.
            if (sdrReceiver != null)
            {
                sdrReceiver.StopSDR();
            }

            if (spectrum != null)
            {
                spectrum.Close();
            }
        }
    }
}
