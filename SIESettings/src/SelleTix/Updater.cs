/*
 * Decides whether a newer four-part version is published at a URL: it downloads the first line of
 * the response, parses both versions into four integers and compares them as weighted sums.
 * Download failures and a server version that is not newer record a message code under "UPDATER"
 * in MessagesStorage and return false. versionAvailable exposes the server's line, which is set
 * only after a successful download, even when that version turns out not to be newer.
 */
using System;

namespace SelleTix
{
    class Updater
    {
        private String url;
        private String versionOnServer;
        private int newHVersion;
        private int newMVersion;
        private int newR1Version;
        private int newR2Version;
        private long HVersionWeight;
        private long MVersionWeight;
        private long R1VersionWeight;
        public String versionAvailable
        {
            get
            {
                return versionOnServer;
            }
        }

        public Updater(String _URI)
        {
            url = _URI;
            newHVersion = 0;
            newMVersion = 0;
            newR1Version = 0;
            newR2Version = 0;
            // a version part is 16 bits: each part outweighs all the parts after it
            HVersionWeight = 65536L * 65536 * 65536;
            MVersionWeight = 65536L * 65536;
            R1VersionWeight = 65536;
        }

        public String GetUpdaterVersion()
        {
            return "0.1";
        }

        public Boolean CheckNewVersion(String currentVersion)
        {
            if (currentVersion.Length < 7)
            {
                return false;
            }
            int[] versions = SplitToVersions(currentVersion);
            if (versions.Length != 4)
            {
                return false;
            }
            int HCurrentVersion = versions[0];
            int MCurrentVersion = versions[1];
            int R1CurrentVersion = versions[2];
            int R2CurrentVersion = versions[3];
            versions = null;
            String verOnServ = null;
            // A malformed url throws UriFormatException here, before the try, so it reaches the
            // caller instead of being recorded as a message code.
            Uri uri = new Uri(url);
            System.Net.WebRequest req;
            System.Net.WebResponse resp = null;
            System.IO.Stream Text;
            System.IO.StreamReader sreader;
            try
            {
                req = System.Net.WebRequest.Create(uri);
                resp = req.GetResponse();
                Text = resp.GetResponseStream();
                sreader = new System.IO.StreamReader(Text);
                // Only the first line is read; an empty response gives null.
                verOnServ = sreader.ReadLine();
            }
            catch (System.IO.IOException)
            {
                req = null;
                PRIDEVIO.MessagesStorage.Instance.SetMessage("UPDATER", "ioexception");
                return false;
            }
            catch (System.Net.WebException)
            {
                req = null;
                PRIDEVIO.MessagesStorage.Instance.SetMessage("UPDATER", "netexception");
                return false;
            }
            catch (System.Exception)
            {
                req = null;
                PRIDEVIO.MessagesStorage.Instance.SetMessage("UPDATER", "generic");
                return false;
            }
            finally
            {
                // mono keeps the connection busy until the response is closed, and the download needs both connections a server allows
                if (resp != null) resp.Close();
            }
            req = null;
            versionOnServer = verOnServ;
            // an empty answer has no line: no version, as for an unreadable one
            versions = this.SplitToVersions(verOnServ ?? "");
            if (versions.Length != 4)
            {
                return false;
            }
            newHVersion = versions[0];
            newMVersion = versions[1];
            newR1Version = versions[2];
            newR2Version = versions[3];
            long currentVersionInt = HCurrentVersion * HVersionWeight +
                MCurrentVersion * MVersionWeight +
                R1CurrentVersion * R1VersionWeight +
                R2CurrentVersion;
            long newVersionInt = newHVersion * HVersionWeight + 
                newMVersion * MVersionWeight + 
                newR1Version * R1VersionWeight + 
                newR2Version;
            if (newVersionInt>currentVersionInt)
            {
                return true;
            }
            // An equal version also counts as old.
            PRIDEVIO.MessagesStorage.Instance.SetMessage("UPDATER", "old_version");
            return false;
        }

        /// <summary>
        /// Splits on '.' and converts at most the first four parts; parts that fail to convert,
        /// including empty ones and overflowing numbers, become 0, and missing parts stay 0, so
        /// "2.x.5" gives [2,0,5,0] and "1.2.3.4.5" gives [1,2,3,4].
        /// </summary>
        private int[] SplitToVersions(String src)
        {
            int[] res = new int[4];
            res[0] = 0;
            res[1] = 0;
            res[2] = 0;
            res[3] = 0;
            String separator = ".";
            char[] separatorc = separator.ToCharArray();
            String[] strs = src.Split(separatorc);
            int curIndex = 0;
            foreach (String str in strs)
            {
                if (curIndex > 3)
                {
                    break;
                }
                try
                {
                res[curIndex] = Convert.ToInt32(str);
                }
                catch (Exception)
                {
                    res[curIndex] = 0;
                }
                curIndex++;
            }
            if (curIndex < 4)
            {
                for (int i = curIndex; i < 4; i++)
                {
                    res[i] = 0;
                }
            }

            return res;

        }

    }
}
