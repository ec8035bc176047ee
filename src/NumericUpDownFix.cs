using System;
using System.Windows.Forms;

namespace SkySonde_Server
{
    /// <summary>
    /// NumericUpDown whose mouse wheel moves by one Increment a notch, rather than by the system's
    /// scroll-lines count.
    /// </summary>
    public class NumericUpDownFix : NumericUpDown
    {
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (e is HandledMouseEventArgs handledArgs)
            {
                handledArgs.Handled = true;
            }
            decimal newValue = Value + Increment * (e.Delta / SystemInformation.MouseWheelScrollDelta);
            Value = Math.Max(Minimum, Math.Min(Maximum, newValue));
        }
    }
}
