/*
 * Builds the About tab: version and update controls, the trial or registration state, the license
 * text and help links, each captioned through the shared translation manager. The constructor
 * registers controls for translation, sets initial captions and reads the auto-update flag from
 * the registry. Update checks run on a worker thread, started either by the button (behind a modal
 * wait dialog that holds the thread in its Tag) or by AutoCheckForUpdates. When a newer version is
 * reported, DoUpdate moves back to the UI thread to show the download dialog. The shared
 * isUpdating flag keeps a second check from starting while one runs, and several VisibleChanged
 * handlers refresh captions, two of them also handed to the translation manager as PARSER
 * delegates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using SplashScreen;
using System.IO;
using System.Threading;

namespace PRIDEVIO
{
    public partial class ControlAbout : UserControl
    {
        /// <summary>
        /// Set while a manual or automatic check is in progress; the click handler and
        /// CheckForUpdates return early when it is set, and the finalizer reads it to decide
        /// whether to abort the automatic thread.
        /// </summary>
        private bool isUpdating;
        /// <summary>
        /// Thread started by AutoCheckForUpdates, kept in a field so the finalizer can abort it.
        /// </summary>
        private System.Threading.Thread thrAutoUpdate;
        private SplashScreenForm spl = new SplashScreenForm();

        public ControlAbout()
        {
            InitializeComponent();
            // Controls are registered with their translation keys before the captions are assigned
            // directly below.
            RegisterForTranslation();
            Languages.LanguagesManager s = Languages.LanguagesManager.GetInstance();
            tabPageAbout.Text = s.Translate("Tabs", "tab_about");
            VInfoGroupBox.Text = s.Translate("Tab_general_settings", "group_version_information");
            buttonCheckForUpdates.Text = s.Translate("Tab_general_settings", "btn_check_for_update");
            purchase_GroupBox.Text = s.Translate("Tab_general_settings", "group_purchase");
            eula_GroupBox.Text = s.Translate("Tab_general_settings", "group_license_agreement");
            // If the stored value differs from the checkbox's current state, CheckedChanged fires
            // and writes the same value back; the nested ReadRegistryInfo then assigns an
            // unchanged value, so no further event follows.
            ReadRegistryInfo();
        }

        /// <summary>
        /// Finalizer: when a check is still flagged as running, it clears the flag and aborts the
        /// automatic-update thread.
        /// </summary>
        ~ControlAbout()
        {
            if (isUpdating)
            {
                isUpdating = false;
                thrAutoUpdate.Abort();
            }
        }

        private void ReadRegistryInfo()
        {
            LiveUpdaterRegistry reg = new LiveUpdaterRegistry();
            cbAutoCheckForUpdates.Checked = (reg.IsAutoUpdateEnabled());
        }

        /// <summary>
        /// Persists the new state, then reads it back so the box shows what the registry actually
        /// holds.
        /// </summary>
        private void AutoCheckForUpdates_CheckedChanged(object sender, System.EventArgs e)
        {
            LiveUpdaterRegistry reg = new LiveUpdaterRegistry();
            reg.SetAutoUpdateEnabled(cbAutoCheckForUpdates.Checked);
            ReadRegistryInfo();
        }

        void RegisterForTranslation()
        {
            Languages.LanguagesManager s = Languages.LanguagesManager.GetInstance();

            s.RegisterItem("Tabs.tab_about", tabPageAbout, "Text");

            //General Settings
            s.RegisterItem("Tab_general_settings.group_version_information", VInfoGroupBox, "Text");
	        // For this label and the days label a PARSER delegate is also passed; each wraps a
	        // VisibleChanged handler that fills a format string, here with the application
	        // version.
	        s.RegisterItem("Tab_general_settings.version_text",labelVersion,"Text",new Languages.PARSER(this.VInfoGroupBox_VisibleChanged_Wrapper));
            s.RegisterItem("Tab_general_settings.btn_check_for_update", buttonCheckForUpdates,"Text");
            s.RegisterItem("Tab_general_settings.automatic_check_text", labelAutoCheckForUpdates,"Text");

            s.RegisterItem("Tab_general_settings.group_purchase",purchase_GroupBox,"Text");
            s.RegisterItem("Tab_general_settings.days_remaining",DaysRemainingLabel,"Text", new Languages.PARSER(purchase_GroupBox_VisibleChanged_wrapper));
            s.RegisterItem("Tab_general_settings.enter_serial_button", EnterSerialButton, "Text");

            s.RegisterItem("Tab_general_settings.eula",EULABox,"Text");
            s.RegisterItem("Tab_general_settings.group_license_agreement",eula_GroupBox,"Text");
            s.RegisterItem("Tab_general_settings.label_copyright",labelCopyRight,"Text");
        }

        private void richTextBox1_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(e.LinkText);
        }

        /// <summary>
        /// Adapts the VisibleChanged handler to the parameterless, bool-returning PARSER shape; it
        /// returns true in every case.
        /// </summary>
        private bool VInfoGroupBox_VisibleChanged_Wrapper()
        {
            VInfoGroupBox_VisibleChanged(null, null);
            return true;
        }

        private void VInfoGroupBox_VisibleChanged(object sender, System.EventArgs e)
        {
            Languages.LanguagesManager s = Languages.LanguagesManager.GetInstance();
            // The translated version_text is a format string whose {0} receives
            // ProjectSettings.ApplicationVersion.
            labelVersion.Text = String.Format(s.Translate("Tab_general_settings","version_text"),ProjectSettings.ApplicationVersion);
            // After an expired trial the manual update button is disabled, and nothing in this
            // control enables it again.
            if (MainForm.WasExpired == true)
            {
                buttonCheckForUpdates.Enabled = false;
            }
        }

        /// <summary>
        /// Thread body for the manual check; obj exists for the ParameterizedThreadStart signature.
        /// A newer version leads to DoUpdate, otherwise SetDate(1) is written to the registry.
        /// Unlike CheckForUpdates, it leaves isUpdating to the click handler.
        /// </summary>
        public void CheckForUpdateThread(Object obj)
        {
            LiveUpdaterRegistry reg = new LiveUpdaterRegistry();
            SelleTix.Updater updater = new SelleTix.Updater(ProjectSettings.ApplicationUpdateCheckLink);
            if (updater.CheckNewVersion(ProjectSettings.ApplicationVersion))
            {
                DoUpdate(updater.versionAvailable);
            }
            else
            {
                reg.SetDate(1);
            }
        }

        private void buttonCheckForUpdates_Click(object sender, System.EventArgs e)
        {
            // Ignores the click while any check, manual or automatic, is flagged as running.
            if (isUpdating)
            {
                return;
            }
            isUpdating = true;

            System.Threading.Thread checkForUpdateThread = new System.Threading.Thread(CheckForUpdateThread);
            checkForUpdateThread.Start(null);
            // The wait dialog receives the worker thread through Tag; ShowDialog blocks this
            // handler until the dialog closes, so the result below is read only afterwards.
            SplashScreenForm spl = new SplashScreenForm();
            spl.Tag = checkForUpdateThread;
            spl.ShowDialog();
            spl.Dispose();

            Languages.LanguagesManager s = Languages.LanguagesManager.GetInstance();
            // The outcome comes from the shared message store under UPDATER. Any code other than
            // old_version is shown through an err_-prefixed key, e.g. a code x looks up
            // Updater.err_x.
            string res = MessagesStorage.Instance.GetMessage("UPDATER");
            if (res != "old_version")
            {
                SiEMessageBox.Show(s.Translate("Updater", "err_" + res), MainForm.MainProjectIcon);
            }
            else 
            {
                SiEMessageBox.Show(s.Translate("Updater", "old_version"), MainForm.MainProjectIcon);
            }

            // Cleared only after the result message has been dismissed.
            isUpdating = false;
        }

        /// <summary>
        /// Starts a background check only when auto-update is enabled and the registry reports that
        /// a check is due; otherwise it returns without starting a thread.
        /// </summary>
        public void AutoCheckForUpdates()
        {
            LiveUpdaterRegistry reg = new LiveUpdaterRegistry();
            if (!reg.IsAutoUpdateEnabled())
            {
                return;
            }

            if (reg.IsTimeForUpdate())
            {
                thrAutoUpdate = new System.Threading.Thread(CheckForUpdates);
                thrAutoUpdate.Start();
            }
        }

        /// <summary>
        /// Automatic variant of the check, run on thrAutoUpdate; it sets and clears isUpdating
        /// itself.
        /// </summary>
        void CheckForUpdates()
        {
            if (isUpdating)
            {
                return;
            }
            LiveUpdaterRegistry reg = new LiveUpdaterRegistry();

            isUpdating = true;
            SelleTix.Updater updater = new SelleTix.Updater(ProjectSettings.ApplicationUpdateCheckLink);
            if (updater.CheckNewVersion(ProjectSettings.ApplicationVersion))
            {
                DoUpdate(updater.versionAvailable);
            }
            else
            {
                reg.SetDate(1);
            }
            isUpdating = false;
        }

        /// <summary>
        /// Same signature as DoUpdate so the method can be passed to Control.Invoke.
        /// </summary>
        private delegate void DoUpdateDelegate(String versionAvailable);

        void DoUpdate(String versionAvailable)
        {
            Languages.LanguagesManager lang = Languages.LanguagesManager.GetInstance();
            // On the UI thread the download dialog is shown directly; from a worker thread the
            // method re-enters itself through Invoke, which blocks the worker until the dialog
            // returns.
            if (this.InvokeRequired == false)
            {
                SelleTix.DownloadUpdate du = new SelleTix.DownloadUpdate();
                du.UrlToDownload = ProjectSettings.ApplicationUpdateDownloadLink;
                // The installer name is appended directly to the Internet cache folder path, with
                // no separator added here.
                du.PathToSave = System.Environment.GetFolderPath(System.Environment.SpecialFolder.InternetCache) + ProjectSettings.ApplicationInstallerName;
                // new_version is a format string taking the translated version_available_text as
                // {0} and the offered version as {1}.
                du.Description_Download = String.Format(lang.Translate("Updater", "new_version"), lang.Translate("Tab_general_settings", "version_available_text"), versionAvailable);
                du.Description_Run = lang.Translate("Updater", "download_complete");
                du.ShowDialog(this);
            }
            else
            {
                DoUpdateDelegate d = DoUpdate;
                // no test of this.Enabled: mono reports the page disabled while the wait window is shown
                this.Invoke(d, new Object[] { versionAvailable });
            }
        }

        /// <summary>
        /// Same PARSER adaptation as the version wrapper, for the purchase group; it returns true
        /// in every case.
        /// </summary>
        public bool purchase_GroupBox_VisibleChanged_wrapper()
        {
            purchase_GroupBox_VisibleChanged(null, null);
            return true;
        }

        private void purchase_GroupBox_VisibleChanged(object sender, System.EventArgs e)
        {
            Languages.LanguagesManager t = Languages.LanguagesManager.GetInstance();
            bool appRegistered = LicenseManager.GetAppRegistered();
            // Unregistered: both buttons and the trial text are shown. Registered: both buttons
            // are hidden and only the registered message remains.
            if (appRegistered == false)
            {
                EnterSerialButton.Text = t.Translate("Tab_general_settings", "enter_serial_button");
                DaysRemainingLabel.Visible = true;
                EnterSerialButton.Enabled = true;
                EnterSerialButton.Visible = true;

                PurchaseButton.Enabled = true;
                PurchaseButton.Visible = true;

                uint days = LicenseManager.GetAppRemainingDays();
                // days is unsigned, so 0 is the only value treated as expired. Example: 1 selects
                // the singular day_word and 5 the plural days_word, passed as {1} after the count
                // in {0}.
                if (days > 0)
                {
                    DaysRemainingLabel.Text = String.Format(t.Translate("Tab_general_settings", "days_remaining"),days, ((days>1)?t.Translate("Tab_general_settings", "days_word"):t.Translate("Tab_general_settings", "day_word"))); 
                }
                else
                {
                    DaysRemainingLabel.Text = t.Translate("Tab_general_settings", "trial_expired"); 
                }
            }
            else
            {
                DaysRemainingLabel.Visible = true;
                DaysRemainingLabel.Text = t.Translate("Tab_general_settings", "app_registered");
                EnterSerialButton.Enabled = false;
                EnterSerialButton.Visible = false;
                PurchaseButton.Enabled = false;
                PurchaseButton.Visible = false;
            }
        }

        private void EnterSerialButton_Click(object sender, System.EventArgs e)
        {
            RegisterApplication f = new RegisterApplication();
            f.ShowDialog();
            // The purchase area is refreshed whatever the dialog's result, so a successful
            // registration hides the buttons at once.
            purchase_GroupBox_VisibleChanged(sender, null);
            if (f.getRegSuccess())
            {
                // Casts the parent form to MainForm to change its title, so this path needs the
                // control hosted in a MainForm.
                MainForm mainForm = (MainForm)(ParentForm);
                mainForm.Text = "Secure it Easy";
            }
        }

        private void PurchaseButton_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("explorer", ProjectSettings.ApplicationPurchaseLink);
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("explorer", @"http://www.dorteno.com");
        }

        private void tabPageAbout_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reloads the license text from the translations each time the box's visibility changes.
        /// </summary>
        private void EULABox_VisibleChanged(object sender, EventArgs e)
        {
            Languages.LanguagesManager t = Languages.LanguagesManager.GetInstance();
            EULABox.Text = t.Translate("Tab_general_settings", "eula");
        }

        private void labelCopyRight_VisibleChanged(object sender, EventArgs e)
        {
            Languages.LanguagesManager s = Languages.LanguagesManager.GetInstance();
            labelCopyRight.Text = s.Translate("Tab_general_settings", "label_copyright");
        }

        private void PurchaseButton_VisibleChanged(object sender, System.EventArgs e)
        {
            Languages.LanguagesManager t = Languages.LanguagesManager.GetInstance();
            PurchaseButton.Text = t.Translate("Tab_general_settings", "purchase_button");
        }
        private void tabPageAbout_SizeChanged(object sender, System.EventArgs e)
        {
            int newW=((Control)sender).Width;
            // Splits the page width between the two top group boxes. Example: the designer width
            // 573 gives (573 - 93) / 2 = 240 for each box and a Left of 240 + 63 = 303 for the
            // help box, matching the designer layout; integer division drops an odd pixel.
            int w = (newW - 93) / 2;
            VInfoGroupBox.Width = w;
            HelpGroupBox.Width = w;

            HelpGroupBox.Left = w + 63;
        }

        /// <summary>
        /// Captions of the help group and its button and links are refreshed from translations
        /// whenever the group's visibility changes.
        /// </summary>
        private void HelpGroupBox_VisibleChanged(object sender, EventArgs e)
        {
            Languages.LanguagesManager t = Languages.LanguagesManager.GetInstance();
            HelpButton.Text = t.Translate("Tab_general_settings", "HelpGroupBox_button");
            HelpGroupBox.Text = t.Translate("Tab_general_settings", "HelpGroupBox_label");
            OnlineLinkLabel.Text = t.Translate("Tab_general_settings", "HelpGroupBox_OnlineHelplink");
            FAQLinkLabel.Text = t.Translate("Tab_general_settings", "HelpGroupBox_FAQlink");

        }

        private void OnlineLinkLabel_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("explorer", ProjectSettings.OnlineHelpLink);
        }

        private void FAQLinkLabel_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("explorer", ProjectSettings.FAQLink);
        }

        /// <summary>
        /// Looks for the manual beside the executable, with [LNG] replaced by the lowercased
        /// selected language. If starting it throws, it retries once with the default language, and
        /// a second failure is silently ignored.
        /// </summary>
        private void HelpButton_Click(object sender, EventArgs e)
        {
            String manualname = "Secure it Easy - User Manual [LNG].pdf";
            String selectedLang = Languages.LanguagesManager.GetInstance().GetSelectedLang();
            FileInfo fi = new FileInfo(Application.ExecutablePath);
            String temp = manualname.Replace("[LNG]", selectedLang.ToLower());
            try
            {
                System.Diagnostics.Process.Start(fi.DirectoryName + "\\" + temp);
            }
            catch (Exception)
            {
                selectedLang = Languages.LanguagesManager.GetInstance().GetDefaultLang();
                temp = manualname.Replace("[LNG]", selectedLang.ToLower());
                try
                {
                    System.Diagnostics.Process.Start(fi.DirectoryName + "\\" + temp);
                }
                catch (Exception)
                {

                }
            }

        }

        private void EULABox_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(e.LinkText);
        }
    }
}
