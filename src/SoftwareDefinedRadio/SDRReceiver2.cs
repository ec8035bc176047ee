using MathNet.Filtering.FIR;
using MathNet.Numerics.IntegralTransforms;
using NAudio.Wave;
using NWaves.Filters.Base;
using System;
using System.Linq;
using System.Text;
using SDRAllenLibrary;
using SkySonde_Server.AudioModem;
using static SkySonde_Server.Properties.Settings;
using SkySonde_Server;
using System.Threading;
using System.Diagnostics;
using System.Linq.Expressions;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    /// <summary>
    /// Two-channel receiver: each sample is shifted into two streams, low-passed, decimated and
    /// handed in turns to two IQ processors.
    /// </summary>
    public abstract class SDRReceiver2
    {
        public const int ExpectedSampleRate = 2000000;

        // Delegates
        public UsefulDelegates.ByteReceivedDelegate ByteReceivedAFSK { get; set; } = null;
        public UsefulDelegates.ByteReceivedDelegate ByteReceivedBFSK { get; set; } = null;
        public UsefulDelegates.ReportMessageDelegate ReportStatus { get; set; } = null;
        public UsefulDelegates.ReportMessageDelegate ReportError { get; set; } = null;

        public string SDRName { get; protected set; }

        // Post-decimation sampling rate
        private int decimCount = 0;
        private int decimFactor = 1;
        public virtual double FinalSamplingRateHz { get { return SDR.FinalSamplingRateHz; } }
        public double FinalCenterFrequencyMHz { get { return SDR.FinalCenterFrequencyMHz; } }
        /// <summary>
        /// Per-stream fine offset in kHz; index 0 feeds stream 1 and index 1 feeds stream 2.
        /// </summary>
        public double[] trim_Khz = new double[2];

        protected AbstractSDR SDR;

        private readonly object audioLockObj = new object();
        /// <summary>
        /// 31250 Hz is also the audio playback rate, so audio output uses this value even before
        /// StartSDR sets it again.
        /// </summary>
        private int afskSampleRatePostDecim = 31250;

        // Calculate and pass out FFT data for display. 
        public bool CalculateFFT { get; protected set; }

        private SDR_IQ_Processor sdr_iqp1 = null;
        private SDR_IQ_Processor sdr_iqp2 = null;

        private int fft_disp_idx;

        private const int FFT_SIZE_FOR_CALC = 4096;

        private FFTCalculator FFTCalc = null;
        private float[] fftBufferI = null;
        private float[] fftBufferQ = null;
        private int fftBufferCount = 0;

        private BufferedWaveProvider bwp = null;
        private WaveOut waveOut = null;
        private volatile bool audioOutput = false;
        /// <summary>
        /// While true, BBShift and ProcessSample return at once so the mixing tables can be rebuilt
        /// without being read half-updated.
        /// </summary>
        private bool bbshift_lock = false;

        // Lowpass filters applied to each shifted stream
        private FirFilter preDiscrimFilterI1;
        private FirFilter preDiscrimFilterQ1;
        private FirFilter preDiscrimFilterI2;
        private FirFilter preDiscrimFilterQ2;

        /// <summary>
        ///  our variables for mixing </summary>
        double[][] SinLUT = new double[2][];
        double[][] CosLUT = new double[2][];

        double[][] TrimSinLUT = new double[2][];
        double[][] TrimCosLUT = new double[2][];

        int[] sinIndex = new int[2];
        int[] cosIndex = new int[2];

        int[] TrimSinIndex = new int[2];
        int[] TrimCosIndex = new int[2];

        /// <summary>
        /// Signal strength of each index.
        /// </summary>
        float[] sigStrength = new float[2];

        /// <summary>
        /// UpdateBBShift, this is a difficult part of the code. 
        ///  This is where we figure our frequency shifts for our 
        ///  lookup tables, where we make sine lookup tables for 
        ///  the mixing of the frequency. There's surely a faster way
        ///  to do this, however, this seems to be the way most folks
        ///  handle mixing.  
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="SampleRate"></param>
        public void updateBBShift(int idx, uint SampleRate)
        {
            // The four-entry tables step a quarter turn per sample, a shift of one quarter of the
            // sample rate; the sign of the sine table sets the direction, opposite for the two
            // streams. At 2 MHz that is 500 kHz, matching the 0.5 MHz display offset in
            // SetCenterFrequency.
            const double a = 1.0;
            // Indexes restart at zero so a rebuilt table is never read past its new length.
            sinIndex[idx] = 0;
            cosIndex[idx] = 0;
            TrimSinIndex[idx] = 0;
            TrimCosIndex[idx] = 0;

           
            if (idx > 0)
            {
                SinLUT[idx] = new[] { 0, a, 0, -a };
            }
            else
            {
                SinLUT[idx] = new[] { 0, -a, 0, a };
            }

            CosLUT[idx] = new[] { a, 0, -a, 0 };

            // Trim tables are only built for a nonzero trim; with zero trim the old tables stay
            // but are not used.
            if (trim_Khz[idx] != 0)
            {

                // Sample rate is cast to int; tables are generated for one second's worth at the
                // given trim frequency.
                TrimSinLUT[idx] = SinewaveGenerator.GenerateSinewaveDouble((int)SampleRate, trim_Khz[idx] * 1000, a, 0, 1);
                TrimCosLUT[idx] = SinewaveGenerator.GenerateCosinewaveDouble((int)SampleRate, trim_Khz[idx] * 1000, a, 0, 1);
            }

        }

        /// <summary>
        /// The BBShift function. This function takes a given I and Q and
        ///  performs the mixing operation with the sine and cosine values
        ///  set up in UpdateBBShift, followed by the optional trim offset.
        /// </summary>
        /// <param name="idx">Stream index, 0 or 1, each index has a different offset.</param>
        /// <param name="I"></param>
        /// <param name="Q"></param>
        public void BBShift(int idx, ref float I, ref float Q)
        {
            // if we are currently updating BBShift params, return.
            if (bbshift_lock)
            {
                return;
            }

            if (CosLUT[idx] == null || CosLUT[idx].Length == 0)
            {
                return;
            }

            // Lookup tables for calculation..
            double c = CosLUT[idx][sinIndex[idx]];
            double s = SinLUT[idx][sinIndex[idx]];

            sinIndex[idx] = (sinIndex[idx] + 1) % SinLUT[idx].Length;

            double tmpI = I, tmpQ = Q; // necessary local storage to mix simultaneously

            // Mix or Modulate the frequency here..
            I = (float)(c * tmpI + s * tmpQ);
            Q = (float)(c * tmpQ - s * tmpI);
            
            // Apply the trim offset
            if (trim_Khz[idx] != 0)
            {
                // If the trim tables are not built yet, the sample keeps the coarse shift only.
                if (TrimCosLUT[idx] == null || TrimSinLUT[idx] == null)
                {
                    return;
                }

                c = TrimCosLUT[idx][TrimSinIndex[idx]];
                s = TrimSinLUT[idx][TrimSinIndex[idx]];

                TrimSinIndex[idx] = (TrimSinIndex[idx] + 1) % TrimSinLUT[idx].Length;

                tmpI = I; tmpQ = Q; // necessary local storage to mix simultaneously

                I = (float)((c * tmpI + s * tmpQ));
                Q = (float)((c * tmpQ - s * tmpI));
            }
        }

        public virtual int getTotalGain()
        {
            return 0;
        }

        /// <summary>
        /// Enables or disables audio output to the default playback device.
        /// </summary>
        public bool AudioOutput
        {
            get
            {
                return audioOutput;
            }

            set
            {
                // Waits up to 2 s for the audio thread to release the buffer; on timeout the
                // setting stays unchanged and an error is reported.
                if (Monitor.TryEnter(audioLockObj, 2000))
                {
                    try
                    {
                        if (value)
                        {
                            if (waveOut != null && waveOut.PlaybackState == PlaybackState.Playing)
                            {
                                waveOut.Stop();
                            }
                            waveOut?.Dispose();

                            // A new buffer and player are made every time it is enabled, so the
                            // audio format follows the current post-decimation rate.
                            bwp = new BufferedWaveProvider(new WaveFormat(afskSampleRatePostDecim, 16, 1));
                            waveOut = new WaveOut();
                            waveOut.Init(bwp);
                            waveOut.Play();
                            audioOutput = value;

                        }
                        else
                        {
                            // The flag is cleared before stopping so ProcessSample stops writing
                            // to the old buffer.
                            audioOutput = value;
                            if (waveOut != null && waveOut.PlaybackState == PlaybackState.Playing)
                            {
                                waveOut.Stop();
                            }
                            waveOut?.Dispose();

                            waveOut = null;
                        }
                    }
                    finally
                    {
                        Monitor.Exit(audioLockObj);
                    }
                }
                else
                {
                    ErrorStatusHandler.ReportError("Could not acquire monitor for audio output boolean accessor");
                }
            }
        }

        /// <summary>
        /// This passes the event to the FFT.
        /// </summary>
        public FFTCalculator.FFTPlotDataAvailableDelegate FFTPlotDataAvailable
        {
            // Can only be assigned after StartSDR has created the FFT calculator.
            set
            {
                if (FFTCalc == null)
                {
                    throw new Exception("FFT calculator not initialized yet");
                }

                FFTCalc.FFTPlotDataAvailable = value;
            }
        }

        /// <summary>
        /// Constructor for the class, delegates mostly.
        /// </summary>
        /// <param name="byteReceivedCallbackAFSK"></param>
        /// <param name="byteReceivedCallbackBFSK"></param>
        /// <param name="reportStatusCallback"></param>
        /// <param name="reportErrorCallback"></param>
        public SDRReceiver2(UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackAFSK, UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackBFSK, UsefulDelegates.ReportMessageDelegate reportStatusCallback, UsefulDelegates.ReportMessageDelegate reportErrorCallback)
        {
            ByteReceivedAFSK = byteReceivedCallbackAFSK;
            ByteReceivedBFSK = byteReceivedCallbackBFSK;
            ReportStatus = reportStatusCallback;
            ReportError = reportErrorCallback;

            // Buffers are fixed at 4096 samples; the FFT calculator is only made in StartSDR.
            fftBufferI = new float[FFT_SIZE_FOR_CALC];
            fftBufferQ = new float[FFT_SIZE_FOR_CALC];
            FFTCalc = null;
            CalculateFFT = true;
            
        }

        /// <summary>
        /// StartSDR brings the SDR online, then sets up the mixing tables,
        ///   the two IQ processors, the decimation factor, the lowpass filters
        ///   for both streams and the FFT calculation.
        /// </summary>
        public void StartSDR()
        {
            ReportStatus?.Invoke("Starting SDR Receiver Class");
            // The device must be started first because the mixing tables, processors and FFT all
            // use the sample rate and frequency it reports.
            SDR.StartSDR();

            updateBBShift(0, SDR.FinalSamplingRateHz);
            updateBBShift(1, SDR.FinalSamplingRateHz);

            sdr_iqp1 = new SDR_IQ_Processor(ByteReceivedAFSK, ByteReceivedBFSK, ReportStatus, ReportError, SDR.FinalCenterFrequencyMHz, 1);
            sdr_iqp2 = new SDR_IQ_Processor(ByteReceivedAFSK, ByteReceivedBFSK, ReportStatus, ReportError, SDR.FinalCenterFrequencyMHz, 2);

            // Integer division: at 2 MHz this gives 4, so decimCount runs 0..3 and each IQ
            // processor gets one sample in four, 500 kHz each. A rate under 500 kHz gives 0 and
            // makes the modulo in ProcessSample divide by zero.
            decimFactor = (int)(SDR.FinalSamplingRateHz / SDR_IQ_Processor.ExpectedSampleRate);

            afskSampleRatePostDecim = 31250;

            // Filter is designed for the fixed 2 MHz rate with a 60 kHz cutoff and 41 taps; all
            // four filters share coefficients but keep their own state.
            double[] lowpassFilterCoeffs = DSPHelper.CalcLowpassFilterMathDotNet(ExpectedSampleRate, 60000, 41, DummySDRReceiver.GetWindowFromInteger(2));
            preDiscrimFilterI1 = new FirFilter(lowpassFilterCoeffs);
            preDiscrimFilterQ1 = new FirFilter(lowpassFilterCoeffs);
            preDiscrimFilterI2 = new FirFilter(lowpassFilterCoeffs);
            preDiscrimFilterQ2 = new FirFilter(lowpassFilterCoeffs);

            if (CalculateFFT)
            {
                FFTCalc = new FFTCalculator(SDR.FinalCenterFrequencyMHz, ExpectedSampleRate, FFT_SIZE_FOR_CALC);
            }

            ReportStatus?.Invoke("Starting Frequency Being Set to: " + SDR.FinalCenterFrequencyMHz);
            // Index 0 with zero trims leaves the display on the raw, unshifted stream.
            SetCenterFrequency(SDR.FinalCenterFrequencyMHz, 0, 0, 0);
        }

        /// <summary>
        /// Applies a radiosonde filter set to the IQ processor of receiver 1 or 2.
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="demodulator"></param>
        public void setDemodulator(int idx, RadiosondeFilterSetEnum demodulator)
        {
            // idx is index number.  Each receiver has a separate index number.
            if(idx ==1) {
                sdr_iqp1.ApplyRadiosondeFilterSet(demodulator);
            }
            if (idx ==2)
            {
                sdr_iqp2.ApplyRadiosondeFilterSet(demodulator);
            }
        }

        /// <summary>
        /// This function closes the process. It stops the FFT calculation and the SDR.
        ///  Errors raised while stopping are reported.
        /// </summary>
        public void StopSDR()
        {
            try
            {
                if(FFTCalc != null)
                {
                    FFTCalc.ProgramClosing();
                }
                if (SDR != null)
                {
                    SDR.CloseSDR();
                }
                   
            }
            catch(Exception ex)
            {
                ReportError?.Invoke(ex.Message);
            }
        }

        /// <summary>
        /// SetCenterFrequency, sets the center frequency of the SDR device.
        /// </summary>
        /// <param name="frequencyMHz"></param>
        /// <param name="index"></param>
        /// <param name="trim1"></param>
        /// <param name="trim2"></param>
        /// <returns></returns>
        public virtual double SetCenterFrequency(double frequencyMHz, int index=-1, double trim1=0, double trim2=0)
        {

            // We stop bbshift to make this change by setting the lock on.
            bbshift_lock = true;

            double frequency = frequencyMHz;

            // The displayed frequency is offset by 0.5 MHz per receiver index, plus the trim in kHz.
            if(index == 1)
            {
                // Example: 403.0 MHz with trim1 = 20 kHz shows 402.52 MHz for stream 1; stream 2
                // with the same trim would show 403.52 MHz.
                frequency = frequencyMHz - 0.5 + trim1 / 1000;
            }
            if(index == 2)
            {
                frequency = frequencyMHz + 0.5 + trim2 / 1000;
            }

            ReportStatus?.Invoke("Setting Center: " + frequencyMHz + " Mhz, FFT Index: " + index);
            // The device is tuned to the unadjusted frequency; only the display value carries the
            // offset and trim.
            SDR.SetFrequency(frequencyMHz);

            trim_Khz[0] = trim1;
            trim_Khz[1] = trim2;
            
            if (FFTCalc != null)
            {
                FFTCalc.CarrierFrequencyMHz = frequency;
            }

            SkySonde_Server.Properties.Settings.Default.sdrFrequencyMHz = frequencyMHz;

            // We then update the BBShift function.
            updateBBShift(0, SDR.FinalSamplingRateHz);
            updateBBShift(1, SDR.FinalSamplingRateHz);

            // Then from our UI, we set which demodulator we'd like to display.
            fft_disp_idx = index;

            // Then we release the lock on the bbshift function.
            bbshift_lock = false;

            // Returns the display frequency, not the tuned one.
            return frequency;
        }
        /// <summary>
        /// ProcessSample is run easily a million times a second, it processes
        ///  the incoming samples. This call is the specific source that
        ///  cycles through the two receivers. This sends out our AFSK demodulation
        ///  output, or the BFSK demodulation output.
        /// </summary>
        /// <param name="I"></param>
        /// <param name="Q"></param>
        public void ProcessSample(float I, float Q)
        {
            // Samples arriving while retuning are dropped, which also leaves filter and decimation
            // state untouched.
            if (bbshift_lock)
            {
                return;
            }
            
            // output variable.
            float sample_output = 0;

            // Shift the input frequency.
            float I1 = I;
            float Q1 = Q;

            float I2 = I;
            float Q2 = Q;

            // BBshift the I and Q variables down to 0 MHz for both data streams.
            BBShift(0, ref I1, ref Q1);
            BBShift(1, ref I2, ref Q2);

            // Lowpass both streams
            I1 = preDiscrimFilterI1.Process(I1);
            Q1 = preDiscrimFilterQ1.Process(Q1);
            I2 = preDiscrimFilterI2.Process(I2);
            Q2 = preDiscrimFilterQ2.Process(Q2);

            // decimCount cycles 0..decimFactor-1; with factor 4, value 1 goes to stream 1, 2 to
            // stream 2, and 3 and 0 are skipped.
            decimCount++;

            if (decimCount >= decimFactor)
                decimCount = 0;

            if (CalculateFFT)
            {
                // The FFT buffer is filled every input sample, not only decimated ones, so the
                // display sees the full 2 MHz rate.
                if (fftBufferCount < FFT_SIZE_FOR_CALC)
                {
                    // we fill the FFT buffer from the stream selected for display
                    if (fft_disp_idx == 2)
                    {
                        fftBufferI[fftBufferCount] = I2;
                        fftBufferQ[fftBufferCount] = Q2;
                        fftBufferCount++;
                    }
                    else if (fft_disp_idx == 1)
                    {
                        fftBufferI[fftBufferCount] = I1;
                        fftBufferQ[fftBufferCount] = Q1;
                        fftBufferCount++;
                    }
                    else
                    {
                        fftBufferI[fftBufferCount] = I;
                        fftBufferQ[fftBufferCount] = Q;
                        fftBufferCount++;
                    }
                }
                else if (FFTCalc != null)
                {
                    if (!FFTCalc.FFTThreadCalculationRunning)
                    {                    
                        // The buffer is only reset when a calculation starts; if one is still
                        // running, this sample is lost and the next one retries.
                        FFTCalc.StartCalculationAsync(fftBufferI, fftBufferQ);
                        fftBufferCount = 0;
                    }
                }
            }

            if (decimCount % decimFactor == 1 && sdr_iqp1 != null)
            {
                sample_output = sdr_iqp1.ProcessSample(I1, Q1);
            }
            else if (decimCount % decimFactor == 2 && sdr_iqp2 != null)
            {
                sample_output = sdr_iqp2.ProcessSample(I2, Q2);
            } // Otherwise we don't do any processing at all.
            else
            {
                return;
            }

            // This part handles audio output to the default playback device.
            if (decimCount % decimFactor == fft_disp_idx && audioOutput && sample_output != 0)
            {
                if (Monitor.TryEnter(audioLockObj, 200))
                {
                    try
                    {
                        uint timeoutCounter = 0;

                        // Waits while fewer than 16 bytes are free; after about 1 s audio is
                        // switched off so decoding is not stalled.
                        while (bwp.BufferedBytes >= bwp.BufferLength - 16)
                        {
                            Thread.Sleep(1);
                            if (++timeoutCounter > 1000)
                            {
                                throw new Exception("Timeout waiting for audio output buffer to clear, try disabling SDR audio output.");
                            }
                        }

                        // The cast to short wraps values outside -32768..32767 rather than
                        // clipping.
                        byte[] byts = BitConverter.GetBytes((short)sample_output);
                        bwp.AddSamples(byts, 0, sizeof(short));

                    }
                    catch (Exception ex)
                    {
                        audioOutput = false;
                        ErrorStatusHandler.ReportError(ex.Message);
                    }
                    finally
                    {
                        Monitor.Exit(audioLockObj);
                    }
                }
                else
                {
                    audioOutput = false;
                    ErrorStatusHandler.ReportError("Timeout waiting for audio output monitor in ProcessSample");
                }
            }

        }
        /// <summary>
        /// Returns the signal strength of the particular index, so it can
        ///  be passed up to the UI to display SNR.
        /// </summary>
        /// <param name="rxIdx"></param>
        /// <returns></returns>
        public float indexSigStrength(int rxIdx)
        {
            // return signal strength for receiver index 0 or 1.
            return sigStrength[rxIdx];
        }
    }
}
