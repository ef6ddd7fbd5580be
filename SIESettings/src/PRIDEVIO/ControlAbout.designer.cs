namespace PRIDEVIO
{
    partial class ControlAbout
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox eula_GroupBox;
        private System.Windows.Forms.RichTextBox EULABox;
        private System.Windows.Forms.GroupBox HelpGroupBox;
        private System.Windows.Forms.LinkLabel OnlineLinkLabel;
        private System.Windows.Forms.Button HelpButton;
        private System.Windows.Forms.LinkLabel FAQLinkLabel;
        private System.Windows.Forms.Button PurchaseButton;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAbout));
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.HelpGroupBox = new System.Windows.Forms.GroupBox();
            this.FAQLinkLabel = new System.Windows.Forms.LinkLabel();
            this.OnlineLinkLabel = new System.Windows.Forms.LinkLabel();
            this.HelpButton = new System.Windows.Forms.Button();
            this.eula_GroupBox = new System.Windows.Forms.GroupBox();
            this.EULABox = new System.Windows.Forms.RichTextBox();
            this.labelCopyRight = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.purchase_GroupBox = new System.Windows.Forms.GroupBox();
            this.PurchaseButton = new System.Windows.Forms.Button();
            this.EnterSerialButton = new System.Windows.Forms.Button();
            this.DaysRemainingLabel = new System.Windows.Forms.Label();
            this.VInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.labelAutoCheckForUpdates = new System.Windows.Forms.Label();
            this.cbAutoCheckForUpdates = new System.Windows.Forms.CheckBox();
            this.buttonCheckForUpdates = new System.Windows.Forms.Button();
            this.labelVersion = new System.Windows.Forms.Label();
            this.tabAbout = new System.Windows.Forms.TabControl();
            this.tabPageAbout.SuspendLayout();
            this.HelpGroupBox.SuspendLayout();
            this.eula_GroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.purchase_GroupBox.SuspendLayout();
            this.VInfoGroupBox.SuspendLayout();
            this.tabAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageAbout.Controls.Add(this.HelpGroupBox);
            this.tabPageAbout.Controls.Add(this.eula_GroupBox);
            this.tabPageAbout.Controls.Add(this.labelCopyRight);
            this.tabPageAbout.Controls.Add(this.pictureBox1);
            this.tabPageAbout.Controls.Add(this.purchase_GroupBox);
            this.tabPageAbout.Controls.Add(this.VInfoGroupBox);
            this.tabPageAbout.Location = new System.Drawing.Point(4, 22);
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAbout.Size = new System.Drawing.Size(573, 476);
            this.tabPageAbout.TabIndex = 0;
            this.tabPageAbout.Text = "About";
            this.tabPageAbout.Click += new System.EventHandler(this.tabPageAbout_Click);
            this.tabPageAbout.SizeChanged += new System.EventHandler(this.tabPageAbout_SizeChanged);
            // 
            // HelpGroupBox
            // 
            this.HelpGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.HelpGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.HelpGroupBox.Controls.Add(this.FAQLinkLabel);
            this.HelpGroupBox.Controls.Add(this.OnlineLinkLabel);
            this.HelpGroupBox.Controls.Add(this.HelpButton);
            this.HelpGroupBox.Location = new System.Drawing.Point(303, 12);
            this.HelpGroupBox.MinimumSize = new System.Drawing.Size(240, 94);
            this.HelpGroupBox.Name = "HelpGroupBox";
            this.HelpGroupBox.Size = new System.Drawing.Size(240, 94);
            this.HelpGroupBox.TabIndex = 22;
            this.HelpGroupBox.TabStop = false;
            this.HelpGroupBox.Text = "Help";
            this.HelpGroupBox.VisibleChanged += new System.EventHandler(this.HelpGroupBox_VisibleChanged);
            // 
            // FAQLinkLabel
            // 
            this.FAQLinkLabel.AutoSize = true;
            this.FAQLinkLabel.Location = new System.Drawing.Point(90, 64);
            this.FAQLinkLabel.Name = "FAQLinkLabel";
            this.FAQLinkLabel.Size = new System.Drawing.Size(55, 13);
            this.FAQLinkLabel.TabIndex = 2;
            this.FAQLinkLabel.TabStop = true;
            this.FAQLinkLabel.Text = "linkLabel1";
            this.FAQLinkLabel.Click += new System.EventHandler(this.FAQLinkLabel_Click);
            // 
            // OnlineLinkLabel
            // 
            this.OnlineLinkLabel.AutoSize = true;
            this.OnlineLinkLabel.Location = new System.Drawing.Point(13, 64);
            this.OnlineLinkLabel.Name = "OnlineLinkLabel";
            this.OnlineLinkLabel.Size = new System.Drawing.Size(55, 13);
            this.OnlineLinkLabel.TabIndex = 1;
            this.OnlineLinkLabel.TabStop = true;
            this.OnlineLinkLabel.Text = "linkLabel1";
            this.OnlineLinkLabel.Click += new System.EventHandler(this.OnlineLinkLabel_Click);
            // 
            // HelpButton
            // 
            this.HelpButton.Location = new System.Drawing.Point(13, 21);
            this.HelpButton.Name = "HelpButton";
            this.HelpButton.Size = new System.Drawing.Size(75, 23);
            this.HelpButton.TabIndex = 0;
            this.HelpButton.Text = "button1";
            this.HelpButton.UseVisualStyleBackColor = true;
            this.HelpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // eula_GroupBox
            // 
            this.eula_GroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.eula_GroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eula_GroupBox.Controls.Add(this.EULABox);
            this.eula_GroupBox.Location = new System.Drawing.Point(30, 248);
            this.eula_GroupBox.MinimumSize = new System.Drawing.Size(510, 100);
            this.eula_GroupBox.Name = "eula_GroupBox";
            this.eula_GroupBox.Size = new System.Drawing.Size(513, 160);
            this.eula_GroupBox.TabIndex = 22;
            this.eula_GroupBox.TabStop = false;
            this.eula_GroupBox.Text = "License Agreement";
            // 
            // EULABox
            // 
            this.EULABox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.EULABox.Location = new System.Drawing.Point(1, 16);
            this.EULABox.Name = "EULABox";
            this.EULABox.ReadOnly = true;
            this.EULABox.Size = new System.Drawing.Size(510, 144);
            this.EULABox.TabIndex = 1;
            this.EULABox.Text = "";
            this.EULABox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.EULABox_LinkClicked);
            this.EULABox.VisibleChanged += new System.EventHandler(this.EULABox_VisibleChanged);
            // 
            // labelCopyRight
            // 
            this.labelCopyRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCopyRight.AutoSize = true;
            this.labelCopyRight.Location = new System.Drawing.Point(27, 426);
            this.labelCopyRight.Name = "labelCopyRight";
            this.labelCopyRight.Size = new System.Drawing.Size(252, 13);
            this.labelCopyRight.TabIndex = 19;
            this.labelCopyRight.Text = "Copyright © DorteNo SRL 2006. All rights reserved.";
            this.labelCopyRight.VisibleChanged += new System.EventHandler(this.labelCopyRight_VisibleChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(490, 429);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(53, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 18;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // purchase_GroupBox
            // 
            this.purchase_GroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.purchase_GroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.purchase_GroupBox.Controls.Add(this.PurchaseButton);
            this.purchase_GroupBox.Controls.Add(this.EnterSerialButton);
            this.purchase_GroupBox.Controls.Add(this.DaysRemainingLabel);
            this.purchase_GroupBox.Location = new System.Drawing.Point(30, 130);
            this.purchase_GroupBox.MinimumSize = new System.Drawing.Size(510, 94);
            this.purchase_GroupBox.Name = "purchase_GroupBox";
            this.purchase_GroupBox.Size = new System.Drawing.Size(513, 94);
            this.purchase_GroupBox.TabIndex = 17;
            this.purchase_GroupBox.TabStop = false;
            this.purchase_GroupBox.Text = "Purchase";
            this.purchase_GroupBox.VisibleChanged += new System.EventHandler(this.purchase_GroupBox_VisibleChanged);
            // 
            // PurchaseButton
            // 
            this.PurchaseButton.AutoSize = true;
            this.PurchaseButton.FlatAppearance.BorderColor = System.Drawing.Color.Red;
            this.PurchaseButton.Location = new System.Drawing.Point(172, 56);
            this.PurchaseButton.Name = "PurchaseButton";
            this.PurchaseButton.Size = new System.Drawing.Size(155, 23);
            this.PurchaseButton.TabIndex = 3;
            this.PurchaseButton.Text = "Purchase";
            this.PurchaseButton.UseVisualStyleBackColor = true;
            this.PurchaseButton.VisibleChanged += new System.EventHandler(this.PurchaseButton_VisibleChanged);
            this.PurchaseButton.Click += new System.EventHandler(this.PurchaseButton_Click);
            // 
            // EnterSerialButton
            // 
            this.EnterSerialButton.AutoSize = true;
            this.EnterSerialButton.Location = new System.Drawing.Point(9, 56);
            this.EnterSerialButton.Name = "EnterSerialButton";
            this.EnterSerialButton.Size = new System.Drawing.Size(155, 23);
            this.EnterSerialButton.TabIndex = 2;
            this.EnterSerialButton.Text = "EnterSerial";
            this.EnterSerialButton.UseVisualStyleBackColor = true;
            this.EnterSerialButton.Click += new System.EventHandler(this.EnterSerialButton_Click);
            // 
            // DaysRemainingLabel
            // 
            this.DaysRemainingLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DaysRemainingLabel.AutoSize = true;
            this.DaysRemainingLabel.Location = new System.Drawing.Point(6, 27);
            this.DaysRemainingLabel.Name = "DaysRemainingLabel";
            this.DaysRemainingLabel.Size = new System.Drawing.Size(176, 13);
            this.DaysRemainingLabel.TabIndex = 1;
            this.DaysRemainingLabel.Text = "This trial version will expire in {0} {1}";
            // 
            // VInfoGroupBox
            // 
            this.VInfoGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.VInfoGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.VInfoGroupBox.Controls.Add(this.labelAutoCheckForUpdates);
            this.VInfoGroupBox.Controls.Add(this.cbAutoCheckForUpdates);
            this.VInfoGroupBox.Controls.Add(this.buttonCheckForUpdates);
            this.VInfoGroupBox.Controls.Add(this.labelVersion);
            this.VInfoGroupBox.Location = new System.Drawing.Point(30, 12);
            this.VInfoGroupBox.MinimumSize = new System.Drawing.Size(240, 94);
            this.VInfoGroupBox.Name = "VInfoGroupBox";
            this.VInfoGroupBox.Size = new System.Drawing.Size(240, 94);
            this.VInfoGroupBox.TabIndex = 16;
            this.VInfoGroupBox.TabStop = false;
            this.VInfoGroupBox.Text = "Version Information";
            this.VInfoGroupBox.VisibleChanged += new System.EventHandler(this.VInfoGroupBox_VisibleChanged);
            // 
            // labelAutoCheckForUpdates
            // 
            this.labelAutoCheckForUpdates.AutoSize = true;
            this.labelAutoCheckForUpdates.Location = new System.Drawing.Point(27, 44);
            this.labelAutoCheckForUpdates.Name = "labelAutoCheckForUpdates";
            this.labelAutoCheckForUpdates.Size = new System.Drawing.Size(158, 13);
            this.labelAutoCheckForUpdates.TabIndex = 21;
            this.labelAutoCheckForUpdates.Text = "Automatically check for updates";
            this.labelAutoCheckForUpdates.Visible = false;
            // 
            // cbAutoCheckForUpdates
            // 
            this.cbAutoCheckForUpdates.BackColor = System.Drawing.Color.Transparent;
            this.cbAutoCheckForUpdates.Location = new System.Drawing.Point(11, 43);
            this.cbAutoCheckForUpdates.Name = "cbAutoCheckForUpdates";
            this.cbAutoCheckForUpdates.Size = new System.Drawing.Size(14, 16);
            this.cbAutoCheckForUpdates.TabIndex = 20;
            this.cbAutoCheckForUpdates.UseVisualStyleBackColor = false;
            this.cbAutoCheckForUpdates.Visible = false;
            this.cbAutoCheckForUpdates.CheckedChanged += new System.EventHandler(this.AutoCheckForUpdates_CheckedChanged);
            // 
            // buttonCheckForUpdates
            // 
            this.buttonCheckForUpdates.AutoSize = true;
            this.buttonCheckForUpdates.Location = new System.Drawing.Point(11, 60);
            this.buttonCheckForUpdates.Name = "buttonCheckForUpdates";
            this.buttonCheckForUpdates.Size = new System.Drawing.Size(157, 23);
            this.buttonCheckForUpdates.TabIndex = 1;
            this.buttonCheckForUpdates.Text = "Check for Update";
            this.buttonCheckForUpdates.UseVisualStyleBackColor = true;
            this.buttonCheckForUpdates.Click += new System.EventHandler(this.buttonCheckForUpdates_Click);
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(8, 21);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(118, 13);
            this.labelVersion.TabIndex = 0;
            this.labelVersion.Text = "Current Version: 1.0.3.4";
            // 
            // tabAbout
            // 
            this.tabAbout.Controls.Add(this.tabPageAbout);
            this.tabAbout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabAbout.Location = new System.Drawing.Point(0, 0);
            this.tabAbout.Name = "tabAbout";
            this.tabAbout.SelectedIndex = 0;
            this.tabAbout.Size = new System.Drawing.Size(581, 502);
            this.tabAbout.TabIndex = 0;
            // 
            // ControlAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabAbout);
            this.Name = "ControlAbout";
            this.Size = new System.Drawing.Size(581, 502);
            this.tabPageAbout.ResumeLayout(false);
            this.tabPageAbout.PerformLayout();
            this.HelpGroupBox.ResumeLayout(false);
            this.HelpGroupBox.PerformLayout();
            this.eula_GroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.purchase_GroupBox.ResumeLayout(false);
            this.purchase_GroupBox.PerformLayout();
            this.VInfoGroupBox.ResumeLayout(false);
            this.VInfoGroupBox.PerformLayout();
            this.tabAbout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tabPageAbout;
        private System.Windows.Forms.TabControl tabAbout;
        private System.Windows.Forms.GroupBox VInfoGroupBox;
        private System.Windows.Forms.Button buttonCheckForUpdates;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.GroupBox purchase_GroupBox;
        private System.Windows.Forms.Button EnterSerialButton;
        private System.Windows.Forms.Label DaysRemainingLabel;
        private System.Windows.Forms.Label labelCopyRight;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox cbAutoCheckForUpdates;
        private System.Windows.Forms.Label labelAutoCheckForUpdates;
    }
}
