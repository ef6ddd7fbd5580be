using System;
using System.Windows.Forms;
using Languages;

namespace PRIDEVIO
{
    /// <summary>
    /// Edits a device's user description. OK stores it in the service (PUT:DESCRIPTION, through
    /// UsbDeviceRegistry.Update) and only then on the device; a refusal is shown and the dialog stays.
    /// </summary>
    public class EditUsbDescription : TextDialog
    {
        private readonly UsbDevice device;

        public EditUsbDescription(UsbDevice device)
            : base("EditDescription", "form_caption", "label_description")
        {
            this.device = device;
            EntryTextBox.MaxLength = 128;
            EntryTextBox.Text = device.UserDescription;
        }

        protected override void OkButton_Click(object sender, EventArgs e)
        {
            UsbDevice changed = device.Clone();
            changed.UserDescription = EntryTextBox.Text.Trim();
            if (!new UsbDeviceRegistry().Update(changed))
            {
                SiEMessageBox.Show(LanguagesManager.GetInstance().Translate("Tab_general_settings", "message_failed_notifications"),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MainForm.MainProjectIcon);
                return;
            }
            device.UserDescription = changed.UserDescription;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
