-- dbSettings.db: global presets and the shared antenna
-- list (master copy; the project databases hold copies matched by guidAntenna).

CREATE TABLE tblSysConfigurazioni (
    TipoOggetto TEXT,
    IDOggetti   INTEGER,
    Proprieta   TEXT,
    Valore      TEXT,
    Utente      TEXT
);

-- idAntennaOld/guidPrj: antenna and project it was copied from (AddAntennaToDBsettings)
CREATE TABLE tblAntenne (
    idAntenna    INTEGER PRIMARY KEY,
    guidAntenna  TEXT,
    codAntenna   TEXT,
    dscAntenna   TEXT,
    omni         INTEGER,
    LastTime     DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    idAntennaOld INTEGER,
    guidPrj      TEXT
);
CREATE TRIGGER trgAntenneLastTime AFTER UPDATE OF codAntenna, dscAntenna, omni ON tblAntenne
BEGIN
    UPDATE tblAntenne SET LastTime = CURRENT_TIMESTAMP WHERE idAntenna = NEW.idAntenna;
END;
INSERT INTO tblAntenne (idAntenna, guidAntenna, codAntenna, dscAntenna, omni, LastTime)
VALUES (1, '6f0c1d2e-0000-4000-8000-000000000001', 'Omni0dB', 'Omni 0 dB', 1, '2019-01-01 00:00:00');

CREATE TABLE tblPuntiAntenne (
    idAntenna       INTEGER,
    guidAntenna     TEXT,
    Frequency       INTEGER,
    Offset          REAL,
    refPuntiAntenna INTEGER,
    enable          BOOLEAN
);

-- Global preset 0 (Preset1), loaded when a project is opened: TETRA sweep in threshold mode
-- (Sweep_Mode.Thr = 1) with a threshold of -100 dBm. Every other setting has no row, so the
-- program's start value (the default of LoadDBSettingsGlobalPreset) applies.
INSERT INTO tblSysConfigurazioni (TipoOggetto, IDOggetti, Proprieta, Valore) VALUES ('Setup_TETRA', 1, 'CH_TetraMode_0', '1');
INSERT INTO tblSysConfigurazioni (TipoOggetto, IDOggetti, Proprieta, Valore) VALUES ('Setup_TETRA', 1, 'SogliaSearch_0', '-100');
