/*
 * Generates a sine or cosine tone, as a double or float array, covering a whole number of periods
 * at a given sample rate. Each method sizes the array as ceil(numPeriods * sampleRate /
 * |frequencyHz|) and then fills it with amplitude times sin or cos(2*pi*f*t + phase), where t
 * starts at zero and advances by 1/sampleRate per sample.
 */
using System;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    public class SinewaveGenerator
    {
        public static double[] GenerateSinewaveDouble(int sampleRate, double frequencyHz, double amplitude, double phaseOffsetRad, int numPeriods)
        {
            // Example: rate 500000, 1200 Hz and 2 periods give 833.33, which rounds up to 834
            // samples, so the array spans at least the requested periods. Abs applies only to the
            // length; a negative frequency still enters the sine with its sign and yields an
            // inverted wave.
            int numSamples = (int)Math.Ceiling(1 / Math.Abs(frequencyHz) * sampleRate * numPeriods);

            double[] output = new double[numSamples];

            double samplePeriod = 1 / (double)sampleRate;
            double sampleTime = 0;
            for (int i = 0; i < numSamples; i++)
            {
                double sinewave = Math.Sin(2 * Math.PI * frequencyHz * sampleTime + phaseOffsetRad);
                output[i] = sinewave * amplitude;
                // Time is accumulated by repeated addition rather than i * samplePeriod, so
                // rounding error grows with array length.
                sampleTime += samplePeriod;
            }
            return output;
        }

        public static double[] GenerateCosinewaveDouble(int sampleRate, double frequencyHz, double amplitude, double phaseOffsetRad, int numPeriods)
        {
            // Same length rule as the sine methods, so a matching sine and cosine call give arrays
            // of equal length.
            int numSamples = (int)Math.Ceiling(1 / Math.Abs(frequencyHz) * sampleRate * numPeriods);

            double[] output = new double[numSamples];

            double samplePeriod = 1 / (double)sampleRate;
            double sampleTime = 0;

            for (int i = 0; i < numSamples; i++)
            {
                double cosinewave = Math.Cos(2 * Math.PI * frequencyHz * sampleTime + phaseOffsetRad);
                output[i] = cosinewave * amplitude;
                sampleTime += samplePeriod;
            }
            return output;
        }

        public static float[] GenerateSinewaveFloat(int sampleRate, double frequencyHz, double amplitude, double phaseOffsetRad, int numPeriods)
        {
            int numSamples = (int)Math.Ceiling(1 / Math.Abs(frequencyHz) * sampleRate * numPeriods);

            float[] output = new float[numSamples];

            double samplePeriod = 1 / (double)sampleRate;
            double sampleTime = 0;
            for (int i = 0; i < numSamples; i++)
            {
                double sinewave = Math.Sin(2 * Math.PI * frequencyHz * sampleTime + phaseOffsetRad);
                // The product is formed in double and narrowed to float only when stored.
                output[i] = (float)(sinewave * amplitude);
                sampleTime += samplePeriod;
            }
            return output;
        }

        public static float[] GenerateCosinewaveFloat(int sampleRate, double frequencyHz, double amplitude, double phaseOffsetRad, int numPeriods)
        {
            int numSamples = (int)Math.Ceiling(1 / Math.Abs(frequencyHz) * sampleRate * numPeriods);

            float[] output = new float[numSamples];

            double samplePeriod = 1 / (double)sampleRate;
            double sampleTime = 0;

            for (int i = 0; i < numSamples; i++)
            {
                // The phase offset shifts the cosine, so an offset of -pi/2 gives the same samples
                // as the sine version.
                double cosinewave = Math.Cos(2 * Math.PI * frequencyHz * sampleTime + phaseOffsetRad);
                output[i] = (float)(cosinewave * amplitude);
                sampleTime += samplePeriod;
            }
            return output;
        }
    }
}
