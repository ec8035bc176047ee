// Stand-in for the maker's SDRplay API v3 wrapper: plays the recording named by SDR_IQ_FILE
// (see AbstractSDR) in place of the device.
namespace SDRplayAPIv3
{
    public class SDRplayAPI_Tuner
    {
        public enum sdrplay_api_Bw_MHzT
        {
            sdrplay_api_BW_1_536 = 1536
        }
    }
}

namespace SDRAllenLibrary
{
    public class SDRplayV3 : AbstractSDR
    {
        public enum Antenna { A, B }

        public bool BiasTeeEnabled { get; private set; }

        /// <summary>The recording is played as it was made: no gain is added.</summary>
        public int TotalGain { get { return 0; } }

        public SDRplayV3(double initialFrequencyMHz, int sampleRateHz, int decimation, Antenna antenna, bool biasTeeEnable,
            int lnaState, bool agcEnable, int ifGainReductionDB, SDRplayAPIv3.SDRplayAPI_Tuner.sdrplay_api_Bw_MHzT bandwidth,
            bool zeroIF, int agcSetPointDBFS, bool rfNotchEnable, bool dabNotchEnable, bool debugEnable, SamplesAvailableDelegate samplesAvailable)
            : base("SDRplay", initialFrequencyMHz, (uint)(sampleRateHz / decimation), samplesAvailable)
        {
            BiasTeeEnabled = biasTeeEnable;
        }

        public void SetAntennaType(Antenna antenna)
        {
            ReportStatus?.Invoke("SDRplay antenna " + antenna + " selected");
        }
    }
}
