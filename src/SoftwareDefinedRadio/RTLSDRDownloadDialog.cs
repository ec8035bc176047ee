using System.Windows.Forms;

namespace SkySonde_Server.SoftwareDefinedRadio
{
    /// <summary>
    /// Says that the RTL-SDR driver rtlsdr.dll is missing and where to get it.
    /// </summary>
    public partial class RTLSDRDownloadDialog : Form
    {
        public RTLSDRDownloadDialog()
        {
            InitializeComponent();
        }
    }
}
