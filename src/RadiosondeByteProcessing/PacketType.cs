/*
 * Kinds of packet the byte processors hand to the packet callback.
 */
namespace SkySonde_Server.RadiosondeByteProcessing
{
    public enum PacketType
    {
        PTU,
        PTUX,
        GPS,
        GPSX,
        XDATA,
        IMET_54
    }
}
