using System;
using System.Drawing;
using System.Windows.Forms;
using Languages;

namespace PRIDEVIO
{
    /// <summary>
    /// Edits a device's user description. OK stores it in the service (PUT:DESCRIPTION, through
    /// UsbDeviceRegistry.Update) and only then on the device; a refusal is shown and the dialog stays.
    /// </summary>
    public class EditUsbDescription : Form
    {
        private readonly UsbDevice device;
        private Label DescriptionLabel;
        private TextBox DescriptionTextBox;
        private Button OkButton;
        private Button MyCancelButton;

        public EditUsbDescription(UsbDevice device)
        {
            this.device = device;
            InitializeComponent();
            LanguagesManager lm = LanguagesManager.GetInstance();
            Text = lm.Translate("EditDescription", "form_caption");
            DescriptionLabel.Text = lm.Translate("EditDescription", "label_description");
            OkButton.Text = lm.Translate("EditDescription", "form_btn_ok");
            MyCancelButton.Text = lm.Translate("EditDescription", "form_btn_cancel");
            DescriptionTextBox.Text = device.UserDescription;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            UsbDevice changed = device.Clone();
            changed.UserDescription = DescriptionTextBox.Text.Trim();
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

        private void InitializeComponent()
        {
            DescriptionLabel = new Label();
            DescriptionTextBox = new TextBox();
            OkButton = new Button();
            MyCancelButton = new Button();
            SuspendLayout();
            DescriptionLabel.AutoSize = true;
            DescriptionLabel.Location = new Point(12, 15);
            DescriptionTextBox.Location = new Point(12, 34);
            DescriptionTextBox.MaxLength = 128;
            DescriptionTextBox.Size = new Size(336, 20);
            OkButton.Location = new Point(192, 66);
            OkButton.Size = new Size(75, 23);
            OkButton.Click += new EventHandler(OkButton_Click);
            MyCancelButton.DialogResult = DialogResult.Cancel;
            MyCancelButton.Location = new Point(273, 66);
            MyCancelButton.Size = new Size(75, 23);
            AcceptButton = OkButton;
            CancelButton = MyCancelButton;
            ClientSize = new Size(360, 101);
            Controls.Add(DescriptionLabel);
            Controls.Add(DescriptionTextBox);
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
