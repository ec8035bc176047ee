// Stand-in for the maker's SDRAllenLibrary: the spectrum of an I/Q block, worked out on a
// background thread with MathNet.Numerics and handed on as a ZedGraph point list.
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using MathNet.Numerics;
using MathNet.Numerics.IntegralTransforms;
using ZedGraph;

namespace SDRAllenLibrary
{
    public class FFTCalculator
    {
        public delegate void FFTPlotDataAvailableDelegate(PointPairList plot, double minPowerDB, double maxPowerDB, double millisecondsPerCycle);

        /// <summary>At most one spectrum each this many milliseconds, so the window's thread keeps up.</summary>
        private const int MinimumMillisecondsPerCycle = 100;

        public FFTPlotDataAvailableDelegate FFTPlotDataAvailable { get; set; }
        public double CarrierFrequencyMHz { get; set; }
        public bool FFTThreadCalculationRunning { get { return running; } }

        private readonly double sampleRateHz;
        private readonly int fftSize;
        private readonly double[] window;
        private readonly Complex32[] buffer;
        private volatile bool running;
        private volatile bool closing;

        public FFTCalculator(double carrierFrequencyMHz, double sampleRateHz, int fftSize)
        {
            CarrierFrequencyMHz = carrierFrequencyMHz;
            this.sampleRateHz = sampleRateHz;
            this.fftSize = fftSize;
            window = Window.BlackmanHarris(fftSize);
            buffer = new Complex32[fftSize];
        }

        /// <summary>Copies the buffers, windowed, so that the caller can refill them at once.</summary>
        public void StartCalculationAsync(float[] I, float[] Q)
        {
            if (closing || running) return;
            running = true;
            for (int n = 0; n < fftSize; n++)
            {
                buffer[n] = new Complex32((float)(I[n] * window[n]), (float)(Q[n] * window[n]));
            }
            Task.Run(new Action(Calculate));
        }

        public void ProgramClosing()
        {
            closing = true;
        }

        private void Calculate()
        {
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                Fourier.Forward(buffer, FourierOptions.Matlab);
                PointPairList plot = new PointPairList();
                double minPowerDB = double.MaxValue;
                double maxPowerDB = double.MinValue;
                // From the lowest frequency to the highest: bins N/2 .. N-1 are the negative ones.
                for (int k = 0; k < fftSize; k++)
                {
                    int bin = (k + fftSize / 2) % fftSize;
                    double offsetHz = (k - fftSize / 2) * sampleRateHz / fftSize;
                    double powerDB = 10 * Math.Log10(buffer[bin].MagnitudeSquared / ((double)fftSize * fftSize) + 1e-20);
                    plot.Add(CarrierFrequencyMHz + offsetHz / 1e6, powerDB);
                    minPowerDB = Math.Min(minPowerDB, powerDB);
                    maxPowerDB = Math.Max(maxPowerDB, powerDB);
                }
                if (!closing)
                {
                    FFTPlotDataAvailable?.Invoke(plot, minPowerDB, maxPowerDB, watch.Elapsed.TotalMilliseconds);
                }
                int rest = MinimumMillisecondsPerCycle - (int)watch.ElapsedMilliseconds;
                if (rest > 0) Thread.Sleep(rest);
            }
            finally
            {
                running = false;
            }
        }
    }
}
