/*
 * A test class checks the SQLite schema made by the install script against the data access calls
 * the program makes. OctaDbFolder runs the script once into a new temporary folder. xUnit then
 * hands that one fixture to every test in DataAccessTests and disposes it after the last one. The
 * tests write through DALUtility and Screens.SqlIn and read the results back through tables and
 * views. Most tests pick out their own rows by the ids their inserts return, because all of them
 * share the same databases.
 */
using DataAccessLayer;
using MainSolution;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

/// <summary>
/// The two databases made by DralaDex/db/install-db.sh in a temporary DB folder.
/// </summary>
public class OctaDbFolder : IDisposable
{
    /// <summary>
    /// The GUID in "N" format gives each fixture its own folder name, so two runs never share
    /// databases.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "octadb-" + Guid.NewGuid().ToString("N"));
    public string Project => Path.Combine(Folder, "octadb.db");
    public string Settings => Path.Combine(Folder, "dbSettings.db");

    public OctaDbFolder() { Install(Folder); }

    /// <summary>
    /// CallerFilePath is filled in at compile time with the path of this source file. The two
    /// GetDirectoryName calls climb from tests/DataAccessTests.cs to the folder above tests, which
    /// holds DralaDex/db/install-db.sh, so the source tree must still be at that path when the
    /// tests run.
    /// </summary>
    public static void Install(string folder, [CallerFilePath] string here = "")
    {
        string script = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(here)), "DralaDex", "db", "install-db.sh");
        // Each argument is quoted so that paths with spaces reach the script whole.
        // UseShellExecute must be false for standard error to be redirected.
        using (Process p = Process.Start(new ProcessStartInfo("sh", "\"" + script + "\" \"" + folder + "\"") { UseShellExecute = false, RedirectStandardError = true }))
        {
            // Standard error is read to its end before WaitForExit, because waiting first could
            // block for good once the script fills the pipe.
            string err = p.StandardError.ReadToEnd();
            p.WaitForExit();
            // A non-zero exit fails the test, with the script's error output as the message.
            Assert.True(p.ExitCode == 0, err);
        }
    }

    /// <summary>
    /// The delete is recursive, so it also removes the "again" subfolder that one test creates
    /// inside the fixture folder.
    /// </summary>
    public void Dispose() { Directory.Delete(Folder, true); }
}

/// <summary>
/// IClassFixture makes xUnit build a single OctaDbFolder, pass it to each test's constructor and
/// dispose it once the class is done.
/// </summary>
public class DataAccessTests : IClassFixture<OctaDbFolder>
{
    private readonly OctaDbFolder db;
    public DataAccessTests(OctaDbFolder db) { this.db = db; }

    /// <summary>An INSERT into the project DB with the values args as @p0, @p1, …; gives the new row's id.</summary>
    private long Insert(string sql, params object[] args) => Convert.ToInt64(Screens.SqlIn(db.Project, sql + "; SELECT last_insert_rowid()", args).Rows[0][0]);

    [Fact]
    public void InstallCreatesBothDatabasesOnceAndKeepsAProjectInPlace()
    {
        // This test installs into a subfolder of its own, so the fixture's databases stay
        // untouched.
        string folder = Path.Combine(db.Folder, "again");
        OctaDbFolder.Install(folder);
        // Renaming the project file between the two runs checks that the second install treats the
        // renamed file as an existing project and does not create a new octadb.db.
        File.Move(Path.Combine(folder, "octadb.db"), Path.Combine(folder, "octadb_Test_01012019.db"));
        OctaDbFolder.Install(folder);
        // The bare file names are sorted with ordinal order, so the result does not depend on the
        // order the directory listing returns them in.
        string[] files = Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName);
        Array.Sort(files, StringComparer.Ordinal);
        Assert.Equal(new[] { "dbSettings.db", "octadb_Test_01012019.db" }, files);
    }

    [Fact]
    public void InsertReturnsItsIdAndFailuresReturnMinusOne()
    {
        using (DALUtility dal = new DALUtility())
        {
            // For an INSERT the call returns the new row's id, and two inserts in a row give
            // consecutive ids.
            long first = dal.SaveDataToDbSQLite(db.Project, "INSERT INTO tblProgetti(dscProgetto,note, azienda,utente,luogo) VALUES ('P1','','','','');");
            long second = dal.SaveDataToDbSQLite(db.Project, "INSERT INTO tblProgetti(dscProgetto,note, azienda,utente,luogo) VALUES ('P2','','','','');");
            Assert.True(first > 0);
            Assert.Equal(first + 1, second);
            Assert.Equal("P2", Screens.SqlIn(db.Project, "SELECT dscProgetto FROM tblProgetti WHERE idProgetti = @p0", second).Rows[0][0]);
            // an UPDATE succeeds with a non-negative result (UpdateDbVer), a bad statement gives -1
            Assert.True(dal.SaveDataToDbSQLite(db.Project, "UPDATE tblProgetti SET note='x' WHERE dscProgetto='P1'") >= 0);
            // A statement on an unknown table gives -1 instead of an exception, and the image
            // variant behaves the same way.
            Assert.Equal(-1, dal.SaveDataToDbSQLite(db.Project, "INSERT INTO tblNothing(a) VALUES (1)"));
            Assert.Equal(-1, dal.SaveImageDataSQLite(db.Project, "INSERT INTO tblNothing(a) VALUES (@img)", new byte[1]));
        }
        // a missing database file is an error, not a new empty file
        string missing = Path.Combine(db.Folder, "none.db");
        // The path points to a file that does not exist, and the call must fail without creating
        // that file.
        using (DALUtility dal = new DALUtility())
            Assert.Equal(-1, dal.SaveDataToDbSQLite(missing, "UPDATE tblAntenne SET omni=1"));
        Assert.False(File.Exists(missing));
    }

    [Fact]
    public void ImageRoundTripsThroughTheImgParameter()
    {
        // The bytes include 0 and 255, so any text conversion of the blob would break the
        // comparison.
        byte[] image = { 0x89, 0x50, 0x4E, 0x47, 0, 1, 2, 255 };
        using (DALUtility dal = new DALUtility())
        {
            // The byte array is bound to @img, and the returned id is used to link the map to a
            // session through tblMappeXSessioni.
            long idMappe = dal.SaveImageDataSQLite(db.Project, "INSERT INTO tblMappe(mappa,dscMappa,pathImg) VALUES (@img,'plan.png', 'Temp');", image);
            long idSessione = dal.SaveDataToDbSQLite(db.Project, "INSERT INTO tblSessioni(dscSessione,level,idProgetti,idSysApplicazione) VALUES ('S','0',1,2);");
            Screens.SqlIn(db.Project, "INSERT INTO tblMappeXSessioni(idSessione,idMappe) VALUES (@p0, @p1)", idSessione, idMappe);
            // The blob comes back as a byte[] equal to the one stored. A session with no map gives
            // null, not DBNull.
            Assert.Equal(image, (byte[])dal.GetScalarFromDbSQLite(db.Project, "SELECT DISTINCT mappa FROM tblMappe, tblMappeXSessioni WHERE tblMappe.IDMappe=tblMappeXSessioni.idMappe  AND tblMappeXSessioni.idSessione = " + idSessione));
            Assert.Null(dal.GetScalarFromDbSQLite(db.Project, "SELECT DISTINCT mappa FROM tblMappe, tblMappeXSessioni WHERE tblMappe.IDMappe=tblMappeXSessioni.idMappe  AND tblMappeXSessioni.idSessione = -5"));
        }
    }

    [Fact]
    public void StartRowsTranslationsVersionAndDefaultAntenna()
    {
        using (DALUtility dal = new DALUtility())
        {
            // SetDataTable fills the static GlobalVar.DSocta, so the test starts from an empty
            // DataSet to count exactly its two tables. It sets the field back to null afterwards,
            // because other code reads the same static field.
            GlobalVar.DSocta = new DataSet();
            dal.SetDataTable("dtTrad_Lingue", db.Project, "SELECT * FROM tblTrad_Lingue");
            dal.SetDataTable("dtTrad_Dizionario", db.Project, "SELECT * FROM tblTrad_Dizionario");
            Assert.Equal(2, GlobalVar.DSocta.Tables.Count);
            Assert.Contains(GlobalVar.DSocta.Tables["dtTrad_Lingue"].Select(), r => r["idTrad_Lingue"].ToString() == "3");
            GlobalVar.DSocta = null;

            // The version row written by the install script must match GlobalVar's major.minor, or
            // this check fails.
            Assert.Equal(GlobalVar.versionDBMajor + "." + GlobalVar.versionDBMinor,
                dal.GetScalarFromDbSQLite(db.Project, "SELECT valore FROM tblSysConfigurazioni WHERE Proprieta = 'VersioneDB'", DALUtility.eTipoParam.String_));
            // COUNT(*) comes back as a 64-bit integer, hence 5L.
            Assert.Equal(5L, dal.GetScalarFromDbSQLite(db.Project, "SELECT COUNT(*) FROM tblSysApplicazioni", DALUtility.eTipoParam.Integer, null, null));
            // A query on the settings database that matches no row gives null.
            Assert.Null(dal.GetScalarFromDbSQLite(db.Settings, "SELECT Valore FROM tblSysConfigurazioni WHERE Proprieta='none'", DALUtility.eTipoParam.STRING, null, null));

            // buttons: column 1 the app code, PRJ first; tabs as LoadTabControl queries them: column 1
            // alias, column 2 caption, Project first in every app, Collaudo listed in service mode
            DataTable apps = dal.GetTbl_From_StringSQLite(db.Project, "Select * from tblSysApplicazioni ORDER BY Sequenza");
            Assert.Equal("PRJ,IHC,FM,PM,SV", string.Join(",", Array.ConvertAll(apps.Select(), r => r[1].ToString())));
            // Both record modes are checked for every application. In each mode Project is the
            // first tab, and it always has a caption.
            foreach (GlobalVar.eRecStatus mode in new[] { GlobalVar.eRecStatus.All, GlobalVar.eRecStatus.Checked })
                foreach (DataRow app in apps.Rows)
                {
                    DataTable tabs = dal.GetTbl_From_StringSQLite(db.Project, "Select * from viewAppXControlli WHERE Codice = '" + app[1] + "' AND " + GlobalVar.fRecStatus(mode) + " ORDER BY Sequenza ASC");
                    Assert.Equal("Project", tabs.Rows[0][1]);
                    Assert.False(string.IsNullOrEmpty(tabs.Rows[0][2].ToString()));
                    if (app[1].ToString() == "PRJ")
                        Assert.Equal(mode == GlobalVar.eRecStatus.Checked, Array.Exists(tabs.Select(), r => r[1].ToString() == "Collaudo"));
                }

            foreach (string path in new[] { db.Project, db.Settings })
            {
                // With true and a placeholder text, the combo table starts with an extra row of -1
                // and that text. The next row's value column holds the first antenna code, and
                // both databases hold it.
                DataTable combo = dal.GetValuesForComboSQLite(path, "SELECT idAntenna AS ID, codAntenna FROM tblAntenne", true, "- SELECT -");
                Assert.Equal(new object[] { -1L, "- SELECT -" }, combo.Rows[0].ItemArray);
                Assert.Equal("Omni0dB", combo.Rows[1]["value"]);
            }
            // an edited antenna gets a newer LastTime (AllineamentoAntenne compares them)
            dal.SaveDataToDbSQLite(db.Settings, "update tblAntenne set dscAntenna='x' where codAntenna='Omni0dB'");
            DataTable ant = dal.GetTbl_From_StringSQLite(db.Settings, "select * from tblAntenne");
            // The edit must move LastTime forward past a fixed earlier moment.
            Assert.True(Convert.ToDateTime(ant.Rows[0]["LastTime"]) > new DateTime(2019, 1, 1));
        }
    }

    [Fact]
    public void ViewsGiveTheColumnsTheReadersUse()
    {
        using (DALUtility dal = new DALUtility())
        {
            // A new session keeps every view query below limited to rows this test inserts.
            long s = dal.SaveDataToDbSQLite(db.Project, "INSERT INTO tblSessioni(dscSessione,level,idProgetti,idSysApplicazione) VALUES ('V','0',1,2);");
            string ev = "INSERT INTO tblEventi(idTipoEvento, counter, idCPBandwidth, idSessione, idAntenna, guidAntenna, refPuntiAntenna, Span, CenterFrequency, angle, posHAntenna, PointLoc_X, PointLoc_Y, PointDim, PointColor, Setup) VALUES ";
            // Insert adds last_insert_rowid to the statement, so it returns the event id. e1 and
            // e2 are type-1 points at (10,20) and (30,40). The type-4 sub event has angle 90 and
            // PointDim 0.
            long e1 = Insert(ev + "(1, 0, 3, @p0, 1, '', -1, 1000000, 392512500, -1, 0, 10, 20, 8, 'Red', 'A:30;')", s);
            long e2 = Insert(ev + "(1, 0, 3, @p0, 1, '', -1, 1000000, 392512500, -1, 0, 30, 40, 8, 'Red', 'A:30;')", s);
            long sub = Insert(ev + "(4, 1, 3, @p0, 1, '', -1, 1000000, 392512500, 90, 0, 10, 20, 0, 'Red', 'A:30;')", s);
            // e1: a decoded cell (full insert) and a stronger undecoded carrier (short insert); e2: short inserts only
            Screens.SqlIn(db.Project, "INSERT INTO tblMisurazioni(idEvento,idPosizione,frequency,cp,dlFreq,ulFreq,mnc,mainch,mcc,lac,FN,MN,BER) VALUES (@p0, -1, 392512500, -70.5, 392512500, 382512500, 1, 3700, 222, 1001, 5, 7, 2.5)", e1);
            Screens.SqlIn(db.Project, "INSERT INTO tblMisurazioni(idEvento,idPosizione,frequency,cp,dlFreq,ulFreq,mnc,mainch,mcc,lac,FN,MN,BER) VALUES (@p0, -1, 392512500, -75.0, 392512500, 382512500, 1, 3700, 222, 1001, 5, 7, 1.5)", e1);
            Screens.SqlIn(db.Project, "INSERT INTO tblMisurazioni(idEvento,idPosizione,frequency,cp,BER) VALUES (@p0, -1, 392537500, -60.00,0.00)", e1);
            Screens.SqlIn(db.Project, "INSERT INTO tblMisurazioni(idEvento,idPosizione,frequency,cp,BER) VALUES (@p0, -1, 392537500, -80.00,0.00)", e2);
            Screens.SqlIn(db.Project, "INSERT INTO tblMisurazioniSub(idEventoSub,idEvento,idPosizione,indexSub,cpmax,cpmin,cpavg,cpavg2,cpavg8,cpavg16,cpavg32,cpavgcounter,meastime) VALUES (@p0, @p1, -1, 1, -50.00,-60.00,-55.00,-55.00,-55.00,-55.00,-55.00,12,2)", sub, e1);

            // counters 0 are renumbered from viewCOUNTEVENTI (UpdateCounterEventi), which runs UPDATEs through GetTbl_From_StringSQLite
            DataTable count = dal.GetTbl_From_StringSQLite(db.Project, "select * from viewCOUNTEVENTI where idSessione = " + s + " ORDER BY idEvento");
            // All three events start with counter 0.
            Assert.Equal(3, count.Rows.Count);
            Assert.Equal(0, Convert.ToUInt16(count.Rows[0]["counter"]));
            int n = 1;
            // The counters are renumbered in idEvento order, so e1 becomes 1, e2 becomes 2 and the
            // sub event becomes 3.
            foreach (DataRow r in count.Rows)
                dal.GetTbl_From_StringSQLite(db.Project, "update tblEventi set counter = " + n++ + " where idEvento = " + Convert.ToInt64(r["idEvento"]));
            // Only e1 and e2 have a type below 4.
            Assert.Equal(2, dal.GetTbl_From_StringSQLite(db.Project, "SELECT * FROM viewCOUNTEVENTI WHERE idSessione = " + s + " and idTipoEvento<4").Rows.Count);

            DataTable ihc = dal.GetTbl_From_StringSQLite(db.Project, "SELECT * FROM viewIHC WHERE idSessione = " + s + " AND PointLoc_X>0 AND PointLoc_Y>0 AND eliminated = 0 ORDER BY IdEvento DESC");
            // viewIHC gives one row per point event, and its ID column shows the counter. With
            // descending order e2 comes first: ID 2, CP -80, X 30, and LAC 0 because its only row
            // was a short insert without lac.
            Assert.Equal(2, ihc.Rows.Count);
            Assert.Equal(new object[] { 2, -80.0, 0, 30 }, new object[] { Convert.ToInt32(ihc.Rows[0]["ID"]), Convert.ToDouble(ihc.Rows[0]["CP"]), Convert.ToInt32(ihc.Rows[0]["LAC"]), Convert.ToInt32(ihc.Rows[0]["PointLoc_X"]) });
            // For e1 the undecoded -60 carrier beats the decoded -70.5 cell, so viewIHC takes the
            // highest cp whether or not a cell was decoded.
            Assert.Equal(-60.0, Convert.ToDouble(ihc.Rows[1]["CP"]));

            DataTable lac = dal.GetTbl_From_StringSQLite(db.Project, "SELECT * FROM viewIHC_LAC WHERE idSessione = " + s + " AND PointLoc_X>0 AND PointLoc_Y>0 AND eliminated = 0 ORDER BY IdEvento DESC");
            // viewIHC_LAC counts only rows with cell data. That leaves e1 alone, with the stronger
            // of its two decoded rows: CP -70.5, LAC 1001, MainCH 3700.
            Assert.Equal(1, lac.Rows.Count);
            foreach (string c in new[] { "MainCH", "DLfrequency", "ULfrequency", "MCC", "MNC", "FN", "MN", "VER", "Frequency" })
                Assert.True(lac.Columns.Contains(c), c);
            Assert.Equal(new object[] { 1, -70.5, 1001, 3700 }, new object[] { Convert.ToInt32(lac.Rows[0]["ID"]), Convert.ToDouble(lac.Rows[0]["CP"]), Convert.ToInt32(lac.Rows[0]["LAC"]), Convert.ToInt32(lac.Rows[0]["MainCH"]) });

            DataTable ver = dal.GetTbl_From_StringSQLite(db.Project, "SELECT * FROM viewIHC_MINVER WHERE idSessione = " + s + " AND (VER >0) order by  ID DESC ,VER ASC,Frequency ASC");
            // Rows with BER 0 are removed by VER>0. Sorting by VER puts the -75 row (BER 1.5)
            // ahead of the -70.5 row (BER 2.5).
            Assert.Equal(1.5, Convert.ToDouble(ver.Rows[0]["VER"]));
            // The frequency reads back as text without a decimal part.
            Assert.Equal("392512500", ver.Rows[0]["Frequency"].ToString());

            DataTable sb = dal.GetTbl_From_StringSQLite(db.Project, "SELECT * FROM viewIHCsub WHERE idSessione =  " + s + " and indexSub = 1 and eliminated = 0 ORDER BY idEventoSub DESC");
            // viewIHCsub maps cpmax, cpavg and cpmin to MaxCP, CPavg and MinCP. It takes angle 90
            // and antenna 1 from the sub event, and gives LAC 0 because no cell data was stored
            // for it.
            Assert.Equal(new object[] { 90, -50.0, -55.0, -60.0, 1L, 0 }, new object[] { Convert.ToInt32(sb.Rows[0]["angle"]), Convert.ToDouble(sb.Rows[0]["MaxCP"]), Convert.ToDouble(sb.Rows[0]["CPavg"]), Convert.ToDouble(sb.Rows[0]["MinCP"]), Convert.ToInt64(sb.Rows[0]["idAntenna"]), Convert.ToInt32(sb.Rows[0]["LAC"]) });
            Assert.Equal("392512500", sb.Rows[0]["CenterFrequency"].ToString());
        }
    }
}
