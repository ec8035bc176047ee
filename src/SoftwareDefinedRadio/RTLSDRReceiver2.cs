using System;
using SDRAllenLibrary;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    /// <summary>
    /// Two-channel receiver for an RTL-SDR dongle that passes every sample through undecimated.
    /// </summary>
    public class RTLSDRReceiver2 : SDRReceiver2
    {
        private RTLSDR rtlsdr;

        /// <summary>
        /// Reads length values from each buffer by pointer, so both buffers must hold at least that
        /// many.
        /// </summary>
        private unsafe void ProcessSamples(short* buffI, short* buffQ, uint length)
        {
            for (uint i = 0; i < length; i++)
            {
                ProcessSample(*(buffI + i), *(buffQ + i));
            }
        }

        public unsafe RTLSDRReceiver2(double initialFrequencyMHz,
            UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackAFSK,
            UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackBFSK,
            UsefulDelegates.ReportMessageDelegate reportStatusCallback,
            UsefulDelegates.ReportMessageDelegate reportErrorCallback) : base(byteReceivedCallbackAFSK,
            byteReceivedCallbackBFSK, reportStatusCallback, reportErrorCallback)
        {
            SDRName = "RTL-SDR";

            rtlsdr = new RTLSDR(initialFrequencyMHz, ExpectedSampleRate, true, true, ProcessSamples);

            // The library has its own delegate type, so the callbacks are wrapped rather than
            // assigned.
            rtlsdr.ReportStatus = new SDRAllenLibrary.UsefulDelegates.ReportMessageDelegate(reportStatusCallback);
            rtlsdr.ReportError = new SDRAllenLibrary.UsefulDelegates.ReportMessageDelegate(reportErrorCallback);
            SDR = rtlsdr;
        }

        public override double SetCenterFrequency(double frequencyMHz, int index, double trim1, double trim2)
        {
            // A frequency out of range, or any failure in the base class, is reported rather than
            // thrown. The requested value is then returned as given, so 20 MHz comes back as 20.
            try
            {
                // Accepted range is 25 to 1750 MHz inclusive.
                if (frequencyMHz < 25 || frequencyMHz > 1750)
                {
                    throw new Exception("Out of range frequency value for RTL-SDR");
                }
                return base.SetCenterFrequency(frequencyMHz, index, trim1, trim2);
            }
            catch (Exception ex)
            {
                ErrorStatusHandler.ReportError("Failed to set RTL-SDR frequency " + frequencyMHz + " MHz: " + ex.Message);
            }
            return frequencyMHz;
        }
    }
}
