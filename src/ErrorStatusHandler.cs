using System;
using System.Collections.Generic;

namespace SkySonde_Server
{
    /// <summary>
    /// Collects every status and error message, hands each on as one line with its time to the
    /// main window's callbacks, and to the viewer window when it is open. Called from any thread.
    /// </summary>
    public static class ErrorStatusHandler
    {
        public static UsefulDelegates.ReportMessageDelegate CallbackShowStatusMessage { get; set; }
        public static UsefulDelegates.ReportMessageDelegate CallbackShowErrorMessage { get; set; }

        private static readonly List<KeyValuePair<string, bool>> messages = new List<KeyValuePair<string, bool>>();
        private static ErrorStatusViewerForm viewerForm;

        public static void ReportStatus(string message)
        {
            Report(message, false);
        }

        public static void ReportError(string message)
        {
            Report(message, true);
        }

        private static void Report(string message, bool isError)
        {
            string line = DateTime.Now.ToString("HH:mm:ss.fff") + (isError ? " ERROR: " : " ") + message + Environment.NewLine;
            ErrorStatusViewerForm viewer;
            lock (messages)
            {
                messages.Add(new KeyValuePair<string, bool>(line, isError));
                viewer = viewerForm;
            }
            if (isError)
            {
                CallbackShowErrorMessage?.Invoke(line);
            }
            else
            {
                CallbackShowStatusMessage?.Invoke(line);
            }
            viewer?.AddMessage(line, isError);
        }

        /// <summary>
        /// Opens the viewer window with every message so far, or hides it.
        /// </summary>
        public static void ShowViewerForm(bool show)
        {
            lock (messages)
            {
                if (viewerForm == null || viewerForm.IsDisposed)
                {
                    // Shown before it is filled, so that the errors take their colour.
                    viewerForm = new ErrorStatusViewerForm();
                    viewerForm.Show();
                    foreach (KeyValuePair<string, bool> message in messages)
                    {
                        viewerForm.AddMessage(message.Key, message.Value);
                    }
                }
            }
            if (show)
            {
                viewerForm.Show();
                viewerForm.BringToFront();
            }
            else
            {
                viewerForm.Hide();
            }
        }

        public static void Close()
        {
            lock (messages)
            {
                viewerForm?.Close();
                viewerForm = null;
            }
        }
    }
}
