/*
 * Builds and runs the SQLite statements behind measurement sessions: it writes projects, sessions,
 * map images, antennas with their offset points, events and their measurement rows, and reads some
 * of them back. Most methods open a DALUtility against the database picked by
 * GlobalVar.DBlist[_idxDBlist], build each statement by concatenation with text passed through
 * SqlText and decimals written in the invariant culture, and log exceptions instead of rethrowing
 * them. StartScanEvent writes the event row first, and the measurement writers then tie their rows
 * to GlobalVar.IDlastEvento and IDlastPosizione. DecodeSetupEvent turns a stored setup string back
 * into readable text, while StopRecording, WaitScan and the image helpers support the measurement
 * flow around these writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Data.SQLite;
using System.Globalization;
using DataAccessLayer;
using System.Reflection;
using MainSolution;
using OfficeOpenXml;
using OfficeOpenXml.Style;
namespace DralaDex
{
    public partial class fMain : Form
    {
        /// <summary>
        /// Walks the semicolon-separated entries of a setup string and appends one readable piece
        /// per recognised entry. Each entry is a one-letter key, one separator character, then its
        /// value from the third character on. Entries of two characters or fewer are skipped, and
        /// unknown keys add nothing. For example "A:30;N:1" gives the translated timeout label with
        /// ":30", then the neighbours label with ":On", each ending in a newline. A value that is
        /// not an integer makes Convert.ToInt32 throw, and this method does not catch it.
        /// </summary>
        public string DecodeSetupEvent(string evtsetup)
        {
            string str = "";
            string[] evtsettingList = evtsetup.Split(';');
            int valorenum;
            // Remembers the value of the last R entry, so later T and L entries know which form
            // was chosen: 0 shows the threshold, 1 shows the channel list. Before any R entry it
            // is 0, so a T entry alone still prints.
            int idlist=0;

            for(int i=0; i < evtsettingList.Length; i++)
            {
                // Length above 2 guarantees that Substring(2) yields at least one character, so an
                // entry such as "A:" is ignored.
                if(evtsettingList[i].Length > 2)
                {    
                    switch (evtsettingList[i].Substring(0, 1))
                    {
                        case "A":
                            valorenum = System.Convert.ToInt32(evtsettingList[i].Substring(2));
                            str = str + Traduci("Scan Analyze Timeout", "lbl_0014") + ":" + valorenum.ToString() + "\n";
                            break;
                        case "N":
                            valorenum = System.Convert.ToInt32(evtsettingList[i].Substring(2));
                            str = str + Traduci("Neighbours Scan", "lbl_0015");
                            // Any nonzero value reads as On, not only 1.
                            if(valorenum==0)
                                str = str + ":Off";
                            else
                                str = str + ":On";

                            str = str + "\n";
                            break;
                        case "M":
                            valorenum = System.Convert.ToInt32(evtsettingList[i].Substring(2));
                            // 0 prints MCCH alone, and any other value adds TCH.
                            if(valorenum == 0)
                            {
                            str = str + "MCCH";
                            }
                            else
                            {
                            str = str + "MCCH" + " " + "+" + " " + "TCH";
                            }
                            str = str + "\n";
                            break;
                        case "R":
                            // The R entry writes its label without a newline. The T or L entry
                            // after it closes the line with the value in brackets, so the entries
                            // must come in the order R, then T or L, for the line to end.
                            idlist = System.Convert.ToInt32(evtsettingList[i].Substring(2));
                            if(idlist == 0)
                                str = str + Traduci("CP Threshold", "lbl_0017");
                            else
                                str = str + Traduci("Channel List ", "lbl_0018");
                            break;
                        case "T":
                            valorenum = System.Convert.ToInt32(evtsettingList[i].Substring(2));
                            // T holds hundredths of a dB: 1250 becomes 12.5 and prints as "
                            // (12.50dB)" with two decimals. The value is parsed even when it is
                            // not shown, so a bad T value throws whatever the last R value was.
                            float p = (float)valorenum / 100;
                            if(idlist==0)
                            {
                                str = str +" (" +p.ToString("0.00") + "dB)" + "\n";
                            }
                        break;

                        case "L":
                            // The text after the separator is copied as it is, without parsing,
                            // and appears only when the last R value was 1.
                            if(idlist==1)
                            {
                                str = str +" (" + evtsettingList[i].Substring(2) + ")" + "\n";
                            }
                        break;

                        case "S":   //spectrum settings

                                // Spectrum and P entries appear only for the PM application with
                                // receiver 0. In every other case they add nothing, and their
                                // values are not parsed at all.
                                if((MainSolution.GlobalVar.refApp == "PM" && MainSolution.GlobalVar.SelectedReceiver == 0))
                                {
                                    //SPECTRUM SETTINGS
                                    valorenum = System.Convert.ToInt32(evtsettingList[i].Substring(2));
                                    str = str  +  Traduci("CP Settings", "GRPCPSETTING") + "\n";
                                    str = str +  Traduci("Time Save", "lbl_0007") + ":" + valorenum.ToString() + "\n";
                                }

                            break;

                        case "P":
                                if((MainSolution.GlobalVar.refApp == "PM" && MainSolution.GlobalVar.SelectedReceiver == 0))
                                {
                                    valorenum = System.Convert.ToInt32(evtsettingList[i].Substring(2));
                                    // The P value indexes CP_ModeTypeList directly, so a value
                                    // outside the list throws.
                                    str = str +  Traduci("Mode Save", "lbl_0008") + ":" + MainSolution.GlobalVar.CP_ModeTypeList[valorenum] + "\n";
                                }
                        break;

                        case "E":   //activate the bias ******************************

                            valorenum = System.Convert.ToInt32(evtsettingList[i].Substring(2));
                            // 0 prints ANTENNA OFF, and any other value prints ANTENNA ON.
                            if(valorenum == 0)
                            {
                                str = str + "ANTENNA OFF";
                            }
                            else
                            {
                                str = str + "ANTENNA ON";
                            }
                            str = str + "\n";
                        break;
                    }
                }
            }
            return str;
        }
        /// <summary>
        /// Stops recording only when the acquisition mode is 1, by sending hardware parameter 6
        /// with value 0 through CmdSetHwParamsToHwsFile. On a zero result it asks for the DSP
        /// library to be reloaded and the sweep table to be resent, puts the mode back to 0 and
        /// reinitialises the controls. It returns -1 when no recording was active, otherwise the
        /// command result. A nonzero result leaves the mode at 1.
        /// </summary>
        public int StopRecording()
        {
            int es = -1;
            if (MainSolution.GlobalVar.dllAcquisitionMode.UiVal == 1)
            {
                // stop recording

                es = CmdSetHwParamsToHwsFile(6, 0);
                if (es == 0)
                {
                    MainSolution.GlobalVar.ReloadDSPlib = true;
                    MainSolution.GlobalVar.ForceSendSweepTable = true;
                    System.Threading.Thread.Sleep(1);
                    MainSolution.GlobalVar.dllAcquisitionMode.UiVal = 0;
                    InitControls2();
                }
            }
            return es;
        }
        /// <summary>
        /// Returns the next position number for the loaded session: the number of viewCOUNTEVENTI
        /// rows for that session with idTipoEvento below 4, plus one. In StartScanEvent's numbering
        /// those types are Scan, CP and Scan+CP, so sub-receiver events (4 to 6) do not move it on.
        /// With three such events the result is 4. On an error the exception is logged and 0 is
        /// returned.
        /// </summary>
        public int CalcNewIdxPosizione()
        {
            int idxnewpos = 0;
            try
            {
                using (DALUtility dal = new DALUtility())
                {
                    string sql = "SELECT * FROM viewCOUNTEVENTI WHERE idSessione = " + MainSolution.GlobalVar.IDloadSessione.ToString() + " and " + "idTipoEvento<4";
                    DataTable t = dal.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sql);
                    // Matching rows are loaded and counted in memory. An empty result gives 1.
                    idxnewpos = t.Rows.Count + 1;
                }
            }
            catch (Exception ex)
            {
                string EXCmsg = "fMain (StartScanEvent): " + ex.Message + "\n" + ex.StackTrace;
                Log(EXCmsg, "Main");
            }
            return idxnewpos;
        }
        /// <summary>
        /// Starts the measurement named by strEvento and inserts its tblEventi row, returning the
        /// value SaveDataToDbSQLite gives for that insert. The event type is 1 for Scan, 2 for CP,
        /// 3 for Scan+CP and 4 to 6 for Sub1 to Sub3. Sub events start nothing, and an unknown name
        /// keeps type 1 without starting a scan. The row captures the current GlobalVar state:
        /// filter index, antenna, span, centre frequency, GPS fix and the setup string from
        /// CalculateSetupEvent. It returns 0 without a device or after a logged error.
        /// </summary>
        public long StartScanEvent(long IDsessione, string strEvento, int posizione, int angle, int posHant, int PointX, int PointY, int PointDim, Color pointColor, string pathscreenshot, string pointlev)
        {
            long result = 0;
            // Without a device (Demo) no thread would end the measurement, so none is started or stored.
            if (!MainSolution.GlobalVar.UseHW) return result;
            int tipoevento = 1;
            // The manual centre frequency is multiplied by 1e6 for storage, so 433.5 becomes
            // 433500000. The UInt32 cast holds only results below 4294967296.
            System.UInt32 centrfreq = (System.UInt32)(MainSolution.GlobalVar.CenterFreqManual.UiVal * 1e6);
            // The setup string is computed before any scan is started, so it shows the settings in
            // force at the start.
            string setupev = CalculateSetupEvent();

            try
            {
                switch (strEvento)
                {
                    case "Scan":
                        tipoevento = 1;
                        StartScan();
                        break;
                    case "CP":
                        tipoevento = 2;
                        MainSolution.GlobalVar.PanCPstart = true;       //to calculate CP pans 
                        // With no sweep to wait for, the CP timer ends the measurement as it does after a sweep.
                        if (MainSolution.GlobalVar.isSweepMode.UiVal == 0) MainSolution.GlobalVar.isSweepEnd = true;
                        break;
                    case "Scan+CP":
                        tipoevento = 3;
                        MainSolution.GlobalVar.PanCPstart = true;       //to calculate CP pans 
                        StartScan();
                        break;
                    // Sub events only set the type. SaveOnTbAllSubMisurazioni creates them,
                    // passing "Sub" followed by its counter plus one.
                    case "Sub1":
                        tipoevento = 4;
                        break;
                    case "Sub2":
                        tipoevento = 5;
                        break;
                    case "Sub3":
                        tipoevento = 6;
                        break;
                }
                using (DALUtility dal = new DALUtility())
                {
                    // Text values pass through SqlText because the statement is built by
                    // concatenation. The GPS seconds are written with a point as decimal separator,
                    // whatever the thread's culture (the measurement thread stores sub-receiver events).
                    string tmp = "INSERT INTO tblEventi(" +
                        "idTipoEvento, counter, idCPBandwidth,idSessione, idAntenna, guidAntenna, refPuntiAntenna, Span,"
                        + "CenterFrequency,angle,posHAntenna,PointLoc_X,PointLoc_Y,PointDim,PointColor,"
                        + "latitudineDEG, latitudineMIN, latitudine,latitudineDIR, "
                        + "longitudineDEG, longitudineMIN, longitudine, longitudineDIR, "
                        + "GPSquality, GPSstr, Setup, pathScreenshot, SpectrumPointLev) VALUES ("
                        + tipoevento.ToString() + ", "
                        + posizione.ToString() + ", "
                        + MainSolution.GlobalVar.BwFilterIdx.UiVal.ToString() + ", "
                        + IDsessione.ToString() + ", " + MainSolution.GlobalVar.IDantennaSelected.ToString() + ", '"
                        + SqlText(MainSolution.GlobalVar.AntennaGuid) + "', "
                        + MainSolution.GlobalVar.refIDPuntiAntenna.ToString() + ", "
                        + MainSolution.GlobalVar.GloabalSpan.UiVal.ToString() + ", "
                        + centrfreq.ToString() + ", "
                        + angle.ToString() + ", "
                        + posHant.ToString() + ", "
                        + PointX.ToString() + ", "
                        + PointY.ToString() + ", "
                        + PointDim.ToString() + ", "
                        + "'" + pointColor.Name.ToString() + "'" + ", "
                        + MainSolution.GlobalVar.LatitudeDEG.ToString() + ", "
                        + MainSolution.GlobalVar.LatitudeMIN.ToString() + ", "
                        + MainSolution.GlobalVar.LatitudeSEC.ToString(CultureInfo.InvariantCulture) + ", '"
                        + MainSolution.GlobalVar.LatitudeDir.ToString() + "', "
                        + MainSolution.GlobalVar.LongitudeDEG.ToString() + ", "
                        + MainSolution.GlobalVar.LongitudeMIN.ToString() + ", "
                        + MainSolution.GlobalVar.LongitudeSEC.ToString(CultureInfo.InvariantCulture) + ", '"
                        + MainSolution.GlobalVar.LongitudeDir.ToString()
                        + "', "
                        + MainSolution.GlobalVar.GPSquality.ToString()
                        + ", '" + SqlText(MainSolution.GlobalVar.GPSstring) + "' "
                        + ", '" + SqlText(setupev) + "' "
                        + ", '" + SqlText(pathscreenshot) + "' "
                        + ", '" + SqlText(pointlev) + "' "
                        + ");";
                    // The colour is stored by its Color.Name so that GetEventPadreInfo can rebuild
                    // it with Color.FromName. The counter column receives posizione, which
                    // GetEventPadreInfo reads back as the table position.
                    result = dal.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);

                }
            }
            catch (Exception ex)
            {
                string EXCmsg = "fMain (StartScanEvent): " + ex.Message + "\n" + ex.StackTrace;
                Log(EXCmsg, "Main");
            }
            return result;
        }
        /// <summary>
        /// Inserts one tblMisurazioni row for a decoded carrier, tied to the current event and
        /// position, but only when IDlastEvento is positive; otherwise it returns -1 and writes
        /// nothing. The row holds the frequency, the level as cp, the main cell fields of tinfo,
        /// the BER with three decimals and the main carriers of 32 neighbours in N1 to N32. On
        /// error it logs the exception and shows a message box with the statement as built so far,
        /// then returns -1.
        /// </summary>
        private long SaveOnTblMisurazioni(MainSolution.TetraInfo tinfo, uint freq, double ber)
        {
            long result = -1;
            // tmp is declared outside the try so that the catch can show the statement as far as
            // it got.
            string tmp = " ";
            if (MainSolution.GlobalVar.IDlastEvento > 0)
            {
                try
                {
                    using (DALUtility dal = new DALUtility())
                    {
                        tmp = "INSERT INTO tblMisurazioni(idEvento,idPosizione,frequency,cp,dlFreq,ulFreq,mnc,mainch,mcc,lac,FN,MN,BER,"
                            + "N1,N2,N3,N4,N5,N6,N7,N8,N9,N10,N11,N12,N13,N14,N15,N16,N17,N18,N19,N20,N21,N22,N23,N24,N25,N26,N27,N28,N29,N30,N31,N32"
                            + ") VALUES (" + MainSolution.GlobalVar.IDlastEvento.ToString()
                            + ", " + MainSolution.GlobalVar.IDlastPosizione.ToString()
                            + ", " + freq.ToString()
                            + ", " + tinfo.LEV.ToString("0.00", CultureInfo.InvariantCulture)   //      CP
                            + ", " + tinfo.main._dl_freq.ToString()
                            + ", " + tinfo.main._ul_freq.ToString()
                            + ", " + tinfo.main._mnc.ToString()
                            + ", " + tinfo.main._main_carrier.ToString()
                            + ", " + tinfo.main._mcc.ToString()
                            + ", " + tinfo.main._la.ToString()
                            + ", " + tinfo.main._fn.ToString()
                            + ", " + tinfo.main._mn.ToString()
                            +", "  + ber.ToString("0.000", CultureInfo.InvariantCulture);

                        // Exactly 32 neighbour carriers are read, matching N1 to N32. A shorter
                        // _main_carrier array throws and lands in the catch.
                        for (int i = 0; i < 32; i++)
                        {
                            tmp += ", " + tinfo.neighbours._main_carrier[i].ToString();
                        }
                        tmp += ");";
                        result = dal.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);
                    }
                }
                catch (Exception ex)
                {
                    string EXCmsg = "fMain (SaveOnTblMisurazioni).  " ;
                    EXCmsg += "\n" + ex.Message;
                    EXCmsg += "\n" +ex.StackTrace; 
                    string ERRmsg = "Error updating table.";
                    ERRmsg += "\n\n" + ex.Message + " :" + tmp;
                    Log(EXCmsg, "EXC");
                    MessageBox.Show(ERRmsg, MainSolution.GlobalVar.appAndCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return result;
        }
        /// <summary>
        /// Builds the short tblMisurazioni insert for sweep results (event, position, frequency,
        /// CP, BER) without running it. It returns an empty string when IDlastEvento is not
        /// positive. CP and BER both keep two decimals with a point separator, so a BER of 0.0049
        /// is stored as 0.00.
        /// </summary>
        private string SaveOnTblMisurazioniQry(uint freq, double CP, double ber)
        {
            string QRY = "";
            if (MainSolution.GlobalVar.IDlastEvento > 0)
            {
                QRY = "INSERT INTO tblMisurazioni(idEvento,idPosizione,frequency,cp,BER) VALUES ("
                    + MainSolution.GlobalVar.IDlastEvento.ToString()
                    + ", " + MainSolution.GlobalVar.IDlastPosizione.ToString()
                    + ", " + freq.ToString() + ", " + CP.ToString("0.00", CultureInfo.InvariantCulture)
                        +"," + ber.ToString("0.00", CultureInfo.InvariantCulture);

                QRY += ");";

            }
            return QRY;
        }
        /// <summary>
        /// Writes one sweep's CP and BER values into tblMisurazioni inside a single transaction,
        /// after showing a saving message on the UI thread. cp and ber are indexed in step with
        /// GlobalVar.FreqTable, so each must hold at least as many entries. Unlike the other
        /// writers, it opens its own SQLiteConnection and has no catch of its own. It commits only
        /// after the last row, so if any statement throws, the transaction is disposed uncommitted
        /// and none of the rows are kept.
        /// </summary>
        private void SaveOnTbAlllMisurazioni(float[] cp, float[] ber)
        {
            // Invoke waits until the status text is set on the UI thread, which lets this method
            // be called from a worker thread.
            this.Invoke(new MethodInvoker(() =>
            {
                SetTStatusScanCb(Traduci("Saving values...", "msg_0056"));
            }));


            using (SQLiteConnection conn = new SQLiteConnection("Data Source =" + MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path))
            {
                conn.Open();
                using (SQLiteCommand command = new SQLiteCommand(conn))
                {
                    using (SQLiteTransaction trans = conn.BeginTransaction())
                    {
                        string ibQRY = "";
                        for (int i = 0; i < MainSolution.GlobalVar.FreqTable.Length; i++)
                        {
                            // idx is -1 when the frequency is not found in FreqList. Only the
                            // segmented-table branch looks at it.
                            int idx = Array.IndexOf(MainSolution.GlobalVar.FreqList, MainSolution.GlobalVar.FreqTable[i]);
                            // In segmented-table mode a frequency is saved only when it appears in
                            // FreqList. Standard mode saves every entry.
                            if (MainSolution.GlobalVar.ModeSweepSearch == MainSolution.Sweep_Mode.Segmented_table && idx >= 0)
                            {
                                ibQRY = SaveOnTblMisurazioniQry(MainSolution.GlobalVar.FreqTable[i], cp[i], ber[i]);
                                command.CommandText = ibQRY;
                                command.ExecuteNonQuery();
                            }
                            // When the mode is neither Segmented_table nor Standard, no row is
                            // written for any frequency.
                            if (MainSolution.GlobalVar.ModeSweepSearch == MainSolution.Sweep_Mode.Standard)
                            {
                                ibQRY = SaveOnTblMisurazioniQry(MainSolution.GlobalVar.FreqTable[i], cp[i], ber[i]);
                                command.CommandText = ibQRY;
                                command.ExecuteNonQuery();
                            }
                        }
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }
        /// <summary>
        /// Reads the current event's row (IDlastEvento) from tblEventi and copies its counter,
        /// point location, colour, angle and posHAntenna into the ref arguments. If no row matches,
        /// or after a logged error, the values the caller passed in stay unchanged. With several
        /// rows the last one wins. PointDim and the GPS columns are selected but not copied.
        /// </summary>
        private void GetEventPadreInfo(ref int posTab,ref int posX, ref int posY, ref Color ccol, ref int angle, ref double hpos)
        {
            try
            {
                using (DALUtility dal = new DALUtility())
                {
                    string sql = "select counter, angle,posHAntenna,PointLoc_X,PointLoc_Y,PointDim,PointColor,latitudineDEG, latitudineMIN, latitudine,latitudineDIR, longitudineDEG, longitudineMIN, longitudine, longitudineDIR, GPSquality, GPSstr from tblEventi where idEvento = " + MainSolution.GlobalVar.IDlastEvento.ToString();
                    DataTable t = dal.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, sql);
                    foreach (DataRow row in t.Rows)
                    {
                        posTab = Convert.ToInt32(row["counter"]);
                        posX = Convert.ToInt32(row["PointLoc_X"]);
                        posY = Convert.ToInt32(row["PointLoc_Y"]);
                        ccol = Color.FromName(row["PointColor"].ToString());
                        angle = Convert.ToInt32(row["angle"]);
                        hpos = Convert.ToDouble(row["posHAntenna"]);
                    }
                }

            }
            catch (Exception ex)
            {
                string EXCmsg = "fMain (StartScanEvent): " + ex.Message + "\n" + ex.StackTrace;
                Log(EXCmsg, "Main");
            }
        }
        /// <summary>
        /// Records one sub-receiver's CP statistics as a child of the current event. It copies the
        /// parent event's position, point and colour, creates a Sub event through StartScanEvent
        /// with a point size of 0, then inserts a tblMisurazioniSub row that links the new event id
        /// to the parent event. counter selects the CPsub entry and is stored one-based, so counter
        /// 0 becomes Sub1 with indexSub 1. It does nothing and returns -1 while IDlastEvento is not
        /// positive.
        /// </summary>
        private long SaveOnTbAllSubMisurazioni(int counter)
        {
            long result = -1;
            if (MainSolution.GlobalVar.IDlastEvento > 0)
            {
                try
                {
                    using (DALUtility dal = new DALUtility())
                    {
                        // These starting values, such as angle -2 and posTab 0, reach
                        // StartScanEvent unchanged if the parent row cannot be read.
                        int posX = 0, posY = 0, posTab=0,angle= -2;
                        double hpos = 0;
                        Color ccol = Color.Black;
                        GetEventPadreInfo(ref posTab,ref posX, ref posY, ref ccol, ref angle, ref hpos);
                        // Without hardware StartScanEvent returns 0, and that 0 is then written as
                        // idEventoSub.
                        long ides = StartScanEvent(MainSolution.GlobalVar.IDloadSessione, "Sub" + (counter + 1).ToString(),
                            posTab,angle, (int)hpos, posX, posY, 0, ccol,"",MainSolution.GlobalVar.PointLevelSpectrum);

                        long freq = (long)(MainSolution.GlobalVar.SubReciverUi.tuningFreq[counterSubreceiver] * 1e6);
                        // meastime comes from the CP_TimeSub entry chosen by counterSubreceiver,
                        // while the statistics come from the CPsub entry chosen by counter.
                        int cp_time = MainSolution.GlobalVar.SubReciverUi.CP_TimeSub[counterSubreceiver];
                        string tmp = "INSERT INTO tblMisurazioniSub(" +
                            "idEventoSub,idEvento,idPosizione,indexSub,"
                            + "cpmax,cpmin,cpavg,cpavg2,cpavg8,cpavg16,cpavg32,cpavgcounter,meastime) "
                            + "VALUES ("
                            + ides.ToString() + ", "
                            + MainSolution.GlobalVar.IDlastEvento.ToString()
                            + ", " + MainSolution.GlobalVar.IDlastPosizione.ToString()
                            + ", " + (counter + 1).ToString()
                            + ", " + MainSolution.GlobalVar.CPsub[counter].CPmax.ToString("0.00", CultureInfo.InvariantCulture)
                            + "," + MainSolution.GlobalVar.CPsub[counter].CPmin.ToString("0.00", CultureInfo.InvariantCulture)
                            + "," + MainSolution.GlobalVar.CPsub[counter].CPavg.ToString("0.00", CultureInfo.InvariantCulture)
                            + "," + MainSolution.GlobalVar.CPsub[counter].CPavg2.ToString("0.00", CultureInfo.InvariantCulture)
                            + "," + MainSolution.GlobalVar.CPsub[counter].CPavg8.ToString("0.00", CultureInfo.InvariantCulture)
                            + "," + MainSolution.GlobalVar.CPsub[counter].CPavg16.ToString("0.00", CultureInfo.InvariantCulture)
                            + "," + MainSolution.GlobalVar.CPsub[counter].CPavg32.ToString("0.00", CultureInfo.InvariantCulture)
                            + "," + MainSolution.GlobalVar.CPsub[counter].countcp.ToString()
                            + "," + cp_time.ToString();
                        tmp += ");";

                        result = dal.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);

                    }
                }
                catch (Exception ex)
                {
                    string EXCmsg = "fMain (SaveOnTblMisurazioni): " + ex.Message + "\n" + ex.StackTrace;
                    Log(EXCmsg, "Main");
                }
            }
            return result;
        }
        /// <summary>
        /// Tells the caller whether a new scan has to wait. When IDlastEvento is 0 or more, an
        /// earlier scan counts as unfinished and the user is asked whether to stop it. A Yes answer
        /// only sets EndTestInProgress, and either answer returns 1, so the caller waits in both
        /// cases. A negative IDlastEvento returns 0. An id of 0 counts as running here, though the
        /// measurement writers skip it.
        /// </summary>
        public int WaitScan()
        {
            if (MainSolution.GlobalVar.IDlastEvento >= 0)
            {

                string exitmsg = Traduci("Last Scan not finished. Stop this scan?", "msg_0028");
                DialogResult dialogResult = MessageBox.Show(exitmsg, MainSolution.GlobalVar.appAndCompanyName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dialogResult == DialogResult.Yes)
                {
                    EndTestInProgress = true;
                }
                return 1;   // indica che devo attendere
            }
            else
                return 0;   // indica che posso proseguire
        }
        /// <summary>
        /// Writes the project fields held in GlobalVar (name, note, company, operator, place) to
        /// tblProgetti. New inserts a row and stores the returned id in IDXproject. Edit and Copy
        /// both update the row whose id is IDXproject, so Copy creates no new row here. It returns
        /// IDXproject, which any other operation and any logged error leave unchanged.
        /// </summary>
        public long Edit_Project(MainSolution.EditType operatio, ref long IDXproject)
        {
            try
            {
                using (DALUtility dal = new DALUtility())
                {
                    string tmp;
                    switch (operatio)
                    {
                        case MainSolution.EditType.New:

                            tmp = "INSERT INTO tblProgetti(dscProgetto,note, azienda,utente,luogo) VALUES ('"
                                + SqlText(MainSolution.GlobalVar.prj_name) + "', '" + SqlText(MainSolution.GlobalVar.prj_note) + "', '" + SqlText(MainSolution.GlobalVar.prj_company) + "', '"
                                + SqlText(MainSolution.GlobalVar.prj_operator) + "', '" + SqlText(MainSolution.GlobalVar.prj_place) + "');";

                            IDXproject = dal.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);

                            break;

                        case MainSolution.EditType.Edit:
                        case MainSolution.EditType.Copy:
                            tmp = "update tblProgetti set dscProgetto='" + SqlText(MainSolution.GlobalVar.prj_name) 
                                + "', note='" + SqlText(MainSolution.GlobalVar.prj_note) 
                                + "', azienda= '" + SqlText(MainSolution.GlobalVar.prj_company) 
                                + "', utente='" + SqlText(MainSolution.GlobalVar.prj_operator) 
                                + "', luogo='" + SqlText(MainSolution.GlobalVar.prj_place) 
                                + "' where idProgetti=" + IDXproject;

                            dal.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                string EXCmsg = "fMain (Edit_Project): " + ex.Message + "\n" + ex.StackTrace;
                Log(EXCmsg, "Main");
            }
            return IDXproject;
        }
        /// <summary>
        /// Looks up the tblSysApplicazioni id whose Codice equals GlobalVar.refApp and returns it
        /// as text, ready to go unquoted into an insert. If no row matches, Rows[0] throws, the
        /// error is shown in a message box and "-1" is returned.
        /// </summary>
        public string findIDSysApplicazione()
        {
            string idsysapp = "-1";
            try
            {
                using (DALUtility dal = new DALUtility())
                {
                    string tmp;
                    tmp = "SELECT idSysApplicazione FROM tblSysApplicazioni where Codice ='" + SqlText(MainSolution.GlobalVar.refApp) + "'";

                    DataTable t = dal.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);
                    idsysapp = t.Rows[0][0].ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return idsysapp;
        }
        /// <summary>
        /// Saves session data from GlobalVar.session_name and session_level. Edit updates the
        /// session IDXsessione. New inserts a session under the loaded project and the current
        /// application and sets IDXsessione to the new id. For IHC or FM it also stores the file at
        /// prj_imageName as a blob in tblMappe, sets IDXMappe and links map and session in
        /// tblMappeXSessioni. An error is logged and the later steps are skipped, so a failure
        /// after the session insert can leave a session without its map.
        /// </summary>
        public void EditMapImage(MainSolution.EditType operatio, ref long IDXsessione, ref long IDXMappe)
        {
            long result = 0;
            try
            {
                using (DALUtility dal = new DALUtility())
                {
                    string tmp;
                    switch (operatio)
                    {

                        case MainSolution.EditType.Edit:
                            tmp = "update tblSessioni set dscSessione='" + SqlText(MainSolution.GlobalVar.session_name) + "', level='"
                                + SqlText(MainSolution.GlobalVar.session_level) + "' where idSessione=" + IDXsessione;
                            dal.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);
                            break;

                        case MainSolution.EditType.New:
                            // When the application code is not found this is "-1", and that value
                            // goes into the insert.
                            string idsysapp = findIDSysApplicazione();
                            tmp = "INSERT INTO tblSessioni(dscSessione,level,idProgetti,idSysApplicazione) VALUES ('"
                                + SqlText(MainSolution.GlobalVar.session_name) + "','"
                                + SqlText(MainSolution.GlobalVar.session_level) +
                                "'," + MainSolution.GlobalVar.IDloadProject.ToString() + "," + idsysapp + ");";

                            IDXsessione = dal.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);

                            // Only IHC and FM store a map. Other applications get a session with
                            // no map rows, and IDXMappe stays unchanged.
                            if ((MainSolution.GlobalVar.refApp == "IHC") || (MainSolution.GlobalVar.refApp == "FM"))
                            {
                                // invece di salvare il nome dell'immagine devo salvare l'immagine nella colonna mappa della tblMappe, sottoforma di byte
                                byte[] image_byte = null;
                                try
                                {
                                    // If the file cannot be read, image_byte stays null and the
                                    // exception is printed to the console. The map insert below is
                                    // still attempted.
                                    image_byte = System.IO.File.ReadAllBytes(MainSolution.GlobalVar.prj_imageName);
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine(ex.ToString());
                                }
                                // SaveImageDataSQLite supplies the @img parameter from image_byte.
                                // pathImg records the default projects path with a Temp folder
                                // appended.
                                tmp = "INSERT INTO tblMappe(mappa,dscMappa,pathImg) VALUES (@img,'"
                                    + SqlText(Path.GetFileName(MainSolution.GlobalVar.prj_imageName)) + "', '" + SqlText(MainSolution.GlobalVar.default_ProjectsPath) + "\\Temp');";


                                IDXMappe = dal.SaveImageDataSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp, image_byte);

                                tmp = "INSERT INTO tblMappeXSessioni(idSessione,idMappe) VALUES ("
                                                + IDXsessione.ToString() + ", " + IDXMappe.ToString() + ");";
                                result = dal.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);


                            }

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                string EXCmsg = "fMain (EditMapImage): " + ex.Message + "\n" + ex.StackTrace;
                Log(EXCmsg, "Main");
            }
        }
        /// <summary>
        /// Encodes the image in the given format into a memory stream, copies the stream out as a
        /// byte array and disposes the stream.
        /// </summary>
        public byte[] ImageToByte(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            // ImageFormat format might be ImageFormat.Bmp, ImageFormat.Jpeg, ImageFormat.Png. ecc
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, format);
                byte[] imageBytes = ms.ToArray();
                return imageBytes;
            }
        }
        /// <summary>
        /// Wraps the bytes in a memory stream and decodes a Bitmap from it. The stream is left
        /// open, because a Bitmap created from a stream needs that stream for its lifetime. The
        /// Write puts the same bytes back into the same buffer, so the contents do not change.
        /// </summary>
        public Bitmap ByteToImage(byte[] imageBytes)
        {
            System.IO.MemoryStream memstr = new System.IO.MemoryStream(imageBytes, 0, imageBytes.Length);
            memstr.Write(imageBytes, 0, imageBytes.Length);
            Bitmap image = new Bitmap(memstr);
            return image;
        }
        /// <summary>
        /// Reads the map blob and its name from tblMappe for IDXMappe and decodes the image through
        /// ByteToImage. name is cleared first, so it stays empty when no row exists, the blob is
        /// not a byte array, or decoding fails. Those errors are logged and null is returned.
        /// </summary>
        public Bitmap LoadMappaFromtblMappe(long IDXMappe, ref string name)
        {
            Bitmap img = null;
            name = "";
            try
            {
                using (DALUtility dal = new DALUtility())
                {
                    string tmp = "SELECT mappa,dscMappa FROM tblMappe WHERE IDMappe=" + IDXMappe.ToString();
                    DataTable t = dal.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);

                    byte[] image = (byte[])t.Rows[0][0];

                    img = ByteToImage(image);

                    name = (string)t.Rows[0][1];
                }
            }
            catch (Exception ex)
            {
                string EXCmsg = "fMain (LoadMappaFromtblMappe): " + ex.Message + "\n" + ex.StackTrace;
                Log(EXCmsg, "Main");
            }
            return img;
        }
        /// <summary>
        /// Returns the idAntenna of the antenna whose codAntenna is "Omni0dB", or -1 when none
        /// exists or the query fails.
        /// </summary>
        public long GetDefaultAntenna()
        {
            long result = -1;
            try
            {
                using (DALUtility dal = new DALUtility())
                {
                    string tmp = "select idAntenna from tblAntenne where codAntenna='Omni0dB';";
                    DataTable t = dal.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);
                    foreach (DataRow row in t.Rows)
                    {
                        // Only the first matching row is used: the break ends the loop right after
                        // it.
                        result = Convert.ToInt64(row["idAntenna"]);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                string EXCmsg = "fMain (GetDefaultAntenna): " + ex.Message + "\n" + ex.StackTrace;
                Log(EXCmsg, "Main");
            }

            return result;
        }
        /// <summary>
        /// Creates an antenna in two databases, the current one and the settings database at
        /// path_dBsettings, under one new GUID. It then copies the points in GlobalVar.AntOffset_X
        /// and AntOffset_Y into tblPuntiAntenne of each. Each database gets its own antenna id and
        /// its own next refPuntiAntenna. GlobalVar.refIDPuntiAntenna takes the current database's
        /// value, or -1 when there are no points. It returns the antenna id in the current
        /// database, or -1 if an error is logged before that insert.
        /// </summary>
        public long AddAntenna(string name, string desc, bool Omni)
        {
            long result = -1;
            long resultx = -1;
            try
            {
                long result2;
                using (DALUtility dal = new DALUtility())
                {
                    string tmp;

                    int omnixx = Omni ? 1 : 0;
                    String guidantenna = Guid.NewGuid().ToString();
                    tmp = "INSERT INTO tblAntenne(guidAntenna,codAntenna,dscAntenna,omni) VALUES ('" + guidantenna + "', '" +
                        SqlText(name) + "', '" + SqlText(desc) + "', '" + omnixx.ToString() + "');";
                    // The same statement runs against both databases, and each returns its own new
                    // id: resultx for the current database, result for the settings one.
                    resultx = (int)dal.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);
                    result = (int)dal.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, tmp);

                    // Sorted descending, the first row holds the highest refPuntiAntenna, and the
                    // loop takes it and stops: a highest value of 7 gives 8, and an empty table
                    // leaves 1.
                    tmp = "select refPuntiAntenna from tblPuntiAntenne order by refPuntiAntenna DESC";
                    DataTable t = dal.GetTbl_From_StringSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);
                    long tableidx = 1;
                    foreach (DataRow row in t.Rows)
                    {
                        tableidx = Convert.ToInt64(row["refPuntiAntenna"]) + 1;
                        break;
                    }
                    MainSolution.GlobalVar.refIDPuntiAntenna = tableidx;

                    
                    // The same query runs on the settings database, whose numbering is independent
                    // of the current one.
                    t = dal.GetTbl_From_StringSQLite(MainSolution.GlobalVar.path_dBsettings, tmp);
                    long tableidx2 = 1;
                    foreach (DataRow row in t.Rows)
                    {
                        tableidx2 = Convert.ToInt64(row["refPuntiAntenna"]) + 1;
                        break;
                    }


                    // AntOffset_X supplies each point's frequency and AntOffset_Y its offset, so
                    // AntOffset_Y must have at least as many entries. Rows in the current database
                    // use resultx and refIDPuntiAntenna; rows in the settings database use result
                    // and tableidx2.
                    for (int i = 0; i < MainSolution.GlobalVar.AntOffset_X.Length; i++)
                    {
                        tmp = "INSERT INTO tblPuntiAntenne(idAntenna,guidAntenna,Frequency,Offset,refPuntiAntenna,enable) VALUES ("
                            + resultx.ToString()
                            + ", '" + guidantenna + "', "
                            + MainSolution.GlobalVar.AntOffset_X[i].ToString() + ","
                            + MainSolution.GlobalVar.AntOffset_Y[i].ToString("0.00", CultureInfo.InvariantCulture)
                            + "," + MainSolution.GlobalVar.refIDPuntiAntenna.ToString() + " , True);";
                        result2 = (int)dal.SaveDataToDbSQLite(MainSolution.GlobalVar.DBlist[MainSolution.GlobalVar._idxDBlist]._path, tmp);
                        tmp = "INSERT INTO tblPuntiAntenne(idAntenna,guidAntenna,Frequency,Offset,refPuntiAntenna, enable) VALUES ("
                            + result.ToString()
                            + ", '" + guidantenna + "', "
                            + MainSolution.GlobalVar.AntOffset_X[i].ToString() + ","
                            + MainSolution.GlobalVar.AntOffset_Y[i].ToString("0.00", CultureInfo.InvariantCulture)
                            + "," + tableidx2.ToString() + " , True);";
                        result2 = (int)dal.SaveDataToDbSQLite(MainSolution.GlobalVar.path_dBsettings, tmp);
                    }
                    // Se non ci sono righe in tblPuntiAntenne l'editing dell alista antenne non funziona
                    if (MainSolution.GlobalVar.AntOffset_X.Length == 0) MainSolution.GlobalVar.refIDPuntiAntenna = -1;
                }
            }
            catch (Exception ex)
            {
                string EXCmsg = "fMain (AddAntenna): " + ex.Message + "\n" + ex.StackTrace;
                Log(EXCmsg, "Main");
            }

            return resultx;
        }
    }
}
