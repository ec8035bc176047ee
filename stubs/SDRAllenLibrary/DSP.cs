// Stand-in for the maker's SDRAllenLibrary: filter design, FM discriminator and moving average.
using MathNet.Filtering.FIR;
using MathNet.Filtering.Windowing;

namespace SDRAllenLibrary
{
    public static class DSPHelper
    {
        public static double[] CalcLowpassFilterMathDotNet(double sampleRate, double cutoffHz, int numTaps, Window window)
        {
            return FirCoefficients.LowPass(sampleRate, cutoffHz, numTaps, window);
        }

        public static double[] CalcBandpassFilterMathDotNet(double sampleRate, double lowHz, double highHz, int numTaps, Window window)
        {
            return FirCoefficients.BandPass(sampleRate, lowHz, highHz, numTaps, window);
        }
    }

    public class FMDiscriminator
    {
        private float previousI;
        private float previousQ;

        /// <summary>
        /// Cross product of the previous sample and this one: positive above the centre frequency,
        /// scaled by the signal's power (no arctangent, no normalising).
        /// </summary>
        public double FMDiscrimAllenFast(float I, float Q)
        {
            double output = (double)previousI * Q - (double)previousQ * I;
            previousI = I;
            previousQ = Q;
            return output;
        }
    }

    public static class ExtraCalculations
    {
        /// <summary>
        /// Mean of the last length values, kept as a running double sum; the mean of those pushed
        /// until length values have come.
        /// </summary>
        public class MovingAverageFastFloatWithDoubleAccum
        {
            private readonly float[] values;
            private int next;
            private int count;
            private double sum;

            public MovingAverageFastFloatWithDoubleAccum(int length)
            {
                values = new float[length];
            }

            public void Push(float value)
            {
                if (count == values.Length)
                {
                    sum -= values[next];
                }
                else
                {
                    count++;
                }
                values[next] = value;
                sum += value;
                next = (next + 1) % values.Length;
            }

            public float ComputeAverage()
            {
                return count == 0 ? 0 : (float)(sum / count);
            }
        }
    }
}
