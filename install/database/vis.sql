-- The VisServer database (SQLite). The start copies this folder to App_Data; the first connection runs this script.
CREATE TABLE IF NOT EXISTS USERS (          -- UserStore: users of the administration pages
    ID          INTEGER PRIMARY KEY AUTOINCREMENT,
    NAME        TEXT    NOT NULL UNIQUE,
    PASSWORD    TEXT    NOT NULL,           -- in clear: the login compares MD5(PASSWORD) with the hash the client sends
    TIMEOUT     INTEGER NOT NULL DEFAULT 0,
    DISPLAYNAME TEXT
);
CREATE TABLE IF NOT EXISTS SHEETS (         -- AlarmStore: one sheet per user (start page, page size, time-out)
    ID                    INTEGER PRIMARY KEY AUTOINCREMENT,
    NAME                  TEXT    NOT NULL UNIQUE,
    STARTSHEET            TEXT    NOT NULL DEFAULT '',
    WIDTH                 INTEGER NOT NULL DEFAULT 0,
    HEIGHT                INTEGER NOT NULL DEFAULT 0,
    ISPERMANENT           INTEGER NOT NULL DEFAULT 0,
    SCALETYPE             INTEGER NOT NULL DEFAULT 1,
    DISPLAYALARMSHEETS    INTEGER NOT NULL DEFAULT 0,
    INACTIVITYTIMEOUT     INTEGER NOT NULL DEFAULT 0,
    SWITCHTOSUITABLESHEET INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS SHEETSITES (     -- AlarmSitesDAO: the page links (data points) a sheet may use
    SHEETID INTEGER NOT NULL,
    DOMID   TEXT    NOT NULL,
    ITEMID  TEXT    NOT NULL,
    ACTIVE  INTEGER NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS SESSIONS (       -- SqliteDataAccess: the sessions logged in
    ID      INTEGER NOT NULL,
    NAME    TEXT    NOT NULL,
    CREATED TEXT    NOT NULL
);
CREATE TABLE IF NOT EXISTS REMOTEACCESS (   -- RemoteAccessDAO: the remote maintenance access (one row, ID 1)
    ID           INTEGER PRIMARY KEY,
    NAME         TEXT,
    PASSWORD     TEXT,
    DEVICEKEY    TEXT,
    UUID         TEXT,
    ACTIVE       INTEGER NOT NULL DEFAULT 0,
    DEVICENAME   TEXT,
    TARGETURL    TEXT,
    PORT         TEXT,
    VOICEENABLED INTEGER NOT NULL DEFAULT 0
);
