using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Languages;

namespace SplashScreen
{
    /// <summary>
    /// The modal "please wait" window shown while a worker runs. Its Tag is the worker Thread, and
    /// it closes itself once that thread has ended. Callers may set Text, which it also shows.
    /// </summary>
    public class SplashScreenForm : Form
    {
        private readonly Label message = new Label();
        private readonly System.Windows.Forms.Timer watch = new System.Windows.Forms.Timer();

        public SplashScreenForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 70);
            message.Dock = DockStyle.Fill;
            message.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(message);
            Text = LanguagesManager.GetInstance().Translate("SplashScreen", "please_wait");
            watch.Interval = 100;
            watch.Tick += CloseOnceDone;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            message.Text = Text;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            watch.Start();
        }

        private void CloseOnceDone(object sender, EventArgs e)
        {
            Thread worker = Tag as Thread;
            if (worker == null || !worker.IsAlive)
            {
                watch.Stop();
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                watch.Dispose();
            base.Dispose(disposing);
        }
    }
}
