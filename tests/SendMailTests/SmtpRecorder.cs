/*
 * Runs a minimal SMTP server on a background thread that accepts one loopback connection at a time
 * and answers commands line by line. Each session's AUTH credentials and DATA text are appended to
 * the public lists under a lock, and the tests read them after a send returns. Dispose stops the
 * listener, which makes the blocked accept throw and ends the thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// A small SMTP server on the loopback port that App.config names. It offers AUTH LOGIN, refuses
/// the mailbox nobody@, and keeps what each session sent: the login and the message text.
/// </summary>
public sealed class SmtpRecorder : IDisposable
{
    public const int Port = 40125;
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
    private readonly Thread thread;
    public readonly List<string> Logins = new List<string>();
    public readonly List<string> Messages = new List<string>();

    public SmtpRecorder()
    {
        listener.Start();
        // A background thread does not keep the test process alive if Dispose is never called.
        thread = new Thread(Serve) { IsBackground = true };
        thread.Start();
    }

    private void Serve()
    {
        // Stopping the listener ends AcceptTcpClient with one of the two caught exceptions, which
        // leaves the loop quietly.
        try
        {
            while (true)
            {
                // Sessions are served one after another; a second client waits until the first
                // quits or disconnects.
                using (TcpClient client = listener.AcceptTcpClient())
                    Session(client.GetStream());
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    private void Session(Stream stream)
    {
        var reader = new StreamReader(stream, Encoding.ASCII);
        // AutoFlush sends each reply at once, and CRLF line ends are what SMTP clients expect.
        var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
        writer.WriteLine("220 recorder ready");
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            // Only the first word decides the reply, compared case-insensitively; anything
            // unmatched, such as MAIL or an accepted RCPT, gets 250.
            string verb = line.Split(' ')[0].ToUpperInvariant();
            if (verb == "EHLO")
            {
                writer.WriteLine("250-recorder");
                writer.WriteLine("250 AUTH LOGIN");
            }
            else if (verb == "AUTH")
            {
                // Each of the two 334 prompts reads one base64 line, and the pair is stored as
                // user:password.
                writer.WriteLine("334 VXNlcm5hbWU6");
                string user = Decode(reader.ReadLine());
                writer.WriteLine("334 UGFzc3dvcmQ6");
                string password = Decode(reader.ReadLine());
                lock (Logins) Logins.Add(user + ":" + password);
                writer.WriteLine("235 accepted");
            }
            else if (verb == "DATA")
            {
                writer.WriteLine("354 go on");
                var text = new StringBuilder();
                // The lines up to the lone dot make up the message; a dropped connection also ends
                // the text, and dot-stuffing is not undone.
                while ((line = reader.ReadLine()) != null && line != ".")
                    text.AppendLine(line);
                lock (Messages) Messages.Add(text.ToString());
                writer.WriteLine("250 kept");
            }
            else if (verb == "RCPT" && line.Contains("nobody@"))
            {
                writer.WriteLine("550 no such mailbox");
            }
            else if (verb == "QUIT")
            {
                writer.WriteLine("221 bye");
                // QUIT ends the session, and the using around Session then closes the client.
                return;
            }
            else
            {
                writer.WriteLine("250 ok");
            }
        }
    }

    private static string Decode(string base64)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
