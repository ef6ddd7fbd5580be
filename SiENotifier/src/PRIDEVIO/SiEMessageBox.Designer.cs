using Microsoft.Win32;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography;
using System.Windows.Forms;
namespace PRIDEVIO
{
	public partial class SiEMessageBox : Form
	{
		private IContainer components;
		private Button OkButton;
		private Label MessageLabel;
		private Button NoButton;
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PRIDEVIO.SiEMessageBox));
			this.OkButton = new Button();
			this.MessageLabel = new Label();
			this.NoButton = new Button();
			base.SuspendLayout();
			this.OkButton.Location = new System.Drawing.Point(131, 58);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(75, 23);
			this.OkButton.TabIndex = 0;
			this.OkButton.Text = "button1";
			this.OkButton.UseVisualStyleBackColor = true;
			this.OkButton.Click += new EventHandler(this.OkButton_Click);
			this.OkButton.KeyPress += new KeyPressEventHandler(this.OkButton_KeyPress);
			this.MessageLabel.BackColor = System.Drawing.Color.Transparent;
			this.MessageLabel.Location = new System.Drawing.Point(12, 9);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(313, 46);
			this.MessageLabel.TabIndex = 1;
			this.MessageLabel.Text = "label1";
			this.NoButton.Location = new System.Drawing.Point(227, 58);
			this.NoButton.Name = "NoButton";
			this.NoButton.Size = new System.Drawing.Size(75, 23);
			this.NoButton.TabIndex = 2;
			this.NoButton.Text = "No";
			this.NoButton.UseVisualStyleBackColor = true;
			this.NoButton.Click += new EventHandler(this.CancelButton_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(337, 89);
			base.Controls.Add(this.NoButton);
			base.Controls.Add(this.OkButton);
			base.Controls.Add(this.MessageLabel);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "SiEMessageBox";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "SiEMessageBox";
			base.Load += new EventHandler(this.SiEMessageBox_Load);
			base.ResumeLayout(false);
		}
	}
}
