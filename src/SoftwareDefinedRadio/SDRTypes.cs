namespace SkySonde_Server.SoftwareDefinedRadio
{
    public enum SDRType
    {
        SDRplay,
        RTLSDR
    }

    public enum SDRType2
    {
        SDRplay,
        RTLSDR
    }

    /// <summary>
    /// NONE is the default value, so a new SDR_IQ_Processor builds its filters on the first set
    /// applied.
    /// </summary>
    public enum RadiosondeFilterSetEnum
    {
        NONE = 0,
        IMET_1_4_FILTERS,
        IMET_54_FILTERS
    }
}
