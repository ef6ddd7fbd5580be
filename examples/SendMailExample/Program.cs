using System;
using SendMail_COMObject;

// Does what the device service does through COM: composes an alert whose body carries a
// $$$group.key$$$ token, logs in with a base64 password and sends it.
// Usage: SendMailExample [smtp host] [recipient]
class Program
{
    static int Main(string[] args)
    {
        string server = args.Length > 0 ? args[0] : "localhost";
        string to = args.Length > 1 ? args[1] : "admin@example.org";

        ISendMail mail = new SendMail();
        mail.AddFrom("alerts@example.org");
        mail.AddTo(to);
        mail.SetSubject("", false, false);
        mail.SetBody("Alert from the device service: $$$SiENotifier.DeviceConnectedText$$$", false);
        string password;
        ((SendMail)mail).EncryptSmtpPass("secret", out password);
        mail.InitializeSMTP(server, "alerts", password, true);
        try
        {
            mail.Send();
        }
        catch (System.Net.Mail.SmtpException e)
        {
            Console.WriteLine("The SMTP server " + server + " did not take the alert: " + e.Message);
            return 1;
        }
        Console.WriteLine("Alert handed to the SMTP server " + server + " for " + to);
        return 0;
    }
}
