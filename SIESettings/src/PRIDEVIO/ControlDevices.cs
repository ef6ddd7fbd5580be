/*
 * Hosts the device-authorization page of the settings window: a checkbox list of the USB devices
 * the service knows about, each row showing an icon for plugged-in, authorized and remote-desktop
 * state. LoadDeviceList rebuilds the rows from UsbDeviceRegistry on the UI thread, whether it is
 * called by the Load event, Refresh/F5, a dialog closing, a visibility change, or a device-changed
 * message from the named-pipe server started in the constructor. Ticking rows only records pending
 * edits in changedDeviceList and paints them red; ApplyChanges sends them to the registry on a
 * worker thread while a modal splash form is shown, then reloads. Context-menu actions (check,
 * uncheck, delete, explore, history) act at once instead of going through the pending list. The
 * service's running state, checked on visibility change or pushed through OnServiceStatusChanged,
 * enables or disables the whole control.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using Organization;
using Languages;
using SplashScreen;
using System.Linq;

namespace PRIDEVIO
{
    /// <summary>
    /// Summary description for ControlDevices.
    /// </summary>
    public class ControlDevices : UserControl, IShortcutsProvider
    {
        /// <summary>
        /// Matches LoadDeviceList's signature so a call arriving on a non-UI thread, such as a pipe
        /// notification, can be re-posted through BeginInvoke.
        /// </summary>
        private delegate void LoadDeviceListDelegate();
        /// <summary>
        /// Keeps the pipe-server callback delegate reachable for the garbage collector while native
        /// code holds a pointer to it; it is freed only in
        /// ReleaseProcessServiceNotificationDelegate.
        /// </summary>
        private GCHandle keepAliveServiceNotificationDelegate;

        // private list of all known devices
        private UsbDeviceRegistry deviceReg = new UsbDeviceRegistry();
        // local copy of the device list
        private UsbDeviceList changedDeviceList = new UsbDeviceList();

        //have desciption int checkAll
        public Boolean noDescription = false;
        /// <summary>
        /// True only while cbCheckAll_CheckedChanged ticks every row, so listAuthDevs_ItemCheck
        /// skips its per-row notice dialog and the check-all handler can show one notice at the end
        /// instead.
        /// </summary>
        bool isDuringCheckAll = false;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip AuthDevicesContextMenu;

        // public list of devices from SiE service
        UsbDeviceList deviceList;
        // pointer to device right-cl, clicked at listBox
        UsbDevice m_usbDeviceSelected;

        /// <summary>
        /// Shared with listAuthDevs as its ItemSorter; ListSort changes its column and order before
        /// each Sort call.
        /// </summary>
        ListViewColumnSorter lvwColumnSorter;

        // flag to disable processing of itemcheck handler
        bool deviceListIsLoading;

        private System.Windows.Forms.TabPage tabPageAuthDevs;
        private System.Windows.Forms.CheckBox cbCheckAll;
        private System.Windows.Forms.ListView listAuthDevs;
        private System.Windows.Forms.ColumnHeader ch_list_status;
        private System.Windows.Forms.ColumnHeader ch_list_description;
        private System.Windows.Forms.ColumnHeader ch_list_pid;
        private System.Windows.Forms.ColumnHeader ch_list_vid;
        private System.Windows.Forms.ColumnHeader ch_list_user_description;
        private System.Windows.Forms.ColumnHeader ch_list_serial_no;
        private System.Windows.Forms.ColumnHeader ch_list_device_type;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.TabControl tabDevices;
        private System.Windows.Forms.ColumnHeader ch_list_device_capacity;

        /// <summary>
        /// The order matters: the designer controls must exist before they are registered for
        /// translation and before the sorter is attached, and the pipe server is started last so a
        /// notification can only arrive once the list view is built.
        /// </summary>
        public ControlDevices()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // register for translation stuff
            RegisterForTranslation();
            lvwColumnSorter = new ListViewColumnSorter();

            // using column sorter
            listAuthDevs.ListViewItemSorter = lvwColumnSorter;

            // register n-pipe client for notifications of service messages
            SiENativeImports.ProcessMessageDelegate processor = new SiENativeImports.ProcessMessageDelegate(ProcessServiceNotification);
            // Without the allocated handle the delegate could be collected while the native pipe
            // server still calls it, because the native side's pointer does not keep the managed
            // object alive.
            keepAliveServiceNotificationDelegate = GCHandle.Alloc(processor);
            SiENativeImports.SieStartPipeServer("settings-console", processor);
        }

        /// <summary>
        /// Frees the handle that pins the callback; call it once, after the pipe server no longer
        /// calls back, since GCHandle.Free on an already-freed handle throws
        /// InvalidOperationException.
        /// </summary>
        public void ReleaseProcessServiceNotificationDelegate()
        {
            keepAliveServiceNotificationDelegate.Free();
        }

        /// <summary>
        /// Called by the pipe server for each incoming message. It never sends reply data, so the
        /// reply pointer is set to null and the size to zero, and it always returns 0.
        /// Device-changed messages are matched by prefix, so any text after the prefix still
        /// triggers a reload; a trial-expired message does nothing here.
        /// </summary>
        public int ProcessServiceNotification(string szMessage, ref IntPtr replyHGlobal, ref int replySizeBytes)
        {
            replyHGlobal = IntPtr.Zero;
            replySizeBytes = 0;

            if (szMessage == SiEPipeMessages.SiEMessageTrialExpired)
            {
                //disable device list is done on timer call
            }
            else if (szMessage.StartsWith (SiEPipeMessages.SiEMessageDeviceChanged))
            {
                //devices list updated
                LoadDeviceList ();
            }

            return 0;
        }

        /// <summary>
        /// The control has a single tab page at index 0, so selection is cleared whenever that page
        /// becomes the selected one.
        /// </summary>
        private void tabDevices_TabIndexChanged(object sender, EventArgs e)
        {
            if (tabDevices.SelectedIndex == 0)
            {
                // unselect everything
                listAuthDevs.SelectedItems.Clear();
            }
        }
        /// <summary>
        /// Binds each control's Text property to a translation key so a language switch relabels
        /// the tab, the button and every column header.
        /// </summary>
        private void RegisterForTranslation()
        {
            LanguagesManager lm = LanguagesManager.GetInstance();

            lm.RegisterItem("Tabs.tab_auth_devices", tabPageAuthDevs, "Text");
            lm.RegisterItem("Main.btn_refresh", buttonRefresh, "Text");

            lm.RegisterItem("lists.list_status", ch_list_status, "Text");
            lm.RegisterItem("lists.list_description", ch_list_description, "Text");
            lm.RegisterItem("lists.list_vid", ch_list_vid, "Text");
            lm.RegisterItem("lists.list_pid", ch_list_pid, "Text");
            lm.RegisterItem("lists.list_user_description", ch_list_user_description, "Text");
            lm.RegisterItem("lists.list_serial_no", ch_list_serial_no, "Text");
            lm.RegisterItem("lists.list_device_type", ch_list_device_type, "Text");

            lm.RegisterItem("lists.list_device_capacity", ch_list_device_capacity, "Text");
        }

        private void ControlDevices_Load(object sender, EventArgs e)
        {
            LoadDeviceList();
        }

        /// <summary>
        /// Builds the VID/PID cell as "Name (ID)", with the ID as at least four uppercase hex
        /// digits. For example ("Vendor", 0x1A2B) gives "Vendor (1A2B)", (null, 0x0781) gives
        /// "0781", ("Vendor", 0) gives "Vendor", and ("", 0) gives "0000".
        /// </summary>
        internal static string GetPidVidDisplay(string name, UInt32 id)
        {
            string szText = "";
            if (name != null && name.Length > 0)
                szText = name;
            if (id != 0)
            {
                if (szText.Length > 0)
                    szText += " (" + id.ToString("X4") + ")";
                else
                    szText = id.ToString("X4");
            }
            else if (szText.Length < 1)
                szText = "0000";

            return szText;
        }

        /// <summary>
        /// The thread check comes first because pipe notifications call this from another thread;
        /// after it, a reload already running or a registry that is busy updating makes the call
        /// return early and leaves the current rows as they are.
        /// </summary>
        private void LoadDeviceList()
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the reload and returns at once, so the pipe callback is not
                // blocked waiting for the UI thread.
                this.BeginInvoke(new LoadDeviceListDelegate(LoadDeviceList));
                return;
            }

            if (deviceListIsLoading)
                return;

            // when SiE is updating the device list
            // it disables Load, we must bail out
            if (deviceReg.IsActive)
                return;

            // list devices
            UsbDeviceList devList = deviceReg.Load();

            // Set before rows are added so that assigning li.Checked, which raises ItemCheck, is
            // not taken as a user edit and copied into changedDeviceList.
            deviceListIsLoading = true;

            // Rows are cleared even when Load returns null, so a failed load shows an empty list
            // together with the error box.
            listAuthDevs.Items.Clear();

            if (devList != null)
            {
                foreach (UsbDevice us in devList)
                {
                    m_usbDeviceSelected = us;

                    // The key is built from the numeric type, so type 3 looks up "device_3"; an
                    // empty translation falls back to a fixed English label.
                    string deviceType = LanguagesManager.GetInstance().Translate("devicetype", "device_" + us.m_dwDeviceType.ToString());
                    if (deviceType.Length < 1)
                        deviceType = "Unknown device";

                    string deviceCapacity = LanguagesManager.GetInstance().Translate("lists", "not_applicable");           //"N/A";

                    if (deviceCapacity == null || deviceCapacity.Length == 0) deviceCapacity = "N/A";

                    // Capacity is in bytes and is divided by 1024 three times, then formatted with
                    // "N" (two decimals, current culture). For example 16,000,000,000 bytes gives
                    // 14.90 GB. A zero capacity keeps the not-applicable text.
                    if (us.deviceCapacity != 0)
                    {
                        double dblDeviceCapacity = (double)us.deviceCapacity / 1024 / 1024 / 1024;
                        deviceCapacity = dblDeviceCapacity.ToString("N");
                        deviceCapacity += " GB";
                    }

                    // Eight cells in column order: status (empty, the icon carries the state),
                    // description, VID, PID, user description, serial, type, capacity. The
                    // description prefers the friendly name, then "vendor product" when both parts
                    // are non-empty, then the raw description.
                    string[] arrSubItems = new string[8]{
				                                            "",
                                                            us.m_szFriendlyName.Length>0? us.m_szFriendlyName :
                                                            (us.productName.Length > 0 && us.vendorName.Length>0 ? 
                                                             (us.vendorName + " " + us.productName) : 
                                                             us.m_szDescription),
				                                            GetPidVidDisplay(us.vendorName, us.vendorId),
				                                            GetPidVidDisplay(us.productName, us.productId),
				                                            us.UserDescription,

                                                            us.serialNumber,
                                                            deviceType,
                                                            deviceCapacity
			                                            };


                    ListViewItem li = new ListViewItem(arrSubItems);

                    // The checkbox shows the stored authorization; the ItemCheck handler compares
                    // later user clicks against that same isAuthorized value.
                    li.Checked = us.isAuthorized;

                    // imageList1 holds the three local icons at 0 to 2 and their remote-desktop
                    // variants at 3 to 5, in the same order.
                    if (us.isPluggedIn)
                    {
                        if (us.isAuthorized)
                            li.ImageIndex = 0;      // green if plugged in and authorized
                        else
                            li.ImageIndex = 2;      // red if plugged in and NOT authorized
                    }
                    else
                        li.ImageIndex = 1;          // gray if not plugged in

                    // Adding 3 maps green 0 to 3, grey 1 to 4 and red 2 to 5.
                    if (us.m_deviceConnectionMode == (uint)UsbDevice.ConnectionModes.RemoteDesktop)
                    {
                        li.ImageIndex += 3;         // use remote desktop icons (3 positions to the right)
                    }

                    // Every handler that acts on a row reads the device object back from Tag.
                    li.Tag = us;

                    listAuthDevs.Items.Add(li);
                }
                // deviceList is replaced only after a successful load; on failure it keeps the
                // previous list.
                deviceList = devList;
            }
            else
            {
                SiEMessageBox.Show(LanguagesManager.GetInstance().Translate("Tab_auth_devices", "error_pipe_busy"), "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MainForm.MainProjectIcon);
            }

            // Cleared only after all rows are added, so ItemCheck events raised by user clicks are
            // processed again from here on.
            deviceListIsLoading = false;
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            LoadDeviceList();
        }

        /// <summary>
        /// Worker-thread body started by UpdateAuthorizedDevices. It receives object[] {device
        /// list, success flag, reboot flag}. A failed Update clears the success flag, but the loop
        /// still goes through every remaining device. The reboot flag becomes true if any device
        /// needs a reboot.
        /// </summary>
        public void UpdateAuthorizedDevicesThread(object obj)
        {
            object[] keys = (object[])obj;

            UsbDeviceList changedDeviceList = (UsbDeviceList)keys[0];
            bool isSuccess = (bool)keys[1];
            bool didRequireRebootAdd = (bool)keys[2];

            foreach (UsbDevice us in changedDeviceList)
            {
                if (!deviceReg.Update(us))
                {
                    isSuccess = false;
                }

                if (!didRequireRebootAdd && us.needReboot)
                    didRequireRebootAdd = true;
            }

            // Results go back into the shared array because a ParameterizedThreadStart method
            // cannot return a value; the caller reads them after the splash dialog closes.
            keys[1] = isSuccess;
            keys[2] = didRequireRebootAdd;
        }
        /// <summary>
        /// Applies the pending changes: the update runs on a worker thread, the splash form
        /// receives that thread through Tag and is shown modally, and the flags are then read from
        /// the shared array. Afterwards it reports any failure, reloads the list and warns if a
        /// reboot is needed. It returns whether every update succeeded.
        /// </summary>
        private bool UpdateAuthorizedDevices()
        {
            bool needReboot = false;

            LanguagesManager lm = LanguagesManager.GetInstance();

            bool isSuccess = true;

            System.Threading.Thread thr = new System.Threading.Thread(UpdateAuthorizedDevicesThread);
            object[] keys = new object[] { changedDeviceList, isSuccess, needReboot };
            thr.Start(keys);

            SplashScreenForm splashForm = new SplashScreenForm();
            splashForm.Tag = thr;
            splashForm.ShowDialog();

            isSuccess = (bool)keys[1];
            needReboot = (bool)keys[2];

            // Cleared whether or not the updates succeeded, so failed changes are dropped rather
            // than retried, and the reload below shows the stored state again.
            changedDeviceList.Clear();

            if (!isSuccess)
            {
                // failed at least once for some
                SiEMessageBox.Show(lm.Translate("Tab_general_settings", "message_failed_notifications"),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MainForm.MainProjectIcon);
            }

            // reload device list
            LoadDeviceList();

            // The reboot warning comes after the reload, so the list already shows the new state
            // while the warning is on screen.
            if (needReboot)
            {
                SiEMessageBox.Show(lm.Translate("Tab_general_settings", "message_need_reboot"),
                    "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning, MainForm.MainProjectIcon);
            }

            return isSuccess;
        }

        /// <summary>
        /// Pending changes are sent only while the authorized-devices tab (index 0) is selected.
        /// </summary>
        public void ApplyChanges()
        {
            if (tabDevices.SelectedIndex == 0)
            {

                UpdateAuthorizedDevices();
            }
        }

        /// <summary>
        /// The sorter's column and direction are updated before Sort, which re-orders the rows
        /// through lvwColumnSorter.
        /// </summary>
        private void listAuthDevs_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListSort(e, ref lvwColumnSorter);
            listAuthDevs.Sort();
        }

        /// <summary>
        /// Clicking the same column flips the direction; clicking another column sorts it
        /// ascending. For example, clicking column 2 twice sorts it ascending and then descending;
        /// clicking column 5 after that sorts column 5 ascending.
        /// </summary>
        private void ListSort(System.Windows.Forms.ColumnClickEventArgs e, ref ListViewColumnSorter lvl)
        {
            if (e.Column == lvl.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvl.Order == SortOrder.Ascending)
                {
                    lvl.Order = SortOrder.Descending;
                }
                else
                {
                    lvl.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvl.SortColumn = e.Column;
                lvl.Order = SortOrder.Ascending;
            }
        }

        /// <summary>
        /// ItemCheck fires before the checkbox changes, so e.NewValue is the state the user is
        /// asking for. It is compared with the stored isAuthorized rather than with the previous
        /// checkbox state, so ticking a row back to its stored value removes the pending entry and
        /// turns the row black again.
        /// </summary>
        private void listAuthDevs_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            //Check if events are allowed
            if (!deviceListIsLoading)
            {
                UsbDevice dev = (UsbDevice)listAuthDevs.Items[e.Index].Tag;
                bool bChecked = e.NewValue == CheckState.Checked;

                // The notice dialog appears only when the main form's option returns false,
                // outside a check-all, when an unchecked row is being ticked and the device has no
                // user description.
                if (((MainForm)this.ParentForm).getcbShowNotice() == false)
                {
                    if (isDuringCheckAll == false && e.CurrentValue == CheckState.Unchecked && dev.UserDescription == "")
                    {
                        OnCheckToolTip OCTT = new OnCheckToolTip((MainForm)this.ParentForm);
                        OCTT.ShowDialog();
                    }

                }

                // Set for any row without a description, whichever direction it is toggled;
                // cbCheckAll_CheckedChanged resets it and then reads it after ticking all rows.
                if (dev.UserDescription == "")
                {
                    noDescription = true;
                }

                if (bChecked != dev.isAuthorized)
                {
                    // find the item in the changed list
                    int iChanged = changedDeviceList.IndexOf(dev);

                    if (iChanged >= 0)
                    {
                        // found it, just update the entry
                        changedDeviceList[iChanged].isAuthorized = bChecked;
                    }
                    else
                    {
                        // add this item to the list must copy because we don't update the enabled flag
                        UsbDevice newDev = dev.Clone();
                        // The clone carries the new flag, so the row's own device keeps the stored
                        // value that the comparison above relies on.
                        newDev.isAuthorized = bChecked;
                        changedDeviceList.Add(newDev);
                    }

                    // make it red
                    listAuthDevs.Items[e.Index].ForeColor = Color.Red;
                }
                else
                {
                    // did not change the state
                    // see if the item is in the list, remove it if we changed it back to original
                    changedDeviceList.Remove(dev);

                    // restore color to black
                    listAuthDevs.Items[e.Index].ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Only a click on the row that is already selected does anything. A left click records
        /// that device; a right click builds a new context menu at the cursor each time.
        /// </summary>
        private void listAuthDevs_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)
                return;

            LanguagesManager lm = LanguagesManager.GetInstance();
            ListViewItem mouseItem = listAuthDevs.GetItemAt(e.X, e.Y);

            if (listAuthDevs.SelectedItems.Count == 0)
                return;
            ListViewItem selectedItem = listAuthDevs.SelectedItems[0];

            if (mouseItem == selectedItem)
            {
                if (e.Button == MouseButtons.Left)
                {
                    m_usbDeviceSelected = (UsbDevice)mouseItem.Tag;
                    return;
                }

                // create context/popup menu at the point where the mouse is
                AuthDevicesContextMenu.Top = e.X;
                AuthDevicesContextMenu.Left = e.Y;

                // The menu is rebuilt on every right click so the check/uncheck label, the
                // translations and the explore entry match the current row.
                AuthDevicesContextMenu.Items.Clear();

                ToolStripMenuItem miUnCheckItem = new ToolStripMenuItem();
                miUnCheckItem.Size = new System.Drawing.Size(111, 22);

                // A checked row offers uncheck and an unchecked row offers check, each wired to
                // the handler that applies the change at once.
                if (selectedItem.Checked)
                {
                    miUnCheckItem.Text = lm.Translate("DevicesListMenu", "item_uncheck");
                    miUnCheckItem.Click += new System.EventHandler(itemUnCheck);
                }
                else
                {
                    miUnCheckItem.Text = lm.Translate("DevicesListMenu", "item_check");
                    miUnCheckItem.Click += new System.EventHandler(itemCheck);
                }

                
                AuthDevicesContextMenu.Items.Add(miUnCheckItem);

                ToolStripMenuItem miItemEdit = new ToolStripMenuItem();
                miItemEdit.Size = new System.Drawing.Size(111, 22);
                miItemEdit.Text = lm.Translate("DevicesListMenu", "edit_description");
                AuthDevicesContextMenu.Items.Add(miItemEdit);
                miItemEdit.Click += new System.EventHandler(itemEdit);

                ToolStripMenuItem miItemShowLog = new ToolStripMenuItem();
                miItemShowLog.Size = new System.Drawing.Size(111, 22);
                miItemShowLog.Text = lm.Translate("DevicesListMenu", "device_history");
                AuthDevicesContextMenu.Items.Add(miItemShowLog);
                miItemShowLog.Click += new System.EventHandler(itemShowLog);
                miItemShowLog.Tag = mouseItem.Tag;


                ToolStripMenuItem miItemEject = new ToolStripMenuItem();
                miItemEject.Size = new System.Drawing.Size(111, 22);
                miItemEject.Text = lm.Translate("DevicesListMenu", "delete_device");
                AuthDevicesContextMenu.Items.Add(miItemEject);
                miItemEject.Click += new System.EventHandler(itemDelete);

                // can we explore it?
                UsbDevice us = (UsbDevice)listAuthDevs.SelectedItems[0].Tag;

                // Explore is offered only for a device that is plugged in and authorized, the same
                // conditions itemExplore checks again before opening anything.
                if (us.isPluggedIn && us.isAuthorized)
                {
                    ToolStripMenuItem miExplore = new ToolStripMenuItem();
                    miExplore.Size = new System.Drawing.Size(111, 22);
                    miExplore.Text = lm.Translate("DevicesListMenu", "explore_device");
                    AuthDevicesContextMenu.Items.Add(miExplore);
                    miExplore.Click += new System.EventHandler(itemExplore);
                }

                AuthDevicesContextMenu.Show(listAuthDevs, new Point(e.X, e.Y));
            }
        }
        private void itemExplore(object sender, System.EventArgs e)
        {
            UsbDevice us = (UsbDevice)listAuthDevs.SelectedItems[0].Tag;

            // Returns without action when the device has no drive letters or is no longer
            // authorized or plugged in.
            if (us.deviceLetters == "" || !us.isAuthorized || !us.isPluggedIn)
                return;

            string szLetters = us.deviceLetters;

            // Opens one Explorer window per drive letter. For example, "EF" opens E: and F:.
            for (int i = 0; i < szLetters.Length; i++)
            {
                System.Diagnostics.ProcessStartInfo psi = new ProcessStartInfo("explorer", szLetters[i] + ":");

                // Shell execution with the "open" verb lets Windows resolve explorer and open the
                // drive path.
                psi.UseShellExecute = true;
                psi.Verb = "open";

                System.Diagnostics.Process.Start(psi);
            }
        }
        /// <summary>
        /// Del-key handler: it asks for confirmation only when a row is selected, and a Yes answer
        /// deletes at once through itemDelete; with nothing selected it does nothing.
        /// </summary>
        private void deleteHandler(object sender, EventArgs e)
        {
            if (this.listAuthDevs.SelectedItems.Count != 0)
            {
                //Ask to delete
                LanguagesManager lm = LanguagesManager.GetInstance();
                DialogResult dialogResult = SiEMessageBox.Show(lm.Translate("DeleteDevice", "delete_string"), lm.Translate("DeleteDevice", "delete_caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, isDeleting: true, MainForm.MainProjectIcon);
                if (dialogResult == DialogResult.Yes)
                {
                    // Delete this item 
                    itemDelete(sender, e);
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Sends "PUT:DELETE:&lt;id&gt;" to the service; a null reply or a reply starting with
        /// "ERROR" counts as failure. The list is reloaded in both cases, and on failure this
        /// happens before the error box, so the rows show the service's actual state.
        /// </summary>
        private void itemDelete(object sender, System.EventArgs e)
        {
            UsbDevice us = (UsbDevice)listAuthDevs.SelectedItems[0].Tag;

            SieServiceCommunicator communicator = new SieServiceCommunicator();
            string szReply = communicator.GetReplyTo("PUT:DELETE:" + us.id.ToString());
            if (szReply == null || szReply.IndexOf("ERROR") == 0)
            {
                LoadDeviceList();
                SiEMessageBox.Show("Error", MainForm.MainProjectIcon);
                return;
            }
            LoadDeviceList();
        }

        /// <summary>
        /// Worker-thread body for itemCheck and itemUnCheck, with keys {device, new value}. It sets
        /// the flag on the row's own Tag object and writes it through deviceReg.Update; the result
        /// of Update is not used.
        /// </summary>
        private void CheckUncheckFunc(Object obj)
        {
            Object[] keys = (Object[])obj;
            UsbDevice dev = (UsbDevice)keys[0];
            bool value = (bool)keys[1];
            dev.isAuthorized = value;
            deviceReg.Update(dev);
        }
        /// <summary>
        /// Authorizes the selected device at once instead of adding it to the pending list: the
        /// checkbox is ticked, the registry is updated on a worker thread while the splash form is
        /// shown, and the list is reloaded.
        /// </summary>
        private void itemCheck(object sender, System.EventArgs e)
        {
            listAuthDevs.SelectedItems[0].Checked = true;

            Object[] keys = new Object[] { listAuthDevs.SelectedItems[0].Tag, true };
            System.Threading.Thread thr = new System.Threading.Thread(CheckUncheckFunc);
            thr.Start(keys);
            SplashScreenForm splashForm = new SplashScreenForm();
            splashForm.Tag = thr;
            splashForm.ShowDialog();

            LoadDeviceList();
        }

        /// <summary>
        /// The same as itemCheck, but it revokes authorization.
        /// </summary>
        private void itemUnCheck(object sender, System.EventArgs e)
        {
            listAuthDevs.SelectedItems[0].Checked = false;

            Object[] keys = new Object[] { listAuthDevs.SelectedItems[0].Tag, false };
            System.Threading.Thread thr = new System.Threading.Thread(CheckUncheckFunc);
            thr.Start(keys);
            SplashScreenForm splashForm = new SplashScreenForm();
            splashForm.Tag = thr;
            splashForm.ShowDialog();

            LoadDeviceList();
        }

        /// <summary>
        /// Opens the description editor modally; the reload on FormClosing shows the new user
        /// description in the list.
        /// </summary>
        private void itemEdit(object sender, System.EventArgs e)
        {
            if (listAuthDevs.SelectedItems != null && listAuthDevs.SelectedItems.Count > 0)
            {
                EditUsbDescription f = new EditUsbDescription((UsbDevice)listAuthDevs.SelectedItems[0].Tag);
                f.FormClosing += LoadDeviceListWrapper;

                f.ShowDialog();
            }
        }

        // go to the device log for the selected device
        private void itemShowLog(object sender, EventArgs e)
        {
            MainForm mainForm = (MainForm)this.ParentForm;

            // get the device description
            UsbDevice usbDevice = (UsbDevice)listAuthDevs.SelectedItems[0].Tag;

            // Navigation to the device's history is handled by the main form, which receives the
            // selected row's device.
            mainForm.GoToDeviceLog(usbDevice);
        }

        /// <summary>
        /// Adapter that gives LoadDeviceList the FormClosing handler signature so it can subscribe
        /// to the edit dialog.
        /// </summary>
        private void LoadDeviceListWrapper (Object sender, FormClosingEventArgs e)
        {
            LoadDeviceList ();
        }

        #region KeyboardShortcuts
        // KeyBoard shortcuts implementation
        public Hashtable RegisterForShortcuts()
        {
            // Maps each shortcut to a handler: F5 refreshes the list and Del deletes the selected
            // device after confirmation. Hashtable.Add throws if the same shortcut is added twice.
            Hashtable shortCuts = new Hashtable();

            // add shortcuts here
            shortCuts.Add(Shortcut.F5, new System.EventHandler(buttonRefresh_Click));
            shortCuts.Add(Shortcut.Del, new System.EventHandler(deleteHandler));

            return shortCuts;
        }

        // KeyBoard shortcuts implementation
        public string GetGroupCode()
        {
            // Group code returned for this control's shortcut set.
            return "devices";
        }
        #endregion


        #region Transparency filters
        /// <summary>
        /// Rejects every key that is neither a digit nor a control character, so editing keys such
        /// as Backspace still work.
        /// </summary>
        private void tbTrimValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // allows only integers in the text box
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// An enabled box left empty is reset to "1".
        /// </summary>
        private void tbTrimValue_Leave(object sender, EventArgs e)
        {
            if (((TextBox)sender).Enabled)
            {
                if (((TextBox)sender).Text.Length < 1)
                ((TextBox)sender).Text = "1";
            }
        }

        /// <summary>
        /// Ticks or unticks every row. Each assignment raises ItemCheck, so the pending list and
        /// red colouring are updated row by row. isDuringCheckAll suppresses the per-row notice,
        /// and a single notice is shown afterwards if any row had no description and the box was
        /// checked.
        /// </summary>
        private void cbCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            noDescription = false;
            isDuringCheckAll = true;

            foreach (ListViewItem i in listAuthDevs.Items)
            {
                i.Checked = ((CheckBox)sender).Checked;
            }

            isDuringCheckAll = false;

            if (((CheckBox)sender).Checked)
            {
                if (((MainForm)this.ParentForm).getcbShowNotice() == false)
                {
                    if (noDescription == true)
                    {
                        OnCheckToolTip OCTT = new OnCheckToolTip((MainForm)this.ParentForm);
                        OCTT.ShowDialog();
                    }
                }               
            }
            // Reuses the visibility handler to switch the label between check all and uncheck all.
            cbCheckAll_VisibleChanged(sender, e);
        }
        #endregion


        #region Special handling on language update
        /// <summary>
        /// The label names the action the next click will perform: "uncheck all" while checked,
        /// "check all" while unchecked.
        /// </summary>
        private void cbCheckAll_VisibleChanged(object sender, EventArgs e)
        {
            ((CheckBox)sender).Text = LanguagesManager.GetInstance().Translate("Tab_auth_devices", ((CheckBox)sender).Checked ? "cb_uncheck_all" : "cb_check_all");
        }

        /// <summary>
        /// Re-reads the header translations whenever the list's visibility changes, so headers
        /// match the current language when the page is shown again.
        /// </summary>
        private void DevsList_VisibleChanged(object sender, EventArgs e)
        {
            LanguagesManager lm = LanguagesManager.GetInstance();
            ch_list_status.Text = lm.Translate("lists", "list_status");
            ch_list_description.Text = lm.Translate("lists", "list_description");
            ch_list_vid.Text = lm.Translate("lists", "list_vid");
            ch_list_user_description.Text = lm.Translate("lists", "list_user_description");
            ch_list_serial_no.Text = lm.Translate("lists", "list_serial_no");
            ch_list_device_type.Text = lm.Translate("lists", "list_device_type");
        }
        #endregion

        #region FileSysManagement

        /// <summary>
        /// Queries the Windows service each time the tab's visibility changes. If it is stopped or
        /// stopping, the control is disabled and emptied; otherwise it is enabled and reloaded. The
        /// using declaration disposes the controller when the method returns.
        /// </summary>
        private void tabDevices_VisibleChanged(object sender, EventArgs e)
        {
            using ServiceController controller = new ServiceController(ProjectSettings.ServiceName);

            if (controller.Status == ServiceControllerStatus.Stopped ||
                controller.Status == ServiceControllerStatus.StopPending)
            {
                this.Enabled = false;

                // fake disabled state
                listAuthDevs.Items.Clear();
            }
            else
            {
                this.Enabled = true;
                this.LoadDeviceList();
            }
        }
        /// <summary>
        /// Pushed status change: a stopped service disables the control and empties the list; a
        /// running one only re-enables it, without reloading.
        /// </summary>
        public void OnServiceStatusChanged(bool stopped)
        {
            if (stopped)
            {
                this.Enabled = false;

                // fake disabled state
                listAuthDevs.Items.Clear();
            }
            else
            {
                this.Enabled = true;
            }
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose call, not from a finalizer; the
			// base class then releases the control itself.
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlDevices));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.AuthDevicesContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tabPageAuthDevs = new System.Windows.Forms.TabPage();
            this.cbCheckAll = new System.Windows.Forms.CheckBox();
            this.listAuthDevs = new System.Windows.Forms.ListView();
            this.ch_list_status = new System.Windows.Forms.ColumnHeader();
            this.ch_list_description = new System.Windows.Forms.ColumnHeader();
            this.ch_list_vid = new System.Windows.Forms.ColumnHeader();
            this.ch_list_pid = new System.Windows.Forms.ColumnHeader();
            this.ch_list_user_description = new System.Windows.Forms.ColumnHeader();
            this.ch_list_serial_no = new System.Windows.Forms.ColumnHeader();
            this.ch_list_device_type = new System.Windows.Forms.ColumnHeader();
            this.ch_list_device_capacity = new System.Windows.Forms.ColumnHeader();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.tabDevices = new System.Windows.Forms.TabControl();
            this.tabPageAuthDevs.SuspendLayout();
            this.tabDevices.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "green.png");
            this.imageList1.Images.SetKeyName(1, "grey.png");
            this.imageList1.Images.SetKeyName(2, "red.png");
            this.imageList1.Images.SetKeyName(3, "w-green.png");
            this.imageList1.Images.SetKeyName(4, "w-grey.png");
            this.imageList1.Images.SetKeyName(5, "w-red.png");
            // 
            // AuthDevicesContextMenu
            // 
            this.AuthDevicesContextMenu.Name = "AuthDevicesContexMenu";
            this.AuthDevicesContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // tabPageAuthDevs
            // 
            this.tabPageAuthDevs.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageAuthDevs.Controls.Add(this.cbCheckAll);
            this.tabPageAuthDevs.Controls.Add(this.listAuthDevs);
            this.tabPageAuthDevs.Controls.Add(this.buttonRefresh);
            this.tabPageAuthDevs.Location = new System.Drawing.Point(4, 22);
            this.tabPageAuthDevs.Name = "tabPageAuthDevs";
            this.tabPageAuthDevs.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAuthDevs.Size = new System.Drawing.Size(576, 476);
            this.tabPageAuthDevs.TabIndex = 0;
            this.tabPageAuthDevs.Text = "Authorized Devices ";
            // 
            // cbCheckAll
            // 
            this.cbCheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbCheckAll.AutoSize = true;
            this.cbCheckAll.BackColor = System.Drawing.SystemColors.Control;
            this.cbCheckAll.Location = new System.Drawing.Point(1, 453);
            this.cbCheckAll.Name = "cbCheckAll";
            this.cbCheckAll.Size = new System.Drawing.Size(80, 17);
            this.cbCheckAll.TabIndex = 2;
            this.cbCheckAll.Text = "checkBox1";
            this.cbCheckAll.UseVisualStyleBackColor = false;
            this.cbCheckAll.VisibleChanged += new System.EventHandler(this.cbCheckAll_VisibleChanged);
            this.cbCheckAll.CheckedChanged += new EventHandler(this.cbCheckAll_CheckedChanged);
            // 
            // listAuthDevs
            // 
            this.listAuthDevs.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right))));
            this.listAuthDevs.AutoArrange = false;
            this.listAuthDevs.CheckBoxes = true;
            this.listAuthDevs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_list_status,
            this.ch_list_description,
            this.ch_list_vid,
            this.ch_list_pid,
            this.ch_list_user_description,
            this.ch_list_serial_no,
            this.ch_list_device_type,
            this.ch_list_device_capacity});
            this.listAuthDevs.FullRowSelect = true;
            this.listAuthDevs.Location = new System.Drawing.Point(1, 1);
            this.listAuthDevs.MultiSelect = false;
            this.listAuthDevs.Name = "listAuthDevs";
            this.listAuthDevs.Size = new System.Drawing.Size(574, 442);
            this.listAuthDevs.SmallImageList = this.imageList1;
            this.listAuthDevs.TabIndex = 0;
            this.listAuthDevs.UseCompatibleStateImageBehavior = false;
            this.listAuthDevs.View = System.Windows.Forms.View.Details;
            this.listAuthDevs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listAuthDevs_MouseClick);
            this.listAuthDevs.VisibleChanged += new System.EventHandler(this.DevsList_VisibleChanged);
            this.listAuthDevs.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listAuthDevs_ItemCheck);
            this.listAuthDevs.ColumnClick += new ColumnClickEventHandler(this.listAuthDevs_ColumnClick);
            // 
            // ch_list_status
            // 
            this.ch_list_status.Text = "";
            this.ch_list_status.Width = 40;
            // 
            // ch_list_description
            // 
            this.ch_list_description.Text = "Description";
            this.ch_list_description.Width = 155;
            // 
            // ch_list_user_description
            // 
            this.ch_list_user_description.Text = "User Description";
            // 
            // ch_list_serial_no
            // 
            this.ch_list_serial_no.Text = "Serial Number";
            this.ch_list_serial_no.Width = 64;
            // 
            // ch_list_device_type
            // 
            this.ch_list_device_type.Text = "Device Type";
            // 
            // ch_list_device_capacity
            // 
            this.ch_list_device_capacity.Text = "Capacity";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Location = new System.Drawing.Point(490, 449);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(85, 23);
            this.buttonRefresh.TabIndex = 1;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // tabDevices
            // 
            this.tabDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this.tabDevices.Controls.Add(this.tabPageAuthDevs);
            this.tabDevices.Location = new System.Drawing.Point(0, 0);
            this.tabDevices.Name = "tabDevices";
            this.tabDevices.SelectedIndex = 0;
            this.tabDevices.Size = new System.Drawing.Size(584, 502);
            this.tabDevices.TabIndex = 0;
            this.tabDevices.VisibleChanged += new System.EventHandler(this.tabDevices_VisibleChanged);
            this.tabDevices.SelectedIndexChanged += new System.EventHandler(this.tabDevices_TabIndexChanged);
            // 
            // ControlDevices
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabDevices);
            this.Name = "ControlDevices";
            this.Size = new System.Drawing.Size(581, 502);
            this.Load += new System.EventHandler(this.ControlDevices_Load);
            this.tabPageAuthDevs.ResumeLayout(false);
            this.tabPageAuthDevs.PerformLayout();
            this.tabDevices.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
    }
}
