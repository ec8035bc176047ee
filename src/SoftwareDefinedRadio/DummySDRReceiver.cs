using MathNet.Filtering.Windowing;
using System;
using System.Collections.Generic;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    /// <summary>
    /// Derived class of SDRReceiver for internal testing purposes
    /// Takes externally-supplied IQ data to demodulate instead of the SDR.
    /// </summary>
    public class DummySDRReceiver : SDRReceiver
    {
        public DummySDRReceiver(UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackAFSK, UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackBFSK,
            UsefulDelegates.ReportMessageDelegate reportStatusCallback, UsefulDelegates.ReportMessageDelegate reportErrorCallback)
            : base(byteReceivedCallbackAFSK, byteReceivedCallbackBFSK, reportStatusCallback, reportErrorCallback)
        {
            // FFT and audio are off because the samples come from the caller, not from hardware.
            CalculateFFT = false;
            AudioOutput = false;
        }

        /// <summary>
        /// Maps 0 to 13 onto window types so a solver can search over plain integers; any other
        /// value throws. Index 7 always uses a Gauss width of 0.1.
        /// </summary>
        public static Window GetWindowFromInteger(int windowIndex)
        {
            switch (windowIndex)
            {
                case 0: return new MathNet.Filtering.Windowing.BartlettHannWindow();
                case 1: return new MathNet.Filtering.Windowing.BartlettWindow();
                case 2: return new MathNet.Filtering.Windowing.BlackmanHarrisWindow();
                case 3: return new MathNet.Filtering.Windowing.BlackmanNuttallWindow();
                case 4: return new MathNet.Filtering.Windowing.BlackmanWindow();
                case 5: return new MathNet.Filtering.Windowing.CosineWindow();
                case 6: return new MathNet.Filtering.Windowing.FlatTopWindow();
                case 7: return new MathNet.Filtering.Windowing.GaussWindow(0.1);
                case 8: return new MathNet.Filtering.Windowing.HammingWindow();
                case 9: return new MathNet.Filtering.Windowing.HannWindow();
                case 10: return new MathNet.Filtering.Windowing.LanczosWindow();
                case 11: return new MathNet.Filtering.Windowing.NuttallWindow();
                case 12: return new MathNet.Filtering.Windowing.RectangularWindow();
                case 13: return new MathNet.Filtering.Windowing.TriangularWindow();
                default:throw new Exception("window index out of range: " + windowIndex.ToString());
            }
        }

        /// <summary>
        /// Sets all necessary chromosome parameters based on the input list, useful for the GA solver
        /// </summary>
        /// <param name="input">List of 12 ints describing the chromosome:</param>
        /// Index 0: Pre-discriminator number of taps, max 122, must be odd.  This wideband LPF is common to both mark and space tones
        /// Index 1: Pre-discriminator Fc
        /// Index 2: Pre-discriminator window type
        /// Index 3: Post-discriminator number of taps, max 122, must be odd
        /// Index 4: Post-discriminator Fc
        /// Index 5: Post-discriminator window type
        /// Index 6: Mark/space number of taps, max 122, must be odd.  This applies to both the mark and space BPFs
        /// Index 7: Mark frequency low cutoff
        /// Index 8: Mark frequency high cutoff
        /// Index 9: Space frequency low cutoff
        /// Index 10: Space frequency high cutoff
        /// Index 11: Mark/space window type
        public void SetFilterInfoFromChromosomeIMet1(int[] input)
        {
            // Length is the only check here. Even tap counts are made odd later by UpdateFilters,
            // and an out-of-range window index throws.
            if (input.Length != 12)
            {
                throw new Exception("Unexpected input length");
            }

            SDRReceiver.SDRFilterInformation filterInfo = new SDRReceiver.SDRFilterInformation();
            filterInfo.PreDiscrimNumCoeffs = input[0];
            filterInfo.PreDiscrimFc = input[1];
            filterInfo.PreDiscrimWindow = GetWindowFromInteger(input[2]);
            filterInfo.PostDiscrimNumCoeffs = input[3];
            filterInfo.PostDiscrimFc = input[4];
            filterInfo.PostDiscrimWindow = GetWindowFromInteger(input[5]);
            filterInfo.MarkSpaceNumCoeffs = input[6];
            filterInfo.MarkFc1 = input[7];
            filterInfo.MarkFc2 = input[8];
            filterInfo.SpaceFc1 = input[9];
            filterInfo.SpaceFc2 = input[10];
            filterInfo.MarkSpaceWindow = GetWindowFromInteger(input[11]);

            // Replaces every filter with a new instance, so any filter history from earlier
            // samples is lost.
            UpdateFilters(filterInfo);
        }

        /// <summary>
        /// Sets all necessary chromosome parameters based on the input list, useful for the GA solver
        /// Only a subset of parameters are used here for BFSK vs AFSK
        /// </summary>
        /// <param name="input">List of 6 ints describing the chromosome:</param>
        /// Index 0: Pre-discriminator number of taps, max 122, must be odd.  This wideband LPF is common to both mark and space tones
        /// Index 1: Pre-discriminator Fc
        /// Index 2: Pre-discriminator window type
        /// Index 3: Post-discriminator number of taps, max 122, must be odd
        /// Index 4: Post-discriminator Fc
        /// Index 5: Post-discriminator window type
        public void SetFilterInfoFromChromosomeIMet54(int[] input)
        {
            if (input.Length != 6)
            {
                throw new Exception("Unexpected input length");
            }

            SDRReceiver.SDRFilterInformation filterInfo = new SDRReceiver.SDRFilterInformation();
            filterInfo.PreDiscrimNumCoeffs = input[0];
            filterInfo.PreDiscrimFc = input[1];
            filterInfo.PreDiscrimWindow = GetWindowFromInteger(input[2]);
            filterInfo.PostDiscrimNumCoeffs = input[3];
            filterInfo.PostDiscrimFc = input[4];
            filterInfo.PostDiscrimWindow = GetWindowFromInteger(input[5]);
            // A negative count makes UpdateFilters skip the mark/space filters, so the ones
            // already set stay in use.
            filterInfo.MarkSpaceNumCoeffs = -1;
            UpdateFilters(filterInfo);
        }

        public void ProcessSamples(List<float> bufferI, List<float> bufferQ, List<float> randomBuffer, float attenuationFactor, float noiseFactor)
        {
            for (int i = 0; i < bufferI.Count; i++)
            {
                // attenuationFactor scales the signal before the noise is added. For example, 0.5
                // with noiseFactor 0 simply halves the input.
                float I = (bufferI[i] * attenuationFactor) + (noiseFactor * randomBuffer[i]);
                float Q = (bufferQ[i] * attenuationFactor) + (noiseFactor * randomBuffer[i]);
                ProcessSample(I, Q);
            }
        }

        public void ProcessSamples(List<float> bufferI, List<float> bufferQ)
        {
            for (int i=0; i<bufferI.Count; i++)
            {
                float I = bufferI[i];
                float Q = bufferQ[i];
                ProcessSample(I,Q);
            }
        }
    }
}
