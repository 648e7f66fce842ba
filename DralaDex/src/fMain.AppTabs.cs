/*
 * Builds and switches the main window's per-app tab pages, translates captions, starts the
 * hardware session and finds and backs up the SQLite database files. A button click picks an app;
 * CaricaApp closes and disposes the old pages, clears the user-control fields and rebuilds the
 * tabs, and LoadTabControl reads the app's page list from the selected database and calls LoadUC
 * to put one user control on each page. The user-control fields (uc_M, uc_G and the others) and
 * GlobalVar.refCtl are state shared with the tab-change handler, which uses them to tidy up the
 * page being left and set up the one being entered. InitPathDB must run before LoadTabControl,
 * because it fills GlobalVar.DBlist, which LoadTabControl reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Data.SQLite;
using MainSolution;
using System.Media;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace DralaDex
{
    public partial class fMain : Form
    {
        /// <summary>
        /// Funzione di definizione delle traduzioni indipendente per ogni form.
        /// </summary>
        /// <param name="_s">Stringa di default che verrà scritta nel caso in cui non ci siano traduzioni per la lingua selezionata o per il CTL associato</param>
        /// <param name="_ref">Identificativo del controllo</param>
        public string Traduci(string _s, string _ref = "")
        {
            // The result falls back in three steps: the string translated for the current
            // language, then the dictionary's own text for the control reference, then the
            // caller's default _s.
            string _strOut;
            string _strDsc;
            string _tempidDiz;
            string _tempDiz;
            try
            {
                int _id = GlobalVar.idLanguage;
                _strOut = "";
                if (GlobalVar.DSocta != null)
                {
                    // Only the first dictionary row whose ctlRef matches is used, so a duplicate
                    // ctlRef leaves later rows unused.
                    _tempidDiz = (from DataRow dr in GlobalVar.DSocta.Tables["dtTrad_Dizionario"].AsEnumerable()
                                   where dr["ctlRef"].ToString() == _ref
                                   select dr["idTrad_Dizionario"].ToString()).FirstOrDefault();
                    // If no dictionary row matches, _tempidDiz is null, Convert.ToInt64 gives 0,
                    // and the lookup below searches for dictionary id "0".
                    long _idDsc =  Convert.ToInt64(_tempidDiz);
                    _tempDiz = (from DataRow dr in GlobalVar.DSocta.Tables["dtTrad_Dizionario"].AsEnumerable()
                                       where dr["ctlRef"].ToString() == _ref
                                       select dr["dsc"].ToString()).FirstOrDefault();




                    // Ids are compared as text, so the DataTable column types don't matter here;
                    // the first row matching both language and dictionary id wins.
                    _strOut = (from DataRow dr in GlobalVar.DSocta.Tables["dtTrad_StringheTradotte"].AsEnumerable()
                               where dr["idTrad_Lingue"].ToString() == _id.ToString()
                               && dr["idTrad_Dizionario"].ToString() == _idDsc.ToString()
                               select dr["dsc"].ToString()).FirstOrDefault();




                    if (_strOut != null)
                    {
                        // Replacing the whole of _s with _strOut just yields _strOut. If _s is
                        // empty, Replace throws, the catch logs it, and the empty default is
                        // returned.
                        _strOut = _s.Replace(_s, _strOut);
                    }
                    else
                    {
                        // A dictionary id of 0 means no dictionary row was found, so there is no
                        // dictionary text to fall back on and _strOut stays null.
                        if (_idDsc != 0)
                            _strOut = _tempDiz;
                    }
                }
                // An empty or null result keeps the default. When DSocta is null, _strOut is still
                // "" and the caller's string is returned unchanged.
                if (!string.IsNullOrEmpty(_strOut)) { _s = _strOut; }
            }
            catch (Exception ex)
            {
                string _esito = "fMain (Traduci): " + ex.Message + "\n" + ex.StackTrace;
                Log(_esito, "Main");
            }
            // _s changes only at the line above, so after an exception the caller's default text
            // comes back.
            return _s;
        }



        public void InitTrad()
        {
            // The status label reflects the UseHW setting, not whether the hardware thread is
            // running; StartHWcommunucation sets the same key when it actually starts the thread.
            if (GlobalVar.UseHW)
                StatusLabelThread.Text = Traduci("THREAD STARTED", "stl_0100");
            else
                StatusLabelThread.Text = Traduci("THREAD STOPPED", "stl_0101");
            ReStartInterface();
            InitControls2();
        }



        /// <summary>
        /// Only the user control for the active tab (GlobalVar.refCtl) is retranslated, and only if
        /// it has been created. Controls on other tabs keep their captions until their tab becomes
        /// active.
        /// </summary>
        private void TraduciControlliOnClick()
        {
            if (GlobalVar.refCtl == "Main" && uc_M != null)
            {
                uc_M.InitTraduzioni();

            }
            if (GlobalVar.refCtl == "Grid" && uc_G != null)
            {
                uc_G.InitTraduzioni();
            }
            if (GlobalVar.refCtl == "Diagram" && uc_P != null)
            {
                uc_P.InitTraduzioni();
            }
            if (GlobalVar.refCtl == "Analyze" && uc_A != null)
            {
                uc_A.InitTraduzioni();
            }
            if (GlobalVar.refCtl == "Tetra" && uc_T != null)
            {
                uc_T.InitTraduzioni();
            }
            if (GlobalVar.refCtl == "Mappa" && uc_Mp != null)
            {
                uc_Mp.InitTraduzioni();
            }
            if (GlobalVar.refCtl == "Report" && uc_R != null)
            {
            }
            if (GlobalVar.refCtl == "Setup" && uc_S != null)
            {
                uc_S.InitTraduzioni();
            }
        }

        /// <summary>
        /// Setting the loading flag first makes TabControl2_SelectedIndexChanged return at once
        /// while pages are removed, so it does not run set-up code for pages being thrown away.
        /// </summary>
        private void SvuotaTabControl()
        {
            UnloadControlMain_0();
            if (TabControl2.Controls.Count > 0)
            {
                // The pages are copied to an array first, because disposing a TabPage removes it
                // from the collection being walked. Disposing a page also disposes the user
                // control hosted on it.
                foreach (TabPage tp in this.TabControl2.TabPages.Cast<TabPage>().ToArray())
                {
                    tp.Dispose();
                }
            }

        }
        /// <summary>
        /// Handles every app button in b: highlights the clicked one, restores the colour of the
        /// one stored in oldBtSelected, then loads the app named by the clicked button's Tag.
        /// </summary>
        private void btnApphdlr_click(object sender, EventArgs e)
        {
            int i =0;
            Button btSelected = (Button)sender;
            btSelected.BackColor = Color.LightGray;
            b[oldBtSelected].BackColor = Color.FromArgb(240, 240, 240); ;
            panelMnu.Refresh();
            // Finds the index of the clicked button by comparing Tags, so two buttons with the
            // same Tag both resolve to the first of them.
            foreach (Button bt in b)
            {
                
                if (bt.Tag.ToString() == btSelected.Tag.ToString())
                {
                    oldBtSelected = i;
                    break;
                }
                i++;
            }
            string appSelected = b[i].Tag.ToString();



            // The previous app is recorded on every click, even when the same app is clicked again
            // and nothing is reloaded.
            GlobalVar.refOldApp = GlobalVar.refApp;
            if (appSelected != GlobalVar.refApp)
            {
                // Clicking the button of the app already loaded skips the rebuild but still
                // retranslates the active tab below.
                CaricaApp(appSelected);
            }

            TraduciControlliOnClick();
        }

        private void CaricaApp(string newrefApp)
        {
            try
            {
                // The tab control stays hidden during the rebuild so the old pages are not seen
                // being removed. If anything below throws, the catch only logs it and the control
                // stays hidden.
                TabControl2.Visible = false;
                TabControl2.Refresh();
                // The old controls are closed while they still exist; then their pages are
                // disposed, and the fields are cleared so later null checks skip them.
                CloseOldControls();
                SvuotaTabControl();
                CtlToNull();
                // A session belongs to its app: once the old controls have saved its settings, a
                // change of app leaves no session open, nor in the label; new screens ask for their own.
                if (newrefApp != GlobalVar.refApp) { GlobalVar.IDloadSessione = -1; GlobalVar.session_name = GlobalVar.session_level = ""; InitControls2(); }
                GlobalVar.refApp = newrefApp;
                // LoadOctaInterface is expected to fill TabControl2 again. If no page is selected
                // afterwards, SelectedTab is null, reading its Tag throws, and refCtl keeps the
                // old value.
                LoadOctaInterface(GlobalVar.refApp);
                GlobalVar.refCtl = TabControl2.SelectedTab.Tag.ToString();
                TabControl2.Visible = true;
                TabControl2.Refresh();

            }
            catch (Exception ex)
            {
                string _esito = "fMain (CaricaApp): " + ex.Message + "\n" + ex.StackTrace;
                Log(_esito, "Main");
            }
        }




        /// <summary>
        /// Raises ctlOnload, which makes TabControl2_SelectedIndexChanged ignore tab changes. The
        /// 100 ms pause blocks the calling thread, which for these handlers is the UI thread.
        /// </summary>
        private void UnloadControlMain_0()
        {
            ctlOnload = true;

            Thread.Sleep(100);
        }



        /// <summary>
        /// Runs in two phases: while refCtl still names the tab being left, it restores that tab's
        /// state, then it switches refCtl to the new tab and sets up that tab for the current app.
        /// </summary>
        private void TabControl2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TabControl2.SelectedIndex < 0) return;
            if (ctlOnload) return;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // ReloadOldSet gets back the span and frequency that the Main or Analyze control
                // stored; these settings are restored before any other tab can use the device.
                if (GlobalVar.refCtl == "Main")
                {
                    // uc_M is not null-checked here. Any exception in this handler ends up in the
                    // catch below, which logs it.
                    ReloadOldSet(uc_M.OriginalSpan, uc_M.OriginalFreq);
                }

                if (GlobalVar.refCtl == "Analyze")
                {
                    ReloadOldSet(uc_A.OriginalSpan, uc_A.OriginalFreq);
                    StopManualTetra();
                }

                // From here refCtl names the newly selected tab, identified by the Tag that
                // LoadTabControl gave each page.
                GlobalVar.refCtl = TabControl2.SelectedTab.Tag.ToString();

                TraduciControlliOnClick();

                if (GlobalVar.refCtl == "Grid" && (GlobalVar.refApp == "IHC" || GlobalVar.refApp == "FM"))
                {
                    if (uc_G != null) uc_G.InitSearchIHC();
                }

                // For the PM app the Grid tab reloads the current session id (which may be -1
                // after an app change) and clears the global Tetra scan buffer, even when uc_G is
                // null.
                if (GlobalVar.refCtl == "Grid" && GlobalVar.refApp == "PM")
                {
                    if (uc_G != null)
                    {
                        uc_G.InitComboAntenna();
                        uc_G.LoadDBSessione(GlobalVar.IDloadSessione);
                    }
                    GlobalVar.BufferTetraScan.Clear();
                }

                if (GlobalVar.refCtl == "Grid" && GlobalVar.refApp == "SV")
                {
                    if (uc_G != null) uc_G.InitGridSpectralView();
                }

                if (GlobalVar.refCtl == "Diagram" && GlobalVar.refApp == "PM")
                {
                    if (uc_P != null)
                    {
                        uc_P.LoadPolarSession(GlobalVar.IDloadSessione);
                    }
                }

                // An id of -1, set by CaricaApp when the app changes, means there is no session to
                // load, so the map is left as it was.
                if (GlobalVar.refCtl == "Mappa" && uc_Mp != null)
                {
                    if (GlobalVar.IDloadSessione >= 0)
                    {
                        uc_Mp.LoadDBSessione(GlobalVar.IDloadSessione);
                    }
                }

                if (GlobalVar.refCtl == "Report" && uc_R != null)
                {
                    SwConfigSaveReport(false);
                }


                if (GlobalVar.refCtl == "Setup" && uc_S != null)
                {
                    uc_S.InitSetup();
                }
                // The Collaudo tab reinitialises the Setup control, and only when both the Setup
                // and Collaudo controls exist.
                if (GlobalVar.refCtl == "Collaudo" && uc_S != null && uc_D != null)
                {
                    uc_S.InitSetup();
                }

                if (GlobalVar.refCtl == "Main" && uc_M != null)
                {
                    uc_M.LoadObjSettings();
                }

                if (GlobalVar.refCtl == "Tetra" && uc_T != null)
                {
                    uc_T.LoadObjSettings();
                }


                if (GlobalVar.refCtl == "Analyze" && uc_A != null)
                {
                    uc_A.LoadObjSettings();
                    // The Analyze control's marker zero is set from the manual centre frequency
                    // held in GlobalVar.
                    uc_A.InitAnalyzeMk0(GlobalVar.CenterFreqManual.UiVal);
                }
                // Communication is turned on for the three device tabs. This handler never turns
                // it off, so it stays on after moving to any other tab.
                if (GlobalVar.refCtl == "Analyze" || GlobalVar.refCtl == "Tetra" || GlobalVar.refCtl == "Main")
                {
                    GlobalVar.ActiveCommunication = true;
                }
            }
            catch (Exception ex)
            {
                string x = "fMain (TabControl2_SelectedIndexChanged): " + ex.Message + "\n" + ex.StackTrace;
                Log(x, "Main");
            }
            finally
            {
                // The cursor is reset in finally so a logged exception does not leave the wait
                // cursor on screen.
                Cursor.Current = Cursors.Default;
            }

        }



        /// <summary>
        /// Builds one tab page per row of viewAppXControlli for the given app code, from the
        /// database chosen by _idxDBlist, in Sequenza order. With no databases found, nothing is
        /// added.
        /// </summary>
        private void LoadTabControl(string _appName)
        {
            if (GlobalVar.DBlist.Count > 0)
            {
                SQLiteConnection sqlite_conn = new SQLiteConnection("Data Source =" + GlobalVar.DBlist[GlobalVar._idxDBlist]._path);

                try
                {
                    sqlite_conn.Open();
                    string _sql = "";
                    // Service mode shows only records with the Checked status; normal mode takes
                    // all statuses. fRecStatus supplies the matching WHERE fragment.
                    if (GlobalVar.ServiceMode)
                    {
                        _sql = "Select * from viewAppXControlli WHERE Codice = @codice AND " + GlobalVar.fRecStatus(GlobalVar.eRecStatus.Checked) + " ORDER BY Sequenza ASC";
                    }
                    else
                    {
                        _sql = "Select * from viewAppXControlli WHERE Codice = @codice AND " + GlobalVar.fRecStatus(GlobalVar.eRecStatus.All) + " ORDER BY Sequenza ASC";
                    }
                    using (SQLiteCommand cmd = new SQLiteCommand(_sql, sqlite_conn))
                    {
                        cmd.Parameters.AddWithValue("@codice", _appName);
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Column 1 is the control reference, used as page name, Tag and
                                // translation key; column 2 is the default caption passed to
                                // Traduci.
                                TabPage myTabPage = new TabPage(Traduci(reader[2].ToString(), reader[1].ToString()));
                                myTabPage.Name = reader[1].ToString();
                                myTabPage.Tag = reader[1].ToString();
                                myTabPage.Click += new EventHandler(tp_click);
                                TabControl2.TabPages.Add(myTabPage);
                                // Each page gets its user control at once; passing true lets
                                // LoadUC build the Main control, which it skips otherwise.
                                LoadUC(myTabPage.Tag.ToString(), true);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string _esito = "fMain (CaricaApp): " + ex.Message + "\n" + ex.StackTrace;
                    Log(_esito, "Main");
                }
                finally
                {
                    // Closing in finally releases the database file even when reading a row throws
                    // partway. Pages added before the failure stay in place.
                    sqlite_conn.Close();
                }
            }
        }

        private void tp_click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Only drops the references; the controls themselves were disposed along with their pages
        /// in SvuotaTabControl. uc_L is not cleared, because the login control sits on panelMain,
        /// not on a tab.
        /// </summary>
        private void CtlToNull()
        {
                uc_M = null;
                uc_G = null;
                uc_S = null;
                uc_D = null;
                uc_T = null;
                uc_Mp = null;
                uc_R = null;
                uc_E = null;
                uc_P = null;
                uc_A = null;
        }



        /// <summary>
        /// The login control goes on panelMain rather than on a tab page, so clearing the tabs does
        /// not remove it.
        /// </summary>
        private void LoadLogin()
        {
            uc_L = new ctlLogin();
            uc_L.Name = "uc_L";
            uc_L.Dock = DockStyle.Fill;
            uc_L.reffMain = this;
            uc_L.InitControl();
            panelMain.Controls.Add(uc_L);
            MAINPositioning.Center(uc_L);
        }
        

        /// <summary>
        /// Each Load* method below follows one pattern: create the control, fill its page, give it
        /// a back-reference to this form, initialise it, add it to the page at idx and centre it.
        /// </summary>
        private void LoadMain(int idx)
        {
            uc_M = new ctlMain();
            uc_M.Name = "uc_M";
            uc_M.Dock = DockStyle.Fill;
            uc_M.reffMain = this;
            // StartSpectrumControl uses uc_M, so it must run after uc_M is assigned above; it runs
            // before the control is added to the page.
            StartSpectrumControl();
            TabControl2.TabPages[idx].Controls.Add(uc_M);
            MAINPositioning.Center(uc_M);
        }


        private void LoadGrid(int idx)
        {

            uc_G = new ctlGrid();
            uc_G.Name = "uc_G";
            uc_G.Dock = DockStyle.Fill;
            uc_G.reffMain = this;
            uc_G.InitGridCtl();
            TabControl2.TabPages[idx].Controls.Add(uc_G);
            MAINPositioning.Center(uc_G);
        }


        private void LoadSetup(int idx)
        {
            uc_S = new ctlSetup();
            uc_S.Name = "uc_S";
            uc_S.Dock = DockStyle.Fill;
            uc_S.reffMain = this;
            // Loads the graphic settings from the settings file before the Setup page is shown.
            InitGraphicFromSettingFile();
            TabControl2.TabPages[idx].Controls.Add(uc_S);
            MAINPositioning.Center(uc_S);
        }

        private void LoadTetra(int idx)
        {
            uc_T = new ctlTetra();
            uc_T.Name = "uc_T";
            uc_T.Dock = DockStyle.Fill;
            uc_T.reffMain = this;
            uc_T.InitAllPlotterTetra();
            TabControl2.TabPages[idx].Controls.Add(uc_T);
            MAINPositioning.Center(uc_T);
        }

        private void LoadMappa(int idx)
        {
            uc_Mp = new ctlMappa();
            uc_Mp.Name = "uc_I";
            uc_Mp.Dock = DockStyle.Fill;
            uc_Mp.reffMain = this;
            uc_Mp.InizializeCtlMappa();
            TabControl2.TabPages[idx].Controls.Add(uc_Mp);
            MAINPositioning.Center(uc_Mp);
        }

        private void LoadCollaudo(int idx)
        {
            uc_D = new ctlCollaudo();
            uc_D.Name = "uc_D";
            uc_D.Dock = DockStyle.Fill;
            uc_D.reffMain = this;
            uc_D.InitCollaudo();
            TabControl2.TabPages[idx].Controls.Add(uc_D);
            MAINPositioning.Center(uc_D);
        }



        /// <summary>
        /// Sends a debug line to the open service form of the Collaudo control, if there is one,
        /// then either to the status bar (service mode, on request only) or to the log at level r.
        /// </summary>
        private void PrintMainDebug(string s, int r, bool logOnStatusbar = false)
        {
            if (uc_D != null)
            {
                if (uc_D.OpenServiceForm)
                {
                    string txt = ">> " + s;
                    // r is cast straight to LogIndex, so its integer value must match one of that
                    // enum's members for the service form to show a meaningful level.
                    uc_D.ServiceForm.SetServiceStatusListCb(txt, (MainSolution.LogIndex)r);
                    uc_D.ServiceForm.SetTxtServiceAnswerCb(s, (MainSolution.LogIndex)r);
                }
            }


            // In service mode the message is never written to the log; without logOnStatusbar it
            // reaches only the service form, if that is open.
            if (GlobalVar.ServiceMode)
            {
                if (logOnStatusbar)
                {
                    SetTStatusHw1Cb(s, r);
                }
            }
            else
            {
                if (r == (int)LogIndex.NONE)
                {
                }
                else if (r < 0)
                {
                }
                Log(s, "Main", r);
            }
        }

        /// <summary>
        /// Same routing as the overload above, but it always uses the USERS level, adds no
        /// "&gt;&gt; " prefix and uses the single-argument status bar setter.
        /// </summary>
        private void PrintMainDebug(string s, bool logOnStatusbar)
        {
            if (uc_D != null)
            {
                if (uc_D.OpenServiceForm)
                {
                    uc_D.ServiceForm.SetServiceStatusListCb(s, LogIndex.USERS);
                    uc_D.ServiceForm.SetTxtServiceAnswerCb(s, LogIndex.USERS);
                }
            }

            if (GlobalVar.ServiceMode)
            {
                if (logOnStatusbar)
                {
                    SetTStatusHwCb(s);
                }
            }
            else
            {
                Log(s, "Main");
            }
        }



        private void LoadReport(int idx)
        {
            uc_R = new ctlReport();
            uc_R.Name = "uc_R";
            uc_R.Dock = DockStyle.Fill;
            uc_R.reffMain = this;
            TabControl2.TabPages[idx].Controls.Add(uc_R);
            MAINPositioning.Center(uc_R);
        }




        private void LoadEditPrj(int idx)
        {
            uc_E = new ctlEditPrj();
            uc_E.Name = "uc_E";
            uc_E.Dock = DockStyle.Fill;
            uc_E.reffMain = this;
            uc_E.InitTraduzioni();
            TabControl2.TabPages[idx].Controls.Add(uc_E);
            MAINPositioning.Center(uc_E);
        }


        private void LoadPolar(int idx)
        {
            uc_P = new ctlPolar();
            uc_P.Name = "uc_P";
            uc_P.Dock = DockStyle.Fill;
            uc_P.reffMain = this;
            TabControl2.TabPages[idx].Controls.Add(uc_P);
            MAINPositioning.Center(uc_P);
        }


        private void LoadAnalyze(int idx)
        {
            uc_A = new ctlAnalyze();
            uc_A.Name = "uc_A";
            uc_A.Dock = DockStyle.Fill;
            uc_A.reffMain = this;
            uc_A.InitPlot(true, true);
            // The Analyze plot is given the global markers, the same field that
            // StartSpectrumControl gives the Main plot.
            uc_A.plotterSpectrum.markers = GlobalVar.markers;
            uc_A.InitAllPlotterAnalyze();
            TabControl2.TabPages[idx].Controls.Add(uc_A);
            MAINPositioning.Center(uc_A);
        }


        /// <summary>
        /// Returns the position of the page whose Tag equals _alias. When no page matches it
        /// returns 0, the first page, so callers can't tell "first page" from "not found". A page
        /// with no Tag throws on ToString.
        /// </summary>
        private int searchTabIdx(string _alias)
        {
            int i = 0;
            int idx = 0;
            foreach (TabPage tp in this.TabControl2.Controls)
            {
                if (tp.Tag.ToString() == _alias)
                {
                    idx = i;
                    break;
                }
                i++;
            }

            return idx;
        }




        private void SoftClose()
        {
            Close();
        }




        /// <summary>
        /// Funzione di loading delle varie User Control che compongono il main.
        /// </summary>
        /// <param name="_alias">Stringa che identifica il nome delle user control</param>
        /// <param name="_connect">Parametro che attiva o dissattiva la connessione ad eventuali device, per evitare lanci di  messaggi di connessione mancante o simili</param>
        public void LoadUC(string _alias, bool _connect = false)
        {
            try
            {
                // A missing alias resolves to the first page; with no pages at all, the indexer
                // throws and the catch logs it.
                int idx = searchTabIdx(_alias);
                TabPage idTabPage = TabControl2.TabPages[idx];

                if (idTabPage != null)
                {
                    // A page that already holds a control is left alone, so each page gets at most
                    // one user control and repeated calls create no duplicates.
                    if (idTabPage.Controls.Count >= 1)
                    {
                        return;
                    }
                }


                // An alias not listed here creates no control, and its page stays empty.
                switch (_alias)
                {
                    case "Main":
                        // The Main control, which sets up the spectrum plot, is built only when
                        // _connect is true; LoadTabControl passes true.
                        if (_connect)
                            LoadMain(idx);
                        break;

                    case "Grid":
                        LoadGrid(idx);
                        break;

                    case "Setup":
                        LoadSetup(idx);
                        break;

                    case "Tetra":
                        LoadTetra(idx);
                        break;

                    case "Mappa":
                        LoadMappa(idx);
                        break;

                    case "Collaudo":
                        LoadCollaudo(idx);
                        break;

                    case "Report":
                        LoadReport(idx);
                        break;

                    case "Project":
                        LoadEditPrj(idx);
                        break;

                    case "Diagram":
                        LoadPolar(idx);
                        break;

                    case "Analyze":
                        LoadAnalyze(idx);
                        break;
                }
            }
            catch (Exception ex)
            {
                string _esito = "fMain (LoadUC): " + ex.Message + "\n" + ex.StackTrace;

                Log(_esito, "Main");
            }
        }




        public void StartLog()
        {
            // Both paths are set before LogStartup and LogInit run, so the startup entries go to
            // the log file in the projects folder.
            GlobalVar.configFile = GlobalVar.default_ProjectsPath + @"\IHC-settings.xml";
            GlobalVar.logFile = GlobalVar.default_ProjectsPath + @"\OCTA-log.txt";

            LogStartup("Software startup.", "INI");
            LogInit();

            Log("Start OCTA hw management", "Main");
        }



        /// <summary>
        /// Returns true when start-up finishes, even with UseHW off, in which case the hardware
        /// thread is not started. On false, str holds the reason. The early returns leave the timer
        /// stopped.
        /// </summary>
        public bool StartHWcommunucation(int idx, ref string str)
        {
            try
            {
                // A negative idx keeps the company, product and serial number already in
                // GlobalVar.
                if (idx >= 0)
                {
                    GlobalVar.companyName = GlobalVar.DeviceFound[idx].Company;
                    GlobalVar.appName = GlobalVar.DeviceFound[idx].NameProduct;
                    GlobalVar.serialNumber = GlobalVar.DeviceFound[idx].SerialNumber;
                }

                GlobalVar.TraceStateOCTA = TraceState.live;
                GlobalVar.TraceMeasOCTA = TraceMeas.peak;
                GlobalVar.CreateMarkers();
                GlobalVar.SetScaleDefaultParameter();

                bool _configuredOK = false;
                if (GlobalVar.UseHW)
                {
                    ChangePlotParams(GlobalVar.MaxFrequencySpan.UiVal);

                    // The parameters must be sent before hardware management starts; if this
                    // fails, nothing below runs.
                    int ret = CmdSetParamsBeforeStart((uint)MeasurementConfig, HwFpgaConfigUI, WinType);

                    if (ret != (int)GlobalVar.RetState.OK)
                    {
                        str = "CmdSetParamsBeforeStart() failed";
                        return false;
                    }

                    int _vnaRes = PNA4500DllInterface.PNA4500DllInterfaceClass.StartHwManagemt();
                    string _msgVnaRes = "VNA StartHwManagemt ";
                    _msgVnaRes += DeviceInfoHw.DecodingDeviceInfoHwError(_vnaRes);
                    // StartHwManagemt returns 0 on success; any other code is turned into the text
                    // returned in str.
                    if (_vnaRes == 0)
                    {
                        _configuredOK = true;
                    }

                    if (!_configuredOK)
                    {
                        str = _msgVnaRes;
                        return false;
                    }


                    ppmDecoder = new PPMClass();
                    // The PLL down-converter is built only when IsOL1fixed is 0; otherwise
                    // ppmDecoder keeps no down-converter here. The centre frequency is converted
                    // from MHz and the PLL reference from Hz into the tuning row's unit.
                    if (GlobalVar.tuningRow.IsOL1fixed == 0)
                    {
                        double _refFloMin = GlobalVar.FormatFromMHz(GlobalVar.CenterFreqManual.UiVal, GlobalVar.tuningRow.Unit);
                        double _refPLLnew = GlobalVar.FormatFromHz(GlobalVar.CalibrationPll1Reference.UiVal, GlobalVar.tuningRow.Unit);
                        ppmDecoder.DownConverterFLO = new PLLdownConverterClass(_refPLLnew,
                                                                         _refFloMin,
                                                                         GlobalVar.tuningRow.CFReference,
                                                                         GlobalVar.tuningRow.IF1,
                                                                         GlobalVar.tuningRow.SignOL1,
                                                                         GlobalVar.tuningRow.OL1mode,
                                                                         GlobalVar.tuningRow.Unit,
                                                                         GlobalVar.pll1OpMode.UiVal);
                    }
                }
                else
                {
                    // Without hardware the set-up below still runs, but the hardware thread is not
                    // started.
                    _configuredOK = false;
                }


                InitProcessCounter();
                InitVarLocal();



                List<TuningTableRecord> retTable = new List<TuningTableRecord>();
                // Any result below OK is an error: the matching message is shown and the table is
                // loaded from the XML file instead. A code not listed in the switch shows no
                // message but still falls back to the file.
                int retEeprom = GlobalVar.tuningXml.ReadAndConvertEEpromBytesToTable(12, ref retTable);
                if (retEeprom < (int)GlobalVar.RetState.OK)
                {
                    switch (retEeprom)
                    {
                        case (int)EEpromTypes.EepromError.NULL:
                            System.Windows.Forms.MessageBox.Show("Read Tuning table from EEprom exception. Read Tuning " +
                                        "table from Xml file", "Error",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                            break;

                        case (int)EEpromTypes.EepromError.NOT_ALIGNED_DATA:
                            System.Windows.Forms.MessageBox.Show("Read Tuning table from EEprom corrupted data. Read Tuning " +
                                    "table from Xml file", "Error",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                            break;

                        case (int)GlobalVar.EepromError.READ_ERROR:
                            System.Windows.Forms.MessageBox.Show("Read Tuning table from EEprom failed. Read Tuning " +
                                        "table from Xml file", "Error",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                            break;

                        case (int)GlobalVar.EepromError.NULL_TABLE:
                            System.Windows.Forms.MessageBox.Show("Uninitialized Tuning table in EEprom. " +
                                "Set EEprom from Service", "Warning",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);

                            break;
                    }

                    GlobalVar.tuningXml.LoadTuningTableFromFile(true, true);
                }
                else
                {
                    // On success the global table's contents are replaced in place with the rows
                    // read from the EEPROM.
                    GlobalVar.tuningTable.Table.Clear();
                    for (int i = 0; i < retTable.Count; i++)
                    {
                        GlobalVar.tuningTable.Table.Add(retTable[i]);
                    }
                }
                
                GlobalVar.settingsXml.LoadSettingsFromFile(GlobalVar.default_ProjectsPath, true);

                InitSwPlayFile();
                StartControl();
                InitGraphicFromSettingFile();
                SwSettingsCheck();

                // The thread icon is loaded only if the image file exists; otherwise the label
                // shows no image, with the same text either way.
                if (_configuredOK)
                {
                    StartVnaThread();
                    if (File.Exists(Application.StartupPath + "\\Images\\greenCircle.png"))
                    {
                        StatusLabelThread.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\Images\\greenCircle.png");
                    }
                    else
                        StatusLabelThread.Image = null;

                    StatusLabelThread.Text = Traduci("THREAD STARTED", "stl_0100");
                }


                // The timer starts with or without hardware, as long as none of the early returns
                // above was taken.
                timer1.Interval = GlobalVar.TimerInterval;
                timer1.Enabled = true;
            }
            catch (Exception ex)
            {
                str = ex.Message;
                string _esito = "fMain (StartHWcommunucation): " + ex.Message + "\n" + ex.StackTrace;
                Log(_esito, "Main");

                return false;
            }
            return true;
        }
        



        /// <summary>
        /// Requires uc_M to be set; the plot is created before the global markers are attached to
        /// it and before the spectrum control is initialised.
        /// </summary>
        private void StartSpectrumControl()
        {
            uc_M.InitPlot(true);
            uc_M.plotter_scan.markers = GlobalVar.markers;
            uc_M.InitSpectrumCtl();
        }



        /// <summary>
        /// Rebuilds GlobalVar.DBlist from scratch on each call, looking only at files directly in
        /// the folder, not in subfolders.
        /// </summary>
        private void ProcessDirectory(string targetDirectory)
        {
            GlobalVar.DBlist = new List<GlobalVar.DBinfoList>();
            string[] fileEntries = Directory.GetFiles(targetDirectory);
            foreach (string fileName in fileEntries)
                ProcessFile(fileName);
        }


        /// <summary>
        /// Adds a database to DBlist when its name, without extension, has three parts separated by
        /// "_": prefix, project code, and a run of at least six digits. Other names are skipped,
        /// apart from the one special name below.
        /// </summary>
        private void ProcessFile(string path)
        {
            try
            {
                GlobalVar.DBinfoList tmpDBinfoList = new GlobalVar.DBinfoList();
                // octadb_data_Codeprg.db
                string[] _tmp = (Path.GetFileNameWithoutExtension(path)).Split('_');
                if (_tmp.Length == 3)
                {
                    int _check;
                    // The third part must parse as an Int32, so a run of more than ten digits, or
                    // a larger value, skips the file.
                    bool result = int.TryParse(_tmp[2], out _check);
                    if (result)
                    {
                        if (_tmp[2].Length >= 6)
                        {
                            tmpDBinfoList._path = path;
                            tmpDBinfoList._codePrj = _tmp[1];
                            // Digits are split by position only: a third part of 12345678 gives
                            // _day 12, _month 34 and _year 5678. Exactly six digits leave a
                            // two-digit year.
                            tmpDBinfoList._day = Convert.ToInt16(_tmp[2].Substring(0, 2));
                            tmpDBinfoList._month = Convert.ToInt16(_tmp[2].Substring(2, 2));
                            tmpDBinfoList._year = Convert.ToInt16(_tmp[2].Substring(4));
                            tmpDBinfoList._prjlist = new List<GlobalVar.PrjInfo>();
                            GlobalVar.DBlist.Add(tmpDBinfoList);
                        }
                    }
                }
                else
                {
                    string _tmpFile = Path.GetFileName(path);
                    string _tmpFileTest = "octadb_Test_01012019.db";

                    // Only this exact single-part name is handled; other names that don't split
                    // into three parts are ignored.
                    if (_tmpFile == "octadb.db")
                    {
                        // A file with the single-part name is renamed to the fixed three-part test
                        // name and registered under that path. If the target name already exists,
                        // File.Move throws, the catch below logs it, and the file is not added.
                        System.IO.File.Move(Path.GetDirectoryName(path) + @"\" + _tmpFile, Path.GetDirectoryName(path) + @"\" + _tmpFileTest);
                        _tmp = (_tmpFileTest).Split('_');
                        tmpDBinfoList._path = Path.GetDirectoryName(path) + @"\" + _tmpFileTest;
                        tmpDBinfoList._codePrj = _tmp[1];
                        tmpDBinfoList._day = 01;
                        tmpDBinfoList._month = 01;
                        tmpDBinfoList._year = 2019;
                        tmpDBinfoList._prjlist = new List<GlobalVar.PrjInfo>();
                        GlobalVar.DBlist.Add(tmpDBinfoList);
                        // The selected database index is set to 0 whatever position this entry
                        // takes in DBlist.
                        GlobalVar._idxDBlist = 0;
                    }
                }

            }
            catch (Exception ex)
            {
                string strLog = "fMain (ProcessFile): " + ex.Message + "\n" + ex.StackTrace;
                Log(strLog, "Main");
            }
        }



        /// <summary>
        /// Works out the database folder, records whether the settings database exists, and fills
        /// DBlist. Returns true only when at least one database file was recognised.
        /// </summary>
        public bool InitPathDB()
        {
            bool _esito = false;
            string DBpath = GlobalVar.GetAppValue("pathOCTADB", GlobalVar.eParamType.tpString);
            // With no stored path, a default folder under the user's Documents path is used and
            // saved for later runs.
            if (string.IsNullOrEmpty(DBpath))
            {
                DBpath = _pDocuments + @"\RENSARA\OCTA\db\";
                GlobalVar.SetAppValue("pathOCTADB", _pDocuments + @"\RENSARA\OCTA\db\");
            }


            string _Path;
            // A stored path that names a file is cut back to its folder, and the folder is saved
            // in its place.
            if (File.Exists(DBpath))
            {
                _Path = Path.GetDirectoryName(DBpath);
                GlobalVar.SetAppValue("pathOCTADB", _Path);
            }
            else
                _Path = DBpath;


            GlobalVar.path_dBsettings = _Path + @"\dbSettings.db";
            // A missing dbSettings.db only raises NoSetDb; start-up goes on.
            if (!File.Exists(GlobalVar.path_dBsettings))
                NoSetDb = true;


            ProcessDirectory(_Path);
            if (!Directory.Exists(GlobalVar.default_ProjectsPath + @"\Temp"))
            {
                // The Temp folder under the projects path is created here whether or not any
                // database was found.
                Directory.CreateDirectory(GlobalVar.default_ProjectsPath + @"\Temp");
            }
            if (GlobalVar.DBlist.Count > 0)
                _esito = true;

            return _esito;
        }

        /// <summary>
        /// Copies one database file from the configured folder into its Backup subfolder, with a
        /// name made of bk_, the day stamp and the original name. Returns false on any exception,
        /// which is logged.
        /// </summary>
        private bool BackupSingleDB(string dbname)
        {
            bool _result = false;
            try
            {
                string DBpath = GlobalVar.GetAppValue("pathOCTADB", GlobalVar.eParamType.tpString);
                if (!Directory.Exists(DBpath + @"\Backup"))
                {
                    Directory.CreateDirectory(DBpath + @"\Backup");
                }

                // The stamp is yyyyMMdd, one per day. A second backup of the same file on the
                // same day overwrites the first.
                string _Path = DBpath + @"\Backup\bk_" + DateTime.Now.ToString("yyyyMMdd") + "_" + dbname;
                string _Source = DBpath + @"\" + dbname;

                File.Copy(_Source, _Path, true);
                _result = true;
            }
            catch (Exception ex)
            {
                string _esito = "SettingsForm (btnBackup_Click): " + ex.Message + "\n" + ex.StackTrace;
                Log(_esito, "Backup db");

                _result = false;
            }
            return _result;
        }

        /// <summary>
        /// Copies the whole database folder into a folder named bk_ plus the day stamp inside
        /// Backup; _Msg receives a short result or the exception text.
        /// </summary>
        public bool BackupDB(ref string _Msg)
        {
            bool _result = false;
            try
            {
                string DBpath = GlobalVar.GetAppValue("pathOCTADB", GlobalVar.eParamType.tpString);
                if (!Directory.Exists(DBpath + @"\Backup"))
                {
                    Directory.CreateDirectory(DBpath + @"\Backup");
                }

                string _Path = DBpath + @"\Backup\bk_" + DateTime.Now.ToString("yyyyMMdd");
                // An existing backup folder for today is deleted first, because CopyDir does not
                // overwrite files and would fail on the first name that exists.
                if (Directory.Exists(_Path))
                {
                    Directory.Delete(_Path, true);
                }
                // CopyDir copies only the top-level files, so the Backup folder and its earlier
                // backups are not copied into the new one.
                _result = CopyDir(DBpath, _Path);
                _Msg = _result ? "Bakup OK" : "Bakup Error";
            }
            catch (Exception ex)
            {
                string _esito = "SettingsForm (btnBackup_Click): " + ex.Message + "\n" + ex.StackTrace;
                _Msg = _esito;
                Log(_esito, "Backup db");
            }
            return _result;
        }

        /// <summary>
        /// Creates the target folder and copies the files found directly in sourceDir, without
        /// overwriting. The first failure returns false and leaves the files already copied in
        /// place.
        /// </summary>
        private bool CopyDir(string sourceDir, string targetDir)
        {
            try
            {
                Directory.CreateDirectory(targetDir);

                foreach (var file in Directory.GetFiles(sourceDir))
                    File.Copy(file, Path.Combine(targetDir, Path.GetFileName(file)));

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

}
