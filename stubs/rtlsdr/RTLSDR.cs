// Stand-in for the RTL-SDR driver: plays the recording named by SDR_IQ_FILE (see AbstractSDR)
// in place of the dongle.
namespace SDRAllenLibrary
{
    public class RTLSDR : AbstractSDR
    {
        public RTLSDR(double initialFrequencyMHz, int sampleRate, bool automaticGainControl, bool tunerAutoGain, SamplesAvailableDelegate samplesAvailable)
            : base("RTL-SDR", initialFrequencyMHz, (uint)sampleRate, samplesAvailable)
        {
        }
    }
}
