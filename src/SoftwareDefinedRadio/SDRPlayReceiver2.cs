/*
 * Connects an SDRplay device to the shared receiver base, forwarding every received I/Q sample
 * unchanged for radiosonde decoding. The device object calls ProcessSamples with each buffer.
 * Antenna selection checks the bias-T setting before switching to B. Frequency requests are
 * range-checked before going to the base class, and the gain total is read from the device.
 */
using System;
using SDRAllenLibrary;
using static SDRplayAPIv3.SDRplayAPI_Tuner;
using static SDRAllenLibrary.SDRplayV3;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    public class SDRPlayReceiver2 : SDRReceiver2
    {
        /// <summary>
        /// Reads the gain total directly from the device object.
        /// </summary>
        public override int getTotalGain()
        {
            return sdrplay.TotalGain;
        }

        private SDRplayV3 sdrplay;


        /// <summary>
        /// No filtering or decimation is done here, so decoding runs at whatever rate the device
        /// delivers.
        /// </summary>
        private unsafe void ProcessSamples(short* buffI, short* buffQ, uint length)
        {      
            float sampleI;
            float sampleQ;

            for (uint i = 0; i < length; i++)
            {
                sampleI = *(buffI + i);
                sampleQ = *(buffQ + i);

                // Call base class which passes samples to concrete class for processing to decode Radiosonde messages              
                ProcessSample(sampleI, sampleQ);
            }
        }

        public unsafe SDRPlayReceiver2(double initialFrequencyMHz, string initialAntenna,
            UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackAFSK,
            UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackBFSK,
            UsefulDelegates.ReportMessageDelegate reportStatusCallback,
            UsefulDelegates.ReportMessageDelegate reportErrorCallback) : base(byteReceivedCallbackAFSK,
            byteReceivedCallbackBFSK, reportStatusCallback, reportErrorCallback)
        {
            SDRName = "SDRplay";

            // Any initialAntenna other than "A", null included, selects B, and no bias-T check is
            // made here.
            sdrplay = new SDRplayV3(initialFrequencyMHz, ExpectedSampleRate, 1, initialAntenna == "A" ? Antenna.A : Antenna.B, true, 0,
               true, 20, sdrplay_api_Bw_MHzT.sdrplay_api_BW_1_536, true, -30, true, true, false, ProcessSamples);

            sdrplay.ReportStatus = new SDRAllenLibrary.UsefulDelegates.ReportMessageDelegate(reportStatusCallback);
            sdrplay.ReportError = new SDRAllenLibrary.UsefulDelegates.ReportMessageDelegate(reportErrorCallback);
            // Assigning SDR lets the base class reach the device for tuning and control.
            SDR = sdrplay;
        }

        /// <summary>
        /// Unlike the constructor, this accepts only "A" or "B" and throws for anything else, so
        /// callers must handle exceptions.
        /// </summary>
        public void SetAntenna(string antennaType)
        {
            if (antennaType == "A")
            {
                sdrplay.SetAntennaType(Antenna.A);                
            }
            else if (antennaType == "B")
            {
                // Antenna B is refused unless the device's bias-T is already on.
                if (!sdrplay.BiasTeeEnabled)
                    throw new System.Exception("Bias-T not enabled");                                    
                sdrplay.SetAntennaType(Antenna.B);
            }
            else
                throw new System.Exception("Invalid antenna type: " + antennaType);
        }

        /// <summary>
        /// On success returns the base result; on any failure the error goes to ErrorStatusHandler
        /// and the requested value is returned as given, so the return alone does not show whether
        /// tuning happened.
        /// </summary>
        public override double SetCenterFrequency(double frequencyMHz,int index, double trim1, double trim2)
        {
            try
            {
                // Accepted range is 0.01 MHz (10 kHz) to 2000 MHz.
                if (frequencyMHz < 0.01 || frequencyMHz > 2000)
                {
                    throw new Exception("Out of range frequency value for SDRplay");
                }
                return base.SetCenterFrequency(frequencyMHz,index,trim1,trim2);
            }
            catch (Exception ex)
            {
                ErrorStatusHandler.ReportError("Failed to set SDRPlay frequency " + frequencyMHz + " MHz: " + ex.Message);                
            }
            return frequencyMHz;
        }
    }
}
