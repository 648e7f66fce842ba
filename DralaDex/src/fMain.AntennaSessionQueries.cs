/*
 * Reads and writes antenna records and measurement sessions in SQLite databases through
 * DALUtility, using the file at GlobalVar.DBlist[GlobalVar._idxDBlist]._path as the selected
 * database. Antennas that carry a guid are also written to the settings database at
 * GlobalVar.path_dBsettings. The methods share their state through GlobalVar. LoadAntennaInfo
 * fills the antenna's name, guid, omni flag and offset arrays, and UpdateAntenna writes those
 * arrays back as a new group of points. The session methods read the loaded session
 * (GlobalVar.IDloadSessione) to build a table per channel, merge the IHC views, fill in VER values
 * and export spectrum points to CSV. Each method that runs a query catches its own exceptions,
 * then logs them, shows them in a message box or drops them, and returns whatever it had built so
 * far.
 */
using MainSolution;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DralaDex
{
    public partial class fMain : Form
    {
        /// <summary>
        /// Saves an antenna's name, description and omni flag, then replaces its offset points. The
        /// old rows in tblPuntiAntenne are disabled rather than deleted, and one row is inserted
        /// per entry of GlobalVar.AntOffset_X and AntOffset_Y, all under a new refPuntiAntenna
        /// group number. GlobalVar.AntennaGuid, which LoadAntennaInfo sets, picks the path. An
        /// empty guid touches only the selected database and matches by idAntenna. Any other guid
        /// writes to both the selected and the settings databases and matches by guid.
        /// </summary>
        public long UpdateAntenna(string name, string desc, bool Omni, long idAntenna)
        {
            long res = -1;
            try
            {
                long res1;

                using (DataAccessLayer.DALUtility _dal = new DataAccessLayer.DALUtility())
                {
                    string qry;
                    long idLocalAntenna = 0;
                    // Omni is stored as the integer 1 or 0. SearchInfoAntenna and LoadAntennaInfo
                    // read 1 back as omni and any other value as directional.
                    int OmniVal = (Omni) ? 1 : 0;
                    // The name and the description pass through SqlText before they are placed
                    // between the single quotes of the statements below.
                    string safeName = SqlText(name);
                    string safeDesc = SqlText(desc);
                    // With no guid, the antenna exists only in the selected database, so the
                    // update is matched by its numeric id and goes to that file alone.
                    if (GlobalVar.AntennaGuid == "")
                    {
                        qry = "update tblAntenne set codAntenna='" + safeName + "' ,dscAntenna='" + safeDesc + "',omni=" + OmniVal.ToString() + " where idAntenna=" + idAntenna.ToString();
                        _dal.SaveDataToDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                    }
                    else
                    {
                        // With a guid, the same update runs against the selected database and then
                        // against the settings database, and both are matched by guidAntenna
                        // instead of idAntenna.
                        qry = "update tblAntenne set codAntenna='" + safeName + "' ,dscAntenna='" + safeDesc + "',omni=" + OmniVal.ToString() + "  where guidAntenna='" + GlobalVar.AntennaGuid + "'";
                        _dal.SaveDataToDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);

                        qry = "update tblAntenne set codAntenna='" + safeName + "' ,dscAntenna='" + safeDesc + "',omni=" + OmniVal.ToString() + "  where guidAntenna='" + GlobalVar.AntennaGuid + "'";
                        _dal.SaveDataToDbSQLite(GlobalVar.path_dBsettings, qry);
                    }
                    // The next group number is the highest refPuntiAntenna plus one, taken from
                    // the first row of this descending query. For example, a highest value of 7
                    // gives 8, and an empty table keeps 1.
                    qry = "select refPuntiAntenna from tblPuntiAntenne order by refPuntiAntenna DESC";
                    DataTable dt = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                    long idRefPuntiAnt = 1;
                    foreach (DataRow item in dt.Rows)
                    {
                        idRefPuntiAnt = Convert.ToInt64(item["refPuntiAntenna"]) + 1;
                        break;
                    }
                    // The selected database's new group number goes into
                    // GlobalVar.refIDPuntiAntenna, which the inserts below use and which stays as
                    // the current group afterwards.
                    GlobalVar.refIDPuntiAntenna = idRefPuntiAnt;
                    // The same query against the settings database gives a separate number,
                    // idLocalRefPuntiAnt. The settings copy uses it, so each file keeps its own
                    // sequence.
                    dt = _dal.GetTbl_From_StringSQLite(GlobalVar.path_dBsettings, qry);
                    long idLocalRefPuntiAnt = 1;
                    foreach (DataRow item in dt.Rows)
                    {
                        idLocalRefPuntiAnt = Convert.ToInt64(item["refPuntiAntenna"]) + 1;
                        break;
                    }

                    if (GlobalVar.AntennaGuid == "")
                    {
                        // Disabling instead of deleting keeps the earlier point sets.
                        // LoadAntennaInfo reads only rows with enable=True, so after this step it
                        // loads just the rows inserted below.
                        qry = "update tblPuntiAntenne set enable=False where idAntenna =" + idAntenna.ToString();
                        res1 = _dal.SaveDataToDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                        
                        // One row is inserted per index. AntOffset_X gives Frequency through its
                        // default ToString. AntOffset_Y is written with two decimals in the
                        // invariant culture, so 1.5 becomes "1.50" even where the local decimal
                        // separator is a comma. AntOffset_Y needs at least as many entries as
                        // AntOffset_X. Otherwise an exception is logged after the earlier rows are
                        // already inserted.
                        for (int i = 0; i < GlobalVar.AntOffset_X.Length; i++)
                        {
                            qry = "INSERT INTO tblPuntiAntenne(idAntenna,Frequency,Offset,refPuntiAntenna, enable) VALUES (" + idAntenna.ToString() + ", " + GlobalVar.AntOffset_X[i].ToString() + "," + GlobalVar.AntOffset_Y[i].ToString("0.00", CultureInfo.InvariantCulture) + "," + GlobalVar.refIDPuntiAntenna.ToString() + " , True);";
                            res1 = _dal.SaveDataToDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                        }
                    }
                    else
                    {
                        qry = "update tblPuntiAntenne set enable=False where guidAntenna='" + GlobalVar.AntennaGuid + "'";
                        res1 = _dal.SaveDataToDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                        // The disable statement, matched by guid, also runs against the settings
                        // database, so both files retire their old point sets before the inserts.
                        res1 = _dal.SaveDataToDbSQLite(GlobalVar.path_dBsettings, qry);
                        for (int i = 0; i < GlobalVar.AntOffset_X.Length; i++)
                        {
                            qry = "INSERT INTO tblPuntiAntenne(idAntenna,guidAntenna,Frequency,Offset,refPuntiAntenna,enable) VALUES (" + idAntenna.ToString() + ", '" + GlobalVar.AntennaGuid + "', " + GlobalVar.AntOffset_X[i].ToString() + "," + GlobalVar.AntOffset_Y[i].ToString("0.00", CultureInfo.InvariantCulture) + "," + GlobalVar.refIDPuntiAntenna.ToString() + " , True);";
                            res1 = _dal.SaveDataToDbSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);

                            // The settings copy of each point carries idLocalAntenna, which this
                            // method leaves at 0, and the settings database's own group number.
                            qry = "INSERT INTO tblPuntiAntenne(idAntenna,guidAntenna,Frequency,Offset,refPuntiAntenna,enable) VALUES (" + idLocalAntenna.ToString() + ", '" + GlobalVar.AntennaGuid + "', " + GlobalVar.AntOffset_X[i].ToString() + "," + GlobalVar.AntOffset_Y[i].ToString("0.00", CultureInfo.InvariantCulture) + "," + idLocalRefPuntiAnt.ToString() + " , True);";
                            res1 = _dal.SaveDataToDbSQLite(GlobalVar.path_dBsettings, qry);
                        }
                        // When no points were given, the current group is set to -1, the same
                        // value LoadAntennaInfo and LoadAntenna_Info use for no group.
                        if (GlobalVar.AntOffset_X.Length == 0) GlobalVar.refIDPuntiAntenna = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Statements that ran before the failure are not undone here. Each
                // SaveDataToDbSQLite call stands on its own.
                string msg = "fMain (UpdateAntenna): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }

            return res;
        }

        /// <summary>
        /// Returns one InfoAntenna for each row of tblAntenne in the selected database, holding the
        /// id, a translated label for omni or directional, and codAntenna. The list is never null.
        /// After an error it holds the antennas read before the failing row.
        /// </summary>
        public List<GlobalVar.InfoAntenna> SearchInfoAntenna()
        {
            List<GlobalVar.InfoAntenna> antennas = new List<GlobalVar.InfoAntenna>();
            try
            {
                using (DataAccessLayer.DALUtility _dal = new DataAccessLayer.DALUtility())
                {
                    string qry = "select * from tblAntenne";
                    DataTable dt = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                    foreach (DataRow r in dt.Rows)
                    {
                        GlobalVar.InfoAntenna tmpInfoAnt;
                        // A null omni value makes Convert.ToInt16 throw. The error is logged, and
                        // the list stops at the rows already added.
                        int Omni = Convert.ToInt16(r["omni"]);
                        tmpInfoAnt.id = Convert.ToInt64(r["idAntenna"]);
                        tmpInfoAnt.type = (Omni == 1) ? Traduci("Omni Antenna", "key_0001") : Traduci("Directional Antenna", "key_0003");
                        tmpInfoAnt.dsc = r["codAntenna"].ToString();
                        antennas.Add(tmpInfoAnt);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "fMain (SearchInfoAntenna): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }

            return antennas;
        }
        /// <summary>
        /// Copies one antenna into GlobalVar: name, description, guid and omni flag from
        /// tblAntenne, then its enabled points into AntOffset_X (Frequency) and AntOffset_Y
        /// (Offset), and their group into refIDPuntiAntenna. An id of 0 or less sets the name to a
        /// single space and the group to -1, and leaves the guid, the omni flag and the arrays as
        /// they were.
        /// </summary>
        public void LoadAntennaInfo(long idAnt)
        {
            int aux = 0;
            try
            {
                if (idAnt > 0)
                {
                    using (DataAccessLayer.DALUtility _dal = new DataAccessLayer.DALUtility())
                    {
                        string qry = "select * from tblAntenne where idAntenna=" + idAnt.ToString();
                        DataTable dt = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                        // If no row matches, GlobalVar keeps the previous antenna's values,
                        // AntennaGuid included, and that guid decides which path UpdateAntenna
                        // takes next. If several rows match, the last one wins.
                        foreach (DataRow r in dt.Rows)
                        {
                            GlobalVar.AntennaName = r["codAntenna"].ToString();
                            GlobalVar.AntennaDesc = r["dscAntenna"].ToString();
                            GlobalVar.AntennaGuid = r["guidAntenna"].ToString();
                            int Omni = Convert.ToInt16(r["omni"]);
                            GlobalVar.AntennaOmni = (Omni == 1) ? true : false;
                        }

                        qry = "select * from tblPuntiAntenne where idAntenna=" + idAnt.ToString() + " and enable=True";
                        dt = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                        // The arrays are sized to the number of enabled rows. With no enabled
                        // points they become empty, and refIDPuntiAntenna keeps its earlier value
                        // because the loop never runs.
                        GlobalVar.AntOffset_X = new long[dt.Rows.Count];
                        GlobalVar.AntOffset_Y = new double[dt.Rows.Count];
                        int k = 0;
                        foreach (DataRow r in dt.Rows)
                        {
                            GlobalVar.AntOffset_X[k] = Convert.ToInt64(r["Frequency"]);
                            GlobalVar.AntOffset_Y[k] = Convert.ToDouble(r["Offset"]);
                            aux = Convert.ToInt32(r["Frequency"]);
                            // Each row overwrites the group number, so the last row read sets it.
                            // When all enabled rows belong to one group, as UpdateAntenna leaves
                            // them, that is the group's number.
                            GlobalVar.refIDPuntiAntenna = Convert.ToInt64(r["refPuntiAntenna"]);
                            k++;
                        }
                    }
                }
                else
                {
                    GlobalVar.AntennaName = " ";
                    GlobalVar.refIDPuntiAntenna = -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "fMain (LoadAntennaInfo): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }
        }

        /// <summary>
        /// Loads the antenna in GlobalVar.IDantennaSelected through LoadAntennaInfo, then picks a
        /// translated label from its omni flag. With no antenna selected, it also turns off the
        /// antenna factor and clears the current point group.
        /// </summary>
        public void LoadAntenna_Info()
        {
            try
            {
                LoadAntennaInfo(GlobalVar.IDantennaSelected);

                string msg = Traduci("No Antenna Selected", "msg_0001");
                if (GlobalVar.IDantennaSelected > 0)
                {
                    msg = (GlobalVar.AntennaOmni) ? Traduci("Omni Antenna", "key_0001") + " - " + Traduci("Offset", "key_0002") + ": " : Traduci("Directional Antenna", "key_0003");
                }
                else
                {
                    // An id of 0 or less means no antenna. EnableAntennaFact is switched off and
                    // the group is set to -1, the same value LoadAntennaInfo sets on that path.
                    GlobalVar.EnableAntennaFact = false;
                    GlobalVar.refIDPuntiAntenna = -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "fMain (LoadAntenna_Info): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }
        }
        /// <summary>
        /// Marks a session as deleted by setting eliminated = 1, so the row stays in tblSessioni. A
        /// text that does not parse as a long returns at once without touching the database. Only
        /// the parsed number is placed in the statement. The statement runs through
        /// GetTbl_From_StringSQLite, and the returned table is not used.
        /// </summary>
        public void DeleteSessione(string idSessione)
        {
            try
            {
                long sessionId;
                if (!long.TryParse(idSessione, out sessionId)) return;

                using (DataAccessLayer.DALUtility _dal = new DataAccessLayer.DALUtility())
                {
                    string queryB = "update tblSessioni set eliminated = 1 WHERE idSessione = " + sessionId.ToString();
                    DataTable tblB = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, queryB);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns the distinct positive LAC values measured in the loaded session's events that
        /// are not eliminated. The result is null when no session is loaded (IDloadSessione of 0 or
        /// less) or when the query fails.
        /// </summary>
        public DataTable GetValorizedLAC()
        {
            DataTable lacTable = null;
            try
            {
                if (GlobalVar.IDloadSessione <= 0) return null;

                using (DataAccessLayer.DALUtility _dal = new DataAccessLayer.DALUtility())
                {
                    string qry = " Select DISTINCT tblMisurazioni.lac FROM tblMisurazioni, tblSessioni, tblEventi WHERE tblEventi.idSessione = tblSessioni.idSessione"
                                        + " AND tblMisurazioni.idEvento = tblEventi.idEvento"
                                        + " AND tblMisurazioni.lac > 0"
                                        + " AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + " AND tblEventi.eliminated = 0 ORDER by tblMisurazioni.idEvento";
                    lacTable = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                }
            }
            catch (Exception ex)
            {
                string msg = "fMain (GenerateIHCexpertReport): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }

            return lacTable;
        }

        /// <summary>
        /// Builds a table with one row per channel heard with a positive LAC in the loaded session.
        /// Each row holds the best CP, the last LAC/MNC/MCC/main-channel values, an MCCH or TCH
        /// label, and up to 32 distinct neighbour entries. The method also resets
        /// GlobalVar.tchCount and mcchCount and counts each label. When onlyMCCH is set, TCH rows
        /// are removed but still counted. It returns null when no session is loaded.
        /// </summary>
        public DataTable QrySearchLAConDB( bool onlyMCCH)
        {
            DataTable retTbl = null;
            try
            {
                if (GlobalVar.IDloadSessione <= 0) return null;

                using (DataAccessLayer.DALUtility _dal = new DataAccessLayer.DALUtility())
                {
                    // LISTpan and LISTAnt are replaced with new empty lists on each call. This
                    // method adds nothing to them.
                    LISTpan = new List<clsPANO>();
                    LISTAnt = new List<clsANTreport>();

                    retTbl = new DataTable();
                    retTbl.Clear();
                    retTbl.Columns.Add("CH", typeof(int));
                    retTbl.Columns.Add("Freq", typeof(int));
                    retTbl.Columns.Add("DLFreq", typeof(int));
                    retTbl.Columns.Add("ULFreq", typeof(int));
                    retTbl.Columns.Add("CP", typeof(double));
                    retTbl.Columns.Add("MAINCH", typeof(int));
                    retTbl.Columns.Add("LAC", typeof(int));
                    retTbl.Columns.Add("MNC", typeof(int));
                    retTbl.Columns.Add("MCC", typeof(int));
                    retTbl.Columns.Add("MCCH,TCH");
                    // Columns N1 to N32 have no type, so they hold the neighbour strings as text.
                    for (int k = 0; k < 32; k++) { retTbl.Columns.Add("N" + (k + 1)); }

                    DataTable _tbl;
                    string qry;

                    List<int> channels = new List<int>();
                    qry = " Select DISTINCT tblMisurazioni.lac,tblMisurazioni.frequency FROM tblMisurazioni, tblSessioni, tblEventi WHERE tblEventi.idSessione = tblSessioni.idSessione"
                        + " AND tblMisurazioni.idEvento = tblEventi.idEvento"
                        + " AND tblMisurazioni.lac > 0"
                        + " AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + " AND tblEventi.eliminated = 0 ORDER by tblMisurazioni.idEvento";
                    _tbl = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                    for (int k = 0; k < _tbl.Rows.Count; k++)
                    {
                        // Frequencies are stored in Hz and converted to MHz for CalculateChannel,
                        // so 935200000 becomes 935.2. Channels of 0 or below are ignored. A
                        // channel is added only once, even when several frequencies or LACs map to
                        // it.
                        int channel = GlobalVar.CalculateChannel(Convert.ToInt32(_tbl.Rows[k]["frequency"]) * 1e-6);
                        if (channel > 0 && !channels.Exists(x => x == channel))
                        {
                            channels.Add(channel);
                        }
                    }
                    // Sorting fixes the row order. Row k of retTbl and row k of matriceNeighbour
                    // both belong to channels[k], and chInd relies on that below.
                    channels.Sort();
                    for (int k = 0; k < channels.Count(); k++)
                    {
                        retTbl.Rows.Add();
                        retTbl.Rows[k]["CH"] = channels[k].ToString();
                        // Freq starts as the channel's nominal frequency from ConvertCHtoFreqHz.
                        // The loop below overwrites it with the measured frequency of each
                        // matching row.
                        retTbl.Rows[k]["Freq"] = GlobalVar.ConvertCHtoFreqHz(channels[k]);
                    }
                    // Holds one row per channel in the same order as channels. Each row has 32
                    // slots that collect neighbours across every measurement of that channel.
                    string[,] matriceNeighbour = new string[channels.Count(), 32];
                    // Selects every measurement in the session, with any LAC including 0, whose
                    // frequency also appears in a measurement with a positive LAC. Each row comes
                    // with the event's angle and Setup, ordered by idEvento.
                    qry = "SELECT tblMisurazioni.*, tblEventi.angle,tblEventi.Setup FROM tblMisurazioni, tblEventi, tblSessioni WHERE tblMisurazioni.frequency IN( "
                        + "Select DISTINCT tblMisurazioni.frequency"
                        + " FROM tblMisurazioni, tblSessioni, tblEventi WHERE"
                        + " tblEventi.idSessione = tblSessioni.idSessione"
                        + " AND tblMisurazioni.idEvento = tblEventi.idEvento"
                        + " AND tblMisurazioni.lac> 0"
                        + " AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + " )"
                        + " AND tblEventi.idSessione = tblSessioni.idSessione"
                        + " AND tblMisurazioni.idEvento = tblEventi.idEvento"
                        + " AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + "  AND tblEventi.eliminated = 0 ORDER by tblMisurazioni.idEvento";
                    _tbl = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);

                    foreach (DataRow item in _tbl.Rows)
                    {
                        string[] values = new string[retTbl.Columns.Count];

                        int angle = Convert.ToInt16(item["angle"]);
                        int lac = Convert.ToInt32(item["lac"]);
                        int mainch = Convert.ToInt32(item["mainch"]);

                        double _freq = Convert.ToInt64(item["frequency"]);
                        long dlfreq = Convert.ToInt64(item["dlFreq"]);
                        int channel = GlobalVar.CalculateChannel(_freq * 1e-6);
                        // The index in the sorted channel list is the row in retTbl. A channel
                        // that is not in the list, such as one of 0 or below, gives -1 and the
                        // measurement is skipped.
                        int chInd = channels.FindIndex(x => x == channel);
                        if (chInd < 0) 
                            continue;

                        // Freq is written for every matching row, including rows with LAC 0, so
                        // the last such row in idEvento order sets it.
                        retTbl.Rows[chInd]["Freq"] = _freq.ToString();
                        if (lac > 0)
                        {
                            // CP keeps the maximum. An empty cell has zero-length text, so the
                            // comparison starts from -200. For example, readings of 12.3 and then
                            // 8.1 leave "12.30".
                            double maxcp = -200;
                            if (retTbl.Rows[chInd]["CP"].ToString().Length > 0) maxcp = Convert.ToDouble(retTbl.Rows[chInd]["CP"]);
                            double act_cp = Convert.ToDouble(item["cp"]);
                            if (act_cp > maxcp)
                                retTbl.Rows[chInd]["CP"] = act_cp.ToString("0.00");
                            // These fields are overwritten by each row with a positive LAC, so the
                            // last such row in idEvento order decides them.
                            retTbl.Rows[chInd]["MNC"] = item["mnc"];
                            retTbl.Rows[chInd]["LAC"] = lac; 
                            retTbl.Rows[chInd]["DLFreq"] = item["dlFreq"]; 
                            retTbl.Rows[chInd]["ULFreq"] = item["ulFreq"]; 
                            retTbl.Rows[chInd]["MAINCH"] = item["mainch"];
                            retTbl.Rows[chInd]["MCC"] = item["mcc"];
                            // The row is labelled MCCH when its computed channel equals the mainch
                            // it reports, and TCH otherwise. The last qualifying row sets the
                            // label.
                            if (channel == mainch)
                                retTbl.Rows[chInd]["MCCH,TCH"] = "MCCH";
                            else
                                retTbl.Rows[chInd]["MCCH,TCH"] = "TCH";

                            string[] n = matriceNeighbour.GetRow(chInd);
                            for (int j = 0; j < 32; j++)
                            {
                                string sVal = item["N" + (j + 1)].ToString();
                                // Entries of one character or fewer are ignored. Longer ones are
                                // added only if absent, in the first slot that is null or empty.
                                if (sVal.Length > 1)
                                {
                                    int ax = Array.IndexOf(n, sVal);
                                    if (ax < 0)
                                    {
                                        var id = Array.FindIndex(n, s => s == null || s.Length == 0);
                                        n[id] = sVal;
                                    }
                                }
                            }
                            matriceNeighbour.SetRow(chInd, n);
                            // The whole accumulated neighbour row is copied into the table each
                            // time, so the table ends up showing every distinct neighbour seen for
                            // the channel.
                            for (int j = 0; j < 32; j++)
                            {
                                retTbl.Rows[chInd]["N" + (j + 1)] = n[j];
                            }
                        }
                    }
                    GlobalVar.tchCount = 0;
                    GlobalVar.mcchCount = 0;
                    // The loop runs backwards because deleting a row that was added and never
                    // accepted removes it from the collection at once. Going from the end keeps
                    // the remaining indices valid. The counting happens after the delete, so
                    // deleted TCH rows are still counted.
                    for (int k = (retTbl.Rows.Count - 1); k >= 0; k--)
                    {
                        DataRow item = retTbl.Rows[k];
                        string mcch_tch = item["MCCH,TCH"].ToString();
                        if (onlyMCCH && mcch_tch == "TCH")
                        {
                            item.Delete();
                        }
                        if (mcch_tch == "TCH") GlobalVar.tchCount++;
                        else if (mcch_tch == "MCCH") GlobalVar.mcchCount++;
                    }
                    // Accepting the changes leaves the rows in the Unchanged state for callers.
                    retTbl.AcceptChanges();

                }
            }
            catch (Exception ex)
            {
                string msg = "fMain (GenerateIHCexpertReport): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }

            return retTbl;
        }

        /// <summary>
        /// Returns SQL text only and runs nothing. It selects viewIHC_LAC rows of the session that
        /// have positive PointLoc_X and PointLoc_Y and are not eliminated, highest IdEvento first.
        /// </summary>
        public string QryIHCMaxCP_LAC(long idLoadSessione)
        {
            string qry = "SELECT * FROM viewIHC_LAC WHERE idSessione = " + idLoadSessione.ToString() + " AND PointLoc_X>0 AND PointLoc_Y>0 AND eliminated = 0 ORDER BY IdEvento DESC";
            return qry;
        }
        /// <summary>
        /// Same filter and order as QryIHCMaxCP_LAC, but on viewIHC.
        /// </summary>
        public string QryIHCMaxCP(long idLoadSessione)
        {
            string qry = "SELECT * FROM viewIHC WHERE idSessione = " + idLoadSessione.ToString() + " AND PointLoc_X>0 AND PointLoc_Y>0 AND eliminated = 0 ORDER BY IdEvento DESC";

            return qry;
        }
        /// <summary>
        /// Returns SQL text for viewIHC_MINVER rows with a positive VER, sorted by ID descending,
        /// then VER and Frequency ascending. Within one ID, the lowest VER for each frequency
        /// therefore comes first, and QryModifyDataTableWithVER depends on both parts of this
        /// order.
        /// </summary>
        public string QryIHCMinVER(long idLoadSessione)
        {
            string qry = "SELECT * FROM viewIHC_MINVER WHERE idSessione = " + idLoadSessione.ToString() + " AND (VER >0) order by  ID DESC ,VER ASC,Frequency ASC";
            return qry;
        }

        /// <summary>
        /// Edits dt in place. On a row whose LAC is 0, the fields derived from LAC are replaced by
        /// "-". VER is first set to "-" and then copied from the first viewIHC_MINVER row with the
        /// same ID and Frequency. dt must be sorted by ID descending and have these columns. Any
        /// error is dropped, and the rows changed before it stay changed.
        /// </summary>
        public void QryModifyDataTableWithVER(ref DataTable dt, long idLoadSessione)
        {
            try
            {
                using (DataAccessLayer.DALUtility _dal = new DataAccessLayer.DALUtility())
                {
                    string qry = QryIHCMinVER(idLoadSessione);
                    DataTable dt1 = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                    // The index counts rows in step with the foreach, so dt.Rows[index] is always
                    // the same row as item.
                    int index = 0;
                    foreach (DataRow item in dt.Rows)
                    {
                        if (item["ID"] != null)
                        {
                            string freq = item["Frequency"].ToString();
                            string ID = item["ID"].ToString();
                            // verifica se è un TCH
                            int LAC = Convert.ToInt32(item["LAC"].ToString());
                            if ( LAC == 0 )
                            {
                                // è un TCH quindi va bloccato l'LAC e i parametri derivanti
                                dt.Rows[index].SetField("LAC", "-");
                                dt.Rows[index].SetField("MainCH", "-");
                                dt.Rows[index].SetField("DLfrequency", "-");
                                dt.Rows[index].SetField("ULfrequency", "-");
                                dt.Rows[index].SetField("MCC", "-");
                                dt.Rows[index].SetField("MNC", "-");
                                dt.Rows[index].SetField("FN", "-");
                                dt.Rows[index].SetField("MN", "-");
                            }
                            // VER is reset before the search, so a row with no match ends up
                            // showing "-".
                            dt.Rows[index].SetField("VER", "-");
                            foreach (DataRow item1 in dt1.Rows)
                            {
                                if (item1["ID"] != null)
                                {
                                    string freq1 = item1["Frequency"].ToString();
                                    string ID1 = item1["ID"].ToString();
                                    // dt1 is sorted by ID descending, so once an ID smaller than
                                    // the wanted one appears, no match can follow. For example, a
                                    // search for ID 12 stops at the first ID 11. IDs above 32767
                                    // make Convert.ToInt16 throw, which ends the whole pass
                                    // without a message.
                                    if (Convert.ToInt16(ID1) < Convert.ToInt16(ID))
                                    {
                                        break;
                                    }
                                    // ID and frequency are compared as text. The first match is
                                    // taken, which by the query's ascending VER order is the
                                    // lowest VER for that pair.
                                    if ((ID == ID1) && (freq == freq1))
                                    {
                                        item["VER"] = item1["VER"];
                                        break;
                                    }
                                }
                            }
                        }
                        index++;
                    }
                }
            }catch (Exception ex)
            {
                string message = ex.Message;
            }

        }
        /// <summary>
        /// Fills the typed table dsViewIHC by running GlobalVar.IHCfilterQuery_LAC on a new SQLite
        /// connection to the selected database. The adapter opens and closes that connection
        /// itself. On failure a message box shows the error and null is returned.
        /// </summary>
        public DataTable QrySearchMaxCPonDB_LAC(long idLoadSessione)
        {
            DataTable retTbl = null;
            try
            {
                using (DataAccessLayer.DALUtility _dal = new DataAccessLayer.DALUtility())
                {
                    using (SQLiteConnection mConnection = new SQLiteConnection("Data Source =" + GlobalVar.DBlist[GlobalVar._idxDBlist]._path))
                    {
                        dsOCTA data = new dsOCTA();
                        using (SQLiteDataAdapter localAdapter = new SQLiteDataAdapter(GlobalVar.IHCfilterQuery_LAC, mConnection))
                            localAdapter.Fill(data.dsViewIHC);
                        retTbl = data.dsViewIHC;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return retTbl;
        }

        /// <summary>
        /// Joins the general IHC result (IHCfilterQuery) with the LAC result (IHCfilterQuery_LAC).
        /// When their row counts differ, each ID found in the LAC table removes one row with that
        /// ID from the general table. The rest is merged into the LAC table and sorted by ID
        /// descending. Equal counts use the LAC table alone. VER values are added at the end. If
        /// either query returns null, the row access throws, a message box shows the error, and
        /// null is returned.
        /// </summary>
        public DataTable Qry_AppIHC()
        {
            DataTable retTbl = null;
            DataTable retTbl1 = null;
            DataTable retTbl2 = null;

            try
            {
                retTbl = QrySearchMaxCPonDB(GlobalVar.IDloadSessione);

                retTbl1 = QrySearchMaxCPonDB_LAC(GlobalVar.IDloadSessione);

                if (retTbl1.Rows.Count != retTbl.Rows.Count)
                {
                    foreach (DataRow item1 in retTbl1.Rows)
                    {
                        int ID1 = Convert.ToInt16(item1["ID"].ToString());
                        // The scan runs backwards and stops at the first matching ID. Rows loaded
                        // by Fill are only marked as deleted, and the AcceptChanges call below
                        // removes them before the merge.
                        for (int j = (retTbl.Rows.Count - 1); j >= 0; j--)
                        {
                            DataRow item = retTbl.Rows[j];
                            int ID = Convert.ToInt16(retTbl.Rows[j]["ID"].ToString());
                            if (ID == ID1)
                            {
                                item.Delete();
                                break;
                            }
                        }
                    }
                    retTbl.AcceptChanges();
                    // Both tables come from dsViewIHC, so the remaining general rows are appended
                    // to the LAC table with the same columns.
                    retTbl1.Merge(retTbl);
                    DataView dv = retTbl1.DefaultView;
                    // The sorted view is copied into a new table in ID descending order, which the
                    // early break in QryModifyDataTableWithVER relies on.
                    dv.Sort = "ID desc";
                    retTbl2 = dv.ToTable();
                }
                else
                {
                    retTbl2 = retTbl1;
                }

                QryModifyDataTableWithVER(ref retTbl2, GlobalVar.IDloadSessione);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


            return retTbl2;
        }

        /// <summary>
        /// Runs whatever query GlobalVar.IHCfilterQuery holds at the moment, and QrySearchCPonSub
        /// is one method that sets it. The result fills dsViewIHC on a new connection to the
        /// selected database. Null is returned after a message box if the query fails.
        /// </summary>
        public DataTable QrySearchMaxCPonDB(long idLoadSessione)
        {
            DataTable retTbl = null;
            try
            {
                using (DataAccessLayer.DALUtility _dal = new DataAccessLayer.DALUtility())
                {
                    using (SQLiteConnection mConnection = new SQLiteConnection("Data Source =" + GlobalVar.DBlist[GlobalVar._idxDBlist]._path))
                    {
                        dsOCTA data = new dsOCTA();
                        using (SQLiteDataAdapter localAdapter = new SQLiteDataAdapter(GlobalVar.IHCfilterQuery, mConnection))
                            localAdapter.Fill(data.dsViewIHC);
                        retTbl = data.dsViewIHC;
                        if (retTbl.Rows.Count > 0)
                        {
                            // An ID of 0 in the first row is treated as events not yet numbered. The
                            // counters are rebuilt with UpdateCounterEventi and the view is read
                            // again, in place of the rows read first.
                            int ID = Convert.ToUInt16(retTbl.Rows[0]["ID"]);
                            if (ID == 0)
                            {
                                UpdateCounterEventi(idLoadSessione);
                                // The table is cleared before the second Fill so that the re-read
                                // rows replace the first ones instead of being added to them.
                                data.dsViewIHC.Clear();
                                using (SQLiteDataAdapter localAdapter = new SQLiteDataAdapter(GlobalVar.IHCfilterQuery, mConnection))
                                    localAdapter.Fill(data.dsViewIHC);
                                retTbl = data.dsViewIHC;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return retTbl;
        }
        /// <summary>
        /// Numbers the session's events 1, 2, 3 and so on in idEvento order, taken from
        /// viewCOUNTEVENTI, with one update of tblEventi.counter per event. For example, events 40,
        /// 41 and 45 get counters 1, 2 and 3. If an update fails, the counters already written
        /// stay.
        /// </summary>
        private void UpdateCounterEventi(long idLoadSessione)
        {
            try
            {
                DataTable eventRows = null;
                using(DataAccessLayer.DALUtility _dal =new DataAccessLayer.DALUtility())
                {
                    string qry = "select * from viewCOUNTEVENTI where idSessione = "+ idLoadSessione.ToString() +" ORDER BY idEvento";
                    eventRows = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                    int count = 1;
                    foreach (DataRow row in eventRows.Rows)
                    {
                        long idEvent = Convert.ToInt64(row["idEvento"]);
                        qry = "update tblEventi set counter = " + count.ToString() + " where idEvento = " + idEvent.ToString();
                        DataTable tbl1 = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                        count++;
                    }
                }       
            }catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }
        /// <summary>
        /// Overwrites GlobalVar.IHCfilterQuery with a query on viewIHCsub for the session and sub
        /// index, non-eliminated rows, highest idEventoSub first, and then runs it. A later
        /// QrySearchMaxCPonDB call runs this same text until something else replaces it.
        /// </summary>
        public DataTable QrySearchCPonSub(long idLoadSessione, int idxSub)
        {
            DataTable _resTabel = null;
            try
            {
                using(DataAccessLayer.DALUtility _dal =new DataAccessLayer.DALUtility())
                {
                    GlobalVar.IHCfilterQuery = "SELECT * FROM viewIHCsub WHERE idSessione =  " + idLoadSessione.ToString() + " and indexSub = " + idxSub.ToString() + " and eliminated = 0 ORDER BY idEventoSub DESC";
                    _resTabel = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, GlobalVar.IHCfilterQuery);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


            return _resTabel;
        }

        /// <summary>
        /// Exports the session's spectrum points to a CSV file the user chooses. Slot 0 holds a
        /// header with the frequency of each point. Each other slot holds "angle;points" from the
        /// first event found for that angle slot. Only events with a non-empty SpectrumPointLev
        /// count. If any two of them differ in CenterFrequency or Span, a warning is shown and
        /// nothing is written.
        /// </summary>
        public void QryPointSpectrumSession(long idSessione)

        {
            try
            {
                using (DataAccessLayer.DALUtility _dal = new DataAccessLayer.DALUtility())
                {
                    string qry = "SELECT tblEventi.idEvento, tblEventi.angle, tblEventi.Setup, tblEventi.Span,tblEventi.CenterFrequency,tblEventi.SpectrumPointLev" +
                        " FROM tblEventi, tblSessioni WHERE" +
                        " tblEventi.idSessione = tblSessioni.idSessione"  +
                       " AND tblEventi.idSessione = " + idSessione.ToString() + " AND tblEventi.eliminated = 0 ORDER by tblEventi.idEvento DESC";
                    DataTable retTbl1 = _dal.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, qry);
                    string[] APPrecord = new string[30]; // array di 30 posizioni , ad ogni posizione posso avere un elenco di punti che va aggiunto alla riga cui appartiano 
                    int indexArray = 0;
                    int CF = -1,SPAN = -1;
                    bool notUniform = false;
                    bool POINT_FOUND = false;
                    string pointStr = "";
                    if (retTbl1.Rows.Count > 0)
                    {
                        foreach (DataRow item in retTbl1.Rows)
                        {
                            int angle = Convert.ToInt32(item["angle"]);
                            // Events without spectrum points are skipped entirely, so their center
                            // frequency and span are never compared.
                            string Point = item["SpectrumPointLev"].ToString();
                            if (Point.Length > 0)
                            {
                                POINT_FOUND = true;
                                // pointStr is overwritten by every event with points, so after the
                                // loop it belongs to the last one, and the header is built from
                                // it.
                                pointStr = angle.ToString() + ";" + Point;
                                if (CF < 0)
                                    CF = Convert.ToInt32(item["CenterFrequency"]);
                                else
                                {
                                    int iCF = Convert.ToInt32(item["CenterFrequency"]);
                                    if (CF != iCF)
                                    {
                                        notUniform = true;
                                        break;
                                    }
                                }
                                if (SPAN < 0)
                                    SPAN = Convert.ToInt32(item["Span"]);
                                else
                                {
                                    int iSPAN = Convert.ToInt32(item["Span"]);
                                    if (SPAN != iSPAN)
                                    {
                                        notUniform = true;
                                        break;
                                    }
                                }

                                // Slot 0 is the header. A negative angle goes to slot 1, any other
                                // to angle / 15 + 1 with integer division, so
                                // angles below that step share slot 1 with negative ones. An angle
                                // past the last slot throws and the error is shown in the message
                                // box.
                                if (angle < 0)
                                    indexArray = 1;
                                else
                                    indexArray = (angle / 15) + 1;
                                // Events arrive with the highest idEvento first, so the newest
                                // event in each slot is kept and older ones for the same slot are
                                // ignored.
                                if( APPrecord[indexArray] == null)
                                {
                                    APPrecord[indexArray] = pointStr;
                                }
                            }    
                        }
                        if (notUniform)
                        {
                            MessageBox.Show(Traduci("Not uniform test: different configurations found. Export file not enabled", "msg_0203")+"!", Traduci("Warning","msg_0111"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else if(!POINT_FOUND)
                        {
                            MessageBox.Show(Traduci("No Data found", "msg_0204")+"!", Traduci("Warning", "msg_0111"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        { 
                            // Recupero il numero di punti
                            string[] command = pointStr.Split( new Char[] { ';' });
                            // The first field of the stored points is taken as the point count.
                            int count = Convert.ToInt32(command[1]);

                            // SPAN, count and CF are integers, so the step and the start are
                            // computed in integer arithmetic before becoming double. For example,
                            // CF 900000000, SPAN 2000000 and count 4 give a step of 500000 and a
                            // start of 899000000. The header then reads
                            // 899000000;899500000;900000000;900500000.
                            double pointStep = SPAN / count;
                            double pointStart = CF - SPAN/2;
                            string pointArray = "Angle;Point;";
                            for (int i = 0;i < count;i++)
                            {
                                pointArray = pointArray + pointStart.ToString("0") + ";";
                                pointStart = pointStart + pointStep;
                            }
                            APPrecord[0] = pointArray;
                            SaveFileDialog saveFileDialog = new SaveFileDialog();
                            saveFileDialog.Filter = "csv files (*.scv)|*.csv";
                            saveFileDialog.FilterIndex = 2;
                            saveFileDialog.RestoreDirectory = true;

                            // The file is written only if the user confirms the dialog. All 30
                            // slots are written in order, and each empty slot becomes a blank
                            // line.
                            if (saveFileDialog.ShowDialog() == DialogResult.OK)
                            {
                                using (System.IO.StreamWriter SW = new StreamWriter(saveFileDialog.FileName))
                                {
                                    for (int i = 0; i < APPrecord.Count(); i++)
                                    {
                                        SW.WriteLine(APPrecord[i]);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The session has no events that are not eliminated, so the same warning
                        // is shown as when no points are found.
                        MessageBox.Show(Traduci("No Data found", "msg_0204") + "!", Traduci("Warning", "msg_0111"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

    }
}
