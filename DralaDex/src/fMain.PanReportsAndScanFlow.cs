/*
 * Reads a loaded measurement session from the SQLite database into per-channel report tables, and
 * runs the sweep and sub-receiver scan cycle. GeneratePANexpertReport and GenerateDiagramTable
 * each keep one row per channel and spread the power readings into one column per antenna angle;
 * they then fill LISTpan or LISTpol for report output. The scan methods share state through
 * GlobalVar and form fields. StartScan turns sweep mode on; SweepEnd passes the sweep powers to
 * SaveOnTbAlllMisurazioni, and StartSubReceiver saves the centre frequency and filter. NextSubScan
 * counts sub-receiver passes, and CloseScan restores the saved settings through EndSubReceiverScan
 * and then runs the refresh that UpdateEventEndScan looks up by the "refApp_refCtl" name
 * registered in InitProviderFunction. GenerateFreqSweepTable picks the frequencies handed to the
 * decoders, and CheckDecodedTetraSweep decides when a sweep search is finished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DataAccessLayer;
using MainSolution;
using System.Drawing.Imaging;

namespace DralaDex
{
    public partial class fMain : Form
    {
        /// <summary>
        /// Builds the PAN expert grid for the loaded session, with one row per channel and power
        /// and EVM per antenna angle, and rebuilds LISTpan from it. infosetup receives one setup
        /// text per angle: slot 0 holds omni and slot k+1 holds the k-th angle step. lacdecoded
        /// receives the number of distinct decoded LACs. With no session loaded it returns null. An
        /// exception is logged, and the method returns null if it happens before the table is
        /// created, or the partly filled table if it happens after.
        /// </summary>
        public DataTable GeneratePANexpertReport(ref string[] infosetup, ref int lacdecoded)
        {
            DataTable TBL = null;
            try
            {
                // Nothing is built unless a session id has been loaded; otherwise the method
                // returns null.
                if (GlobalVar.IDloadSessione > 0) // Esiste una Sessione corrente
                {
                    using (DALUtility DAL = new DALUtility())
                    {
                        // The antenna list is searched by idAntenna for each measurement below, so
                        // that its type and description can be appended to that angle's setup
                        // text.
                        var tblInfoAntenna = SearchInfoAntenna();

                        // fix eventi duplicati
                        DataTable TBL1;
                        // Only the first row of the counter view is checked. If its counter is
                        // zero, UpdateCounterEventi runs once before any measurement is read.
                        string Query = "select * from viewCOUNTEVENTI where idSessione = " + GlobalVar.IDloadSessione.ToString() + " ORDER BY idEvento";
                        TBL1 = DAL.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, Query);
                        if (TBL1.Rows.Count > 0)
                        {
                            // Convert.ToUInt16 throws for counters outside 0..65535. The exception
                            // lands in the catch before the table exists, so the method returns
                            // null.
                            int cntSessione = Convert.ToUInt16(TBL1.Rows[0]["counter"]);
                            if (cntSessione == 0)
                            {
                                UpdateCounterEventi(GlobalVar.IDloadSessione);  // fix for double records
                            }
                        }

                        // DataTable

                        LISTpan = new List<clsPANO>();

                        // sPOW lists every measured angle, e.g. "0;45;90;135;180;225;270;315;"
                        // with a 45° step. Each entry lines up with the matching "cp,evm;" pair in
                        // sLEV built later.
                        string sPOW = "";
                        string sLEV = "";

                        TBL = new DataTable();
                        TBL.Clear();
                        TBL.Columns.Add("ID");
                        TBL.Columns.Add("CH", typeof(int));
                        // The hardware-only columns exist only when PanExpertActive and UseHW are
                        // both set, so every write to them below checks the same condition.
                        if (GlobalVar.PanExpertActive && GlobalVar.UseHW) TBL.Columns.Add("_CP");
                        TBL.Columns.Add("Frequency");
                        if (GlobalVar.PanExpertActive && GlobalVar.UseHW)
                        {
                            TBL.Columns.Add("DLFreq", typeof(int));
                            TBL.Columns.Add("ULFreq", typeof(int));
                            TBL.Columns.Add("MAINCH", typeof(int));
                            TBL.Columns.Add("MCC", typeof(int));
                        }
                        TBL.Columns.Add("MNC", typeof(int));
                        TBL.Columns.Add("LAC", typeof(int));
                        TBL.Columns.Add("MCCH,TCH");
                        TBL.Columns.Add("Omni", typeof(double));
                        TBL.Columns.Add("EVM", typeof(double));
                        // Adds one CP column and one EVM column per angle, named like "CP90°" and
                        // "EVM90°". The loop relies on a positive CP_StepDeg, which the later
                        // division by the step also needs.
                        for (int deg = 0; deg < 360; deg = deg + GlobalVar.CP_StepDeg.UiVal)
                        {
                            TBL.Columns.Add("CP" + deg.ToString() + "°", typeof(double));
                            TBL.Columns.Add("EVM" + deg.ToString() + "°", typeof(double));
                            sPOW = sPOW + deg.ToString() + ";";
                        }

                        // Columns N1..N32 receive the same-named measurement fields, but only from
                        // rows with a decoded LAC.
                        for (int n = 0; n < 32; n++)
                        {
                            TBL.Columns.Add("N" + (n + 1).ToString());
                        }

                        lacdecoded = 0;
                        List<int> CHarr = new List<int>();
                        List<int> LACarr = new List<int>();
                        // The query returns lac/frequency pairs, so one LAC can come back once per
                        // frequency; the Exists check keeps each LAC once before it is counted.
                        Query = " Select DISTINCT tblMisurazioni.lac, tblMisurazioni.frequency FROM tblMisurazioni, tblSessioni, tblEventi WHERE tblEventi.idSessione = tblSessioni.idSessione AND tblMisurazioni.idEvento = tblEventi.idEvento AND tblMisurazioni.lac > 0 AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + " AND tblEventi.eliminated = 0 ORDER by tblMisurazioni.idEvento";
                        TBL1 = DAL.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, Query);
                        for (int m = 0; m < TBL1.Rows.Count; m++)
                        {
                            int lac_id = Convert.ToInt32(TBL1.Rows[m]["lac"]);
                            if (lac_id > 0)
                            {
                                if (!LACarr.Exists(x => x == lac_id))
                                {
                                    LACarr.Add(lac_id);
                                }
                            }
                        }
                        lacdecoded = LACarr.Count;

                        String infoantennadsc = "";

                        // In hardware PAN expert or all-view mode, rows follow GlobalVar.FreqTable
                        // in its own order, one per entry, without removing repeats. Otherwise
                        // rows are only the channels where a LAC was decoded, kept unique and
                        // sorted ascending.
                        if ((GlobalVar.PanExpertActive && GlobalVar.UseHW) || GlobalVar.ModePanAllview)
                        {
                            for (int fq = 0; fq < GlobalVar.FreqTable.Length; fq++) // reset canali
                            {
                                // Table entries are scaled by 1e-6 before CalculateChannel, the
                                // same way the measurement frequencies are scaled below.
                                CHarr.Add(GlobalVar.CalculateChannel(GlobalVar.FreqTable[fq] * 1e-6));
                            }
                        }
                        else
                        {
                            Query = " Select DISTINCT tblMisurazioni.lac, tblMisurazioni.frequency FROM tblMisurazioni, tblSessioni, tblEventi WHERE tblEventi.idSessione = tblSessioni.idSessione AND tblMisurazioni.idEvento = tblEventi.idEvento AND tblMisurazioni.lac > 0 AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + " AND tblEventi.eliminated = 0 ORDER by tblMisurazioni.idEvento";
                            TBL1 = DAL.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, Query);
                            for (int m = 0; m < TBL1.Rows.Count; m++)
                            {
                                // Frequencies that map to channel 0 or below get no row.
                                int ch = (GlobalVar.CalculateChannel(Convert.ToInt32(TBL1.Rows[m]["frequency"]) * 1e-6));
                                if (ch > 0)
                                {
                                    if (!CHarr.Exists(x => x == ch))
                                    {
                                        CHarr.Add(ch); // ricostruisco freqTable
                                    }
                                }
                            }
                            CHarr.Sort();
                        }

                        // Row index i is the channel's position in CHarr. The fill loop finds rows
                        // with CHarr.FindIndex, so CHarr must stay unchanged from here on.
                        for (int i = 0; i < CHarr.Count; i++)
                        {
                            TBL.Rows.Add();
                            TBL.Rows[i]["ID"] = (i + 1).ToString();
                            TBL.Rows[i]["CH"] = CHarr[i].ToString();
                            TBL.Rows[i]["Frequency"] = GlobalVar.ConvertCHtoFreqHz(CHarr[i]);  // hz
                        }

                        // One slot for omni plus one per angle step. For example, a 30° step gives
                        // 360/30+1 = 13 slots, and angle 90 goes to slot 90/30+1 = 4.
                        infosetup = new String[360 / GlobalVar.CP_StepDeg.UiVal + 1];

                        // riempio tabella pan expert

                        if (!GlobalVar.ModePanAllview)
                        {
                            // Outside all-view, only frequencies that had a decoded LAC in any
                            // event of the session are read. In all-view, every frequency measured
                            // in the session is read. Both keep only non-eliminated events,
                            // ordered by event id, so a later event overwrites an earlier one's
                            // cell for the same channel and angle.
                            Query = "SELECT tblMisurazioni.*, tblEventi.angle,tblEventi.Setup,tblEventi.Span,tblEventi.CenterFrequency,tblEventi.idCPBandwidth,tblEventi.idAntenna,tblEventi.PathScreenshot FROM tblMisurazioni, tblEventi, tblSessioni " +
                                "WHERE tblMisurazioni.frequency IN( Select DISTINCT tblMisurazioni.frequency FROM tblMisurazioni, tblSessioni, tblEventi WHERE tblEventi.idSessione = tblSessioni.idSessione AND tblMisurazioni.idEvento = tblEventi.idEvento AND tblMisurazioni.lac> 0 AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + " ) AND tblEventi.idSessione = tblSessioni.idSessione AND tblMisurazioni.idEvento = tblEventi.idEvento AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + "  AND tblEventi.eliminated = 0 ORDER by tblMisurazioni.idEvento";
                        }
                        else                            
                        {
                            Query = "SELECT tblMisurazioni.*, tblEventi.angle,tblEventi.Setup,tblEventi.Span,tblEventi.CenterFrequency,tblEventi.idCPBandwidth,tblEventi.idAntenna,tblEventi.PathScreenshot FROM tblMisurazioni, tblEventi, tblSessioni " +
                                "WHERE tblMisurazioni.frequency IN( Select DISTINCT tblMisurazioni.frequency FROM tblMisurazioni, tblSessioni, tblEventi WHERE tblEventi.idSessione = tblSessioni.idSessione AND tblMisurazioni.idEvento = tblEventi.idEvento AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + " ) AND tblEventi.idSessione = tblSessioni.idSessione AND tblMisurazioni.idEvento = tblEventi.idEvento AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + "  AND tblEventi.eliminated = 0 ORDER by tblMisurazioni.idEvento";
                       }

                        TBL1 = DAL.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, Query);
                        foreach (DataRow r in TBL1.Rows)
                        {
                            String[] row = new String[TBL.Columns.Count];
                            // Angle -1 marks the omni measurement. Other angles fill CP columns
                            // only when they are a multiple of the step; any other angle is
                            // ignored.
                            int angle = Convert.ToInt16(r["angle"]);
                            int lac = Convert.ToInt32(r["lac"]);
                            double cp = Convert.ToDouble(r["cp"]);
                            long frequency = Convert.ToInt64(r["frequency"]);
                            long dlFreq = Convert.ToInt64(r["DLFreq"]);
                            long idAnt = Convert.ToInt64(r["idAntenna"]);
                            int mainch = Convert.ToInt32(r["mainch"]);
                            // An unknown antenna id gives index -1, and the setup text then gets
                            // no antenna suffix.
                            var idxAntInfo = tblInfoAntenna.FindIndex(x => x.id == idAnt);
                            if (idxAntInfo >= 0)
                                infoantennadsc = tblInfoAntenna[idxAntInfo].type + ":" + tblInfoAntenna[idxAntInfo].dsc;
                            else
                                infoantennadsc = "";

                            int ch = (GlobalVar.CalculateChannel(frequency * 1e-6));
                            // Measurements whose channel has no row are skipped, for example in
                            // FreqTable mode when the channel is not in the table.
                            int i = CHarr.FindIndex(a => a == ch);
                            if (i >= 0)
                            {
                                TBL.Rows[i]["Frequency"] = GlobalVar.ConvertCHtoFreqHz(ch);

                                // Identity fields are written only from rows with a decoded LAC,
                                // so a later undecoded measurement on the same channel does not
                                // clear them.
                                if (lac > 0)
                                {
                                    TBL.Rows[i]["MNC"] = r["mnc"];
                                    TBL.Rows[i]["LAC"] = lac;

                                    // A channel is labelled MCCH when it equals the decoded main
                                    // channel, and TCH otherwise.
                                    if (ch == mainch) // calc MCCH
                                        TBL.Rows[i]["MCCH,TCH"] = "MCCH";
                                    else
                                        TBL.Rows[i]["MCCH,TCH"] = "TCH";

                                    if (GlobalVar.PanExpertActive && GlobalVar.UseHW) //assignment canale Usate solo sul PANEXPERT
                                    {
                                        TBL.Rows[i]["DLFreq"] = r["dlFreq"];
                                        TBL.Rows[i]["ULFreq"] = r["ulFreq"];
                                        TBL.Rows[i]["MAINCH"] = r["mainch"];
                                        TBL.Rows[i]["MCC"] = r["mcc"];
                                    }

                                    for (int n = 0; n < 32; n++)
                                    {
                                        TBL.Rows[i]["N" + (n + 1).ToString()] = r["N" + (n + 1).ToString()];
                                    }
                                }

                                if (angle == -1)
                                {
                                    // EVM is written only for a positive BER, so zero or negative
                                    // values leave the cell empty.
                                    TBL.Rows[i]["Omni"] = r["cp"];
                                    double BER = Convert.ToDouble(r["BER"]);
                                    if (BER > 0)
                                        TBL.Rows[i]["EVM"] = r["BER"];

                                    // info 
                                    infosetup[0] = "CF:" + r["CenterFrequency"].ToString() + "Hz\nSpan:" + r["Span"].ToString() + "Hz\n" + DecodeSetupEvent(r["Setup"].ToString()) + infoantennadsc;
                                }
                                else if (angle % GlobalVar.CP_StepDeg.UiVal == 0)
                                {
                                    double BER = Convert.ToDouble(r["BER"]);
                                    TBL.Rows[i]["CP" + angle + "°"] = r["cp"];
                                    if (BER > 0)
                                        TBL.Rows[i]["EVM" + angle + "°"] = r["BER"];

                                    // info 
                                    int idx = angle / GlobalVar.CP_StepDeg.UiVal + 1;
                                    // Worked slot: with a 45° step, angle 135 gives 135/45+1 = 4,
                                    // so infosetup[4] holds that angle's centre frequency, span,
                                    // decoded setup and antenna text.
                                    infosetup[idx] = "CF:" + r["CenterFrequency"].ToString() + "Hz\nSpan:" + r["Span"].ToString() + "Hz\n" + DecodeSetupEvent(r["Setup"].ToString()) + infoantennadsc;
                                }
                            }
                        }

                        // Without PanExpertActive, both counters are zeroed here and rebuilt from
                        // this table in the loop below. With it, they are left untouched.
                        if (!GlobalVar.PanExpertActive) // panexpert counting is handled on realtime scanned data
                        {
                            GlobalVar.mcchCount = 0;
                            GlobalVar.tchCount = 0;
                        }

                        // Summarises each row into a clsPANO: the strongest direction, the
                        // per-angle level string, and the parsed LAC and MNC.
                        foreach (DataRow r in TBL.Rows)
                        {
                            sLEV = "";
                            string val;
                            int lac = 0;
                            int mnc = 0;
                            // cpDIV -2 means the row has no power value at all, and -1 means omni
                            // is strongest. Otherwise cpDIV is the angle with the highest CP. For
                            // example, with Omni -80, CP0 -75 and CP90 -70, the result is cpDIV 90
                            // and cpMAX -70. The comparison is strict, so on a tie omni or the
                            // lower angle is kept.
                            int cpDIV = -2;
                            double cpMAX = -1000;
                            string mesg;

                            if (GlobalVar.ExtractNumFromString(r["Omni"].ToString(), out mesg))
                            {
                                cpMAX = Convert.ToDouble(mesg);
                                cpDIV = -1;
                            }

                            for (int deg = 0; deg < 360; deg = deg + GlobalVar.CP_StepDeg.UiVal)
                            {
                                if (GlobalVar.ExtractNumFromString(r["CP" + deg + "°"].ToString(), out mesg))
                                {
                                    double cpVal = Convert.ToDouble(mesg);
                                    if (cpVal > cpMAX)
                                    {
                                        cpDIV = deg;
                                        cpMAX = cpVal;
                                    }
                                }
                                // A pair is appended for every angle, even an empty one (",;"), so
                                // the k-th pair always matches the k-th angle in sPOW.
                                sLEV = sLEV + r["CP" + deg.ToString() + "°"] + "," + r["EVM" + deg.ToString() + "°"] + ";";

                            }

                            // LAC and MNC stay 0 when their cells are empty or hold no number.
                            if (GlobalVar.ExtractNumFromString(r["LAC"].ToString(), out mesg))
                            {
                                lac = Convert.ToInt32(mesg);
                            }

                            if (GlobalVar.ExtractNumFromString(r["MNC"].ToString(), out mesg))
                            {
                                mnc = Convert.ToInt32(r["MNC"]);
                            }

                            if (!GlobalVar.PanExpertActive)
                            {
                                if (r["MCCH,TCH"].ToString() == "MCCH")
                                    GlobalVar.mcchCount++;
                                else if (r["MCCH,TCH"].ToString() == "TCH")
                                    GlobalVar.tchCount++;
                            }

                            // A clsPANO is added for every row, including channels with no
                            // measurement; those carry cpDIV -2 and cpMAX "-1000".
                            LISTpan.Add(new clsPANO(GlobalVar.IDloadProject, GlobalVar.IDloadSessione, sPOW, sLEV, r["Omni"].ToString(), r["EVM"].ToString(), r["Frequency"].ToString(), mnc, lac, Convert.ToInt32(r["CH"]), cpDIV, cpMAX.ToString(), cpDIV.ToString(), ""));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                String Msg = "fMain (GenerateIHCexpertReport): " + ex.Message + "\n" + ex.StackTrace;
                Log(Msg, "Main");
            }
            return TBL;
        }


        /// <summary>
        /// Builds the table behind the polar diagram: for each decoded channel, its LAC, its
        /// MCCH/TCH label, omni power and per-angle CP. Rows without omni power are dropped, as are
        /// TCH rows when onlyMCCH is set; the rest are sorted strongest omni first and LISTpol is
        /// rebuilt. With no session loaded it returns null, and an exception is logged and returns
        /// the table as far as it got.
        /// </summary>
        public DataTable GenerateDiagramTable(Boolean onlyMCCH)
        {
            DataTable tbl = null;
            try
            {
                if (GlobalVar.IDloadSessione > 0) // Esiste una Sessione corrente
                {
                    using (DALUtility DAL = new DALUtility())
                    {
                        // DataTable
                        tbl = new DataTable();
                        tbl.Clear();
                        tbl.Columns.Add("LAC", typeof(int));
                        tbl.Columns.Add("CH", typeof(int));
                        tbl.Columns.Add("MCCH,TCH");
                        tbl.Columns.Add("Omni", typeof(double));
                        for (int deg = 0; deg < 360; deg = deg + GlobalVar.CP_StepDeg.UiVal)
                        {
                            tbl.Columns.Add("CP" + deg.ToString() + "°", typeof(double));
                        }

                        List<int> CHarr = new List<int>();
                        // Rows are only channels above 0 that have a decoded LAC in non-eliminated
                        // events of the session, kept unique and sorted ascending.
                        string Query = " Select DISTINCT tblMisurazioni.lac, tblMisurazioni.frequency FROM tblMisurazioni, tblSessioni, tblEventi WHERE tblEventi.idSessione = tblSessioni.idSessione AND tblMisurazioni.idEvento = tblEventi.idEvento AND tblMisurazioni.lac > 0 AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + " AND tblEventi.eliminated = 0 ORDER by tblMisurazioni.idEvento";
                        DataTable tbl1 = DAL.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, Query);
                        for (int m = 0; m < tbl1.Rows.Count; m++)
                        {
                            int ch = (GlobalVar.CalculateChannel(Convert.ToInt32(tbl1.Rows[m]["frequency"]) * 1e-6));
                            if (ch > 0)
                            {
                                if (!CHarr.Exists(x => x == ch))
                                {
                                    CHarr.Add(ch);
                                }
                            }
                        }
                        CHarr.Sort();
                        for (int i = 0; i < CHarr.Count; i++)
                        {
                            tbl.Rows.Add();
                            tbl.Rows[i]["CH"] = CHarr[i].ToString();
                        }
                        // Measurements are limited to the same decoded frequencies and ordered by
                        // event id, so later events overwrite earlier values in the same cell.
                        Query = "SELECT tblMisurazioni.*, tblEventi.angle,tblEventi.Setup FROM tblMisurazioni, tblEventi, tblSessioni " +
                                "WHERE tblMisurazioni.frequency IN( Select DISTINCT tblMisurazioni.frequency FROM tblMisurazioni, tblSessioni, tblEventi WHERE tblEventi.idSessione = tblSessioni.idSessione AND tblMisurazioni.idEvento = tblEventi.idEvento AND tblMisurazioni.lac> 0 AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + " AND tblEventi.eliminated = 0 ) " +
                                "AND tblEventi.idSessione = tblSessioni.idSessione AND tblMisurazioni.idEvento = tblEventi.idEvento AND tblEventi.idSessione = " + GlobalVar.IDloadSessione.ToString() + " AND tblEventi.eliminated = 0 ORDER by tblMisurazioni.idEvento";
                        tbl1 = DAL.GetTbl_From_StringSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, Query);
                        foreach (DataRow r in tbl1.Rows)
                        {
                            String[] row = new String[tbl.Columns.Count];
                            int angle = Convert.ToInt16(r["angle"]);
                            int lac = Convert.ToInt32(r["lac"]);
                            double cp = Convert.ToDouble(r["cp"]);
                            long frequency = Convert.ToInt64(r["frequency"]);
                            long dlFreq = Convert.ToInt64(r["DLFreq"]);
                            int ch = (GlobalVar.CalculateChannel(frequency * 1e-6));
                            int i = CHarr.FindIndex(a => a == ch);
                            if (i >= 0)
                            {
                                if (lac > 0)
                                {
                                    tbl.Rows[i]["LAC"] = lac;
                                    // The label is MCCH when the row's downlink frequency lies
                                    // strictly within 100 of the measured frequency. For example,
                                    // frequency 390012500 with dlFreq 390012550 gives MCCH, while
                                    // a dlFreq 200 away gives TCH.
                                    if (dlFreq > frequency - 100 && dlFreq < frequency + 100)
                                        tbl.Rows[i]["MCCH,TCH"] = "MCCH";
                                    else
                                        tbl.Rows[i]["MCCH,TCH"] = "TCH";
                                }
                            }

                            // Unlike the LAC block above, this runs without checking i: the query
                            // takes only frequencies decoded in non-eliminated events, as CHarr
                            // does, so each row's channel is in CHarr.
                            if (angle == -1)
                            {
                                tbl.Rows[i]["Omni"] = r["cp"];
                            }
                            else if (angle % GlobalVar.CP_StepDeg.UiVal == 0)
                            {
                                tbl.Rows[i]["CP" + angle + "°"] = r["cp"];
                            }
                        }
                        // Rows were only added and never accepted, so Delete removes them from
                        // Rows at once and shifts the later indices. Walking from the end keeps
                        // the indices still to be visited valid.
                        for (int i = tbl.Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow dr = tbl.Rows[i];
                            string s = dr["Omni"].ToString();
                            string mcchOrTch = dr["MCCH,TCH"].ToString();
                            if (s.Length == 0)
                                dr.Delete();
                            if (onlyMCCH && mcchOrTch == "TCH")
                                dr.Delete();
                        }
                        // AcceptChanges commits the pending row changes before the rows are
                        // counted and sorted.
                        tbl.AcceptChanges();
                        if (tbl.Rows.Count > 0)
                        {
                            // Setting the view's Sort and calling ToTable produces a new table
                            // ordered by Omni descending; the strongest channel is then row 0.
                            DataView dv = tbl.DefaultView; // ordino in base alla potenza
                            dv.Sort = "Omni DESC";
                            tbl = dv.ToTable();
                        }
                        string col = "", set = "";
                        // Both strings always get DiagramViewLine entries. For example, with
                        // DiagramViewLine 5 and 3 rows, the 3 strongest channels take colorlist
                        // colours 0..2 and their LACs, and two "255,255,255;" and two empty ";"
                        // entries pad the rest.
                        int nlines = Math.Min(tbl.Rows.Count, GlobalVar.DiagramViewLine.UiVal);
                        for (int i = 0; i < nlines; i++)
                        {
                            DataRow r = tbl.Rows[i];
                            col = col + uc_P.polarPlot.colorlist[i].R.ToString() + "," + uc_P.polarPlot.colorlist[i].G.ToString() + "," + uc_P.polarPlot.colorlist[i].B.ToString() + ";";
                            set = set + r["LAC"].ToString() + ";";
                        }
                        for (int i = nlines; i < GlobalVar.DiagramViewLine.UiVal; i++)
                        {
                            col += "255,255,255;";
                            set += ";";
                        }
                        // LISTpol is replaced by a single report entry that carries the colour and
                        // LAC strings.
                        LISTpol = new List<clsPOLreport>();
                        LISTpol.Add(new clsPOLreport(GlobalVar.IDloadProject, GlobalVar.IDloadSessione, tbl.Columns.Count < GlobalVar.DiagramViewLine.UiVal ? tbl.Columns.Count : GlobalVar.DiagramViewLine.UiVal, col, set));
                    }
                }
            }
            catch (Exception ex)
            {
                String Msg = "fMain (GenerateIHCexpertReport): " + ex.Message + "\n" + ex.StackTrace;
                Log(Msg, "Main");
            }
            return tbl;
        }

        /// <summary>
        /// Returns the index of the first grid column named "Omni", or -1 when there is none or an
        /// exception is logged.
        /// </summary>
        public int SearchIndexOmnigrid(int degtofound, DataGridView grid)
        {
            int idxTrovato = -1;
            try
            {
                //ricerco header lac
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    string fi = "Omni";
                    if (grid.Columns[i].Name == fi)
                    {
                        idxTrovato = i;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                String Msg = "ctlGrid (SearchIndexOmnigrid): " + ex.Message + "\n" + ex.StackTrace;
                Log(Msg, "EXC");
            }
            return idxTrovato;
        }

        /// <summary>
        /// Returns the index of the first grid column named "OmniMax", or -1 when there is none or
        /// an exception is logged.
        /// </summary>
        public int SearchIndexOmnigridSub(int degtofound, DataGridView grid)
        {
            int idxTrovato = -1;
            try
            {
                //ricerco header lac
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    string fi = "OmniMax";
                    if (grid.Columns[i].Name == fi)
                    {
                        idxTrovato = i;
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                String Msg = "fMain (SearchIndexOmnigridSub): " + ex.Message + "\n" + ex.StackTrace;
                Log(Msg, "EXC");
            }
            return idxTrovato;
        }

        /// <summary>
        /// Creates the provider that maps names of the form "refApp_refCtl" to the refresh run when
        /// a scan closes. It must run before UpdateEventEndScan, which uses the provider.
        /// </summary>
        private void InitProviderFunction()
        {
            provider = new StringMethodProvider();
            provider.Register("IHC_Mappa", args => IHC_Mappa());
            provider.Register("FM_Mappa", args => FM_Mappa());
            provider.Register("PM_Grid", args => PM_Grid());
            provider.Register("SV_Main", args => SV_Main());
        }

        /// <summary>
        /// Acts only while an event id is set (0 or above), so CloseScan calls it before clearing
        /// IDlastEvento. An exception from Intercept is logged and does not stop the caller.
        /// </summary>
        private void UpdateEventEndScan()
        {
            if (GlobalVar.IDlastEvento >= 0)
            {
                String fun = GlobalVar.refApp + "_" + GlobalVar.refCtl;
                try
                {
                    provider.Intercept(fun);
                }
                catch (Exception ex)
                {
                    String Msg = "fMain (provider.Intercept): " + ex.Message + "\n" + ex.StackTrace;
                    Log(Msg, "Main");
                }
            }
        }

        /// <summary>
        /// The IHC and FM map views both refresh the same map table.
        /// </summary>
        private void IHC_Mappa()
        {
            uc_Mp.UpdateTabellaMap();
        }

        private void FM_Mappa()
        {
            uc_Mp.UpdateTabellaMap();
        }

        /// <summary>
        /// In PM with the Grid control, the end of a scan reloads the pan test into the grid.
        /// </summary>
        private void PM_Grid()
        {
            uc_G.LoadPanTest();
        }

        /// <summary>
        /// Re-runs the LAC query for the current MCCH search value, then refreshes the main
        /// control's LAC, TCH, MCCH and total counts.
        /// </summary>
        private void SV_Main()
        {
            QrySearchLAConDB(GlobalVar.MCCHsearch);
            uc_M.NumberOfLac();
            uc_M.NumberOfTch();
            uc_M.NumberOfMcch();
            uc_M.TchPlusMcch();
        }

        /// <summary>
        /// The steps run in this order: restore the pre-sub-receiver settings, run the provider
        /// refresh while IDlastEvento is still valid, then clear the event id and the communication
        /// flag. An exception is swallowed, so any steps after the failing one are left undone.
        /// </summary>
        private void CloseScan()
        {
            try
            {
                EndSubReceiverScan();
                UpdateEventEndScan();
                GlobalVar.IDlastEvento = -1;
                if (uc_G != null)
                    uc_G.EndCPMeasButton();

                GlobalVar.ActiveCommunication = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each call counts one finished sub-receiver pass. For example, with NUM_SUBRECEIVER 3,
        /// the third call reaches 3, closes the scan and resets the main control's measurement
        /// button.
        /// </summary>
        private void NextSubScan()
        {
            counterSubreceiver++;
            SubReceiverOnProgress = false;
            if (counterSubreceiver >= GlobalVar.NUM_SUBRECEIVER)
            {
                CloseScan();
                if (uc_M != null)
                    uc_M.EndCPMeasButton();
            }
        }

        /// <summary>
        /// Old_CenterFreqManual is above 0 only after StartSubReceiver saved it. Restoring sets
        /// both saved values back to -1, so a second call does nothing. The centre frequency and
        /// filter are restored first, then start/stop are derived from the centre, and then
        /// ReclcTableFreq runs.
        /// </summary>
        public void EndSubReceiverScan()
        {
            if (Old_CenterFreqManual > 0)
            {
                GlobalVar.CenterFreqManual.UiVal = Old_CenterFreqManual;
                GlobalVar.BwFilterIdx.UiVal = Old_BwFilterIdx;
                GlobalVar.CheckStartStop_daCenter();
                ReclcTableFreq();
                SubReceiverOnProgress = false;
                ScansioneSubReceiver = false;
                Old_CenterFreqManual = -1;
                Old_BwFilterIdx = -1;
            }
        }

        /// <summary>
        /// The sweep starts only when the selected filter preset step is 25000; any other preset
        /// shows a prompt and stops the sweep. Decode flags are cleared first, so channels from an
        /// earlier sweep do not count as decoded.
        /// </summary>
        public void StartScan()
        {
            if (GlobalVar.FilterBwPresetStep[GlobalVar.BwFilterIdx.UiVal] == 25000)
            {
                // Reset Decode Flag;
                for (int k = 0; k < GlobalVar.tetraFormInfoUi.isActive.Length; k++)
                    GlobalVar.tetraFormInfoUi.isActive[k] = 0;

                NextScan = true;

                GlobalVar.isSweepMode.UiVal = 1;
                GlobalVar.isSweepEnd = false;   // a "Scan+CP" CP waits for this sweep to end
                SetLblSweep(true);
            }
            else
            {
                MessageBox.Show("Please, Select Tetra Bw");
                StopScan();
            }
        }

        /// <summary>
        /// Clearing the event id also keeps UpdateEventEndScan from running a refresh for this
        /// scan.
        /// </summary>
        public void StopScan()
        {
            GlobalVar.IDlastEvento = -1;
            GlobalVar.isSweepMode.UiVal = 0;
            SetLblSweep(false);
        }

        /// <summary>
        /// Marks the sweep finished and updates the label through SetLblSweepCb. When no PAN CP run
        /// is active, the sweep power and error vectors are stored before the sub-receiver stage
        /// starts.
        /// </summary>
        private void SweepEnd()
        {
            GlobalVar.isSweepMode.UiVal = 0;
            GlobalVar.isSweepEnd = true;
            SetLblSweepCb(false);
            if (!GlobalVar.PanCPstart)
            {
                SaveOnTbAlllMisurazioni(GlobalPowerValues, VectorErr); // va memorizzato prima del sub sweep
                StartSubReceiver();
            }
        }

        /// <summary>
        /// Outside PM, this resets the pass counter and saves the centre frequency and filter
        /// index, which EndSubReceiverScan restores, before the sub-receiver flag is set. In PM
        /// there is no sub-receiver stage and the scan closes at once.
        /// </summary>
        private void StartSubReceiver()
        {
            if (GlobalVar.refApp != "PM")
            {
                counterSubreceiver = 0;
                Old_CenterFreqManual = GlobalVar.CenterFreqManual.UiVal;
                Old_BwFilterIdx = GlobalVar.BwFilterIdx.UiVal;
                ScansioneSubReceiver = true;
            }
            else
            {
                CloseScan();
            }
        }

        /// <summary>
        /// Splits the sweep range into SweepPointN bins and returns the centre of each bin in Hz.
        /// For example, 380–390 with 400 points gives a bin width of 10e6/400 = 25000, so the first
        /// point is 380012500 and the last is 380012500+399·25000 = 389987500.
        /// </summary>
        private uint[] GenerateFreqTable()
        {
            uint[] tbl = new uint[GlobalVar.SweepPointN.UiVal];

            double fmedio = (GlobalVar.StopFrequencySweep.UiVal + GlobalVar.StartFrequencySweep.UiVal) / 2;
            double bw2 = (GlobalVar.StopFrequencySweep.UiVal - GlobalVar.StartFrequencySweep.UiVal); // MHz
            double fbase = (bw2) * 1e6 / GlobalVar.SweepPointN.UiVal;
            // The step between points is the bin width rounded to a whole number, while the
            // half-bin offset for the first point uses the unrounded width.
            int rbw = Convert.ToInt32(Math.Floor(fbase + 0.5));
            double fstart = GlobalVar.StartFrequencySweep.UiVal * 1e6 + fbase / 2;

            for (int i = 0; i < GlobalVar.SweepPointN.UiVal; i++)
            {
                tbl[i] = Convert.ToUInt32(fstart + i * rbw);
            }
            Array.Sort(tbl);
            return tbl;
        }

        /// <summary>
        /// Chooses the frequencies handed to the decoders, filling at most RxArrayLength slots.
        /// foundCH reports whether any slot was filled. PointerFreqTable records where the
        /// selection loop stopped. An exception inside the selection is logged, and the RxInfo is
        /// returned as far as it got, or null.
        /// </summary>
        private RxInfo GenerateFreqSweepTable(uint[] Frequencies, int RxArrayLength, ref Boolean foundCH)
        {
            int i;
            int rxArrayLength = RxArrayLength;
            foundCH = false;
            RxInfo toReturn = null;
            int k = 0;
            if (GlobalVar.ModeSweepSearch == Sweep_Mode.Thr)
            {
                try
                {
                    // The decoder count is capped at the number of swept frequencies, so the
                    // RxInfo arrays are never longer than Frequencies.
                    if (Frequencies.Length <= RxArrayLength)
                        rxArrayLength = Frequencies.Length;

                    toReturn = new RxInfo(rxArrayLength);

                    // Frequencies are picked by threshold only when there is one power value per
                    // frequency; otherwise the first frequencies of the band are taken regardless
                    // of power.
                    if (GlobalPowerValues.Length == Frequencies.Length)
                    {
                        for (i = 0; i < Frequencies.Length; i++)
                        {
                            if (GlobalPowerValues[i] > GlobalVar.SogliaSweepMode.UiVal)
                            {
                                // When all slots are full the loop breaks, leaving i at the first
                                // above-threshold frequency that did not fit. If all frequencies
                                // were scanned, i equals Frequencies.Length.
                                if (k >= rxArrayLength) break;   // numero massimo supportato da decodifica
                                toReturn.tuningFreq[k] = Frequencies[i];
                                toReturn.isActive[k] = 1;
                                k++;
                                foundCH = true;
                            }
                        }
                        PointerFreqTable = i;
                    }
                    else                // tutta la banda
                    {
                        // Takes the first rxArrayLength frequencies in table order and marks each
                        // slot active.
                        for (i = 0; i < rxArrayLength; i++)
                        {
                            toReturn.tuningFreq[i] = Frequencies[i];
                            toReturn.isActive[i] = 1;
                            k++;
                            foundCH = true;
                        }
                        PointerFreqTable = i;
                    }
                }
                catch (Exception ex)
                {
                    String Msg = "fMain (GenerateFreqSweepTableA): " + ex.Message + "\n" + ex.StackTrace;
                    Log(Msg, "Main");
                }
            }
            else
            {
                try
                {
                    // In modes other than Thr, frequencies come straight from GlobalVar.FreqList
                    // in list order, capped at the decoder count.
                    if (GlobalVar.FreqList.Length <= RxArrayLength)
                        rxArrayLength = GlobalVar.FreqList.Length;

                    toReturn = new RxInfo(rxArrayLength);
                    for (i = 0; i < GlobalVar.FreqList.Length; i++)
                    {
                        if (k >= rxArrayLength) break;   // numero massimo supportato da decodifica
                        toReturn.tuningFreq[k] = GlobalVar.FreqList[i];
                        toReturn.isActive[k] = 1;
                        k++;
                        foundCH = true;
                    }
                    PointerFreqTable = i;
                }
                catch (Exception ex)
                {
                    String Msg = "fMain (GenerateFreqSweepTableB): " + ex.Message + "\n" + ex.StackTrace;
                    Log(Msg, "Main");
                }
            }
            // Neighbour slots are sized by the number of swept frequencies. Decode counters,
            // timers and started flags are sized by the uncapped RxArrayLength, so they can be
            // longer than the returned arrays; CheckDecodedTetraSweep therefore loops only over
            // the shorter length.
            GenerateTetraNeighSweep(Frequencies.Length);
            GenerateDecodedTetraCountSweep(RxArrayLength);
            // New arrays replace the previous timers and flags; the timer entries start as null
            // and the flags as false.
            GlobalVar.DecodedTetraTimeout = new Stopwatch[RxArrayLength];
            GlobalVar.DecodedTetraTimeStarted = new bool[RxArrayLength];
            return toReturn;
        }

        /// <summary>
        /// Makes one neighbour slot per swept frequency and passes each index to
        /// RemoveNeighboursGridSweep.
        /// </summary>
        private void GenerateTetraNeighSweep(int len)
        {
            GlobalVar.tetraNeighboursSweep = new uint[len][];
            for (int k = 0; k < GlobalVar.tetraNeighboursSweep.Length; k++)
            {
                RemoveNeighboursGridSweep(k);
            }
        }

        /// <summary>
        /// Replaces the per-decoder decode counters and decoded flags with new arrays sized by len,
        /// all zero and false.
        /// </summary>
        private void GenerateDecodedTetraCountSweep(int len) // numero elementi come lunghezza array
        {
            GlobalVar.DecodedTetraCountSweep = new int[len];
            Array.Clear(GlobalVar.DecodedTetraCountSweep, 0, GlobalVar.DecodedTetraCountSweep.Length);

            GlobalVar.DecodedTetraSweep = new Boolean[len];
            Array.Clear(GlobalVar.DecodedTetraSweep, 0, GlobalVar.DecodedTetraSweep.Length);
        }

        /// <summary>
        /// Checks each decoder slot and runs VerifySweepTab on it once it has decoded or timed out.
        /// goNextScan is set to true when any verification succeeds. The method returns true only
        /// when no active frequency is left in FreqSweepTable and a TCH was found.
        /// </summary>
        private bool CheckDecodedTetraSweep(ref bool goNextScan)                                    // check se decodificato per il canale RxIndex
        {
            bool toRet = false;
            bool verific, foundTch;
            foundTch = false;
            // The loop runs over the shorter of the decode counters and the active flags, because
            // the two arrays can differ in length.
            int len = GlobalVar.DecodedTetraCountSweep.Length < GlobalVar.FreqSweepTable.isActive.Length ? GlobalVar.DecodedTetraCountSweep.Length : GlobalVar.FreqSweepTable.isActive.Length;

            try
            {
                for (int j = 0; j < len; j++)
                {
                    // A decoded slot is verified at once, except while a neighbour search is
                    // running.
                    if (GlobalVar.DecodedTetraCountSweep[j] > 0 && GlobalVar.DecodedTetraSweep[j] && !GlobalVar.NeighboursSearch)
                    {
                        verific = VerifySweepTab(j, ref foundTch);
                        // goNextScan is only ever set to true here, so the caller's starting value
                        // stands when nothing verifies.
                        if (verific) goNextScan = true;
                        // foundTch is not reset between slots, so once any slot reports a TCH,
                        // toRet stays true.
                        if (foundTch) toRet = true;
                    }
                    else
                    {
                        // An undecoded slot is verified once its timer is running and has reached
                        // TimeoutSweepMode milliseconds.
                        if (GlobalVar.DecodedTetraTimeout[j].IsRunning && !((GlobalVar.DecodedTetraTimeout[j].ElapsedMilliseconds) < GlobalVar.TimeoutSweepMode.UiVal))
                        {
                            verific = VerifySweepTab(j, ref foundTch);
                            if (verific) goNextScan = true;
                            if (foundTch) toRet = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                String Msg = "fMain (CheckDecodedTetraSweep): " + ex.Message + "\n" + ex.StackTrace;
                Log(Msg, "Main");
            }
            // FindIndex gives -1 when no frequency is still marked active. Only then, together
            // with a found TCH, does the search count as finished.
            int idxActive = Array.FindIndex(GlobalVar.FreqSweepTable.isActive, w => w != 0);
            return (idxActive < 0 && toRet); //se è vera la ricerca è eseguita e termina
        }
    }
}
