using MathNet.Filtering.FIR;
using MathNet.Numerics.IntegralTransforms;
using NAudio.Wave;
using System;
using System.Linq;
using System.Text;
using SDRAllenLibrary;
using SkySonde_Server.AudioModem;
using SkySonde_Server;
using System.Threading;
using NWaves.Filters.Base;
using System.Diagnostics;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    public abstract class SDRReceiver
    {
        /// <summary>
        /// NONE is only the initial state. ApplyRadiosondeFilterSet has no case for it and throws
        /// if asked to switch to it from another set.
        /// </summary>
        public enum RadiosondeFilterSetEnum
        {
            NONE = 0,
            IMET_1_4_FILTERS,
            IMET_54_FILTERS
        }

        /// <summary>
        /// Design parameters handed to UpdateFilters, with cutoffs in hertz. UpdateFilters may
        /// increment the coefficient counts in place to make them odd.
        /// </summary>
        public class SDRFilterInformation
        {
            public int PreDiscrimNumCoeffs { get; set; }
            public double PreDiscrimFc { get; set; }
            public MathNet.Filtering.Windowing.Window PreDiscrimWindow { get; set; }

            public int PostDiscrimNumCoeffs { get; set; }
            public double PostDiscrimFc { get; set; }
            public MathNet.Filtering.Windowing.Window PostDiscrimWindow { get; set; }

            public int MarkSpaceNumCoeffs { get; set; }
            public double MarkFc1 { get; set; }
            public double MarkFc2 { get; set; }

            public double SpaceFc1 { get; set; }
            public double SpaceFc2 { get; set; }

            public MathNet.Filtering.Windowing.Window MarkSpaceWindow { get; set; }
        }

        /// <summary>
        /// The input rate assumed everywhere: the pre- and post-discriminator filters are designed
        /// for it, and both decimation factors are this value divided by the post-decimation rates.
        /// </summary>
        public const int ExpectedSampleRate = 2000000;

        /// <summary>
        /// Guards bwp and waveOut between the AudioOutput setter, which replaces them, and the
        /// audio write in ProcessSample, which uses them.
        /// </summary>
        private readonly object audioLockObj = new object();

        // The sampling rate after the downconversion filter
        private int afskSampleRatePostDecim;
        /// <summary>
        /// Both rates stay zero until UpdateFilters assigns 250000 for BFSK and 125000 for AFSK.
        /// </summary>
        private int bfskSampleRatePostDecim;

        // Audio playback
        private BufferedWaveProvider bwp = null;
        private WaveOut waveOut = null;
        /// <summary>
        /// ProcessSample reads this without the lock before trying to take it, and clears it after
        /// audio failures; volatile makes these cross-thread changes visible.
        /// </summary>
        private volatile bool audioOutput = false;

        protected AbstractSDR SDR = null;

        // Frequency shift keying to on-bits detector
        SkySonde_Server.AudioModem.SoftwareUART softwareUARTiMet1;
        SkySonde_Server.AudioModem.SoftwareUART softwareUARTiMet54;

        // FM discriminator
        FMDiscriminator FMDiscrim = new FMDiscriminator();

        ExtraCalculations.MovingAverageFastFloatWithDoubleAccum averageWindow1200 = null;
        ExtraCalculations.MovingAverageFastFloatWithDoubleAccum averageWindow2200 = null;
        ExtraCalculations.MovingAverageFastFloatWithDoubleAccum averageWindowBFSK = null;

        private const int FFT_SIZE_FOR_CALC = 4096;

        // Calculate and pass out FFT data for display
        public bool CalculateFFT { get; protected set; }
        private FFTCalculator FFTCalc = null;
        private float[] fftBufferI = null;
        private float[] fftBufferQ = null;
        private int fftBufferCount = 0;

        /// <summary>
        /// Counters for the decimation tests in ProcessSample. Each advances only while its byte
        /// callback is set.
        /// </summary>
        private int decimCountAudio;
        private int decimCountBFSK;

        // Mark and space bandpass filters
        private NWaves.Filters.Base.FirFilter filterMark;
        private NWaves.Filters.Base.FirFilter filterSpace;

        // filters to occur before discrimination and after discrimination.
        private NWaves.Filters.Base.FirFilter preDiscrimFilterI;
        private NWaves.Filters.Base.FirFilter preDiscrimFilterQ;
        private NWaves.Filters.Base.FirFilter postDiscrimFilter;

        // Track the current radiosonde filter set that is applied
        // Default to none to force a configuration
        private RadiosondeFilterSetEnum currentRadiosondeFilterSet = RadiosondeFilterSetEnum.NONE;

        public bool AudioOutput
        {
            get
            {
                return audioOutput;
            }

            set
            {
                // lock is used because we are modifying the audio variable during the decoding.

                if (Monitor.TryEnter(audioLockObj, 2000))
                {
                    try
                    {
                        // Enabling tears down any existing player and builds a fresh 16-bit mono
                        // buffer at the AFSK post-decimation rate, the same rate ProcessSample
                        // writes audio at. The flag is raised only after Play returns, so a
                        // failure leaves audio off.
                        if (value == true)
                        {
                            if (waveOut != null && waveOut.PlaybackState == PlaybackState.Playing)
                            {
                                waveOut.Stop();
                            }
                            waveOut?.Dispose();

                            bwp = new BufferedWaveProvider(new WaveFormat(afskSampleRatePostDecim, 16, 1));
                            waveOut = new WaveOut();
                            waveOut.Init(bwp);
                            waveOut.Play();

                            audioOutput = value;
                        }
                        else
                        {
                            // Clearing the flag first makes later samples skip the audio branch.
                            // bwp stays allocated; only waveOut is released.
                            audioOutput = value;

                            // Stop playback

                            if (waveOut != null && waveOut.PlaybackState == PlaybackState.Playing)
                            {
                                waveOut.Stop();
                            }
                            waveOut?.Dispose();

                            // This may be required to switch sound devices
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
                    // On lock timeout the request is dropped and the previous audio state stays in
                    // effect.
                    ErrorStatusHandler.ReportError("Could not acquire monitor for audio output boolean accessor");
                }
            }
        }

        // Delegates
        public UsefulDelegates.ByteReceivedDelegate ByteReceivedAFSK { get; set; } = null;
        public UsefulDelegates.ByteReceivedDelegate ByteReceivedBFSK { get; set; } = null;
        public UsefulDelegates.ReportMessageDelegate ReportStatus { get; set; } = null;
        public UsefulDelegates.ReportMessageDelegate ReportError { get; set; } = null;

        /// <summary>
        /// Write-only pass-through to FFTCalc. It throws until StartSDR has created the calculator,
        /// and every later StartSDR replaces the calculator, so the handler has to be set again.
        /// </summary>
        public FFTCalculator.FFTPlotDataAvailableDelegate FFTPlotDataAvailable
        {
            set
            {
                if (FFTCalc == null)
                {
                    throw new Exception("FFT calculator not initialized yet");
                }

                FFTCalc.FFTPlotDataAvailable = value;
            }
        }

        public string SDRName { get; protected set; }

        // Post-decimation sampling rate
        public virtual double FinalSamplingRateHz { get { return SDR.FinalSamplingRateHz; } }
        public double FinalCenterFrequencyMHz { get { return SDR.FinalCenterFrequencyMHz; } }

        /// <summary>
        /// Order matters here. ApplyRadiosondeFilterSet runs UpdateFilters, which assigns the
        /// post-decimation rates that the samples-per-symbol figures below divide; without it,
        /// those figures would round to zero.
        /// </summary>
        public SDRReceiver(UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackAFSK, UsefulDelegates.ByteReceivedDelegate byteReceivedCallbackBFSK, UsefulDelegates.ReportMessageDelegate reportStatusCallback, UsefulDelegates.ReportMessageDelegate reportErrorCallback)
        {
            // Wire up the various delegates
            ByteReceivedAFSK = byteReceivedCallbackAFSK;
            ByteReceivedBFSK = byteReceivedCallbackBFSK;
            ReportStatus = reportStatusCallback;
            ReportError = reportErrorCallback;

            // FFT calcs
            fftBufferI = new float[FFT_SIZE_FOR_CALC];
            fftBufferQ = new float[FFT_SIZE_FOR_CALC];
            FFTCalc = null;
            CalculateFFT = true;

            // Load default iMet-1/4 filters
            ApplyRadiosondeFilterSet(RadiosondeFilterSetEnum.IMET_1_4_FILTERS);

            /////////////////////////////////////// Miscellaneous /////////////////////////////////////////////////

            // Manchester decoder samples per symbol
            double afskSymbolRate = 1200;
            // 125000 / 1200 = 104.17, which rounds to 104 samples per AFSK symbol. This value sets
            // both the UART symbol length and the length of the mark and space averaging windows.
            int afskSamplesPerSymbol = (int)Math.Round(afskSampleRatePostDecim / afskSymbolRate, 0);
            softwareUARTiMet1 = new SkySonde_Server.AudioModem.SoftwareUART(afskSamplesPerSymbol);

            // Moving average windows for AFSK
            averageWindow1200 = new ExtraCalculations.MovingAverageFastFloatWithDoubleAccum(afskSamplesPerSymbol);
            averageWindow2200 = new ExtraCalculations.MovingAverageFastFloatWithDoubleAccum(afskSamplesPerSymbol);

            // Moving average window for BFSK
            double bfskSymbolRate = 4800;
            // This window is fed at the full input rate, so it is sized from 2000000 / 4800 =
            // 416.67, which rounds to 417 samples, one symbol long.
            int bfskSamplesPerSymbol = (int)Math.Round(ExpectedSampleRate / bfskSymbolRate, 0);
            averageWindowBFSK = new ExtraCalculations.MovingAverageFastFloatWithDoubleAccum(bfskSamplesPerSymbol);

            // Software UART for decoding data from the demodulated BFSK signal
            int bfskSamplesPerSymbolPostDecim = (int)Math.Round(bfskSampleRatePostDecim / bfskSymbolRate, 0);
            // The UART sees one decision per 8 input samples, so its symbol length is 250000 /
            // 4800 = 52.08, which rounds to 52.
            softwareUARTiMet54 = new SkySonde_Server.AudioModem.SoftwareUART(bfskSamplesPerSymbolPostDecim);
        }

        /// <summary>
        /// Rebuilds the pre- and post-discriminator filters, plus the mark/space filters when
        /// MarkSpaceNumCoeffs is positive, and resets the post-decimation rates. The UARTs and
        /// averaging windows sized in the constructor are not rebuilt; they stay consistent because
        /// those rates are constants here. A non-positive mark/space count leaves the existing tone
        /// filters untouched.
        /// </summary>
        public void UpdateFilters(SDRFilterInformation filterInfo)
        {
            // Make sure number of coefficients are odd must be for Pre-Discriminator

            if (filterInfo.PreDiscrimNumCoeffs % 2 == 0)
            {
                // An even count is made odd by adding one, so 70 becomes 71; this changes the
                // caller's object.
                filterInfo.PreDiscrimNumCoeffs += 1;
            }

            // Pre-Discriminator Lowpass (these are used for the I and Q path)

            double[] lowpassFilterCoeffs = DSPHelper.CalcLowpassFilterMathDotNet(ExpectedSampleRate, filterInfo.PreDiscrimFc, filterInfo.PreDiscrimNumCoeffs, filterInfo.PreDiscrimWindow);
            preDiscrimFilterI = new NWaves.Filters.Base.FirFilter(lowpassFilterCoeffs);
            preDiscrimFilterQ = new NWaves.Filters.Base.FirFilter(lowpassFilterCoeffs);

            // Make sure number of coefficients are odd must be for Post-Discriminator

            if (filterInfo.PostDiscrimNumCoeffs % 2 == 0)
            {
                filterInfo.PostDiscrimNumCoeffs += 1;
            }

            // Post-Discriminator Lowpass 

            double[] lowpassFilterCoeffsPost = DSPHelper.CalcLowpassFilterMathDotNet(ExpectedSampleRate, filterInfo.PostDiscrimFc, filterInfo.PostDiscrimNumCoeffs, filterInfo.PostDiscrimWindow);
            // Designed at the full 2 MHz rate because this filter runs on every sample, before
            // either decimation.
            postDiscrimFilter = new NWaves.Filters.Base.FirFilter(lowpassFilterCoeffsPost);

            // These rates give decimation factors of 8 and 16 against ExpectedSampleRate.
            // ProcessSample uses integer division, so a rate that does not divide 2000000 exactly
            // would skew the decimation.
            bfskSampleRatePostDecim = 10 * 25000;
            afskSampleRatePostDecim = 5 * 25000;

            // Number of taps in the filters over the period of 1 symbol

            if (filterInfo.MarkSpaceNumCoeffs > 0)
            {
                if (filterInfo.MarkSpaceNumCoeffs % 2 == 0)
                {
                    filterInfo.MarkSpaceNumCoeffs += 1;
                }

                // Mark 𝑓1 = 1200 Hz and Space 𝑓0 = 2200 Hz (of the 𝑓0 + 𝑘𝐵 pair)

                filterMark = new FirFilter(DSPHelper.CalcBandpassFilterMathDotNet(afskSampleRatePostDecim, filterInfo.MarkFc1, filterInfo.MarkFc2, filterInfo.MarkSpaceNumCoeffs, filterInfo.MarkSpaceWindow));
                // Both tone filters are designed at the AFSK post-decimation rate because they
                // only see every 16th discriminator sample.
                filterSpace = new FirFilter(DSPHelper.CalcBandpassFilterMathDotNet(afskSampleRatePostDecim, filterInfo.SpaceFc1, filterInfo.SpaceFc2, filterInfo.MarkSpaceNumCoeffs, filterInfo.MarkSpaceWindow));
            }
        }

        /// <summary>
        /// Creates a new FFT calculator centred on the device's current frequency before starting
        /// the device, so samples arriving after the start have a calculator to hand buffers to.
        /// </summary>
        public void StartSDR()
        {
            if (CalculateFFT)
            {
                FFTCalc = new FFTCalculator(SDR.FinalCenterFrequencyMHz, ExpectedSampleRate, FFT_SIZE_FOR_CALC);
            }
            SDR.StartSDR();
        }      
      
        /// <summary>
        /// Closes the device before notifying the FFT calculator. An exception from either is
        /// reported through ReportError rather than thrown; if CloseSDR throws, ProgramClosing is
        /// not reached.
        /// </summary>
        public void StopSDR()
        {
            try
            {
                // shutdown the sdr first, 
                if (SDR != null)
                {
                    SDR.CloseSDR();
                }
                if (FFTCalc != null)
                {
                    FFTCalc.ProgramClosing();
                }
                
            }
            catch (Exception ex)
            {
                ReportError?.Invoke(ex.Message);
            }
        }

        /// <summary>
        /// The FFT display and the stored setting receive the requested value, not the device's
        /// FinalCenterFrequencyMHz. The setting is only assigned here, not saved.
        /// </summary>
        public virtual void SetCenterFrequency(double frequencyMHz)
        {
            SDR.SetFrequency(frequencyMHz);

            // For FFT display purposes only - need for interpolation frequency correction if SetFrequency has to change frequency due to device limitations
            if (FFTCalc != null)
            {
                FFTCalc.CarrierFrequencyMHz = frequencyMHz;
            }

            Properties.Settings.Default.sdrFrequencyMHz = frequencyMHz;
        }

        /// <summary>
        /// Returns false without rebuilding when the requested set is already current, and true
        /// after a rebuild. The current set is recorded only after UpdateFilters succeeds, so a
        /// throwing case leaves it unchanged.
        /// </summary>
        public bool ApplyRadiosondeFilterSet(RadiosondeFilterSetEnum newFilterSet)
        {
            // Return false for no change - this is not considered an error

            if (currentRadiosondeFilterSet == newFilterSet)
            {
                return false;
            }

            switch (newFilterSet)
            {
                case RadiosondeFilterSetEnum.IMET_1_4_FILTERS:
                    {
                        SDRFilterInformation filterInfo = new SDRFilterInformation();
                        // Inside UpdateFilters, 70 coefficients become 71 and 101 stays 101.
                        filterInfo.PreDiscrimNumCoeffs = 70;
                        filterInfo.PreDiscrimFc = 38153d; 
                        filterInfo.PreDiscrimWindow = DummySDRReceiver.GetWindowFromInteger(5);

                        filterInfo.PostDiscrimNumCoeffs = 101;
                        filterInfo.PostDiscrimFc = 15000;
                        filterInfo.PostDiscrimWindow = DummySDRReceiver.GetWindowFromInteger(2);

                        filterInfo.MarkSpaceNumCoeffs = 151;
                        filterInfo.MarkFc1 = 1023d;
                        filterInfo.MarkFc2 = 2138;

                        filterInfo.SpaceFc1 = 1200d;
                        filterInfo.SpaceFc2 = 2372d;

                        filterInfo.MarkSpaceWindow = DummySDRReceiver.GetWindowFromInteger(8);

                        UpdateFilters(filterInfo);

                        ReportStatus?.Invoke("Set iMet-1/4 SDR filters");
                    }

                    break;

                case RadiosondeFilterSetEnum.IMET_54_FILTERS:
                    {
                        SDRFilterInformation filterInfo = new SDRFilterInformation();
                        // Inside UpdateFilters, 31 stays odd and 68 becomes 69. The mark/space
                        // values are the same as in the iMet-1/4 set.
                        filterInfo.PreDiscrimNumCoeffs = 31;
                        filterInfo.PreDiscrimFc = 25000;
                        filterInfo.PreDiscrimWindow = DummySDRReceiver.GetWindowFromInteger(1);

                        filterInfo.PostDiscrimNumCoeffs = 68;
                        filterInfo.PostDiscrimFc = 11433;
                        filterInfo.PostDiscrimWindow = DummySDRReceiver.GetWindowFromInteger(1);

                        filterInfo.MarkSpaceNumCoeffs = 151;
                        filterInfo.MarkFc1 = 1023d;
                        filterInfo.MarkFc2 = 2138;

                        filterInfo.SpaceFc1 = 1200d;
                        filterInfo.SpaceFc2 = 2372d;

                        filterInfo.MarkSpaceWindow = DummySDRReceiver.GetWindowFromInteger(8);

                        UpdateFilters(filterInfo);

                        ReportStatus?.Invoke("Set iMet-54 SDR filters");
                    }
                    break;

                default:
                    throw new Exception("Unsupported radiosonde filter set");
            }

            currentRadiosondeFilterSet = newFilterSet;

            return true;
        }

        /// <summary>
        /// Handles one input sample at ExpectedSampleRate. Every filter and average keeps state
        /// from earlier calls, so the samples must arrive in order and the stages must run in this
        /// sequence.
        /// </summary>
        public void ProcessSample(float I, float Q)
        {

            // The FFT receives raw, unfiltered samples. Once 4096 are held, filling stops and each
            // later sample retries the hand-off until the calculator is idle. Only then does the
            // count reset, so the samples in between never reach the display.
            if (CalculateFFT)
            {
                if (fftBufferCount < FFT_SIZE_FOR_CALC)
                {
                    fftBufferI[fftBufferCount] = I;
                    fftBufferQ[fftBufferCount] = Q;
                    fftBufferCount++;
                }
                else if (FFTCalc != null)
                {
                    // if an FFT calculation is not already running (the previous finished before this one has even begun)
                    if (!FFTCalc.FFTThreadCalculationRunning)   
                    {
                        // Send off FFT calculation
                        FFTCalc.StartCalculationAsync(fftBufferI, fftBufferQ);
                        fftBufferCount = 0;
                    }

                    // Otherwise, ignore this chance at FFT - Too much CPU being used by currently running calculation
                }
            }

            // Pre-Discriminator lowpass on the I and Q paths
            I = preDiscrimFilterI.Process(I);
            Q = preDiscrimFilterQ.Process(Q);

            // FM discriminator followed by the Post-Discriminator lowpass
            float discrimOutput = (float)FMDiscrim.FMDiscrimAllenFast(I, Q);
            // One discriminator output is produced per input sample, and the post-discriminator
            // low-pass runs at the full rate before either decimation.
            discrimOutput = postDiscrimFilter.Process(discrimOutput);

            // BFSK Miscellaneous

            if (ByteReceivedBFSK != null)
            {
                // Every sample enters the 417-sample average, but only every 8th one yields a bit
                // decision. That is why the window and the UART use different symbol lengths. An
                // average of exactly zero counts as a 1 bit.
                averageWindowBFSK.Push(discrimOutput);

                // Post-increment with 2000000 / 250000 = 8 selects counts 0, 8, 16 and so on.
                // Because 2^32 is a multiple of 8, this cadence continues after int wraparound in
                // an unchecked context.
                if (decimCountBFSK++ % (ExpectedSampleRate / bfskSampleRatePostDecim) == 0)
                {
                    float averageResult = averageWindowBFSK.ComputeAverage();

                    byte bitEst = 1;

                    if (averageResult < 0)
                    {
                        bitEst = 0;
                    }

                    byte data = 0;

                    if (softwareUARTiMet54.AddDemodSample(bitEst, ref data))
                    {
                        ByteReceivedBFSK?.Invoke(data, -1);
                    }
                }
            }

            // AFSK Demodulation

            if (ByteReceivedAFSK != null)
            {
                // 2000000 / 125000 = 16, so the mark/space filters see every 16th discriminator
                // sample, matching the 125 kHz rate they were designed for.
                if (decimCountAudio++ % (ExpectedSampleRate / afskSampleRatePostDecim) == 0)
                {
                    // Rectifying each tone-filter output and averaging it over one symbol (104
                    // samples) gives a per-tone energy estimate. Mark wins only when strictly
                    // larger, so ties decode as 0.
                    float sample_mark = Math.Abs(filterMark.Process(discrimOutput));
                    float sample_space = Math.Abs(filterSpace.Process(discrimOutput));

                    averageWindow1200.Push(sample_mark);
                    averageWindow2200.Push(sample_space);

                    float output_mark = averageWindow1200.ComputeAverage();
                    float output_space = averageWindow2200.ComputeAverage();

                    int bitEst = (output_mark > output_space) ? 1 : 0;

                    byte data = 0;

                    // Run through software uart
                    if (softwareUARTiMet1.AddDemodSample((byte)bitEst, ref data))
                    {
                        ByteReceivedAFSK?.Invoke(data, -1);
                    }

                    // Simultaneously output audio to the speaker if desired        

                    // This part handles audio output to the default playback device.
                    if (audioOutput)
                    {
                        // Audio is written only inside the AFSK branch, so it plays only while
                        // ByteReceivedAFSK is set. It is written at the same 125 kHz rate the
                        // player was opened with.
                        if (Monitor.TryEnter(audioLockObj, 200))
                        {
                            try
                            {
                                uint timeoutCounter = 0;

                                // While fewer than 16 bytes of space remain, this sleeps in 1 ms
                                // steps for about one second at most before giving up. The sample
                                // path stalls for the whole wait.
                                while (bwp.BufferedBytes >= bwp.BufferLength - 16)
                                {
                                    Thread.Sleep(1);
                                    if (++timeoutCounter > 1000)
                                    {
                                        throw new Exception("Timeout waiting for audio output buffer to clear, try disabling SDR audio output.");
                                    }
                                }

                                // The float is truncated to a 16-bit value and written as two
                                // bytes, one mono sample per call.
                                byte[] byts = BitConverter.GetBytes((short)discrimOutput);
                                bwp.AddSamples(byts, 0, sizeof(short));

                            }
                            catch (Exception ex)
                            {
                                // Any audio failure switches audio off instead of propagating, so
                                // decoding continues.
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
                            // If the setter holds the lock for more than 200 ms, audio is switched
                            // off as well.
                            audioOutput = false;
                            ErrorStatusHandler.ReportError("Timeout waiting for audio output monitor in ProcessSample");
                        }
                    }
                }
            }
        }
    }
}
