using static SkySonde_Server.UsefulDelegates;

namespace SkySonde_Server.RadiosondeByteProcessing
{
    /// <summary>
    /// Finds iMet-54 packets: the same framing as iMet-1, each good packet handed on as IMET_54.
    /// </summary>
    public class iMet54ByteProcessor : iMet1ByteProcessor
    {
        public iMet54ByteProcessor(PacketReceivedDelegate packetReceivedCallback, ReportMessageDelegate reportStatusCallback, ReportMessageDelegate reportErrorCallback, int index)
            : base(packetReceivedCallback, reportStatusCallback, reportErrorCallback, index)
        {
        }

        protected override PacketType TypeOf(byte id)
        {
            return PacketType.IMET_54;
        }
    }
}
