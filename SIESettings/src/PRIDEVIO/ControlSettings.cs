using System;
using System.Drawing;
using System.Windows.Forms;
using Languages;

namespace PRIDEVIO
{
    /// <summary>
    /// The Settings page: whether the notice for devices without a description is shown, the
    /// language, and the settings password. Apply saves the notice setting and switches the language
    /// of this console and of the notifier.
    /// </summary>
    public class ControlSettings : UserControl
    {
        private TabControl tabSettings;
        private TabPage tabPageSettings;
        private GroupBox NoticeGroupBox;
        private CheckBox cbDontShowNotice;
        private GroupBox LanguageGroupBox;
        private Label LanguageLabel;
        private ComboBox comboLanguages;
        private GroupBox PasswordGroupBox;
        private Button btnPassword;

        public ControlSettings()
        {
            InitializeComponent();
            Translated(tabPageSettings, "Tabs", "tab_settings");
            Translated(NoticeGroupBox, "Tab_settings", "group_notice");
            Translated(cbDontShowNotice, "Tab_settings", "cb_dont_show_notice");
            Translated(LanguageGroupBox, "Tab_settings", "group_language");
            Translated(LanguageLabel, "Tab_settings", "label_language");
            Translated(PasswordGroupBox, "Tab_settings", "group_password");
            Translated(btnPassword, "Tab_settings", "btn_password");

            // The stored value tells whether the notice is shown; the box says "do not show".
            cbDontShowNotice.Checked = new ApplicationSettings().GetOptionString(ApplicationSettings.SHOW_EMPTY_DEVICE_DESCRIPTION_NOTICE) == "0";
            LanguagesManager lm = LanguagesManager.GetInstance();
            foreach (object language in lm.GetLanguages())
                comboLanguages.Items.Add(language);
            // The current language is selected only when the list holds that index. Otherwise
            // nothing is selected, SelectedIndex stays -1, and ApplyChanges leaves the language
            // alone.
            if (lm.GetCurrentLang() < comboLanguages.Items.Count)
                comboLanguages.SelectedIndex = lm.GetCurrentLang();
            // The texts the window and its pages registered so far take the current language.
            lm.TranslateAll();
        }

        /// <summary>
        /// Registers the control's Text under "group.item" (e.g. "Tab_settings.group_notice") so
        /// TranslateAll can reset it later, and sets the current translation right away.
        /// </summary>
        private static void Translated(Control control, string group, string item)
        {
            LanguagesManager lm = LanguagesManager.GetInstance();
            lm.RegisterItem(group + "." + item, control, "Text");
            control.Text = lm.Translate(group, item);
        }

        /// <summary>True when the notice for devices without a description is not to be shown.</summary>
        public bool GetShowNotice()
        {
            return cbDontShowNotice.Checked;
        }

        public void setShowNotice(bool dontShow)
        {
            cbDontShowNotice.Checked = dontShow;
        }

        public void ApplyChanges()
        {
            // Stores 1 when the notice is shown and 0 when it is not, the same "0" the constructor
            // reads back.
            new ApplicationSettings().SetOptionInt(ApplicationSettings.SHOW_EMPTY_DEVICE_DESCRIPTION_NOTICE, cbDontShowNotice.Checked ? 0 : 1);

            LanguagesManager lm = LanguagesManager.GetInstance();
            int language = comboLanguages.SelectedIndex;
            // Texts are retranslated and the notifier is told only when a language is chosen,
            // differs from the current one and ChangeLanguage succeeds. The message carries the
            // index, e.g. "language:2".
            if (language >= 0 && language != lm.GetCurrentLang() && lm.ChangeLanguage(language))
            {
                lm.TranslateAll();
                new SieServiceCommunicator().SendMessageToNotifier("language:" + language);
            }
        }

        private void btnPassword_Click(object sender, EventArgs e)
        {
            // The dialog is disposed once it closes.
            using (PasswordManager passwordManager = new PasswordManager())
                passwordManager.ShowDialog(this);
        }

        private void InitializeComponent()
        {
            tabSettings = new TabControl();
            tabPageSettings = new TabPage();
            NoticeGroupBox = new GroupBox();
            cbDontShowNotice = new CheckBox();
            LanguageGroupBox = new GroupBox();
            LanguageLabel = new Label();
            comboLanguages = new ComboBox();
            PasswordGroupBox = new GroupBox();
            btnPassword = new Button();
            tabSettings.SuspendLayout();
            tabPageSettings.SuspendLayout();
            SuspendLayout();

            cbDontShowNotice.AutoSize = true;
            cbDontShowNotice.Location = new Point(11, 25);
            NoticeGroupBox.Controls.Add(cbDontShowNotice);
            NoticeGroupBox.Location = new Point(30, 12);
            NoticeGroupBox.Size = new Size(513, 60);

            LanguageLabel.AutoSize = true;
            LanguageLabel.Location = new Point(11, 28);
            comboLanguages.DropDownStyle = ComboBoxStyle.DropDownList;
            comboLanguages.Location = new Point(120, 24);
            comboLanguages.Size = new Size(200, 21);
            LanguageGroupBox.Controls.Add(LanguageLabel);
            LanguageGroupBox.Controls.Add(comboLanguages);
            LanguageGroupBox.Location = new Point(30, 90);
            LanguageGroupBox.Size = new Size(513, 60);

            btnPassword.Location = new Point(11, 22);
            btnPassword.Size = new Size(155, 23);
            btnPassword.UseVisualStyleBackColor = true;
            btnPassword.Click += new EventHandler(btnPassword_Click);
            PasswordGroupBox.Controls.Add(btnPassword);
            PasswordGroupBox.Location = new Point(30, 168);
            PasswordGroupBox.Size = new Size(513, 60);

            tabPageSettings.BackColor = SystemColors.Control;
            tabPageSettings.Controls.Add(NoticeGroupBox);
            tabPageSettings.Controls.Add(LanguageGroupBox);
            tabPageSettings.Controls.Add(PasswordGroupBox);
            tabPageSettings.Padding = new Padding(3);
            tabSettings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabSettings.Controls.Add(tabPageSettings);
            tabSettings.Location = new Point(0, 0);
            tabSettings.Size = new Size(584, 502);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabSettings);
            Name = "ControlSettings";
            Size = new Size(581, 502);
            tabPageSettings.ResumeLayout(false);
            tabSettings.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
