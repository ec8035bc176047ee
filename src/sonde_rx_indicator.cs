using System;
using System.Drawing;
using System.Windows.Forms;

namespace SkySonde_Server
{
    /// <summary>
    /// One light per packet type, lit while a packet of that type came in the last moments. The
    /// got... calls come on the receiver's thread; the window's timer redraws the lights.
    /// </summary>
    public partial class sonde_rx_indicator : UserControl
    {
        private const int LitMilliseconds = 2000;
        private readonly Label[] lights;
        private readonly long[] lastPacketTicks = new long[6];

        public sonde_rx_indicator()
        {
            InitializeComponent();
            lights = new Label[] { labelPTU, labelPTUX, labelGPS, labelGPSX, labelXDATA, labelIMET54 };
        }

        public void gotPTU() { Got(0); }
        public void gotPTUX() { Got(1); }
        public void gotGPS() { Got(2); }
        public void gotGPSX() { Got(3); }
        public void gotXDATA() { Got(4); }
        public void gotIMET54() { Got(5); }

        private void Got(int light)
        {
            lastPacketTicks[light] = DateTime.UtcNow.Ticks;
        }

        private void timerLights_Tick(object sender, EventArgs e)
        {
            long now = DateTime.UtcNow.Ticks;
            for (int i = 0; i < lights.Length; i++)
            {
                bool lit = now - lastPacketTicks[i] < LitMilliseconds * TimeSpan.TicksPerMillisecond;
                lights[i].BackColor = lit ? Color.LimeGreen : Color.DarkGray;
            }
        }
    }
}
