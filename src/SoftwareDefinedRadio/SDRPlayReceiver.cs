/*
 * Adapts an SDRplayV3 device to the shared SDRReceiver pipeline. The constructor configures the
 * device at the base ExpectedSampleRate, registers ProcessSamples as its sample callback, forwards
 * the status and error delegates, and stores the device in the inherited SDR field so the base
 * methods drive it. Each batch from the device becomes a run of float I/Q pairs for the base
 * demodulator.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using SDRAllenLibrary;
using static SkySonde_Server.Properties.Settings;
using static SDRAllenLibrary.SDRplayV3;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    public class SDRPlayReceiver : SDRReceiver
    {
        private SDRplayV3 sdrplay = null;

        /// <summary>
        /// The device supplies two parallel arrays of length entries. Each short is widened to
        /// float and passed in order to the base ProcessSample, so demodulator state carries across
        /// batches.
        /// </summary>
        private unsafe void ProcessSamples(short* buffI, short* buffQ, System.UInt32 length)
        {           
            for (UInt32 i = 0; i < length; ++i)
            {
                float I = *(buffI + i);
                float Q = *(buffQ + i);
                ProcessSample(I, Q);
            }
        }

        /// <summary>
        /// Any initialAntenna other than exactly "A" selects antenna B.
        /// </summary>
        public unsafe SDRPlayReceiver(double initialFrequencyMHz, string initialAntenna, UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackAFSK, UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackBFSK, UsefulDelegates.ReportMessageDelegate reportStatusCallback, UsefulDelegates.ReportMessageDelegate reportErrorCallback) : base(byteReceivedCallbackAFSK, byteReceivedCallbackBFSK, reportStatusCallback, reportErrorCallback)
        {
            SDRName = "SDRplay";

            // Sets startup parameters for the SDRplay
            sdrplay = new SDRplayV3
            (
                initialFrequencyMHz, 
                ExpectedSampleRate, 
                1,
                initialAntenna == "A" ? Antenna.A : Antenna.B, 
                true, 
                0, 
                true, 
                20,
                SDRplayAPIv3.SDRplayAPI_Tuner.sdrplay_api_Bw_MHzT.sdrplay_api_BW_1_536, 
                true, 
                -30,
                true, 
                true, 
                false, 
                new AbstractSDR.SamplesAvailableDelegate(ProcessSamples)
            );

            // Pass status and error delegates from here to the SDRplay object
            sdrplay.ReportStatus = new SDRAllenLibrary.UsefulDelegates.ReportMessageDelegate(reportStatusCallback);
            sdrplay.ReportError = new SDRAllenLibrary.UsefulDelegates.ReportMessageDelegate(reportErrorCallback);

            // This must be assigned before StartSDR or the frequency accessors are used, because
            // the base class dereferences SDR.
            SDR = sdrplay;            
        }

        /// <summary>
        /// Sets the SDRplay input antenna to A or B
        /// </summary>
        /// <param name="antennaType">Letter "A" or letter "B" for selection of antenna input.  Can only select B if Bias-T enabled</param>
        public void SetAntenna(string antennaType)
        {
            if (antennaType == "A")
            {
                sdrplay.SetAntennaType(SDRAllenLibrary.SDRplayV3.Antenna.A);
            }
            else if(antennaType == "B")
            {
                // Selecting B throws unless the device reports Bias-T enabled. Any string other
                // than "A" or "B" also throws.
                if (!sdrplay.BiasTeeEnabled)
                {
                    throw new Exception("Bias-T not enabled");
                }                
                sdrplay.SetAntennaType(SDRAllenLibrary.SDRplayV3.Antenna.B);
            }
            else
            {
                throw new Exception("Invalid antenna type: " + antennaType);
            }           
        }

        public override void SetCenterFrequency(double frequencyMHz)
        {
            try
            {
                // The accepted range is 0.01 to 2000 MHz. The range exception, and any exception
                // from the base call, is caught below and reported, so an out-of-range request
                // leaves the frequency unchanged.
                if (frequencyMHz < 0.01 || frequencyMHz > 2000)
                {
                    throw new Exception("Out of range frequency value for SDRplay");
                }
                base.SetCenterFrequency(frequencyMHz);
            }
            catch (Exception ex)
            {
                ErrorStatusHandler.ReportError("Failed to set frequency " + frequencyMHz.ToString() + " MHz: " + ex.Message);
            }
        }
    }
}
