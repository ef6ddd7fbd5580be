/*
 * A modal dialog that either sets a first password or changes an existing one, storing the
 * password and its hint through the PasswordKeeper singleton. When shown, it translates its
 * captions and, depending on whether a password already exists, hides or shows the old-password
 * row, moving the rows below it and resizing the form. ProcessChange does the checks and the
 * store; after a success it swaps the OK button's Click handler to CloseForm and sets the button's
 * Tag to 1, while after a failure it leaves exactly one ProcessChange attached. Enter moves focus
 * through the fields, Enter in the hint box runs ProcessChange, and Escape there closes the form.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Languages;

#endregion

namespace PRIDEVIO
{
    public class PasswordManager : Form
    {
        private System.ComponentModel.IContainer components;
        private TextBox OldPasswordTextBox;
        private TextBox NewPasswordTextBox1;
        private TextBox NewPasswordTextBox2;
        private Label OldPasswordLabel;
        private Label NewPasswordLabel1;
        private Label NewPasswordLabel2;
        private Label MessageLabel;
        private Button MyOKButton;
        private Button MyCancelButton;
        private Label HintLabel;
        private TextBox HintTextBox;

        public PasswordManager()
        {
            InitializeComponent();
            // ProcessChange unboxes Tag as an int, so it must hold an int; 0 means no change has
            // succeeded yet.
            MyOKButton.Tag = 0;
        }
        /// <summary>
        /// Enables OK only while the sender has text; it is attached to the first new-password
        /// box's Leave event only when no password exists yet.
        /// </summary>
        private void CheckLenght(object sender, System.EventArgs e)
        {
            TextBox t = (TextBox)sender;
            if(t.Text.Length>0)
            {
                MyOKButton.Enabled = true;
            }
            else
            {
                MyOKButton.Enabled = false;
            }
        }
        private void PasswordManager_Shown(object sender, System.EventArgs e)
        {
            LanguagesManager lngManager = LanguagesManager.GetInstance();

            Text = lngManager.Translate("PasswordSettings", "form_Caption");
            OldPasswordLabel.Text = lngManager.Translate("PasswordSettings", "label_old_password");
            NewPasswordLabel1.Text = lngManager.Translate("PasswordSettings", "label_new_password");
            NewPasswordLabel2.Text = lngManager.Translate("PasswordSettings", "label_confirm_new_password");
            HintLabel.Text = lngManager.Translate("PasswordSettings", "label_password_hint");
            MyOKButton.Text = lngManager.Translate("PasswordSettings", "form_btn_ok");
            MyCancelButton.Text = lngManager.Translate("PasswordSettings", "form_btn_cancel");
            
            MessageLabel.Text = "";
            // OK stays disabled until a key is typed in the old-password box or the first
            // new-password box is left with text in it.
            MyOKButton.Enabled = false;



            if (PasswordKeeper.Instance.IsEmpty)
            {
                // if password is empty then we dont need to change password, but to set it. so we need to hide"old password" settings and reorganize form
                OldPasswordLabel.Visible = false;
                OldPasswordTextBox.Visible = false;
                // Removing a handler that is not attached does nothing, so this unsubscribe is
                // harmless on a first show.
                OldPasswordTextBox.Leave -= CheckLenght;
                // Each row moves up one 26-pixel step into the hidden old-password row's place,
                // and the form becomes 29 pixels shorter than in change mode.
                NewPasswordLabel1.Top = 62;
                NewPasswordTextBox1.Top = 62;
                NewPasswordTextBox1.Leave += CheckLenght;
                NewPasswordLabel2.Top = 88;
                NewPasswordTextBox2.Top = 88;
                HintLabel.Top = 114;
                HintTextBox.Top = 114;

                Height = 208;
                
            }
            else
            {
                // if it has password then we need to change it so we need to show old password TextBox
                OldPasswordLabel.Visible = true;
                OldPasswordTextBox.Visible = true;
                NewPasswordLabel1.Top = 88;
                NewPasswordTextBox1.Top = 88;
                // In change mode the old-password box's KeyPress enables OK instead, so this Leave
                // check is removed.
                NewPasswordTextBox1.Leave -= CheckLenght;
                NewPasswordLabel2.Top = 114;
                NewPasswordTextBox2.Top = 114;
                HintLabel.Top = 141;
                HintTextBox.Top = 141;

                Height = 237;
            }
            HintTextBox.Text = PasswordKeeper.Instance.LoadHint();
            // The designer attaches no Click handler to OK, so after this line exactly one
            // ProcessChange is attached.
            MyOKButton.Click -= CloseForm;
            MyOKButton.Click += ProcessChange;
        }
        private void ProcessChange(object sender, System.EventArgs e)
        {
            // The OK button's Tag is read, whether OK or Enter in the hint box raised the call.
            // Once it is 1, nothing is processed again.
            if (MyOKButton.Tag != null && (int)MyOKButton.Tag == 1) return;
            
            LanguagesManager lngManager = LanguagesManager.GetInstance();
            // if password is empty then set it
            if (PasswordKeeper.Instance.IsEmpty)
            {
                // On a mismatch nothing is stored; removing both handlers and then adding
                // ProcessChange back leaves a single subscription, so the next click runs the
                // checks once and does not close the form.
                if (NewPasswordTextBox1.Text != NewPasswordTextBox2.Text) // check if our new values for password repeated are the same
                {
                    MessageLabel.Text = lngManager.Translate("PasswordSettings", "message_passw_no_match");
                    MessageLabel.ForeColor = Color.Red;
                    MyOKButton.Click -= CloseForm;
                    MyOKButton.Click -= ProcessChange;
                    MyOKButton.Click += ProcessChange;
                    return;
                }
                else// set new password
                {
                    // SetPassword reports success as a bool; the form only switches to closing
                    // mode when it returns true.
                    if (PasswordKeeper.Instance.SetPassword(NewPasswordTextBox1.Text))// if changed
                    {
                        MessageLabel.Text = lngManager.Translate("PasswordSettings", "message_passw_set");
                        MessageLabel.ForeColor = SystemColors.ControlText;
                        // The next OK click closes the form, and Tag 1 stops a further Enter in
                        // the hint box from storing the password again.
                        MyOKButton.Click -= ProcessChange;
                        MyOKButton.Click += CloseForm;
                        MyOKButton.Tag = 1;

                        // The hint is kept only with a non-empty password: a new password of ""
                        // with hint "x" stores the hint "".
                        if (NewPasswordTextBox1.Text.Length > 0)
                        {
                            PasswordKeeper.Instance.SetHint(HintTextBox.Text);
                        }
                        else
                        {
                            PasswordKeeper.Instance.SetHint("");
                        }
                        
                    }
                    else// when something goes wrong while changing password
                    {
                        MessageLabel.Text = lngManager.Translate("PasswordSettings", "message_passw_error");
                        MessageLabel.ForeColor = Color.Red;
                        MyOKButton.Click -= CloseForm;
                        MyOKButton.Click -= ProcessChange;
                        MyOKButton.Click += ProcessChange;
                    }
                }
            }
            else // if old password is set
            {
                // The old password is checked first, so a wrong old password stops the change
                // before the new fields are compared.
                if (!PasswordKeeper.Instance.Loggin(OldPasswordTextBox.Text))
                {
                    MessageLabel.Text = lngManager.Translate("PasswordSettings", "message_passw_incorrect");
                    MessageLabel.ForeColor = Color.Red;
                    MyOKButton.Click -= CloseForm;
                    MyOKButton.Click -= ProcessChange;
                    MyOKButton.Click += ProcessChange;
                    return;
                }

                if (NewPasswordTextBox1.Text != NewPasswordTextBox2.Text) // check if our new values for password repeated are the same
                {
                    MessageLabel.Text = lngManager.Translate("PasswordSettings", "message_passw_no_match");
                    MessageLabel.ForeColor = Color.Red;
                    MyOKButton.Click -= CloseForm;
                    MyOKButton.Click -= ProcessChange;
                    MyOKButton.Click += ProcessChange;
                    return;
                }
                else// set new password
                {
                    // Same steps as in the first-set branch, except that here the hint is stored
                    // before the handlers are swapped.
                    if (PasswordKeeper.Instance.SetPassword(NewPasswordTextBox1.Text))// if changed
                    {
                        MessageLabel.Text = lngManager.Translate("PasswordSettings", "message_passw_set");
                        MessageLabel.ForeColor = SystemColors.ControlText;
                        if (NewPasswordTextBox1.Text.Length > 0)
                        {
                            PasswordKeeper.Instance.SetHint(HintTextBox.Text);
                        }
                        else
                        {
                            PasswordKeeper.Instance.SetHint("");
                        }
                        MyOKButton.Click -= ProcessChange;
                        MyOKButton.Click += CloseForm;
                        MyOKButton.Tag = 1;
                    }
                    else// when something goes wrong while changing password
                    {
                        MessageLabel.Text = lngManager.Translate("PasswordSettings", "message_passw_error");
                        MessageLabel.ForeColor = Color.Red;
                        MyOKButton.Click -= CloseForm;
                        MyOKButton.Click -= ProcessChange;
                        MyOKButton.Click += ProcessChange;
                    }
                }
            }
        }
        private void CloseForm(object sender, System.EventArgs e)
        {
            Close();
        }
        #region RefactorOpportunity
        
        /// <summary>
        /// Only Enter moves focus to c; the event is not marked handled, so other keys reach the
        /// box as typed.
        /// </summary>
        private void check_Key_Pressed(object sender, KeyPressEventArgs e, Control c)
        {
            if (e.KeyChar == '\r')
            {
                c.Focus();
            }
        }

        /// <summary>
        /// Any key here enables OK, including Enter, which also moves focus on.
        /// </summary>
        private void OldPasswordTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            check_Key_Pressed(sender, e, NewPasswordTextBox1);
            MyOKButton.Enabled = true;
        }

        private void NewPasswordTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            check_Key_Pressed(sender, e, NewPasswordTextBox2);
        }

        /// <summary>
        /// Completes the Enter chain old password, new password, confirmation, hint.
        /// </summary>
        private void NewPasswordTextBox2_KeyPress(object sender, KeyPressEventArgs e)
        {
            check_Key_Pressed(sender, e, HintTextBox);
        }
        #endregion
        /// <summary>
        /// Escape (27) closes without storing anything.
        /// </summary>
        private void HintTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                Close();
            }
            else if (e.KeyChar == '\r')
            {
                // This runs even while OK is still disabled; the sender is not used by
                // ProcessChange.
                ProcessChange(sender, e);
                // Moving focus to OK lets the next Enter press the button, which closes the form
                // after a success or repeats the checks after a failure.
                MyOKButton.Focus();
            }
        }







        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when Dispose is called from code, not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordManager));
            this.OldPasswordTextBox = new System.Windows.Forms.TextBox();
            this.NewPasswordTextBox1 = new System.Windows.Forms.TextBox();
            this.NewPasswordTextBox2 = new System.Windows.Forms.TextBox();
            this.OldPasswordLabel = new System.Windows.Forms.Label();
            this.NewPasswordLabel1 = new System.Windows.Forms.Label();
            this.NewPasswordLabel2 = new System.Windows.Forms.Label();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.MyOKButton = new System.Windows.Forms.Button();
            this.MyCancelButton = new System.Windows.Forms.Button();
            this.HintLabel = new System.Windows.Forms.Label();
            this.HintTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // OldPasswordTextBox
            // 
            this.OldPasswordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OldPasswordTextBox.Location = new System.Drawing.Point(162, 60);
            this.OldPasswordTextBox.MaxLength = 16;
            this.OldPasswordTextBox.Name = "OldPasswordTextBox";
            this.OldPasswordTextBox.Size = new System.Drawing.Size(137, 20);
            this.OldPasswordTextBox.TabIndex = 0;
            this.OldPasswordTextBox.UseSystemPasswordChar = true;
            this.OldPasswordTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OldPasswordTextBox_KeyPress);
            // 
            // NewPasswordTextBox1
            // 
            this.NewPasswordTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NewPasswordTextBox1.Location = new System.Drawing.Point(162, 86);
            this.NewPasswordTextBox1.MaxLength = 16;
            this.NewPasswordTextBox1.Name = "NewPasswordTextBox1";
            this.NewPasswordTextBox1.Size = new System.Drawing.Size(137, 20);
            this.NewPasswordTextBox1.TabIndex = 1;
            this.NewPasswordTextBox1.UseSystemPasswordChar = true;
            this.NewPasswordTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NewPasswordTextBox1_KeyPress);
            // 
            // NewPasswordTextBox2
            // 
            this.NewPasswordTextBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NewPasswordTextBox2.Location = new System.Drawing.Point(162, 112);
            this.NewPasswordTextBox2.MaxLength = 16;
            this.NewPasswordTextBox2.Name = "NewPasswordTextBox2";
            this.NewPasswordTextBox2.Size = new System.Drawing.Size(137, 20);
            this.NewPasswordTextBox2.TabIndex = 2;
            this.NewPasswordTextBox2.UseSystemPasswordChar = true;
            this.NewPasswordTextBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NewPasswordTextBox2_KeyPress);
            // 
            // OldPasswordLabel
            // 
            this.OldPasswordLabel.BackColor = System.Drawing.SystemColors.Control;
            this.OldPasswordLabel.Location = new System.Drawing.Point(8, 62);
            this.OldPasswordLabel.Name = "OldPasswordLabel";
            this.OldPasswordLabel.Size = new System.Drawing.Size(148, 18);
            this.OldPasswordLabel.TabIndex = 3;
            this.OldPasswordLabel.Text = "Old Password:";
            this.OldPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NewPasswordLabel1
            // 
            this.NewPasswordLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.NewPasswordLabel1.Location = new System.Drawing.Point(8, 88);
            this.NewPasswordLabel1.Name = "NewPasswordLabel1";
            this.NewPasswordLabel1.Size = new System.Drawing.Size(148, 18);
            this.NewPasswordLabel1.TabIndex = 4;
            this.NewPasswordLabel1.Text = "New Password:";
            this.NewPasswordLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NewPasswordLabel2
            // 
            this.NewPasswordLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.NewPasswordLabel2.Location = new System.Drawing.Point(8, 114);
            this.NewPasswordLabel2.Name = "NewPasswordLabel2";
            this.NewPasswordLabel2.Size = new System.Drawing.Size(148, 18);
            this.NewPasswordLabel2.TabIndex = 5;
            this.NewPasswordLabel2.Text = "Verify Password:";
            this.NewPasswordLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MessageLabel
            // 
            this.MessageLabel.Location = new System.Drawing.Point(12, 9);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(282, 43);
            this.MessageLabel.TabIndex = 6;
            this.MessageLabel.Text = "label1";
            this.MessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MyOKButton
            // 
            this.MyOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MyOKButton.Location = new System.Drawing.Point(14, 170);
            this.MyOKButton.Name = "MyOKButton";
            this.MyOKButton.Size = new System.Drawing.Size(75, 23);
            this.MyOKButton.TabIndex = 4;
            this.MyOKButton.Text = "Ok";
            this.MyOKButton.UseVisualStyleBackColor = true;
            // 
            // MyCancelButton
            // 
            this.MyCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.MyCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.MyCancelButton.Location = new System.Drawing.Point(213, 170);
            this.MyCancelButton.Name = "MyCancelButton";
            this.MyCancelButton.Size = new System.Drawing.Size(75, 23);
            this.MyCancelButton.TabIndex = 5;
            this.MyCancelButton.Text = "CancelButton";
            this.MyCancelButton.UseVisualStyleBackColor = true;
            // 
            // HintLabel
            // 
            this.HintLabel.BackColor = System.Drawing.SystemColors.Control;
            this.HintLabel.Location = new System.Drawing.Point(8, 141);
            this.HintLabel.Name = "HintLabel";
            this.HintLabel.Size = new System.Drawing.Size(148, 18);
            this.HintLabel.TabIndex = 9;
            this.HintLabel.Text = "Password Hint:";
            this.HintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // HintTextBox
            // 
            this.HintTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.HintTextBox.Location = new System.Drawing.Point(162, 141);
            this.HintTextBox.MaxLength = 20;
            this.HintTextBox.Name = "HintTextBox";
            this.HintTextBox.Size = new System.Drawing.Size(137, 20);
            this.HintTextBox.TabIndex = 3;
            this.HintTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HintTextBox_KeyPress);
            // 
            // PasswordManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.MyCancelButton;
            this.ClientSize = new System.Drawing.Size(306, 205);
            this.Controls.Add(this.HintTextBox);
            this.Controls.Add(this.HintLabel);
            this.Controls.Add(this.MyCancelButton);
            this.Controls.Add(this.MyOKButton);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.NewPasswordLabel2);
            this.Controls.Add(this.NewPasswordLabel1);
            this.Controls.Add(this.OldPasswordLabel);
            this.Controls.Add(this.NewPasswordTextBox2);
            this.Controls.Add(this.NewPasswordTextBox1);
            this.Controls.Add(this.OldPasswordTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordManager";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Password Manager";
            this.Shown += new System.EventHandler(this.PasswordManager_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
