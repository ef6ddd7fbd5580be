/*
 * Builds a reporting user control with four tabs: the devices and files used last, the devices and
 * files accessed most in a chosen time range, horizontal bar graphs of those most-accessed lists,
 * and a raw device log shown in virtual mode from DevicesLogCache. Tab changes, refresh buttons
 * and the F5 shortcut all go to loader methods that query UsbDeviceRegistry and rebuild the
 * matching list views, storing each record in its row's Tag. The graphs read their data back from
 * the Activity tab's lists, so that tab must be loaded first, and isActivityLoad records whether
 * it has been. The raw log tab also edits trim settings kept through RegistryKeeper, exports the
 * filtered log to CSV on a worker thread, and clears the log by sending a request to the service.
 * Each registry load checks the deviceListIsLoading flag and deviceReg.IsActive, and returns
 * without doing anything while either is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections;

using Languages;
using SplashScreen;

using ZedGraph;
using Label = System.Windows.Forms.Label;
using System.Collections.Generic;
using System.ServiceProcess;

namespace PRIDEVIO
{
    /// <summary>
    /// Reporting control: device use history, activity, graphs and the raw device log.
    /// </summary>
    public class ControlReporting : UserControl, IShortcutsProvider
    {
        /// <summary>
        /// Trim amount as stored under prune_value. It is a day count when the trim type is 2 and a
        /// byte count when it is 1. DaysToDropdown or SizeToDropdown turn it into a value plus a
        /// unit index for display.
        /// </summary>
        private uint m_dwTrimLogValue = 0;
        /// <summary>
        /// Trim type as stored under prune_type: 0 is disabled, 1 is by size, 2 is by days. The
        /// trim combo box lists these in a different order (index 1 is days, index 2 is size), so
        /// every read and write swaps the two.
        /// </summary>
        private uint m_dwTrimLogSetting = 0;
        /// <summary>
        /// Backs the virtual LogListView. It keeps the current filter and sort. Initialize,
        /// SetFilter and SetSort each return the new row count, and GetItem serves rows by index to
        /// RetrieveVirtualItem and to the export thread.
        /// </summary>
        private DevicesLogCache m_devicesLogCache = new DevicesLogCache();
        /// <summary>
        /// Set by LoadTheMost and cleared on load and after the log is cleared. The Graphs tab
        /// draws only while it is true, because both graphs read the Activity tab's lists.
        /// </summary>
        private bool isActivityLoad = false;
              
        /// <summary>
        /// Designer container disposed in Dispose. The main menu is its only component created
        /// here.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
        // sort column
        private int sortedLogColumn = -1;
        // descending or ascending
        private bool isSortedLogColumnAscending = true;

        // to protect against multiple device list HIDMon connections > pipe busy
        private bool deviceListIsLoading = false;

        /// <summary>
        /// Controls created in InitializeComponent. Their layout and event wiring come from there,
        /// and their captions from RegisterForTranslation.
        /// </summary>
        private System.Windows.Forms.TabPage tabPageLogView;
        private System.Windows.Forms.ListView LogListView;
        private System.Windows.Forms.ColumnHeader ch_log_timestamp;
        private System.Windows.Forms.ColumnHeader ch_log_vid;
        private System.Windows.Forms.ColumnHeader ch_log_pid;
        private System.Windows.Forms.ColumnHeader ch_log_serial_no;
        private System.Windows.Forms.ColumnHeader ch_log_users;
        private System.Windows.Forms.ColumnHeader ch_log_action;
        private System.Windows.Forms.TabControl tabDevices;
        private System.Windows.Forms.GroupBox LogExportGroupBox;
        private System.Windows.Forms.GroupBox LogTrimGroupBox;
        private System.Windows.Forms.TextBox tbTrimValue;
        private System.Windows.Forms.ComboBox selectUnits;
        private System.Windows.Forms.ComboBox selectTrimLogSettings;
        private System.Windows.Forms.Button btnBrowseForFile;
        private System.Windows.Forms.TextBox tbExportFileName;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.Button btnLogExport;
        private System.Windows.Forms.SaveFileDialog dlgSaveExportFile;
        private System.Windows.Forms.Button btnRefreshDevicesLog;
        private System.Windows.Forms.ColumnHeader ch_log_description;
        private ColumnHeader ch_log_file_name;
        private ColumnHeader ch_log_file_type;
        private CheckBox showFileTracingCheckBox;
        private ColumnHeader ch_log_user_description;
        private TabPage tabPageDeviceUse;
        private TabPage tabPageActivity;
        private TabPage tabPageGraphs;
        private Label Last10DevLabel;
        private ListView Last10DevListView;
        private ColumnHeader ch_lastdev_description;
        private ColumnHeader ch_lastdev_pid;
        private ColumnHeader ch_lastdev_vid;
        private ColumnHeader ch_lastdev_user_description;
        private Label Last10FileLabel;
        private ColumnHeader ch_lastdev_serial_no;
        private ColumnHeader ch_lastdev_device_type;
        private ColumnHeader ch_lastdev_capacity;
        private ColumnHeader ch_lastdev_user_name;
        private ListView Last10FilesListView;
        private ColumnHeader ch_lastfile_file_name;
        private ColumnHeader ch_lastfile_file_action;
        private ColumnHeader ch_lastfile_file_type;
        private ColumnHeader ch_lastfile_user;
        private ColumnHeader ch_lastfile_device_description;
        private ListView Most10FilesListView;
        private ColumnHeader ch_mostfile_file_name;
        private ColumnHeader ch_mostfile_file_action;
        private ColumnHeader ch_mostfile_file_type;
        private ColumnHeader ch_mostfile_user_name;
        private ColumnHeader ch_mostfile_file_device_description;
        private Label MostActiveFilesLabel;
        private ListView Most10DevListView;
        private ColumnHeader ch_mostdev_description;
        private ColumnHeader ch_mostdev_pid;
        private ColumnHeader ch_mostdev_vid;
        private ColumnHeader ch_mostdev_user_description;
        private ColumnHeader ch_mostdev_serial_no;
        private ColumnHeader ch_mostdev_device_type;
        private ColumnHeader ch_mostdev_capacity;
        private ColumnHeader ch_mostdev_user_name;
        private Label MostActiveDevLabel;
        private ColumnHeader ch_mostfile_times_accessed;      
        private RadioButton LastMonthRadioButton;
        private RadioButton LastWeekRadioButton;
        private RadioButton Last3daysRadioButton;
        private RadioButton Last24hRadioButton;
        private GroupBox timeRangeGroupBox;
        private ColumnHeader ch_mostdev_number_acc;
        private RadioButton AllRadioButton;
        private ZedGraphControl zedGraphControlFiles;
        private ZedGraphControl zedGraphControlDev;
        private Label GraphMsgLabel;
        private Label selectGraphLabel;
        private ComboBox SelectGraphComboBox;
        private Label SelectTabLabel;
        private Button RefreshLast10Btn;
        private Button RefreshMost10Btn;
        /// <summary>
        /// Supplies the last and most accessed device and file lists. Its IsActive flag is checked
        /// together with deviceListIsLoading before every load.
        /// </summary>
        private UsbDeviceRegistry deviceReg = new UsbDeviceRegistry();
        /// <summary>
        /// One sorter per list, kept in fields so that each list remembers its own sort column and
        /// direction between header clicks. The Most lists reuse the Last sorter types.
        /// </summary>
        private ListViewColumnSorterLastDevice lvwColumnSorterLastDevice = new ListViewColumnSorterLastDevice();
        private ListViewColumnSorterLastFile lvwColumnSorterLastFile = new ListViewColumnSorterLastFile();
        private ListViewColumnSorterLastDevice lvwColumnSorterMostDevice = new ListViewColumnSorterLastDevice();
        private ListViewColumnSorterLastFile lvwColumnSorterMostFile = new ListViewColumnSorterLastFile();
        private MainMenu mainMenuRawLog;


        /// <summary>
        /// The order of calls matters. InitializeComponent creates the controls that
        /// RegisterForTranslation binds, and LoadLogTrimSettings sets the file-tracing checkbox
        /// before any log load reads it.
        /// </summary>
        public ControlReporting()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            RegisterForTranslation();

            // Load trim settings
            LoadLogTrimSettings();
            // These sorters are what the Sort() calls in the column click handlers apply.
            Last10DevListView.ListViewItemSorter = lvwColumnSorterLastDevice;
            Last10FilesListView.ListViewItemSorter = lvwColumnSorterLastFile;
            Most10DevListView.ListViewItemSorter = lvwColumnSorterMostDevice;
            Most10FilesListView.ListViewItemSorter = lvwColumnSorterMostFile;
        }

        // public wrapper for private feature access
        public void LoadLogItems(string serialNumber, string productId, string vendorId)
        {
            // build filter
            string strFilter = null;
            // A device filter is built only when all three identifiers are given; otherwise the
            // log is not narrowed to a device. For example, serial AB'1 with pid 4660 and vid 6699
            // gives dl.m_dwPid = 4660 and dl.m_dwVid = 6699 and dl.m_szSerialNo = 'AB''1'. The
            // double-click handlers pass the ids as decimal text.
            if (serialNumber != null && productId != null && vendorId != null)
            {
                // Starting from an empty string lets the += steps below append to it.
                strFilter = "";
                strFilter += "dl.m_dwPid = " + productId;
                strFilter += " and dl.m_dwVid = " + vendorId;
                // quote the serial number, escaping embedded quotes
                strFilter += " and dl.m_szSerialNo = '" + serialNumber.Replace("'", "''") + "'";
            }

            // should we show file tracing
            if (!showFileTracingCheckBox.Checked)
            {
                // should we show files tracing or not
                if (strFilter != null)
                    strFilter += " and dl.evtType < 5 ";        // device attach & detach
                else
                    strFilter = "dl.evtType < 5 ";      // device attach & detach
            }


            // hide list temporarily
            LogListView.BeginUpdate();
            // Setting the size to zero first empties the view, so it holds no rows from the
            // previous result while the cache is rebuilt below.
            LogListView.VirtualListSize = 0;
            LogListView.EndUpdate();

            // reinitialize our cache
            LogListView.BeginUpdate();
            // Initialize applies the new filter with a null sort and returns the row count, which
            // becomes the virtual list size. Any column sort chosen earlier is dropped, but
            // sortedLogColumn is left as it was.
            LogListView.VirtualListSize = m_devicesLogCache.Initialize(strFilter, null);
            LogListView.EndUpdate();
        }

        /// <summary>
        /// Fills Last10DevListView from deviceReg.LoadLast10Devices. A null list stands for a
        /// failed request: the pipe busy message is shown and the list is left empty. The flag is
        /// raised only after the registry call returns, so it covers the rebuild of the list.
        /// </summary>
        private void LoadLast10Devices()
        {
            // to protect against multiple device list HIDMon connections > pipe busy
            if ((deviceListIsLoading) || (deviceReg.IsActive))
                return;

            // retrieve a list of devices in the registry
            LastUsbDeviceList aList = deviceReg.LoadLast10Devices();

            // indicate list is being loaded
            deviceListIsLoading = true;

            // destroy items currently in device list
            Last10DevListView.Items.Clear();

            // work in case of no devices
            if (aList != null)
            {
                // Each device's Tag keeps its LastUsbDevice, so the double-click handler can build
                // a log filter from it.
                foreach (LastUsbDevice device in aList)
                {
                    // get ui names
                    string deviceType = LanguagesManager.GetInstance().Translate("devicetype", "device_" + device.m_dwDeviceType.ToString());
                    // An empty translation means there is no entry for this device type id, and
                    // the fixed English text is shown instead.
                    if (deviceType.Length < 1)
                        deviceType = "Unknown device";

                    // Capacity starts as the translated not-applicable text, or N/A when that
                    // translation is missing, and stays so for devices that report zero capacity.
                    string strCapacity = LanguagesManager.GetInstance().Translate("lists", "not_applicable");
                    if (strCapacity == null || strCapacity.Length == 0)
                        strCapacity = "N/A";

                    if (device.deviceCapacity != 0)
                    {
                        // Bytes are divided by 2^30 and shown in the current culture's N format,
                        // two decimals with grouping. For example, 16008609792 bytes gives
                        // 14.909…, shown as 14.91 GB.
                        double deviceCapacity = device.deviceCapacity / 1073741824.0;
                        strCapacity = deviceCapacity.ToString("N");
                        strCapacity += " GB";
                    }
                    // Entries follow the designer's column order for this list: description,
                    // product, vendor, user description, serial, type, capacity and user. Product
                    // and vendor show the name followed by the id in brackets.
                    string[] itemText = new string[] 
					{ 
						device.m_szDescription, 
						device.productName + "(" + device.productId + ")",
						device.vendorName + "(" + device.vendorId + ")",
                        device.UserDescription,
                        device.serialNumber,
						deviceType,
						strCapacity,
						device.UserName
					};

                    // The first string becomes the item's Text and the rest become its subitems,
                    // in column order.
                    ListViewItem lvItem = new ListViewItem(itemText);
                    lvItem.Tag = device;
                    Last10DevListView.Items.Add(lvItem);
                }
            }
            else
            {
                // "Pipe Busy" message received
                SiEMessageBox.Show(LanguagesManager.GetInstance().Translate("Tab_auth_devices", "error_pipe_busy"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MainForm.MainProjectIcon);
            }

            // Lowered on both the success path and the null path, so later loads are not blocked.
            deviceListIsLoading = false;
        }

        /// <summary>
        /// Same flow as LoadLast10Devices, for the last accessed files. It shares the same busy
        /// flag, so it cannot overlap with any of the device loads.
        /// </summary>
        private void LoadLast10Files()
        {
            // to protect against multiple device list HIDMon connections > pipe busy
            if ((deviceListIsLoading) || (deviceReg.IsActive))
                return;

            // A null result is treated as the pipe busy case below.
            LastFilesAccessedList aList = deviceReg.LoadLast10Files();

            // indicate list is being loaded
            deviceListIsLoading = true;

            // destroy items currently in device list
            Last10FilesListView.Items.Clear();

            // work in case of no devices
            if (aList != null)
            {
                foreach (LastFilesAccessed fileAccessed in aList)
                {
                    // Columns: file name, the action text that the log cache gives for the event
                    // type, file type, user, and device description.
                    string[] itemText = new string[]
                    {
                        fileAccessed.m_szFileName,
                        m_devicesLogCache.GetActionName(fileAccessed.evtType),
                        fileAccessed.m_szFileType,
                        fileAccessed.m_szUserName,
                        fileAccessed.m_szDescription
                    };

                    ListViewItem lvItem = new ListViewItem(itemText);
                    // The Tag keeps the LastFilesAccessed record for the row.
                    lvItem.Tag = fileAccessed;
                    Last10FilesListView.Items.Add(lvItem);
                }
            }
            else
            {
                // "Pipe Busy" message received
                SiEMessageBox.Show(LanguagesManager.GetInstance().Translate("Tab_auth_devices", "error_pipe_busy"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MainForm.MainProjectIcon);
            }

            deviceListIsLoading = false;
        }

        /// <summary>
        /// Loads the data for the tab just selected. The indices follow the order in which
        /// InitializeComponent adds the pages: 0 device use, 1 activity, 2 graphs, 3 raw log. The
        /// wait cursor stays up while the loaders run.
        /// </summary>
        private void tabDevices_TabIndexChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (tabDevices.SelectedIndex == 3) //Log
            {
                // Entering the raw log tab reloads it with only the file-tracing condition. The
                // double-click handlers set index 3 first, which runs this load, and then reload
                // with their device filter.
                LoadLogItems(null, null, null);
            }
            else if (tabDevices.SelectedIndex == 0) //Last 10
            {
                // Devices load before files. Each load clears the busy flag when it finishes, so
                // the second is not skipped.
                LoadLast10Devices();
                LoadLast10Files();
            }
            else if (tabDevices.SelectedIndex == 1) //The Most 
            {
                // check the radio buttons selected
                LoadTheMost(null, null);
            }
            else if (tabDevices.SelectedIndex == 2) //Graphs
            {
                // If the index actually changes, SelectedIndexChanged runs LoadDevGraph even when
                // no activity was loaded. In that case the else branch below hides the no-activity
                // message again and shows the prompt to pick a time range.
                this.SelectGraphComboBox.SelectedIndex = 0;
                // Graphs are drawn only after the Activity tab has filled Most10DevListView, which
                // LoadDevGraph reads.
                if (isActivityLoad == true)
                {
                    SelectTabLabel.Visible = false;
                    LoadDevGraph();

                }
                else
                {
                    this.GraphMsgLabel.Visible = false;
                    SelectTabLabel.Visible = true;
                    // The prompt is placed by hand, because its Anchor is None and its AutoSize
                    // width changes with the language.
                    SetSelectTabLabelToCenter();
                }
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Uses integer halves of the control size. A 581 × 502 control with a 200 px wide label
        /// gives X = 290 − 100 = 190 and Y = 251.
        /// </summary>
        private void SetSelectTabLabelToCenter()
        {
            // Width / 2 is integer division done before the conversion to double, so midX never
            // has a fraction and an odd width loses half a pixel.
            double midX = this.Width / 2;

            double midY = this.Height / 2;
            double w = this.SelectTabLabel.Size.Width;

            // Math.Round rounds halves to even. For the designer's 403 px label, w / 2 = 201.5
            // rounds to 202.
            double newX = System.Math.Round(midX) - System.Math.Round(w / 2);
            SelectTabLabel.Location = new Point((int)newX, (int)midY);
        }

        //Load the most accessed devices and files for the selected time range
        private void LoadTheMost(object sender, EventArgs e)
        {
            // Makes sure a time range is set: with no radio button checked, Last 24h is chosen.
            // This handler is wired to every radio button's Click and is also called with nulls
            // when the Activity tab is selected.
            if (Last24hRadioButton.Checked == false && Last3daysRadioButton.Checked == false && LastMonthRadioButton.Checked == false && LastWeekRadioButton.Checked == false && AllRadioButton.Checked == false)
                Last24hRadioButton.Checked = true;

            // Set before loading, so the Graphs tab later treats the Activity lists as current,
            // even if a load returned early because another was running.
            isActivityLoad = true;
            LoadMost10Devices();
            LoadMost10Files();
        }

        /// <summary>
        /// Returns the start of the selected range as local time text, or null when All is selected
        /// or nothing is. The loaders pass that null on to the registry as the date.
        /// </summary>
        private string getDate()
        {
            string dateStr = "";

            if (Last24hRadioButton.Checked == true)
            {
                // The quoted separators in the format are literal, so the text is the same
                // whatever the culture's date and time separators.
                DateTime last24h = DateTime.Now;
                last24h = last24h - new TimeSpan(24, 0, 0);
                dateStr = last24h.ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss");
            }
            else if (Last3daysRadioButton.Checked == true)
            {
                DateTime last3days = DateTime.Now;
                // A TimeSpan with four arguments starts with days, so this goes back exactly three
                // days.
                last3days = last3days - new TimeSpan(3, 0, 0, 0);
                dateStr = last3days.ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss");
            }
            else if (LastWeekRadioButton.Checked == true)
            {
                DateTime lastWeek = DateTime.Now;
                lastWeek = lastWeek - new TimeSpan(7, 0, 0, 0);
                dateStr = lastWeek.ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss");
            }
            else if (LastMonthRadioButton.Checked == true)
            {
                DateTime lastMonth = DateTime.Now;
                // AddMonths keeps the day of the month when it can; otherwise it clamps to the
                // last day of the shorter month.
                lastMonth = lastMonth.AddMonths(-1);
                dateStr = lastMonth.ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss");
            }
            else
                return null;

            // A formatted string is returned for the four dated ranges only.
            return dateStr;
        }

        /// <summary>
        /// Same flow as LoadLast10Devices, but asks for the most accessed devices since getDate's
        /// start, where null means all time. The access count comes first in each row.
        /// </summary>
        private void LoadMost10Devices()
        {
            // to protect against multiple device list HIDMon connections > pipe busy
            if ((deviceListIsLoading) || (deviceReg.IsActive))
                return;

            //get date for 10 most
            string date = getDate();

            // retrieve a list of devices in the registry that have been most acsessed from the date
            LastUsbDeviceList aList = deviceReg.LoadMost10Devices(date);

            // indicate list is being loaded
            deviceListIsLoading = true;

            // destroy items currently in device list
            Most10DevListView.Items.Clear();

            // work in case of no devices
            if (aList != null)
            {
                foreach (LastUsbDevice device in aList)
                {
                    // get ui names
                    LanguagesManager lm = LanguagesManager.GetInstance();
                    // One LanguagesManager instance is fetched per device and used for both the
                    // type and the not-applicable lookups.
                    string deviceType = lm.Translate("devicetype", "device_" + device.m_dwDeviceType.ToString());
                    if (deviceType.Length < 1)
                        deviceType = "Unknown device";

                    string strCapacity = lm.Translate("lists", "not_applicable");
                    if (strCapacity == null || strCapacity.Length == 0)
                        strCapacity = "N/A";

                    // Zero capacity keeps the not-applicable text, exactly as in the last-devices
                    // list.
                    if (device.deviceCapacity != 0)
                    {
                        double deviceCapacity = device.deviceCapacity / 1073741824.0;
                        strCapacity = deviceCapacity.ToString("N");
                        strCapacity += " GB";
                    }

                    // Column 0 holds NumberAcc as plain integer text. CreateArraysDev parses it
                    // back with Convert.ToInt32 for the graph, so it must stay a bare number.
                    string[] itemText = new string[] 
					{ 
                        device.NumberAcc.ToString(),
						device.m_szDescription, 
						device.productName + "(" + device.productId + ")",
						device.vendorName + "(" + device.vendorId + ")",
                        device.UserDescription,
                        device.serialNumber,
						deviceType,
						strCapacity,
                        device.UserName
					};

                    ListViewItem lvItem = new ListViewItem(itemText);
                    // LoadDevGraph and the double-click handler read the device back from this
                    // Tag.
                    lvItem.Tag = device;
                    Most10DevListView.Items.Add(lvItem);
                }
            }
            else
            {
                // "Pipe Busy" message received
                SiEMessageBox.Show(LanguagesManager.GetInstance().Translate("Tab_auth_devices", "error_pipe_busy"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MainForm.MainProjectIcon);
            }

            deviceListIsLoading = false;
        }

        /// <summary>
        /// Same flow for the most accessed files in the selected range. Its first column is also
        /// parsed back as an integer for the files graph.
        /// </summary>
        private void LoadMost10Files()
        {
            // to protect against multiple device list HIDMon connections > pipe busy
            if ((deviceListIsLoading) || (deviceReg.IsActive))
                return;

            //Get date for 10 most
            string date = getDate();

            // The same date text that the device query used is passed here.
            LastFilesAccessedList aList = deviceReg.LoadMost10Files(date);

            // indicate list is being loaded
            deviceListIsLoading = true;

            // destroy items currently in device list
            Most10FilesListView.Items.Clear();

            // work in case of no devices
            if (aList != null)
            {
                foreach (LastFilesAccessed fileAccessed in aList)
                {
                    // The access count leads, followed by the same five columns as the last-files
                    // list.
                    string[] itemText = new string[]
                    {
                        fileAccessed.NumberAcc.ToString(),
                        fileAccessed.m_szFileName,
                        m_devicesLogCache.GetActionName(fileAccessed.evtType),
                        fileAccessed.m_szFileType,
                        fileAccessed.m_szUserName,
                        fileAccessed.m_szDescription
                    };

                    ListViewItem lvItem = new ListViewItem(itemText);
                    // CreateArraysFiles takes the bar labels from this Tag.
                    lvItem.Tag = fileAccessed;
                    Most10FilesListView.Items.Add(lvItem);
                }
            }
            else
            {
                // "Pipe Busy" message received
                SiEMessageBox.Show(LanguagesManager.GetInstance().Translate("Tab_auth_devices", "error_pipe_busy"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MainForm.MainProjectIcon);
            }

            deviceListIsLoading = false;
        }

        /// <summary>
        /// Binds each control's Text to a translation key, so LanguagesManager can set it now and
        /// again when the language changes. The combo boxes also pass a PARSER callback, because
        /// their translation is one slash-separated string that has to be split into items.
        /// </summary>
        private void RegisterForTranslation()
        {
            LanguagesManager lm = LanguagesManager.GetInstance();
            lm.RegisterItem("Tabs.tab_Raw_Logging", tabPageLogView, "Text");
            lm.RegisterItem("Tabs.tab_device_use_history", tabPageDeviceUse, "Text");
            lm.RegisterItem("Tabs.tab_activity_log", tabPageActivity, "Text");
            lm.RegisterItem("Tabs.tab_graphs", tabPageGraphs, "Text");
            lm.RegisterItem("Main.btn_refreshDevicesLog", btnRefreshDevicesLog, "Text");
            lm.RegisterItem("lists.log_timestamp", ch_log_timestamp, "Text");
            lm.RegisterItem("lists.log_vid", ch_log_vid, "Text");
            lm.RegisterItem("lists.log_pid", ch_log_pid, "Text");
            lm.RegisterItem("lists.log_serial_no", ch_log_serial_no, "Text");
            lm.RegisterItem("lists.log_user_description", ch_log_user_description, "Text");
            lm.RegisterItem("lists.log_users", ch_log_users, "Text");
            lm.RegisterItem("lists.log_action", ch_log_action, "Text");
            lm.RegisterItem("lists.log_description", ch_log_description, "Text");
            lm.RegisterItem("Tab_general_settings.LogTrimGroupBox", LogTrimGroupBox, "Text");
            lm.RegisterItem("Tab_general_settings.ClearLogFileButton", btnClearLog, "Text");
            lm.RegisterItem("Tab_general_settings.LogExportGroupBox", LogExportGroupBox, "Text");
            lm.RegisterItem("Tab_general_settings.btnLogExport", btnLogExport, "Text");
            // The callback rebuilds the trim type items from the translated text while keeping the
            // selected index.
            lm.RegisterItem("Tab_general_settings.TrimLogFileOptions", selectTrimLogSettings, "Text", new PARSER(trimLog_VisibleChanged_Wrapper));         
            lm.RegisterItem("Last10Device.refresh_Butt_Last", RefreshLast10Btn, "Text");
            lm.RegisterItem("Last10Device.Last10Dev_Label", Last10DevLabel, "Text");
            lm.RegisterItem("Last10Device.list_description", ch_lastdev_description, "Text");
            lm.RegisterItem("Last10Device.list_pid", ch_lastdev_pid, "Text");
            lm.RegisterItem("Last10Device.list_vid", ch_lastdev_vid, "Text");
            lm.RegisterItem("Last10Device.list_user_description", ch_lastdev_user_description, "Text");
            lm.RegisterItem("Last10Device.list_serial_no", ch_lastdev_serial_no, "Text");
            lm.RegisterItem("Last10Device.list_device_type", ch_lastdev_device_type, "Text");
            lm.RegisterItem("Last10Device.list_capacity", ch_lastdev_capacity, "Text");
            lm.RegisterItem("Last10Device.list_user", ch_lastdev_user_name, "Text");
            lm.RegisterItem("Last10Files.Last10Files_Label", Last10FileLabel, "Text");
            lm.RegisterItem("Last10Files.list_file_name", ch_lastfile_file_name, "Text");
            lm.RegisterItem("Last10Files.list_file_action", ch_lastfile_file_action, "Text");
            lm.RegisterItem("Last10Files.list_file_type", ch_lastfile_file_type, "Text");
            lm.RegisterItem("Last10Files.list_user", ch_lastfile_user, "Text");
            lm.RegisterItem("Last10Files.list_description", ch_lastfile_device_description, "Text");
            lm.RegisterItem("ActivityLog_tab.Time_Range_group", timeRangeGroupBox, "Text");
            lm.RegisterItem("ActivityLog_tab.last24h_label", Last24hRadioButton, "Text");
            lm.RegisterItem("ActivityLog_tab.last3days_label", Last3daysRadioButton, "Text");
            lm.RegisterItem("ActivityLog_tab.lastweek_label", LastWeekRadioButton, "Text");
            lm.RegisterItem("ActivityLog_tab.lastmonth_label", LastMonthRadioButton, "Text");
            lm.RegisterItem("ActivityLog_tab.lastAll_label", AllRadioButton, "Text");
            lm.RegisterItem("ActivityLog_tab.refresh_Butt_Most", RefreshMost10Btn, "Text");
            lm.RegisterItem("Most10Device.Most10Dev_Label", MostActiveDevLabel, "Text");
            lm.RegisterItem("Most10Device.list_times_accessed", ch_mostdev_number_acc, "Text");
            lm.RegisterItem("Most10Device.list_description", ch_mostdev_description, "Text");
            lm.RegisterItem("Most10Device.list_pid", ch_mostdev_pid, "Text");
            lm.RegisterItem("Most10Device.list_vid", ch_mostdev_vid, "Text");
            lm.RegisterItem("Most10Device.list_user_description", ch_mostdev_user_description, "Text");
            lm.RegisterItem("Most10Device.list_serial_no", ch_mostdev_serial_no, "Text");
            lm.RegisterItem("Most10Device.list_device_type", ch_mostdev_device_type, "Text");
            lm.RegisterItem("Most10Device.list_capacity", ch_mostdev_capacity, "Text");
            lm.RegisterItem("Most10Device.list_user", ch_mostdev_user_name, "Text");
            lm.RegisterItem("Most10Files.Most10Files_Label", MostActiveFilesLabel, "Text");
            lm.RegisterItem("Most10Files.list_times_accessed", ch_mostfile_times_accessed, "Text");
            lm.RegisterItem("Most10Files.list_file_name", ch_mostfile_file_name, "Text");
            lm.RegisterItem("Most10Files.list_file_action", ch_mostfile_file_action, "Text");
            lm.RegisterItem("Most10Files.list_file_type", ch_mostfile_file_type, "Text");
            lm.RegisterItem("Most10Files.list_user", ch_mostfile_user_name, "Text");
            lm.RegisterItem("Most10Files.list_description", ch_mostfile_file_device_description, "Text");
            lm.RegisterItem("Graphs_Tab.selectGraph_label", selectGraphLabel, "Text");
            // The graph selector keeps its index through a language change in the same way.
            lm.RegisterItem("Graphs_Tab.Type_Activity", SelectGraphComboBox, "Text", new PARSER(SelectGraph_VisibleChanged_Wrapper));
            lm.RegisterItem("Tab_general_settings.TrimLogFileOptions", selectTrimLogSettings, "Text", new PARSER(trimLog_VisibleChanged_Wrapper));
            lm.RegisterItem("Graphs_Tab.noActivity_label", GraphMsgLabel, "Text");
            lm.RegisterItem("Graphs_Tab.selectTime_Range_label", SelectTabLabel, "Text");
            // The checkbox caption is translated like the other captions. Its checked state comes
            // from the registry in LoadLogTrimSettings.
            lm.RegisterItem("Tab_general_settings.ShowFileAccesses", this.showFileTracingCheckBox, "Text");
            lm.RegisterItem("lists.log_file_name", this.ch_log_file_name, "Text");
            lm.RegisterItem("lists.log_file_type", this.ch_log_file_type, "Text");
        }

        /// <summary>
        /// Loads data only when the service reports Running. It then selects Last 24h as the
        /// default range, marks the activity data as not loaded, and fills the device use tab,
        /// which is shown first. In any other service state nothing is loaded.
        /// </summary>
        private void ControlReporting_Load(object sender, System.EventArgs e)
        {   ServiceController controller = new ServiceController(ProjectSettings.ServiceName);
            switch (controller.Status)
            {
                case ServiceControllerStatus.Running:
                    Last24hRadioButton.Checked = true;
                    isActivityLoad = false;
                    LoadLast10Devices();
                    LoadLast10Files();
                    break;
                default:
                    break;
            }
           
        }   
		
		/// <summary>
		/// Saves the log trim settings when the raw log tab is selected.
		/// </summary>
		public void ApplyChanges()
		{
			// The trim values on screen are written to the registry only while the raw log tab is
			// selected. On other tabs, edits stay in the controls until the next reload replaces
			// them.
			if (tabDevices.SelectedIndex == 3) //Log
			{   
				SaveLogTrimSettings();
			}
		}

        // event triggered by clicking on a LogListView column header
        private void LogListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Maps the clicked column index to the ORDER BY fields that the cache sorts on. The
            // indices follow LogListView's column order from the designer, and columns built from
            // several fields sort by each field in turn.
            string sortColumn;
            
            // determine which column is being sorted by and create sort string
            switch (e.Column)
            {
                case 0:     // timestamp
                    sortColumn = "dl.m_sysTime";
                    break;
                case 1:     // description
                    sortColumn = "dl.m_szFriendlyName, dl.m_szProductName, dl.m_szVendorName, dl.m_szDescription";
                    break;
                case 2:     // user description
                    sortColumn = "d.m_szUserDescription";
                    break;
                case 3:     // vid
                    sortColumn = "dl.m_szVendorName, dl.m_dwVid";
                    break;
                case 4:     // pid
                    sortColumn = "dl.m_szProductName, dl.m_dwPid";
                    break;
                case 5:     // serial number
                    sortColumn = "dl.m_szSerialNo";
                    break;
                case 6:     // user name
                    sortColumn = "dl.m_szUserName";
                    break;
                case 7:     // action
                    sortColumn = "dl.evtType";
                    break;
                case 8:     // file name
                    sortColumn = "dl.m_szFileName";
                    break;
                case 9:     // file type
                    sortColumn = "dl.m_szFileType";
                    break;
                default:
                    sortColumn = null;
                    break;
            }

            // get the list item being sorted
            ColumnHeader sortHeader = LogListView.Columns[e.Column];

            // Clicking the same column again flips the direction; a different column starts
            // ascending. The direction flips even for a column with no mapping, although nothing
            // is re-sorted in that case.
            string currSort = null;
            // we need to retrieve the last sort applied
            if (sortedLogColumn == e.Column)
                // the last sort apolied was this one, toggle
                isSortedLogColumnAscending = !isSortedLogColumnAscending;
            else
            {
                isSortedLogColumnAscending = true;
                sortedLogColumn = e.Column;
            }

            if (sortColumn != null)
            {
                string sortDirection = isSortedLogColumnAscending ? "ASC" : "DESC";
                // The direction is added after every field, not just the last. Sorting the vendor
                // column descending gives dl.m_szVendorName DESC, dl.m_dwVid DESC.
                sortColumn = sortColumn.Replace(", ", " " + sortDirection + ", ");
                currSort = sortColumn + " " + sortDirection;
                // sorting is supported here
                LogListView.BeginUpdate();
                // SetSort re-queries with the new order and returns the row count, which is
                // assigned again so the virtual size matches the result.
                LogListView.VirtualListSize = m_devicesLogCache.SetSort(currSort);

                LogListView.EndUpdate();
                // refresh list items
                LogListView.Refresh();
            }
        }
        
        /// <summary>
        /// ListSort updates the sorter's column and direction, and Sort then reorders the items
        /// with them.
        /// </summary>
        private void Last10DevListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListSort(e, ref lvwColumnSorterLastDevice);

            // Perform the sort with these new sort options.
            Last10DevListView.Sort();
        }

        private void Last10FilesListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListSort(e, ref lvwColumnSorterLastFile);

            // Perform the sort with these new sort options.
            Last10FilesListView.Sort();
        }

        /// <summary>
        /// The column count is handed to the sorter before every sort. The Last lists' handlers do
        /// not set it.
        /// </summary>
        private void Most10DevListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // pass the column count to the sorter
            lvwColumnSorterMostDevice.ColNumber = Most10DevListView.Columns.Count;
            ListSort(e, ref lvwColumnSorterMostDevice);

            // Perform the sort with these new sort options.
            Most10DevListView.Sort();
        }

        private void Most10FilesListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // pass the column count to the sorter
            lvwColumnSorterMostFile.ColNumber = Most10FilesListView.Columns.Count;
            ListSort(e, ref lvwColumnSorterMostFile);

            // Perform the sort with these new sort options.
            Most10FilesListView.Sort();
        }

        /// <summary>
        /// Clicking the same column reverses the direction. A new column starts ascending.
        /// The overload below repeats this logic for the file sorter type.
        /// </summary>
        private void ListSort(ColumnClickEventArgs e, ref ListViewColumnSorterLastDevice lvl)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvl.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvl.Order == System.Windows.Forms.SortOrder.Ascending)
                {
                    // Toggling is based only on the sorter's stored Order, so a sorter that starts
                    // with no order becomes Ascending on its first toggle.
                    lvl.Order = System.Windows.Forms.SortOrder.Descending;
                }
                else
                {
                    lvl.Order = System.Windows.Forms.SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvl.SortColumn = e.Column;
                lvl.Order = System.Windows.Forms.SortOrder.Ascending;
            }
        }

        /// <summary>
        /// Same toggle as the overload above, for the file sorter type. Only properties of the
        /// object are set, so the field still refers to the same sorter afterwards.
        /// </summary>
        private void ListSort(ColumnClickEventArgs e, ref ListViewColumnSorterLastFile lvl)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvl.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvl.Order == System.Windows.Forms.SortOrder.Ascending)
                {
                    lvl.Order = System.Windows.Forms.SortOrder.Descending;
                }
                else
                {
                    lvl.Order = System.Windows.Forms.SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvl.SortColumn = e.Column;
                lvl.Order = System.Windows.Forms.SortOrder.Ascending;
            }
        }

        /// <summary>
        /// PARSER callback. It rebuilds the trim type items from the translated text split on '/'
        /// and then restores the previous index. An index of −1 is restored as is. The translation
        /// must yield at least as many items as the old index needs, or setting SelectedIndex
        /// throws.
        /// </summary>
        private bool trimLog_VisibleChanged_Wrapper()
        {
            int selIdx = selectTrimLogSettings.SelectedIndex;

            // Clearing the items resets SelectedIndex to −1, which is why the index is saved
            // first.
            selectTrimLogSettings.Items.Clear();
            LanguagesManager lm = LanguagesManager.GetInstance();
            string translatedText = lm.Translate("Tab_general_settings", "TrimLogFileOptions");
            string[] words = translatedText.Split('/');
            foreach (string word in words)
            {
                selectTrimLogSettings.Items.Add(word);
            }

            selectTrimLogSettings.SelectedIndex = selIdx;

            return true;
        }

        /// <summary>
        /// PARSER callback for the graph selector, built the same way. Its items must stay in the
        /// order device activity, then files activity, because
        /// SelectGraphComboBox_SelectedIndexChanged switches on indices 0 and 1.
        /// </summary>
        private bool SelectGraph_VisibleChanged_Wrapper()
        {
            int selIdx = SelectGraphComboBox.SelectedIndex;

            SelectGraphComboBox.Items.Clear();
            LanguagesManager lm = LanguagesManager.GetInstance();
            string translatedText = lm.Translate("Graphs_Tab", "Type_Activity");
            string[] words = translatedText.Split('/');
            foreach (string word in words)
            {
                SelectGraphComboBox.Items.Add(word);
            }

            // Restoring the index raises SelectedIndexChanged when it differs, which can redraw a
            // graph.
            SelectGraphComboBox.SelectedIndex = selIdx;

            return true;
        }

        /// <summary>
        /// F5 handler that refreshes whichever tab is showing. The Graphs tab, index 2, has no
        /// refresh and falls to the default case.
        /// </summary>
        private void ReportingRefresh(object sender, System.EventArgs e)
        {
            switch (tabDevices.SelectedIndex)
            {
                case 0:
                    RefreshLast10Btn_Click(sender, e);
                    break;
                case 1:
                    RefreshMost10Btn_Click(sender, e);
                    break;
                case 3:
                    btnRefreshDevicesLog_Click(sender, e);
                    break;


                default:
                    break;
            }
        }


        #region IShortcutsProvider Members

        /// <summary>
        /// Gives the shortcut host a table from key to handler. F5 is the only entry.
        /// </summary>
        public Hashtable RegisterForShortcuts()
        {
            Hashtable ht = new Hashtable();
            ht.Add(Shortcut.F5, new EventHandler(ReportingRefresh));

            return ht;
        }

        /// <summary>
        /// Returns the fixed group code string devices.
        /// </summary>
        public string GetGroupCode()
        {
            return "devices";
        }

        #endregion

        /// <summary>
        /// Splits the page width between the two group boxes. For the designer's 573 px page, (573
        /// − 93) / 2 = 240 for each box, and the export box's Left becomes 240 + 63 = 303.
        /// </summary>
        private void tabPageLogView_SizeChanged(object sender, EventArgs e)
        {
            // calculate width for group boxes and layout
            int parentWidth = ((Control)sender).Width;
            const int marginsAndGap = 93;
            int newWidth = (parentWidth - marginsAndGap) / 2;
            LogTrimGroupBox.Width = newWidth;
            LogExportGroupBox.Width = newWidth;
            LogExportGroupBox.Left = newWidth + 63;
            // reload trim log combo box in case language has changed
            string translatedText = LanguagesManager.GetInstance().Translate("Tab_general_settings", "TrimLogFileOptions");
            string[] words = translatedText.Split('/');
            // Refilling the items clears the selection. LogTrimGroupBox_VisibleChanged then
            // selects again from the stored setting, so any unsaved choice on screen is replaced
            // by the last loaded values.
            selectTrimLogSettings.Items.Clear();
            foreach (string word in words)
            {
                selectTrimLogSettings.Items.Add(word);
            }
            // reload log group box to sync the parent when trim log settings may have changed
            LogTrimGroupBox_VisibleChanged(sender, e);
        }

        /// <summary>
        /// Fills the units combo for the chosen trim type and enables or disables the value box. It
        /// is wired to SelectionChangeCommitted, which fires only for user choices, and is also
        /// called directly with the trim combo as sender.
        /// </summary>
        private void selectTrimLogSettings_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // reload all user interface strings in case language has changed
            LanguagesManager lm = LanguagesManager.GetInstance();
            string byDays = lm.Translate("Tab_general_settings", "TrimLogFileByDaysUnits");

            string bySize = lm.Translate("Tab_general_settings", "TrimLogFileBySizeUnits");

            string[] words;

            // Indices follow the combo's item order: 0 disabled, 1 by days, 2 by size.
            int sel = ((ComboBox)sender).SelectedIndex;
            switch (sel)
            {
                case 1:      // By Days
                    selectUnits.Enabled = true;
                    tbTrimValue.Enabled = true;
                    // The unit order from the translation must match the converters below: days,
                    // weeks, months, years.
                    words = byDays.Split('/');
                    selectUnits.Items.Clear();
                    foreach (string word in words)
                    {
                        selectUnits.Items.Add(word);
                    }
                    // Resets to the first unit. When called from LogTrimGroupBox_VisibleChanged,
                    // the caller then replaces it with the stored unit.
                    selectUnits.SelectedIndex = 0;
                    break;
                case 2:      // By Size
                    selectUnits.Enabled = true;
                    tbTrimValue.Enabled = true;
                    // Size units must come in the order KB, MB, GB, which is the order
                    // SizeToDropdown and DropdowToSize use.
                    words = bySize.Split('/');
                    selectUnits.Items.Clear();
                    foreach (string word in words)
                    {
                        selectUnits.Items.Add(word);
                    }
                    selectUnits.SelectedIndex = 0;
                    break;
                case 0:      // No trim
                    selectUnits.Enabled = false;
                    tbTrimValue.Enabled = false;
                    // Disabling also blanks the value, so a later save of index 0 stores 0/0
                    // whatever was typed before.
                    tbTrimValue.Text = "";
                    break;
                default:
                    break;
            }
        }

        // the following functions are used to convert from seconds -> days, days -> seconds
        // and from bytes -> GB, GB -> bytes
        // (value in the logging settings registry key)
        #region Convert Functions
        private ushort DaysToDropdown(uint days, ref uint value)
        {
            // Picks the largest unit that divides the day count exactly, testing years, then
            // 30-day months, then weeks. 730 gives 2 at index 3, 60 gives 2 at index 2, 14 gives 2
            // at index 1, and 10 stays 10 at index 0. Zero days passes the first test and shows as
            // 0 years.
            if (days % 365 == 0)
            {
                value = days / 365;
                return 3;  // years
            }

            if (days % 30 == 0)
            {
                value = days / 30;
                return 2;
            }

            if (days % 7 == 0)
            {
                value = days / 7;
                return 1;
            }

            value = days;
            return 0;
        }

        /// <summary>
        /// Inverse of DaysToDropdown, counting a month as 30 days and a year as 365. The
        /// five-character value box caps the input at 99999, and 99999 × 365 = 36499635 fits in a
        /// uint.
        /// </summary>
        private uint DropdownToDays(ushort selIdx, uint value)
        {
            switch (selIdx)
            {
                case 3:
                    return (value * 365);
                case 2:
                    return (value * 30);
                case 1:
                    return (value * 7);
                case 0:
                default:
                    return value;
            }
        }

        /// <summary>
        /// Prefers GB, then MB, and otherwise KB by integer division. 3221225472 gives 3 at index
        /// 2, 5242880 gives 5 at index 1, and 1536 gives 1 at index 0, dropping the remaining 512
        /// bytes. Zero bytes passes the GB test first.
        /// </summary>
        private ushort SizeToDropdown(uint size, ref uint value)
        {
            if (size % 1073741824 == 0) // * 1 GB
            {
                value = size / 1073741824;
                return 2;
            }

            if (size % 1048576 == 0) // * 1 MB
            {
                value = size / 1048576;
                return 1;
            }

            value = size / 1024;
            return 0;
        }

        /// <summary>
        /// Inverse of SizeToDropdown. The KB case multiplies in uint, and 99999 KB = 102398976
        /// fits.
        /// </summary>
        private uint DropdowToSize(ushort selIdx, uint value)
        {
            switch (selIdx)
            {
                case 2:
                    // A DWORD holds less than 4 GB: a larger size is stored as the most it holds.
                    return (uint)Math.Min((ulong)value * 1073741824, uint.MaxValue);
                // 5000 MB is 5242880000 bytes, so it is capped as well. SizeToDropdown later shows
                // the capped value 4294967295 as 4194303 KB, because it divides by neither MB nor
                // GB.
                case 1:
                    return (uint)Math.Min((ulong)value * 1048576, uint.MaxValue);
                case 0:
                default:
                    return (value * 1024);
            }
        }

        #endregion

        /// <summary>
        /// Reads the stored trim type, amount and file-access flag into the fields and the
        /// checkbox. It is called from the constructor and after every save, so the fields match
        /// what SaveLogTrimSettings last wrote.
        /// </summary>
        private void LoadLogTrimSettings()
        {
            // read logging purge settings
            RegistryKeeper.GetInstance().ReadValue("prune_type", ref m_dwTrimLogSetting);
            RegistryKeeper.GetInstance().ReadValue("prune_value", ref m_dwTrimLogValue);

            // read show file accesses
            uint dwShowFileAccesses = 0;
            // Any nonzero value checks the file-access box.
            RegistryKeeper.GetInstance().ReadValue("show_file_accesses", ref dwShowFileAccesses);
            // show file accesses is true
            this.showFileTracingCheckBox.Checked = (dwShowFileAccesses == 0) ? false : true;
        }

        /// <summary>
        /// Turns the on-screen choice into the registry form. Combo index 1 is stored as type 2
        /// with a day count, index 2 as type 1 with a byte count, and anything else as 0 and 0. For
        /// example, 3 weeks is stored as type 2 with value 21, and 10 MB as type 1 with value
        /// 10485760.
        /// </summary>
        private void SaveLogTrimSettings()
        {
            uint dwPurge = 0, dwPurgeValue = 0;

            // save logging purge settings
            // get trim log settings
            switch (selectTrimLogSettings.SelectedIndex)
            {
                // An empty or non-numeric value becomes 1 before it is converted.
                case 1:		//Days
                    if (tbTrimValue.Text.Length < 1 || !uint.TryParse(tbTrimValue.Text, out _))
                        tbTrimValue.Text = "1";

                    dwPurge = 2;
                    // An unselected unit, index −1, becomes 65535 when cast to ushort, and the
                    // converters treat it as their base unit, days or KB.
                    dwPurgeValue = DropdownToDays((ushort)selectUnits.SelectedIndex, Convert.ToUInt32(tbTrimValue.Text));
                    break;
                case 2:		//Size
                    if (tbTrimValue.Text.Length < 1 || !uint.TryParse(tbTrimValue.Text, out _))
                        tbTrimValue.Text = "1";

                    dwPurge = 1;
                    // A size over 4 GB is capped inside DropdowToSize rather than rejected.
                    dwPurgeValue = DropdowToSize((ushort)selectUnits.SelectedIndex, Convert.ToUInt32(tbTrimValue.Text));
                    break;
                case 0:		//Disabled
                default:
                    dwPurge = 0;
                    dwPurgeValue = 0;
                    break;
            }

            // Save trim log settings
            RegistryKeeper.GetInstance().SetValue("prune_type", dwPurge);
            // Type and value are written together, so the two registry values always describe the
            // same choice.
            RegistryKeeper.GetInstance().SetValue("prune_value", dwPurgeValue);

            // save show file accesses
            RegistryKeeper.GetInstance().SetValue("show_file_accesses", showFileTracingCheckBox.Checked ? (uint)1 : (uint)0);

            // reload settings
            LoadLogTrimSettings();
        }

        // event triggered when the 'log trim' group box become visible 
        // for instance, in the case parent 'tabGeneral' is shown
        private void LogTrimGroupBox_VisibleChanged(object sender, EventArgs e)
        {
            // Pushes the stored setting into the controls. Stored type 2 selects combo index 1 and
            // type 1 selects index 2. For example, type 2 with value 60 shows By Days, unit index
            // 2 and text 2.
            uint val = 0;
            switch (m_dwTrimLogSetting)
            {
                case 2:		// days
                    selectTrimLogSettings.SelectedIndex = 1;
                    selectTrimLogSettings_SelectionChangeCommitted(selectTrimLogSettings, e);
                    // selectTrimLogSettings_SelectionChangeCommitted must run first because it fills
                    // selectUnits. Setting SelectedIndex on an empty combo throws
                    // ArgumentOutOfRangeException. SelectionChangeCommitted fires only for user
                    // choices, which is why the handler is called directly here.
                    selectUnits.SelectedIndex = DaysToDropdown(m_dwTrimLogValue, ref val);
                    tbTrimValue.Text = val.ToString();
                    break;
                case 1:		// size
                    selectTrimLogSettings.SelectedIndex = 2;
                    selectTrimLogSettings_SelectionChangeCommitted(selectTrimLogSettings, e);
                    // For example, 10485760 bytes shows unit index 1 and text 10.
                    selectUnits.SelectedIndex = SizeToDropdown(m_dwTrimLogValue, ref val);
                    tbTrimValue.Text = val.ToString();
                    break;
                // Any other stored type, including 0, shows Disabled with the value box blank and
                // both inputs off.
                default:
                    selectTrimLogSettings.SelectedIndex = 0;
                    selectTrimLogSettings_SelectionChangeCommitted(selectTrimLogSettings, e);
                    selectUnits.Enabled = false;
                    tbTrimValue.Text = "";
                    tbTrimValue.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Copies the chosen path into the text box unless the dialog was cancelled. The designer's
        /// filter and default extension point the dialog at .csv files.
        /// </summary>
        private void btnBrowseForFile_Click(object sender, System.EventArgs e)
        {
            //show the save dialog box            			
            if (dlgSaveExportFile.ShowDialog() != DialogResult.Cancel)//user cancelled
            {
                tbExportFileName.Text = dlgSaveExportFile.FileName;
            }
        }

        /// <summary>
        /// Runs on the worker thread started by btnLogExport_Click. It re-initializes the cache
        /// with the current filter and a null sort, so rows are written in unsorted order. Each row
        /// becomes one UTF-8 line of quoted fields joined by commas: subitems A and B give "A","B".
        /// </summary>
        private void ExportLogThread(object obj)
        {
            string filename = (string)obj;

            // prepare cache sorting for export
            string filter = m_devicesLogCache.GetFilter();
            string sort = m_devicesLogCache.GetSort();
            // GetSort is read before Initialize drops the sort, so the sort can be put back
            // afterwards.
            int itemCount = m_devicesLogCache.Initialize(filter, null);

            // false overwrites any existing file. Encoding.UTF8 makes the writer emit a byte order
            // mark at the start.
            StreamWriter file = new StreamWriter(filename, false, Encoding.UTF8);
            for (int itemIndex = 0; itemIndex < itemCount; itemIndex++)
            {
                ListViewItem item = m_devicesLogCache.GetItem(itemIndex);
                // A null row ends the export early, and the lines written so far are kept.
                if (item == null)
                    break;
                int subItemCount = item.SubItems.Count;
                for (int subItemIndex = 0; subItemIndex < subItemCount; subItemIndex++)
                {
                    file.Write('\"');
                    file.Write(item.SubItems[subItemIndex].Text);
                    // After the last field only the closing quote is written, so no line ends with
                    // a comma.
                    file.Write(subItemIndex == subItemCount - 1 ? "\"" : "\",");     // separator
                }
                file.WriteLine();
            }
            // The file is closed before the Invoke below, so it is complete by the time the sort
            // is restored.
            file.Close();

            // restore sorting, on the list's own thread
            LogListView.Invoke(new MethodInvoker(() => LogListView.VirtualListSize = m_devicesLogCache.Initialize(filter, sort)));
        }

        /// <summary>
        /// Checks the export path before starting: if the box is empty or its folder is missing it
        /// asks through the save dialog; it refuses hidden, read-only or encrypted targets; and it
        /// asks before overwriting. It then probes the path by writing to it, runs ExportLogThread
        /// behind a modal splash screen, and reports success.
        /// </summary>
        private void btnLogExport_Click(object sender, System.EventArgs e)
        {
            // Trimming first means a box holding only spaces counts as empty.
            tbExportFileName.Text = tbExportFileName.Text.Trim();

            // before checking create a backup of filename
            bool flagIsFilenameOK = (tbExportFileName.Text.Length == 0 ? false : true);

            // validate file path
            if ((tbExportFileName.Text.Length < 1) || (CheckPath(tbExportFileName.Text) == false))
            {
                // file path not specified, invalid or access denied, prompt user to enter new filename
                if (dlgSaveExportFile.ShowDialog() == DialogResult.Cancel)
                {
                    // cancel clicked, exit
                    return;
                }

                // write new filename
                tbExportFileName.Text = dlgSaveExportFile.FileName;
            }

            // check the file for attributes that cannot be overwritten
            if (CheckPathAttribs(tbExportFileName.Text) == false)
            {
                // An existing target with a blocking attribute ends the export here, and no file
                // is touched.
                SiEMessageBox.Show(LanguagesManager.GetInstance().Translate("Tab_general_settings", "ExportBadFile"), MainForm.MainProjectIcon);
                return;
            }

            DialogResult res;
            // if by chance we got here with a perfectly good file, prompt to make sure the user is OK with overwriting
            if (flagIsFilenameOK == true)
            {
                // The question is asked only when the box held a name before the click. A name
                // taken from the save dialog has already passed the dialog's own overwrite prompt,
                // which is on by default.
                if (File.Exists(tbExportFileName.Text))
                {
                    res = MessageBox.Show(LanguagesManager.GetInstance().Translate("SiEMessageBox", "file_exists"),
                        LanguagesManager.GetInstance().Translate("SiEMessageBox", "confirm_overwrite"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                    if (res == DialogResult.No)
                        // cancel
                        return;
                }
            }

            // first try to write the file, report an I/O error to the user
            try
            {
                // Writing an empty file checks that the path is writable before the thread starts.
                // It also truncates an existing file.
                File.WriteAllLines(tbExportFileName.Text, new string[] { });
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                SiEMessageBox.Show(ex.Message, MainForm.MainProjectIcon);
                // cancel
                return;
            }

            // indicate to user
            LogListView.BeginUpdate();
            // The path is passed as the thread's start argument, and the splash dialog below
            // blocks until it closes. BeginUpdate above keeps the list from repainting while the
            // worker uses the cache.
            Thread thread = new Thread(new ParameterizedThreadStart(ExportLogThread));
            thread.Start(tbExportFileName.Text);
            SplashScreenForm scr = new SplashScreenForm();
            scr.Text = "Exporting device log items, please wait ...";
            // The Tag hands the worker thread to the splash form.
            scr.Tag = thread;
            scr.ShowDialog();
            thread = null;
            // Drawing resumes only after the splash dialog has returned.
            LogListView.EndUpdate();

            // notify user of success
            SiEMessageBox.Show(LanguagesManager.GetInstance().Translate("Tab_general_settings", "ExportSuccess"), MainForm.MainProjectIcon);
        }

        /// <summary>
        /// True when the folder part of the name exists. A name with no folder part fails, which
        /// sends the user to the save dialog.
        /// </summary>
        private bool CheckPath(string FileName)
        {
            string path = System.IO.Path.GetDirectoryName(FileName);
            if (!System.IO.Directory.Exists(path))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Only a file that already exists is checked; a new path always passes.
        /// </summary>
        private bool CheckPathAttribs(string FileName)
        {
            System.IO.FileInfo fInfo = new FileInfo(FileName);
            if (fInfo.Exists)
            {
                if ((fInfo.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden
                    || (fInfo.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly
                    || (fInfo.Attributes & System.IO.FileAttributes.Encrypted) == System.IO.FileAttributes.Encrypted)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// After a Yes, asks the service to clear the log. An empty reply, or one containing ERROR,
        /// ends the method with no message. On success it reloads the raw log, marks the activity
        /// data as not loaded and hides both graphs. The Last and Most lists are not reloaded here.
        /// </summary>
        private void btnClearLog_Click(object sender, System.EventArgs e)
        {
            // confirm clear log

            // prompt user for confirmation
            LanguagesManager lm = LanguagesManager.GetInstance();
            DialogResult res = SiEMessageBox.Show(lm.Translate("Tab_general_settings", "ConfirmClearLog"),
                lm.Translate("Tab_general_settings", "ConfirmClearLogTitle"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Information, isDeleting: true, MainForm.MainProjectIcon);

            if (res == DialogResult.Yes)
            {
                string strMessageExchange;
                SieServiceCommunicator communicator;
                communicator = new SieServiceCommunicator();

                // GetReplyTo returns the service's reply as text, which is checked just below.
                strMessageExchange = communicator.GetReplyTo("GET:CLEARLOG");

                if (strMessageExchange.Length < 1 || strMessageExchange.IndexOf("ERROR") != -1)
                    return;

                SiEMessageBox.Show(LanguagesManager.GetInstance().Translate("Tab_general_settings", "ClearLogSuccess"), MainForm.MainProjectIcon);

                // Reloading with no device keeps only the file-tracing condition, so a device
                // filter set earlier is dropped.
                LoadLogItems(null, null, null);

                isActivityLoad = false;
                // Hiding the charts leaves nothing drawn from the cleared data; the Graphs tab
                // draws again only after the Activity tab loads.
                zedGraphControlDev.Visible = false;
                zedGraphControlFiles.Visible = false;
                selectGraphLabel.BackColor = System.Drawing.SystemColors.Control;

            }
            else
                return;
        }

        /// <summary>
        /// Lets through digits and control keys such as Backspace and drops everything else.
        /// Char.IsDigit also accepts digits from other scripts; uint.TryParse in
        /// SaveLogTrimSettings rejects those, and the text then becomes 1.
        /// </summary>
        private void tbTrimValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                // reject non utility key (not a control character nor a digit)
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only an enabled box is refilled, so a Disabled trim setting can keep an empty value.
        /// </summary>
        private void tbTrimValue_Leave(object sender, System.EventArgs e)
        {
            // dont allow trim log value to go empty, make it 1 minimum
            if (((TextBox)sender).Enabled == true &&
                ((TextBox)sender).Text.Length < 1)
            {
                ((TextBox)sender).Text = "1";
            }
        }

        private void dlgSaveExportFile_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        // pull an item from the device logs cache
        private void LogListView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // The list asks for a row by index. When the cache cannot supply it, the list is
            // emptied and a placeholder row is returned, because a virtual ListView throws if
            // e.Item is left null.
            ListViewItem item = m_devicesLogCache.GetItem(e.ItemIndex);
            if (item == null)
            {
                // hide list since no data to display
                LogListView.BeginUpdate();
                LogListView.VirtualListSize = 0;
                LogListView.EndUpdate();

                // Error, return here so an uninitialized item is not returned
                e.Item = new ListViewItem("ERROR");
                return;
            }

            e.Item = item;
        }

        /// <summary>
        /// Adds or removes the event type condition in the cache's current filter and keeps any
        /// device part. Unchecking with no filter gives dl.evtType &lt; 5. Checking with a device
        /// filter X followed by and dl.evtType &lt; 5 cuts the text back to X and, which is trimmed
        /// and loses its trailing and to leave X.
        /// </summary>
        private void showFileTracingCheckBox_Click(object sender, System.EventArgs e)
        {
            // hide list temporarily
            LogListView.BeginUpdate();
            LogListView.VirtualListSize = 0;
            LogListView.EndUpdate();

            bool showFileTracing = ((CheckBox)sender).Checked;

            // null means file accesses are shown, so no event type condition is wanted.
            string extraFilter = showFileTracing ? null : "dl.evtType < 5";
            string currFilter = m_devicesLogCache.GetFilter();

            // Only the first occurrence is looked for; everything from it to the end is treated as
            // the event type part.
            int posFilter = currFilter == null ? -1 : currFilter.IndexOf("dl.evtType");
            if (posFilter < 0 && extraFilter != null)
            {
                if (currFilter != null)
                    extraFilter = currFilter + " and " + extraFilter;
            }
            else if (posFilter >= 0)
            {
                if (extraFilter == null)
                    extraFilter = currFilter.Substring(0, posFilter);
                else
                    extraFilter = currFilter.Substring(0, posFilter) + " and " + extraFilter;
            }
            else
            {
                // Reached when file accesses are shown and the filter has no event type part, so
                // the filter is kept as it is.
                extraFilter = currFilter;
            }

            // An empty string, rather than null, goes to SetFilter when no condition is left.
            extraFilter = extraFilter == null ? "" : extraFilter.Trim();
            if (extraFilter.EndsWith("and", StringComparison.CurrentCultureIgnoreCase))
                extraFilter = extraFilter.Substring(0, extraFilter.Length - 3);

            // reinitialize our cache
            LogListView.BeginUpdate();
            // SetFilter re-queries and returns the new row count for the virtual list.
            LogListView.VirtualListSize = m_devicesLogCache.SetFilter(extraFilter);
            LogListView.EndUpdate();
        }

        private void LogListView_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            // Passes the range the list is about to show, so the cache can fetch those rows ahead
            // of the RetrieveVirtualItem calls.
            m_devicesLogCache.CacheHint(e.StartIndex, e.EndIndex);
        }

        private void btnRefreshDevicesLog_Click(object sender, EventArgs e)
        {
            // reinitialize our cache
            LogListView.BeginUpdate();
            // Re-queries with both the current filter and the current sort, unlike LoadLogItems,
            // which drops the sort.
            LogListView.VirtualListSize = m_devicesLogCache.Initialize(m_devicesLogCache.GetFilter(), m_devicesLogCache.GetSort());
            LogListView.EndUpdate();
        }

        /// <summary>
        /// Called with true from controlReporting_VisibleChanged when the service is stopped or
        /// stopping. It disables the whole control and empties the raw log and both Last lists; the
        /// Most lists and graphs keep their contents.
        /// </summary>
        public void OnServiceStatusChanged(bool stopped)
        {
            if (stopped)
            {
                Enabled = false;

                // service stopped, notify user with a message and empty list
                LogListView.BeginUpdate();
                LogListView.VirtualListSize = 0;
                LogListView.EndUpdate();

                Last10DevListView.Items.Clear();

                Last10FilesListView.Items.Clear();       
            }
            else
                Enabled = true;
        }

        /// <summary>
        /// Wired to tabDevices.VisibleChanged, so it runs both when the tab control is shown and
        /// when it is hidden. If the service is not stopped or stopping, it re-enables the control
        /// and reloads the log with the current filter and sort.
        /// </summary>
        private void controlReporting_VisibleChanged(object sender, EventArgs e)
        {
            // acquire service status
            using ServiceController sc = new ServiceController(ProjectSettings.ServiceName);
            // Any state other than Stopped or StopPending, including paused or starting, counts as
            // available.
            if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.StopPending)
            {
                OnServiceStatusChanged(true);
            }
            else
            {
                Enabled = true;

                // control selected, refresh log list
                LogListView.BeginUpdate();
                LogListView.VirtualListSize = m_devicesLogCache.Initialize(m_devicesLogCache.GetFilter(), m_devicesLogCache.GetSort());
                LogListView.EndUpdate();
            }
        }

        /// <summary>
        /// Returns the cache to the file-tracing condition alone and clears the sort.
        /// VirtualListSize is not updated here, so the next reload sets it. sortedLogColumn is also
        /// kept, so the next click on the last sorted column starts descending.
        /// </summary>
        public void ResetFilterAndSort()
        {
            // update Log list
            LogListView.BeginUpdate();

            string extraFilter = null;
            if (!showFileTracingCheckBox.Checked)
                extraFilter = "dl.evtType < 5 ";

            m_devicesLogCache.SetFilter(extraFilter);

            m_devicesLogCache.SetSort(null);

            LogListView.EndUpdate();
        }

        /// <summary>
        /// Draws Most10DevListView as a horizontal bar chart. Bar i sits at Y = i + 1, its length
        /// is the access count from the row's first column, and its label is the device name. Both
        /// graphs are hidden and the no-activity message shown first; only a non-empty list swaps
        /// these for the chart.
        /// </summary>
        private void LoadDevGraph()
        {
            //init

            zedGraphControlFiles.Visible = false;
            zedGraphControlDev.Visible = false;
            GraphMsgLabel.Visible = true;
            selectGraphLabel.BackColor = SystemColors.Control;
            int Most10DevcLength = Most10DevListView.Items.Count;

            if (Most10DevcLength != 0)
            {
                selectGraphLabel.BackColor = Color.White;
                GraphMsgLabel.Visible = false;
                zedGraphControlDev.Visible = true;
                zedGraphControlDev.Dock = DockStyle.Fill;


                // The three arrays are sized to the list and filled in row order by
                // CreateArraysDev.
                double[] numAccess = new double[Most10DevcLength];
                double[] numDevcs = new double[Most10DevcLength];
                string[] devnames = new string[Most10DevcLength];

                CreateArraysDev(ref numAccess, ref numDevcs, ref devnames);

                // pane is the same object as zedGraphControlDev.GraphPane, so settings made
                // through either name apply to one pane.
                GraphPane pane = zedGraphControlDev.GraphPane;

                pane.Chart.Border.IsVisible = false;


                zedGraphControlDev.GraphPane.Fill = new Fill(Color.White, Color.LightGray, 45.0f);



                //set titles
                pane.Title.Text = " ";
                //set bottom label
                pane.XAxis.Title.Text = LanguagesManager.GetInstance().Translate("Graphs_Tab", "Device_X_Scale");

                pane.XAxis.Title.FontSpec.Size = 10;

                //dont show tiks on bottom
                pane.XAxis.MajorTic.IsAllTics = false;
                pane.XAxis.MinorTic.IsAllTics = false;

                pane.XAxis.Scale.FontSpec.Size = 8;
                //set distrance from bottom to top

                pane.YAxis.Scale.Min = 0;
                // Bars sit at 1 to n, so the Y range ends half a unit above the top bar. With 4
                // devices the maximum is 4.5.
                pane.YAxis.Scale.Max = Most10DevcLength + 0.5;


                // dont show tiks
                pane.YAxis.MajorTic.IsAllTics = false;
                pane.YAxis.MinorTic.IsAllTics = false;



                pane.YAxis.Title.Text = "";
                pane.YAxis.Scale.IsVisible = false;


                pane.Chart.Fill = new Fill(Color.White, Color.LightGray, 45.0f);

                // Clearing curves and text objects drops the previous draw's bars and labels,
                // because the pane is reused on every draw.
                pane.CurveList.Clear();
                pane.GraphObjList.Clear();

                PointPairList listPoints = new PointPairList();//lists of points
                // Access counts go on X and positions on Y, as horizontal bars need.
                listPoints.Add(numAccess, numDevcs);//add points as numAccess on X and numDevc on Y


                // create Bar where we have our points and give our name and blue color as parameters
                pane.AddBar("", listPoints, Color.LightSteelBlue);

                // make it horizontal
                pane.BarSettings.Base = BarBase.Y;

                // AxisChange recalculates the scales from the data. It must run before Scale.Max
                // is read below.
                zedGraphControlDev.AxisChange();


                // Aims for about ten major steps, each at least one whole unit. If AxisChange sets
                // Max to 35 the step is 4, and a Max of 8 gives 1.
                pane.XAxis.Scale.MajorStep = (int)Math.Ceiling(pane.XAxis.Scale.Max / 10);

                CreateLabels(pane, devnames, zedGraphControlDev);
            }
        }

        /// <summary>
        /// Same layout as LoadDevGraph, drawn from Most10FilesListView and labelled with file
        /// names. Its X axis title is fixed English text rather than a translation.
        /// </summary>
        private void LoadFilesGraph()
        {
            //init
            zedGraphControlFiles.Visible = false;
            zedGraphControlDev.Visible = false;
            GraphMsgLabel.Visible = true;
            selectGraphLabel.BackColor = SystemColors.Control;

            int Most10FilesLength = Most10FilesListView.Items.Count;

            if (Most10FilesLength != 0)
            {
                selectGraphLabel.BackColor = Color.White;
                GraphMsgLabel.Visible = false;
                zedGraphControlFiles.Visible = true;
                zedGraphControlFiles.Dock = DockStyle.Fill;

                double[] numAccess = new double[Most10FilesLength];
                double[] numFiles = new double[Most10FilesLength];
                string[] filenames = new string[Most10FilesLength];

                // Fills the arrays from the list rows in their current order.
                CreateArraysFiles(ref numAccess, ref numFiles, ref filenames);


                GraphPane pane = zedGraphControlFiles.GraphPane;


                pane.Chart.Border.IsVisible = false;

                zedGraphControlFiles.GraphPane.Fill = new Fill(Color.White, Color.LightGray, 45.0f);
                pane.Chart.Fill = new Fill(Color.White, Color.LightGray, 45.0f);

                //set titles
                pane.Title.Text = " ";
                //set bottom label
                pane.XAxis.Title.Text = "Times accessed";

                pane.XAxis.Title.FontSpec.Size = 10;

                //dont show tiks on bottom
                pane.XAxis.MajorTic.IsAllTics = false;
                pane.XAxis.MinorTic.IsAllTics = false;

                pane.XAxis.Scale.FontSpec.Size = 8;
                //set distrance from bottom to top

                pane.YAxis.Scale.Min = 0;
                // As in the device graph, half a unit of room is left above the top bar.
                pane.YAxis.Scale.Max = Most10FilesLength + 0.5;


                // dont show tiks
                pane.YAxis.MajorTic.IsAllTics = false;
                pane.YAxis.MinorTic.IsAllTics = false;

                pane.YAxis.Title.Text = "";
                pane.YAxis.Scale.IsVisible = false;


                pane.CurveList.Clear();
                pane.GraphObjList.Clear();

                PointPairList listPoints = new PointPairList();//lists of points

                listPoints.Add(numAccess, numFiles);//add points as numAccess on X and numFiles on Y


                // create Bar where we have our points and give our name and blue color as parameters
                pane.AddBar("", listPoints, Color.LightSteelBlue);

                // make it horizontal 
                pane.BarSettings.Base = BarBase.Y;

                pane.Chart.Fill = new Fill(Color.White, Color.LightGray, 45.0f);


                // Must run before MajorStep is derived from Scale.Max.
                zedGraphControlFiles.AxisChange();


                pane.XAxis.Scale.MajorStep = Math.Ceiling(pane.XAxis.Scale.Max / 10);

                CreateLabels(pane, filenames, zedGraphControlFiles);

            }
        }


        /// <summary>
        /// Adds one text label per bar. ValueHandler gives each bar's centre on the category axis
        /// and its value range. The locals are named the other way round: X holds the bar's
        /// vertical position and Y the middle of its length, and TextObj takes them as horizontal,
        /// then vertical. With AlignH.Left, each label starts at the middle of its bar.
        /// </summary>
        private void CreateLabels(GraphPane pane, string[] value, ZedGraphControl zgc)
        {
            double offset = 1;
            int i = 0;


            ValueHandler valueHandler = new ValueHandler(pane, true);
            // The defaults, font 1 and offset 1, are used only when the list count is outside 1 to
            // 10; the graph loaders never call this with an empty list.
            int fSize = 1;
            if (zgc == zedGraphControlDev)
                SetFontAndLabelOffsetDevOrFiles(ref fSize, ref offset, true);
            else if (zgc == zedGraphControlFiles)
                SetFontAndLabelOffsetDevOrFiles(ref fSize, ref offset, false);


            // i counts curves for BarCenterValue. The loaders add exactly one bar curve, so it is
            // 0 for that curve.
            foreach (CurveItem curve in pane.CurveList)
            {
                BarItem bar = curve as BarItem;
                if (bar != null)
                {

                    IPointList points = curve.Points;

                    for (int j = 0; j < points.Count; j++)
                    {
                        valueHandler.GetValues(curve, j, out double baseVal, out double lowerVal, out double upperVal);
                        float X = (float)valueHandler.BarCenterValue(bar, bar.GetBarWidth(pane), j, baseVal, i);

                        // Labels are matched to points by index, so value must be filled in the
                        // same row order as the points.
                        string txt = value[j];
                        float Y = (float)(upperVal + lowerVal) / 2f;


                        // The offset raises the label above the bar centre, in Y axis units.
                        TextObj label = new TextObj(txt, Y, X + offset);

                        //adjust the location of the label


                        label.Location.CoordinateFrame = CoordType.AxisXYScale;
                        // AlignH indicates how the image is aligned horizontally to the X,Y point
                        label.FontSpec.Size = fSize;
                        label.FontSpec.FontColor = Color.DarkBlue;
                        label.FontSpec.Angle = 0;

                        label.FontSpec.Border.IsVisible = false;
                        // A default Fill gives the label no background box.
                        label.FontSpec.Fill = new Fill();

                        label.Location.AlignH = AlignH.Left;
                        // AlignV indicates how the image is aligned vertically to the X,Y point
                        label.Location.AlignV = AlignV.Center;
                        // add the TextObj to the list
                        pane.GraphObjList.Add(label);
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Chooses the label font size and vertical offset from the item count, giving fewer bars
        /// larger text. For example, 1 bar gets 16 at 0.07, 6 bars get 12 at 0.435, and 10 bars get
        /// 7 at 0.45.
        /// </summary>
        private void SetFontAndLabelOffsetDevOrFiles(ref int fntSze, ref double lblOffset, bool isDevice)
        {
            int length;

            if (isDevice == true)
                length = Most10DevListView.Items.Count;
            else
                length = Most10FilesListView.Items.Count;


            // Counts outside 1 to 10 match no case and keep the caller's values.
            switch (length)
            {
                case 1:
                    fntSze = 16;
                    lblOffset = 0.07;
                    break;

                case 2:
                    fntSze = 16;
                    lblOffset = 0.36;
                    break;

                case 3:
                    fntSze = 16;
                    lblOffset = 0.4;
                    break;
                case 4:
                    fntSze = 16;
                    lblOffset = 0.4;
                    break;
                case 5:
                    fntSze = 14;
                    lblOffset = 0.4;
                    break;
                case 6:
                    fntSze = 12;
                    lblOffset = 0.435;
                    break;
                case 7:
                    fntSze = 10;
                    lblOffset = 0.436;
                    break;
                case 8:
                    fntSze = 8;
                    lblOffset = 0.44;
                    break;
                case 9:
                    fntSze = 8;
                    lblOffset = 0.44;
                    break;
                case 10:
                    fntSze = 7;
                    lblOffset = 0.45;
                    break;

                default:
                    break;
            }
        }

        //create one array for X-axes and one for Y-axes and devNamesArray
        private void CreateArraysDev(ref double[] arrAccessed, ref double[] arrDev, ref string[] devNames)
        {
            int Most10DevcLength = Most10DevListView.Items.Count;
            for (int i = 0; i < Most10DevcLength; ++i)
            {
                // Names come from the Tag set by LoadMost10Devices. Rows are read in their current
                // order, so a column sort on the list reorders the bars.
                LastUsbDevice dev = (LastUsbDevice)Most10DevListView.Items[i].Tag;

                ListViewItem devItem = Most10DevListView.Items[i];
                // The count is read from the column 0 text, a plain integer.
                arrAccessed[i] = Convert.ToInt32(devItem.Text);

                // Position i + 1 puts the first row at the bottom of the chart, because Y
                // increases upward.
                arrDev[i] = i + 1;

                //For the first Device on Graph needs <vendorName> <productName> or if they are empty <m_szDescription>
                devNames[i] = (dev.productName.Length > 0 && dev.vendorName.Length > 0 ? dev.vendorName + " " + dev.productName : dev.m_szDescription);
                
            }
        }

        //create one array for X-axes and one for Y-axes and filenamesArray
        private void CreateArraysFiles(ref double[] arrAccessed, ref double[] arrFiles, ref string[] filenames)
        {
            int Most10FileLength = Most10FilesListView.Items.Count;
            for (int i = 0; i < Most10FileLength; ++i)
            {
                // The file name for each bar comes from the Tag set by LoadMost10Files.
                LastFilesAccessed file = (LastFilesAccessed)Most10FilesListView.Items[i].Tag;

                ListViewItem devItem = Most10FilesListView.Items[i];
                // Column 0 holds the access count as plain integer text.
                arrAccessed[i] = Convert.ToInt32(devItem.Text);

                // As for devices, the first row sits lowest.
                arrFiles[i] = i + 1;
                filenames[i] = file.m_szFileName;


            }
        }
        
        private void SelectGraphComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 draws files and 0 draws devices. An index of −1, as left when the
            // translation callback clears the items, draws nothing. This runs whether or not the
            // activity data has been loaded.
            if(this.SelectGraphComboBox.SelectedIndex == 1)
            {
                LoadFilesGraph();
            }
            else if(this.SelectGraphComboBox.SelectedIndex == 0)
            {
                LoadDevGraph();
            }
        }

        //change to devices tab and filter log
        private void Last10DevListView_DoubleClick(object sender, EventArgs e)
        {
            // The device keeps its product and vendor ids as hex text, and they are turned into
            // decimal text for the log filter: 1A2B gives 6699.
            LastUsbDevice selDevice = (LastUsbDevice)Last10DevListView.SelectedItems[0].Tag;
            string serialNum = selDevice.serialNumber;
            string productID;
            string vendorID;

            uint productID_conv = Convert.ToUInt32(selDevice.productId, 16);
            productID = productID_conv.ToString();

            uint vendorID_conv = Convert.ToUInt32(selDevice.vendorId, 16);
            vendorID = vendorID_conv.ToString();

            // Switching tabs first runs the unfiltered load through the tab handler, and
            // LoadLogItems then replaces it with the device filter.
            tabDevices.SelectedIndex = 3;
            LoadLogItems(serialNum, productID, vendorID);
        }

        private void Most10DevListView_DoubleClick(object sender, EventArgs e)
        {
            // Same steps as the last-devices handler, for a row of the most accessed list.
            LastUsbDevice selDevice = (LastUsbDevice)Most10DevListView.SelectedItems[0].Tag;
            string serialNum = selDevice.serialNumber;
            string productID;
            string vendorID;

            uint productID_conv = Convert.ToUInt32(selDevice.productId, 16);
            productID = productID_conv.ToString();

            // The hex vendor id is converted to decimal text in one step.
            vendorID = Convert.ToUInt32(selDevice.vendorId, 16).ToString();

            tabDevices.SelectedIndex = 3;
            LoadLogItems(serialNum, productID, vendorID);
        }

        public void changeTabDevicesIndex(int index)
        {
            // Setting the index raises SelectedIndexChanged when it differs, which loads the data
            // for that tab.
            tabDevices.SelectedIndex = index;
        }

        private void RefreshLast10Btn_Click(object sender, EventArgs e)
        {
            // Reloads both Last lists. Each load returns early while the registry is busy.
            LoadLast10Devices();
            LoadLast10Files();
        }

        private void RefreshMost10Btn_Click(object sender, EventArgs e)
        {
            // Reloads the Most lists for the current radio choice without LoadTheMost's default,
            // so with no range chosen getDate returns null. isActivityLoad is left unchanged.
            LoadMost10Devices();
            LoadMost10Files();
        }

        private void selectGraphLabel_TextChanged(object sender, EventArgs e)
        {
            // Places the combo box to the right of the label, estimating the label's width as
            // (font size − 1) × character count. The 9 pt Select Graph label has 12 characters,
            // giving 8 × 12 = 96, the designer's X.
            double p = (selectGraphLabel.Font.Size - 1) * selectGraphLabel.Text.Length;
            int x = (int)Math.Ceiling(p);
            SelectGraphComboBox.Location = new Point(x, SelectGraphComboBox.Location.Y);
        }

        #region Designer
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer's container only on an explicit Dispose. The base call then
			// disposes the child controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-generated layout. The order in which the tab pages are added fixes the
		/// SelectedIndex values used throughout: device use 0, activity 1, graphs 2, raw log 3. It
		/// also wires the event handlers and switches LogListView to VirtualMode, so its rows come
		/// only through RetrieveVirtualItem.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.mainMenuRawLog = new System.Windows.Forms.MainMenu(this.components);
            this.tabPageLogView = new System.Windows.Forms.TabPage();
            this.btnRefreshDevicesLog = new System.Windows.Forms.Button();
            this.LogExportGroupBox = new System.Windows.Forms.GroupBox();
            this.btnLogExport = new System.Windows.Forms.Button();
            this.btnBrowseForFile = new System.Windows.Forms.Button();
            this.tbExportFileName = new System.Windows.Forms.TextBox();
            this.LogTrimGroupBox = new System.Windows.Forms.GroupBox();
            this.showFileTracingCheckBox = new System.Windows.Forms.CheckBox();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.tbTrimValue = new System.Windows.Forms.TextBox();
            this.selectUnits = new System.Windows.Forms.ComboBox();
            this.selectTrimLogSettings = new System.Windows.Forms.ComboBox();
            this.LogListView = new System.Windows.Forms.ListView();
            this.ch_log_timestamp = new System.Windows.Forms.ColumnHeader();
            this.ch_log_description = new System.Windows.Forms.ColumnHeader();
            this.ch_log_user_description = new System.Windows.Forms.ColumnHeader();
            this.ch_log_vid = new System.Windows.Forms.ColumnHeader();
            this.ch_log_pid = new System.Windows.Forms.ColumnHeader();
            this.ch_log_serial_no = new System.Windows.Forms.ColumnHeader();
            this.ch_log_users = new System.Windows.Forms.ColumnHeader();
            this.ch_log_action = new System.Windows.Forms.ColumnHeader();
            this.ch_log_file_name = new System.Windows.Forms.ColumnHeader();
            this.ch_log_file_type = new System.Windows.Forms.ColumnHeader();
            this.tabDevices = new System.Windows.Forms.TabControl();
            this.tabPageDeviceUse = new System.Windows.Forms.TabPage();
            this.RefreshLast10Btn = new System.Windows.Forms.Button();
            this.Last10FilesListView = new System.Windows.Forms.ListView();
            this.ch_lastfile_file_name = new System.Windows.Forms.ColumnHeader();
            this.ch_lastfile_file_action = new System.Windows.Forms.ColumnHeader();
            this.ch_lastfile_file_type = new System.Windows.Forms.ColumnHeader();
            this.ch_lastfile_user = new System.Windows.Forms.ColumnHeader();
            this.ch_lastfile_device_description = new System.Windows.Forms.ColumnHeader();
            this.Last10FileLabel = new System.Windows.Forms.Label();
            this.Last10DevListView = new System.Windows.Forms.ListView();
            this.ch_lastdev_description = new System.Windows.Forms.ColumnHeader();
            this.ch_lastdev_pid = new System.Windows.Forms.ColumnHeader();
            this.ch_lastdev_vid = new System.Windows.Forms.ColumnHeader();
            this.ch_lastdev_user_description = new System.Windows.Forms.ColumnHeader();
            this.ch_lastdev_serial_no = new System.Windows.Forms.ColumnHeader();
            this.ch_lastdev_device_type = new System.Windows.Forms.ColumnHeader();
            this.ch_lastdev_capacity = new System.Windows.Forms.ColumnHeader();
            this.ch_lastdev_user_name = new System.Windows.Forms.ColumnHeader();
            this.Last10DevLabel = new System.Windows.Forms.Label();
            this.tabPageActivity = new System.Windows.Forms.TabPage();
            this.RefreshMost10Btn = new System.Windows.Forms.Button();
            this.timeRangeGroupBox = new System.Windows.Forms.GroupBox();
            this.AllRadioButton = new System.Windows.Forms.RadioButton();
            this.LastMonthRadioButton = new System.Windows.Forms.RadioButton();
            this.LastWeekRadioButton = new System.Windows.Forms.RadioButton();
            this.Last3daysRadioButton = new System.Windows.Forms.RadioButton();
            this.Last24hRadioButton = new System.Windows.Forms.RadioButton();
            this.Most10FilesListView = new System.Windows.Forms.ListView();
            this.ch_mostfile_times_accessed = new System.Windows.Forms.ColumnHeader();
            this.ch_mostfile_file_name = new System.Windows.Forms.ColumnHeader();
            this.ch_mostfile_file_action = new System.Windows.Forms.ColumnHeader();
            this.ch_mostfile_file_type = new System.Windows.Forms.ColumnHeader();
            this.ch_mostfile_user_name = new System.Windows.Forms.ColumnHeader();
            this.ch_mostfile_file_device_description = new System.Windows.Forms.ColumnHeader();
            this.MostActiveFilesLabel = new System.Windows.Forms.Label();
            this.Most10DevListView = new System.Windows.Forms.ListView();
            this.ch_mostdev_number_acc = new System.Windows.Forms.ColumnHeader();
            this.ch_mostdev_description = new System.Windows.Forms.ColumnHeader();
            this.ch_mostdev_pid = new System.Windows.Forms.ColumnHeader();
            this.ch_mostdev_vid = new System.Windows.Forms.ColumnHeader();
            this.ch_mostdev_user_description = new System.Windows.Forms.ColumnHeader();
            this.ch_mostdev_serial_no = new System.Windows.Forms.ColumnHeader();
            this.ch_mostdev_device_type = new System.Windows.Forms.ColumnHeader();
            this.ch_mostdev_capacity = new System.Windows.Forms.ColumnHeader();
            this.ch_mostdev_user_name = new System.Windows.Forms.ColumnHeader();
            this.MostActiveDevLabel = new System.Windows.Forms.Label();
            this.tabPageGraphs = new System.Windows.Forms.TabPage();
            this.SelectTabLabel = new System.Windows.Forms.Label();
            this.SelectGraphComboBox = new System.Windows.Forms.ComboBox();
            this.selectGraphLabel = new System.Windows.Forms.Label();
            this.GraphMsgLabel = new System.Windows.Forms.Label();
            this.zedGraphControlFiles = new ZedGraph.ZedGraphControl();
            this.zedGraphControlDev = new ZedGraph.ZedGraphControl();
            this.dlgSaveExportFile = new System.Windows.Forms.SaveFileDialog();
            this.tabPageLogView.SuspendLayout();
            this.LogExportGroupBox.SuspendLayout();
            this.LogTrimGroupBox.SuspendLayout();
            this.tabDevices.SuspendLayout();
            this.tabPageDeviceUse.SuspendLayout();
            this.tabPageActivity.SuspendLayout();
            this.timeRangeGroupBox.SuspendLayout();
            this.tabPageGraphs.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageLogView
            // 
            this.tabPageLogView.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageLogView.Controls.Add(this.btnRefreshDevicesLog);
            this.tabPageLogView.Controls.Add(this.LogExportGroupBox);
            this.tabPageLogView.Controls.Add(this.LogTrimGroupBox);
            this.tabPageLogView.Controls.Add(this.LogListView);
            this.tabPageLogView.Location = new System.Drawing.Point(4, 22);
            this.tabPageLogView.Name = "tabPageLogView";
            this.tabPageLogView.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLogView.Size = new System.Drawing.Size(573, 476);
            this.tabPageLogView.TabIndex = 1;
            this.tabPageLogView.Text = "RawLogging";
            this.tabPageLogView.SizeChanged += new System.EventHandler(this.tabPageLogView_SizeChanged);
            // 
            // btnRefreshDevicesLog
            // 
            this.btnRefreshDevicesLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefreshDevicesLog.AutoSize = true;
            this.btnRefreshDevicesLog.CausesValidation = false;
            this.btnRefreshDevicesLog.Location = new System.Drawing.Point(487, 449);
            this.btnRefreshDevicesLog.Name = "btnRefreshDevicesLog";
            this.btnRefreshDevicesLog.Size = new System.Drawing.Size(85, 23);
            this.btnRefreshDevicesLog.TabIndex = 3;
            this.btnRefreshDevicesLog.Text = "&Refresh list";
            this.btnRefreshDevicesLog.UseVisualStyleBackColor = true;
            this.btnRefreshDevicesLog.Click += new System.EventHandler(this.btnRefreshDevicesLog_Click);
            // 
            // LogExportGroupBox
            // 
            this.LogExportGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.LogExportGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.LogExportGroupBox.Controls.Add(this.btnLogExport);
            this.LogExportGroupBox.Controls.Add(this.btnBrowseForFile);
            this.LogExportGroupBox.Controls.Add(this.tbExportFileName);
            this.LogExportGroupBox.Location = new System.Drawing.Point(301, 12);
            this.LogExportGroupBox.MinimumSize = new System.Drawing.Size(240, 94);
            this.LogExportGroupBox.Name = "LogExportGroupBox";
            this.LogExportGroupBox.Size = new System.Drawing.Size(240, 133);
            this.LogExportGroupBox.TabIndex = 24;
            this.LogExportGroupBox.TabStop = false;
            this.LogExportGroupBox.Text = "Export Log";
            // 
            // btnLogExport
            // 
            this.btnLogExport.AutoSize = true;
            this.btnLogExport.Location = new System.Drawing.Point(6, 46);
            this.btnLogExport.Name = "btnLogExport";
            this.btnLogExport.Size = new System.Drawing.Size(75, 23);
            this.btnLogExport.TabIndex = 2;
            this.btnLogExport.Text = "Export Log";
            this.btnLogExport.UseVisualStyleBackColor = true;
            this.btnLogExport.Click += new System.EventHandler(this.btnLogExport_Click);
            // 
            // btnBrowseForFile
            // 
            this.btnBrowseForFile.Location = new System.Drawing.Point(205, 17);
            this.btnBrowseForFile.Name = "btnBrowseForFile";
            this.btnBrowseForFile.Size = new System.Drawing.Size(29, 23);
            this.btnBrowseForFile.TabIndex = 1;
            this.btnBrowseForFile.Text = "...";
            this.btnBrowseForFile.UseVisualStyleBackColor = true;
            this.btnBrowseForFile.Click += new System.EventHandler(this.btnBrowseForFile_Click);
            // 
            // tbExportFileName
            // 
            this.tbExportFileName.Location = new System.Drawing.Point(7, 20);
            this.tbExportFileName.Name = "tbExportFileName";
            this.tbExportFileName.Size = new System.Drawing.Size(192, 20);
            this.tbExportFileName.TabIndex = 0;
            // 
            // LogTrimGroupBox
            // 
            this.LogTrimGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.LogTrimGroupBox.Controls.Add(this.showFileTracingCheckBox);
            this.LogTrimGroupBox.Controls.Add(this.btnClearLog);
            this.LogTrimGroupBox.Controls.Add(this.tbTrimValue);
            this.LogTrimGroupBox.Controls.Add(this.selectUnits);
            this.LogTrimGroupBox.Controls.Add(this.selectTrimLogSettings);
            this.LogTrimGroupBox.Location = new System.Drawing.Point(30, 12);
            this.LogTrimGroupBox.MinimumSize = new System.Drawing.Size(240, 94);
            this.LogTrimGroupBox.Name = "LogTrimGroupBox";
            this.LogTrimGroupBox.Size = new System.Drawing.Size(240, 133);
            this.LogTrimGroupBox.TabIndex = 23;
            this.LogTrimGroupBox.TabStop = false;
            this.LogTrimGroupBox.Text = "Trim Log";
            this.LogTrimGroupBox.VisibleChanged += new System.EventHandler(this.LogTrimGroupBox_VisibleChanged);
            // 
            // showFileTracingCheckBox
            // 
            this.showFileTracingCheckBox.AutoSize = true;
            this.showFileTracingCheckBox.Location = new System.Drawing.Point(7, 73);
            this.showFileTracingCheckBox.Name = "showFileTracingCheckBox";
            this.showFileTracingCheckBox.Size = new System.Drawing.Size(117, 17);
            this.showFileTracingCheckBox.TabIndex = 4;
            this.showFileTracingCheckBox.Text = "&Show file accesses";
            this.showFileTracingCheckBox.UseVisualStyleBackColor = false;
            this.showFileTracingCheckBox.Click += new System.EventHandler(this.showFileTracingCheckBox_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.AutoSize = true;
            this.btnClearLog.Location = new System.Drawing.Point(6, 96);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(75, 23);
            this.btnClearLog.TabIndex = 3;
            this.btnClearLog.Text = "Clear Log";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // tbTrimValue
            // 
            this.tbTrimValue.Location = new System.Drawing.Point(7, 46);
            this.tbTrimValue.MaxLength = 5;
            this.tbTrimValue.Name = "tbTrimValue";
            this.tbTrimValue.Size = new System.Drawing.Size(100, 20);
            this.tbTrimValue.TabIndex = 2;
            this.tbTrimValue.Leave += new System.EventHandler(this.tbTrimValue_Leave);
            this.tbTrimValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbTrimValue_KeyPress);
            // 
            // selectUnits
            // 
            this.selectUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectUnits.FormattingEnabled = true;
            this.selectUnits.Location = new System.Drawing.Point(113, 45);
            this.selectUnits.Name = "selectUnits";
            this.selectUnits.Size = new System.Drawing.Size(121, 21);
            this.selectUnits.TabIndex = 1;
            // 
            // selectTrimLogSettings
            // 
            this.selectTrimLogSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectTrimLogSettings.Items.AddRange(new object[] {
            "Disabled",
            "By Days",
            "By Size"});
            this.selectTrimLogSettings.Location = new System.Drawing.Point(7, 20);
            this.selectTrimLogSettings.MaxDropDownItems = 3;
            this.selectTrimLogSettings.Name = "selectTrimLogSettings";
            this.selectTrimLogSettings.Size = new System.Drawing.Size(121, 21);
            this.selectTrimLogSettings.TabIndex = 0;
            this.selectTrimLogSettings.SelectionChangeCommitted += new System.EventHandler(this.selectTrimLogSettings_SelectionChangeCommitted);
            // 
            // LogListView
            // 
            this.LogListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LogListView.CausesValidation = false;
            this.LogListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_log_timestamp,
            this.ch_log_description,
            this.ch_log_user_description,
            this.ch_log_vid,
            this.ch_log_pid,
            this.ch_log_serial_no,
            this.ch_log_users,
            this.ch_log_action,
            this.ch_log_file_name,
            this.ch_log_file_type});
            this.LogListView.FullRowSelect = true;
            this.LogListView.Location = new System.Drawing.Point(1, 159);
            this.LogListView.Margin = new System.Windows.Forms.Padding(0);
            this.LogListView.Name = "LogListView";
            this.LogListView.Size = new System.Drawing.Size(568, 286);
            this.LogListView.TabIndex = 1;
            this.LogListView.UseCompatibleStateImageBehavior = false;
            this.LogListView.View = System.Windows.Forms.View.Details;
            this.LogListView.VirtualMode = true;
            this.LogListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.LogListView_ColumnClick);
            this.LogListView.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.LogListView_RetrieveVirtualItem);
            this.LogListView.CacheVirtualItems += new System.Windows.Forms.CacheVirtualItemsEventHandler(this.LogListView_CacheVirtualItems);
            // 
            // ch_log_timestamp
            // 
            this.ch_log_timestamp.Text = "Timestamp";
            this.ch_log_timestamp.Width = 107;
            // 
            // ch_log_description
            // 
            this.ch_log_description.Text = "Description";
            this.ch_log_description.Width = 155;
            // 
            // ch_log_user_description
            // 
            this.ch_log_user_description.Text = "User Description";
            // 
            // ch_log_serial_no
            // 
            this.ch_log_serial_no.Text = "Serial Number";
            this.ch_log_serial_no.Width = 94;
            // 
            // ch_log_users
            // 
            this.ch_log_users.Text = "Users Logged";
            this.ch_log_users.Width = 90;
            // 
            // ch_log_action
            // 
            this.ch_log_action.Text = "Action";
            this.ch_log_action.Width = 85;
            // 
            // ch_log_file_name
            // 
            this.ch_log_file_name.Text = "File Name";
            this.ch_log_file_name.Width = 160;
            // 
            // ch_log_file_type
            // 
            this.ch_log_file_type.Text = "File Type";
            this.ch_log_file_type.Width = 80;
            // 
            // tabDevices
            // 
            this.tabDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabDevices.Controls.Add(this.tabPageDeviceUse);
            this.tabDevices.Controls.Add(this.tabPageActivity);
            this.tabDevices.Controls.Add(this.tabPageGraphs);
            this.tabDevices.Controls.Add(this.tabPageLogView);
            this.tabDevices.Location = new System.Drawing.Point(0, 0);
            this.tabDevices.Name = "tabDevices";
            this.tabDevices.SelectedIndex = 0;
            this.tabDevices.Size = new System.Drawing.Size(581, 502);
            this.tabDevices.TabIndex = 0;
            this.tabDevices.VisibleChanged += new System.EventHandler(this.controlReporting_VisibleChanged);
            this.tabDevices.SelectedIndexChanged += new System.EventHandler(this.tabDevices_TabIndexChanged);
            // 
            // tabPageDeviceUse
            // 
            this.tabPageDeviceUse.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageDeviceUse.Controls.Add(this.RefreshLast10Btn);
            this.tabPageDeviceUse.Controls.Add(this.Last10FilesListView);
            this.tabPageDeviceUse.Controls.Add(this.Last10FileLabel);
            this.tabPageDeviceUse.Controls.Add(this.Last10DevListView);
            this.tabPageDeviceUse.Controls.Add(this.Last10DevLabel);
            this.tabPageDeviceUse.Location = new System.Drawing.Point(4, 22);
            this.tabPageDeviceUse.Name = "tabPageDeviceUse";
            this.tabPageDeviceUse.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDeviceUse.Size = new System.Drawing.Size(573, 476);
            this.tabPageDeviceUse.TabIndex = 2;
            this.tabPageDeviceUse.Text = "DeviceUseHistory";
            // 
            // RefreshLast10Btn
            // 
            this.RefreshLast10Btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RefreshLast10Btn.AutoSize = true;
            this.RefreshLast10Btn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.RefreshLast10Btn.BackColor = System.Drawing.SystemColors.Control;
            this.RefreshLast10Btn.Location = new System.Drawing.Point(513, 16);
            this.RefreshLast10Btn.Name = "RefreshLast10Btn";
            this.RefreshLast10Btn.Size = new System.Drawing.Size(54, 23);
            this.RefreshLast10Btn.TabIndex = 4;
            this.RefreshLast10Btn.Text = "Refresh";
            this.RefreshLast10Btn.UseVisualStyleBackColor = false;
            this.RefreshLast10Btn.Click += new System.EventHandler(this.RefreshLast10Btn_Click);
            // 
            // Last10FilesListView
            // 
            this.Last10FilesListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Last10FilesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_lastfile_file_name,
            this.ch_lastfile_file_action,
            this.ch_lastfile_file_type,
            this.ch_lastfile_user,
            this.ch_lastfile_device_description});
            this.Last10FilesListView.FullRowSelect = true;
            this.Last10FilesListView.Location = new System.Drawing.Point(3, 274);
            this.Last10FilesListView.Name = "Last10FilesListView";
            this.Last10FilesListView.Size = new System.Drawing.Size(568, 180);
            this.Last10FilesListView.TabIndex = 3;
            this.Last10FilesListView.UseCompatibleStateImageBehavior = false;
            this.Last10FilesListView.View = System.Windows.Forms.View.Details;
            this.Last10FilesListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.Last10FilesListView_ColumnClick);
            // 
            // ch_lastfile_file_name
            // 
            this.ch_lastfile_file_name.Text = "FileName";
            this.ch_lastfile_file_name.Width = 103;
            // 
            // ch_lastfile_file_action
            // 
            this.ch_lastfile_file_action.Text = "FileAction";
            this.ch_lastfile_file_action.Width = 118;
            // 
            // ch_lastfile_file_type
            // 
            this.ch_lastfile_file_type.Text = "FileType";
            this.ch_lastfile_file_type.Width = 123;
            // 
            // ch_lastfile_user
            // 
            this.ch_lastfile_user.Text = "UserName";
            this.ch_lastfile_user.Width = 109;
            // 
            // ch_lastfile_device_description
            // 
            this.ch_lastfile_device_description.Text = "DevDescription";
            this.ch_lastfile_device_description.Width = 96;
            // 
            // Last10FileLabel
            // 
            this.Last10FileLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.Last10FileLabel.AutoSize = true;
            this.Last10FileLabel.Location = new System.Drawing.Point(0, 247);
            this.Last10FileLabel.Name = "Last10FileLabel";
            this.Last10FileLabel.Size = new System.Drawing.Size(35, 13);
            this.Last10FileLabel.TabIndex = 2;
            this.Last10FileLabel.Text = "label1";
            // 
            // Last10DevListView
            // 
            this.Last10DevListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Last10DevListView.AutoArrange = false;
            this.Last10DevListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_lastdev_description,
            this.ch_lastdev_pid,
            this.ch_lastdev_vid,
            this.ch_lastdev_user_description,
            this.ch_lastdev_serial_no,
            this.ch_lastdev_device_type,
            this.ch_lastdev_capacity,
            this.ch_lastdev_user_name});
            this.Last10DevListView.FullRowSelect = true;
            this.Last10DevListView.Location = new System.Drawing.Point(3, 48);
            this.Last10DevListView.MultiSelect = false;
            this.Last10DevListView.Name = "Last10DevListView";
            this.Last10DevListView.Size = new System.Drawing.Size(568, 180);
            this.Last10DevListView.TabIndex = 1;
            this.Last10DevListView.UseCompatibleStateImageBehavior = false;
            this.Last10DevListView.View = System.Windows.Forms.View.Details;
            this.Last10DevListView.DoubleClick += new System.EventHandler(this.Last10DevListView_DoubleClick);
            this.Last10DevListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.Last10DevListView_ColumnClick);
            // 
            // ch_lastdev_description
            // 
            this.ch_lastdev_description.Text = "DevDescription";
            // 
            // ch_lastdev_pid
            // 
            this.ch_lastdev_pid.Text = "PID";
            // 
            // ch_lastdev_vid
            // 
            this.ch_lastdev_vid.Text = "VID";
            this.ch_lastdev_vid.Width = 67;
            // 
            // ch_lastdev_user_description
            // 
            this.ch_lastdev_user_description.Text = "UserDescr";
            // 
            // ch_lastdev_serial_no
            // 
            this.ch_lastdev_serial_no.Text = "SerialNo";
            // 
            // ch_lastdev_device_type
            // 
            this.ch_lastdev_device_type.Text = "DevType";
            // 
            // ch_lastdev_capacity
            // 
            this.ch_lastdev_capacity.Text = "Capacity";
            // 
            // ch_lastdev_user_name
            // 
            this.ch_lastdev_user_name.Text = "Usr";
            // 
            // Last10DevLabel
            // 
            this.Last10DevLabel.AutoSize = true;
            this.Last10DevLabel.Location = new System.Drawing.Point(0, 21);
            this.Last10DevLabel.Name = "Last10DevLabel";
            this.Last10DevLabel.Size = new System.Drawing.Size(35, 13);
            this.Last10DevLabel.TabIndex = 0;
            this.Last10DevLabel.Text = "label1";
            // 
            // tabPageActivity
            // 
            this.tabPageActivity.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageActivity.Controls.Add(this.RefreshMost10Btn);
            this.tabPageActivity.Controls.Add(this.timeRangeGroupBox);
            this.tabPageActivity.Controls.Add(this.Most10FilesListView);
            this.tabPageActivity.Controls.Add(this.MostActiveFilesLabel);
            this.tabPageActivity.Controls.Add(this.Most10DevListView);
            this.tabPageActivity.Controls.Add(this.MostActiveDevLabel);
            this.tabPageActivity.Location = new System.Drawing.Point(4, 22);
            this.tabPageActivity.Name = "tabPageActivity";
            this.tabPageActivity.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageActivity.Size = new System.Drawing.Size(573, 476);
            this.tabPageActivity.TabIndex = 3;
            this.tabPageActivity.Text = "ActivityLog";
            // 
            // RefreshMost10Btn
            // 
            this.RefreshMost10Btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RefreshMost10Btn.AutoSize = true;
            this.RefreshMost10Btn.BackColor = System.Drawing.SystemColors.Control;
            this.RefreshMost10Btn.Location = new System.Drawing.Point(511, 55);
            this.RefreshMost10Btn.Name = "RefreshMost10Btn";
            this.RefreshMost10Btn.Size = new System.Drawing.Size(59, 26);
            this.RefreshMost10Btn.TabIndex = 13;
            this.RefreshMost10Btn.Text = "Refresh";
            this.RefreshMost10Btn.UseVisualStyleBackColor = false;
            this.RefreshMost10Btn.Click += new System.EventHandler(this.RefreshMost10Btn_Click);
            // 
            // timeRangeGroupBox
            // 
            this.timeRangeGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.timeRangeGroupBox.Controls.Add(this.AllRadioButton);
            this.timeRangeGroupBox.Controls.Add(this.LastMonthRadioButton);
            this.timeRangeGroupBox.Controls.Add(this.LastWeekRadioButton);
            this.timeRangeGroupBox.Controls.Add(this.Last3daysRadioButton);
            this.timeRangeGroupBox.Controls.Add(this.Last24hRadioButton);
            this.timeRangeGroupBox.Location = new System.Drawing.Point(16, 6);
            this.timeRangeGroupBox.Name = "timeRangeGroupBox";
            this.timeRangeGroupBox.Size = new System.Drawing.Size(541, 48);
            this.timeRangeGroupBox.TabIndex = 12;
            this.timeRangeGroupBox.TabStop = false;
            this.timeRangeGroupBox.Text = "Time range";
            // 
            // AllRadioButton
            // 
            this.AllRadioButton.AutoSize = true;
            this.AllRadioButton.Location = new System.Drawing.Point(461, 20);
            this.AllRadioButton.Name = "AllRadioButton";
            this.AllRadioButton.Size = new System.Drawing.Size(36, 17);
            this.AllRadioButton.TabIndex = 12;
            this.AllRadioButton.TabStop = true;
            this.AllRadioButton.Text = "All";
            this.AllRadioButton.UseVisualStyleBackColor = true;
            this.AllRadioButton.Click += new System.EventHandler(this.LoadTheMost);
            // 
            // LastMonthRadioButton
            // 
            this.LastMonthRadioButton.AutoSize = true;
            this.LastMonthRadioButton.Location = new System.Drawing.Point(363, 20);
            this.LastMonthRadioButton.Name = "LastMonthRadioButton";
            this.LastMonthRadioButton.Size = new System.Drawing.Size(77, 17);
            this.LastMonthRadioButton.TabIndex = 11;
            this.LastMonthRadioButton.TabStop = true;
            this.LastMonthRadioButton.Text = "Last month";
            this.LastMonthRadioButton.UseVisualStyleBackColor = true;
            this.LastMonthRadioButton.Click += new System.EventHandler(this.LoadTheMost);
            // 
            // LastWeekRadioButton
            // 
            this.LastWeekRadioButton.AutoSize = true;
            this.LastWeekRadioButton.Location = new System.Drawing.Point(246, 20);
            this.LastWeekRadioButton.Name = "LastWeekRadioButton";
            this.LastWeekRadioButton.Size = new System.Drawing.Size(74, 17);
            this.LastWeekRadioButton.TabIndex = 10;
            this.LastWeekRadioButton.TabStop = true;
            this.LastWeekRadioButton.Text = "Last week";
            this.LastWeekRadioButton.UseVisualStyleBackColor = true;
            this.LastWeekRadioButton.Click += new System.EventHandler(this.LoadTheMost);
            // 
            // Last3daysRadioButton
            // 
            this.Last3daysRadioButton.AutoSize = true;
            this.Last3daysRadioButton.Location = new System.Drawing.Point(130, 20);
            this.Last3daysRadioButton.Name = "Last3daysRadioButton";
            this.Last3daysRadioButton.Size = new System.Drawing.Size(79, 17);
            this.Last3daysRadioButton.TabIndex = 9;
            this.Last3daysRadioButton.TabStop = true;
            this.Last3daysRadioButton.Text = "Last 3 days";
            this.Last3daysRadioButton.UseVisualStyleBackColor = true;
            this.Last3daysRadioButton.Click += new System.EventHandler(this.LoadTheMost);
            // 
            // Last24hRadioButton
            // 
            this.Last24hRadioButton.AutoSize = true;
            this.Last24hRadioButton.Location = new System.Drawing.Point(17, 20);
            this.Last24hRadioButton.Name = "Last24hRadioButton";
            this.Last24hRadioButton.Size = new System.Drawing.Size(66, 17);
            this.Last24hRadioButton.TabIndex = 8;
            this.Last24hRadioButton.TabStop = true;
            this.Last24hRadioButton.Text = "Last 24h";
            this.Last24hRadioButton.UseVisualStyleBackColor = true;
            this.Last24hRadioButton.Click += new System.EventHandler(this.LoadTheMost);
            // 
            // Most10FilesListView
            // 
            this.Most10FilesListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Most10FilesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_mostfile_times_accessed,
            this.ch_mostfile_file_name,
            this.ch_mostfile_file_action,
            this.ch_mostfile_file_type,
            this.ch_mostfile_user_name,
            this.ch_mostfile_file_device_description});
            this.Most10FilesListView.FullRowSelect = true;
            this.Most10FilesListView.Location = new System.Drawing.Point(3, 285);
            this.Most10FilesListView.Name = "Most10FilesListView";
            this.Most10FilesListView.Size = new System.Drawing.Size(568, 176);
            this.Most10FilesListView.TabIndex = 7;
            this.Most10FilesListView.UseCompatibleStateImageBehavior = false;
            this.Most10FilesListView.View = System.Windows.Forms.View.Details;
            this.Most10FilesListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.Most10FilesListView_ColumnClick);
            // 
            // ch_mostfile_times_accessed
            // 
            this.ch_mostfile_times_accessed.Text = "TimesAccessed";
            // 
            // ch_mostfile_file_name
            // 
            this.ch_mostfile_file_name.Text = "FileName";
            this.ch_mostfile_file_name.Width = 103;
            // 
            // ch_mostfile_file_action
            // 
            this.ch_mostfile_file_action.Text = "FileAction";
            this.ch_mostfile_file_action.Width = 118;
            // 
            // ch_mostfile_file_type
            // 
            this.ch_mostfile_file_type.Text = "FileType";
            this.ch_mostfile_file_type.Width = 89;
            // 
            // ch_mostfile_user_name
            // 
            this.ch_mostfile_user_name.Text = "UserName";
            this.ch_mostfile_user_name.Width = 109;
            // 
            // ch_mostfile_file_device_description
            // 
            this.ch_mostfile_file_device_description.Text = "DevDescription";
            // 
            // MostActiveFilesLabel
            // 
            this.MostActiveFilesLabel.AutoSize = true;
            this.MostActiveFilesLabel.Location = new System.Drawing.Point(0, 266);
            this.MostActiveFilesLabel.Name = "MostActiveFilesLabel";
            this.MostActiveFilesLabel.Size = new System.Drawing.Size(35, 13);
            this.MostActiveFilesLabel.TabIndex = 6;
            this.MostActiveFilesLabel.Text = "label1";
            // 
            // Most10DevListView
            // 
            this.Most10DevListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Most10DevListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_mostdev_number_acc,
            this.ch_mostdev_description,
            this.ch_mostdev_pid,
            this.ch_mostdev_vid,
            this.ch_mostdev_user_description,
            this.ch_mostdev_serial_no,
            this.ch_mostdev_device_type,
            this.ch_mostdev_capacity,
            this.ch_mostdev_user_name});
            this.Most10DevListView.FullRowSelect = true;
            this.Most10DevListView.Location = new System.Drawing.Point(3, 81);
            this.Most10DevListView.Name = "Most10DevListView";
            this.Most10DevListView.Size = new System.Drawing.Size(568, 176);
            this.Most10DevListView.TabIndex = 5;
            this.Most10DevListView.UseCompatibleStateImageBehavior = false;
            this.Most10DevListView.View = System.Windows.Forms.View.Details;
            this.Most10DevListView.DoubleClick += new System.EventHandler(this.Most10DevListView_DoubleClick);
            this.Most10DevListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.Most10DevListView_ColumnClick);
            // 
            // ch_mostdev_description
            // 
            this.ch_mostdev_description.Text = "DevDescription";
            // 
            // ch_mostdev_pid
            // 
            this.ch_mostdev_pid.Text = "PID";
            // 
            // ch_mostdev_vid
            // 
            this.ch_mostdev_vid.Text = "VID";
            // 
            // ch_mostdev_user_description
            // 
            this.ch_mostdev_user_description.Text = "UserDescr";
            // 
            // ch_mostdev_serial_no
            // 
            this.ch_mostdev_serial_no.Text = "SerialNo";
            // 
            // ch_mostdev_device_type
            // 
            this.ch_mostdev_device_type.Text = "DevType";
            // 
            // ch_mostdev_capacity
            // 
            this.ch_mostdev_capacity.Text = "Capacity";
            // 
            // ch_mostdev_user_name
            // 
            this.ch_mostdev_user_name.Text = "User";
            // 
            // MostActiveDevLabel
            // 
            this.MostActiveDevLabel.AutoSize = true;
            this.MostActiveDevLabel.Location = new System.Drawing.Point(0, 65);
            this.MostActiveDevLabel.Name = "MostActiveDevLabel";
            this.MostActiveDevLabel.Size = new System.Drawing.Size(35, 13);
            this.MostActiveDevLabel.TabIndex = 4;
            this.MostActiveDevLabel.Text = "label1";
            // 
            // tabPageGraphs
            // 
            this.tabPageGraphs.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageGraphs.Controls.Add(this.SelectTabLabel);
            this.tabPageGraphs.Controls.Add(this.SelectGraphComboBox);
            this.tabPageGraphs.Controls.Add(this.selectGraphLabel);
            this.tabPageGraphs.Controls.Add(this.GraphMsgLabel);
            this.tabPageGraphs.Controls.Add(this.zedGraphControlFiles);
            this.tabPageGraphs.Controls.Add(this.zedGraphControlDev);
            this.tabPageGraphs.Location = new System.Drawing.Point(4, 22);
            this.tabPageGraphs.Name = "tabPageGraphs";
            this.tabPageGraphs.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGraphs.Size = new System.Drawing.Size(573, 476);
            this.tabPageGraphs.TabIndex = 4;
            this.tabPageGraphs.Text = "Graphs";
            // 
            // SelectTabLabel
            // 
            this.SelectTabLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.SelectTabLabel.AutoSize = true;
            this.SelectTabLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SelectTabLabel.Location = new System.Drawing.Point(85, 228);
            this.SelectTabLabel.Name = "SelectTabLabel";
            this.SelectTabLabel.Size = new System.Drawing.Size(403, 20);
            this.SelectTabLabel.TabIndex = 7;
            this.SelectTabLabel.Text = "Please first select a time range from the Activity Log tab.";
            this.SelectTabLabel.Visible = false;
            // 
            // SelectGraphComboBox
            // 
            this.SelectGraphComboBox.FormattingEnabled = true;
            this.SelectGraphComboBox.Items.AddRange(new object[] {
            "Device Activity",
            "Files Activity"});
            this.SelectGraphComboBox.Location = new System.Drawing.Point(96, 11);
            this.SelectGraphComboBox.Name = "SelectGraphComboBox";
            this.SelectGraphComboBox.Size = new System.Drawing.Size(116, 21);
            this.SelectGraphComboBox.TabIndex = 5;
            this.SelectGraphComboBox.SelectedIndexChanged += new System.EventHandler(this.SelectGraphComboBox_SelectedIndexChanged);
            // 
            // selectGraphLabel
            // 
            this.selectGraphLabel.AutoSize = true;
            this.selectGraphLabel.BackColor = System.Drawing.Color.Transparent;
            this.selectGraphLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectGraphLabel.Location = new System.Drawing.Point(5, 12);
            this.selectGraphLabel.Name = "selectGraphLabel";
            this.selectGraphLabel.Size = new System.Drawing.Size(90, 15);
            this.selectGraphLabel.TabIndex = 6;
            this.selectGraphLabel.Text = "Select Graph";
            this.selectGraphLabel.TextChanged += new System.EventHandler(this.selectGraphLabel_TextChanged);
            // 
            // GraphMsgLabel
            // 
            this.GraphMsgLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.GraphMsgLabel.AutoSize = true;
            this.GraphMsgLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GraphMsgLabel.Location = new System.Drawing.Point(78, 91);
            this.GraphMsgLabel.Name = "GraphMsgLabel";
            this.GraphMsgLabel.Size = new System.Drawing.Size(328, 20);
            this.GraphMsgLabel.TabIndex = 4;
            this.GraphMsgLabel.Text = "There is no activity in the time range selected.";
            this.GraphMsgLabel.Visible = false;
            // 
            // zedGraphControlFiles
            // 
            this.zedGraphControlFiles.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.zedGraphControlFiles.IsEnableHZoom = false;
            this.zedGraphControlFiles.IsEnableVZoom = false;
            this.zedGraphControlFiles.IsEnableWheelZoom = false;
            this.zedGraphControlFiles.Location = new System.Drawing.Point(20, 250);
            this.zedGraphControlFiles.Name = "zedGraphControlFiles";
            this.zedGraphControlFiles.ScrollGrace = 0;
            this.zedGraphControlFiles.ScrollMaxX = 0;
            this.zedGraphControlFiles.ScrollMaxY = 0;
            this.zedGraphControlFiles.ScrollMaxY2 = 0;
            this.zedGraphControlFiles.ScrollMinX = 0;
            this.zedGraphControlFiles.ScrollMinY = 0;
            this.zedGraphControlFiles.ScrollMinY2 = 0;
            this.zedGraphControlFiles.Size = new System.Drawing.Size(507, 197);
            this.zedGraphControlFiles.TabIndex = 3;
            // 
            // zedGraphControlDev
            // 
            this.zedGraphControlDev.IsEnableHZoom = false;
            this.zedGraphControlDev.IsEnableVZoom = false;
            this.zedGraphControlDev.IsEnableWheelZoom = false;
            this.zedGraphControlDev.Location = new System.Drawing.Point(20, 28);
            this.zedGraphControlDev.Name = "zedGraphControlDev";
            this.zedGraphControlDev.ScrollGrace = 0;
            this.zedGraphControlDev.ScrollMaxX = 0;
            this.zedGraphControlDev.ScrollMaxY = 0;
            this.zedGraphControlDev.ScrollMaxY2 = 0;
            this.zedGraphControlDev.ScrollMinX = 0;
            this.zedGraphControlDev.ScrollMinY = 0;
            this.zedGraphControlDev.ScrollMinY2 = 0;
            this.zedGraphControlDev.Size = new System.Drawing.Size(507, 180);
            this.zedGraphControlDev.TabIndex = 2;
            // 
            // dlgSaveExportFile
            // 
            this.dlgSaveExportFile.DefaultExt = "*.csv";
            this.dlgSaveExportFile.Filter = "Comma Separated Values|*.csv";
            this.dlgSaveExportFile.SupportMultiDottedExtensions = true;
            this.dlgSaveExportFile.FileOk += new System.ComponentModel.CancelEventHandler(this.dlgSaveExportFile_FileOk);
            // 
            // ControlReporting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabDevices);
            this.Name = "ControlReporting";
            this.Size = new System.Drawing.Size(581, 502);
            this.Load += new System.EventHandler(this.ControlReporting_Load);
            this.tabPageLogView.ResumeLayout(false);
            this.tabPageLogView.PerformLayout();
            this.LogExportGroupBox.ResumeLayout(false);
            this.LogExportGroupBox.PerformLayout();
            this.LogTrimGroupBox.ResumeLayout(false);
            this.LogTrimGroupBox.PerformLayout();
            this.tabDevices.ResumeLayout(false);
            this.tabPageDeviceUse.ResumeLayout(false);
            this.tabPageDeviceUse.PerformLayout();
            this.tabPageActivity.ResumeLayout(false);
            this.tabPageActivity.PerformLayout();
            this.timeRangeGroupBox.ResumeLayout(false);
            this.timeRangeGroupBox.PerformLayout();
            this.tabPageGraphs.ResumeLayout(false);
            this.tabPageGraphs.PerformLayout();
            this.ResumeLayout(false);

		}

#endregion
	}
}
