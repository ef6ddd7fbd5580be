using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Languages;
using Mono.Data.Sqlite;

namespace PRIDEVIO
{
    /// <summary>
    /// The raw log's rows for a virtual list, read from the service's device-log database (its path
    /// is the registry value DeviceLogDatabase under ProjectSettings.BaseKeyName). The filter and the
    /// sort are SQL over the log (dl) and its device (d), as ControlReporting writes them, and
    /// Initialize, SetFilter and SetSort return the number of rows. Rows are read a page at a time
    /// and kept until the filter or the sort changes. The export thread and the list share it.
    /// </summary>
    public class DevicesLogCache
    {
        private const int PageSize = 100;
        private const string FromLog = " FROM dl LEFT JOIN d ON d.m_dwVid = dl.m_dwVid AND d.m_dwPid = dl.m_dwPid AND d.m_szSerialNo = dl.m_szSerialNo";

        private readonly object sync = new object();
        private string filter;
        private string sort;
        private int count;
        private int first;
        private List<ListViewItem> rows = new List<ListViewItem>();

        public int Initialize(string filter, string sort)
        {
            lock (sync)
            {
                // An empty filter or sort is none: GetFilter and GetSort then give null.
                this.filter = filter == null || filter.Trim().Length == 0 ? null : filter;
                this.sort = sort == null || sort.Trim().Length == 0 ? null : sort;
                rows = new List<ListViewItem>();
                first = 0;
                count = 0;
                try
                {
                    using (SqliteConnection connection = Open())
                        count = Convert.ToInt32(new SqliteCommand("SELECT COUNT(*)" + FromLog + Where(), connection).ExecuteScalar());
                }
                catch (Exception)
                {
                    // no database yet, or a filter it cannot take: no rows
                }
                return count;
            }
        }

        public int SetFilter(string filter)
        {
            return Initialize(filter, sort);
        }

        public int SetSort(string sort)
        {
            return Initialize(filter, sort);
        }

        public string GetFilter()
        {
            return filter;
        }

        public string GetSort()
        {
            return sort;
        }

        /// <summary>The row at index with LogListView's ten columns, or null when it cannot be read.</summary>
        public ListViewItem GetItem(int index)
        {
            lock (sync)
            {
                if (index < 0 || index >= count)
                    return null;
                if (index < first || index >= first + rows.Count)
                    Load(index, index + PageSize - 1);
                return index - first < rows.Count ? rows[index - first] : null;
            }
        }

        /// <summary>Reads the rows from first to last at once, unless they are at hand.</summary>
        public void CacheHint(int first, int last)
        {
            lock (sync)
            {
                if (first < this.first || last >= this.first + rows.Count)
                    Load(first, last);
            }
        }

        public string GetActionName(int evtType)
        {
            return LanguagesManager.GetInstance().Translate("log_actions", "action_" + evtType);
        }

        private string Where()
        {
            return filter == null ? "" : " WHERE " + filter;
        }

        private static SqliteConnection Open()
        {
            string path = new ApplicationSettings().GetOptionString("DeviceLogDatabase");
            if (!File.Exists(path))
                throw new FileNotFoundException("no device log", path);
            SqliteConnection connection = new SqliteConnection("Data Source=" + path + ";Version=3");
            connection.Open();
            new SqliteCommand("PRAGMA busy_timeout = 5000", connection).ExecuteNonQuery();
            return connection;
        }

        private void Load(int from, int to)
        {
            rows = new List<ListViewItem>();
            first = from;
            string order = " ORDER BY " + (sort == null ? "" : sort + ", ") + "dl.id";
            try
            {
                using (SqliteConnection connection = Open())
                {
                    SqliteCommand command = new SqliteCommand("SELECT dl.m_sysTime, dl.m_szFriendlyName, dl.m_szProductName, dl.m_szVendorName,"
                        + " dl.m_szDescription, COALESCE(d.m_szUserDescription, ''), dl.m_dwVid, dl.m_dwPid, dl.m_szSerialNo, dl.m_szUserName,"
                        + " dl.evtType, dl.m_szFileName, dl.m_szFileType" + FromLog + Where() + order + " LIMIT @count OFFSET @first", connection);
                    command.Parameters.AddWithValue("@count", Math.Max(to - from + 1, 0));
                    command.Parameters.AddWithValue("@first", from);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                            rows.Add(Row(reader));
                    }
                }
            }
            catch (Exception)
            {
                rows.Clear();
            }
        }

        private ListViewItem Row(SqliteDataReader reader)
        {
            string friendlyName = reader.GetString(1), productName = reader.GetString(2), vendorName = reader.GetString(3);
            // the device is named as on the Devices page
            string description = friendlyName.Length > 0 ? friendlyName
                : productName.Length > 0 && vendorName.Length > 0 ? vendorName + " " + productName : reader.GetString(4);
            return new ListViewItem(new string[]
            {
                reader.GetString(0),
                description,
                reader.GetString(5),
                ControlDevices.GetPidVidDisplay(vendorName, Convert.ToUInt32(reader.GetValue(6))),
                ControlDevices.GetPidVidDisplay(productName, Convert.ToUInt32(reader.GetValue(7))),
                reader.GetString(8),
                reader.GetString(9),
                GetActionName(Convert.ToInt32(reader.GetValue(10))),
                reader.GetString(11),
                reader.GetString(12)
            });
        }
    }
}
