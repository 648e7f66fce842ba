/*
 * Keeps the SQLite project databases and the shared settings database in step. At start-up
 * UpdateDB reads the stored version of each listed project, backs the project up once, and runs
 * the numbered .sql files from the Script folder through UpadateDBWCurScript, which raises the
 * stored version after each committed script. InitGuidProject and AllineamentoAntenne give
 * antennas GUIDs and copy antennas and their points between a project and the settings database,
 * matched by GUID and, in AllineamentoAntenne, by LastTime. AllineamentoAntenne and
 * AddAntennaToDBsettings work on the project at MainSolution.GlobalVar._idxDBlist, so that index
 * must point at the intended project; InitGuidProject moves it across every project and puts it
 * back. The remaining methods read and write preset and configuration values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;

namespace DralaDex
{
    public partial class fMain : Form
    {
        #region APERTURA e CLOSING DELL'APPLICATIVO

        /// <summary>
        /// Returns false only when the Script folder is missing or a project's stored version is
        /// above 1.23. A project whose version can't be read stops the loop but leaves the result
        /// true, and any exception is logged and the result returned as it stood.
        /// </summary>
        private bool UpdateDB()
        {
            bool _DBOk = true;
            // Refresh repaints the label at once, because the script runs below keep the UI thread
            // busy until they finish.
            lbPrjName.Text = Traduci("Check DataBase version..", "msg_0101");
            lbPrjName.Refresh();




            string path = "";

            try
            {
                path = Application.StartupPath + "\\Script";

                // Without the folder no script can run, so the method stops before reading any
                // project and sets VeDB and a reinstall message.
                if (!Directory.Exists(Application.StartupPath + "\\Script"))
                {
                    _DBOk = false;
                    VeDB = true;
                    ErrMsg = "Project Script not found!Please reinstall the software.";
                    return _DBOk;
                }
                // GetFiles returns full paths of one folder, so ordering them orders by file name.
                // A zero-padded six-digit version prefix therefore sorts oldest first, e.g. 001020
                // before 001021.
                string[] scriptFiles=Directory.GetFiles(Application.StartupPath + "\\Script");
                var sortedScripts = scriptFiles.OrderBy(file => file);

                //leggo tutti i DB e le versioni e le aggiorno in base alla versione Ocata in uso
                bool _forceMosUpd = false;
                // DBlist.Count is read again on each pass because a project whose backup fails is
                // removed from the list inside the loop.
                for (int ik = 0; ik < MainSolution.GlobalVar.DBlist.Count; ik++)
                {
                    bool backupdone = false;
                    // A part holds -1 when it could not be read; see GetDBVerFromDB.
                    MainSolution.GlobalVar.dbVer _dbV=GetDBVerFromDB(ik);
                    // Versions above 1.23 come from newer software: 1.24 or 2.0 both match. The
                    // break leaves every remaining project unchecked and not updated.
                    if ((_dbV._Major == 1 && _dbV._Minor > 23) ||
                        (_dbV._Major > 1))
                    {
                        _DBOk = false;
                        VeDB = true;
                        ErrMsg = "Project " + MainSolution.GlobalVar.DBlist[ik]._path + " is newer. Please install new software version or remove the Project.";
                        break;
                    }
                    // An unreadable version also ends the loop, but here the result stays true and
                    // no message is set; only a log line records it.
                    if (_dbV._Major==-1||_dbV._Minor==-1)
                    {
                        string msgbuffer = "ctlLogin - CheckDBVer: versione db non disponibile";
                        Log(msgbuffer, "Login");
                        break;
                    }
                    // sortedScripts is a deferred LINQ query, so the sort runs again for each
                    // project; the file list itself is the one read above.
                    foreach (string sqlfile in sortedScripts)
                    {

                        string filename = Path.GetFileName(sqlfile);
                        // The extension check is case-sensitive, so a file ending in .SQL is
                        // skipped.
                        if (Path.GetExtension(filename) == ".sql")
                        {
                            MainSolution.GlobalVar.dbVer _dbVS = GetDBVerFromFile(filename);
                            // A script applies when its major or its minor part is above the
                            // project's: with the project at 1.20, 001021 (1.21) runs and 001020
                            // (1.20) is skipped. As _dbV is raised after each script that commits,
                            // a file already applied in this pass no longer qualifies.
                            if ((_dbV._Major < _dbVS._Major) ||
                                (_dbV._Minor < _dbVS._Minor) )
                            {
                               
                                
                            }
                            else continue;

                            //SE LA VERSIONE DELLO SCRIPT è SUP QUELLA DEL DB-> eseguo script con backup del db
                            //faccio backup solo del progetto con cui si vuole fare update
                            if (!backupdone)
                            {
                                // The backup is made once per project, just before its first
                                // qualifying script, so a project with no script to run is never
                                // backed up.
                                if (BackupSingleDB(Path.GetFileName(MainSolution.GlobalVar.DBlist[ik]._path)))
                                    backupdone = true;
                                else
                                {
                                    //mostro messaggio di errore -> in veritò non faccio nessun aggiornamento del db
                                    MessageBox.Show(Traduci("Bakup Error, Project ", "msg_0052") + MainSolution.GlobalVar.DBlist[ik]._path + " "+ Traduci(" not aligned! Removed from Project List", "msg_0053"));
                                    // Without a backup the project is dropped from DBlist, and
                                    // ik-- makes the next pass read the project that moved into
                                    // this slot.
                                    MainSolution.GlobalVar.DBlist.Remove(MainSolution.GlobalVar.DBlist[ik]);
                                    ik--;

                                    // Leaving the script loop here means none of this project's
                                    // scripts run.
                                    break;
                                    
                                }



                            }

                            // _dbV goes by ref so a committed script raises the version the next
                            // file is compared with; _dbVS carries the script's own version to be
                            // stored.
                            _forceMosUpd = UpadateDBWCurScript(ik, sqlfile, filename, ref _dbV, ref _dbVS);


                           




                        }
                    }

                    

                }
                

            }
            catch (Exception ex)
            {
                // Any exception lands here, including one from reading a script file, and ends the
                // update of every remaining project.
                string msg = "ctlLogin CheckDBVer: " + ex.Message;
                Log(msg, "Main");
            }
            return _DBOk;
        }

        /// <summary>
        /// ritorna true se deve aggiornare la antenna/MOS -update db
        /// </summary>
        /// <param name="idxDB"></param>
        /// <param name="_f"></param>
        /// <param name="_fname"></param>
        /// <param name="_dbV"></param>
        /// <param name="_dbVS"></param>
        /// <returns></returns>
        private bool UpadateDBWCurScript(int idxDB, string _f,string _fname, ref MainSolution.GlobalVar.dbVer _dbV, ref MainSolution.GlobalVar.dbVer _dbVS)
        {
            // Runs one script file against project idxDB inside a single transaction. On success
            // it writes the script's version into the project and into _dbV. It returns true only
            // when the script did not apply: the transaction was rolled back or the project did
            // not open.
            bool aggMOS = false;
            // The file is read before the try below, so a read failure is not logged in this
            // method but goes up to UpdateDB's handler.
            string script = File.ReadAllText(_f);
            try
            {

                //Verifico se ho dati negli script da caricare
                if (!string.IsNullOrEmpty(script))
                {
                    // Split script on GO command
                    IEnumerable<string> commandStrings = Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);

                    // Each script gets a connection of its own, so it commits or rolls back as a
                    // unit.
                    using (var cnn = new SQLiteConnection("Data Source =" + MainSolution.GlobalVar.DBlist[idxDB]._path))
                    {
                        cnn.Open();
                        // SQLite keeps one transaction per connection, so every command run on cnn
                        // below belongs to it; one failing command undoes all earlier commands of
                        // the same script.
                        using (var transaction = cnn.BeginTransaction())
                        {
                            try
                            {
                                // Pieces come from splitting on lines that hold only GO, in any
                                // case and with blanks around it: "CREATE TABLE a(x);", a line
                                // "GO", then "INSERT INTO a VALUES(1);" gives two commands.
                                foreach (string commandString in commandStrings)
                                {
                                    // Blank pieces, such as the text after a final GO, are skipped
                                    // rather than sent.
                                    if (commandString.Trim() != "")
                                    {
                                        using (var command = new SQLiteCommand(commandString, cnn))
                                        {
                                                command.ExecuteNonQuery();
                                        }
                                    }
                                }

                                // The version is stored only after the commit, through UpdateDbVer
                                // on a separate connection. If that write fails, the script's
                                // changes stay committed while the stored and in-memory versions
                                // keep their old value.
                                transaction.Commit();
                                //... COMMITTA tutti gli aggiornamenti del DB 
                                //... AGGIORNO VERSIONE DEL DB
                                if (UpdateDbVer(_dbVS._Major, _dbVS._Minor, idxDB) < 0)
                                {
                                    // UpdateDbVer returns the DAL's result; a value below zero is
                                    // taken as a failed write.
                                    string msgbuffer = "ctlLogin - UpadateDBWCurScript: aggiornamento chiave VersioneDB non riuscita" + "\n" + " Script "+_fname + " Eseguito";
                                    Log(msgbuffer, "Main");
                                }
                                else
                                {
                                    //aggiorno anche la versione in memoria
                                    _dbV._Major = _dbVS._Major;
                                    // Raising _dbV here is what makes UpdateDB skip files up to
                                    // this version for the rest of this project's pass.
                                    _dbV._Minor = _dbVS._Minor;

                                    string msgbuffer = "ctlLogin - UpadateDBWCurScript: aggiornamento versione riuscita" + "\n" + " Script " + _fname;
                                    Log(msgbuffer, "Main");
                                }
                            }

                            catch (Exception ex)
                            {
                                // Rollback undoes every command of this script that already ran;
                                // the finally still closes the connection before true is returned.
                                transaction.Rollback();
                                string msgbuffer = "ctlLogin - UpadateDBWCurScript Transaction Rollback" + "\n" + " Script " + _fname+ " - "+ex.Message;
                                Log(msgbuffer, "Main");
                                return true;
                            }
                            finally
                            {
                                cnn.Close();
                            }
                        }
                    }
                }
                else
                {
                    // An empty file changes nothing, stores no version and returns false.
                    string msgbuffer = "ctlLogin - UpadateDBWCurScript: aggiornamento versione non riuscita" + "\n" + " Script " + _fname;
                    Log(msgbuffer, "Main");
                }
            }
            catch (Exception ex)
            {
                // The project could not be opened, so nothing of the script ran, as after a rollback.
                string msgbuffer = "ctlLogin - UpadateDBWCurScript" + "\n" + " Script " + _fname + " - " + ex.Message;
                Log(msgbuffer, "Main");
                aggMOS = true;
            }

            return aggMOS;
        }

        /// <summary>
        /// Reads the value stored as "major.minor" under VersioneDB: "1.23" gives 1 and 23. A
        /// missing row, a value without a dot, a non-number or a part beyond the Int16 range throws
        /// inside the try and is swallowed, leaving -1 in every part not yet parsed; "1.x" gives
        /// major 1 and minor -1.
        /// </summary>
        private MainSolution.GlobalVar.dbVer GetDBVerFromDB(int idx)
        {
           MainSolution.GlobalVar.dbVer dbv;dbv._Major = -1;dbv._Minor = -1;
            try
            {

                
                using (DataAccessLayer.DALUtility DAL = new DataAccessLayer.DALUtility())
                {
                    string dbver = (string)DAL.GetScalarFromDbSQLite(MainSolution.GlobalVar.DBlist[idx]._path, "SELECT valore FROM tblSysConfigurazioni WHERE Proprieta = 'VersioneDB'", DataAccessLayer.DALUtility.eTipoParam.String_);
                    // Split the string into major and minor versions
                    string[] parts = dbver.Split('.');
                    // Combine the major and minor versions into a single integer
                     dbv._Major = Convert.ToInt16(parts[0]);
                    dbv._Minor= Convert.ToInt16(parts[1]);

                }

            }
            catch (Exception)
            { }
            return dbv;
        }
        /// <summary>
        /// Takes the version from the first six characters of the file name, three for major and
        /// three for minor: "001024_x.sql" gives 1 and 24. Shorter names or non-digits there leave
        /// -1 in the parts not parsed; with both parts -1 the file never qualifies in UpdateDB
        /// against a project at 0.0 or above.
        /// </summary>
        private MainSolution.GlobalVar.dbVer GetDBVerFromFile(string _s)
        {

            MainSolution.GlobalVar.dbVer dbv; dbv._Major = -1; dbv._Minor = -1;
            try
            {




                // Extract the major and minor version numbers from the file name
                string majorString = _s.Substring(0, 3);
                string minorString = _s.Substring(3, 3);

                // Convert the major and minor version strings to integers
                dbv._Major = Convert.ToInt16(majorString);
                dbv._Minor= Convert.ToInt16(minorString);



                

        }
            catch (Exception)
            { }
            return dbv;
    }

        /// <summary>
        /// Stores the version as unpadded text "major.minor": 1 and 24 become "1.24", the form
        /// GetDBVerFromDB splits again. Exceptions from the DAL are not caught here and reach the
        /// caller.
        /// </summary>
        private int UpdateDbVer(int _maj, int _min, int idxDB)
        {
            int res = -1;
            using (DataAccessLayer.DALUtility DAL = new DataAccessLayer.DALUtility())
            {
                res = Convert.ToInt32(DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[idxDB]._path, "UPDATE tblSysConfigurazioni SET valore = '" + _maj.ToString() + "." + _min.ToString() + "' WHERE Proprieta = 'VersioneDB'"));
            }
            return res;
        }
       

        #endregion




        #region INIZIALIZZAZIONE
        /// <summary>
        /// Two-way merge of antennas between the current project and the settings database, matched
        /// by guidAntenna. An antenna missing on one side is inserted there with its points; on a
        /// match LastTime decides: a newer project antenna is written over the settings copy, a
        /// newer settings antenna is only reported by code in InfoAntenneUpdate. Nothing runs in a
        /// transaction, so one exception ends the merge and keeps the writes already made.
        /// </summary>
        public void AllineamentoAntenne()
        {
          
            try
            {
                // Cleared on each call so it lists only the antennas found newer in settings
                // during this one.
                MainSolution.GlobalVar.InfoAntenneUpdate = "";
                using (DataAccessLayer.DALUtility DAL = new DataAccessLayer.DALUtility())
                {
                    // Antennas with an empty GUID take no part in the merge on either side.
                    string sstr = "select * from tblAntenne where guidAntenna!=''";
                    // Despite the names, tblDBset is read from the project and tblPrj from the
                    // settings database. Both are snapshots taken before any write, so rows the
                    // first loop adds are not seen by the second.
                    DataTable tblDBset= DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);
                    DataTable tblPrj = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                   
                    foreach (DataRow dr in tblPrj.Rows)
                    {
                        string _guidAntenna= dr["guidAntenna"].ToString();
                        string _codAntenna = dr["codAntenna"].ToString();
                        string _dscAntenna = dr["dscAntenna"].ToString();
                        string _omni = dr["omni"].ToString();
                       
                        // LIKE with % on both sides matches the GUID as a substring, not only as
                        // an exact value.
                        DataRow[] result = tblDBset.Select(string.Format("guidAntenna LIKE '%{0}%'", _guidAntenna));
                        if (result.Count() == 0)//aggiungo questa nouvo antenna al database
                        {
                            // res, the DAL's value for this insert, is used below as idAntenna of
                            // the copied points.
                            sstr = "INSERT INTO tblAntenne (guidAntenna,codAntenna,dscAntenna,omni) VALUES ('" + SqlText(_guidAntenna) + "', '" + SqlText(_codAntenna) + "', '" + SqlText(_dscAntenna) + "', " + _omni + ");";
                            long res = DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);

                            // Only enabled settings points are copied into the project.
                            sstr = "select * from tblPuntiAntenne where guidAntenna='" + SqlText(_guidAntenna.ToString()) + "' and enable=True";
                            DataTable tblPAP = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                            if (tblPAP.Rows.Count > 0)
                            {
                                // All copied points share one new refPuntiAntenna: the project's
                                // highest plus one, e.g. 8 when the highest is 7, or 1 when the
                                // table is empty. The loop reads just the first row of the
                                // descending list.
                                long refPuntiAntenna = 1;
                                sstr = "select refPuntiAntenna from tblPuntiAntenne order by refPuntiAntenna DESC";
                                DataTable tblRfPA = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);
                                foreach (DataRow drr in tblRfPA.Rows)
                                {
                                    refPuntiAntenna = Convert.ToInt64(drr["refPuntiAntenna"]) + 1;break;
                                }

                                foreach (DataRow SelectedRow in tblPAP.Rows)
                                {
                                    long _frequency = Convert.ToInt64(SelectedRow["Frequency"].ToString());
                                    double _offset = Convert.ToDouble(SelectedRow["Offset"].ToString());

                                  

                                    // Offsets are written with the invariant culture so the
                                    // decimal separator is a dot whatever the user's locale.
                                    sstr = "INSERT INTO tblPuntiAntenne (idAntenna,Frequency,Offset,guidAntenna,refPuntiAntenna,enable) VALUES (" + res.ToString()+ ", " + _frequency + ", " + _offset.ToString(CultureInfo.InvariantCulture) + ", '" + SqlText(_guidAntenna) + "'," + refPuntiAntenna.ToString() + " , True);";
                                    DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);
                                    
                                }
                            }
                           
                        }
                        else//verifico le modifiche
                        {
                            // An older project LastTime means the settings copy changed later. The
                            // project row is left as is; only the antenna code is added to the
                            // comma list, e.g. "A1" then "A1,A2".
                            DateTime pDrLastTime = Convert.ToDateTime(dr["LastTime"]);
                            DateTime dbDrLastTime = Convert.ToDateTime(result[0]["LastTime"]);
                            if (dbDrLastTime < pDrLastTime )
                            {
                                //la antenna sul progetto è stata modificata 
                                if (MainSolution.GlobalVar.InfoAntenneUpdate.Length > 0) MainSolution.GlobalVar.InfoAntenneUpdate += "," + _codAntenna;
                                else MainSolution.GlobalVar.InfoAntenneUpdate += _codAntenna;

                            }

                        }
                    }

                        // Second pass, the other direction: project antennas missing from settings
                        // are added there, and those newer in the project replace the settings
                        // copy.
                        foreach (DataRow drr in tblDBset.Rows)
                        {
                            string _guidAntenna = drr["guidAntenna"].ToString();
                            string _codAntenna = drr["codAntenna"].ToString();
                            string _dscAntenna = drr["dscAntenna"].ToString();
                            string _omni = drr["omni"].ToString();

                            DataRow[] result = tblPrj.Select(string.Format("guidAntenna LIKE '%{0}%'", _guidAntenna));
                            if (result.Count() == 0)//aggiungo questa nouvo antenna al database
                            {
                                sstr = "INSERT INTO tblAntenne (guidAntenna,codAntenna,dscAntenna,omni) VALUES ('" + SqlText(_guidAntenna) + "', '" + SqlText(_codAntenna) + "', '" + SqlText(_dscAntenna) + "', " + _omni + ");";
                                long res = DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);

                                // Unlike the first pass, this copies all project points of the
                                // antenna, enabled or not, and marks each one enabled in settings.
                                sstr = "select * from tblPuntiAntenne where guidAntenna='" + SqlText(_guidAntenna) + "'";
                                DataTable tblPAP = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);
                                if (tblPAP.Rows.Count > 0)
                                {
                                    // Same numbering as above, but from the settings table: its
                                    // highest refPuntiAntenna plus one, or 1 when empty.
                                    long refPuntiAntenna = 1;
                                    sstr = "select refPuntiAntenna from tblPuntiAntenne order by refPuntiAntenna DESC";
                                    DataTable tblRfPAP = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                                    foreach (DataRow drrR in tblRfPAP.Rows)
                                    {
                                        refPuntiAntenna = Convert.ToInt64( drrR["refPuntiAntenna"]) + 1;break;
                                    }

                                    foreach (DataRow SelectedRow in tblPAP.Rows)
                                    {
                                        long _frequency = Convert.ToInt64(SelectedRow["Frequency"].ToString());
                                        double _offset = Convert.ToDouble(SelectedRow["Offset"].ToString());


                                        sstr = "INSERT INTO tblPuntiAntenne (idAntenna,Frequency,Offset,guidAntenna,refPuntiAntenna,enable) VALUES (" + res.ToString() + ", " + _frequency + ", " + _offset.ToString(CultureInfo.InvariantCulture) + ", '" + SqlText(_guidAntenna) + "'," + refPuntiAntenna.ToString() + " , True);";
                                        DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                                        
                                    }
                                }

                            }
                            else//verifico le modifiche
                            {
                                DateTime pDrLastTime = Convert.ToDateTime(drr["LastTime"]);
                                DateTime dbDrLastTime = Convert.ToDateTime(result[0]["LastTime"]);
                                // The settings row is updated in place by GUID, so its idAntenna
                                // stays and is reused for the new points.
                                if (pDrLastTime > dbDrLastTime )
                                {
                                    //la antenna sul progetto è stata modificata -> aggiorniamo la antenna nel progetto
                                    sstr = "update tblAntenne set codAntenna='" + SqlText(_codAntenna) + "' ,dscAntenna='" + SqlText(_dscAntenna) + "',omni=" + _omni + "  where guidAntenna='" + SqlText(_guidAntenna) + "'";
                                    DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);

                                    //aggiorno anche il restporte antenna
                                    //prima metto enable off a tutti i punti della antenna
                                    sstr = "update tblPuntiAntenne set enable=False where guidAntenna='" + SqlText(_guidAntenna) + "'";
                                    DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                                    // Only enabled project points are read; they are buffered in
                                    // arrays and then written under one new refPuntiAntenna.
                                    sstr = "select * from tblPuntiAntenne where guidAntenna='" + SqlText(_guidAntenna) + "' and enable=True";
                                    DataTable tblPAP = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);
                                    long[] _frequencies = new long[tblPAP.Rows.Count];
                                    double[] _offsets = new double[tblPAP.Rows.Count];
                                    int i = 0;
                                    foreach (DataRow SelectedRow in tblPAP.Rows)
                                    {
                                        _frequencies[i] = Convert.ToInt64(SelectedRow["Frequency"]);
                                        _offsets[i] = Convert.ToDouble(SelectedRow["Offset"]);
                                        i++;
                                    }

                                    long refPuntiAntenna = 1;
                                    sstr = "select refPuntiAntenna from tblPuntiAntenne order by refPuntiAntenna DESC";
                                    DataTable tblRfPAP = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                                    foreach (DataRow drrrR in tblRfPAP.Rows)
                                    {
                                        refPuntiAntenna = Convert.ToInt64(drrrR["refPuntiAntenna"]) + 1;break;
                                    }

                                    for (int j=0;j<_frequencies.Length;j++)
                                    {
                                        // Here the offset is rounded to two decimals, e.g. 1.234
                                        // is written as 1.23, while the other inserts write the
                                        // full value.
                                        sstr = "INSERT INTO tblPuntiAntenne(idAntenna,guidAntenna,Frequency,Offset,refPuntiAntenna,enable) VALUES (" + result[0]["idAntenna"].ToString() + ", '" + SqlText(_guidAntenna) + "', " + _frequencies[j].ToString()+ "," + _offsets[j].ToString("0.00", CultureInfo.InvariantCulture) + "," + refPuntiAntenna.ToString() + " , True);";
                                        DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                                    }

                                }

                            }


                        }


                }
            }
            catch (Exception ex)
            {
                // Message and stack trace go to the Main log; the caller gets no error.
                string msg = "main (AllineamentoAntenne): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }
        }

        /// <summary>
        /// crea history e misure dal nome dei DB presenti nella folder dei project (compatibilmente col vecchio sistema = UNA PROJECT PER DB)
        /// </summary>
        private void InitGuidProject()
        {
            // The current project index is saved because the loop moves it to each project in
            // turn; the finally puts it back.
            int savedIdxDBlist = MainSolution.GlobalVar._idxDBlist;
            try
            {
                for (int i = 0; i < MainSolution.GlobalVar.DBlist.Count; i++)
                {

                    // Set first because the project paths below and AddAntennaToDBsettings read
                    // the project through this index.
                    MainSolution.GlobalVar._idxDBlist = i;

                    string _guidProject = (string)GetSQLConfigurazioni("Sys", "guidPrj", 0, "", MainSolution.GlobalVar.eParamType.String_, "");

                    // Projects that already hold a guidPrj are skipped entirely. The guidPrj is
                    // stored before the antennas are processed, so a project whose antenna pass
                    // throws already has one when this method runs again.
                    if (_guidProject.Length == 0)
                    {
                        _guidProject = Guid.NewGuid().ToString();
                        SetSQLConfigurazioni("Sys", "guidPrj", _guidProject, 0, "", MainSolution.GlobalVar.eParamType.String_, "");

                        //metto guidAntenna a tutte le antenne presenti nel progetto
                        using (DataAccessLayer.DALUtility DAL = new DataAccessLayer.DALUtility())
                        {
                            
                            string sstr = "select * from tblAntenne";
                            DataTable tblAntenne = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);
                            foreach (DataRow dr in tblAntenne.Rows)
                            {

                                    // Ids are read as Int16, so an id above 32767 throws, and the
                                    // single catch below ends the loop over all remaining
                                    // projects.
                                    int idAntennaOld = Convert.ToInt16(dr["idAntenna"]);
                                    string _guidAntenna = dr["guidAntenna"].ToString();
                                    string _codAntenna = dr["codAntenna"].ToString();
                                    string _dscAntenna = dr["dscAntenna"].ToString();
                                    bool _omni = Convert.ToBoolean(dr["omni"]);
                                    
                                    int idAntennaNew = 0;
                                    string GuidAntenna = "";
                                    long newREFpuntiAntenna = -1;
                                    // Without a GUID the antenna gets a new one and is copied with
                                    // its enabled points into settings.
                                    if (_guidAntenna == "")//SONO DENTRO UN PROGETTO VECCHIO O CHE HA SUBITO MODIFICHE 
                                    {
                                        
                                        GuidAntenna = (Guid.NewGuid().ToString());

                                        newREFpuntiAntenna = AddAntennaToDBsettings(_guidProject, idAntennaOld, GuidAntenna, _codAntenna, _dscAntenna, _omni, ref idAntennaNew);
                                    }

                                    else
                                    {
                                        GuidAntenna = _guidAntenna;
                                        //prima verifico che non esista già nel DBinterno una antenna con questo GUID 
                                        sstr = "select * from tblAntenne where guidAntenna='" + SqlText(GuidAntenna.ToString()) + "'";
                                        DataTable tblIntAntenne = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                                        if (tblIntAntenne.Rows.Count > 0)//se esiste la antenna in DbInterno
                                        {
                                            
                                            idAntennaNew = Convert.ToInt16(tblIntAntenne.Rows[0]["idAntenna"]);
                                            //verifico che i parametri siano gli stessi
                                            sstr = "select * from tblPuntiAntenne where idAntenna=" + idAntennaNew.ToString()+" and enable=True";
                                            tblIntAntenne = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);

                                            sstr = "select * from tblPuntiAntenne where idAntenna=" + idAntennaOld.ToString() + " and enable=True";
                                            DataTable tblPrjAntenne = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);

                                            // When settings has no enabled points for the antenna,
                                            // nothing is compared or copied and newREFpuntiAntenna
                                            // stays -1.
                                            if (tblIntAntenne.Rows.Count > 0)
                                            {
                                                //verifico che il loro contenuto sia lo stesso
                                                bool ok = true;
                                                // Rows are paired by position in the order the
                                                // queries return them, comparing Frequency and
                                                // Offset as text. Three settings points against two
                                                // project points count as different even when the
                                                // first two match.
                                                for (int ri=0;ri< Math.Min(tblIntAntenne.Rows.Count, tblPrjAntenne.Rows.Count);ri++)
                                                {
                                                    if (tblIntAntenne.Rows[ri]["Frequency"].ToString()!= tblPrjAntenne.Rows[ri]["Frequency"].ToString()||
                                                        tblIntAntenne.Rows[ri]["Offset"].ToString() != tblPrjAntenne.Rows[ri]["Offset"].ToString())
                                                        {
                                                        ok = false;
                                                        break;
                                                        }
                                                }
                                                // If every pair matches and the counts are equal,
                                                // the settings set is reused and its first row's
                                                // refPuntiAntenna becomes the reference for the
                                                // events.
                                                if(!ok||tblIntAntenne.Rows.Count!=tblPrjAntenne.Rows.Count)//aggiorno il refPuntiAntenna nel prj
                                                {
                                                    
                                                    //metto enable a false 
                                                    sstr = "update tblPuntiAntenne set enable=False where idAntenna=" + idAntennaNew.ToString();
                                                    long res = DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);

                                                    //aggiungo le punte
                                                    long refPuntiAntenna = 0;
                                                    sstr = "select refPuntiAntenna from tblPuntiAntenne order by refPuntiAntenna DESC";
                                                    DataTable tblRfPA = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                                                    foreach (DataRow drr in tblRfPA.Rows)
                                                    {
                                                        refPuntiAntenna = Convert.ToInt64(drr["refPuntiAntenna"]) + 1;break;
                                                    }

                                                    foreach (DataRow SelectedRow in tblPrjAntenne.Rows)
                                                    {
                                                        long _frequency = Convert.ToInt64(SelectedRow["Frequency"].ToString());
                                                        double _offset = Convert.ToDouble(SelectedRow["Offset"].ToString());

                                                        sstr = "INSERT INTO tblPuntiAntenne (idAntenna,guidAntenna,Frequency,Offset,refPuntiAntenna,enable) VALUES (" + idAntennaNew.ToString() + ", '" + SqlText(GuidAntenna) + "', " + _frequency + ", " + _offset.ToString(CultureInfo.InvariantCulture) + ", " + refPuntiAntenna.ToString() + " , True);";
                                                        DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                                                        
                                                    }
                                                    newREFpuntiAntenna = refPuntiAntenna;//che sarà il nuovo ref punti antenna x la misura
                                                }
                                                else newREFpuntiAntenna = Convert.ToInt16(tblIntAntenne.Rows[0]["refPuntiAntenna"]);//salvo questo nuovo riferimento alle punte antenna da utilizzare



                                            }

                                        }
                                        else
                                        {
                                            //SE NON ESISTE IL DATABASE LO CREO
                                            newREFpuntiAntenna = AddAntennaToDBsettings(_guidProject, idAntennaOld, GuidAntenna, _codAntenna, _dscAntenna, _omni, ref idAntennaNew);
                                            
                                        }


                                    }
                                    //salvo in tabella Eventi il nuovo GUID per questa antenna
                                    sstr = "update tblEventi set guidAntenna='"+SqlText(GuidAntenna)+"',idAntennaNew="+ idAntennaNew.ToString()+",refPuntiAntennaNew="+newREFpuntiAntenna.ToString()+" where idAntenna=" +idAntennaOld.ToString();
                                    // Every event of the old antenna id is pointed at the GUID,
                                    // the settings id and the point reference; -1 is written as
                                    // reference when no points were found.
                                    DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);




                                }
                           

                        }

                    }
                   

                }
            }
            catch (Exception ex)
            {
                // One handler for the whole loop, so a failure in one project leaves the later
                // ones untouched.
                string msg = "main (InitGuidProject): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }
            finally
            {
                // The index is restored after the whole loop, also when a project failed.
                MainSolution.GlobalVar._idxDBlist = savedIdxDBlist;
            }
        }

        /// <summary>
        /// aggiunge la antenna al dbsettings -> IMPLICITAMENTE la antenna nel DB del progetto è già stata aggiunta nel load prima
        /// </summary>
        private long AddAntennaToDBsettings(string guidPrj,int idOldAntenna, string GuidAntenna, string Name, string Desc, bool omnival, ref int idAntennaNew)
        {
            // Returns -1 when the project antenna has no enabled points, otherwise the new
            // reference shared by the copied points; idAntennaNew receives the DAL's value for the
            // settings insert, cast to int.
            long newREFpuntiAntenna = -1;
            using (DataAccessLayer.DALUtility DAL = new DataAccessLayer.DALUtility())
            {
                

                // The settings row keeps the old project id and the project GUID next to the
                // antenna GUID; omnival.ToString() puts True or False into the SQL text.
                string sstr = "INSERT INTO tblAntenne(guidAntenna,idAntennaOld,guidPrj,codAntenna,dscAntenna,omni) VALUES ('" + SqlText(GuidAntenna) +"', "+ idOldAntenna.ToString()+ ", '" +SqlText(guidPrj)+ "', '" + SqlText(Name) + "', '" + SqlText(Desc) + "', " + omnival.ToString() + ");";
                idAntennaNew = (int)DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                //salvo il guidAntenna nel db della project
                sstr = "update tblAntenne set guidAntenna='"+ SqlText(GuidAntenna) + "' where idAntenna="+idOldAntenna.ToString();
                // The same GUID is written back to the project's antenna row so later merges by
                // GUID find the pair.
                DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);

                // The new reference is the highest refPuntiAntenna in settings plus one, e.g. 13
                // when the highest is 12, or 0 when the table is empty.
                long refPuntiAntenna = 0;
                sstr = "select refPuntiAntenna from tblPuntiAntenne order by refPuntiAntenna DESC";
                DataTable tblRfPA = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                foreach (DataRow drr in tblRfPA.Rows)
                {
                    refPuntiAntenna = Convert.ToInt64(drr["refPuntiAntenna"]) + 1;break;
                }

                // Only enabled project points are copied, each under idAntennaNew and the new
                // reference.
                sstr = "select * from tblPuntiAntenne where idAntenna=" + idOldAntenna.ToString()+" and enable=True";
                DataTable tblAntennaPunti = DAL.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sstr);
                foreach (DataRow SelectedRow in tblAntennaPunti.Rows)
                {
                    long _frequency = Convert.ToInt64(SelectedRow["Frequency"].ToString());
                    double _offset = Convert.ToDouble(SelectedRow["Offset"].ToString());


                    sstr = "INSERT INTO tblPuntiAntenne (idAntenna,guidAntenna,Frequency,Offset,refPuntiAntenna,enable) VALUES (" + idAntennaNew.ToString() + ", '" + SqlText(GuidAntenna) + "', " + _frequency + ", " + _offset.ToString(CultureInfo.InvariantCulture) + ", " + refPuntiAntenna.ToString() + " , True);";
                    DAL.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, sstr);
                    }

                // With three points copied at reference 13 the method returns 13; with none it
                // returns -1 even though a reference was computed.
                if(tblAntennaPunti.Rows.Count>0)
                {
                    newREFpuntiAntenna = refPuntiAntenna;
                }
              
            }
            return newREFpuntiAntenna;
        }


        

        /// <summary>
        /// salviamo guidproject selezionato 
        /// </summary>
        public  void LoadGuidProject()
        {
           
                 // Keeps the GUID in MainSolution.GlobalVar.guidProject; an empty value is
                 // replaced by a new GUID that is also stored. There is no exception handling, so
                 // a failed read or write, or a null result at .Length, reaches the caller.
                 MainSolution.GlobalVar.guidProject= (string)GetSQLConfigurazioni("Sys", "guidPrj", 0, "", MainSolution.GlobalVar.eParamType.String_, "");

                if (MainSolution.GlobalVar.guidProject.Length == 0)
                {
                    MainSolution.GlobalVar.guidProject = Guid.NewGuid().ToString();
                    SetSQLConfigurazioni("Sys", "guidPrj", MainSolution.GlobalVar.guidProject, 0, "", MainSolution.GlobalVar.eParamType.String_, "");

                }
        }

        public void LoadDBIndexPresetGlobal()
        {
            try
            {
                // Nothing is loaded while IDloadProject is zero or negative, and both globals keep
                // their values.
                if(MainSolution.GlobalVar.IDloadProject>0)
                {
                    string risp;
                    long idx = MainSolution.GlobalVar.IDloadProject;
                    // Index is read with default "0" and converted to int; Global with default
                    // "True" and converted by Convert.ToBoolean, which accepts "True" and "False"
                    // in any case.
                    risp = (string)GetSQLConfigurazioni("PRESET", "Index", idx, "", MainSolution.GlobalVar.eParamType.Int_, "0");
                    MainSolution.GlobalVar.__indexPreset =Convert.ToInt32(risp);//preset di default

                    risp = (string)GetSQLConfigurazioni("PRESET", "Global", idx, "", MainSolution.GlobalVar.eParamType.String_, "True");
                    MainSolution.GlobalVar.GlobalPreset = Convert.ToBoolean(risp);
                }
            }
            catch (Exception ex)
            {
                // A failed read or conversion skips the rest, so a bad Index also leaves
                // GlobalPreset unread.
                string msg = "fMain (LoadDBSettings): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }

        }

        public void SaveDBIndexPresetGlobal()
        {
            try
            {
                string risp = "";
                // Saving follows the same IDloadProject rule as loading. The bool is written as
                // "True" or "False", the form LoadDBIndexPresetGlobal parses back.
                if(MainSolution.GlobalVar.IDloadProject>0)
                {
                    long idx = MainSolution.GlobalVar.IDloadProject;
                    risp = Convert.ToString(MainSolution.GlobalVar.__indexPreset);
                    SetSQLConfigurazioni("PRESET", "Index", risp, idx, "", MainSolution.GlobalVar.eParamType.String_, "0");

                    risp = Convert.ToString(MainSolution.GlobalVar.GlobalPreset);
                    SetSQLConfigurazioni("PRESET", "Global", risp, idx, "", MainSolution.GlobalVar.eParamType.String_, "True");
                }
                
            }

            catch (Exception ex)
            {
                string msg = "fMain (SaveDBSetting): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }
        }
        #endregion INIZIALIZZAZIONE


        #region SCRITTURA E LETTURA per PROGETTO/SISTEMA
        /// <summary>
        /// Picks the store by flag: true goes to the settings variant, false to the project one,
        /// with every other argument passed on unchanged.
        /// </summary>
        private object GetSQLConfigurazioniG(bool global, string TipoOggetto = "", string Proprieta = "", long IDOggetti = 0, string Utente = "",
            MainSolution.GlobalVar.eParamType TipoParam = MainSolution.GlobalVar.eParamType.String_, string _def = "")
        {
            object retval;
            if (global) retval= GetSQLConfigurazioniSettings(TipoOggetto, Proprieta, IDOggetti, Utente, TipoParam, _def);
            else retval = GetSQLConfigurazioni(TipoOggetto, Proprieta, IDOggetti, Utente, TipoParam, _def);
            return retval;
        }
        /// <summary>
        /// Same routing as GetSQLConfigurazioniG, for writes; init is passed through to either
        /// target.
        /// </summary>
        private void SetSQLConfigurazioniG(bool global, string TipoOggetto, string Proprieta, string valore, long IDOggetti = 0, string Utente = "",
            MainSolution.GlobalVar.eParamType TipoParam = MainSolution.GlobalVar.eParamType.String_, string init = "")
        {
            if (global) SetSQLConfigurazioniSettings(TipoOggetto, Proprieta, valore, IDOggetti, Utente, TipoParam, init);
            else SetSQLConfigurazioni(TipoOggetto, Proprieta, valore, IDOggetti, Utente, TipoParam, init);
        }




        #endregion


    }
}
