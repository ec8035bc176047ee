/*
 * Delegate types shared across the server for status and error messages, received bytes and
 * packets, and control commands with four numeric parameters; the class holds no state and only
 * nests these types.
 */
using System.Collections.Generic;

namespace SkySonde_Server
{
    public class UsefulDelegates
    {
        public delegate void ReportMessageDelegate(string message);
        public delegate void ReportMessageBoolDelegate(string message, bool isError);
        public delegate void ByteReceivedDelegate(byte data, int index);
        public delegate void PacketReceivedDelegate(RadiosondeByteProcessing.PacketType packetType, List<byte> packet, bool performShallowCopy, int packetIndex);
        public delegate void ControlCommandDelegate(SDRAllenLibrary.MainCommandType command, double param1, double param2, double param3, double param4);
    }
}
