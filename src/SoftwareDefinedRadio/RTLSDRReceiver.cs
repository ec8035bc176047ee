/*
 * Receives raw I/Q buffers from an RTL-SDR device, low-pass filters each channel, keeps one sample
 * in four and forwards the result to the shared receiver base for decoding. The device object
 * calls ProcessSamples with each buffer, and the filters and decimation counter keep their state
 * from one buffer to the next. Frequency changes are range-checked here before they are handed to
 * the base class.
 */
using System;
using SDRAllenLibrary;
using MathNet.Filtering.Windowing;
using NWaves.Filters.Base;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    public class RTLSDRReceiver : SDRReceiver
    {       
        private NWaves.Filters.Base.FirFilter receiverSideDecimFilterI;
        private NWaves.Filters.Base.FirFilter receiverSideDecimFilterQ;

        /// <summary>
        /// Kept across calls so the one-in-four pattern carries on across buffer boundaries instead
        /// of restarting with each buffer.
        /// </summary>
        private int decimCount;

        /// <summary>
        /// Reports the rate after decimation, for example 2.048 MHz from the device becomes 512
        /// kHz.
        /// </summary>
        public override double FinalSamplingRateHz => SDR.FinalSamplingRateHz / 4;

        private RTLSDR rtlsdr;

        private unsafe void ProcessSamples(short* buffI, short* buffQ, uint length)
        {
            float sampleI;
            float sampleQ;

            for (uint i = 0; i < length; i++)
            {
                sampleI = *(buffI + i);
                sampleQ = *(buffQ + i);

                // Lowpass filter to discard unwanted frequencies
                sampleI = receiverSideDecimFilterI.Process(sampleI);
                sampleQ = receiverSideDecimFilterQ.Process(sampleQ);

                // Only pass along every 4th filtered sample
                if (decimCount++ % 4 == 0)
                {
                    // Every sample passes through the filters before the count test, so filter
                    // history stays complete; kept samples are those whose pre-increment count is
                    // 0, 4, 8 and so on.
                    ProcessSample(sampleI, sampleQ);
                }
            }
        }

        public unsafe RTLSDRReceiver(double initialFrequencyMHz,
            UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackAFSK,
            UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackBFSK,                 
            UsefulDelegates.ReportMessageDelegate reportStatusCallback,
            UsefulDelegates.ReportMessageDelegate reportErrorCallback) :
            base(byteReceivedCallbackAFSK,byteReceivedCallbackBFSK,reportStatusCallback, reportErrorCallback)
        {
            SDRName = "RTL-SDR";

            rtlsdr = new RTLSDR(initialFrequencyMHz, ExpectedSampleRate,
                true,
                true,
                ProcessSamples);

            rtlsdr.ReportStatus = new SDRAllenLibrary.UsefulDelegates.ReportMessageDelegate(reportStatusCallback);
            rtlsdr.ReportError = new SDRAllenLibrary.UsefulDelegates.ReportMessageDelegate(reportErrorCallback);
            SDR = rtlsdr;

            // Setup lowpass filter to discard unwanted frequencies  
            double[] coeff = DSPHelper.CalcLowpassFilterMathDotNet(rtlsdr.FinalSamplingRateHz, (rtlsdr.FinalSamplingRateHz/4d)/2d, 41, new BlackmanWindow());
            // Cutoff is rate/4/2, which is half the decimated rate (2.048 MHz gives 256 kHz), so
            // content above the new Nyquist limit is removed before three samples in four are
            // dropped; both filters share one 41-tap Blackman coefficient set.
            receiverSideDecimFilterI = new NWaves.Filters.Base.FirFilter(coeff);
            receiverSideDecimFilterQ = new NWaves.Filters.Base.FirFilter(coeff);
        }

        /// <summary>
        /// Values outside 25 to 1750 MHz never reach the base call; that failure and any exception
        /// from the base are reported through ErrorStatusHandler rather than thrown to the caller.
        /// </summary>
        public override void SetCenterFrequency(double frequencyMHz)
        {
            try
            {
                if (frequencyMHz < 25 || frequencyMHz > 1750)
                {
                    throw new Exception("Out of range frequency value for RTL-SDR");
                }
                base.SetCenterFrequency(frequencyMHz);
            }            
            catch (Exception ex)
            {
                ErrorStatusHandler.ReportError("Failed to set frequency " + frequencyMHz + " MHz: " + ex.Message);               
            }
        }

    }
}
