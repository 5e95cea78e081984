-- Schema of the report database OutlookReporter.mdb, one row per scanned file (MASTER_TABLE),
-- per folder (FOLDER_TABLE), per item (EMAIL_TABLE) and per attachment (ATTACHMENT_TABLE).
-- The build makes the database from this file. Sizes are bytes, in Double columns so that
-- ROUND(SUM(size)/(1024*1024),2) divides as floating point, as Jet does. Dates are stored as
-- the text the program writes.

CREATE TABLE MASTER_TABLE (
    M_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    PST_NAME TEXT,
    Scan_Status TEXT,
    PST_TYPE TEXT
);

CREATE TABLE FOLDER_TABLE (
    FOLDER_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    M_ID INTEGER,
    FOLDER_PATH TEXT,
    FOLDER_TYPE TEXT,
    FOLDER_NAME TEXT
);

CREATE TABLE EMAIL_TABLE (
    FOLDER_ID INTEGER,
    ITEM_TYPE TEXT,
    ITEM_SIZE DOUBLE,
    ATTACHMENT_COUNT INTEGER,
    SENDER_EMAILID TEXT,
    RECIPIENT_EMIALID TEXT,
    RERCIVED_DATE TEXT,
    FLAG_READ TEXT,
    M_ID INTEGER
);

CREATE TABLE ATTACHMENT_TABLE (
    ITEM_ID INTEGER,
    ATTACMENT_TYPE TEXT,
    ATTACMENT_SIZE DOUBLE,
    M_ID INTEGER
);
