/*
 * Shows a small modal dialog with a message, a translated OK or Yes button and an optional No
 * button. Each static Show overload builds the form, sets its texts through LanguagesManager, runs
 * ShowDialog and disposes the form. OK yields Yes, No yields No, and Escape on the OK button
 * closes the dialog with Cancel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace PRIDEVIO
{
	/// <summary>
	/// Summary description for SiMessageBox.
	/// </summary>
	public partial class SiEMessageBox : Form
	{

		public SiEMessageBox(MessageBoxButtons buttons, System.Drawing.Icon icon)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Icon = icon;
			// Any buttons value other than OK or YesNo leaves the No button visible at its
			// designer position, with no rearranging.
			if (buttons == MessageBoxButtons.OK)
			{
				this.NoButton.Visible = false;
			}
			else if (buttons == MessageBoxButtons.YesNo)
			{
				this.NoButton.Visible = true;
				RearengeButtons();			
			}
		}

		/// <summary>
		/// Places OK just left of the form's horizontal center and No just right of it, with a 4
		/// pixel gap. Both buttons move up by a sixth of their width and the label moves down 8
		/// pixels. If Width were 353, the center is 176, OK goes to x=99, No goes to x=178, and y
		/// goes from 58 to 46.
		/// </summary>
		private void RearengeButtons()
		{
			// Center of the form
			int center_of_form = this.Width / 2;

			// Set Right Value of OkButton
			int right_of_ok = center_of_form - this.OkButton.Width-2;
			int top_of_ok_no = this.OkButton.Location.Y-(this.OkButton.Width/6);

			OkButton.Location = new System.Drawing.Point(right_of_ok, top_of_ok_no);

			// Set Left Value of NoButton
			int left_of_no = center_of_form +2;
			top_of_ok_no = this.NoButton.Location.Y - (this.NoButton.Width / 6);

			NoButton.Location = new System.Drawing.Point(left_of_no, top_of_ok_no);
			MessageLabel.Location = new System.Drawing.Point(MessageLabel.Location.X, MessageLabel.Location.Y + 8);

		}


		public static DialogResult Show(string text, string title, MessageBoxButtons btns, MessageBoxIcon icn, System.Drawing.Icon MainIcon)
		{
			Languages.LanguagesManager LM= Languages.LanguagesManager.GetInstance();

			SiEMessageBox msg = new SiEMessageBox(btns, MainIcon);
			// An empty or null title falls back to the translated caption.
			msg.Text = String.IsNullOrEmpty(title) ? LM.Translate("SiEMessageBox", "Caption") : title;
			msg.OkButton.Text = LM.Translate("SiEMessageBox", "Button");
			if (msg.Owner != null)
			{
				msg.StartPosition = FormStartPosition.CenterParent;
			}
			else
			{
				msg.StartPosition = FormStartPosition.CenterScreen;
			}
			msg.MessageLabel.Text = text;

			// ShowDialog does not dispose the form, so finally disposes it after the result is
			// read.
			try { return msg.ShowDialog(); } finally { msg.Dispose(); }
		}
		public static DialogResult Show(string text, string title, MessageBoxButtons btns, MessageBoxIcon icn, bool isDeleting, System.Drawing.Icon MainIcon)
		{
			Languages.LanguagesManager LM = Languages.LanguagesManager.GetInstance();

			SiEMessageBox msg = new SiEMessageBox(btns, MainIcon);

			if (msg.Owner != null)
			{
				msg.StartPosition = FormStartPosition.CenterParent;
			}
			else
			{
				msg.StartPosition = FormStartPosition.CenterScreen;
			}
			// Unlike the other overload, the title is used as given, with no translated fallback.
			msg.Text = title;
			msg.OkButton.Text = LM.Translate("SiEMessageBox", "Yes");
			msg.NoButton.Text = LM.Translate("SiEMessageBox", "No");
			msg.MessageLabel.Text = text;
			try { return msg.ShowDialog(); } finally { msg.Dispose(); }
		}

		public static DialogResult Show(string text, System.Drawing.Icon MainIcon)
		{
			// Passes an empty title, so the translated default caption is used.
			return Show(text, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MainIcon);
		}

		public static DialogResult Show(string text, string title, System.Drawing.Icon MainIcon)
		{
			return Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MainIcon);
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Yes;
			Close();
		}
		
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.No;
			Close();
		}
		
		private void OkButton_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Escape)
			{
				Close();
			}
		}
		private void SiEMessageBox_Load(object sender, EventArgs e)
		{
		}
	}
}
