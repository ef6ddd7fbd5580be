/*
 * ReportingLog builds one device log per test class. SN-A is plugged with four file accesses,
 * three of them on one file, and SN-B is plugged and unplugged ten days back. ReportingPageTests
 * opens a new console on the Reporting page for each test over that shared log. Rows reads a list,
 * virtual or not, as text, and Tab switches the page's inner tabs. Trim sets the trimming controls
 * and presses Apply, and Stored reads back prune_type and prune_value; DevicesPageTests uses both
 * as well. ClearLogTests gets a log of its own because clearing empties it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using PRIDEVIO;
using Xunit;
using ZedGraph;

/// <summary>A device log of two devices: SN-A plugged now with four file accesses, SN-B ten days ago.</summary>
public class ReportingLog : IDisposable
{
    public readonly ServiceStandIn Service = new ServiceStandIn();

    public ReportingLog()
    {
        // Uses the invariant culture so the service receives the same time text on any locale.
        string tenDaysAgo = DateTime.Now.AddDays(-10).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        Service.Run("plug --vid 0781 --pid 5567 --serial SN-A --vendor SanDisk --product Cruzer --capacity 16106127360 --letters E");
        Service.Run("file --vid 0781 --pid 5567 --serial SN-A --name E:\\docs\\plan.txt --action write");
        Service.Run("file --vid 0781 --pid 5567 --serial SN-A --name E:\\docs\\plan.txt");
        Service.Run("file --vid 0781 --pid 5567 --serial SN-A --name E:\\docs\\plan.txt");
        Service.Run("file --vid 0781 --pid 5567 --serial SN-A --name E:\\img\\a.jpg --action create");
        // Both SN-B events get the time ten days back, outside the range the activity tab starts
        // with.
        Service.Run("plug --vid 046D --pid C52B --serial SN-B --vendor Logitech --product Receiver --type 8 --time \"" + tenDaysAgo + "\"");
        Service.Run("unplug --vid 046D --pid C52B --serial SN-B --time \"" + tenDaysAgo + "\"");
    }

    public void Dispose()
    {
        Service.Dispose();
    }
}

/// <summary>The Reporting page: device use history, activity and graphs, the raw log, its export and trimming.</summary>
public class ReportingPageTests : TestEnvironment, IClassFixture<ReportingLog>, IDisposable
{
    private readonly ConsoleHost console = new ConsoleHost();
    private readonly ControlReporting page;

    /// <summary>
    /// The log parameter is taken only so that xUnit builds the fixture before the console starts.
    /// </summary>
    public ReportingPageTests(ReportingLog log)
    {
        console.ShowPage(1);
        page = console.Page<ControlReporting>();
    }

    public void Dispose()
    {
        console.Dispose();
    }

    private T Part<T>(string name)
    {
        return Private.Field<T>(page, name);
    }

    private string[][] Rows(string list)
    {
        ListView view = Part<ListView>(list);
        // In virtual mode the row count comes from VirtualListSize; otherwise it comes from Items.
        return console.Ui.Read(f => Enumerable.Range(0, view.VirtualMode ? view.VirtualListSize : view.Items.Count)
            .Select(i => view.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());
    }

    private void Tab(int index)
    {
        console.Ui.Do(f => page.changeTabDevicesIndex(index));
    }

    [Fact]
    public void DeviceUseHistoryListsTheLastDevicesAndFilesAndADoubleClickFiltersTheLog()
    {
        string[][] devices = Rows("Last10DevListView");
        Assert.Equal(new[] { "SN-A", "SN-B" }, devices.Select(r => r[4]));
        // The capacity shows as 15 GB, as on the Devices page, and the last column is the account
        // running the test.
        Assert.Equal(new[] { "USB Device", "Cruzer(5567)", "SanDisk(0781)", "", "SN-A", "Mass storage device", 15.ToString("N") + " GB", Environment.UserName }, devices[0]);
        Assert.Equal(new[] { "E:\\img\\a.jpg", "Created", "jpg", Environment.UserName, "USB Device" }, Rows("Last10FilesListView")[0]);
        Assert.Equal(4, Rows("Last10FilesListView").Length);

        // Selecting SN-B and double-clicking filters the raw log on tab 3 to that device's two
        // events.
        console.Ui.Do(f => Part<ListView>("Last10DevListView").Items[1].Selected = true);
        console.Call(page, "Last10DevListView_DoubleClick", null, EventArgs.Empty);
        Assert.Equal(3, console.Ui.Read(f => Part<TabControl>("tabDevices").SelectedIndex));
        Assert.Equal(new[] { "Attached", "Detached" }, Rows("LogListView").Select(r => r[7]));
    }

    [Fact]
    public void ActivityCountsUseInTheTimeRangeAndTheGraphsDrawIt()
    {
        Tab(1);
        // In the starting range only SN-A appears, with a count of 5.
        Assert.Equal(new[] { new[] { "5", "SN-A" } }, Rows("Most10DevListView").Select(r => new[] { r[0], r[5] }));
        // The three accesses to plan.txt are counted together and shown as Read; a.jpg is counted
        // once, as Created.
        Assert.Equal(new[] { "3 E:\\docs\\plan.txt Read", "1 E:\\img\\a.jpg Created" }, Rows("Most10FilesListView").Select(r => r[0] + " " + r[1] + " " + r[2]));

        // The All range takes in SN-B's older events once LoadTheMost reloads the lists.
        console.Ui.Do(f => Part<RadioButton>("AllRadioButton").Checked = true);
        console.Call(page, "LoadTheMost", null, EventArgs.Empty);
        Assert.Equal(new[] { "SN-A", "SN-B" }, Rows("Most10DevListView").Select(r => r[5]));

        Tab(2);
        ZedGraphControl devices = Part<ZedGraphControl>("zedGraphControlDev");
        Assert.True(console.Ui.Read(f => devices.Visible));
        // The device graph shows two points on its first curve and a label with SN-A's name.
        Assert.Equal(2, console.Ui.Read(f => devices.GraphPane.CurveList[0].Points.Count));
        Assert.Contains("SanDisk Cruzer", console.Ui.Read(f => devices.GraphPane.GraphObjList.OfType<TextObj>().Select(t => t.Text).ToArray()));

        // Index 1 of the graph selector swaps the device graph for the file graph.
        console.Ui.Do(f => Part<ComboBox>("SelectGraphComboBox").SelectedIndex = 1);
        ZedGraphControl files = Part<ZedGraphControl>("zedGraphControlFiles");
        Assert.True(console.Ui.Read(f => files.Visible && !devices.Visible));
        Assert.Equal(3, console.Ui.Read(f => files.GraphPane.CurveList[0].Points[0].X));
    }

    [Fact]
    public void RawLogShowsDeviceEventsOrFileAccessesTooAndSortsByColumn()
    {
        Tab(3);
        string[][] rows = Rows("LogListView");
        Assert.Equal(new[] { "SN-A Attached", "SN-B Attached", "SN-B Detached" }, rows.Select(r => r[5] + " " + r[7]));
        // Skip(1) drops the first column; the remaining columns are the name, an empty column,
        // vendor, product, serial, user, event and two empty columns.
        Assert.Equal(new[] { "SanDisk Cruzer", "", "SanDisk (0781)", "Cruzer (5567)", "SN-A", Environment.UserName, "Attached", "", "" }, rows[0].Skip(1));

        CheckBox files = Part<CheckBox>("showFileTracingCheckBox");
        // The box is set first, because the click handler is given the box as its sender.
        console.Ui.Do(f => files.Checked = true);
        console.Call(page, "showFileTracingCheckBox_Click", files, EventArgs.Empty);
        // File accesses add four rows to the three device events, seven in all.
        Assert.Equal(7, Rows("LogListView").Length);

        // The first click on column 0 puts an SN-B row first; the second click puts one last of
        // the seven.
        console.Call(page, "LogListView_ColumnClick", null, new ColumnClickEventArgs(0));
        Assert.Equal("SN-B", Rows("LogListView")[0][5]);
        console.Call(page, "LogListView_ColumnClick", null, new ColumnClickEventArgs(0));
        Assert.Equal("SN-B", Rows("LogListView")[6][5]);

        console.Ui.Do(f => files.Checked = false);
        console.Call(page, "showFileTracingCheckBox_Click", files, EventArgs.Empty);
        Assert.Equal(3, Rows("LogListView").Length);
    }

    [Fact]
    public void ExportWritesTheLogAsCsv()
    {
        Tab(3);
        // The file is deleted first, so the line count reflects this export only.
        string file = Path.Combine(Root, "log.csv");
        File.Delete(file);
        console.Ui.Do(f => Part<TextBox>("tbExportFileName").Text = file);
        console.Call(page, "btnLogExport_Click", null, EventArgs.Empty);

        Assert.Equal(new[] { "The device log was exported." }, console.TakeMessages());
        string[] lines = File.ReadAllLines(file);
        // Three lines, one per device event, every field quoted and no header line.
        Assert.Equal(3, lines.Length);
        Assert.StartsWith("\"", lines[0]);
        Assert.EndsWith("\"SanDisk (0781)\",\"Cruzer (5567)\",\"SN-A\",\"" + Environment.UserName + "\",\"Attached\",\"\",\"\"", lines[0]);

        // a folder no one may write in, root included: the error is shown
        console.Ui.Do(f => Part<TextBox>("tbExportFileName").Text = "/sys/pridevio-log.csv");
        // Exactly one message must appear, and it must be the error rather than the success text.
        console.Call(page, "btnLogExport_Click", null, EventArgs.Empty);
        Assert.NotEqual("The device log was exported.", Assert.Single(console.TakeMessages()));
    }

    [Fact]
    public void TrimSettingsAreSavedByApplyAndShownInTheLargestWholeUnit()
    {
        Tab(3);
        Trim(console, page, 1, 1, "2");
        // Trace: 2 in unit 1 is stored as 14, and 60 in unit 0 as 60, both with type 2.
        Assert.Equal(new object[] { 2, 14 }, Stored());
        Trim(console, page, 1, 0, "60");
        Assert.Equal(new object[] { 2, 60 }, Stored());
        Trim(console, page, 2, 1, "3");
        // Size trimming stores type 1, and 3 in unit 1 becomes 3 * 1048576 = 3145728.
        Assert.Equal(new object[] { 1, 3 * 1048576 }, Stored());

        using (var again = new ConsoleHost())
        {
            again.ShowPage(1);
            ControlReporting reporting = again.Page<ControlReporting>();
            again.Ui.Do(f => reporting.changeTabDevicesIndex(3));
            // A new console shows 3145728 as choice 2, unit 1 and 3: the largest unit that divides
            // it evenly.
            Assert.Equal(new object[] { 2, 1, "3" }, again.Ui.Read(f => new object[]
            {
                Private.Field<ComboBox>(reporting, "selectTrimLogSettings").SelectedIndex,
                Private.Field<ComboBox>(reporting, "selectUnits").SelectedIndex,
                Private.Field<TextBox>(reporting, "tbTrimValue").Text
            }));
        }
        // 4 GB is more than a DWORD holds: the most it holds is kept
        Trim(console, page, 2, 2, "4");
        // Trace: 4 in unit 2 would be 4 * 1073741824 = 4294967296, one more than uint.MaxValue, so
        // 4294967295 is stored, and the int cast reads it back as -1.
        Assert.Equal(new object[] { 1, unchecked((int)uint.MaxValue) }, Stored());
        // Choice 0 turns trimming off and stores 0 and 0, even with an empty value.
        Trim(console, page, 0, 0, "");
        Assert.Equal(new object[] { 0, 0 }, Stored());
    }

    /// <summary>Chooses a log trimming on a console's Reporting page as a user would and presses Apply.</summary>
    internal static void Trim(ConsoleHost console, ControlReporting page, int type, int unit, string value)
    {
        ComboBox types = Private.Field<ComboBox>(page, "selectTrimLogSettings");
        console.Ui.Do(f => types.SelectedIndex = type);
        // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the handler is
        // called directly, as a user's choice would raise it.
        console.Call(page, "selectTrimLogSettings_SelectionChangeCommitted", types, EventArgs.Empty);
        console.Ui.Do(f =>
        {
            // With choice 0 the unit box is left as it is.
            if (type > 0)
                Private.Field<ComboBox>(page, "selectUnits").SelectedIndex = unit;
            Private.Field<TextBox>(page, "tbTrimValue").Text = value;
        });
        console.Apply();
    }

    internal static object[] Stored()
    {
        // Both variables start at 9, a value that no assert expects.
        uint type = 9, value = 9;
        RegistryKeeper.GetInstance().ReadValue("prune_type", ref type);
        RegistryKeeper.GetInstance().ReadValue("prune_value", ref value);
        // The uint values are cast to int so they compare with the int literals in the asserts;
        // uint.MaxValue becomes -1.
        return new object[] { (int)type, (int)value };
    }
}

/// <summary>Clearing the log, on a log of its own.</summary>
public class ClearLogTests : TestEnvironment, IClassFixture<ReportingLog>
{
    private readonly ReportingLog log;

    /// <summary>
    /// The fixture is kept so the test can query the same service after clearing.
    /// </summary>
    public ClearLogTests(ReportingLog log)
    {
        this.log = log;
    }

    [Fact]
    public void ClearLogAsksFirstThenEmptiesTheLog()
    {
        using (var console = new ConsoleHost())
        {
            console.ShowPage(1);
            ControlReporting page = console.Page<ControlReporting>();
            console.Ui.Do(f => page.changeTabDevicesIndex(3));
            ListView view = Private.Field<ListView>(page, "LogListView");

            // Answering No leaves all three log rows.
            console.Answer = form => { form.DialogResult = DialogResult.No; return true; };
            console.Call(page, "btnClearLog_Click", null, EventArgs.Empty);
            Assert.Equal(3, console.Ui.Read(f => view.VirtualListSize));

            console.Answer = form => { form.DialogResult = DialogResult.Yes; return true; };
            console.Call(page, "btnClearLog_Click", null, EventArgs.Empty);
            // After Yes the list is empty, and the service reports no recent files either.
            Assert.Equal(0, console.Ui.Read(f => view.VirtualListSize));
            Assert.Equal("", log.Service.Run("send service GET:LAST10FILES").Trim());
        }
    }
}
