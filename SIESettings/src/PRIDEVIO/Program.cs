using System;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace PRIDEVIO
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // The notifier looks for this mutex (and the process SIESettings) before it starts the console.
            bool created;
            Mutex mutex = new Mutex(false, ProjectSettings.SiEMutex, out created);
            if (!created)
            {
                SiEMessageBox.Show("Another instance of " + Application.ExecutablePath + " is already started.", MainForm.MainProjectIcon);
                return;
            }
            // Relative paths resolve against the executable's folder.
            Directory.SetCurrentDirectory(new FileInfo(Application.ExecutablePath).DirectoryName);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm mainForm = new MainForm();
            if (!MainForm.WasExpired)
                WatchService(mainForm);
            Application.Run(mainForm);
            GC.KeepAlive(mutex);
        }

        /// <summary>
        /// Looks at the device service every two seconds and tells the main window when it stops or
        /// starts again (MainForm.OnServiceStatusChanged). Runs on the window's thread.
        /// </summary>
        internal static void WatchService(MainForm mainForm)
        {
            bool stopped = IsStopped();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 2000;
            timer.Tick += delegate
            {
                if (IsStopped() != stopped)
                {
                    stopped = !stopped;
                    mainForm.OnServiceStatusChanged(stopped);
                }
            };
            mainForm.FormClosed += delegate { timer.Dispose(); };
            timer.Start();
        }

        private static bool IsStopped()
        {
            ServiceControllerStatus status = new ServiceController(ProjectSettings.ServiceName).Status;
            return status == ServiceControllerStatus.Stopped || status == ServiceControllerStatus.StopPending;
        }
    }
}
