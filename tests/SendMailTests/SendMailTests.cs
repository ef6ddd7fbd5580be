/*
 * Sends mail through the SendMail COM object to the SmtpRecorder fixture on localhost and inspects
 * what the recorder kept. Send gives each message a fixed sender and recipient, lets the test set
 * the subject and body, and logs in with a password passed through EncryptSmtpPass. The recorder's
 * decoded login therefore shows whether the object turns the password back into plain text. The
 * fixture is shared by the whole class, so the constructor clears its lists before each test.
 */
using System;
using System.Net.Mail;
using SendMail_COMObject;
using Xunit;

public class SendMailTests : TestEnvironment, IClassFixture<SmtpRecorder>
{
    private readonly SmtpRecorder server;

    public SendMailTests(SmtpRecorder server)
    {
        this.server = server;
        server.Logins.Clear();
        server.Messages.Clear();
    }

    /// <summary>
    /// Produces the encrypted form that InitializeSMTP expects, using the object's own
    /// EncryptSmtpPass.
    /// </summary>
    private static string EncryptedPassword(string password)
    {
        string encrypted;
        new SendMail().EncryptSmtpPass(password, out encrypted);
        return encrypted;
    }

    private string Send(string user, Action<ISendMail> compose)
    {
        ISendMail mail = new SendMail();
        mail.AddFrom("alerts@example.org");
        mail.AddTo("admin@example.org");
        compose(mail);
        mail.InitializeSMTP("localhost", user, EncryptedPassword("s3cret"), true);
        mail.Send();
        // Exactly one message must have reached the recorder; a refused send throws before this
        // point.
        Assert.Single(server.Messages);
        return server.Messages[0];
    }

    [Fact]
    public void AlertIsSentWithItsTokenTranslatedAndTheDecodedLogin()
    {
        string message = Send("alerts", mail =>
        {
            mail.SetSubject("", false, false);
            mail.SetBody("Alert: $$$SiENotifier.DeviceConnectedText$$$ (host 1)", false);
        });

        // The recorder stores the login decoded as user:password, so seeing s3cret means the
        // object decrypted the password it was given.
        Assert.Equal(new[] { "alerts:s3cret" }, server.Logins);
        Assert.Contains("Subject: PRIDEVIO alert", message);
        Assert.Contains("Alert: A USB device was connected to this computer. (host 1)", message);
        Assert.Contains("To: admin@example.org", message);
    }

    [Fact]
    public void NoLoginWithoutAUser()
    {
        Send("", mail =>
        {
            mail.SetSubject("Nightly report", true, false);
            mail.SetBody("plain", false);
        });
        // With an empty user name the object skips AUTH, so the recorder keeps no login.
        Assert.Empty(server.Logins);
    }

    [Fact]
    public void ARefusedAlertIsReportedToTheCaller()
    {
        // The recorder answers 550 for the nobody@ recipient; the SmtpException reaches the caller
        // and no message text is kept.
        Assert.ThrowsAny<SmtpException>(() => Send("", mail =>
        {
            mail.AddTo("nobody@example.org");
            mail.SetSubject("s", true, false);
            mail.SetBody("x", false);
        }));
        Assert.Empty(server.Messages);
    }

    [Fact]
    public void SubjectIsTheGivenOneElseTheTestOrAlertText()
    {
        // With the first flag true the given subject is used; with it false the third flag picks
        // the test text, while the first test's false, false pair gives the alert text.
        Assert.Contains("Subject: Nightly report", Send("", mail => { mail.SetSubject("Nightly report", true, true); mail.SetBody("x", false); }));
        server.Messages.Clear();
        Assert.Contains("Subject: PRIDEVIO test mail", Send("", mail => { mail.SetSubject("Nightly report", false, true); mail.SetBody("x", false); }));
    }

    [Fact]
    public void BodyTranslatesEachTokenEvenAnUnclosedLastOneAndDropsWhatIsNoGroupDotKey()
    {
        string message = Send("", mail =>
        {
            mail.SetSubject("s", true, false);
            mail.SetBody("[$$$SiENotifier.MenuItemExit$$$|$$$nokey$$$|$$$a.b.c$$$|$$$SiENotifier.TrialTitle", false);
        });
        // Trace: MenuItemExit becomes Exit, nokey has no dot and a.b.c has two, so both become
        // empty, and the last token, without closing marks, is still translated to Trial period.
        Assert.Contains("[Exit|||Trial period", message);

        server.Messages.Clear();
        // With the body flag true, the given body is replaced by the test mail text.
        message = Send("", mail => { mail.SetSubject("s", true, true); mail.SetBody("ignored $$$SiENotifier.MenuItemExit$$$", true); });
        Assert.Contains("This is a test mail sent by PRIDEVIO.", message);
        Assert.DoesNotContain("ignored", message);
    }
}
