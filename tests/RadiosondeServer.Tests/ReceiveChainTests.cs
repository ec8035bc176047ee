using System.Collections.Generic;
using System.Linq;
using SkySonde_Server.AudioModem;
using SkySonde_Server.RadiosondeByteProcessing;
using Xunit;

namespace RadiosondeServer.Tests
{
    /// <summary>
    /// The rules the receive chain rests on: 8N1 framing, packet framing, lengths and CRCs.
    /// </summary>
    public class ReceiveChainTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these lists start empty in every test.
        /// </summary>
        private readonly List<string> packets = new List<string>();
        private readonly List<string> errors = new List<string>();

        private void Feed(iMet1ByteProcessor processor, params byte[][] parts)
        {
            // The parts are flattened into one byte stream, so the processor is never told where
            // one packet ends.
            foreach (byte b in parts.SelectMany(part => part)) processor.ProcessByte(b);
        }

        private iMet1ByteProcessor IMet1Processor()
        {
            // The 2 passed here comes back as the index in every record, which the expected
            // strings check.
            return new iMet1ByteProcessor((type, packet, copy, index) => packets.Add(type + " " + index + " " + TestSignals.Hex(packet.ToArray())), null, errors.Add, 2);
        }

        [Fact]
        public void APacketFailingItsCrcIsReportedAndAPacketThatBeganInsideItIsKept()
        {
            // A PTU cut off after three of its bytes: its 14 bytes take in the start of the GPS.
            Feed(IMet1Processor(), new byte[] { 0x01, 0x01, 9, 9, 9 }, TestSignals.GPS, TestSignals.PTU);

            // One error for the cut PTU, yet the GPS inside its claimed bytes is still found, so
            // the search must restart within the failed packet.
            Assert.Single(errors);
            Assert.Equal(new[] { "GPS 2 " + TestSignals.Hex(TestSignals.GPS), "PTU 2 " + TestSignals.Hex(TestSignals.PTU) }, packets);
        }

        [Fact]
        public void XdataTakesItsLengthFromItsThirdByteAndOtherPacketsFromTheirId()
        {
            // Third byte 0: an XDATA with nothing after its length byte still counts as a packet.
            byte[] empty = TestSignals.Packet(0x03, 0);
            // Third byte 20, followed by the 20 bytes 100 to 119.
            byte[] long20 = TestSignals.Packet(0x03, new byte[] { 20 }.Concat(Enumerable.Range(100, 20).Select(i => (byte)i)).ToArray());
            byte[] ptux = TestSignals.Packet(0x04, new byte[14]);

            Feed(IMet1Processor(), empty, long20, ptux, TestSignals.GPSX);

            Assert.Equal(new[] { "XDATA 2 " + TestSignals.Hex(empty), "XDATA 2 " + TestSignals.Hex(long20), "PTUX 2 " + TestSignals.Hex(ptux), "GPSX 2 " + TestSignals.Hex(TestSignals.GPSX) }, packets);
            Assert.Empty(errors);
        }

        [Fact]
        public void NoiseAndUnknownIdsBetweenPacketsAreSkippedAndIMet54PacketsKeepTheirOwnType()
        {
            // The subclass reports every packet as IMET_54 instead of PTU or GPSX.
            iMet1ByteProcessor iMet54 = new iMet54ByteProcessor((type, packet, copy, index) => packets.Add(type + " " + index + " " + TestSignals.Hex(packet.ToArray())), null, errors.Add, 1);

            // Stray bytes, and 0x01 followed by an id the processor doesn't know, must be skipped
            // without any error being reported.
            Feed(iMet54, new byte[] { 0x55, 0x01, 0x09 }, TestSignals.PTU, new byte[] { 0x01, 0x07 }, TestSignals.GPSX);

            Assert.Equal(new[] { "IMET_54 1 " + TestSignals.Hex(TestSignals.PTU), "IMET_54 1 " + TestSignals.Hex(TestSignals.GPSX) }, packets);
            Assert.Empty(errors);
        }

        [Fact]
        public void TheUartReadsLeastSignificantBitFirstAndDropsAByteWithoutItsStopBit()
        {
            const int samplesPerBit = 26;
            SoftwareUART uart = new SoftwareUART(samplesPerBit);
            List<byte> received = new List<byte>();
            // Idle, a byte 0xA5 whose stop bit is 0, idle, then 0x3C framed right.
            int[] bits = new[] { 1, 1, 0, 1, 0, 1, 0, 0, 1, 0, 1, 0, 1, 1, 0, 0, 0, 1, 1, 1, 1, 0, 0, 1, 1 };
            foreach (int bit in bits)
            {
                for (int i = 0; i < samplesPerBit; i++)
                {
                    byte data = 0;
                    if (uart.AddDemodSample((byte)bit, ref data)) received.Add(data);
                }
            }

            // The byte with a 0 stop bit yields nothing, and the UART still frames the next start
            // bit.
            Assert.Equal(new byte[] { 0x3C }, received);
        }
    }
}
