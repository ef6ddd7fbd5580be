using System;
using System.Windows.Forms;
using Languages;

namespace PRIDEVIO
{
    /// <summary>
    /// Serial entry. OK hands the serial to LicenseManager.SetAppSerial: an accepted serial closes
    /// the dialog, a refused one is told and the dialog stays. getRegSuccess() tells the outcome.
    /// </summary>
    public class RegisterApplication : TextDialog
    {
        private bool registered;

        public RegisterApplication()
            : base("RegisterApplication", "form_caption", "label_serial")
        {
        }

        public bool getRegSuccess()
        {
            return registered;
        }

        protected override void OkButton_Click(object sender, EventArgs e)
        {
            LanguagesManager lm = LanguagesManager.GetInstance();
            registered = LicenseManager.SetAppSerial(EntryTextBox.Text.Trim());
            if (!registered)
            {
                SiEMessageBox.Show(lm.Translate("RegisterApplication", "message_refused"), "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MainForm.MainProjectIcon);
                return;
            }
            SiEMessageBox.Show(lm.Translate("RegisterApplication", "message_registered"), MainForm.MainProjectIcon);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
