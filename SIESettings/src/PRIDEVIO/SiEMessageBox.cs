/*
 * A modal message box with translated captions and either a single OK button or a Yes/No pair,
 * whose OK and No buttons return DialogResult.Yes and DialogResult.No. The static Show overloads
 * build a box, set its caption, button texts and message, show it modally and dispose it once it
 * has closed. Choosing YesNo makes the No button visible and moves both buttons and the message
 * label with RearengeButtons.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Languages;

#endregion

namespace PRIDEVIO
{
    public class SiEMessageBox : Form
    {
        private IContainer components;
        private Button OkButton;
        private Label MessageLabel;
        private Button NoButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SiEMessageBox));
            this.OkButton = new System.Windows.Forms.Button();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.NoButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(131, 58);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 0;
            this.OkButton.Text = "button1";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            this.OkButton.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OkButton_KeyPress);
            // 
            // MessageLabel
            // 
            this.MessageLabel.BackColor = System.Drawing.Color.Transparent;
            this.MessageLabel.Location = new System.Drawing.Point(12, 9);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(313, 46);
            this.MessageLabel.TabIndex = 1;
            this.MessageLabel.Text = "label1";
            // 
            // NoButton
            // 
            this.NoButton.Location = new System.Drawing.Point(227, 58);
            this.NoButton.Name = "NoButton";
            this.NoButton.Size = new System.Drawing.Size(75, 23);
            this.NoButton.TabIndex = 2;
            this.NoButton.Text = "No";
            this.NoButton.UseVisualStyleBackColor = true;
            this.NoButton.Click += CancelButton_Click;
            // 
            // SiEMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(337, 89);
            this.Controls.Add(this.NoButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.MessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SiEMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SiEMessageBox";
            this.Load += new System.EventHandler(this.SiEMessageBox_Load);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Button values other than OK and YesNo leave the designer layout, with the No button
        /// visible.
        /// </summary>
        public SiEMessageBox(MessageBoxButtons buttons, Icon icon)
        {
            InitializeComponent();
            Icon = icon;
            if (buttons == MessageBoxButtons.OK)
            {
                NoButton.Visible = false;
            }
            else
            {
                if (buttons == MessageBoxButtons.YesNo)
                {
                    NoButton.Visible = true;
                    RearengeButtons();
                }
            }

        }
        /// <summary>
        /// Places the buttons on each side of the form's horizontal middle with a 4-pixel gap: with
        /// a Width of 343, xMiddle is 171, so OK goes to x 94 and No to x 173; each button rises by
        /// 75 / 6 = 12 pixels (integer division) to y 46, and the label moves down 8.
        /// </summary>
        private void RearengeButtons()
        {
            int xMiddle = Width / 2;
            int hGap = xMiddle - OkButton.Width - 2;
            int vgap;
            vgap = OkButton.Location.Y - OkButton.Width / 6;
            OkButton.Location = new Point(hGap, vgap);
            hGap = xMiddle + 2;
            vgap = NoButton.Location.Y - NoButton.Width / 6;
            NoButton.Location = new Point(hGap, vgap);
            MessageLabel.Location = new Point(MessageLabel.Location.X, MessageLabel.Location.Y + 8);
        }
        public static DialogResult Show(string text, string title, MessageBoxButtons btns, MessageBoxIcon icn, Icon MainIcon)
        {
            LanguagesManager lngManager = LanguagesManager.GetInstance();

            SiEMessageBox msg = new SiEMessageBox(btns, MainIcon);
            // The caption comes from the translation table rather than from title, and only the OK
            // button gets a text.
            msg.Text = lngManager.Translate("SiEMessageBox", "Caption");
            msg.OkButton.Text = lngManager.Translate("SiEMessageBox", "Button");
            // A box created just above has no owner yet, so this takes the CenterScreen branch.
            if (msg.Owner != null)
            {
                msg.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                msg.StartPosition = FormStartPosition.CenterScreen;
            }
            msg.MessageLabel.Text = text;

            // The result is returned after the dialog closes, and the box is disposed whether or
            // not ShowDialog throws.
            try { return msg.ShowDialog(); } finally { msg.Dispose(); }
        }
        public static DialogResult Show(string text, string title, MessageBoxButtons btns, MessageBoxIcon icn,bool isDeleting, Icon MainIcon)
        {
            LanguagesManager lngManager = LanguagesManager.GetInstance();

            SiEMessageBox msg = new SiEMessageBox(btns, MainIcon);
            if (msg.Owner != null)
            {
                msg.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                msg.StartPosition = FormStartPosition.CenterScreen;
            }
            // This overload uses title as the caption and translates both Yes and No.
            msg.Text = title;
            msg.OkButton.Text = lngManager.Translate("SiEMessageBox", "Yes");
            msg.NoButton.Text = lngManager.Translate("SiEMessageBox", "No");
            msg.MessageLabel.Text = text;

            try { return msg.ShowDialog(); } finally { msg.Dispose(); }
        }
        /// <summary>
        /// Both short overloads show an OK-only box through the first Show overload.
        /// </summary>
        public static DialogResult Show(string text, Icon MainIcon)
        {
            return Show(text, "", MessageBoxButtons.OK, MessageBoxIcon.Information, MainIcon);
        }
        public static DialogResult Show(string text, string title, Icon MainIcon)
        {
            return Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Information, MainIcon);
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {
            // OK returns Yes even in an OK-only box, so callers of those overloads receive Yes.
            DialogResult = DialogResult.Yes;
            Close();
        }
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }
        private void OkButton_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape (27) closes without setting DialogResult, which a modal form reports as
            // Cancel.
            if (e.KeyChar == 27)
            {
                Close();
            }
        }


        private void SiEMessageBox_Load(object sender, System.EventArgs e)
        {

        }
    }
}
