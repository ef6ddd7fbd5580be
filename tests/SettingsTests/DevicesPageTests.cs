/*
 * Tests the Devices page against a fresh service for each test. The constructor plugs three
 * devices, unplugs the third and opens the console on page 0; Dispose closes the console before
 * the service. Rows reads every list row as text on the UI thread, and Select picks a row by the
 * serial in column 5. ServiceList fetches the service's own tab-separated device list, and Press
 * clicks the menu entry with a given shortcut. Each test therefore acts through the page and
 * checks both the list and the service.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PRIDEVIO;
using Xunit;

/// <summary>The Devices page over the service's devices.</summary>
public class DevicesPageTests : TestEnvironment, IDisposable
{
    private readonly ServiceStandIn service = new ServiceStandIn();
    private readonly ConsoleHost console;
    private readonly ControlDevices page;

    public DevicesPageTests()
    {
        // The first device is storage with a capacity and drive E, and the second carries the
        // reboot and remote flags. The third has only a friendly name and is unplugged at once,
        // which gives the grey state checked later.
        service.Run("plug --vid 0781 --pid 5567 --serial SN-A --vendor SanDisk --product Cruzer --type 1 --capacity 16106127360 --letters E");
        service.Run("plug --vid 046D --pid C52B --serial SN-B --vendor Logitech --product Receiver --type 8 --reboot --remote");
        service.Run("plug --vid 1234 --pid 0001 --serial SN-C --friendly \"Old Phone\" --type 4");
        service.Run("unplug --vid 1234 --pid 0001 --serial SN-C");
        console = new ConsoleHost();
        console.ShowPage(0);
        page = console.Page<ControlDevices>();
    }

    public void Dispose()
    {
        console.Dispose();
        service.Dispose();
    }

    private ListView List
    {
        get { return Private.Field<ListView>(page, "listAuthDevs"); }
    }

    private string[][] Rows()
    {
        return console.Ui.Read(f => List.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());
    }

    private ListViewItem Select(string serial)
    {
        return console.Ui.Read(f =>
        {
            // Single throws if no row, or more than one, has that serial.
            ListViewItem item = List.Items.Cast<ListViewItem>().Single(i => i.SubItems[5].Text == serial);
            item.Selected = true;
            return item;
        });
    }

    private string ServiceList()
    {
        return service.Run("send service GET:LISTALL");
    }

    private void Press(Shortcut key)
    {
        console.Ui.Do(f => f.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Shortcut == key).PerformClick());
    }

    [Fact]
    public void ListsTheDevicesWithStateIconTypeAndCapacityAndReloadsWhenTheServiceSaysSo()
    {
        // Trace: 16106127360 bytes is exactly 15 times 1073741824, shown with the current
        // culture's N format; the third device has no capacity and shows N/A.
        Assert.Equal(new[] { "", "SanDisk Cruzer", "SanDisk (0781)", "Cruzer (5567)", "", "SN-A", "Mass storage device", 15.ToString("N") + " GB" }, Rows()[0]);
        Assert.Equal("Old Phone", Rows()[2][1]);
        Assert.Equal("N/A", Rows()[2][7]);
        // red: plugged, not authorised; the remote desktop one three images on; grey: not plugged
        Assert.Equal(new[] { 2, 5, 1 }, console.Ui.Read(f => List.Items.Cast<ListViewItem>().Select(i => i.ImageIndex).ToArray()));

        service.Run("plug --vid 0951 --pid 1666 --serial SN-D --vendor Kingston");
        // A new plug reaches the page without a refresh, so Eventually waits for the fourth row.
        Assert.True(Eventually(() => Rows().Length == 4));

        // Device 4 is deleted inside the service, and F5 reloads the list back to three rows.
        service.Run("send service PUT:DELETE:4");
        Press(Shortcut.F5);
        Assert.Equal(3, Rows().Length);
    }

    [Fact]
    public void CheckedDevicesAreAuthorisedOnApplyWithTheRestartNotice()
    {
        int notices = 0;
        Func<Form, bool> messages = console.Answer;
        // Each OnCheckToolTip notice is counted and closed; any other form goes to the earlier
        // handler, which records and answers message boxes.
        console.Answer = form => form is OnCheckToolTip ? (++notices > 0 && Close(form)) : messages(form);

        // Checking a row shows the notice at once, before Apply.
        console.Ui.Do(f => List.Items.Cast<ListViewItem>().Single(i => i.SubItems[5].Text == "SN-B").Checked = true);
        Assert.Equal(1, notices);
        console.Apply();
        // In the service list the field after the product name turns from 0 to 1 for SN-B once
        // Apply runs.
        Assert.Contains("1\tUSB\t", ServiceList());
        Assert.Contains("\tSN-B\tLogitech\tReceiver\t1\t", ServiceList());
        Assert.Equal(new[] { "Restart the computer for the new device rights to be applied." }, console.TakeMessages());

        Select("SN-B");
        // Unchecking through the row's handler writes to the service at once, with no Apply.
        console.Call(page, "itemUnCheck", null, EventArgs.Empty);
        Assert.Contains("\tSN-B\tLogitech\tReceiver\t0\t", ServiceList());

        // Check all shows the notice once more and relabels its box.
        console.Ui.Do(f => Private.Field<CheckBox>(page, "cbCheckAll").Checked = true);
        Assert.Equal(2, notices);
        Assert.Equal("Uncheck all", console.Ui.Read(f => Private.Field<CheckBox>(page, "cbCheckAll").Text));
        console.Apply();
        // Counts the service lines with more than 14 fields whose field 14 is 1; all three devices
        // qualify.
        Assert.Equal(3, ServiceList().Split('\n').Count(l => l.Split('\t').Length > 14 && l.Split('\t')[14] == "1"));
    }

    /// <summary>
    /// Closes a dialog and reports it as handled, for use inside Answer.
    /// </summary>
    private static bool Close(Form form)
    {
        form.Close();
        return true;
    }

    [Fact]
    public void EditedDescriptionIsStoredInTheService()
    {
        // The row's Tag holds the UsbDevice that the edit window works on.
        UsbDevice device = (UsbDevice)Select("SN-A").Tag;
        var edit = new UiThread<EditUsbDescription>(() => new EditUsbDescription(device));
        edit.Do(f =>
        {
            Private.Field<TextBox>(f, "EntryTextBox").Text = "Backup stick";
            Private.Field<Button>(f, "OkButton").PerformClick();
        });
        // OK closes the edit window, which ends its thread; the new text is then in the service
        // and on the device object.
        Assert.True(edit.Ended(TimeSpan.FromSeconds(10)));
        Assert.Contains("\tSN-A\tSanDisk\tCruzer\t0\tBackup stick\t", ServiceList());
        Assert.Equal("Backup stick", device.UserDescription);
    }

    [Fact]
    public void DontShowAgainOnTheEmptyDescriptionNoticeLandsOnTheSettingsPage()
    {
        console.Ui.Do(f =>
        {
            // Ticking the box and closing the notice sets the notice option on both the window and
            // the Settings page.
            var notice = new OnCheckToolTip(f);
            notice.Show();
            Private.Field<CheckBox>(notice, "cbDontShowAgain").Checked = true;
            notice.Close();
        });
        Assert.True(console.Ui.Read(f => f.getcbShowNotice()));
        Assert.True(console.Ui.Read(f => console.Page<ControlSettings>().GetShowNotice()));
    }

    [Fact]
    public void DelAsksThenDeletesAndExploreOpensTheDrive()
    {
        // The SIE_OPEN_LOG file records drive openings; it is deleted first, so the wait below
        // sees only this test's entry.
        string opened = Environment.GetEnvironmentVariable("SIE_OPEN_LOG");
        File.Delete(opened);
        // Enables device 1 in the service and reloads the page before its drive is explored.
        service.Run("send service PUT:ENABLE:1");
        console.Call(page, "buttonRefresh_Click", null, EventArgs.Empty);
        Select("SN-A");
        console.Call(page, "itemExplore", null, EventArgs.Empty);
        Assert.True(Eventually(() => File.Exists(opened)));
        Assert.Contains("open " + Drives + "/E\n", File.ReadAllText(opened));

        // Closing the confirmation without an answer keeps the device, so three rows remain.
        console.Answer = form => Close(form);
        Select("SN-C");
        Press(Shortcut.Del);
        Assert.Equal(3, Rows().Length);

        // Yes confirms the deletion, so SN-C leaves both the list and the service.
        console.Answer = form => { form.DialogResult = DialogResult.Yes; return true; };
        Select("SN-C");
        Press(Shortcut.Del);
        Assert.Equal(new[] { "SN-A", "SN-B" }, Rows().Select(r => r[5]));
        Assert.DoesNotContain("SN-C", ServiceList());
    }

    [Fact]
    public void ColumnClickSortsAndASecondClickReverses()
    {
        // The first click on column 1 sorts the names ascending; the second click on the same
        // column reverses them.
        console.Call(page, "listAuthDevs_ColumnClick", null, new ColumnClickEventArgs(1));
        Assert.Equal(new[] { "Logitech Receiver", "Old Phone", "SanDisk Cruzer" }, Rows().Select(r => r[1]));
        console.Call(page, "listAuthDevs_ColumnClick", null, new ColumnClickEventArgs(1));
        Assert.Equal(new[] { "SanDisk Cruzer", "Old Phone", "Logitech Receiver" }, Rows().Select(r => r[1]));
    }

    [Fact]
    public void DeviceHistoryShowsTheRawLogOfThatDevice()
    {
        Select("SN-C");
        // The history opens the Reporting page on tab 3, the raw log, holding only SN-C's two
        // events.
        console.Call(page, "itemShowLog", null, EventArgs.Empty);
        ControlReporting reporting = console.Page<ControlReporting>();
        Assert.True(console.Ui.Read(f => reporting.Visible));
        Assert.Equal(3, console.Ui.Read(f => Private.Field<TabControl>(reporting, "tabDevices").SelectedIndex));
        ListView log = console.Ui.Read(f => Private.Field<ListView>(reporting, "LogListView"));
        Assert.Equal(2, console.Ui.Read(f => log.VirtualListSize));
        Assert.Equal(new[] { "Old Phone", "Attached", "Old Phone", "Detached" },
            console.Ui.Read(f => new[] { log.Items[0].SubItems[1].Text, log.Items[0].SubItems[7].Text, log.Items[1].SubItems[1].Text, log.Items[1].SubItems[7].Text }));

        // Apply now acts on the page shown: trimming by days, 30
        ReportingPageTests.Trim(console, reporting, 1, 0, "30");
        // Trace: choice 1 with unit 0 and 30 is stored as type 2 and value 30.
        object[] stored = ReportingPageTests.Stored();
        // prune_type is reset before the assert, so the reset happens even when the assert fails.
        RegistryKeeper.GetInstance().SetValue("prune_type", 0u);
        Assert.Equal(new object[] { 2, 30 }, stored);
    }
}
