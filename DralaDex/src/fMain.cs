/*
 * Main window of the application. On Load it reads the software version and configuration, starts
 * the log, finds the database and can update it from a Script folder, then sets up the hardware,
 * service, debug and front-end interfaces and opens the login. Once the form is shown, a message
 * box appears for each startup error flag. After that, StartControl and StartControls2 rebuild the
 * working area: a TabControl inside panelMain, translation tables, and a column of menu buttons
 * read from the selected database's tblSysApplicazioni table. GlobalVar.DBlist and
 * GlobalVar._idxDBlist pick that database, and the button array b holds the buttons that were
 * built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MainSolution;
using DataAccessLayer;
using System.Globalization;
using System.Diagnostics;
using System.Threading;
using System.Data.SQLite;
using CrystalDecisions.CrystalReports.Engine;
using System.IO.Ports;
using System.IO;
using System.Xml.Serialization;
using OfficeOpenXml;

namespace DralaDex
{
    public partial class fMain : Form
    {

        private const int TRACE_NUMBER = 1;
        private const int TRACE_FORMAT_NUMBER = 1;

        /*********************************************************/
        private const int HW_SPECTRUMPOINT = 2048;
        private const int POINTADDEDspettro = 0;
        private const int SPECTRUMPOINT = 2048;
        private const int SPECTRUMPOINT_SMALL = 512;

        /// <summary>
        /// These are single-bit flags (bit 8 and bit 9), so both can share one status word and each
        /// can be tested on its own.
        /// </summary>
        const int OCTA_GPS_ON = 0x00000100;
        const int OCTA_GPS_OFF = 0x00000200;

        public fDebug DebugForm { get; set; }
        private bool isGpsPowerOn = false;

        int MeasurementConfig = 0x04000000;
        int WinType = 4;

        int TracesStatus = 0;

        /*UI CONTROL SECTION*/

        UshortParameter CwStopPointIdx;

        private const int OCTA_TETRA_MAN_LOG = 0x20000000;
        /// <summary>
        /// Each S-parameter has its own bit (1, 2, 4, 8), so all four fit in the low four bits of a
        /// status value. For example, 5 means S11 and S22.
        /// </summary>
        private const int MEAS_STATUS_MASK_S11 = 1;
        private const int MEAS_STATUS_MASK_S21 = 2;
        private const int MEAS_STATUS_MASK_S22 = 4;
        private const int MEAS_STATUS_MASK_S12 = 8;
        int nPowerChannelsRequested;
        int nSpectrumPointsRequested;

        int HwFpgaConfigHW = 0;
        int HwFpgaConfigUI = 0;
        bool ForceSetHwNco = false;
        double hwNcoFrequency = 0;

        double Old_CenterFreqManual = 0;
        int Old_BwFilterIdx = 0;

        #region UICONTROL - INIT

        bool UICalibMode = false;
        bool HWCalibMode = false;

        public int hwStatusForm1 = -1;
        /// <summary>
        /// These start as empty arrays instead of null, so reading Length or looping over them is
        /// safe before the first data arrives.
        /// </summary>
        float[] GlobalPowerValues = new float[0];
        float[] VectorErr = new float[0];
        int[] CHdecoded = new int[0];
        bool updatePlotlbl = true;
        bool updatePlotlbl_A = true;
        bool NextScan = false;
        bool ScansioneSubReceiver = false;
        int counterSubreceiver = -1;
        bool SubReceiverOnProgress = false;
        bool SubReceiverTrigStarted = false;
        bool EndTestInProgress = false;
        int indexHistory = 0;
        byte OverloadFlag = 0;
        ulong CounterOverFlag = 0;

        // Used for XML debug Info RECOVER
        System.Diagnostics.Stopwatch sw_history;

        // Used For XML Debug Info REPORT
        double[] YDemodDataMaxH;
        double[] YDemodDataMinH;
        float[] YCPMaxH;
        float[] YCPMinH;

        // controls lang
        CultureInfo curr_Culture;
        CultureInfo curr_UICulture;


        #endregion UICONTROL - INIT
        #region threadUI
        System.Threading.Thread VnaThread;
        #endregion 
        #region btStrings

        /// <summary>
        /// There is one field per user-control page. CloseOldControls tests each one for null
        /// before saving its state, and StartControls2 calls CtlToNull before it rebuilds the
        /// pages.
        /// </summary>
        ctlLogin uc_L;
        ctlMain uc_M;
        ctlGrid uc_G;
        ctlSetup uc_S;
        ctlCollaudo uc_D;
        ctlTetra uc_T;
        ctlMappa uc_Mp;
        ctlReport uc_R;
        ctlEditPrj uc_E;
        ctlPolar uc_P;
        ctlAnalyze uc_A;
        StringMethodProvider provider;

        /// <summary>
        /// This array holds the menu buttons built by LoadAppButtonControl. It has no initializer,
        /// so it is null until the first build. EnableAllAppButton and DisableAllAppButton loop
        /// over it and need that build to have run first.
        /// </summary>
        System.Windows.Forms.Button[] b;
        /// <summary>
        /// The org fields keep the raw database text. shortDes and longDes hold the same text with
        /// each '§' replaced by a CRLF. This is a struct, so adding it to a list stores a copy.
        /// </summary>
        struct btStrings
        {
            public String orgShortDes { get; set; }
            public String orgLongDes { get; set; }

            public String shortDes { get; set; }
            public String longDes { get; set; }
        }
        List<btStrings> listDscButtons;

 

        /// <summary>
        /// Created by StartControl and filled by LoadTabControl. It is null until then, which is
        /// why ReStartInterface checks it.
        /// </summary>
        System.Windows.Forms.TabControl TabControl2;
        private bool ctlOnload = false;

        public List<clsIHCRep> LISTSoglie;
        public List<clsIHCLAC> LISTlac;
        public List<clsIHCTstLAC> LISTIHCTstLAC;
        public List<clsPANO> LISTpan;
        public List<clsPOLreport> LISTpol;
        public List<clsANTreport> LISTAnt;

        #endregion
        #region Hw

        /// <summary>
        /// These command codes are distinct integers, not bit flags. For example, 0x05 equals 0x01
        /// | 0x04, so two codes must never be OR-ed together.
        /// </summary>
        private const int OCTA_CMD_GET_DEV_ID = 0x00000001;
        private const int OCTA_CMD_SERVICE_OPT = 0x00000002;
        private const int OCTA_CMD_SWEEP_TABLE = 0x00000004;
        private const int OCTA_CMD_READ_BUF_DATA = 0x00000005;
        private const int OCTA_CMD_SET_HWPARAMS_TO_HWSFILE = 0x00000007;
        private const int OCTA_CMD_GET_HWPARAMS_FROM_HWSFILE = 0x00000008;
        private const int OCTA_CMD_SAVE_PRESET_CALIB = 0x00000009;
        private const int OCTA_CMD_LOAD_PRESET_CALIB = 0x0000000a;
        private const int OCTA_CMD_GET_MIN_MEAS_TIME = 0x0000000b;
        private const int OCTA_CMD_EXTIO_SEND_I2C = 0x0000000c;
        private const int OCTA_CMD_EXTIO_RECV_I2C = 0x0000000d;
        private const int OCTA_CMD_EXTIO_SENDRECV_I2C = 0x0000000e;
        private const int OCTA_CMD_GET_SPECTRUM = 0x0000000f;
        private const int OCTA_CMD_GET_INFO_DEV = 0x00000010;
        private const int OCTA_GET_TETRA_DECODE = 0x00000011;
        private const int OCTA_SET_EXTIO_SERVICE = 0x00000012;
        private const int OCTA_CMD_GET_MAIN_SPECTRUM = 0x00000013;
        private const int OCTA_CMD_SET_INIT_PARAMS = 0x00000014;
        private const int OCTA_CMD_EXTIO_SET_BBAND_NCO = 0x00000015;
        private const int OCTA_CMD_ENABLE_EXTIO_COMM = 0x00000016;

        private const int OCTA_CMD_GET_STATISTICS_TETRA = 0x00000018;
        private const int OCTA_CMD_SET_PANORAMA_FOUT = 0x00000019;
        private const int OCTA_CMD_SET_GLBOFS_FREQ_LEV = 0x0000001a;
        private const int OCTA_CMD_GET_GLBOFS_FREQ_LEV = 0x0000001b;
        private const int OCTA_CMD_EXTIO_WR_BBANDLEV_OFF = 0x0000001c;
        private const int OCTA_CMD_EXTIO_RD_BBANDLEV_OFF = 0x0000001d;
        private const int OCTA_CMD_EXTIO_SET_BBANDLEV_OFF = 0x0000001e;
        private const int OCTA_CMD_EXTIO_GET_BBANDOFF_CLOCKCORR = 0x0000001f;
        private const int OCTA_CMD_EXTIO_ENABLE_CLOCKCORR = 0x00000023;
        private const int OCTA_CMD_EXTIO_ENABLE_BBANDLEV = 0x00000024;
        private const int OCTA_CMD_GET_SPECTRUM_FSCAN = 0x00000025;
        private const int OCTA_CMD_GET_SPECTRUM_PARAMS = 0x00000026;
        private const int OCTA_CMD_GET_CONSTELLATION = 0x00000027;
        private const int OCTA_CMD_EXTIO_SET_BBANDOFF_CLOCKCORR = 0x00000028;
        private const int OCTA_CMD_GET_GPS_INFO = 0x00000029;
        private const int OCTA_CMD_GET_HW_BUFFER_TIME = 0x0000002a;
        private const int OCTA_CMD_GET_DLL_TIMEOUT = 0x0000002b;
        private const int OCTA_CMD_EXTIO_EE_WR = 0x0000002c;
        private const int OCTA_CMD_EXTIO_EE_RD = 0x0000002d;

        //OCTA BLOCCO
        private const int OCTA_CMD_EXTIO_CY_CONTROL_XFER = 0x0000002e;

        private const int OCTA_CMD_EXTIO_TOGGLE_GPS_ON = 0x0000002f;
        private const int OCTA_CMD_EXTIO_TOGGLE_GPS_OFF = 0x00000030;
        private const int OCTA_CMD_GET_WAV_FILE_INFO = 0x00000031;

        private List<I2CCommand> frontEndCommands = new List<I2CCommand>();
        #endregion

        #region Process VARIABILI
        private PerformanceCounter TotalCpuCounter;
        private PerformanceCounter VNACpuCounter;
        private object logMutex;
        #endregion

        /// <summary>
        /// Each row gives, in order: an I2CCommand or null, an EEpromSettings or null, a mask built
        /// as 1 &lt;&lt; n, a caption, a unit, and a double array. The 4-byte EEPROM fields sit 4
        /// apart, from 0x4020 to 0x4048. The reserved block starts at 0x404C and is 84 (0x54) bytes
        /// long, so it ends exactly at 0x40A0, where the last row begins. Rows without EEPROM
        /// settings carry a null array; rows with them carry an empty one.
        /// </summary>
        FrontEndObj[] defaultFrontEndTable = new FrontEndObj[]
        {
            new FrontEndObj(null, new EEpromSettings(0x51, 0x01, 0x4020, 4), 1 << 0   , "IF2-Base  Band frequency offset" , "Hz"  ,new double[]{}),
            new FrontEndObj(null, new EEpromSettings(0x51, 0x01, 0x4024, 4), 1 << 1   , "IF2-Base  Band frequency tuning", "Hz"  ,new double[]{}),
            new FrontEndObj(null, new EEpromSettings(0x51, 0x01, 0x4028, 4), 1 << 2   , "IF2-Base  Band global offset"   , "dB"  ,new double[]{}),

            new FrontEndObj(new I2CCommand(0x04, 0x06, 0x10, 0x00, false, false) , new EEpromSettings(0x51, 0x01, 0x402C, 04), (1 << 3)  , "Global-XOSC1 frequency offset"     , "Hz",  new double[]{}),
            new FrontEndObj(new I2CCommand(0x04, 0x06, 0x10, 0x00, false, false) , new EEpromSettings(0x51, 0x01, 0x4030, 04), (1 << 4)  , "Global-XOSC1 level offset"         , "dB",  new double[]{}),

            new FrontEndObj(new I2CCommand(0x04, 0x06, 0x20, 0x00, false, false) , new EEpromSettings(0x51, 0x01, 0x4034, 04), (1 << 5)  , "Global-XOSC2 frequency offset"     , "Hz",  new double[]{}),
            new FrontEndObj(new I2CCommand(0x04, 0x06, 0x20, 0x00, false, false) , new EEpromSettings(0x51, 0x01, 0x4038, 04), (1 << 6)  , "Global-XOSC2 level offset"         , "dB",  new double[]{}),

            new FrontEndObj(new I2CCommand(0x04, 0x06, 0x04, 0x00, false, false) , null                                       , (1 << 7)  , "Preamplifier Off level offset"       , "" ,   null),
            new FrontEndObj(new I2CCommand(0x04, 0x06, 0x08, 0x00, false, false) , new EEpromSettings(0x51, 0x01, 0x403C, 04), (1 << 8)  , "Preamplifier On level offset"        , "dB",  new double[]{}),

            new FrontEndObj(null,                                                            new EEpromSettings(0x51, 0x01, 0x4040, 4), (1 << 9)    , "Prefilter On level offset"         , "dB" ,new double[]{}),
            new FrontEndObj(new I2CCommand(0x04, 0x07, 0x04, 0x00, false, false) , null, (1 << 10)  , "Select Antenna 1"                , "" ,   null),
            new FrontEndObj(new I2CCommand(0x04, 0x07, 0x08, 0x00, false, true)  , null, (1 << 12) , "Enable Antenna 1"                , "" ,   null),
            new FrontEndObj(new I2CCommand(0x04, 0x07, 0x10, 0x00, false, true)  , null, (1 << 13) , "Enable Antenna 2"                , "" ,   null),
            
            new FrontEndObj(new I2CCommand(0x04, 0x07, 0x20, 0x00, false, true)  , null, (1 << 14), "Led 2 On"  , "" ,   null),
            new FrontEndObj(new I2CCommand(0x04, 0x07, 0x40, 0x00, false, true)  , null, (1 << 15), "Led 1 On"  , "" ,   null),

            new FrontEndObj(new I2CCommand(0x04, 0x06, 0x10, 0x00, false, false) , new EEpromSettings(0x51, 0x01, 0x4044, 4), (1 << 17) , "Global-PLL+XOSC1 frequency offset"     , "Hz",  new double[]{}),
            new FrontEndObj(new I2CCommand(0x04, 0x06, 0x10, 0x00, false, false) , new EEpromSettings(0x51, 0x01, 0x4048, 4), (1 << 18) , "Global-PLL+XOSC1 level offset"         , "dB",  new double[]{}),

            new FrontEndObj(null, new EEpromSettings(0x51, 0x01, 0x404C, 84), 0 , "reserved 1"         , "" ,   null),

            new FrontEndObj(new I2CCommand(0x04, 0x06, 0x00, 0x04, false, false) , null, (1 << 19) , "Attenuator Off level offset" , "dB" ,  new double[]{}),
            new FrontEndObj(new I2CCommand(0x04, 0x06, 0x00, 0x08, false, false) , new EEpromSettings(0x51, 0x01, 0x40A0, 4), (1 << 20) , "Attenuator On level offset"  , "dB" ,  new double[]{}),

    };
        List<String> PPMcommands = new List<String>();

        IntParameter EnablePPMCommand = new IntParameter(0, 0, 1, 1, 0, 1, 1);
        int PPMcommandsIndex = -1;
        long PPMsweepCount = -1;
        long PPMsweepLockedCount = -1;
        IntParameter statePPMCommand = new IntParameter(-1, -1, 1, 10, -1, 1, 1);

        PPMClass ppmDecoder = null;
        int ClockFrequency = 122880000;
        IntParameter EnableCalibration = new IntParameter(0, 0, 1, 1, 0, 1, 1);

        double calibFreqOffset = 0;
        double calibLevelOffset = 0;

        #region CypressUsb control variables

        IntParameter stateCyCommand = new IntParameter(-1, -1, 1, 3, -1, 1, 1);
        IntParameter EnableCyCommand = new IntParameter(0, 0, 1, 1, 0, 1, 1);

        List<CypressUsbCommand> CyCommands = new List<CypressUsbCommand>();
        #endregion

        #region TetraModule
       
        int CounterTetraNetwork = 0;
        int CounterTetraStation = 0;
     
        /// <summary>
        /// This is a jagged array with GlobalVar.MAXRX rows. Each row stays null until it is
        /// assigned its own array.
        /// </summary>
        uint[][] tetraNeighboursManual = new uint[GlobalVar.MAXRX][];

        Stopwatch TimerCP = new Stopwatch();
        /// <summary>
        /// One decode counter per receiver, all starting at zero.
        /// </summary>
        int[] DecodedTetraCount = new int[GlobalVar.MAXRX];

        #endregion

        #region VectorError modul
        int PointerFreqTable = 0;







        tetra_statistics_verr[] lastgood_statistic = new tetra_statistics_verr[GlobalVar.MAXRX];
        #endregion


        #region VARIABILI\COSTANTI RISORSE FORM

        #region Permessi / Variabili e costanti per il LOGIN

        /// <summary>
        /// Size of each menu button. LoadAppButtonControl stacks the buttons from y = 55 in steps
        /// of hAppButton, so button n (counting from 0) sits at 55 + 50n; the third one is at 155.
        /// </summary>
        int hAppButton = 50;
        int wAppButton = 50;
        #endregion

        #endregion

       

        #region CWTrace_variable

       


        public bool ResetMaxHoldFlag_Demod = true;
        public bool ResetMinHoldFlag_Demod = true;

        // vettore per il trace del dati in ingresso al registratore; max 32 trace da 16384 punti
        double[,] PlotArray = new double[32, 16384];
        int PlotAvgIndex = 0;
        public bool PlotArrayFull = false;

        public DeviceInfoHwClass  DeviceInfoHw = new DeviceInfoHwClass();
        public DeviceInfoHwSmallClass  DeviceInfoHwSmall = new DeviceInfoHwSmallClass();



        #endregion

        #region INTERFACE LANGUAGE VARIABLES

        bool IsEnUsCulture = false;

        #endregion

        public bool OpenDebugForm = false;

        int oldBtSelected = 0;


        

        /*********************************************************************/

        public string _pDocuments = 
    Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

        /// <summary>
        /// Startup error flags. fMain_Formshown shows one message box for each flag that is set.
        /// ErrMsg supplies the text for ErHW, VeDB and NoBK, and LoadHW receives it by ref.
        /// </summary>
        bool NoHW = false;
bool NoDB = false;
bool NoBK = false;
bool ErHW = false;
bool VeDB = false;
bool NoSetDb= false;
string ErrMsg ="";

        bool PerfCounterOk = false;
        int CoreCount = 0;

        #region Connection

        const int DELTA_HZ_TETRAFREQ = 1000;
        #endregion

        /// <summary>
        /// InitializeComponent must run first because it creates enEasyExp, which the next
        /// statement reads.
        /// </summary>
        public fMain()
        {
            InitializeComponent();
            // The Easy/Expert views follow the Exp box from the start, by the rule of its handler.
            GlobalVar.PanExpertActive = GlobalVar.ModeGridIdx = enEasyExp.Checked;
        }

        /// <summary>
        /// Loading order matters. The configuration and log come first, then the database path and
        /// optional update, then the hardware and interface setup, and finally the login. If the
        /// database update fails, the method returns early and none of the later steps run.
        /// </summary>
        public void fMain_Load(object sender, EventArgs e)
        {
            bool dbPathFound;
            try
            {
                // The version is read first so the window caption shows it even if a later step
                // fails.
                GlobalVar.appVersion = GetSwVersion(GlobalVar.appName);
                this.Text = "OCTA SW: " + GlobalVar.appVersion;
                SetEnUsCulture();
                SwConfigLoad();
                if (GlobalVar.fMainMaximized)
                    WindowState = FormWindowState.Maximized;
                else
                    WindowState = FormWindowState.Normal;
                tStatusScan.Spring = true;
                ClearTStatusScan();
                StartLog();
            }
            catch (Exception ex)
            {
                // A failure anywhere in this block only shows its message. The rest of loading
                // still runs.
                MessageBox.Show(ex.Message);
            }

            // This call is outside the try block, so any exception here escapes the handler.
            GlobalVar.DebugMode = LoadDebugStatus();
            dbPathFound = InitPathDB();
            if (dbPathFound)
            {
                string scriptPath = Application.StartupPath + @"\Script";
                if (Directory.Exists(scriptPath))
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // UpdateDB runs only when a Script folder exists next to the executable. If it
                    // returns false, Load stops here, leaving the hardware, the controls and the
                    // login uninitialised.
                    bool updated = UpdateDB();
                    // Refresh repaints the label at once, because Load has not yet returned to the
                    // message loop.
                    lbPrjName.Text = "";
                    lbPrjName.Refresh();
                    Cursor.Current = Cursors.Default;
                    if (!updated) return;
                }
                // The version is read only when a database path was found. Otherwise
                // GlobalVar.dbVersion keeps its previous value.
                GlobalVar.dbVersion = (string)GetSQLConfigurazioni("Sys", "VersioneDB", 0L, "", GlobalVar.eParamType.String, "");
            }

            InitProviderFunction();
            // DeviceFound is a collection. Its Count decides below whether the service status is
            // read.
            GlobalVar.DeviceFound = LoadHW(ref ErrMsg);
            InitServiceFormInterface();
            InitDebugFormInterface();
            InitFrontEndWorkClass();
            InitHwCommandInterface();
            InitControls(true);

            // Both branches call LoadLogin. Only when at least one device was found is the service
            // status read and, in service mode, the debug box shown and wired up.
            if (GlobalVar.DeviceFound.Count > 0)
            {
                GlobalVar.ServiceMode = LoadServiceStatus();
                if (GlobalVar.ServiceMode)
                {
                    chkDebug.Visible = true;
                    chkDebug.Checked = GlobalVar.ServiceMode;
                    // The handler is attached after Checked has been set, so that assignment does
                    // not fire chkDebug_CheckedChanged.
                    chkDebug.CheckedChanged += new EventHandler(chkDebug_CheckedChanged);
                }
                LoadLogin();
            }
            else
            {
                LoadLogin();
            }
        }

        /// <summary>
        /// This runs after Load, once the window is visible, so the message boxes appear over it.
        /// Each set flag gets its own box, in this order, and several can appear one after another.
        /// </summary>
        private void fMain_Formshown(object sender, EventArgs e)
        {
            if (NoHW) MessageBox.Show("Device not Found!", "CHECK -> Hardware", MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (ErHW) MessageBox.Show(ErrMsg, "CHECK -> Hardware", MessageBoxButtons.OK, MessageBoxIcon.Error);

            if (NoDB) MessageBox.Show("DataBase 'octadb.db' not found in path: \n" + 
                _pDocuments + @"\RENSARA\OCTA\db\", "CHECK -> DB Exist", MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (VeDB) MessageBox.Show(ErrMsg, "CHECK -> DB Version", MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (NoBK) MessageBox.Show(ErrMsg, "DO -> DB Backup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (NoSetDb) MessageBox.Show("DataBase 'dbSettings.db' not found in path: \n" +
               _pDocuments + @"\RENSARA\OCTA\db\", "CHECK -> DB Exist", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Builds a new TabControl docked to fill panelMain, hooks its page-change event, and hands
        /// over to StartControls2.
        /// </summary>
        public void StartControl()
        {
            GlobalVar.Unload_Controls(panelMain);
            TabControl2 = new System.Windows.Forms.TabControl();
            TabControl2.Dock = DockStyle.Fill;
            TabControl2.SelectedIndexChanged += new EventHandler(TabControl2_SelectedIndexChanged);
            panelMain.Controls.Add(TabControl2);
            StartControls2();
        }

        /// <summary>
        /// The translation tables are loaded by PreLoadData before LoadAppButtonControl runs,
        /// because that method passes button captions through Traduci. The database-free Project
        /// page is added last.
        /// </summary>
        public void StartControls2()
        {
            GlobalVar.Unload_Controls(panelMain);
            SvuotaTabControl();
            // also run again on a database change: the app is PRJ again
            CtlToNull();
            GlobalVar.refApp = GlobalVar.appPrj;
            PreLoadData();
            LoadAppButtonControl();
            // The new buttons take the menu's width and captions, as after the login.
            InitControls(true);
            LoadOctaInterface("PRJ");
            LoadSettingWithNoProjectDB();
        }

        /// <summary>
        /// When DBlist is empty, this adds a single Project page and loads its control. In that
        /// case LoadAppButtonControl has returned without building any buttons. Name and Tag both
        /// hold the page name, and LoadUC and ReStartInterface read the Tag.
        /// </summary>
        private void LoadSettingWithNoProjectDB()
        {
            if (GlobalVar.DBlist.Count == 0)
            {
                string pageName = "Project";
                TabPage page = new TabPage(pageName);
                page.Name = pageName;
                page.Tag = pageName;
                page.Click += new EventHandler(tp_click);
                TabControl2.TabPages.Add(page);
                LoadUC(page.Tag.ToString(), true);
            }
        }

        /// <summary>
        /// InitControls runs again only when panelMnu already holds controls. Each page caption
        /// goes back through Traduci with the page's Tag as the key, so every page needs a non-null
        /// Tag or ToString will throw.
        /// </summary>
        private void ReStartInterface()
        {
            if (panelMnu.Controls.Count > 0)
            {
                InitControls(true);
            }
            if (TabControl2 != null)
            {
                foreach (TabPage page in TabControl2.TabPages)
                {
                    page.Text = Traduci(page.Text, page.Tag.ToString());
                }
            }
        }

        /// <summary>
        /// ctlOnload is cleared only after LoadTabControl returns. If that call throws, the message
        /// is shown and ctlOnload keeps its old value.
        /// </summary>
        private void LoadOctaInterface(string _appName)
        {
            try
            {
                LoadTabControl(_appName);
                ctlOnload = false;
                TabControl2.Refresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Saves the state of each user control that exists before the pages are replaced. An
        /// exception is logged and not rethrown, so if the map save fails, the grid and spectrum
        /// saves after it are skipped.
        /// </summary>
        private void CloseOldControls()
        {
            try
            {
                if (uc_Mp != null)
                {
                    uc_Mp.SaveReferenceCtlMappa();
                    uc_Mp.CloseCtlMappa();
                }
                if (uc_D != null)
                {
                    if (uc_D.OpenServiceForm)
                    {
                        uc_D.CloseFormService();
                    }
                }
                if (uc_G != null)
                {
                    uc_G.SaveReferenceCtlGrid();
                }
                if (uc_M != null)
                {
                    uc_M.SaveReferenceCtlSpectrum();
                }
            }
            catch (Exception ex)
            {
                string msg = "fMain (CloseOldControls): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }
        }

        /// <summary>
        /// Reads tblSysApplicazioni sorted by Sequenza into listDscButtons. Column 1 gives the
        /// short text and column 2 the long text. There is no catch here: the finally block closes
        /// the connection, and any error goes up to the caller.
        /// </summary>
        private void LoadDscButtons(ref int _cntR)
        {
            string dbPath = GlobalVar.DBlist[GlobalVar._idxDBlist]._path;
            SQLiteConnection conn = new SQLiteConnection("Data Source =" + dbPath);
            try
            {
                conn.Open();
                string query = "Select * from tblSysApplicazioni ORDER BY Sequenza";
                using (DALUtility dal = new DALUtility())
                {
                    int count = Convert.ToInt32(dal.GetScalarFromDbSQLite(dbPath, "SELECT COUNT(*) FROM tblSysApplicazioni", DALUtility.eTipoParam.Integer, (SQLiteTransaction)null, (SQLiteConnection)null));
                    using (SQLiteCommand cmd = new SQLiteCommand(query, conn))
                    {
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            listDscButtons = new List<btStrings>();
                            // Because this is a struct, each Add stores a copy. Reusing this one
                            // variable for every row is therefore fine, since both description
                            // fields are reset on each row.
                            btStrings item = new btStrings();
                            item.shortDes = "";
                            item.longDes = "";
                            item.orgLongDes = "";
                            item.orgShortDes = "";
                            while (reader.Read())
                            {
                                string[] shortParts = reader[1].ToString().Split(new char[] { '§' });
                                string[] longParts = reader[2].ToString().Split(new char[] { '§' });
                                item.orgLongDes = reader[2].ToString();
                                item.orgShortDes = reader[1].ToString();

                                int idx = 0;
                                item.shortDes = "";
                                foreach (string part in shortParts)
                                {
                                    idx++;
                                    // The last part gets no line break, so "A§B" becomes "A\r\nB"
                                    // with no trailing CRLF. Text without '§' is kept as it is.
                                    if (shortParts.Length > 1 && idx != shortParts.Length)
                                        item.shortDes += part + "\r\n";
                                    else
                                        item.shortDes += part;
                                }

                                idx = 0;
                                item.longDes = "";
                                foreach (string part in longParts)
                                {
                                    idx++;
                                    if (longParts.Length > 1 && idx != longParts.Length)
                                        item.longDes += part + "\r\n";
                                    else
                                        item.longDes += part;
                                }
                                listDscButtons.Add(item);
                            }
                        }
                    }
                }
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Needs b to have been built by LoadAppButtonControl, because b is null before then.
        /// </summary>
        public void EnableAllAppButton()
        {
            foreach (System.Windows.Forms.Button btn in b)
            {
                btn.Enabled = true;
            }
        }

        public void DisableAllAppButton()
        {
            foreach (System.Windows.Forms.Button btn in b)
            {
                btn.Enabled = false;
            }
        }

        /// <summary>
        /// Builds one flat menu button per table row and stacks them in panelMnu below the top 55
        /// pixels. Name and Tag come from column 1, and AccessibleName has the form
        /// "short|translated long", the same pattern as enEasyExp. Errors are logged, not shown,
        /// and any buttons already added stay in place.
        /// </summary>
        private void LoadAppButtonControl()
        {
            if (!(GlobalVar.DBlist.Count > 0)) return;

            string dbPath = GlobalVar.DBlist[GlobalVar._idxDBlist]._path;
            SQLiteConnection conn = new SQLiteConnection("Data Source =" + dbPath);
            try
            {
                conn.Open();
                string query = "Select * from tblSysApplicazioni ORDER BY Sequenza";
                using (DALUtility dal = new DALUtility())
                {
                    int count = Convert.ToInt32(dal.GetScalarFromDbSQLite(dbPath, "SELECT COUNT(*) FROM tblSysApplicazioni", DALUtility.eTipoParam.Integer, (SQLiteTransaction)null, (SQLiteConnection)null));
                    using (SQLiteCommand cmd = new SQLiteCommand(query, conn))
                    {
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            int n = 0;
                            int top = 55;
                            // buttons of an earlier build are replaced
                            if (b != null) foreach (System.Windows.Forms.Button old in b) old.Dispose();
                            // b is resized to the row count before reading so that b[n] stays in
                            // range for every row.
                            Array.Resize(ref b, count);
                            while (reader.Read())
                            {
                                b[n] = new System.Windows.Forms.Button();
                                b[n].Name = "btn_" + reader[1].ToString();
                                b[n].AccessibleName = reader[1].ToString() + "|" + Traduci(reader[2].ToString(), reader[1].ToString());
                                // Each '\n' in the name becomes Environment.NewLine in the
                                // caption.
                                b[n].Text = reader[1].ToString().Replace("\n", Environment.NewLine);
                                b[n].Tag = reader[1].ToString();
                                b[n].Size = new Size(wAppButton, hAppButton);
                                b[n].Location = new Point(0, top);
                                b[n].FlatStyle = FlatStyle.Flat;
                                b[n].FlatAppearance.BorderSize = 0;
                                b[n].TextAlign = ContentAlignment.MiddleLeft;
                                b[n].Font = new Font("Segoe UI", 9f);
                                // Only the first button starts enabled. The others stay disabled
                                // until something re-enables them, such as EnableAllAppButton.
                                if (n > 0) b[n].Enabled = false;
                                panelMnu.Controls.Add(b[n]);
                                b[n].Click += new EventHandler(btnApphdlr_click);
                                top += hAppButton;
                                n++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "fMain (LoadAppButtonControl): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Loads the three translation tables of the current database through DALUtility, then
        /// calls InitTrad. A failure is logged under "ERRORE" and not rethrown.
        /// </summary>
        private void PreLoadData()
        {
            using (DALUtility dal = new DALUtility())
            {
                try
                {
                    // A new DataSet on every call drops whatever the previous one held.
                    GlobalVar.DSocta = new DataSet();
                    dal.SetDataTable("dtTrad_Dizionario", GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT * FROM tblTrad_Dizionario");
                    dal.SetDataTable("dtTrad_Lingue", GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT * FROM tblTrad_Lingue");
                    dal.SetDataTable("dtTrad_StringheTradotte", GlobalVar.DBlist[GlobalVar._idxDBlist]._path, "SELECT * FROM tblTrad_StringheTradotte");
                    InitTrad();
                }
                catch (Exception ex)
                {
                    string msg = this.Name + " -> PreLoadData: " + ex.Message + "\n" + ex.StackTrace;
                    Log(msg, "ERRORE");
                }
            }
        }




    }
}
