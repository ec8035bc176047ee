// Stand-in for MathNet.Filtering's FIR design (not served by NuGet here): windowed-sinc taps.
using System;
using MathNet.Filtering.Windowing;

namespace MathNet.Filtering.FIR
{
    public static class FirCoefficients
    {
        /// <summary>Low-pass taps with unit gain at DC.</summary>
        public static double[] LowPass(double samplingRate, double cutoff, int numTaps, Window window)
        {
            double[] taps = WindowedSinc(samplingRate, cutoff, numTaps, window);
            return Scale(taps, 0, samplingRate);
        }

        /// <summary>Band-pass taps (low-pass at the upper edge less low-pass at the lower edge) with unit gain at the band centre.</summary>
        public static double[] BandPass(double samplingRate, double cutoffLow, double cutoffHigh, int numTaps, Window window)
        {
            double[] high = WindowedSinc(samplingRate, cutoffHigh, numTaps, window);
            double[] low = WindowedSinc(samplingRate, cutoffLow, numTaps, window);
            for (int n = 0; n < numTaps; n++)
            {
                high[n] -= low[n];
            }
            return Scale(high, (cutoffLow + cutoffHigh) / 2, samplingRate);
        }

        private static double[] WindowedSinc(double samplingRate, double cutoff, int numTaps, Window window)
        {
            double fc = cutoff / samplingRate;
            double middle = (numTaps - 1) / 2.0;
            double[] w = window.Evaluate(numTaps);
            double[] taps = new double[numTaps];
            for (int n = 0; n < numTaps; n++)
            {
                double x = n - middle;
                taps[n] = (x == 0 ? 2 * fc : Math.Sin(2 * Math.PI * fc * x) / (Math.PI * x)) * w[n];
            }
            return taps;
        }

        private static double[] Scale(double[] taps, double frequency, double samplingRate)
        {
            double re = 0, im = 0;
            for (int n = 0; n < taps.Length; n++)
            {
                double phase = 2 * Math.PI * frequency / samplingRate * n;
                re += taps[n] * Math.Cos(phase);
                im -= taps[n] * Math.Sin(phase);
            }
            double gain = Math.Sqrt(re * re + im * im);
            for (int n = 0; n < taps.Length; n++)
            {
                taps[n] /= gain;
            }
            return taps;
        }
    }
}
