using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PRIDEVIO 
{
	partial class MainForm 
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panel2 = new System.Windows.Forms.Panel();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pictureBoxMenuBackground = new System.Windows.Forms.PictureBox();
            this.pictureHeadBlack = new System.Windows.Forms.PictureBox();
            this.imageListDevicesButton = new System.Windows.Forms.ImageList(this.components);
            this.imageListAboutButton = new System.Windows.Forms.ImageList(this.components);
            this.imageListSettingsButton = new System.Windows.Forms.ImageList(this.components);
            this.imageListReportingButton = new System.Windows.Forms.ImageList(this.components);
            this.timerRefreshAdds = new System.Windows.Forms.Timer(this.components);
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMenuBackground)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeadBlack)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListAboutButton
            // 
            this.imageListAboutButton.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAboutButton.ImageStream")));
            this.imageListAboutButton.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListAboutButton.Images.SetKeyName(0, "about_disabled.bmp");
            this.imageListAboutButton.Images.SetKeyName(1, "about_normal.bmp");
            this.imageListAboutButton.Images.SetKeyName(2, "about_over.bmp");
            this.imageListAboutButton.Images.SetKeyName(3, "about_pressed.bmp");
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Location = new System.Drawing.Point(2, 89);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(580, 502);
            this.panel2.TabIndex = 1;
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowNavigation = false;
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(378, 2);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(1800, 78);
            this.webBrowser1.TabIndex = 2;
            this.webBrowser1.Url = new System.Uri("about:blank", System.UriKind.Absolute);
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            // 
            // panel3
            // 
            this.panel3.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.panel3.BackColor = System.Drawing.SystemColors.Control;
            this.panel3.Controls.Add(this.pictureBox1);
            this.panel3.Controls.Add(this.btnApply);
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Location = new System.Drawing.Point(2, 592);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(580, 43);
            this.panel3.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(5, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(135, 34);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.AutoSize = true;
            this.btnApply.Location = new System.Drawing.Point(423, 8);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(77, 25);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Apply3";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(504, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(71, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panel4
            // 
            this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel4.Controls.Add(this.webBrowser1);
            this.panel4.Controls.Add(this.pictureBoxMenuBackground);
            this.panel4.Controls.Add(this.pictureHeadBlack);
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(583, 86);
            this.panel4.TabIndex = 3;
            // 
            // pictureBoxMenuBackground
            // 
            this.pictureBoxMenuBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxMenuBackground.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxMenuBackground.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxMenuBackground.Image")));
            this.pictureBoxMenuBackground.Location = new System.Drawing.Point(378, 2);
            this.pictureBoxMenuBackground.Name = "pictureBoxMenuBackground";
            this.pictureBoxMenuBackground.Size = new System.Drawing.Size(316, 78);
            this.pictureBoxMenuBackground.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxMenuBackground.TabIndex = 1;
            this.pictureBoxMenuBackground.TabStop = false;
            // 
            // pictureHeadBlack
            // 
            this.pictureHeadBlack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureHeadBlack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureHeadBlack.Image = ((System.Drawing.Image)(resources.GetObject("pictureHeadBlack.Image")));
            this.pictureHeadBlack.Location = new System.Drawing.Point(0, 0);
            this.pictureHeadBlack.Margin = new System.Windows.Forms.Padding(0);
            this.pictureHeadBlack.Name = "pictureHeadBlack";
            this.pictureHeadBlack.Size = new System.Drawing.Size(583, 2);
            this.pictureHeadBlack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureHeadBlack.TabIndex = 0;
            this.pictureHeadBlack.TabStop = false;
            // 
            // imageListDevicesButton
            // 
            this.imageListDevicesButton.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDevicesButton.ImageStream")));
            this.imageListDevicesButton.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDevicesButton.Images.SetKeyName(0, "devices_disabled.bmp");
            this.imageListDevicesButton.Images.SetKeyName(1, "devices_normal.bmp");
            this.imageListDevicesButton.Images.SetKeyName(2, "devices_over.bmp");
            this.imageListDevicesButton.Images.SetKeyName(3, "devices_pressed.bmp");
            // 
            // imageListSettingsButton
            // 
            this.imageListSettingsButton.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSettingsButton.ImageStream")));
            this.imageListSettingsButton.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSettingsButton.Images.SetKeyName(0, "settings_disabled.bmp");
            this.imageListSettingsButton.Images.SetKeyName(1, "settings_normal.bmp");
            this.imageListSettingsButton.Images.SetKeyName(2, "settings_over.bmp");
            this.imageListSettingsButton.Images.SetKeyName(3, "settings_pressed.bmp");
            // 
            // imageListReportingButton
            // 
            this.imageListReportingButton.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListReportingButton.ImageStream")));
            this.imageListReportingButton.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListReportingButton.Images.SetKeyName(0, "reporting_disabled.bmp");
            this.imageListReportingButton.Images.SetKeyName(1, "reporting_normal.bmp");
            this.imageListReportingButton.Images.SetKeyName(2, "reporting_over.bmp");
            this.imageListReportingButton.Images.SetKeyName(3, "reporting_pressed.bmp");
            // 
            // timerRefreshAdds
            // 
            this.timerRefreshAdds.Interval = 5000;
            this.timerRefreshAdds.Tick += new System.EventHandler(this.timerRefreshAdds_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(582, 636);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(590, 500);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Secure it Easy";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.VisibleChanged += new System.EventHandler(this.mainForm_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMenuBackground)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeadBlack)).EndInit();
            this.ResumeLayout(false);

		}
		
		Panel panel2;

		Panel panel3;
		
		Panel panel4;
		
		CheckBox[] userCheckBoxes;
		
		UserControl[] userControls;
		
		int currentVisibleControl;

		Button btnApply;

		Button btnCancel;

		ImageList imageListDevicesButton;
		
		ImageList imageListReportingButton;
		
		ImageList imageListSettingsButton;

		ImageList imageListAboutButton;

		PictureBox pictureHeadBlack;

		PictureBox pictureBoxMenuBackground;

		public static bool WasExpired;
		
		private PictureBox pictureBox1;

		private WebBrowser webBrowser1;

        private System.Windows.Forms.Timer timerRefreshAdds;

		private Label deviceLabel;
		private Label settingsLabel;
		private Label reportingLabel;
		private Label aboutLabel;
	}
}
