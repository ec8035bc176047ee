namespace SkySonde_Server
{
    /// <summary>
    /// Only the input source choice of the single-channel main window, which MainFormV2 and the
    /// source dialog use.
    /// </summary>
    public class MainForm
    {
        public enum InputDataSource
        {
            Audio,
            SDRplay,
            RTLSDR
        }
    }
}
