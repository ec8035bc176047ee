using MathNet.Filtering.Windowing;
using System;
using NWaves.Filters.Base;
using SkySonde_Server.AudioModem;
using static SkySonde_Server.UsefulDelegates;
using NWaves.Filters.BiQuad;
using SDRAllenLibrary;
using static SkySonde_Server.SoftwareDefinedRadio.SDRReceiver;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    /// <summary>
    /// Turns a 500 kHz IQ stream into decoded bytes: FM discriminator, lowpass, then either the
    /// BFSK path (decimated by 8) or the AFSK tone-comparison path (decimated by 16), each feeding
    /// a software UART.
    /// </summary>
    class SDR_IQ_Processor
    {
        /// <summary>
        /// All filter designs before decimation assume this rate; the decimation factors below are
        /// chosen to match it.
        /// </summary>
        public const int ExpectedSampleRate = 500000;

        int afskSampleRatePostDecim;
        int bfskSampleRatePostDecim;

        public int rxIdx;
        SoftwareUART softwareUARTiMet1;
        SoftwareUART softwareUARTiMet54;

        bool isBFSK;

        private RadiosondeFilterSetEnum currentRadiosondeFilterSet;

        // Delegates:
        public ByteReceivedDelegate ByteReceivedAFSK { get; set; }
        public ByteReceivedDelegate ByteReceivedBFSK { get; set; }
        public ReportMessageDelegate ReportStatus { get; set; }
        public ReportMessageDelegate ReportError { get; set; }

        /// <summary>
        /// Sets up required filters to process 
        /// </summary>
        /// <param name="newFilterSet"></param>
        /// <returns></returns> True if updated, false if untouched
        public bool ApplyRadiosondeFilterSet(RadiosondeFilterSetEnum newFilterSet)
        {
            // Re-applying the current set does nothing, so the filter state is kept.
            if (currentRadiosondeFilterSet == newFilterSet) { return false; }

            switch (newFilterSet)
            {
                case RadiosondeFilterSetEnum.IMET_1_4_FILTERS:
                    SDRFilterInformation iMet1_4FilterSet = new SDRFilterInformation();
                    // 70 taps is even, so UpdateFilters raises it to 71.
                    iMet1_4FilterSet.PreDiscrimNumCoeffs = 70;
                    iMet1_4FilterSet.PreDiscrimFc = 38153;
                    iMet1_4FilterSet.PreDiscrimWindow = DummySDRReceiver.GetWindowFromInteger(5); //Cosine
                    iMet1_4FilterSet.PostDiscrimNumCoeffs = 41;
                    iMet1_4FilterSet.PostDiscrimFc = 15000;
                    iMet1_4FilterSet.PostDiscrimWindow = DummySDRReceiver.GetWindowFromInteger(2); //Blackman-Harris
                    iMet1_4FilterSet.MarkSpaceNumCoeffs = 51;
                    // The mark and space passbands overlap; each filter is designed for the 31250
                    // Hz rate after decimation.
                    iMet1_4FilterSet.MarkFc1 = 1023;
                    iMet1_4FilterSet.MarkFc2 = 2138;
                    iMet1_4FilterSet.SpaceFc1 = 1200;
                    iMet1_4FilterSet.SpaceFc2 = 2372;
                    iMet1_4FilterSet.MarkSpaceWindow = DummySDRReceiver.GetWindowFromInteger(8); //Hamming
                    UpdateFilters(iMet1_4FilterSet);

                    ReportStatus?.Invoke("Set iMet-1/4 SDR filters");
                    isBFSK = false;
                    break;

                case RadiosondeFilterSetEnum.IMET_54_FILTERS:
                    SDRFilterInformation iMet54FilterSet = new SDRFilterInformation();
                    // Params copied from IMet54Decoder.decodeSoundFileSymbols()
                    iMet54FilterSet.PreDiscrimNumCoeffs = 70;
                    iMet54FilterSet.PreDiscrimFc = 25000;
                    iMet54FilterSet.PreDiscrimWindow = DummySDRReceiver.GetWindowFromInteger(1); //Bartlett
                    iMet54FilterSet.PostDiscrimNumCoeffs = 68;
                    iMet54FilterSet.PostDiscrimFc = 15000;
                    iMet54FilterSet.PostDiscrimWindow = DummySDRReceiver.GetWindowFromInteger(1); //Bartlett
                    // The mark/space filters are built for this set too, but the BFSK path never
                    // uses them.
                    iMet54FilterSet.MarkSpaceNumCoeffs = 151;
                    iMet54FilterSet.MarkFc1 = 1023;
                    iMet54FilterSet.MarkFc2 = 2138;
                    iMet54FilterSet.SpaceFc1 = 1200;
                    iMet54FilterSet.SpaceFc2 = 2372;
                    iMet54FilterSet.MarkSpaceWindow = DummySDRReceiver.GetWindowFromInteger(8); //Hamming

                    UpdateFilters(iMet54FilterSet);
                    ReportStatus?.Invoke("Set iMet-54 SDR filters");
                    isBFSK = true;
                    break;

                default:
                    throw new Exception("Unsupported radiosonde filter set");
            }
            // The set is only recorded after UpdateFilters succeeds, so if it throws the next call
            // retries.
            currentRadiosondeFilterSet = newFilterSet;
            return true;
        }
        SDRAllenLibrary.FMDiscriminator FMDiscrim = new SDRAllenLibrary.FMDiscriminator();

        // Constructor
        public SDR_IQ_Processor(ByteReceivedDelegate byteReceivedCallbackAFSK, ByteReceivedDelegate byteReceivedCallbackBFSK, ReportMessageDelegate reportStatusCallback, ReportMessageDelegate reportErrorCallback,
            double tuningFreqMhz, int rxIdx)
        {
            ByteReceivedAFSK = byteReceivedCallbackAFSK;
            ByteReceivedBFSK = byteReceivedCallbackBFSK;
            ReportStatus = reportStatusCallback;
            ReportError = reportErrorCallback;
            this.rxIdx = rxIdx;

            // This must run before the lengths below are worked out, because UpdateFilters is what
            // sets afskSampleRatePostDecim and bfskSampleRatePostDecim.
            ApplyRadiosondeFilterSet(RadiosondeFilterSetEnum.IMET_1_4_FILTERS);

            // For iMet-1/4 SDR
            double Afsk1200Baud = 1200;
            // 31250 / 1200 ≈ 26.04, rounded to 26 decimated samples per symbol. The same length is
            // used for both moving averages.
            int afskSamplesPerSymbol = (int)System.Math.Round((afskSampleRatePostDecim / Afsk1200Baud), 0);
            softwareUARTiMet1 = new SoftwareUART(afskSamplesPerSymbol);
            averageWindow1200 = new ExtraCalculations.MovingAverageFastFloatWithDoubleAccum(afskSamplesPerSymbol);
            averageWindow2200 = new ExtraCalculations.MovingAverageFastFloatWithDoubleAccum(afskSamplesPerSymbol);

            // For iMet-54 SDR
            double Bfsk4800Baud = 4800;
            // This window runs at the full 500 kHz rate: 500000 / 4800 ≈ 104.17, rounded to 104
            // samples.
            int bfskSamplesPerSymbol = (int)System.Math.Round((ExpectedSampleRate / Bfsk4800Baud), 0);
            averageWindowBFSK = new ExtraCalculations.MovingAverageFastFloatWithDoubleAccum(bfskSamplesPerSymbol);
            // 62500 / 4800 ≈ 13.02, rounded to 13 decimated samples per symbol.
            int bfskSamplesPerSymbolPostDecim = (int)System.Math.Round((bfskSampleRatePostDecim / Bfsk4800Baud), 0);
            softwareUARTiMet54 = new SoftwareUART(bfskSamplesPerSymbolPostDecim);
        }

        /// <summary>
        /// Updates the filter based on arguments specified
        /// </summary>
        /// <param name="filterInfo"></param>
        public void UpdateFilters(SDRFilterInformation filterInfo)
        {
            // An even tap count is increased by one, so the count actually used can be one more
            // than requested.
            if (filterInfo.PreDiscrimNumCoeffs % 2 == 0) { filterInfo.PreDiscrimNumCoeffs++; }  // Ensure that the discrim filter stays symmetric
            var wideBandLowPass = SDRAllenLibrary.DSPHelper.CalcLowpassFilterMathDotNet(ExpectedSampleRate,
                                                                                        filterInfo.PreDiscrimFc,
                                                                                        filterInfo.PreDiscrimNumCoeffs,
                                                                                        filterInfo.PreDiscrimWindow);
            preDiscrimFilterI = new NWaves.Filters.Base.FirFilter(wideBandLowPass);
            preDiscrimFilterQ = new NWaves.Filters.Base.FirFilter(wideBandLowPass);

            if (filterInfo.PostDiscrimNumCoeffs % 2 == 0) { filterInfo.PostDiscrimNumCoeffs++; } // Ensure that the discrim filter stays symmetric
            var postDiscrimLowPass = SDRAllenLibrary.DSPHelper.CalcLowpassFilterMathDotNet(ExpectedSampleRate,
                                                                                            filterInfo.PostDiscrimFc,
                                                                                            filterInfo.PostDiscrimNumCoeffs,
                                                                                            filterInfo.PostDiscrimWindow);
            postDiscrimFilter = new NWaves.Filters.Base.FirFilter(postDiscrimLowPass);

            // These must equal ExpectedSampleRate divided by the decimation factors in
            // ProcessSample (500000 / 8 and 500000 / 16). Changing one without the other makes the
            // filters and UART lengths wrong.
            bfskSampleRatePostDecim = 62500;    // Needs to be at least 24 kHz
            afskSampleRatePostDecim = 31250;    // Needs to be at least 2.4 kHz

            // A count of zero or less keeps the existing mark/space filters.
            if (filterInfo.MarkSpaceNumCoeffs > 0)
            {
                if (filterInfo.MarkSpaceNumCoeffs % 2 == 0) { filterInfo.MarkSpaceNumCoeffs++; }    // ensure that the discrim filter stays symmetric
                var markFilter = SDRAllenLibrary.DSPHelper.CalcBandpassFilterMathDotNet(afskSampleRatePostDecim,
                                                                                            filterInfo.MarkFc1,
                                                                                            filterInfo.MarkFc2,
                                                                                            filterInfo.MarkSpaceNumCoeffs,
                                                                                            filterInfo.MarkSpaceWindow);
                filterMark = new FirFilter(markFilter);

                var spaceFilter = SDRAllenLibrary.DSPHelper.CalcBandpassFilterMathDotNet(afskSampleRatePostDecim,
                                                                                        filterInfo.SpaceFc1,
                                                                                        filterInfo.SpaceFc2,
                                                                                        filterInfo.MarkSpaceNumCoeffs,
                                                                                        filterInfo.MarkSpaceWindow);
                filterSpace = new FirFilter(spaceFilter);
            }

            // Fixed 3 kHz BFSK smoothing filter, rebuilt on every call regardless of filterInfo.
            var iMet54LowPass = SDRAllenLibrary.DSPHelper.CalcLowpassFilterMathDotNet(ExpectedSampleRate,
                                                                                    3000,
                                                                                    70,
                                                                                    DummySDRReceiver.GetWindowFromInteger(8)); //Hamming
            iMet54LowPassFilter = new FirFilter(iMet54LowPass);
        }

        private ExtraCalculations.MovingAverageFastFloatWithDoubleAccum averageWindow1200;
        private ExtraCalculations.MovingAverageFastFloatWithDoubleAccum averageWindow2200;
        private ExtraCalculations.MovingAverageFastFloatWithDoubleAccum averageWindowBFSK;

        // For decimation
        private int decimCountAudio = 0;
        private int decimCountBFSK = 0;

        // Filters
        // Used for both AFSK and BFSK
        FirFilter filterMark;
        FirFilter filterSpace;
        FirFilter preDiscrimFilterI;
        FirFilter preDiscrimFilterQ;
        FirFilter postDiscrimFilter;
        FirFilter iMet54LowPassFilter;

        /// <summary>
        /// Container class for an SDR filter info, useful for passing
        /// </summary>
        public class SDRFilterInformation
        {
            /// <summary>
            /// Number of taps for the pre-discriminator lowpass filter
            /// </summary>
            public int PreDiscrimNumCoeffs { get; set; }

            /// <summary>
            /// Cutoff frequency (-6db) for the pre-discriminator lowpass filter
            /// </summary>
            public double PreDiscrimFc { get; set; }

            /// <summary>
            /// Window type for the pre-discriminator lowpass filter
            /// </summary>
            public Window PreDiscrimWindow { get; set; }

            /// <summary>
            /// Number of taps for the post-discriminator lowpass filter
            /// </summary>
            public int PostDiscrimNumCoeffs { get; set; }

            /// <summary>
            /// Cutoff frequency (-6db) for the post-discriminator lowpass filter
            /// </summary>
            public double PostDiscrimFc { get; set; }

            /// <summary>
            /// Window type for the post-discriminator lowpass filter
            /// </summary>
            public Window PostDiscrimWindow { get; set; }

            /// <summary>
            /// Number of taps for the mark/space bandpass filters
            /// </summary>
            public int MarkSpaceNumCoeffs { get; set; }

            /// <summary>
            /// Mark (1200 Hz) lower bandedge frequency
            /// </summary>
            public double MarkFc1 { get; set; }

            /// <summary>
            /// Mark (1200 Hz) upper bandedge frequency
            /// </summary>
            public double MarkFc2 { get; set; }

            /// <summary>
            /// Space (2200 Hz) lower bandedge frequency
            /// </summary>
            public double SpaceFc1 { get; set; }

            /// <summary>
            /// Space (2200 Hz) upper bandedge frequency
            /// </summary>
            public double SpaceFc2 { get; set; }

            /// <summary>
            /// Window type for the mark/space bandpass filters
            /// </summary>
            public Window MarkSpaceWindow { get; set; }
        }

        /// <summary>
        /// Processes a new IQ sample and forwards decoded packets and debug information via set callbacks
        /// </summary>
        /// <param name="I">Real value</param>
        /// <param name="Q">Complex value</param>
        /// <returns>Pre-demodulation FM-discriminated value</returns>
        public float ProcessSample(float I, float Q)
        {
            // The pre-discriminator filters are built but are not applied here; the raw sample
            // goes straight into the discriminator.
            float discrimAngleAllanFast = (float)FMDiscrim.FMDiscrimAllenFast(I, Q);
            discrimAngleAllanFast = postDiscrimFilter.Process(discrimAngleAllanFast);

            // Both the callback and the mode must be set. With no BFSK callback in BFSK mode, no
            // decoding happens at all.
            if (ByteReceivedBFSK != null && isBFSK)
            {
                discrimAngleAllanFast = iMet54LowPassFilter.Process(discrimAngleAllanFast);

                averageWindowBFSK.Push(discrimAngleAllanFast);

                // Every 8th sample is taken, giving 62500 Hz. The counter is only advanced while
                // in BFSK mode.
                if (decimCountBFSK++ % 8 == 0)
                {
                    float avg = averageWindowBFSK.ComputeAverage();
                    byte bitEst = (avg < 0) ? (byte)0 : (byte)1; // Convert to a slicer output:  mark is positive, space is negative
                    byte data = 0;
                    if (softwareUARTiMet54.AddDemodSample(bitEst, ref data))
                    { ByteReceivedBFSK?.Invoke(data, rxIdx); }  // Send the byte to interested parties
                    // Only decimation instants return the discriminator value; every other sample
                    // falls through and returns 0.
                    return discrimAngleAllanFast;
                }
            }

            if (ByteReceivedAFSK != null && !isBFSK)
            {
                // Every 16th sample is taken, giving 31250 Hz. The mark/space filters only see
                // these samples, which is why they are designed at that rate.
                if (decimCountAudio++ % 16 == 0)
                {
                    // Compute the absolute value
                    float absMarkFilterOut = Math.Abs(filterMark.Process(discrimAngleAllanFast));
                    float absSpaceFilterOut = Math.Abs(filterSpace.Process(discrimAngleAllanFast));

                    // Push the filtered values into a windowed moving average
                    averageWindow1200.Push(absMarkFilterOut);
                    averageWindow2200.Push(absSpaceFilterOut);

                    // Compute the moving averages
                    float avg1200 = averageWindow1200.ComputeAverage();
                    float avg2200 = averageWindow2200.ComputeAverage();

                    // A tie goes to space, 0.
                    int bitEst = (avg1200 > avg2200) ? 1 : 0; // Convert to a slicer output:  mark is "one", space is "zero"

                    byte data = 0;
                    if (softwareUARTiMet1.AddDemodSample((byte)bitEst, ref data))
                    { ByteReceivedAFSK?.Invoke(data, rxIdx); }  // Send the byte to interested parties
                    return discrimAngleAllanFast;
                }
            }
            // 0 is returned for non-decimation samples and when no path is active, so callers
            // cannot tell these cases apart from a true zero.
            return 0;
        }
    }
}
