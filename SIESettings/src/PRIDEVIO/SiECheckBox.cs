using System;
using System.Windows.Forms;

namespace PRIDEVIO
{
    /// <summary>
    /// A tab button of the main window. Its four-image list holds the states in the order 0
    /// disabled, 1 normal, 2 mouse over, 3 pressed, and the image shown follows the state.
    /// </summary>
    public class SiECheckBox : CheckBox
    {
        private bool mouseOver;

        private void ShowState()
        {
            ImageIndex = !Enabled ? 0 : Checked ? 3 : mouseOver ? 2 : 1;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ShowState();
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            ShowState();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ShowState();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            mouseOver = true;
            base.OnMouseEnter(e);
            ShowState();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mouseOver = false;
            base.OnMouseLeave(e);
            ShowState();
        }
    }
}
