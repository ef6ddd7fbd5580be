using System;
using System.Drawing;
using System.Windows.Forms;
using Languages;

namespace PRIDEVIO
{
    /// <summary>
    /// The notice shown when a device without a description is checked. Its "do not show again"
    /// sets the matching setting on the Settings page (MainForm.setcbShowNotice), saved by Apply there.
    /// </summary>
    public class OnCheckToolTip : Form
    {
        private readonly MainForm mainForm;
        private Label MessageLabel;
        private CheckBox cbDontShowAgain;
        private Button OkButton;

        /// <summary>
        /// The caller supplies the form whose setting the checkbox changes.
        /// </summary>
        public OnCheckToolTip(MainForm mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            LanguagesManager lm = LanguagesManager.GetInstance();
            Text = lm.Translate("OnCheckToolTip", "form_caption");
            MessageLabel.Text = lm.Translate("OnCheckToolTip", "message");
            cbDontShowAgain.Text = lm.Translate("OnCheckToolTip", "cb_dont_show_again");
            // The OK caption reuses the EditDescription translation key.
            OkButton.Text = lm.Translate("EditDescription", "form_btn_ok");
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Any close applies the checkbox, whether by OK, Enter or the title bar. An unchecked
            // box leaves the setting as it was.
            if (cbDontShowAgain.Checked)
                mainForm.setcbShowNotice(true);
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            MessageLabel = new Label();
            cbDontShowAgain = new CheckBox();
            OkButton = new Button();
            SuspendLayout();
            MessageLabel.Location = new Point(12, 12);
            MessageLabel.Size = new Size(336, 48);
            cbDontShowAgain.AutoSize = true;
            cbDontShowAgain.Location = new Point(12, 68);
            OkButton.DialogResult = DialogResult.OK;
            OkButton.Location = new Point(273, 64);
            OkButton.Size = new Size(75, 23);
            AcceptButton = OkButton;
            ClientSize = new Size(360, 99);
            Controls.Add(MessageLabel);
            Controls.Add(cbDontShowAgain);
            Controls.Add(OkButton);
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
