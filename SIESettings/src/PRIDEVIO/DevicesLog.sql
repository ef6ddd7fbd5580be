-- The device-log database that the service keeps and the settings console reads (DevicesLogCache).
-- d: the devices the service knows. dl: what happened to them, with a copy of the device's names.
-- A log row belongs to the device with the same vendor id, product id and serial number.
CREATE TABLE IF NOT EXISTS d (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    m_szClass TEXT NOT NULL DEFAULT '',
    m_szEnumerator TEXT NOT NULL DEFAULT '',
    m_szService TEXT NOT NULL DEFAULT '',
    m_Guid TEXT NOT NULL DEFAULT '',
    m_szDeviceId TEXT NOT NULL DEFAULT '',
    m_szHardwareID TEXT NOT NULL DEFAULT '',
    m_szDescription TEXT NOT NULL DEFAULT '',
    m_szFriendlyName TEXT NOT NULL DEFAULT '',
    m_dwVid INTEGER NOT NULL,
    m_dwPid INTEGER NOT NULL,
    m_szSerialNo TEXT NOT NULL DEFAULT '',
    m_szVendorName TEXT NOT NULL DEFAULT '',
    m_szProductName TEXT NOT NULL DEFAULT '',
    m_bAuthorized INTEGER NOT NULL DEFAULT 0,
    m_szUserDescription TEXT NOT NULL DEFAULT '',
    m_dwDeviceType INTEGER NOT NULL DEFAULT 0,
    m_bPluggedIn INTEGER NOT NULL DEFAULT 0,
    m_qwCapacity INTEGER NOT NULL DEFAULT 0,
    m_szDriveLetters TEXT NOT NULL DEFAULT '',
    m_dwConnectionMode INTEGER NOT NULL DEFAULT 0,   -- 0 local, 1 remote desktop
    m_bNeedReboot INTEGER NOT NULL DEFAULT 0,        -- a change of its rights needs a restart
    UNIQUE (m_dwVid, m_dwPid, m_szSerialNo)
);

CREATE TABLE IF NOT EXISTS dl (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sysTime TEXT NOT NULL,                         -- local time, yyyy-MM-dd HH:mm:ss
    evtType INTEGER NOT NULL,                        -- below 5 device events: 1 attach, 2 detach;
                                                     -- 5 and up file accesses: 5 read, 6 write, 7 create, 8 delete, 9 rename
    m_dwVid INTEGER NOT NULL,
    m_dwPid INTEGER NOT NULL,
    m_szSerialNo TEXT NOT NULL DEFAULT '',
    m_szFriendlyName TEXT NOT NULL DEFAULT '',
    m_szProductName TEXT NOT NULL DEFAULT '',
    m_szVendorName TEXT NOT NULL DEFAULT '',
    m_szDescription TEXT NOT NULL DEFAULT '',
    m_dwDeviceType INTEGER NOT NULL DEFAULT 0,
    m_qwCapacity INTEGER NOT NULL DEFAULT 0,
    m_szUserName TEXT NOT NULL DEFAULT '',
    m_szFileName TEXT NOT NULL DEFAULT '',
    m_szFileType TEXT NOT NULL DEFAULT ''
);
