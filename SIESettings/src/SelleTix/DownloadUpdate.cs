/*
 * A dialog that downloads an update installer and then lets the user run it. DownloadButton_Click
 * starts Download on a worker thread, waits 1.5 seconds on the UI thread, and checks the shared
 * MessagesStorage "UPDATER" entry for an early failure. Download copies the response to PathToSave
 * in 2048-byte chunks and marshals each step to UpdateProgress on the UI thread; at 100 percent,
 * UpdateForRun rewires the Cancel button to RunInstaller_Click. The isDownloading flag, read and
 * written by both threads, stops writing on cancel, and CancelDownload_Click closes the streams
 * and the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Threading;
using PRIDEVIO;
using Languages;

namespace SelleTix
{
    public class DownloadUpdate : Form
    {
        /// <summary>
        /// Both fields must be set before the download starts: Download reads them on the worker
        /// thread, and RunInstaller_Click starts the saved file.
        /// </summary>
        public string UrlToDownload;
        public string PathToSave;
        private string descr_download;
        private string descr_run;

        public string Description_Download { set { descr_download = value; } get { return descr_download; } }
        public string Description_Run { set { descr_run = value; } get { return descr_run; } }
        

        /// <summary>
        /// The worker sets this flag when it begins. Cancel, UpdateForRun and Download's finally
        /// block clear it, and while it is false the read loop keeps draining the stream but writes
        /// nothing.
        /// </summary>
        private bool isDownloading;
        private Thread thrDownload;

        private Stream strResponse;
        private Stream strLocal;
        private HttpWebRequest webRequest;
        private HttpWebResponse webResponse;
        private static int PercentProgress;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label DownloadDescription;
        private System.Windows.Forms.Button DownloadButton;
        private System.Windows.Forms.ProgressBar DownloadProgressBar;
        private System.Windows.Forms.Button CancelDownload;
        private System.Windows.Forms.Panel DownloadPanel;
        private System.Windows.Forms.Panel RunPannel;
        private System.Windows.Forms.CheckBox cbRemindLater;
        private System.Windows.Forms.GroupBox gbReminder;
        private System.Windows.Forms.ComboBox comboDays;
        private System.Windows.Forms.Label labelRemindIn;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelDays;

        ~DownloadUpdate()
        {
            // Only a download still running at finalization has its thread aborted and its streams
            // closed.
            if (isDownloading)
            {
                isDownloading = false;
                thrDownload.Abort();

                webResponse.Close();
                strResponse.Close();
                strLocal.Close();
            }

        }

        public DownloadUpdate()
        {
            InitializeComponent();
            RunPannel.Visible = false;
            // Nothing can have set Description_Download at this point, so the label shows empty
            // text; DownloadUpdate_Shown applies the text once the caller has set it.
            DownloadDescription.Text = Description_Download;
			isDownloading = false;
            // Index 3 is " 5" in comboDays, so the reminder defaults to five days.
            comboDays.SelectedIndex = 3;
        }


        private void Download()
        {

            isDownloading = true;
            using (WebClient wc = new WebClient())
            {
                try
                {
                    webRequest = (HttpWebRequest)WebRequest.Create(UrlToDownload);
                    webRequest.Credentials = CredentialCache.DefaultCredentials;
                    // This first response is used only for ContentLength; the body comes from a
                    // second request that WebClient opens.
                    webResponse = (HttpWebResponse)webRequest.GetResponse();

                    Int64 fileSize = webResponse.ContentLength;

                    strResponse = wc.OpenRead(UrlToDownload);
                    // FileMode.Create replaces any file already at PathToSave, and FileShare.None
                    // stops others from opening it during the download.
                    strLocal = new FileStream(PathToSave, FileMode.Create, FileAccess.Write, FileShare.None);
                    int bytesSize = 0;
                    byte[] downBuffer = new byte[2048];

                    while ((bytesSize = strResponse.Read(downBuffer, 0, downBuffer.Length)) > 0)
                    {
                        if (isDownloading)
                        {
                            strLocal.Write(downBuffer, 0, bytesSize);
                            UpdateProgessCallback up = new UpdateProgessCallback(UpdateProgress);
                            // Invoke blocks the worker until the UI thread has run UpdateProgress,
                            // so the progress bar follows the bytes actually written.
                            this.Invoke(up, new object[] { strLocal.Length, fileSize });
                        }
                    }

                }
                catch (Exception ex) when (ex is WebException || ex is IOException || ex is UnauthorizedAccessException)
                {
                    // DownloadButton_Click looks for this entry after its 1.5-second wait.
                    MessagesStorage.Instance.SetMessage("UPDATER", "webexception");
                    // DownloadButton_Click looks for the error only in the first 1.5 seconds: a later one closes the dialog here
                    if (IsHandleCreated) BeginInvoke(new MethodInvoker(() => { if (Visible) CancelDownload_Click(null, null); }));
                }


                finally
                {
                    if (webResponse != null) webResponse.Close();
                    if (strResponse != null) strResponse.Close();
                    if (strLocal != null) strLocal.Close();

                    // Clearing the flag here leaves it unset whether the worker finishes normally
                    // or after an error.
                    isDownloading = false;
                }
            }

        }

        // updates the progress bar and, once the download completes, prepares the UI to run the installer
        private void UpdateProgress(Int64 BytesRead, Int64 TotalBytes)
        {
            // A server that sends no length gives a ContentLength of -1, so the bar never moves
            // and UpdateForRun is never reached.
            if (TotalBytes <= 0)
                return;

            // The result is an integer percentage: 524,288 of 1,048,576 bytes gives 52,428,800 /
            // 1,048,576 = 50.
            PercentProgress = Convert.ToInt32((BytesRead * 100) / TotalBytes);
            DownloadProgressBar.Value = PercentProgress;

            if (PercentProgress == 100)
            {
                UpdateForRun();
            }

        }

        // when Update downloads, prepare UI to update Application
        private void UpdateForRun()
        {
            DownloadButton.Visible = false;

                RunPannel.Visible = true;

                LanguagesManager lm = LanguagesManager.GetInstance();
                CancelDownload.Text = lm.Translate("Updater", "btn_run");
                // Swapping the handlers turns the same button into the run button. Delegate
                // removal matches by method and target, so the new instance removes the one the
                // designer added.
                CancelDownload.Click -= new System.EventHandler(this.CancelDownload_Click);
                CancelDownload.Click += new System.EventHandler(this.RunInstaller_Click);

                DownloadDescription.Text =Description_Run;
                isDownloading = false;

            
        }

        // when form button  DOWNLOAD clicked then start the Thread to download and update UI
        private void DownloadButton_Click(object sender, EventArgs e)
        {
            cbRemindLater.Enabled = false;
            
            // an earlier download's outcome must not end this one
            MessagesStorage.Instance.SetMessage("UPDATER", null);
            thrDownload = new Thread(Download);//downloads, updates UI  
            thrDownload.Start();

            // This blocks the UI thread, and the worker's first Invoke waits until the sleep ends,
            // so the check below can only see errors raised before the first progress update.
            Thread.Sleep(1500);
            string msg = MessagesStorage.Instance.GetMessage("UPDATER");
            if (msg == "webexception")
            {
                CancelDownload_Click(null, null);
                return;
            }

            RunPannel.Visible = true;
            DownloadButton.Visible = false;
            LiveUpdaterRegistry upregistry = new LiveUpdaterRegistry();
            upregistry.SetDate(1);
        
       
        }

        // delegate
        private delegate void UpdateProgessCallback(Int64 BytesRead, Int64 TotalBytes);

        // if cancel download clicked, to it.
        private void CancelDownload_Click(object sender, EventArgs e)
        {

            isDownloading = false;
            // Cancel sits in RunPannel, which stays hidden until DownloadButton_Click has created
            // thrDownload, so the thread exists when this runs from the button.
            thrDownload.Abort();
            if (webResponse!=null)
            {
                webResponse.Close();
            }
            if (strResponse!=null)
            {
                strResponse.Close();
            }
            if (strLocal!=null)
            {
                strLocal.Close();
            }

            DownloadProgressBar.Value = 0;
            Close();
            // Only a user click records "canceled". Calls from code pass a null sender and leave
            // any "webexception" entry in place.
            if(sender!=null)
                MessagesStorage.Instance.SetMessage("UPDATER", "canceled");


        }

        // if Run installer clicked - run installer to update and exit current Secure it Easy app
        private void RunInstaller_Click(object sender, EventArgs e)
        {

            // Starts the downloaded file, then calls Application.Exit, which closes all forms and
            // ends this application's message loops.
            System.Diagnostics.Process.Start(PathToSave);
            System.Windows.Forms.Application.Exit();


        }

        private void DownloadUpdate_Shown(object sender, EventArgs e)
        {
            LanguagesManager lm = LanguagesManager.GetInstance();
            cbRemindLater.Text = lm.Translate("Updater", "check_remind_later");
            gbReminder.Text = lm.Translate("Updater", "group_reminder");
            labelRemindIn.Text = lm.Translate("Updater", "label_remind_in");
            labelDays.Text = lm.Translate("Updater", "days_word");
            buttonOk.Text = lm.Translate("EditDescription", "form_btn_ok");
            CancelDownload.Text = lm.Translate("EditDescription", "form_btn_cancel");
            DownloadButton.Text = lm.Translate("Updater", "btn_download");
            DownloadDescription.Text = Description_Download;



        }

        private void RemindLater_CheckedChanged(object sender, EventArgs e)
        {
            // Once a download is running, the reminder can no longer be chosen, so the checkbox is
            // disabled.
            if (isDownloading)
            {
                cbRemindLater.Enabled =false;
                return;
            }
            

            // Checking the box swaps the download button for the reminder group, and unchecking it
            // swaps them back.
            DownloadButton.Enabled = !cbRemindLater.Checked;

            gbReminder.Enabled = cbRemindLater.Checked;

            if (gbReminder.Enabled)
                comboDays.Focus();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            object days = comboDays.SelectedItem;
            LiveUpdaterRegistry upregistry = new LiveUpdaterRegistry();
            // Convert.ToInt32 accepts the leading space, so " 5" becomes 5.
            upregistry.SetDate(Convert.ToInt32(days.ToString()));
            this.Close();
        }

        private void ComboDays_SelectedValueChanged(object sender, EventArgs e)
        {
            LanguagesManager lm = LanguagesManager.GetInstance();
            // Index 0 is the one-day item, so only that item takes the singular word.
            if (comboDays.SelectedIndex > 0)
                labelDays.Text = lm.Translate("Tab_general_settings", "days_word");
            else
                labelDays.Text = lm.Translate("Tab_general_settings", "day_word");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// In this layout, the progress bar and the Cancel/Run button live in RunPannel, while the
        /// reminder group and its checkbox start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadUpdate));
            this.DownloadDescription = new System.Windows.Forms.Label();
            this.DownloadButton = new System.Windows.Forms.Button();
            this.DownloadProgressBar = new System.Windows.Forms.ProgressBar();
            this.CancelDownload = new System.Windows.Forms.Button();
            this.DownloadPanel = new System.Windows.Forms.Panel();
            this.gbReminder = new System.Windows.Forms.GroupBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.labelDays = new System.Windows.Forms.Label();
            this.comboDays = new System.Windows.Forms.ComboBox();
            this.labelRemindIn = new System.Windows.Forms.Label();
            this.cbRemindLater = new System.Windows.Forms.CheckBox();
            this.RunPannel = new System.Windows.Forms.Panel();
            this.DownloadPanel.SuspendLayout();
            this.gbReminder.SuspendLayout();
            this.RunPannel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DownloadDescription
            // 
            this.DownloadDescription.Location = new System.Drawing.Point(15, 9);
            this.DownloadDescription.Name = "DownloadDescription";
            this.DownloadDescription.Size = new System.Drawing.Size(482, 40);
            this.DownloadDescription.TabIndex = 0;
            this.DownloadDescription.Text = "New version available!";
            // 
            // DownloadButton
            // 
            this.DownloadButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.DownloadButton.Location = new System.Drawing.Point(203, 140);
            this.DownloadButton.Name = "DownloadButton";
            this.DownloadButton.Size = new System.Drawing.Size(108, 23);
            this.DownloadButton.TabIndex = 1;
            this.DownloadButton.Text = "Download now";
            this.DownloadButton.UseVisualStyleBackColor = true;
            this.DownloadButton.Click += new System.EventHandler(this.DownloadButton_Click);
            // 
            // DownloadProgressBar
            // 
            this.DownloadProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DownloadProgressBar.Location = new System.Drawing.Point(15, 3);
            this.DownloadProgressBar.Name = "DownloadProgressBar";
            this.DownloadProgressBar.Size = new System.Drawing.Size(482, 13);
            this.DownloadProgressBar.TabIndex = 2;
            // 
            // CancelDownload
            // 
            this.CancelDownload.AutoSize = true;
            this.CancelDownload.Location = new System.Drawing.Point(15, 22);
            this.CancelDownload.Name = "CancelDownload";
            this.CancelDownload.Size = new System.Drawing.Size(75, 23);
            this.CancelDownload.TabIndex = 4;
            this.CancelDownload.Text = "Cancel";
            this.CancelDownload.UseVisualStyleBackColor = true;
            this.CancelDownload.Click += new System.EventHandler(this.CancelDownload_Click);
            // 
            // DownloadPanel
            // 
            this.DownloadPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DownloadPanel.Controls.Add(this.gbReminder);
            this.DownloadPanel.Controls.Add(this.cbRemindLater);
            this.DownloadPanel.Controls.Add(this.DownloadButton);
            this.DownloadPanel.Controls.Add(this.DownloadDescription);
            this.DownloadPanel.Location = new System.Drawing.Point(-3, 0);
            this.DownloadPanel.MinimumSize = new System.Drawing.Size(424, 114);
            this.DownloadPanel.Name = "DownloadPanel";
            this.DownloadPanel.Size = new System.Drawing.Size(511, 171);
            this.DownloadPanel.TabIndex = 5;
            // 
            // gbReminder
            // 
            this.gbReminder.Controls.Add(this.buttonOk);
            this.gbReminder.Controls.Add(this.labelDays);
            this.gbReminder.Controls.Add(this.comboDays);
            this.gbReminder.Controls.Add(this.labelRemindIn);
            this.gbReminder.Enabled = false;
            this.gbReminder.Location = new System.Drawing.Point(18, 75);
            this.gbReminder.Name = "gbReminder";
            this.gbReminder.Size = new System.Drawing.Size(479, 56);
            this.gbReminder.TabIndex = 3;
            this.gbReminder.TabStop = false;
            this.gbReminder.Text = "Reminder";
            this.gbReminder.Visible = false;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(385, 21);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "Oky";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // labelDays
            // 
            this.labelDays.Location = new System.Drawing.Point(272, 23);
            this.labelDays.Name = "labelDays";
            this.labelDays.Size = new System.Drawing.Size(76, 20);
            this.labelDays.TabIndex = 2;
            this.labelDays.Text = "days";
            this.labelDays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboDays
            // 
            this.comboDays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.comboDays.Items.AddRange(new object[] {
            " 1",
            " 2",
            " 3",
            " 5",
            "10",
            "20",
            "30"});
            this.comboDays.Location = new System.Drawing.Point(212, 22);
            this.comboDays.Name = "comboDays";
            this.comboDays.Size = new System.Drawing.Size(54, 21);
            this.comboDays.TabIndex = 1;
            this.comboDays.SelectedValueChanged += new System.EventHandler(this.ComboDays_SelectedValueChanged);
            // 
            // labelRemindIn
            // 
            this.labelRemindIn.Location = new System.Drawing.Point(70, 22);
            this.labelRemindIn.Name = "labelRemindIn";
            this.labelRemindIn.Size = new System.Drawing.Size(140, 20);
            this.labelRemindIn.TabIndex = 0;
            this.labelRemindIn.Text = "Remind me in :";
            this.labelRemindIn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbRemindLater
            // 
            this.cbRemindLater.AutoSize = true;
            this.cbRemindLater.Location = new System.Drawing.Point(15, 52);
            this.cbRemindLater.Name = "cbRemindLater";
            this.cbRemindLater.Size = new System.Drawing.Size(102, 17);
            this.cbRemindLater.TabIndex = 2;
            this.cbRemindLater.Text = "Remind me later";
            this.cbRemindLater.UseVisualStyleBackColor = true;
            this.cbRemindLater.Visible = false;
            this.cbRemindLater.CheckedChanged += new System.EventHandler(this.RemindLater_CheckedChanged);
            // 
            // RunPannel
            // 
            this.RunPannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.RunPannel.Controls.Add(this.DownloadProgressBar);
            this.RunPannel.Controls.Add(this.CancelDownload);
            this.RunPannel.Location = new System.Drawing.Point(-3, 175);
            this.RunPannel.Name = "RunPannel";
            this.RunPannel.Size = new System.Drawing.Size(511, 53);
            this.RunPannel.TabIndex = 6;
            // 
            // DownloadUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(506, 229);
            this.Controls.Add(this.RunPannel);
            this.Controls.Add(this.DownloadPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadUpdate";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Download Update";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.DownloadUpdate_Shown);
            this.DownloadPanel.ResumeLayout(false);
            this.DownloadPanel.PerformLayout();
            this.gbReminder.ResumeLayout(false);
            this.RunPannel.ResumeLayout(false);
            this.RunPannel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
