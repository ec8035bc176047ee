// Stand-in for the maker's SDRAllenLibrary device base. No SDR is plugged into these machines:
// a device plays the recording named by SDR_IQ_FILE (interleaved signed 16-bit little-endian
// I/Q pairs at the sample rate, centred on the tuned frequency), from the start again at its end.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace SDRAllenLibrary
{
    public abstract class AbstractSDR
    {
        public unsafe delegate void SamplesAvailableDelegate(short* I, short* Q, uint length);

        private const int BlockLength = 16384;
        /// <summary>As a device does, the first samples come a little after the start.</summary>
        private const int StartUpMilliseconds = 500;

        public UsefulDelegates.ReportMessageDelegate ReportStatus { get; set; }
        public UsefulDelegates.ReportMessageDelegate ReportError { get; set; }
        public uint FinalSamplingRateHz { get; protected set; }
        public double FinalCenterFrequencyMHz { get; protected set; }

        private readonly string deviceName;
        private readonly string recordingPath;
        private readonly SamplesAvailableDelegate samplesAvailable;
        private Thread playThread;
        private volatile bool running;

        protected AbstractSDR(string deviceName, double frequencyMHz, uint sampleRateHz, SamplesAvailableDelegate samplesAvailable)
        {
            recordingPath = Environment.GetEnvironmentVariable("SDR_IQ_FILE");
            if (string.IsNullOrEmpty(recordingPath) || !File.Exists(recordingPath) || new FileInfo(recordingPath).Length < 4)
            {
                throw new Exception("No " + deviceName + " device found");
            }
            this.deviceName = deviceName;
            this.samplesAvailable = samplesAvailable;
            FinalSamplingRateHz = sampleRateHz;
            FinalCenterFrequencyMHz = frequencyMHz;
        }

        public void StartSDR()
        {
            running = true;
            playThread = new Thread(Play) { IsBackground = true, Name = deviceName + " samples" };
            playThread.Start();
            ReportStatus?.Invoke(deviceName + " started at " + FinalSamplingRateHz + " Hz, " + FinalCenterFrequencyMHz + " MHz");
        }

        public void CloseSDR()
        {
            running = false;
            if (playThread != null && playThread != Thread.CurrentThread)
            {
                playThread.Join(5000);
            }
            playThread = null;
        }

        /// <summary>
        /// In this version only the reported centre frequency changes and the recording plays on
        /// unshifted, whereas a tuned device's samples follow the new frequency.
        /// </summary>
        public void SetFrequency(double frequencyMHz)
        {
            FinalCenterFrequencyMHz = frequencyMHz;
        }

        /// <summary>Hands the recording on in blocks, no faster than real time, until CloseSDR.</summary>
        private unsafe void Play()
        {
            byte[] raw = new byte[BlockLength * 4];
            short[] bufferI = new short[BlockLength];
            short[] bufferQ = new short[BlockLength];
            Thread.Sleep(StartUpMilliseconds);
            Stopwatch clock = Stopwatch.StartNew();
            long samplesSent = 0;
            try
            {
                using (FileStream file = File.OpenRead(recordingPath))
                {
                    while (running)
                    {
                        int read = file.Read(raw, 0, raw.Length);
                        file.Position -= read % 4;
                        int count = read / 4;
                        if (count == 0)
                        {
                            file.Position = 0;
                            continue;
                        }
                        for (int n = 0; n < count; n++)
                        {
                            bufferI[n] = BitConverter.ToInt16(raw, 4 * n);
                            bufferQ[n] = BitConverter.ToInt16(raw, 4 * n + 2);
                        }
                        try
                        {
                            fixed (short* I = bufferI, Q = bufferQ)
                            {
                                samplesAvailable(I, Q, (uint)count);
                            }
                        }
                        catch (Exception ex)
                        {
                            // As a driver's thread does, the next block is handed on all the same.
                            ReportError?.Invoke(deviceName + " samples callback: " + ex.Message);
                        }
                        samplesSent += count;
                        long ahead = samplesSent * 1000 / FinalSamplingRateHz - clock.ElapsedMilliseconds;
                        if (ahead > 0) Thread.Sleep((int)ahead);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError?.Invoke(deviceName + " stopped: " + ex.Message);
            }
        }
    }
}
