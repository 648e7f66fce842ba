-- OCTA project database, version 1.21.
-- Created by install-db.sh as octadb.db; the program registers it as octadb_Test_01012019.db.

-- key-value settings (IDOggetti is always 1, fMain.ConfigTableAndReports)
CREATE TABLE tblSysConfigurazioni (
    TipoOggetto TEXT,
    IDOggetti   INTEGER,
    Proprieta   TEXT,
    Valore      TEXT,
    Utente      TEXT
);
INSERT INTO tblSysConfigurazioni (TipoOggetto, IDOggetti, Proprieta, Valore) VALUES ('Sys', 1, 'VersioneDB', '1.21');

-- apps, one button each: column 1 code, column 2 caption
CREATE TABLE tblSysApplicazioni (
    idSysApplicazione INTEGER PRIMARY KEY,
    Codice            TEXT NOT NULL UNIQUE,
    dscApplicazione   TEXT,
    Sequenza          INTEGER NOT NULL DEFAULT 0
);
INSERT INTO tblSysApplicazioni VALUES (1, 'PRJ', 'Project', 1);
INSERT INTO tblSysApplicazioni VALUES (2, 'IHC', 'In-House Coverage', 2);
INSERT INTO tblSysApplicazioni VALUES (3, 'FM', 'Floor Map', 3);
INSERT INTO tblSysApplicazioni VALUES (4, 'PM', 'Panorama Measure', 4);
INSERT INTO tblSysApplicazioni VALUES (5, 'SV', 'Spectrum View', 5);

-- tab controls: alias as LoadUC knows it, default caption
CREATE TABLE tblSysControlli (
    idSysControllo INTEGER PRIMARY KEY,
    Controllo      TEXT NOT NULL UNIQUE,
    dscControllo   TEXT
);
INSERT INTO tblSysControlli VALUES (1, 'Project', 'Project');
INSERT INTO tblSysControlli VALUES (2, 'Main', 'Spectrum');
INSERT INTO tblSysControlli VALUES (3, 'Grid', 'Grid');
INSERT INTO tblSysControlli VALUES (4, 'Mappa', 'Map');
INSERT INTO tblSysControlli VALUES (5, 'Diagram', 'Diagram');
INSERT INTO tblSysControlli VALUES (6, 'Tetra', 'Tetra');
INSERT INTO tblSysControlli VALUES (7, 'Analyze', 'Analyze');
INSERT INTO tblSysControlli VALUES (8, 'Setup', 'Setup');
INSERT INTO tblSysControlli VALUES (9, 'Report', 'Report');
INSERT INTO tblSysControlli VALUES (10, 'Collaudo', 'Test');

-- tabs of each app; RecStatus bits as GlobalVar.fRecStatus tests them
CREATE TABLE tblSysAppXControlli (
    idSysApplicazione INTEGER NOT NULL,
    idSysControllo    INTEGER NOT NULL,
    Sequenza          INTEGER NOT NULL DEFAULT 0,
    RecStatus         INTEGER NOT NULL DEFAULT 1
);
INSERT INTO tblSysAppXControlli VALUES (1, 1, 1, 1), (1, 8, 2, 1), (1, 10, 3, 64);
INSERT INTO tblSysAppXControlli VALUES (2, 1, 1, 1), (2, 4, 2, 1), (2, 3, 3, 1), (2, 8, 4, 1), (2, 9, 5, 1);
INSERT INTO tblSysAppXControlli VALUES (3, 1, 1, 1), (3, 4, 2, 1), (3, 3, 3, 1), (3, 8, 4, 1), (3, 9, 5, 1);
INSERT INTO tblSysAppXControlli VALUES (4, 1, 1, 1), (4, 3, 2, 1), (4, 5, 3, 1), (4, 8, 4, 1), (4, 9, 5, 1);
INSERT INTO tblSysAppXControlli VALUES (5, 1, 1, 1), (5, 2, 2, 1), (5, 3, 3, 1), (5, 6, 4, 1), (5, 7, 5, 1), (5, 8, 6, 1);

-- column 1 alias, column 2 caption (LoadTabControl reads reader[1], reader[2])
CREATE VIEW viewAppXControlli AS
SELECT c.idSysControllo, c.Controllo, c.dscControllo, a.Codice, x.Sequenza, x.RecStatus
FROM tblSysAppXControlli x
JOIN tblSysApplicazioni a ON a.idSysApplicazione = x.idSysApplicazione
JOIN tblSysControlli c ON c.idSysControllo = x.idSysControllo;

-- translations (idTrad_Lingue = appSetting Language, default 3)
CREATE TABLE tblTrad_Lingue (
    idTrad_Lingue INTEGER PRIMARY KEY,
    dscLingua     TEXT
);
INSERT INTO tblTrad_Lingue VALUES (1, 'Italiano');
INSERT INTO tblTrad_Lingue VALUES (3, 'English');

CREATE TABLE tblTrad_Dizionario (
    idTrad_Dizionario INTEGER PRIMARY KEY,
    ctlRef            TEXT,
    dsc               TEXT
);

CREATE TABLE tblTrad_StringheTradotte (
    idTrad_StringheTradotte INTEGER PRIMARY KEY,
    idTrad_Lingue           INTEGER,
    idTrad_Dizionario       INTEGER,
    dsc                     TEXT
);

-- projects and sessions
CREATE TABLE tblProgetti (
    idProgetti  INTEGER PRIMARY KEY,
    dscProgetto TEXT,
    note        TEXT,
    azienda     TEXT,
    utente      TEXT,
    luogo       TEXT
);

CREATE TABLE tblSessioni (
    idSessione        INTEGER PRIMARY KEY,
    dscSessione       TEXT,
    level             TEXT,
    idProgetti        INTEGER,
    idSysApplicazione INTEGER,
    eliminated        INTEGER NOT NULL DEFAULT 0
);

-- floor plans (IHC, FM)
CREATE TABLE tblMappe (
    IDMappe  INTEGER PRIMARY KEY,
    mappa    BLOB,
    dscMappa TEXT,
    pathImg  TEXT
);

CREATE TABLE tblMappeXSessioni (
    idSessione INTEGER,
    idMappe    INTEGER
);

-- measurement events: 1 Scan, 2 CP, 3 Scan+CP, 4-6 Sub1-3
CREATE TABLE tblEventi (
    idEvento           INTEGER PRIMARY KEY,
    idTipoEvento       INTEGER,
    counter            INTEGER,
    idCPBandwidth      INTEGER,
    idSessione         INTEGER,
    idAntenna          INTEGER,
    guidAntenna        TEXT,
    refPuntiAntenna    INTEGER,
    Span               INTEGER,
    CenterFrequency    INTEGER,
    angle              INTEGER,
    posHAntenna        REAL,
    PointLoc_X         INTEGER,
    PointLoc_Y         INTEGER,
    PointDim           INTEGER,
    PointColor         TEXT,
    latitudineDEG      INTEGER,
    latitudineMIN      INTEGER,
    latitudine         REAL,
    latitudineDIR      TEXT,
    longitudineDEG     INTEGER,
    longitudineMIN     INTEGER,
    longitudine        REAL,
    longitudineDIR     TEXT,
    GPSquality         INTEGER,
    GPSstr             TEXT,
    Setup              TEXT,
    pathScreenshot     TEXT,
    SpectrumPointLev   TEXT,
    eliminated         INTEGER NOT NULL DEFAULT 0,
    idAntennaNew       INTEGER,
    refPuntiAntennaNew INTEGER
);

-- one row per frequency per event (the short INSERT gives only
-- idEvento, idPosizione, frequency, cp, BER)
CREATE TABLE tblMisurazioni (
    idEvento    INTEGER,
    idPosizione INTEGER,
    frequency   INTEGER,
    cp          REAL,
    dlFreq      INTEGER NOT NULL DEFAULT 0,
    ulFreq      INTEGER NOT NULL DEFAULT 0,
    mnc         INTEGER NOT NULL DEFAULT 0,
    mainch      INTEGER NOT NULL DEFAULT 0,
    mcc         INTEGER NOT NULL DEFAULT 0,
    lac         INTEGER NOT NULL DEFAULT 0,
    FN          INTEGER NOT NULL DEFAULT 0,
    MN          INTEGER NOT NULL DEFAULT 0,
    BER         REAL,
    N1 INTEGER, N2 INTEGER, N3 INTEGER, N4 INTEGER, N5 INTEGER, N6 INTEGER, N7 INTEGER, N8 INTEGER,
    N9 INTEGER, N10 INTEGER, N11 INTEGER, N12 INTEGER, N13 INTEGER, N14 INTEGER, N15 INTEGER, N16 INTEGER,
    N17 INTEGER, N18 INTEGER, N19 INTEGER, N20 INTEGER, N21 INTEGER, N22 INTEGER, N23 INTEGER, N24 INTEGER,
    N25 INTEGER, N26 INTEGER, N27 INTEGER, N28 INTEGER, N29 INTEGER, N30 INTEGER, N31 INTEGER, N32 INTEGER
);
CREATE INDEX idxMisurazioniEvento ON tblMisurazioni (idEvento);

-- sub-receiver CP statistics (idEventoSub = event of type 4-6)
CREATE TABLE tblMisurazioniSub (
    idEventoSub  INTEGER,
    idEvento     INTEGER,
    idPosizione  INTEGER,
    indexSub     INTEGER,
    cpmax        REAL,
    cpmin        REAL,
    cpavg        REAL,
    cpavg2       REAL,
    cpavg8       REAL,
    cpavg16      REAL,
    cpavg32      REAL,
    cpavgcounter INTEGER,
    meastime     INTEGER
);

-- antennas (copy of dbSettings.db's list, matched by guidAntenna; LastTime decides the sync)
CREATE TABLE tblAntenne (
    idAntenna   INTEGER PRIMARY KEY,
    guidAntenna TEXT,
    codAntenna  TEXT,
    dscAntenna  TEXT,
    omni        INTEGER,
    LastTime    DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TRIGGER trgAntenneLastTime AFTER UPDATE OF codAntenna, dscAntenna, omni ON tblAntenne
BEGIN
    UPDATE tblAntenne SET LastTime = CURRENT_TIMESTAMP WHERE idAntenna = NEW.idAntenna;
END;
INSERT INTO tblAntenne VALUES (1, '6f0c1d2e-0000-4000-8000-000000000001', 'Omni0dB', 'Omni 0 dB', 1, '2019-01-01 00:00:00');

CREATE TABLE tblPuntiAntenne (
    idAntenna       INTEGER,
    guidAntenna     TEXT,
    Frequency       INTEGER,
    Offset          REAL,
    refPuntiAntenna INTEGER,
    enable          BOOLEAN
);

-- views
-- live events, for numbering
CREATE VIEW viewCOUNTEVENTI AS
SELECT idSessione, idEvento, idTipoEvento, counter FROM tblEventi WHERE eliminated = 0;

-- per event the measurement with the highest CP
-- (SQLite takes the bare columns from the row of MAX)
CREATE VIEW viewIHC AS
SELECT e.idSessione, e.idEvento AS IdEvento, e.counter AS ID, e.PointLoc_X, e.PointLoc_Y, e.eliminated,
       MAX(m.cp) AS CP, m.lac AS LAC, m.frequency AS Frequency, m.mainch AS MainCH, m.dlFreq AS DLfrequency,
       m.ulFreq AS ULfrequency, m.mcc AS MCC, m.mnc AS MNC, m.FN AS FN, m.MN AS MN, m.BER AS VER
FROM tblEventi e JOIN tblMisurazioni m ON m.idEvento = e.idEvento
GROUP BY e.idEvento;

-- as viewIHC among decoded cells only (lac > 0)
CREATE VIEW viewIHC_LAC AS
SELECT e.idSessione, e.idEvento AS IdEvento, e.counter AS ID, e.PointLoc_X, e.PointLoc_Y, e.eliminated,
       MAX(m.cp) AS CP, m.lac AS LAC, m.frequency AS Frequency, m.mainch AS MainCH, m.dlFreq AS DLfrequency,
       m.ulFreq AS ULfrequency, m.mcc AS MCC, m.mnc AS MNC, m.FN AS FN, m.MN AS MN, m.BER AS VER
FROM tblEventi e JOIN tblMisurazioni m ON m.idEvento = e.idEvento
WHERE m.lac > 0
GROUP BY e.idEvento;

-- per event and frequency the lowest VER measured (vector error, column BER)
CREATE VIEW viewIHC_MINVER AS
SELECT e.idSessione, e.idEvento AS IdEvento, e.counter AS ID, m.frequency AS Frequency, MIN(m.BER) AS VER
FROM tblEventi e JOIN tblMisurazioni m ON m.idEvento = e.idEvento
WHERE m.BER > 0 AND e.eliminated = 0
GROUP BY e.idEvento, m.frequency;

-- per event and decoded LAC the highest CP (expert report)
CREATE VIEW viewIHCExp AS
SELECT e.idSessione, e.idEvento AS IdEvento, e.counter AS ID, e.PointLoc_X, e.PointLoc_Y, e.eliminated,
       m.lac AS LAC, MAX(m.cp) AS CP
FROM tblEventi e JOIN tblMisurazioni m ON m.idEvento = e.idEvento
WHERE m.lac > 0
GROUP BY e.idEvento, m.lac;

-- sub-receiver measurements with their Sub event;
-- a sub-receiver measures power only: no decoded cell (LAC 0), its frequency is not stored
CREATE VIEW viewIHCsub AS
SELECT e.idSessione, s.idEventoSub, s.idEvento, s.indexSub, e.eliminated, e.counter AS ID, e.angle, e.idAntenna,
       e.PointLoc_X, e.PointLoc_Y, s.cpmax AS MaxCP, s.cpavg AS CPavg, s.cpmin AS MinCP, s.cpavg2 AS CPavg2,
       s.cpavg8 AS CPavg8, s.cpavg16 AS CPavg16, s.cpavg32 AS CPavg32, s.cpavgcounter AS CPavgCounter,
       s.meastime AS MeasTime, e.CenterFrequency, e.Span, e.Setup, NULL AS Frequency, 0 AS LAC
FROM tblMisurazioniSub s JOIN tblEventi e ON e.idEvento = s.idEventoSub;
