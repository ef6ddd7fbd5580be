/*
 * Models USB devices and recent-activity records, and reads or changes them by sending text
 * commands to a service through SieServiceCommunicator.GetReplyTo. UsbDeviceRegistry builds each
 * command, such as "GET:LISTALL" or "PUT:ENABLE:<id>", and sends it. It splits the reply into rows
 * on '\n' and columns on '\t', then maps the columns by position onto UsbDevice, LastUsbDevice or
 * LastFilesAccessed objects. Rows with too few columns are dropped. A per-instance busy flag lets
 * only one request run at a time. UsbDevice identity, used by ==, Equals and GetHashCode, rests
 * only on vendor id, product id and serial number.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace PRIDEVIO
{
    /// <summary>
    /// One device row from the service's full device list. Two instances are equal when vendorId,
    /// productId and serialNumber match, even if every other field differs.
    /// </summary>
    public class UsbDevice
    {
        /// <summary>
        /// Key the service uses to address the device: Update puts it at the end of every PUT
        /// command, and Load reads it from column 0.
        /// </summary>
        public UInt32 id;
        public string szClass;
        public string m_szEnumerator;
        public string m_szService;
        public string m_Guid;
        public string m_szDeviceId;
        public string m_szHardwareID;
        public string m_szDescription;
        public string m_szFriendlyName;
        /// <summary>
        /// Load reads productId from column 10 and vendorId from column 9, so the row carries the
        /// vendor id first.
        /// </summary>
        public UInt32 productId;
        public UInt32 vendorId;
        public string serialNumber;
        public string vendorName;
        public string productName;

        // custom data.
        public bool isAuthorized;
        /// <summary>
        /// Update sends this text back verbatim as "PUT:DESCRIPTION:&lt;id&gt;:&lt;text&gt;".
        /// </summary>
        public string UserDescription;
        /// <summary>
        /// Load sets this false unless column 17 does not start with "0". An empty column therefore
        /// reads as plugged in.
        /// </summary>
        public bool isPluggedIn;
        public UInt32 m_dwDeviceType;
        /// <summary>
        /// Update only sets this to true, when the service answers "OK|REBOOT"; nothing here sets
        /// it back to false.
        /// </summary>
        public bool needReboot;

        /// <summary>
        /// Zero when the capacity column arrives empty.
        /// </summary>
        public UInt64 deviceCapacity;
        public string deviceLetters;
        /// <summary>
        /// Kept as a plain int parsed from column 20; compare it against ConnectionModes with a
        /// cast, since any integer is accepted.
        /// </summary>
        public int m_deviceConnectionMode;

        /// <summary>Where the device is plugged, as column 20 of GET:LISTALL tells.</summary>
        public enum ConnectionModes
        {
            Local = 0,
            RemoteDesktop = 1
        }

        /// <summary>
        /// Delegates to operator== so that Equals and == give the same answer. Any object that is
        /// not a UsbDevice, null included, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is UsbDevice)
            {
                UsbDevice rdev = (UsbDevice)obj;
                return (this == rdev);
            }
            return false;
        }

        //Override GetHashCode function
        public override int GetHashCode()
        {   //This GetHashCode function is overridden in order to be coherent
            // with the overridding of "==" operator
            return (int)vendorId * 10001 + (int)productId + serialNumber.GetHashCode();
        }

        /// <summary>
        /// Copies every declared field one by one, so the clone compares equal to the source.
        /// Strings are shared, which is harmless because they are immutable.
        /// </summary>
        public virtual UsbDevice Clone()
        {
            UsbDevice dev = new UsbDevice();
            dev.id = this.id;
            dev.szClass = this.szClass;
            dev.m_szEnumerator = this.m_szEnumerator;
            dev.m_szService = this.m_szService;
            dev.m_Guid = this.m_Guid;
            dev.m_szDeviceId = this.m_szDeviceId;
            dev.m_szHardwareID = this.m_szHardwareID;
            dev.m_szDescription = this.m_szDescription;
            dev.m_szFriendlyName = this.m_szFriendlyName;
            dev.productId = this.productId;
            dev.vendorId = this.vendorId;
            dev.serialNumber = this.serialNumber;
            dev.vendorName = this.vendorName;
            dev.productName = this.productName;
            dev.isAuthorized = this.isAuthorized;
            dev.UserDescription = this.UserDescription;
            dev.isPluggedIn = this.isPluggedIn;
            dev.m_dwDeviceType = this.m_dwDeviceType;
            dev.needReboot = this.needReboot;
            dev.deviceCapacity = this.deviceCapacity;
            dev.deviceLetters = this.deviceLetters;
            dev.m_deviceConnectionMode = this.m_deviceConnectionMode;

            return dev;
        }

        /// <summary>
        /// Casts to object so the null checks do not recurse into this operator. Two nulls are
        /// equal, and one null is unequal. Otherwise the ids and the serial are compared, the
        /// serial with case-sensitive string equality: vendor 1, product 2, serial "AB" does not
        /// equal vendor 1, product 2, serial "ab".
        /// </summary>
        public static bool operator== (UsbDevice ldev, UsbDevice rdev)
        {
            if ((object)ldev == null) return ((object)rdev == null);
            if ((object)rdev == null) return false;
            return (ldev.productId == rdev.productId && ldev.vendorId == rdev.vendorId && ldev.serialNumber == rdev.serialNumber);
        }

        /// <summary>
        /// Negates operator== so the null rules stay the same.
        /// </summary>
        public static bool operator!= (UsbDevice ldev, UsbDevice rdev)
        {
            return !(ldev == rdev);
        }
    }

     /// <summary>
     /// One row of the recent or most-used device reports. The ids stay as the text received.
     /// NumberAcc is filled only by LoadMost10Devices and stays 0 for LoadLast10Devices.
     /// </summary>
     public class LastUsbDevice
    {
        public ushort NumberAcc;
        public string productId;
        public string vendorId;
        public string serialNumber;
        public string m_szDescription;
        public string vendorName;
        public string productName;
        public string UserName;
        public string UserDescription;
        public uint m_dwDeviceType;
        public ulong deviceCapacity;
    }

    /// <summary>
    /// One file event row. NumberAcc is filled only by LoadMost10Files, and evtType is parsed as a
    /// decimal ushort.
    /// </summary>
    public class LastFilesAccessed
    {
        public ushort NumberAcc;
        public string m_szFileName;
        public string m_szDescription;
        public string m_szUserName;
        
        public string m_szFileType;
        public ushort evtType;
    }

    /// <summary>
    /// Named list types returned by the registry loaders; they add no members.
    /// </summary>
    public class LastUsbDeviceList : List<LastUsbDevice>
    { }

    public class LastFilesAccessedList : List<LastFilesAccessed>
    { }

    public class UsbDeviceList : List<UsbDevice>
    {}

    /// <summary>
    /// Each request method builds its own SieServiceCommunicator, sends one command (or two, in
    /// Update), and parses the text reply.
    /// </summary>
    public class UsbDeviceRegistry
    {
        public bool IsOpen;
        /// <summary>
        /// Set at the start of each request method and cleared before each of its returns. A call
        /// made while it is set sends nothing and returns null, or false for Update.
        /// </summary>
        bool _IsActive = false;
        public bool IsActive { get { return _IsActive; } }

        public RegistryKey AuthorizedDevicesKey
        {
            get
            {
                return (null);
            }
        }

        public void Close()
        {
        }

        public bool Open()
        {
            return (true);
        }

        /// <summary>
        /// Sends the enable or disable command first, then the description command. It returns
        /// false as soon as either reply contains "ERROR", so a failed first command leaves the
        /// description unsent.
        /// </summary>
        public bool Update(UsbDevice dev)
        {
            if (_IsActive) return false;
            _IsActive = true;

            //Enable/Disable device
            string sendcommand = "PUT:";
            if (dev.isAuthorized)
                sendcommand += "ENABLE:";
            else
                sendcommand += "DISABLE:";
            // For example, id 42 with isAuthorized false gives "PUT:DISABLE:42".
            sendcommand += dev.id.ToString();

            SieServiceCommunicator ServiceCommunicator = new SieServiceCommunicator();

            String szReply = ServiceCommunicator.GetReplyTo(sendcommand);
            // Treats "ERROR" anywhere in the reply as failure. The loaders below fail only when
            // the reply begins with it.
            if (szReply.IndexOf("ERROR") != -1) 
            {
                _IsActive = false;
                return false;
            }
            else
            {
                // get the reply for service to find if reboot needed.
                char[] sep = {'|'};
                String[] arrReply = szReply.Split(sep);
                // Only a reply of exactly two '|' parts, "OK" then "REBOOT", marks the device. Any
                // other success reply leaves needReboot untouched.
                if (arrReply.Length == 2)
                {
                    if (arrReply[0] == "OK" && arrReply[1] == "REBOOT")
                        dev.needReboot = true;
                }
            }

            //Change the Description
            sendcommand = "PUT:DESCRIPTION:" + dev.id.ToString() + ":" + dev.UserDescription;

            // The description is appended raw, so "Backup disk" gives "PUT:DESCRIPTION:42:Backup
            // disk", and any colons inside it are sent as is.
            szReply = ServiceCommunicator.GetReplyTo(sendcommand);
            if (szReply.IndexOf("ERROR") != -1)
            {
                _IsActive = false;
                return false;
            }

            // Reached only when neither reply contained "ERROR".
            _IsActive = false;
            return true;
        }

        // load all the devices from database.
        public UsbDeviceList Load()
        {
            // Returns null when busy or when the reply begins with "ERROR". Otherwise it returns a
            // possibly empty list.
            if (_IsActive) return null;
            _IsActive = true;

            UsbDeviceList listdevs = new UsbDeviceList();

            string sendcommand = "GET:LISTALL";
            SieServiceCommunicator ServiceCommunicator = new SieServiceCommunicator();

            String szReply = ServiceCommunicator.GetReplyTo(sendcommand);
            if (szReply.IndexOf("ERROR") == 0)
            {
                _IsActive = false;
                return null;
            }

            char[] CRLFsep = {'\n'};
            // A trailing '\n' leaves an empty last row; that row has one column and is skipped by
            // the length check.
            String[] arrReply = szReply.Split(CRLFsep);
            char[] HTABsep = { '\t' };

            foreach (string szDevice in arrReply)
            {
                String[] arrValues = szDevice.Split(HTABsep);
                // Rows need at least 21 columns (0–20). Extra columns are ignored, and shorter
                // rows are skipped silently.
                if (arrValues.Length >= 21)
                {
                    UsbDevice dev = new UsbDevice();

                    dev.id = Convert.ToUInt32(arrValues[0]);
                    dev.szClass = arrValues[1];
                    dev.m_szEnumerator = arrValues[2];
                    dev.m_szService = arrValues[3];
                    dev.m_Guid = arrValues[4];
                    dev.m_szDeviceId = arrValues[5];
                    dev.m_szHardwareID = arrValues[6];
                    dev.m_szDescription = arrValues[7];
                    dev.m_szFriendlyName = arrValues[8];
                    dev.productId = Convert.ToUInt32(arrValues[10]);
                    dev.vendorId = Convert.ToUInt32(arrValues[9]);
                    dev.serialNumber = arrValues[11];
                    dev.vendorName = arrValues[12];
                    dev.productName = arrValues[13];
                    // Any nonzero number means authorized: "2" gives true and "0" gives false. A
                    // non-numeric column makes Convert throw.
                    dev.isAuthorized = Convert.ToBoolean(Convert.ToUInt32(arrValues[14]) == 0 ? 0 : 1);
                    dev.UserDescription = arrValues[15];
                    dev.isPluggedIn = false;
                    dev.m_dwDeviceType = Convert.ToUInt32(arrValues[16]);
                    dev.isPluggedIn = ((arrValues[17] != null) && !(arrValues[17].StartsWith("0")));

                    dev.deviceCapacity = UInt64.MinValue;
                    // An empty column keeps capacity at 0; any other text must parse as an
                    // unsigned 64-bit number.
                    if (arrValues[18] != "")
                        dev.deviceCapacity = Convert.ToUInt64 (arrValues[18]);

                    dev.deviceLetters = arrValues[19];
                    dev.m_deviceConnectionMode = Convert.ToInt32 (arrValues[20]);

                    listdevs.Add(dev);
                }
            }

            _IsActive = false;
            return listdevs;

        }

        public LastUsbDeviceList LoadLast10Devices()
        {
            // Same request and parse pattern as Load, but with 10 columns, and here the product id
            // comes before the vendor id.
            if (_IsActive) return null;
            _IsActive = true;

            LastUsbDeviceList listdevs = new LastUsbDeviceList();

            string sendcommand = "GET:LAST10DEVICES";
            SieServiceCommunicator ServiceCommunicator = new SieServiceCommunicator();

            String szReply = ServiceCommunicator.GetReplyTo(sendcommand);
            if (szReply.IndexOf("ERROR") == 0)
            {
                _IsActive = false;
                return null;
            }

            char[] CRLFsep = { '\n' };
            String[] arrReply = szReply.Split(CRLFsep);
            char[] HTABsep = { '\t' };

            foreach (string szDevice in arrReply)
            {
                String[] arrValues = szDevice.Split(HTABsep);
                if (arrValues.Length >= 10)
                {
                    
                    LastUsbDevice dev = new LastUsbDevice();

                    dev.productId = arrValues[0];
                    dev.vendorId = arrValues[1];
                    dev.serialNumber = arrValues[2];
                    dev.m_szDescription = arrValues[3];
                    dev.productName = arrValues[4];
                    dev.vendorName = arrValues[5];
                    dev.UserName = arrValues[6];
                    dev.m_dwDeviceType = Convert.ToUInt32(arrValues[7]);
                    dev.UserDescription = arrValues[8];
                    dev.deviceCapacity = UInt64.MinValue;
                    if (arrValues[9] != "")
                        dev.deviceCapacity = Convert.ToUInt64(arrValues[9]);

                    listdevs.Add(dev);
                }
            }

            _IsActive = false;
            return listdevs;

        }

        /// <summary>
        /// Needs 5 columns per row. NumberAcc is not in this reply and stays 0.
        /// </summary>
        public LastFilesAccessedList LoadLast10Files()
        {
            if (_IsActive) return null;
            _IsActive = true;

            LastFilesAccessedList listfiles = new LastFilesAccessedList();

            string sendcommand = "GET:LAST10FILES";
            SieServiceCommunicator ServiceCommunicator = new SieServiceCommunicator();

            String szReply = ServiceCommunicator.GetReplyTo(sendcommand);
            if (szReply.IndexOf("ERROR") == 0)
            {
                _IsActive = false;
                return null;
            }

            char[] CRLFsep = { '\n' };
            String[] arrReply = szReply.Split(CRLFsep);
            char[] HTABsep = { '\t' };

            foreach (string szFile in arrReply)
            {
                String[] arrValues = szFile.Split(HTABsep);
                if (arrValues.Length >= 5)
                {

                    LastFilesAccessed file = new LastFilesAccessed();

                    file.m_szFileName = arrValues[0];
                    file.m_szDescription = arrValues[1];
                    file.m_szUserName = arrValues[2];
                    file.m_szFileType = arrValues[3];
                    file.evtType = Convert.ToUInt16(arrValues[4]);

                    listfiles.Add(file);
                }
            }

            _IsActive = false;
            return listfiles;
        }

        /// <summary>
        /// A non-null date is appended after a colon, for example "GET:MOST10DEVICES:" followed by
        /// the date. Null sends the bare command.
        /// </summary>
        public LastUsbDeviceList LoadMost10Devices(string date)
        {
            if (_IsActive) return null;
            _IsActive = true;

            LastUsbDeviceList listdevs = new LastUsbDeviceList();

            string sendcommand = "GET:MOST10DEVICES";
            if (date != null)
                sendcommand += ":" + date;
            SieServiceCommunicator ServiceCommunicator = new SieServiceCommunicator();

            String szReply = ServiceCommunicator.GetReplyTo(sendcommand);
            if (szReply.IndexOf("ERROR") == 0)
            {
                _IsActive = false;
                return null;
            }

            char[] CRLFsep = { '\n' };
            String[] arrReply = szReply.Split(CRLFsep);
            char[] HTABsep = { '\t' };

            foreach (string szDevice in arrReply)
            {
                String[] arrValues = szDevice.Split(HTABsep);
                if (arrValues.Length >= 11)
                {
                    
                    LastUsbDevice dev = new LastUsbDevice();
                    // The count column is parsed as hexadecimal here: "1A" gives 26.
                    dev.NumberAcc = Convert.ToUInt16(arrValues[0], 16);
                    dev.productId = arrValues[1];
                    dev.vendorId = arrValues[2];
                    dev.serialNumber = arrValues[3];
                    dev.m_szDescription = arrValues[4];
                    dev.productName = arrValues[5];
                    dev.vendorName = arrValues[6];
                    dev.UserName = arrValues[7];
                    dev.m_dwDeviceType = Convert.ToUInt32(arrValues[8]);
                    dev.UserDescription = arrValues[9];
                    dev.deviceCapacity = UInt64.MinValue;
                    if (arrValues[10] != "")
                        dev.deviceCapacity = Convert.ToUInt64(arrValues[10]);

                    listdevs.Add(dev);
                }
            }

            _IsActive = false;
            return listdevs;

        }

        /// <summary>
        /// Same as LoadLast10Files with a leading count column, so rows need 6 columns. The date is
        /// appended as in LoadMost10Devices.
        /// </summary>
        public LastFilesAccessedList LoadMost10Files(string date)
        {
            if (_IsActive) return null;
            _IsActive = true;

            LastFilesAccessedList listfiles = new LastFilesAccessedList();

            string sendcommand = "GET:MOST10FILES";
            if (date != null)
                sendcommand += ":" + date;
            SieServiceCommunicator ServiceCommunicator = new SieServiceCommunicator();

            String szReply = ServiceCommunicator.GetReplyTo(sendcommand);
            if (szReply.IndexOf("ERROR") == 0)
            {
                _IsActive = false;
                return null;
            }

            char[] CRLFsep = { '\n' };
            String[] arrReply = szReply.Split(CRLFsep);
            char[] HTABsep = { '\t' };

            foreach (string szFile in arrReply)
            {
                String[] arrValues = szFile.Split(HTABsep);
                if (arrValues.Length >= 6)
                {

                    LastFilesAccessed file = new LastFilesAccessed();
                    // Parsed as decimal, unlike the hex count in LoadMost10Devices: "26" gives 26.
                    file.NumberAcc = Convert.ToUInt16(arrValues[0]);
                    file.m_szFileName = arrValues[1];
                    file.m_szDescription = arrValues[2];
                    file.m_szUserName = arrValues[3];
                    file.m_szFileType = arrValues[4];
                    file.evtType = Convert.ToUInt16(arrValues[5]);

                    listfiles.Add(file);
                }
            }

            _IsActive = false;
            return listfiles;

        }
    }
}
