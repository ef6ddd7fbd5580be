/*
 * Implements a COM class that collects one e-mail's fields through separate setters and sends the
 * message over SMTP in Send. Subject and body text can come from the language files through
 * LanguagesManager. A non-test body may also embed translation keys between $$$ markers. Fields
 * persist between sends.
 */
using System;
using System.Net.Mail;
using SendMail_COMObject;
using System.Runtime.InteropServices;
using Languages;
using PRIDEVIO;

namespace SendMail_COMObject
{
	[Guid("B8A1ED4C-0D19-4a04-951F-72033FE9BF58")]
	public class SendMail: ISendMail
    {
        private string from;
        private string to;
        private string cc;
        private string bcc;
        private string subject;
        private string body;
        private string SmtpServer;
        private string SmtpUser;
        private string SmtpPass;
        private bool SmtpAuthRequired;
		public SendMail()
		{
            LanguagesManager langman = LanguagesManager.GetInstance();
            // GetInstance already loads the languages once, on first creation. This second Refresh
            // re-reads the language list and registry index, so each new object sees the current
            // settings.
            langman.Refresh();           
        }
        public void AddFrom(string from) 
        {
            this.from = from;
        }
        
        public void AddTo(string to)
        {
            this.to = to;
        }
        
        public void AddCc(string cc)
        {
            this.cc = cc;
        }
        
        public void AddBcc(string bcc)
        {
            this.bcc = bcc;
        }
        
        public void SetSubject(string subject, bool isSubjSet, bool isTestMail)
        {            
            LanguagesManager langman = LanguagesManager.GetInstance();
            // An explicit subject takes precedence over the test flag. Otherwise the subject is
            // translated text, or an empty string if neither language table has the key.
            if (isSubjSet) 
            {
                this.subject = subject;
            } 
            else if (isTestMail) {
                this.subject = langman.Translate("Tab_notifications", "subject_test_mail");
            } 
            else 
            {
                this.subject = langman.Translate("Tab_notifications", "subject_alert_mail");
            }
        }

        public void SetBody(string body, bool isTestMail)
        {            
            LanguagesManager langman = LanguagesManager.GetInstance();
            if (isTestMail) {
                this.body = langman.Translate("Tab_notifications", "body_test_mail");
            } else 
            {
                string separator = "$$$";
                System.Text.StringBuilder result = new System.Text.StringBuilder();
                int startPos = 0;
                int endPos = 0;
                int index = 0;
                while (true) 
                {
                    // Splits the body on $$$ and translates every odd-numbered piece. For example,
                    // "Disk $$$G.k$$$ full" gives "Disk ", "G.k" and " full", and only "G.k" is
                    // looked up. The body must not be null here.
                    endPos = body.IndexOf(separator, endPos);
                    if (endPos < 0) endPos = body.Length;
                    string token = body.Substring(startPos, endPos - startPos);
                    if (index % 2 == 1) result.Append(Translate(token));
                    else result.Append(token);
                    ++index;
                    if (endPos == body.Length) break;
                    endPos += separator.Length;
                    startPos = endPos;
                }
                this.body = result.ToString();
            }

        }

        private string Translate(string t)
        {
            LanguagesManager langman = LanguagesManager.GetInstance();
            string[] values = t.Split('.');
            // A key must contain exactly one dot; "a.b.c", or text with no dot at all, translates
            // to an empty string.
            if (values.Length == 2) return langman.Translate(values[0], values[1]);
            return "";
        }

        public void InitializeSMTP(string ServerName, string user, string pass, bool isPasswordEncrypted)
        {
            SmtpServer = ServerName;
            SmtpUser = user;
            if (isPasswordEncrypted)
            {
                // The incoming value is Base64 of UTF-16 text, the same form EncryptSmtpPass
                // produces. Malformed Base64 throws a FormatException.
                byte[] passwordInBytes = System.Convert.FromBase64String(pass);
                SmtpPass = System.Text.Encoding.Unicode.GetString(passwordInBytes);
            } 
            else 
            {
                SmtpPass = pass;
            }
            // Credentials are sent only when a user name is given; a password on its own never
            // triggers authentication.
            SmtpAuthRequired = user != null && user.Length > 0;
        }
        
        public void Send()
        {
            // The message constructor requires from and to to be valid addresses. Null or empty
            // values throw before any connection is made.
            try
            {
                using MailMessage oMessage = new MailMessage(from, to);
                // cc and bcc are skipped only when null. Add parses the string, so an empty string
                // throws an ArgumentException.
                if (cc != null) oMessage.CC.Add(cc);
                if (bcc != null) oMessage.Bcc.Add(bcc);
                oMessage.Subject = subject;
                oMessage.Body = body;

                using SmtpClient smtp = new SmtpClient(SmtpServer);
                if (SmtpAuthRequired) 
                {
                    smtp.Credentials = new System.Net.NetworkCredential(SmtpUser, SmtpPass);
                }
                smtp.Send(oMessage);
            }
            catch (SmtpException)
            {
                // the caller (the service, through COM) learns of the failure
                throw;
            }
        }

        /// <summary>
        /// Reverses the decoding in InitializeSMTP: it takes the UTF-16 bytes of the password and
        /// encodes them as Base64.
        /// </summary>
        public void EncryptSmtpPass(string password, out string encryptedPass)
        {
            byte[] passwordInBytes = System.Text.Encoding.Unicode.GetBytes(password);
            encryptedPass = Convert.ToBase64String(passwordInBytes);
        }
    }
}
