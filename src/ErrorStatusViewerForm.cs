/*
 * Read-only text window that adds each message line at the end, in red for errors. Calls from
 * other threads are posted to the window's own thread.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SkySonde_Server
{
    /// <summary>
    /// Lists every status and error message, errors in red.
    /// </summary>
    public partial class ErrorStatusViewerForm : Form
    {
        public ErrorStatusViewerForm()
        {
            InitializeComponent();
        }

        public void AddMessage(string line, bool isError)
        {
            // Without a window handle there is no thread to post to, so the line is written
            // straight away.
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new UsefulDelegates.ReportMessageBoolDelegate(AddMessage), new object[] { line, isError });
                return;
            }
            // Moving the caret to the end first makes the colour apply only to the appended line.
            richTextBoxMessages.SelectionStart = richTextBoxMessages.TextLength;
            richTextBoxMessages.SelectionColor = isError ? Color.Red : richTextBoxMessages.ForeColor;
            richTextBoxMessages.AppendText(line);
            richTextBoxMessages.ScrollToCaret();
        }
    }
}
