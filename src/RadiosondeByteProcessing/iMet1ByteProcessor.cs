using System.Collections.Generic;
using static SkySonde_Server.UsefulDelegates;

namespace SkySonde_Server.RadiosondeByteProcessing
{
    /// <summary>
    /// Finds iMet-1 packets in a byte stream: SOH (0x01), a packet id, the fields and a CRC-16
    /// sent high byte first. Each packet that passes its CRC goes to the packet callback as a new
    /// list, from its SOH to its last CRC byte.
    /// </summary>
    public class iMet1ByteProcessor
    {
        private const byte SOH = 0x01;

        private readonly PacketReceivedDelegate packetReceived;
        private readonly ReportMessageDelegate reportError;
        private readonly int index;
        private readonly List<byte> buffer = new List<byte>();

        public iMet1ByteProcessor(PacketReceivedDelegate packetReceivedCallback, ReportMessageDelegate reportStatusCallback, ReportMessageDelegate reportErrorCallback, int index)
        {
            packetReceived = packetReceivedCallback;
            reportError = reportErrorCallback;
            this.index = index;
        }

        public void ProcessByte(byte b)
        {
            buffer.Add(b);
            while (true)
            {
                // Bytes outside a packet are skipped.
                int start = buffer.IndexOf(SOH);
                if (start < 0)
                {
                    buffer.Clear();
                    return;
                }
                buffer.RemoveRange(0, start);
                if (buffer.Count < 2) return;

                int length = PacketLength();
                if (length < 0)
                {
                    // An unknown id is not a packet.
                    buffer.RemoveAt(0);
                    continue;
                }
                if (length == 0 || buffer.Count < length) return;

                ushort crc = Crc16(buffer, length - 2);
                if (crc == (ushort)((buffer[length - 2] << 8) | buffer[length - 1]))
                {
                    List<byte> packet = buffer.GetRange(0, length);
                    buffer.RemoveRange(0, length);
                    packetReceived?.Invoke(TypeOf(packet[1]), packet, false, index);
                }
                else
                {
                    // The search goes on from the second byte, so a packet that began inside this one is kept.
                    reportError?.Invoke(string.Format("Packet CRC error (receiver {0}, id {1:X2})", index, buffer[1]));
                    buffer.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Whole length of the packet at the start of the buffer, 0 while its length byte has not
        /// come yet, -1 for an unknown id.
        /// </summary>
        private int PacketLength()
        {
            switch (buffer[1])
            {
                case 0x01: return 14;
                case 0x02: return 18;
                case 0x03: return buffer.Count < 3 ? 0 : 5 + buffer[2];
                case 0x04: return 18;
                case 0x05: return 30;
                default: return -1;
            }
        }

        protected virtual PacketType TypeOf(byte id)
        {
            switch (id)
            {
                case 0x01: return PacketType.PTU;
                case 0x02: return PacketType.GPS;
                case 0x03: return PacketType.XDATA;
                case 0x04: return PacketType.PTUX;
                default: return PacketType.GPSX;
            }
        }

        /// <summary>
        /// CRC-16/CCITT: polynomial 0x1021, initial value 0x1D0F, not reflected, no final xor.
        /// </summary>
        private static ushort Crc16(IList<byte> data, int count)
        {
            ushort crc = 0x1D0F;
            for (int i = 0; i < count; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }
    }
}
