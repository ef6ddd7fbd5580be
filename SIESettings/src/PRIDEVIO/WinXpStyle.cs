using System;
using System.Windows.Forms;

namespace PRIDEVIO
{
    /// <summary>
    /// Gives a form's buttons, check boxes and group boxes of standard style the system look when
    /// the form loads. Controls set to another style, such as the flat tab buttons, stay as they are.
    /// </summary>
    public static class WinXpStyle
    {
        public static void FormLoad(object sender, EventArgs e, Form form)
        {
            UseSystemStyle(form.Controls);
        }

        private static void UseSystemStyle(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                ButtonBase button = control as ButtonBase;
                GroupBox group = control as GroupBox;
                if (button != null && button.FlatStyle == FlatStyle.Standard)
                    button.FlatStyle = FlatStyle.System;
                else if (group != null && group.FlatStyle == FlatStyle.Standard)
                    group.FlatStyle = FlatStyle.System;
                UseSystemStyle(control.Controls);
            }
        }
    }
}
