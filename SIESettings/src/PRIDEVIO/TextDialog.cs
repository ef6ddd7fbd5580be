using System;
using System.Drawing;
using System.Windows.Forms;
using Languages;

namespace PRIDEVIO
{
    /// <summary>
    /// A dialog that asks for one line of text: its caption, a label, the text box, OK and Cancel.
    /// What OK does is the subclass's (EditUsbDescription, RegisterApplication).
    /// </summary>
    public abstract class TextDialog : Form
    {
        protected Label PromptLabel;
        protected TextBox EntryTextBox;
        protected Button OkButton;
        protected Button MyCancelButton;

        protected TextDialog(string group, string captionItem, string promptItem)
        {
            InitializeComponent();
            LanguagesManager lm = LanguagesManager.GetInstance();
            Text = lm.Translate(group, captionItem);
            PromptLabel.Text = lm.Translate(group, promptItem);
            // The OK and Cancel texts always come from the EditDescription section, whatever group
            // the subclass passes.
            OkButton.Text = lm.Translate("EditDescription", "form_btn_ok");
            MyCancelButton.Text = lm.Translate("EditDescription", "form_btn_cancel");
        }

        /// <summary>
        /// Cancel closes through its DialogResult. OK does nothing by itself, so the subclass has
        /// to set DialogResult or close the form.
        /// </summary>
        protected abstract void OkButton_Click(object sender, EventArgs e);

        private void InitializeComponent()
        {
            PromptLabel = new Label();
            EntryTextBox = new TextBox();
            OkButton = new Button();
            MyCancelButton = new Button();
            SuspendLayout();
            PromptLabel.AutoSize = true;
            PromptLabel.Location = new Point(12, 15);
            EntryTextBox.Location = new Point(12, 34);
            EntryTextBox.Size = new Size(336, 20);
            OkButton.Location = new Point(192, 66);
            OkButton.Size = new Size(75, 23);
            OkButton.Click += new EventHandler(OkButton_Click);
            MyCancelButton.DialogResult = DialogResult.Cancel;
            MyCancelButton.Location = new Point(273, 66);
            MyCancelButton.Size = new Size(75, 23);
            AcceptButton = OkButton;
            CancelButton = MyCancelButton;
            ClientSize = new Size(360, 101);
            Controls.Add(PromptLabel);
            Controls.Add(EntryTextBox);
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
