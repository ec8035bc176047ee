namespace SkySonde_Server.AudioModem
{
    /// <summary>
    /// Asynchronous 8N1 receiver fed one demodulated bit sample at a time: the line idles at 1, a
    /// fall to 0 starts a byte, each bit is read in the middle of its period, least significant bit
    /// first, and the byte is handed out only when its stop bit is 1.
    /// </summary>
    public class SoftwareUART
    {
        private readonly int samplesPerBit;
        private byte previousSample = 1;
        private bool receiving;
        private int sampleCount;
        private int bitIndex;
        private byte shiftRegister;

        public SoftwareUART(int samplesPerBit)
        {
            this.samplesPerBit = samplesPerBit;
        }

        /// <summary>
        /// Returns true when a byte is complete, with the byte in data.
        /// </summary>
        public bool AddDemodSample(byte bit, ref byte data)
        {
            bool byteReady = false;
            if (!receiving)
            {
                if (previousSample == 1 && bit == 0)
                {
                    // The start bit's middle is half a period on; each later bit a whole period after that.
                    receiving = true;
                    sampleCount = samplesPerBit / 2;
                    bitIndex = -1;
                    shiftRegister = 0;
                }
            }
            else if (++sampleCount == samplesPerBit)
            {
                sampleCount = 0;
                if (bitIndex < 0 && bit != 0)
                {
                    // The start bit did not last: a glitch, not a byte.
                    receiving = false;
                }
                else if (bitIndex < 8)
                {
                    if (bitIndex >= 0 && bit != 0) shiftRegister |= (byte)(1 << bitIndex);
                    bitIndex++;
                }
                else
                {
                    // Stop bit: a framing error drops the byte and waits for the next start.
                    receiving = false;
                    if (bit != 0)
                    {
                        data = shiftRegister;
                        byteReady = true;
                    }
                }
            }
            previousSample = bit;
            return byteReady;
        }
    }
}
