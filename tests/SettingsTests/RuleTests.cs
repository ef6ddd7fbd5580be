/*
 * Tests for the licence calls, the parsing of the device service's pipe replies, the list-view
 * sorters, and the paging, filtering and sorting of DevicesLogCache. The licence test runs a
 * ServiceStandIn process, and the reply test serves its own answers on the pipe named "service".
 * The log-cache tests write a SQLite file under Root and point the LocalMachine key
 * ProjectSettings.BaseKeyName at it through the DeviceLogDatabase value. Every cache test
 * therefore depends on that registry value, and each test writes it again before it builds its
 * cache.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Organization;
using PRIDEVIO;
using Xunit;

/// <summary>The rules the pages rest on: the licence gate, the sorters and the raw log's cache.</summary>
public class RuleTests : TestEnvironment
{
    [Fact]
    public void LicenceAsksTheServiceFirstThenTheLicenceStoreAndNeverRegisters()
    {
        using (var service = new ServiceStandIn())
        {
            // While the service answers, the licence must report not registered, zero remaining
            // days, and a refused serial.
            Assert.Equal(new object[] { false, 0u, false }, new object[] { LicenseManager.GetAppRegistered(), LicenseManager.GetAppRemainingDays(), LicenseManager.SetAppSerial("ABCD-1234") });
            service.Stop();
            // This proves the pipe is really gone, so the second round runs without the service
            // answering.
            Assert.False(ServiceStandIn.Answers);
            // The second round expects the same three answers, so losing the service must not
            // change what the licence reports.
            Assert.Equal(new object[] { false, 0u, false }, new object[] { LicenseManager.GetAppRegistered(), LicenseManager.GetAppRemainingDays(), LicenseManager.SetAppSerial("ABCD-1234") });
        }
    }

    [Fact]
    public void ServiceRepliesSkipRowsShortOfAColumnAndLeaveTheNextRequestFree()
    {
        // These are the full column counts for each request; the handler below looks up the
        // incoming message here.
        var columns = new System.Collections.Generic.Dictionary<string, int>
        {
            { "GET:LISTALL", 21 }, { "GET:LAST10DEVICES", 10 }, { "GET:LAST10FILES", 5 }, { "GET:MOST10DEVICES", 11 }, { "GET:MOST10FILES", 6 }
        };
        // each reply: a full row whose capacity (LISTALL column 18) is empty, then a row one column short
        SiENativeImports.ProcessMessageDelegate service = (string message, ref IntPtr reply, ref int size) =>
        {
            // Builds one full row of "1" cells for the requested command.
            string[] row = Enumerable.Repeat("1", columns[message]).ToArray();
            // Only LISTALL has 21 columns; its cell 18 (the capacity) is left empty to test how an
            // empty number is parsed.
            if (row.Length == 21)
                row[18] = "";
            // Skip(1) makes the second line one cell short. For LISTALL the reply is a 21-cell row
            // and then a 20-cell row, and the registry must keep only the first.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(string.Join("\t", row) + "\n" + string.Join("\t", row.Skip(1)));
            reply = System.Runtime.InteropServices.Marshal.AllocHGlobal(bytes.Length);
            System.Runtime.InteropServices.Marshal.Copy(bytes, 0, reply, bytes.Length);
            size = bytes.Length;
            // A return of 0 reports success to the pipe server.
            return 0;
        };
        // The registry loads below read their replies from this handler.
        Assert.Equal(0, SiENativeImports.SieStartPipeServer("service", service));
        try
        {
            var registry = new UsbDeviceRegistry();
            // The empty capacity cell comes back as 0.
            Assert.Equal(0ul, Assert.Single(registry.Load()).deviceCapacity);
            Assert.Single(registry.LoadLast10Devices());
            Assert.Single(registry.LoadLast10Files());
            Assert.Single(registry.LoadMost10Devices(null));
            Assert.Single(registry.LoadMost10Files(null));
            // Once all five loads have returned, the registry reports IsActive false, so no
            // request is left marked as running.
            Assert.False(registry.IsActive);
        }
        finally
        {
            SiENativeImports.SieStopPipeServer();
            // This keeps the delegate reachable until the native server is stopped, so the
            // collector cannot reclaim it while native code can still call it.
            GC.KeepAlive(service);
        }
    }

    /// <summary>
    /// Wraps each row in a ListViewItem, sorts the items with the sorter's Compare, and returns the
    /// text of the sorter's SortColumn in the new order.
    /// </summary>
    private static string[] Sorted(ListViewColumnSorter sorter, params string[][] rows)
    {
        var items = rows.Select(r => new ListViewItem(r)).ToList();
        items.Sort(sorter.Compare);
        return items.Select(i => i.SubItems[sorter.SortColumn].Text).ToArray();
    }

    [Fact]
    public void SortersCompareTextIgnoringCaseAndTheCountOfTheActivityListsAsANumber()
    {
        string[][] rows = { new[] { "9", "beta" }, new[] { "10", "Alpha" }, new[] { "2", "gamma" } };
        // Column 1 holds text.
        var sorter = new ListViewColumnSorterLastDevice { SortColumn = 1, Order = SortOrder.Ascending };
        Assert.Equal(new[] { "Alpha", "beta", "gamma" }, Sorted(sorter, rows));
        sorter.Order = SortOrder.Descending;
        // Descending gives the exact reverse of the ascending order.
        Assert.Equal(new[] { "gamma", "beta", "Alpha" }, Sorted(sorter, rows));

        sorter = new ListViewColumnSorterLastDevice { SortColumn = 0, Order = SortOrder.Ascending };
        // Without ColNumber, column 0 is compared as text, so "10" comes before "2", and "2"
        // before "9".
        Assert.Equal(new[] { "10", "2", "9" }, Sorted(sorter, rows));
        sorter.ColNumber = 2;
        // After ColNumber is set to 2, the same column sorts as numbers: 2, 9, 10.
        Assert.Equal(new[] { "2", "9", "10" }, Sorted(sorter, rows));
        sorter.Order = SortOrder.None;
        // With SortOrder.None, Compare returns 0 whatever the cell values are.
        Assert.Equal(0, sorter.Compare(new ListViewItem(rows[0]), new ListViewItem(rows[1])));
    }

    /// <summary>A device log of 250 rows written straight into the database, newest last.</summary>
    private static string LogOf250()
    {
        // The database file is deleted first, so every call starts from an empty file.
        string path = Path.Combine(Root, "cache.db");
        File.Delete(path);
        using (var connection = new SqliteConnection("Data Source=" + path + ";Version=3"))
        {
            connection.Open();
            // The schema comes from DevicesLog.sql in the test output folder.
            new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DevicesLog.sql")), connection).ExecuteNonQuery();
            // This row in table d supplies the "Backup stick" description for the log rows that
            // share its VID, PID and serial. VID 1921 is shown as hex 0781, and PID 21863 as hex
            // 5567.
            new SqliteCommand("INSERT INTO d (m_dwVid, m_dwPid, m_szSerialNo, m_szUserDescription) VALUES (1921, 21863, 'SN-A', 'Backup stick')", connection).ExecuteNonQuery();
            // A single transaction commits all 250 inserts together.
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                for (int i = 0; i < 250; i++)
                {
                    var insert = new SqliteCommand("INSERT INTO dl (m_sysTime, evtType, m_dwVid, m_dwPid, m_szSerialNo, m_szVendorName, m_szProductName, m_szFileName)"
                        + " VALUES (@time, @type, 1921, 21863, 'SN-A', 'SanDisk', 'Cruzer', @file)", connection, transaction);
                    // Row i is stamped at minute i in an invariant, fixed-width format, so text
                    // order matches time order.
                    insert.Parameters.AddWithValue("@time", new DateTime(2026, 1, 1).AddMinutes(i).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    // Every fifth row (i = 0, 5, …, 245) gets event type 1 with an empty file
                    // name, which makes 50 such rows and 200 rows of type 5.
                    insert.Parameters.AddWithValue("@type", i % 5 == 0 ? 1 : 5);
                    insert.Parameters.AddWithValue("@file", i % 5 == 0 ? "" : "file" + i);
                    insert.ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }
        // The cache finds the database through this registry value.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProjectSettings.BaseKeyName))
            key.SetValue("DeviceLogDatabase", path);
        return path;
    }

    [Fact]
    public void LogCacheFiltersSortsAndReadsPageByPage()
    {
        LogOf250();
        var cache = new DevicesLogCache();
        // With no filter and no sort, the cache reports all 250 rows.
        Assert.Equal(250, cache.Initialize(null, null));
        // Row 0 is the first row inserted. It shows ten cells, event type 1 appears as "Attached",
        // and the file-name cell is empty.
        Assert.Equal(new[] { "2026-01-01 00:00:00", "SanDisk Cruzer", "Backup stick", "SanDisk (0781)", "Cruzer (5567)", "SN-A", "", "Attached", "", "" },
            cache.GetItem(0).SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
        Assert.Equal("file149", cache.GetItem(149).SubItems[8].Text);
        // Cache rows 200 to 249 ahead of time; row 249 is then read as a type-5 "Read" of file249.
        cache.CacheHint(200, 249);
        Assert.Equal("file249", cache.GetItem(249).SubItems[8].Text);
        Assert.Equal("Read", cache.GetItem(249).SubItems[7].Text);
        // An index one past the last row returns null rather than throwing.
        Assert.Null(cache.GetItem(250));

        // The filter keeps the 50 type-1 rows, and GetFilter returns the text exactly as it was
        // given, trailing space included.
        Assert.Equal(50, cache.SetFilter("dl.evtType < 5 "));
        Assert.Equal("dl.evtType < 5 ", cache.GetFilter());
        // Sorting keeps the active filter, so the count stays at 50. The newest type-1 row is i =
        // 245, which is minute 245 and shows as 04:05.
        Assert.Equal(50, cache.SetSort("dl.m_sysTime DESC"));
        Assert.Equal("2026-01-01 04:05:00", cache.GetItem(0).SubItems[0].Text);
        Assert.Equal("dl.m_sysTime DESC", cache.GetSort());
        // Initialize sets the filter and the sort together, leaving the 200 type-5 rows. Sorted as
        // text, "file1" comes before "file10" and every other name.
        Assert.Equal(200, cache.Initialize("dl.evtType >= 5", "dl.m_szFileName ASC"));
        Assert.Equal("file1", cache.GetItem(0).SubItems[8].Text);
    }

    [Fact]
    public void LogCacheWithoutADatabaseHasNoRows()
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProjectSettings.BaseKeyName))
            key.SetValue("DeviceLogDatabase", Path.Combine(Root, "missing.db"));
        var cache = new DevicesLogCache();
        // A database path that does not exist gives zero rows and a null item 0.
        Assert.Equal(0, cache.Initialize(null, null));
        Assert.Null(cache.GetItem(0));
        // The cache does not create the missing database file.
        Assert.False(File.Exists(Path.Combine(Root, "missing.db")));
    }
}
