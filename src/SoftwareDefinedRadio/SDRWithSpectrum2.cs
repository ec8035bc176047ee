/*
 * Drives one receiver serving three channels, keeping a separate AFSK and BFSK byte processor for
 * each channel index 0 to 2. The receiver passes a channel index with every byte,
 * localProcessByte1/54 use it to pick the processor, and after each byte the form's gain readout
 * is refreshed from the receiver. Unlike the single-channel class, the form's events are not wired
 * here: the public handlers FrequencyChanged, EnableAudioOutChanged, SDRPlayAntennaTypeChanged and
 * changeDemodulator are called from outside, and the form receives a control-command callback
 * instead. Start must follow construction before FFT data reaches the form.
 */
using System;
using System.Drawing;
using System.IO;
using static SkySonde_Server.UsefulDelegates;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    /// <summary>
    /// Heavyweight class containing an SDR receiver and associated FFT plot form
    /// </summary>
    public class SDRWithSpectrum2
    {
        private SDRFrequencySpectrumDisplayForm2 spectrum;
        private SDRType2 sdrType;
        private int windowPosX;
        private int windowPosY;
        private SDRReceiver2 sdrReceiver;
        /// <summary>
        /// Fixed at three entries, so the index arriving with each byte must be 0 to 2 or the array
        /// access throws IndexOutOfRangeException.
        /// </summary>
        RadiosondeByteProcessing.iMet1ByteProcessor[] byteProcessorAFSK = new RadiosondeByteProcessing.iMet1ByteProcessor[3];
        RadiosondeByteProcessing.iMet54ByteProcessor[] byteProcessorBFSK = new RadiosondeByteProcessing.iMet54ByteProcessor[3];

        public SDRWithSpectrum2(SDRType2 sdrType, int windowPosX, int windowPosY, PacketReceivedDelegate packetReceivedCallback, ReportMessageDelegate reportStatusCallback, ReportMessageDelegate reportErrorCallback, ControlCommandDelegate controlCommandCallback)
        {
            this.sdrType = sdrType;
            this.windowPosX = windowPosX;
            this.windowPosY = windowPosY;

            for (int i = 0; i < 3; i++)
            {
                // Each processor is given its own channel index i, so packets it assembles can be
                // attributed to that channel.
                byteProcessorAFSK[i] = new RadiosondeByteProcessing.iMet1ByteProcessor(packetReceivedCallback, reportStatusCallback, reportErrorCallback, i);
                byteProcessorBFSK[i] = new RadiosondeByteProcessing.iMet54ByteProcessor(packetReceivedCallback, reportStatusCallback, reportErrorCallback, i);
            }
            // Create an SDR receiver
            switch (sdrType)
            {
                case SDRType2.SDRplay:
                    sdrReceiver = new SDRPlayReceiver2(Properties.Settings.Default.sdrFrequencyMHz, Properties.Settings.Default.sdrplayAntenna,
                        localProcessByte1, localProcessByte54, reportStatusCallback, reportErrorCallback);
                    break;

                case SDRType2.RTLSDR:
                    // Check that the RTL-SDR DLL file exists, show the download dialog box if not
                    if (!File.Exists("rtlsdr.dll"))
                    {
                        RTLSDRDownloadDialog rtlsdrDownloadForm = new RTLSDRDownloadDialog();
                        rtlsdrDownloadForm.ShowDialog();
                        // Throwing here ends construction before any receiver or form exists.
                        throw new Exception("Missing RTL-SDR DLL file, manually download it from osmocom and restart SkySonde Server");
                    }
                    sdrReceiver = new RTLSDRReceiver2(Properties.Settings.Default.sdrFrequencyMHz, localProcessByte1, localProcessByte54, reportStatusCallback, reportErrorCallback);
                    break;

                default:
                    throw new Exception("Unrecognized sdr type: " + sdrType.ToString());
            }
            // Audio starts off and is changed only through EnableAudioOutChanged.
            sdrReceiver.AudioOutput = false;

            // Make sure the SDR receiver is happy with its parameters and states any changes it made back here:
            if (sdrReceiver.FinalSamplingRateHz != SDRReceiver2.ExpectedSampleRate)
            {
                // The comparison is exact, so any adjusted rate makes construction fail rather
                // than run at the wrong rate.
                throw new Exception(string.Format("SDR receiver sample rate ({0:0.} Hz) not matching expected sample rate ({1:0.} Hz).  Packet processing may not work.  ",
                sdrReceiver.FinalSamplingRateHz, SDRReceiver2.ExpectedSampleRate));
            }

            // The initial display band is the final centre frequency plus and minus 0.5 MHz: a
            // centre of 403.0 gives edges 402.5 and 403.5.
            spectrum = new SDRFrequencySpectrumDisplayForm2(sdrReceiver.FinalCenterFrequencyMHz, SDRReceiver2.ExpectedSampleRate, sdrReceiver.SDRName,
                sdrReceiver.FinalCenterFrequencyMHz - 0.5, sdrReceiver.FinalCenterFrequencyMHz + 0.5, controlCommandCallback);
        }

        public void localProcessByte1(byte b, int i)
        {
            // The gain readout is refreshed once per decoded byte, so it changes only while bytes
            // are arriving.
            byteProcessorAFSK[i].ProcessByte(b);
            updateGain();
        }

        public void localProcessByte54(byte b, int i)
        {
            byteProcessorBFSK[i].ProcessByte(b);
            updateGain();
        }

        public void Start()
        {
            sdrReceiver.StartSDR();
            spectrum.Show();
            spectrum.Location = new Point(windowPosX, windowPosY);

            // Set up the FFT callback
            sdrReceiver.FFTPlotDataAvailable = spectrum.FFTPlotDataAvailable;
        }

        private void updateGain()
        {
            // Copies the receiver's current total gain into the form's field.
            spectrum.sdrGain = sdrReceiver.getTotalGain();
        }

        public void changeDemodulator(int idx, RadiosondeFilterSetEnum radiosondeFilterSet)
        {
            // With no receiver the method returns before validating, so an unsupported set is not
            // reported in that case.
            if (sdrReceiver == null) { return; }

            switch (radiosondeFilterSet)
            {
                case RadiosondeFilterSetEnum.IMET_1_4_FILTERS:
                    break;

                case RadiosondeFilterSetEnum.IMET_54_FILTERS:
                    break;

                default:
                    throw new Exception("Unsupported radiosonde filter set: " + radiosondeFilterSet.ToString());
            }

            // The receiver applies the set to channel idx; the form switches to narrow-band mode
            // only for the 54 set, and selecting the 1/4 set does not change the form's mode here.
            sdrReceiver.setDemodulator(idx, radiosondeFilterSet);

            if (radiosondeFilterSet == RadiosondeFilterSetEnum.IMET_54_FILTERS)
            {
                spectrum.setNarrowBandMode();
            }
        }

        public void FrequencyChanged(double frequencyMHz, int index, double trim1, double trim2)
        {
            // Trims are divided by 1000 before being added to MHz values: with frequency 403.0,
            // trim1 10 and trim2 -20, Fc1 is 402.51 and Fc2 is 403.48.
            spectrum.Fc1 = frequencyMHz-0.5 + trim1/1000;
            spectrum.Fc2 = frequencyMHz +0.5 + trim2/1000;
            spectrum.SetDisplayIndex(index);
            // The form shows the frequency returned by SetCenterFrequency, which is the value the
            // receiver reports back rather than the request.
            spectrum.SetCarrierFrequencyMHz(sdrReceiver.SetCenterFrequency(frequencyMHz, index, trim1, trim2), false);
        }

        public void EnableAudioOutChanged(bool enable)
        {
            sdrReceiver.AudioOutput = enable;
            Properties.Settings.Default.sdrAudioOutputEnable = enable;
            // Besides storing the setting, the toggle is logged as a status message.
            ErrorStatusHandler.ReportStatus("Toggling Audio Output: " + enable.ToString());
        }

        public void SDRPlayAntennaTypeChanged(string antennaType)
        {
            // Only SDRPlayReceiver2 has an antenna setter; for other receiver types the setting is
            // still stored.
            if (sdrReceiver is SDRPlayReceiver2)
            {
                // Not actually a parameter in the base SDR class...
                ((SDRPlayReceiver2)sdrReceiver).SetAntenna(antennaType);
            }

            Properties.Settings.Default.sdrplayAntenna = antennaType;
        }

        public void Stop()
        {
            // Stops the receiver only if one was created.
            if (sdrReceiver != null)
            {
                sdrReceiver.StopSDR();
            }
        }
    }
}
