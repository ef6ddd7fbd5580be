using System;

namespace SelleTix
{
    /// <summary>
    /// Compares a dotted four-part version with the first line read from the given URL.
    /// </summary>
    class Updater
    {
        private String url;
        private String versionOnServer;
        private int newHVersion;
        private int newMVersion;
        private int newR1Version;
        private int newR2Version;
        private int HversionsChars;
        private int MversionsChars;
        private int RversionsChars;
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
            HversionsChars = 1000;
            MversionsChars = 100;
            RversionsChars = 10;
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
            Uri uri = new Uri(url);
            System.Net.WebRequest req;
            System.Net.WebResponse resp;
            System.IO.Stream Text;
            System.IO.StreamReader sreader;
            try
            {
                req = System.Net.WebRequest.Create(uri);
                resp = req.GetResponse();
                Text = resp.GetResponseStream();
                sreader = new System.IO.StreamReader(Text);
                // Only the first line of the response is read. It is expected in the form
                // H.M.R1.R2.
                verOnServ = sreader.ReadLine();
                // mono keeps the connection busy until the response is closed, and the download needs both connections a server allows
                resp.Close();
            }
            catch (System.IO.IOException iiox)
            {
                String msg = iiox.Message;
                req = null;
                PRIDEVIO.MessagesStorage.Instance.SetMessage("UPDATER", "ioexception");
                return false;
            }
            catch (System.Net.WebException wex)
            {
                String msg = wex.Message;
                req = null;
                PRIDEVIO.MessagesStorage.Instance.SetMessage("UPDATER", "netexception");
                return false;
            }
            catch (System.Exception ex)
            {
                String msg = ex.Message;
                req = null;
                PRIDEVIO.MessagesStorage.Instance.SetMessage("UPDATER", "generic");
                return false;
            }
            req = null;
            // versionAvailable holds the raw server line even when it turns out not to be newer.
            versionOnServer = verOnServ;
            versions = this.SplitToVersions(verOnServ);
            if (versions.Length != 4)
            {
                return false;
            }
            newHVersion = versions[0];
            newMVersion = versions[1];
            newR1Version = versions[2];
            newR2Version = versions[3];
            int currentVersionInt = HCurrentVersion * HversionsChars +
                MCurrentVersion * MversionsChars +
                R1CurrentVersion * RversionsChars +
                R2CurrentVersion;
            int newVersionInt = newHVersion * HversionsChars + 
                newMVersion * MversionsChars + 
                newR1Version * RversionsChars + 
                newR2Version;
            // Only a strictly greater server value counts as newer. An equal or lower value
            // records "old_version".
            if (newVersionInt>currentVersionInt)
            {
                return true;
            }
            PRIDEVIO.MessagesStorage.Instance.SetMessage("UPDATER", "old_version");
            return false;
        }

        /// <summary>
        /// Splits on '.' and parses at most four parts. Missing or unparsable parts become 0, and
        /// extra parts are ignored.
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
                // A part above 10 is divided by 10 and rounded up: 15 → 2, 25 → 3, 100 → 10. So
                // "2.15.0" gives {2, 2, 0, 0}.
                if (res[curIndex] > 10)
                {// za da dademe pogolema tezina na H.M.R1.R2
                    float correction = res[curIndex] / 10f;
                    res[curIndex] = (int)Math.Ceiling(correction);
                }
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
