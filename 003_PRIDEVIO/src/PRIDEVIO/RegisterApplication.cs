using System;
using System.Drawing;
using System.Windows.Forms;
using Languages;

namespace PRIDEVIO
{
    /// <summary>
    /// Serial entry. OK hands the serial to LicenseManager.SetAppSerial: an accepted serial closes
    /// the dialog, a refused one is told and the dialog stays. getRegSuccess() tells the outcome.
    /// </summary>
    public class RegisterApplication : Form
    {
        private bool registered;
        private Label SerialLabel;
        private TextBox SerialTextBox;
        private Button OkButton;
        private Button MyCancelButton;

        public RegisterApplication()
        {
            InitializeComponent();
            LanguagesManager lm = LanguagesManager.GetInstance();
            Text = lm.Translate("RegisterApplication", "form_caption");
            SerialLabel.Text = lm.Translate("RegisterApplication", "label_serial");
            OkButton.Text = lm.Translate("EditDescription", "form_btn_ok");
            MyCancelButton.Text = lm.Translate("EditDescription", "form_btn_cancel");
        }

        public bool getRegSuccess()
        {
            return registered;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            LanguagesManager lm = LanguagesManager.GetInstance();
            registered = LicenseManager.SetAppSerial(SerialTextBox.Text.Trim());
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

        private void InitializeComponent()
        {
            SerialLabel = new Label();
            SerialTextBox = new TextBox();
            OkButton = new Button();
            MyCancelButton = new Button();
            SuspendLayout();
            SerialLabel.AutoSize = true;
            SerialLabel.Location = new Point(12, 15);
            SerialTextBox.Location = new Point(12, 34);
            SerialTextBox.Size = new Size(336, 20);
            OkButton.Location = new Point(192, 66);
            OkButton.Size = new Size(75, 23);
            OkButton.Click += new EventHandler(OkButton_Click);
            MyCancelButton.DialogResult = DialogResult.Cancel;
            MyCancelButton.Location = new Point(273, 66);
            MyCancelButton.Size = new Size(75, 23);
            AcceptButton = OkButton;
            CancelButton = MyCancelButton;
            ClientSize = new Size(360, 101);
            Controls.Add(SerialLabel);
            Controls.Add(SerialTextBox);
            Controls.Add(OkButton);
            Controls.Add(MyCancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = MainForm.MainProjectIcon;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
