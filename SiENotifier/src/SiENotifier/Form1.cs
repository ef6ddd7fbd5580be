/*
 * Runs the tray notifier: a form that never stays visible and exists to own a tray icon, its
 * context menu and a message loop. The constructor registers balloon types by message tag, then
 * starts a native pipe server. Its callback, ProcessServiceNotification, moves each
 * colon-separated service message onto the window's thread, updates the icon, its visibility or
 * the language, and shows a balloon when the tag calls for one. The trusted-device tag is handled
 * on the pipe thread instead, where it may block for minutes. Registered window messages from
 * other processes close the notifier or relabel the menu, and double-clicking the icon starts or
 * restores the settings process.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Languages;
using SiENotifier;
using PRIDEVIO;

namespace SiENotifier
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Maps a message tag, the first colon-separated field, to a balloon type. Create is called
        /// with that tag only when a branch asks for a balloon.
        /// </summary>
        private Factory<string, BaloonMessageBase> factory;
        private Mutex m_applicationMutex;
        /// <summary>
        /// Keeps the pipe callback delegate reachable while native code holds a pointer to it;
        /// released in StopMe.
        /// </summary>
        private GCHandle keepAliveServiceNotificationDelegate;
        // Hands work to the window's thread: the window itself is made anew once as it first paints.
        private readonly Control windowThread = new Control();

        /// <summary>
        /// RegisterWindowMessage returns the same id in every process that registers the same
        /// string, so other programs can post these messages to the notifier by name.
        /// </summary>
        private static uint NOTIFIER_CLOSE_MSG = RegisterWindowMessage("sie_close_notifier");
        private static uint NOTIFIER_LANG_MSG = RegisterWindowMessage("sie_languages");

        [DllImport("user32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern UInt32 RegisterWindowMessage(String lpString);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        private System.Drawing.Icon iconActive = Properties.Resources.sie_tray_yes;
        private System.Drawing.Icon iconInactive = Properties.Resources.sie_tray_no;

        public Form1(Mutex applicationMutex)
        {
            InitializeComponent();          
            // Creating the handle here, on the constructing thread, is what lets InvokeRequired
            // and Invoke route calls from the pipe thread back to this thread.
            windowThread.CreateControl();
            m_applicationMutex = applicationMutex;

            Icon = Properties.Resources.sie_main;
            BuildRightClickMenu();

            notifyIcon1.Icon = iconActive;

            // The empty tag maps to NullMessage; the other tags come from service messages, and
            // factory.Create uses them as keys.
            factory.Register<NullMessage>("");
            factory.Register<BMConnected>(SiEPipeMessages.SiEMessageDeviceChanged);
            factory.Register<BMTrialExpire>(SiEPipeMessages.SiEMessageTrial);
            factory.Register<BMTrialExpired>(SiEPipeMessages.SiEMessageTrialExpired);
            factory.Register<BMPanicMode>("mode_panic");
            factory.Register<BMNeedReboot>("need-reboot");
            
            ShowInTaskbar = false;

            ApplicationSettings appSettings = new ApplicationSettings();
            // Defaults to 1, so the icon is hidden only when a DWORD value of 0 is stored.
            int showTray = appSettings.GetOptionDword("mode.tray", 1 );
            if (showTray == 0)
            {
                notifyIcon1.Visible = false;
            }
            else
            {
                notifyIcon1.Visible = true;
            }

            SiENativeImports.ProcessMessageDelegate processMessage = new SiENativeImports.ProcessMessageDelegate(ProcessServiceNotification);
            // The handle must exist before the server starts, because the server may call back at
            // once.
            keepAliveServiceNotificationDelegate = GCHandle.Alloc(processMessage);
            SiENativeImports.SieStartPipeServer("notifier", processMessage);
        }

        /// <summary>
        /// Runs on the pipe thread. It announces this process id to the service, runs the given
        /// program with -gtd and waits for it. On a positive exit code it reports that code,
        /// broadcasts a registered message, and shows a balloon on the window's thread.
        /// </summary>
        private void HandleTrustedDeviceConnectedEvent(String processName)
        {
            int processID = System.Diagnostics.Process.GetCurrentProcess().Id;
            SieServiceCommunicator sieServiceComm = new SieServiceCommunicator();
            // Sends a request such as PUT:TRUSTED:1234 for process id 1234.
            sieServiceComm.GetReplyTo("PUT:TRUSTED:" + processID);

            // ruleaza tdTester.exe -gtd (trusted device test)
            string siePath = "\"" + processName + "\"" + " -gtd";

            uint timeOut = 180000;  // 3 min
            // Quoting keeps a path with spaces whole, for example "C:\a b\t.exe" -gtd.
            uint hr = SiENativeImports.RunTrustedProcessAndWaitForExitCode(siePath, timeOut);

            // trimit si rezultatul test-ului
            if (((int)hr) > 0)
            {
                // Reached only for exit codes above zero; zero and codes such as 0x80000001, which
                // turn negative after the cast, send nothing and show no balloon.
                sieServiceComm.GetReplyTo("PUT:TRUSTED:" + hr);

                // The registered id is used as the message number in PostMessage, despite the
                // variable's name. Ten posts at 500 ms spacing span about five seconds.
                uint wParam = RegisterWindowMessage("TrustedDevice::StartTest");
                for (int i = 0; i < 10; i++)
                {
                    Thread.Sleep(500);
                    SiEInterop.PostMessage(
                        SiEInterop.HWND_BROADCAST,
                        wParam,
                        IntPtr.Zero,
                        IntPtr.Zero);
                }

                BMTrustedDevice connected = new BMTrustedDevice();
                // Invoke blocks the pipe thread until the balloon call returns on the window's
                // thread.
                windowThread.Invoke(new MethodInvoker(() => connected.ShowMessage(ref notifyIcon1, null)));
            }
        }

        /// <summary>
        /// Every path returns 0 with no reply buffer. Most branches only set removable, mockDevice
        /// and sendConnectedMessage, and a single block after the branches decides whether to show
        /// a balloon.
        /// </summary>
        private int ProcessServiceNotification(string szMessage, ref IntPtr replyHGlobal, ref int replySizeBytes)
        {
            replyHGlobal = IntPtr.Zero;
            replySizeBytes = 0;

            // The pipe server calls in on its own thread, and the tray icon answers only on the
            // window's thread; the trusted-device test runs on in the pipe's thread.
            if (windowThread.InvokeRequired && !szMessage.StartsWith(SiEPipeMessages.SiEMessageTdApp))
                return (int)windowThread.Invoke(new SiENativeImports.ProcessMessageDelegate(ProcessServiceNotification), szMessage, replyHGlobal, replySizeBytes);
           
            // A message such as TAG:1:0 splits into TAG, 1 and 0. Split always yields at least one
            // element.
            string[] message = szMessage.Split(':');
            uint removable = 0;
            uint mockDevice = 0;

            bool sendConnectedMessage = false;

            if (message.Length >= 3 &&
                message[0].Equals(SiEPipeMessages.SiEMessageDeviceChanged) &&
                  message[1] == "1")      // 1 - Add-verificat daca device.ejected este 0 
            {
                // Balloon only for an add (second field 1) whose third field is 0. removable
                // becomes 1 and goes to the balloon as args[0].
                if (message[2] == "0")
                {
                    removable = 1;
                    mockDevice = 0;
                    sendConnectedMessage = true;
                }
            }
            else if (message.Length >= 3 && message[0].Equals(SiEPipeMessages.SiEMessageTdApp)) 
            {
                // Rejoins the two fields after the tag so that a colon removed by Split is
                // restored: TAG:C:\x\t.exe gives C:\x\t.exe.
                String processName = message[1] + ":" + message[2];
                HandleTrustedDeviceConnectedEvent(processName);

                sendConnectedMessage = false;
            }
            else if (message.Length >= 2 && message[0].Equals(SiEPipeMessages.SiEMessageTrial))
            {
                uint days = 0;
                // Days remaining are passed to the balloon through removable; an unparsable field
                // leaves 0.
                uint.TryParse(message[1], out days);
                
                removable = days;
                mockDevice = 0;
                sendConnectedMessage = true;
            }
            else if (message.Length >= 2 && message[0].Equals("sie_show_notifier"))
            {
                // Only "0" hides the icon; any other value shows it.
                bool hideTray = message[1].Equals("0");
                this.notifyIcon1.Visible = !hideTray;
            }
            else if (message.Length >= 2 && message[0].Equals("mode_panic"))
            {
                if (message[1].Equals("1"))
                {
                    sendConnectedMessage = true;         
                    removable = 0;
                    mockDevice = 0;
                }
            }
            else if (message.Length >= 1 && message[0].Equals("sie_trial_expired"))
            {

                // Matches on the tag alone, since any split has at least one element.
                sendConnectedMessage = true;         
                removable = 0;
                mockDevice = 0;
            }
            else if (message.Length > 1 && message[0].Equals("need-reboot"))
            {
                // Requires at least one field after the tag.
                sendConnectedMessage = true;
                removable = 0;
                mockDevice = 0;
            }
            else if (message.Length >= 2 && message[0] == "language")
            {
                int index = 0;
                // A non-numeric index is ignored and the language stays as it is.
                if (int.TryParse(message[1], out index))
                {
                    LanguagesManager manager = LanguagesManager.GetInstance();
                    manager.ChangeLanguage(index);
                }
            }
            else if (message.Length >= 2 && "sie_get_rights" == message[0])
            {
                // Starts the blink sequence; the second field is not read.
                BlinkSysTrayIcon();            
            }
            else if (message.Length >= 2 && "sie_no_network" == message[0])
            {
                if (message[1].Equals("1"))
                {
                    // Values other than "1" or "0" leave the icon unchanged.
                    notifyIcon1.Icon = Properties.Resources.epp_tray_yes;
                }
                else if(message[1].Equals("0"))
                {
                    notifyIcon1.Icon = Properties.Resources.epp_tray_no;
                }

            }

            // A hidden icon suppresses every balloon, including when sie_show_notifier hid it
            // earlier in this same call.
            if (notifyIcon1.Visible == false)
            {
                sendConnectedMessage = false;
            }

            BaloonMessageBase msg = null;
            if ( sendConnectedMessage == true )
            {
                msg = factory.Create(message[0]);
            }

            if (msg != null)
            {
                // The balloon receives two boxed uints: removable, then mockDevice, which every
                // branch leaves at 0.
                object[] args = new object[2];
                args[0] = removable;
                args[1] = mockDevice;
                
                msg.ShowMessage(ref notifyIcon1, args);
            }
            else
            {
                // message could have been NOT handled or IGNORED
            }

            return 0;
        }

        /// <summary>
        /// Blinks the icon for two seconds. The small timer swaps icons every 190 ms, so about ten
        /// swaps occur, until the big timer's 2000 ms tick stops both. Tag "YES" seeds the swap
        /// state. Both timers are synchronized to this form, so their handlers run on the window's
        /// thread. The handlers are attached here and detached in bigBlinkTimer_Elapsed.
        /// </summary>
        void BlinkSysTrayIcon()
        {
            notifyIcon1.Tag = "YES";

            bigBlinkTimer.Interval = 2000;
            bigBlinkTimer.Elapsed += new System.Timers.ElapsedEventHandler(bigBlinkTimer_Elapsed);
            bigBlinkTimer.Enabled = true;
            bigBlinkTimer.Start();

            smallBlinkTimer.Interval = 190;
            smallBlinkTimer.Enabled = true;
            smallBlinkTimer.Elapsed += new System.Timers.ElapsedEventHandler(smallBlinkTimer_Elapsed);
            smallBlinkTimer.Start();
        }

        void smallBlinkTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            swapIcons();
        }

        void bigBlinkTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            smallBlinkTimer.Stop();
            bigBlinkTimer.Stop();
            smallBlinkTimer.Elapsed -= new System.Timers.ElapsedEventHandler(smallBlinkTimer_Elapsed);
            bigBlinkTimer.Elapsed -= new System.Timers.ElapsedEventHandler(bigBlinkTimer_Elapsed);    
            // Ends on the active icon whichever state the swap had reached.
            notifyIcon1.Icon = Properties.Resources.epp_tray_yes;
        }

        private void swapIcons()
        {
            // A Tag other than "YES" or "NO" leaves the icon as it is.
            if ((string)notifyIcon1.Tag == "YES")
            {
                notifyIcon1.Icon = Properties.Resources.transparent_icon;
                notifyIcon1.Tag = "NO";
            }
            else if ((string)notifyIcon1.Tag == "NO")
            {
                notifyIcon1.Icon = Properties.Resources.epp_tray_yes;
                notifyIcon1.Tag = "YES";
            }
        }

        void BuildRightClickMenu()
        {
            LanguagesManager manager = LanguagesManager.GetInstance();
            // Reapplied whenever the language message arrives, so the menu follows the current
            // language.
            toolStripMenuItem1.Text = manager.Translate("SiENotifier", "MenuItemSettingAppString");
            toolStripMenuItem2.Text = manager.Translate("SiENotifier", "MenuItemExit");
        }

        protected override void WndProc(ref Message m)
        {
            // Both registered messages are consumed here and never reach base.WndProc.
            if (m.Msg == NOTIFIER_CLOSE_MSG)
            {
                StopMe();
                return;
            }

            if (m.Msg == NOTIFIER_LANG_MSG)
            {
                BuildRightClickMenu();
                return;
            }

            base.WndProc(ref m);
        }

        delegate void StopMeDelegate();

        void StopMe()
        {
            // Requests arriving from another thread are queued to the window's thread without
            // waiting.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StopMeDelegate(StopMe), null);
                return;
            }

            // Hiding the icon before exit removes it from the tray at once. The server is stopped
            // before the delegate handle is freed, so native code no longer calls a released
            // callback.
            notifyIcon1.Visible = false;

            SiENativeImports.SieStopPipeServer();
            keepAliveServiceNotificationDelegate.Free();

            Application.Exit();
        }

        /// <summary>
        /// Overridden without calling the base. Any paint hides the form again, minimized and at
        /// zero size.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            ShowInTaskbar = true;

            this.Visible = false;

            WindowState = FormWindowState.Minimized;
            Size = new System.Drawing.Size(0, 0);
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The settings menu item shares the double-click path.
            notifyIcon1_DoubleClick(sender, e);
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            StopMe();
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // OpenExisting throws WaitHandleCannotBeOpenedException when no such mutex
                    // exists. That exception sends control to the branch that starts the settings
                    // program.
                    Mutex settingsMutex = Mutex.OpenExisting(ProjectSettings.SiEMutex);
                    settingsMutex.Close();

                    // Restore the window if it is minimzed and activate that one
                    System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("SIESettings");

                    if (processes.Length > 0)
                    {
                        foreach (System.Diagnostics.Process process in processes)
                        {
                            try
                            {
                                IntPtr windowHandler = process.MainWindowHandle;
                                // 0x112 is WM_SYSCOMMAND and 0xF120 is SC_RESTORE, so each
                                // matching window is restored and then brought forward.
                                SendMessage(windowHandler, 0x112, (IntPtr)0xF120, (IntPtr)0);
                                SetForegroundWindow(windowHandler);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message);
                                
                            }
                        }
                    }
                }
                catch (System.Threading.WaitHandleCannotBeOpenedException)
                {
                    System.Diagnostics.Process process = System.Diagnostics.Process.Start("SIESettings.exe");
                    // Close releases this process object's handle; the started program keeps
                    // running.
                    process.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The designer gives this timer a 10-second interval.
            LanguagesManager.GetInstance().Refresh();
        }

        // Necesar pentru problema 0001647 (Atunci cand notifier-ul prinde focus-ul si o alta form e deschisa pe Top, aceasta se micsoreaza)
        private void Form1_Activated(object sender, EventArgs e)
        {
            this.Visible = false;
        }

        private void Form1_Deactivate(object sender, EventArgs e)
        {
            // Hiding on deactivation as well keeps the form hidden whichever way focus moves.
            this.Visible = false;
        }
    }
}
