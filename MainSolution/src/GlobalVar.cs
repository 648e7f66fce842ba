/*
 * Holds the program's shared state as static fields and constants of one class, which other code
 * reads and writes directly: project and session ids, display and scale settings, receiver, sweep
 * and TETRA channel parameters, the marker array, front-end switch values and hardware handles.
 * Helpers beside the state work on it in chains: a channel or center frequency feeds
 * CheckStartStop_daCenter, which sets start/stop and calls SetNewSweepTable to derive the sweep
 * range and point count from the filter step. Encode/decode pairs map UI choices to front-end
 * switch patterns and back. Other helpers format values, split strings, read settings, draw map
 * points and store a PLL reference in EEPROM.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using System.Drawing;
using System.Configuration;
using System.Security.Cryptography;
using PNA4500RotoreInterface;

namespace MainSolution
{
    /// <summary>
    /// All members are static, const or nested types, so an instance of this class carries no data.
    /// State lives for the whole process and is shared by every caller, and nothing in this class
    /// takes a lock around it.
    /// </summary>
    public class GlobalVar
    {
        #region PROTOCOL COSTANTS AND VARIABLES
        /// <summary>
        /// HW command interface
        /// </summary>
        public static HwCommandInterface HwCommandIntrf { get; set; }

        public static int[] DEGpan = new int[2] { 15, 30 };
        public static int panelMnuXDim = 50;
        public static bool fMainMaximized = false;

        /// <summary>
        /// current time for temer when no measured received 
        /// </summary>
        public static int TimerInterval = 1000;

        /// <summary>
        /// selezionabili da menu' a tendina!
        /// </summary>
        public const string appIHC = "IHC";
        /// <summary>
        /// App codes are short tags compared as plain strings; refApp and refOldApp further down
        /// start as appPrj, so the project context is the initial one.
        /// </summary>
        public const string appFM = "FM";
        public const string appPan = "PM";
        public const string appSpecView = "SV";
        public const string appPrj = "PRJ";

        /// <summary>
        /// The stored text of a control tag does not always match the constant's name (ctlSpectrum
        /// is "Main", ctlPolar is "Diagram", ctlMap is "Mappa"), so compare against these constants
        /// rather than literal names. refCtl starts as ctlMap.
        /// </summary>
        public const string ctlGrid = "Grid";
        public const string ctlMap = "Mappa";
        public const string ctlTetra = "Tetra";
        public const string ctlSpectrum = "Main";
        public const string ctlSetup = "Setup";
        public const string ctlReport = "Report";
        public const string ctlCollaudo = "Collaudo";
        public const string ctlPolar = "Diagram";
        public const string ctlAnalyze = "Analyze";
        #endregion

        #region APPLICATION INFO
        /// <summary>
        /// Free-text version strings, separate from the numeric versionDBMajor/versionDBMinor
        /// constants declared below.
        /// </summary>
        public static string appVersion = "0.1";
        public static string dbVersion = "0.1";
        public static string companyName = "RENSARA";
        public static string appName = "OCTA";
        public static string appAndCompanyName = "RENSARA OCTA";
        public static string serialNumber = "xxxxx";
        /// <summary>
        /// Computed once at type initialisation from the current user's Personal (Documents) folder
        /// plus two fixed subfolders joined with backslashes; nothing here checks that the folder
        /// exists.
        /// </summary>
        public static string default_ProjectsPath = string.Format("{0}\\RENSARA\\OCTA", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));

        /// <summary>
        /// ServiceMode here and serviceMode further down are two distinct fields that differ only
        /// in case; setting one does not change the other.
        /// </summary>
        public static bool ServiceMode = false;
        public static bool UseHW = true;
        public static bool DebugMode = false;
        #endregion

        #region DATABASE VARIABLES
        /// <summary>
        /// DATATABLE OCTA programma!!
        /// </summary>
        public static DataSet DSocta = null;

        /// <summary>
        /// Elenco riepilogativo dei DB salvati
        /// </summary>
        public static List<DBinfoList> DBlist;
        /// <summary>
        /// Position of the current entry in DBlist; DBlist itself stays null until assigned, so
        /// this index has meaning only once the list is built.
        /// </summary>
        public static int _idxDBlist = 0;
        public static string path_dBsettings = "";

        /// <summary>
        /// One session name per app (IHC, map, PAN, SV); all four start as null because they have
        /// no initialiser.
        /// </summary>
        public static string session_nameIHC;
        public static string session_nameMAP;
        public static string session_namePAN;
        public static string session_nameSV;

        /// <summary>
        /// Struttura di entry per le info riepilogative sul DB salvato
        /// </summary>
        public struct DBinfoList
        {
            /// <summary>
            /// DBinfoList is a struct, so reading an entry from List&lt;DBinfoList&gt; yields a
            /// copy; changing a field of that copy leaves the list unchanged until the modified
            /// value is stored back at the same index.
            /// </summary>
            public string _path;
            public string _codePrj;
            /// <summary>
            /// The save date is kept as three separate ints rather than a DateTime, so any validity
            /// check has to be done by the code that fills them.
            /// </summary>
            public int _day;
            public int _month;
            public int _year;
            /// <summary>
            /// A default-constructed DBinfoList has a null _prjlist; the list must be created
            /// before adding projects to it.
            /// </summary>
            public List<PrjInfo> _prjlist;
        }

        public struct PrjInfo
        {
            /// <summary>
            /// PrjInfo is also a value type; IDtab and IDcombo are plain ints with no link enforced
            /// between them here.
            /// </summary>
            public int IDtab;
            public int IDcombo;
            public string name;
        }

        /// <summary>
        /// Parametri di connessione al database
        /// </summary>
        public struct sConnection
        {
            /// <summary>
            /// Every member of sConnection is static, so the struct holds no per-instance data and
            /// is used as GlobalVar.sConnection.Server and so on; all values start as null.
            /// </summary>
            public static string Server;
            public static string Db;
            public static string User;
            public static string Password;
            /// <summary>
            /// The timeout is kept as text, so any numeric parsing happens where the connection
            /// string is assembled.
            /// </summary>
            public static string TimeOut;
        }

        /// <summary>
        /// Database version on prog start
        /// </summary>
        public const short versionDBMajor = 1;
        /// <summary>
        /// Being const, versionDBMajor and versionDBMinor are copied into any assembly that
        /// references them at compile time, so changing them requires rebuilding those assemblies
        /// too.
        /// </summary>
        public const short versionDBMinor = 21;
        #endregion
        #region STRUCT
        #region DB_VERSION
        /// <summary>
        /// Major/minor pair as two ints, laid out like the versionDBMajor/versionDBMinor constants
        /// above.
        /// </summary>
        public struct dbVer
        {
            public int _Major;
            public int _Minor;
        }
        #endregion
        #endregion
        #region Enumerated
        public enum eParamType
        {
            /// <summary>
            /// Four real values (0 to 3); every other name below is an alias of one of them.
            /// </summary>
            Num_ = 0,
            Str_ = 1,
            Date = 2,
            Bool = 3,
            /// <summary>
            /// Because the aliases share values, eParamType.DOUBLE equals Num_ and tpString equals
            /// Str_; comparisons cannot tell aliases apart, and ToString on such a value may return
            /// any of its names.
            /// </summary>
            GENERAL = Str_, String_ = Str_, eString = Str_, STRING = Str_, STRING_TYPE = Str_, tpString = Str_, String = Str_,
            eInteger = Num_, INTEGER = Num_, Int_ = Num_, INT_TYPE = Num_, DOUBLE = Num_, eBool = Bool, BOOL_TYPE = Bool,
        };
        #region DB_STATUS
        public enum eRecStatus
        {
            /// <summary>
            /// These enum numbers (0 to 8) are not the bit masks tested in the database; fRecStatus
            /// maps each member to its own mask.
            /// </summary>
            Inserted = 0,
            Modified = 1,
            NotDeleted = 2,
            Debug = 3,
            ModEasy = 4, //per i modificati delle modalita' rapide ma non expert, al fine del salvataggio ripristino da file prima del salvataggio la configurazione expert 
            ModExpert = 5,//ulteriore stadio modifiche
            Collaudo = 6,
            All = 7,
            Checked = 8,
        };
        #endregion
        public enum RetState { OK = 0 };
        /// <summary>
        /// The EEPROM helpers at the end of the class return plain ints (-1, -2, -4) instead of
        /// members of this enum.
        /// </summary>
        public enum EepromError { READ_ERROR = -3, NULL_TABLE = -4 };
        public enum eAcquisitionModes { eSearch = 1 };
        #endregion
        #region STRING_CONSTANTS


        /// <summary>
        /// Only for IHC modify - after loading project, the active session HIGHER ID MUST BE the selected id_session to manage
        /// if data are stilli available for-that-session, or just load the higher session for that project and modify it!
        /// </summary>
        public static long sessione_LastLoadedIHC = -1;
        /// <summary>
        /// -1 means no session loaded yet for that app; each app keeps its own last-loaded id.
        /// </summary>
        public static long sessione_LastLoadedMAP = -1;
        public static long sessione_LastLoadedPAN = -1;
        public static long sessione_LastLoadedSV = -1;

        /// <summary>
        /// No initialiser, so refAppLast is null until first assigned, unlike refApp which starts
        /// as appPrj.
        /// </summary>
        public static string refAppLast;

        /// <summary>
        /// Project metadata fields all start as empty strings rather than null, so callers can
        /// concatenate them without null checks.
        /// </summary>
        public static string prj_name = "";
        public static string prj_code = "";
        public static string prj_note = "";
        public static string prj_place = "";
        public static string prj_company = "";
        public static string prj_operator = "";
        /// <summary>
        /// The project GUID is held as text; nothing here validates its format.
        /// </summary>
        public static string guidProject = "";
        public static string session_name = "";
        public static string session_level = "";

        /// <summary>
        /// Count of images attached to the current project; prj_imageUsed and prj_imageName below
        /// track the one in use.
        /// </summary>
        public static int prj_imagesNumber = 0;

        public static bool prj_imageUsed = false;
        public static string prj_imageName = "";

        /// <summary>
        /// Four level thresholds read in order by FindColorPoint and FindThresholdPoint; they are
        /// tested from index 0 down with strict greater-than, so they are expected in descending
        /// order.
        /// </summary>
        public static IntParameter[] IHC_sogliaMap =
       {
            new IntParameter(-59, -69, 1, 0, -200),
            new IntParameter(-81, -69, 1, 0, -200),
            new IntParameter(-89, -69, 1, 0, -200),
            new IntParameter(-93, -69, 1, 0, -200),
       };

        /// <summary>
        /// Five colours against four thresholds: entries 0 to 3 pair with the thresholds, and the
        /// last entry covers readings at or below the last threshold.
        /// </summary>
        public static Color[] IHC_ColorMap =
        {
            Color.Lime,
            Color.YellowGreen,
            Color.Yellow,
            Color.Orange,
            Color.Red,
        };

        /// <summary>
        /// OverlayImage reads UiVal of this parameter as the marker edge in pixels and also as the
        /// font size for its label.
        /// </summary>
        public static IntParameter MarkerMapSize = new IntParameter(30, 30, 1, 100, 1);
        public static PointType PointTypeMap = PointType.Circle;
        /// <summary>
        /// OverlayImage reads PointInfoMap directly to choose the label text: the row ID, the level
        /// with one decimal, or nothing for any other value.
        /// </summary>
        public static PointInfo PointInfoMap = PointInfo.ID;

        /// <summary>
        /// Plain int mode selector for best-server display; 0 is the starting value.
        /// </summary>
        public static int IHCbestServerMode = 0;

        /// <summary>
        /// Starts at -200, the same value as ResetMaxLevel below.
        /// </summary>
        public static double IHCcoveragedB = -200;

        #endregion
        #region FILTRI QUERY X DB 
        /// <summary>
        /// Size of the preset label array; being const, it can size __lblPreset in its initialiser.
        /// </summary>
        public const int MAXPRESET = 6;
        public static string IHCfilterQuery = "";
        public static string IHCfilterQuery_LAC = "";
        public static string IHCquery = "";
        public static string IHCfilterType = "";
        public static string IHCfilterVal = "";
        /// <summary>
        /// The array elements start as null until each preset label is written.
        /// </summary>
        public static string[] __lblPreset = new string[MAXPRESET];
        /// <summary>
        /// Index into __lblPreset, so valid values run from 0 to MAXPRESET - 1.
        /// </summary>
        public static int __indexPreset = 0;
        public static bool GlobalPreset = false;
        #endregion
        #region BOOL
        public static bool PanExpertActive = false;
        public static bool ModePanAllview = false;
        public static bool ModeGridIdx = true;
        public static bool AutomaticScreenshot = false;
        public static string ScreenshotPath = "";
        #endregion

        #region DATA_FORMAT
        /// <summary>
        /// output in database siempre -> sea por escrib. o por lectura
        /// </summary>
        /// <param name="vData"></param>
        /// <param name="write"></param>
        /// <param name="W_HourMinutes"></param>
        /// <returns></returns>
        public static string FormatData(DateTime vData, bool write = false, byte W_HourMinutes = 0, string HH = "00", string mm = "00", string ss = "00")
        {
            // Stays empty when no format applies, so read mode with a non-zero W_HourMinutes and
            // write mode with W_HourMinutes above 2 both return an empty string.
            string Formatted = "";

            // Read mode uses the invariant culture so the day/month/year text does not depend on
            // the machine's regional settings.
            if (!(write))
                if (W_HourMinutes == 0)
                    Formatted = vData.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                else { }
            else
            {
                switch (W_HourMinutes)
                {
                    case 0:
                        // Write-mode patterns run under the current culture; digits are
                        // unaffected, but ':' in a custom DateTime pattern is the culture's time
                        // separator.
                        Formatted = vData.ToString("yyyyMMdd");
                        break;
                    case 1:
                        Formatted = vData.ToString("yyyyMMdd HH:mm");
                        break;
                    case 2:
                        // HH, mm and ss are spliced into the pattern itself, so they are read as
                        // pattern text: with the defaults the time part is the literal 00:00:00
                        // regardless of vData, while letters such as "HH" would act as format
                        // specifiers.
                        Formatted = vData.ToString("yyyyMMdd " + HH + ":" + mm + ":" + ss);
                        break;
                    default: break;
                }
            }
            return Formatted;
        }
        #endregion


        #region  DB FILTERING
        /// <summary>
        /// Dispose all the child controls whose name starts with "uc_"
        /// </summary>
        /// <param name="fathCtrl"></param>
        public static void Unload_Controls(Control fathCtrl)
        {
            // Takes a snapshot with ToList because disposing a child control removes it from its
            // parent's Controls collection, which would otherwise change the collection during
            // enumeration. Only direct children are checked, not nested ones.
            foreach (Control c in fathCtrl.Controls.Cast<Control>().ToList())
                if (c.Name.StartsWith("uc_"))
                    c.Dispose();
        }

        /// <summary>
        /// Returns a filter fragment that tests one bit of the RecStatus column, always with a
        /// leading space so it can be appended after other conditions; an unmatched value returns
        /// an empty string.
        /// </summary>
        public static string fRecStatus(eRecStatus rec)
        {
            string f = "";
            switch (rec)
            {
                // Mapping from enum member to mask: Inserted tests bit 1, Modified bit 2, ModEasy
                // 8, ModExpert 16, Debug 32, Collaudo 64.
                case eRecStatus.Inserted: f = " (RecStatus & 1 = 1)"; break;
                case eRecStatus.Modified: f = " (RecStatus & 2 = 2)"; break;
                // NotDeleted and Checked both return the test that bit 4 is clear.
                case eRecStatus.NotDeleted: f = " (RecStatus & 4 != 4)"; break;
                case eRecStatus.ModEasy: f = " (RecStatus & 8 = 8)"; break;
                case eRecStatus.ModExpert: f = " (RecStatus & 16 = 16)"; break;
                case eRecStatus.Debug: f = " (RecStatus & 32 = 32)"; break;
                case eRecStatus.Collaudo: f = " (RecStatus & 64 = 64)"; break;
                // All returns a negative test, matching rows whose bit 64 is clear.
                case eRecStatus.All: f = " (RecStatus & 64 != 64)"; break;
                case eRecStatus.Checked: f = " (RecStatus & 4 != 4)"; break;
            }

            return f;
        }
        #endregion

        #region  COMMON HELPER
        /// <summary>
        /// The combo's data source is expected to expose columns or properties named "value" (shown
        /// text) and "ID" (selected value).
        /// </summary>
        public static void SetMembersCombo(ComboBox _Combo)
        {
            _Combo.DisplayMember = "value";
            _Combo.ValueMember = "ID";
        }

        /// <summary>
        /// Accepts Delete, Backspace, the top-row digits and the numeric keypad digits; anything
        /// else returns false.
        /// </summary>
        public static bool CheckIfNumericKey(Keys _k)
        {
            if (_k == Keys.Delete || _k == Keys.Back)
                return true;
            // 48 to 57 are Keys.D0 to Keys.D9 in the WinForms Keys enum. A value carrying modifier
            // bits, such as Shift combined with a digit, is outside both ranges and returns false.
            if (((Int32)_k) >= 48 && ((Int32)_k) <= 57)
                return true;
            // 96 to 105 are Keys.NumPad0 to Keys.NumPad9.
            if (((Int32)_k) >= 96 && ((Int32)_k) <= 105)
                return true;
            return false;
        }

        public static void kill_AllThreads(System.Diagnostics.Process _p)
        {
            foreach (ProcessThread t in _p.Threads)
            {
                string s = t.Id.ToString();
                t.Dispose();
            }
        }
        #endregion

        #region TETRA

        #region tetra HW
        /// <summary>
        /// Channel to center frequency in MHz on a 25 kHz grid starting at 300 MHz, plus half a
        /// step. Example: ch 3600 gives 0.025*3600 + 300 + 0.0125 = 390.0125 MHz.
        /// </summary>
        public static double ConvertCHtoFreq(int ch)
        {
            return (0.025 * ch) + 300 + (0.025 / 2);
        }

        /// <summary>
        /// Same mapping in integer Hz, so it avoids floating rounding: ch 3600 gives 90,000,000 +
        /// 300,000,000 + 12,500 = 390,012,500 Hz. Very large channel numbers overflow the
        /// arithmetic before the cast.
        /// </summary>
        public static uint ConvertCHtoFreqHz(int ch)
        {
            return (uint)(25000 * ch + 300000000 + 25000 / 2);
        }
        public static int CalculateChannel(double freq)
        {
            // Inverse of ConvertCHtoFreq: removes the 300 MHz base and the half step, divides by
            // 0.025, keeps two decimals with Truncate and then rounds. Example: 390.0125 MHz gives
            // 3600. Math.Round here rounds a .5 result to the even channel.
            int retval = (int)Math.Round(Math.Truncate(((freq - 300.0 - 0.0125) / 0.025) * 100) / 100);
            // Frequencies below the grid start give a negative value, which is clamped to channel
            // 0.
            if (retval < 0) retval = 0;
            return retval;
        }

        /// <summary>
        /// Returns 0 when the scanned frequency falls on the main carrier channel and 1 otherwise.
        /// </summary>
        public static byte VerifyTetraSecondaryChannel(TetraInfo tetraInf)
        {
            byte channel = 0;

            // FreqScan is scaled by 1e-6 because CalculateChannel works in MHz, so FreqScan is
            // expected in Hz; despite its name, freqMain holds a channel number, which is compared
            // with _main_carrier.
            uint freqMain = (uint)CalculateChannel((double)tetraInf.FreqScan * 1e-6);
            if (tetraInf.main._main_carrier == freqMain)
            {
                channel = 0;
            }
            else
            {
                channel = 1;
            }

            return channel;
        }
        #endregion

        //manage textbox to check numeric format with "." and ","
        public static void HandleNumeric(object sender, KeyPressEventArgs e)
        {

            // KeyPress handler for numeric text boxes. The current culture's decimal separator
            // must be exactly one character for Convert.ToChar to succeed.
            char _sepdec = System.Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            // manage decimal separator
            // allow :    0.000 / 0,000 / 0.0 / 0,0 / .0 / ,0 / .0000 / ,0000
            // not allow: .0. / ,0, / 0.0. / 0,0, / .0. / ,0,

            if (!char.IsControl(e.KeyChar)
                && !char.IsDigit(e.KeyChar)
                && (e.KeyChar != _sepdec)
                && (e.KeyChar != '-'))
            {
                // Rejects anything that is not a control key (such as Backspace), a digit, the
                // culture's decimal separator or '-'.
                e.Handled = true;
            }
            // only allow one decimal point
            if ((e.KeyChar == _sepdec) && ((sender as TextBox).Text.IndexOf(_sepdec) > -1))
            {
                // A second decimal separator is rejected when the box already contains one; the
                // sender must be a TextBox, since the cast is used without a null check.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Extract Number from an array of characters
        /// Returns true if at least a number is extracted from string
        /// Returns also the output string without all string characters
        /// </summary>
        /// <param name="input_string">Input string from which the number is extracted</param>
        /// <param name="out_string">Out string in double format</param>
        /// <returns>True if at least a number is extracted, false otherwise</returns>
        /// 
        public static bool ExtractNumFromString(string input_string, out string out_string)
        {
            // Output is empty whenever no digit, '.' or ',' is present, and the method then
            // returns false.
            out_string = "";
            string buff_string = "";

            bool number_found = false;

            // Finds the last digit or separator, so trailing text such as a unit is dropped while
            // any text before the number is kept. Example: "12.5 MHz" keeps "12.5".
            int indexNum = input_string.LastIndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ',' });
            if (indexNum >= 0)
            {
                number_found = true;
                // Cuts the string just after that last numeric character.
                buff_string = input_string.Substring(0, indexNum + 1);

                string actualLocalDelimiter = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                // The en-US decimal separator is '.'; the swap below only happens when the current
                // culture uses something else.
                string originalDelimiter = new CultureInfo("en-US").NumberFormat.NumberDecimalSeparator;
                if (originalDelimiter != actualLocalDelimiter)
                {
                    int indexDelimiter = buff_string.IndexOf(originalDelimiter);
                    if (indexDelimiter >= 0)
                    {
                        // Replaces only the first '.'; under a comma-decimal culture "12.5"
                        // becomes "12,5", ready for a current-culture parse.
                        buff_string = buff_string.Substring(0, indexDelimiter) + actualLocalDelimiter + buff_string.Substring(indexDelimiter + 1);
                    }
                }

                out_string = buff_string;
            }

            return number_found;
        }
        /// <summary>
        /// Check if the inserted decimal mark is the current locale one
        /// </summary>
        /// <param name="input_string">Input string in double format</param>
        /// <returns>String with the right decimal mark based on the current system locale</returns>
        public static string CheckDecimalSeparator(string input_string)
        {
            // Returns the input unchanged when the current culture already uses '.' as its decimal
            // separator.
            string out_string = input_string;

            int indexDelimiter = -1;
            string actualLocalDelimiter = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string originalDelimiter = new CultureInfo("en-US").NumberFormat.NumberDecimalSeparator;
            if (originalDelimiter != actualLocalDelimiter)
            {
                indexDelimiter = out_string.IndexOf(originalDelimiter);
                if (indexDelimiter >= 0)
                {
                    // Only the first '.' is replaced, so under a comma culture "1.5" becomes "1,5"
                    // while "1.000.5" becomes "1,000.5".
                    out_string = out_string.Substring(0, indexDelimiter) + actualLocalDelimiter + out_string.Substring(indexDelimiter + 1);
                }
            }

            return out_string;
        }
        #endregion

        #region COSTANTI

        /// <summary>
        /// With a single trace, the outer loops in the marker helpers run once and every marker
        /// lives in the one shared markers array.
        /// </summary>
        public const int TRACE_NUMBER = 1;
        public const int MODELOGGPS = 1;
        /// <summary>
        /// MAXRX is a static field, not a const: the per-receiver arrays below are sized from it
        /// once at type initialisation, so changing it later does not resize them.
        /// </summary>
        public static int MAXRX = 9;
        /// <summary>
        /// -200 is used as the reset level; IHCcoveragedB and SogliaSweepMode also start there.
        /// </summary>
        public const double ResetMaxLevel = -200;
        /// <summary>
        /// Sizes SubReciverUi, TimerSubReceiver and CPsub.
        /// </summary>
        public const int NUM_SUBRECEIVER = 3;

        #region FINCHE' NON MANGIAMO PESCE!!
        /// <summary>
        /// Custom numeric patterns: '#' digits are optional and '0' digits are always shown, so
        /// "###0.00" renders 1.5 as "1.50".
        /// </summary>
        public const string FREQ_FORMAT = "###0.00000";
        public const string FREQ_FORMAT_HZ = "###0";
        public const string FREQ_FORMAT_MHZ = "###0.00";
        public const string FREQ_FORMAT_MARKER = "##0.0000";

        /// <summary>
        /// Three sections (positive;negative;zero) so positive values and zero carry an explicit
        /// '+': 3 becomes "+3.00", -45.678 becomes "-45.68", 0 becomes "+0.00".
        /// </summary>
        public const string AMPL_FORMAT_MARKER = "+##0.00;-##0.00;+##0.00";
        public const string AMPL_DB_FORMAT = "+##0.00;-##0.00;+##0.00";
        public const string AMPL_DEG_FORMAT = "+##0.00;-##0.00;+##0.00";

        /// <summary>
        /// The real-part pattern shows zero without a sign; the imaginary-part pattern has a single
        /// section, so negatives get the default minus.
        /// </summary>
        public const string AMPL_CPLX_RE_FORMAT = "0.00;-0.00;0.00";
        public const string AMPL_CPLX_IM_FORMAT = "0.00";
        #endregion

        #region SCALE DEFAULTS
        /// <summary>
        /// Index into dBPerDiv_list { 1, 2, 5, 10, 20 }: the default 3 selects 10 dB per division.
        /// </summary>
        public const int dBPerDivIdx_dB_Default = 3;
        public const int PointPerDivIdx_Deg_Default = 3;
        public const int PointPerDivIdx_SWR_Default = 0;
        /// <summary>
        /// Default reference level; RefLevel is built from this and clamped within
        /// RefLevelDbMin..RefLevelDbMax.
        /// </summary>
        public const double RefLevelDefault = -60;
        public const double RefPositionDefault = 8;
        public const double RefLevelDbMin = -200;
        public const double RefLevelDbMax = 100;
        public const double RefPositionMin = 0;
        public const double RefPositionMax = 8;
        /// <summary>
        /// Bounds passed to NDivX below.
        /// </summary>
        public const int NDivXMax = 50;
        public const int NDivXMin = 1;
        public const int SweepPointNMin = 1;
        /// <summary>
        /// Range constants for sweep point counts; the SweepPointN parameter further down is built
        /// with its own limits rather than these.
        /// </summary>
        public const int SweepPointNMax = 16001;
        public const int BwIdx_dB_Default = 6;
        public const int NDivXDefault = 10;
        /// <summary>
        /// Frequency range constants in MHz for the two operating ranges.
        /// </summary>
        public const double MinFreqOcta = 0.1;
        public const double MaxFreqOcta = 1500;
        public const double MinFreqServ = 0.1;
        public const double MaxFreqServ = 1000;
        /// <summary>
        /// Step bounds as plain ints; FrequencyStep below is a separate DoubleParameter.
        /// </summary>
        public const int MaxFreqStep = 30000000;
        public const int MinFreqStep = 1;
        public const int MeasPointTimeDefault = 25;
        public const int SweepPointNDefault = 401;
        public const int BwFilterIdxDefault = 0;
        /// <summary>
        /// TETRA plot defaults: RefLevelTetra and PointPerDivIdxTetra are built from these.
        /// </summary>
        public const double RefLevelTetraDefault = -60;
        public const int dBPerDivIdxTetra_dB_Default = 4;
        public const double RefLevelDefaultTetraPlot = -50;
        public const double PointPerDivDefaultTetraPlot = 20;
        public const double RefPosDefaultTetraPlot = 5;
        public const int LockedRECSpanKHz = 150000;
        #endregion

        /// <summary>
        /// DA INTERFACCIA TRA SOFTWARE E HARDWARE
        /// 0x00 = LEGACY - 0x01 = PLOT
        /// </summary>
        public static IntParameter dllAcquisitionMode = new IntParameter(0, 0, 1, 130, 0);

        /// <summary>
        /// TRUE - Reload dsp lib and only for interface compatibility
        /// FALSE - No operation and only for interface compatibility
        /// </summary>
        public static bool ReloadDSPlib = false;
        /// <summary>
        /// Enables recording and playback to file; off by default.
        /// </summary>
        public static bool EnableRecPlayFile = false;
        public static int[] RecDurationTimes = { 10, 30, 60 };
        /// <summary>
        /// Starts at 10 s, the first entry of RecDurationTimes, multiplied by 1000 to get
        /// milliseconds.
        /// </summary>
        public static long RecDurationTime_ms = 10 * 1000;

        /// <summary>
        /// Storico test condotti su grafici
        /// </summary>
        public static List<PowerMeasureStruct> MeasureList = new List<PowerMeasureStruct>();

        /// <summary>
        /// Front-end gruppo
        /// </summary>
        public static FrontEndgroup FrontendWork = null;
        /// <summary>
        /// Index of the front-end in use; FrontendWork itself stays null until assigned, and every
        /// front-end decode helper returns early while it is null.
        /// </summary>
        public static int FrontendIdx = 0;

        /// <summary>
        /// for octa bands
        /// </summary>
        /// 
        public static ushort SelectedReceiver = 0;
        /// <summary>
        /// Default trace settings: dBm units, peak measurement, live trace.
        /// </summary>
        public static TracePwrUnits TracePwrUnitsOCTA = TracePwrUnits.dBm;
        public static TraceMeas TraceMeasOCTA = TraceMeas.peak;
        public static TraceState TraceStateOCTA = TraceState.live;
        /// <summary>
        /// Plain bool that parallels TracePwrUnitsOCTA; nothing in this class keeps the two in
        /// step.
        /// </summary>
        public static bool Units_dBm = true;

        /// <summary>
        /// Flag service mode
        /// </summary>
        public static bool serviceMode = false;

        /// <summary>
        /// Off at start; no code in this class changes it.
        /// </summary>
        public static bool SwapMode = false;

        /// <summary>
        /// Max 4 is the last index of dBPerDiv_list, so UiVal can index that array directly.
        /// </summary>
        public static IntParameter dBPerDivIdx = new IntParameter(dBPerDivIdx_dB_Default, dBPerDivIdx_dB_Default, 1, 4, 0);
        /// <summary>
        /// Reference level parameter bounded by RefLevelDbMin and RefLevelDbMax.
        /// </summary>
        public static DoubleParameter RefLevel = new DoubleParameter(RefLevelDefault, RefLevelDefault, 10, RefLevelDbMax, RefLevelDbMin, 10, 0.1);
        /// <summary>
        /// Reference position parameter starting at RefPositionDefault.
        /// </summary>
        public static DoubleParameter RefPosition = new DoubleParameter(RefPositionDefault, RefPositionDefault, 1, 50, 1, 1, 1);
        /// <summary>
        /// Horizontal divisions, default 10, bounded by NDivXMin..NDivXMax.
        /// </summary>
        public static IntParameter NDivX = new IntParameter(NDivXDefault, NDivXDefault, 1, NDivXMax, NDivXMin);
        /// <summary>
        /// Vertical divisions with a fixed default of 8.
        /// </summary>
        public static IntParameter NDivY = new IntParameter(8, 8, 1, 50, 1);
        public static double[] dBPerDiv_list = { 1, 2, 5, 10, 20 };
        /// <summary>
        /// Averaging depth from 1 to 32.
        /// </summary>
        public static IntParameter PlotAvgDepth = new IntParameter(1, 1, 1, 32, 1);
        /// <summary>
        /// Index into ViewPercentuale: the default 2 selects 50, and max 4 is the array's last
        /// index.
        /// </summary>
        public static IntParameter PlotPercentuale = new IntParameter(2, 2, 1, 4, 0);
        public static int[] ViewPercentuale = { 0, 25, 50, 75, 100 };

        /// <summary>
        /// Point number preset for Point Diveder
        /// </summary>
        public static int[] SweepPointNumberPreset = new int[] { 201, 401, 801, 1001 };

        /// <summary>
        /// Each label equals the matching PointDivSpan entry divided by ten divisions, e.g. 18750
        /// Hz / 10 = 1.875 kHz per division.
        /// </summary>
        public static string[] PointDivLabel = { "1.875KHz/div", "3.75KHz/div", "7.5KHz/div", "15KHz/div" };
        /// <summary>
        /// Index into the four-entry PointDiv/PointDivSpan/PointDivLabel arrays; max 3 is their
        /// last index.
        /// </summary>
        public static IntParameter SpectrumPoint = new IntParameter(3, 1, 1, 3, 0);
        public static IntParameter SpectrumPoint_Small = new IntParameter(1, 1, 1, 3, 0);//leave this value =1 -- not touch
        /// <summary>
        /// Point counts paired by index with PointDivSpan; both double at each step, so span per
        /// point is the same for all four entries.
        /// </summary>
        public static int[] PointDiv = new int[] { 256, 512, 1024, 2048 };
        public static int[] PointDivSpan = new int[] { 18750, 37500, 75000, 150000 };//in Hz for Span 150KHz '0.12Hz';'0.25Hz';'0.50Hz';1Hz

        public static bool ViewTetraDetails = false;

        /// <summary>
        /// Lines shown on the polar diagram, from 1 to 12.
        /// </summary>
        public static IntParameter DiagramViewLine = new IntParameter(8, 8, 1, 12, 1);
        public static bool DiagramRelative = true;

        //Storico PAN misure

        public static IntParameter PointMaxLevHistory = new IntParameter(100, 100, 1, 100, 1);

        //Tetra Scanning
        public const int MaxFrequencySpan_6144k = 5000000;
        /// <summary>
        /// CheckSpanDLL picks MaxFrequencySpan index 0, 1 or 2 by comparing GloabalSpan in Hz
        /// against 150,000, 1,250,000 and 5,000,000.
        /// </summary>
        public const int MaxFrequencySpan_1536k = 1250000;
        public const int MaxFrequencySpan_192k = 150000;

        /// <summary>
        /// One kHz expressed in Hz.
        /// </summary>
        public const int DIST_1KHz = 1000;

        /// <summary>
        /// gestione tetra
        /// </summary>
        public static IntParameter TetraChannel = new IntParameter(1, 0, 1, 10000, 0, 10000, 1);
        /// <summary>
        /// Channel parameters share the same shape: start 1 with bounds 0 to 10000.
        /// </summary>
        public static IntParameter TetraChannelStart = new IntParameter(1, 0, 1, 10000, 0, 10000, 1);
        public static IntParameter TetraChannelStop = new IntParameter(1, 0, 1, 10000, 0, 10000, 1);
        /// <summary>
        /// Index into LogTimeSecsString; max 5 is its last index.
        /// </summary>
        public static IntParameter LogTimeIdx = new IntParameter(0, 0, 1, 5, 0);
        /// <summary>
        /// 0/1 switch for manual TETRA logging.
        /// </summary>
        public static IntParameter enTetraManualLog = new IntParameter(0, 0, 1, 1, 0);

        /// <summary>
        /// DecodeXoscilltor and EncodeXoscilltor both write osc1TypeSelected; osc2TypeSelected is
        /// not touched in this class.
        /// </summary>
        public static oscIndex osc1TypeSelected = oscIndex.xosc1;
        public static oscIndex osc2TypeSelected = oscIndex.xosc1;

        /// <summary>
        /// Il refreesh del tempo di update della tabella 
        /// </summary>
        public static IntParameter UIResfreshTime = new IntParameter(1, 1, 1, 10000, 1, 100, 1);

        /// <summary>
        /// Eleven entries; SpanListIdx has max 10, the last index.
        /// </summary>
        public static int[] SpanDefaultList = { 1, 5, 10, 25, 50, 100, 250, 500, 1000, 2500, 5000 };
        public static IntParameter SpanListIdx = new IntParameter(0, 0, 1, 10, 0);

        /// <summary>
        /// quantita di punti tra la partenza e lo stop
        /// </summary>
        public static IntParameter ScanPointN = new IntParameter(401, 0, 1, 10000, 1);

        /// <summary>
        /// Labels paired by index with LogTimeIdx.
        /// </summary>
        public static string[] LogTimeSecsString = { "10s", "30s", "1min", "2min", "5min", "10min" };

        /// <summary>
        /// 0 = Timer base refresh realtime
        /// </summary>
        public static bool RealTimePointUpdate = true;

        /// <summary>
        /// Off by default; enables the manual TETRA decoder.
        /// </summary>
        public static bool EnableManualTetraDecoder = false;


        #region tetra SW

        /// <summary>
        /// OSCILLATORE PLL 1 CONTROL REGISTRY
        /// I valori presenti sono associati alla tabella di riferimento registry-value pll all'ultima revisione
        /// sul DOC Documenti OCTA Solution ver 2.5
        /// </summary>
        /// 

        public static int pll1OpModeDefault = (int)pll1OpModeEnum.FreqHoppingMode2;
        /// <summary>
        /// Starts at Disable; DecodeXoscilltor sets it back to Disable for crystal sources and to
        /// pll1OpModeDefault when the PLL source is chosen while it is still Disabled.
        /// </summary>
        public static IntParameter pll1OpMode = new IntParameter((int)pll1OpModeEnum.Disable, (int)pll1OpModeEnum.Disable, 1, (int)pll1OpModeEnum.FreqHoppingMode2, (int)pll1OpModeEnum.Disable);

        /// <summary>
        /// tetra infostring -- HW string
        /// TetraInfoStrVER[0] - format version
        /// TetraInfoStrVER[1] - Echo//ISi        
        /// </summary>
        public static string[] TetraInfoStr = new string[MAXRX];
        /// <summary>
        /// Per-receiver info strings, one slot per receiver, all null until filled.
        /// </summary>
        public static string[] TetraInfoStr2 = new string[MAXRX];
        public static string[] TetraInfoStr3 = new string[MAXRX];
        public static string TetraInfoStrVER;
        public static EvrivexStatistic[] Tetra_statistic = new EvrivexStatistic[MAXRX];

        /// <summary>
        /// Per-receiver neighbour strings, null until filled.
        /// </summary>
        public static string[] TetraNeig = new string[MAXRX];
        public static int tchCount = 0;
        public static int mcchCount = 0;
        /// <summary>
        /// Neighbour list length; plain int, not a bounded parameter.
        /// </summary>
        public static int NeighListLengh = 5;

        /// <summary>
        /// Parametro info diagramma polare
        /// </summary>
        public const int N_POLARDIAGRAM = 12;
        #endregion
        #endregion

        #region GENERIC
        /// <summary>
        /// Left padding used when laying out forms.
        /// </summary>
        public static int PadLeftForm = 11;

        #region DEVICE
        /// <summary>
        /// Null until device discovery fills it.
        /// </summary>
        public static List<DeviceInfoHwClass> DeviceFound = null;

        #endregion
        #region RECEIVERS
        /// <summary>
        /// Four mode names; SetModePan casts its int argument straight to MODEPAN without a range
        /// check.
        /// </summary>
        public static string[] MODE_panList = new string[] { "Generic", "TETRA", "DMR", "PMR" };
        /// <summary>
        /// Changed through SetModePan so that LoadFilter picks the matching bandwidth preset.
        /// </summary>
        public static MODEPAN MODE_pan = MODEPAN.Generic;
        /// <summary>
        /// 0/1 switch for sweep mode.
        /// </summary>
        public static IntParameter isSweepMode = new IntParameter(0, 0, 1, 1, 0);
        public static bool isSweepEnd = false;
        /// <summary>
        /// Null until a frequency list is built.
        /// </summary>
        public static uint[] FreqList = null;
        /// <summary>
        /// Sweep timeout from 1000 to 20000.
        /// </summary>
        public static IntParameter TimeoutSweepMode = new IntParameter(1000, 1000, 1, 20000, 1000);
        /// <summary>
        /// Slow and fast scan times as plain ints.
        /// </summary>
        public static int SlowScanTime = 1500;
        public static int FastScanTime = 500;

        /// <summary>
        /// Soglia di livello minima del sesnore
        /// </summary>
        public static DoubleParameter SogliaSweepMode = new DoubleParameter(-200, -200, 1, 100, -200, 1, 0.1);
        #endregion

        #region COMMON_AXIS_FREQUENCIES
        /// <summary>
        /// Default band edges in MHz.
        /// </summary>
        public const double StartFrequencyDefault = 390.000;
        public const double StopFrequencyDefault = 395.025;
        /// <summary>
        /// Computed at compile time: 390 + 5.025 / 2 = 392.5125 MHz.
        /// </summary>
        public const double CenterFrequencyDefault = StartFrequencyDefault + (StopFrequencyDefault - StartFrequencyDefault) / 2.0;
        /// <summary>
        /// 395.025 - 390 = 5.025 MHz.
        /// </summary>
        public const double FrequencySpanDefault = StopFrequencyDefault - StartFrequencyDefault;

        /// <summary>
        /// MinFreq and MaxFreq are static and not const, so their values are taken when the
        /// frequency parameters below are created; they must stay declared above those parameters
        /// because static initialisers run in textual order.
        /// </summary>
        public static double MinFreq = 0.100;
        public static double MaxFreq = 1500;
        /// <summary>
        /// Null until a frequency table is loaded.
        /// </summary>
        public static uint[] FreqTable = null;
        /// <summary>
        /// Step presets in MHz from 1 Hz (0.000001) to 1000 MHz in a 1-2-5 pattern, plus 0.0125;
        /// they must be declared before the parameters that use them.
        /// </summary>
        private static double[] FreqIncrStepPresets = new double[29] { 0.000001, 0.000002, 0.000005, 0.00001, 0.00002, 0.00005, 0.0001, 0.0002, 0.0005, 0.001, 0.002, 0.005,
                                                                0.01, 0.0125, 0.02, 0.05, 0.1, 0.2, 0.5, 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };

        /// <summary>
        /// Span range index 0 to 2 kept in step by CheckSpanDLL.
        /// </summary>
        public static IntParameter MaxFrequencySpan = new IntParameter(0, 0, 1, 2, 0);
        /// <summary>
        /// Span in Hz, starting at 150,000 and bounded at 5,000,000; CheckStartStop_daCenter
        /// converts it to MHz.
        /// </summary>
        public static IntParameter GloabalSpan = new IntParameter(MaxFrequencySpan_192k, 0, 1, MaxFrequencySpan_6144k, 1000, 1000, 1000);
        /// <summary>
        /// Center frequency in MHz; ConvertCh_to_Freq and CheckStartStop_daCenter derive channel,
        /// start and stop from it.
        /// </summary>
        public static DoubleParameter CenterFreqManual = new DoubleParameter(CenterFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
        public static DoubleParameter StartFrequency = new DoubleParameter(StartFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
        public static DoubleParameter StopFrequency = new DoubleParameter(StopFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
        /// <summary>
        /// Sweep edges are written by SetNewSweepTable and may differ from
        /// StartFrequency/StopFrequency when the 25 kHz grid is in use.
        /// </summary>
        public static DoubleParameter StartFrequencySweep = new DoubleParameter(StartFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
        public static DoubleParameter StopFrequencySweep = new DoubleParameter(StopFrequencyDefault, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
        /// <summary>
        /// Point count written by SetNewSweepTable.
        /// </summary>
        public static IntParameter SweepPointN = new IntParameter(401, 0, 1, 1001, 1);

        /// <summary>
        /// Zoom edges start at 0.
        /// </summary>
        public static double StartFreqZoom = 0;
        public static double StopFreqZoom = 0;

        /// <summary>
        /// When true, center frequency is snapped to the channel grid whenever the filter step is
        /// 25 kHz.
        /// </summary>
        public static bool AutoCorrectionFreq = false;
        /// <summary>
        /// Flag read by other code to force sending the sweep table again.
        /// </summary>
        public static bool ForceSendSweepTable = false;
        /// <summary>
        /// Step value in the unit named by FrequencyStepUnit, "Hz" by default.
        /// </summary>
        public static DoubleParameter FrequencyStep = new DoubleParameter(1000, 0, 0.1, MaxFreq, MinFreq, FreqIncrStepPresets);
        public static string FrequencyStepUnit = "Hz";

        /// <summary>
        /// Null until assigned.
        /// </summary>
        public static RxInfo FreqSweepTable;

        /// <summary>
        /// Sub-receiver UI state sized by NUM_SUBRECEIVER.
        /// </summary>
        public static SubReceiverInfo SubReciverUi = new SubReceiverInfo(NUM_SUBRECEIVER);
        /// <summary>
        /// The array holds null references until each Stopwatch is created.
        /// </summary>
        public static System.Diagnostics.Stopwatch[] TimerSubReceiver = new Stopwatch[NUM_SUBRECEIVER];
        /// <summary>
        /// CPsubrec is a struct, so these entries start zeroed and need no construction.
        /// </summary>
        public static CPsubrec[] CPsub = new CPsubrec[NUM_SUBRECEIVER];
        /// <summary>
        /// Running statistics for one sub-receiver: max, min, averages at several depths and a
        /// sample count.
        /// </summary>
        public struct CPsubrec
        {
            public double CPmax;
            public double CPmin;
            public double CPavg;
            public double CPavg2;
            public double CPavg8;
            public double CPavg16;
            public double CPavg32;
            /// <summary>
            /// Sample counter kept with the averages above.
            /// </summary>
            public int countcp;
        };

        /// <summary>
        /// Same 29 presets as FreqIncrStepPresets, kept as a separate array for FilterBw; declared
        /// before FilterBw so it is already set when FilterBw is built.
        /// </summary>
        private static double[] FilterBwIncrStepPresets = new double[29] { 0.000001, 0.000002, 0.000005, 0.00001, 0.00002, 0.00005, 0.0001, 0.0002, 0.0005, 0.001, 0.002, 0.005,
                                                                0.01, 0.0125, 0.02, 0.05, 0.1, 0.2, 0.5, 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };

        /// <summary>
        /// Bandwidth presets in Hz, paired by index with FilterBwPresetStep and FilterBwPresetStr.
        /// </summary>
        public static int[] FilterBwPreset = new int[] { 5000, 7500, 8330, 10000, 12500, 20000, 24300, 25000, 50000, 75000, 100000, 150000 };
        /// <summary>
        /// Matches FilterBwPreset except at index 6, where 24300 becomes 25000, so both index 6 and
        /// index 7 select the 25 kHz channel grid in ConvertCh_to_Freq and SetNewSweepTable.
        /// </summary>
        public static int[] FilterBwPresetStep = new int[] { 5000, 7500, 8330, 10000, 12500, 20000, 25000, 25000, 50000, 75000, 100000, 150000 };
        /// <summary>
        /// Max is the last preset index (11); FilterBw below reads its UiVal, MinVal and MaxVal, so
        /// it must stay declared first.
        /// </summary>
        public static IntParameter BwFilterIdx = new IntParameter(0, 0, 1, (FilterBwPreset.Length - 1), 0);
        /// <summary>
        /// Starts at FilterBwPreset[0] = 5000 Hz with bounds taken from the first and last presets.
        /// </summary>
        public static DoubleParameter FilterBw = new DoubleParameter(FilterBwPreset[BwFilterIdx.UiVal], 0, 1, FilterBwPreset[BwFilterIdx.MaxVal], FilterBwPreset[BwFilterIdx.MinVal], FilterBwIncrStepPresets);
        /// <summary>
        /// Display strings paired by index with the presets; LoadFilter returns one of them.
        /// </summary>
        public static string[] FilterBwPresetStr = { "5kHz", "7.5kHz", "8.33kHz", "10kHz", "DMR/12.5kHz", "PMR/20kHz", "TETRA/24.3kHz", "25kHz", "50kHz", "75kHz", "100kHz", "150kHz" };

        #endregion

        #region IMAGE ANTENNA
        /// <summary>
        /// Off by default.
        /// </summary>
        public static bool EnableAntennaFact = false;
        public static IntParameter Ground_Height = new IntParameter(0, 0, 1, 1000, 0, 1, 1);
        /// <summary>
        /// Angle from 0 to 360.
        /// </summary>
        public static IntParameter CP_Deg = new IntParameter(0, 0, 1, 360, 0, 360, 1);
        /// <summary>
        /// -1 means no antenna selected.
        /// </summary>
        public static long IDantennaSelected = -1;
        public static string AntennaName = "";
        public static string AntennaDesc = "";
        public static bool AntennaOmni = true;
        public static string AntennaGuid = "";
        public static string InfoAntenneUpdate = "";

        /// <summary>
        /// -1 means no antenna point set referenced.
        /// </summary>
        public static long refIDPuntiAntenna = -1;
        /// <summary>
        /// Offsets stay null until loaded; X is held as long and Y as double.
        /// </summary>
        public static long[] AntOffset_X = null;
        public static double[] AntOffset_Y = null;

        /// <summary>
        /// Small record of antenna id, type and description.
        /// </summary>
        public struct InfoAntenna
        {
            public long id;
            public string type;
            public string dsc;
        }
        #endregion
        #region MARKERS
        /// <summary>
        /// Eight markers, indexed 0 to 7 by the MARKER_xx_INDEX constants.
        /// </summary>
        public const int MARKER_PER_TRACE = 8;
        public static bool EnMinHold = false;
        public static bool EnMaxHold = false;
        /// <summary>
        /// -1 means no marker selected; DeselectAllMarkers resets it to -1.
        /// </summary>
        public static int SelectedMarker = -1;
        /// <summary>
        /// Slots are null until CreateMarkers runs, so every marker helper requires CreateMarkers
        /// to have been called first.
        /// </summary>
        public static Marker[] markers = new Marker[MARKER_PER_TRACE];

        /// <summary>
        /// Current waterfall scale limits.
        /// </summary>
        public static int MaxValControlWaterfall = -10;
        public static int MinValControlWaterfall = -160;
        /// <summary>
        /// Default waterfall scale limits, separate from the current ones above.
        /// </summary>
        public static int MaxValControlWaterfallDefault = -40;
        public static int MinValControlWaterfallDefault = -180;
        #endregion

        #region MARKERS_OP
        /// <summary>
        /// Fixed indices into markers, 0 to 7.
        /// </summary>
        public const int MARKER_01_INDEX = 0;
        public const int MARKER_02_INDEX = 1;
        public const int MARKER_03_INDEX = 2;
        public const int MARKER_04_INDEX = 3;
        public const int MARKER_05_INDEX = 4;
        public const int MARKER_06_INDEX = 5;
        public const int MARKER_07_INDEX = 6;
        public const int MARKER_08_INDEX = 7;
        #endregion
        /// <summary>
        /// DA PLOT
        /// </summary>
        public static double[] YdataWfall = new double[16384];
        /// <summary>
        /// Empty until a spectrum level string is stored.
        /// </summary>
        public static string PointLevelSpectrum = "";

        #region GPS
        /// <summary>
        /// GPS power request and state flags.
        /// </summary>
        public static bool EnableGpsPowerOn = false;
        public static bool isGpsPowerOn = false;
        public static string GPSstring = "";
        /// <summary>
        /// Coordinates in degrees, minutes and seconds, with seconds as double.
        /// </summary>
        public static int LatitudeDEG = 0, LatitudeMIN = 0; public static double LatitudeSEC = 0;
        public static int LongitudeDEG = 0, LongitudeMIN = 0; public static double LongitudeSEC = 0;
        /// <summary>
        /// Hemisphere letters, empty until filled.
        /// </summary>
        public static string LatitudeDir = "";
        public static string LongitudeDir = "";
        /// <summary>
        /// -1 means no fix quality known yet.
        /// </summary>
        public static int GPSquality = -1;
        #endregion
        #endregion
        #region TETRA
        /// <summary>
        /// table of tetranetwork for mcc manage
        /// </summary>
        public static int[] NETtable = null;

        /// <summary>
        /// Accumulates scan results.
        /// </summary>
        public static List<TetraInfo> BufferTetraScan = new List<TetraInfo>();

        /// <summary>
        /// POINT VISUALIZER TETRA EXE
        /// </summary>
        public static IntParameter PointPerDivIdxTetra = new IntParameter(dBPerDivIdxTetra_dB_Default, dBPerDivIdxTetra_dB_Default, 1, dBPerDivIdxTetra_dB_Default, 0);
        /// <summary>
        /// Reference level for TETRA plots, same bounds as RefLevel.
        /// </summary>
        public static DoubleParameter RefLevelTetra = new DoubleParameter(RefLevelTetraDefault, RefLevelTetraDefault, 10, RefLevelDbMax, RefLevelDbMin, 10, 0.1);

        /// <summary>
        /// Plain flags for multi-LAC handling and neighbour search.
        /// </summary>
        public static bool MultiLAC = false;
        public static bool NeighboursSearch = false;

        #region tetra_infoform
        /// <summary>
        /// Separate UI and hardware copies of the per-receiver info, both sized by MAXRX.
        /// </summary>
        public static RxInfo tetraFormInfoUi = new RxInfo(MAXRX);
        public static RxInfo tetraFormInfoHw = new RxInfo(MAXRX);
        /// <summary>
        /// -1 until a TETRA form counter is set.
        /// </summary>
        public static int TetraCounterForm = -1;
        /// <summary>
        /// Parameter slots are null until created.
        /// </summary>
        public static IntParameter[] TetraDecodeChannel = new IntParameter[MAXRX];
        /// <summary>
        /// Jagged array, null until allocated.
        /// </summary>
        public static uint[][] tetraNeighboursSweep;
        /// <summary>
        /// Null until allocated.
        /// </summary>
        public static int[] DecodedTetraCountSweep;

        /// <summary>
        /// status if tetra channel sweep found network info
        /// </summary>
        public static bool[] DecodedTetraSweep;

        /// <summary>
        /// Time for faster sweep mode
        /// </summary>
        public static Stopwatch[] DecodedTetraTimeout;
        /// <summary>
        /// Both stopwatch arrays are null until allocated.
        /// </summary>
        public static Stopwatch[] DecodedTetraTimeoutMan;
        /// <summary>
        /// Null until allocated.
        /// </summary>
        public static bool[] DecodedTetraTimeStarted;
        #endregion

        #region tetra QUAL and DEMO
        /// <summary>
        /// -1 until a plot version is set.
        /// </summary>
        public static double VerAnalyzePlot = -1;
        public static bool ViewConstellationError = false;

        /// <summary>
        /// Percentuale di errore da visualizzare
        /// </summary>
        public static DoubleParameter PercentConstellationError = new DoubleParameter(20.0, 20.0, 1.0, 100.0, 5.0, 1, 0.1);
        #endregion
        #region tetra CONSTELLATION POINT
        /// <summary>
        /// Colore dei grafici tetra cp
        /// </summary>
        public static Color[] CPcolorList = new Color[8] { Color.Orange, Color.Lime, Color.Cyan, Color.Magenta, Color.Silver, Color.SteelBlue, Color.Salmon, Color.White };
        /// <summary>
        /// Max is CPcolorList.Length - 1, so UiVal indexes the colour list directly; CPcolorList
        /// must stay declared above.
        /// </summary>
        public static IntParameter CPColor = new IntParameter(0, 0, 1, (CPcolorList.Length - 1), 0);

        /// <summary>
        /// Tempo refresh tabella
        /// </summary>
        public static IntParameter CP_Time = new IntParameter(0, 0, 1, 6, 0);
        /// <summary>
        /// Refresh times in seconds paired with CP_Time; its 7 entries match CP_Time's max of 6.
        /// </summary>
        public static int[] CP_TimeList = { 0, 1, 2, 5, 10, 30, 60 };//tempo thread in secondi di refresh
        /// <summary>
        /// Starts as AVG8.
        /// </summary>
        public static CP_Mode CP_ModeType = CP_Mode.AVG8;
        /// <summary>
        /// Five mode labels.
        /// </summary>
        public static string[] CP_ModeTypeList = { "MAX", "AVG2", "AVG8", "AVG16", "AVG32" };
        /// <summary>
        /// Step in degrees, default 15.
        /// </summary>
        public static IntParameter CP_StepDeg = new IntParameter(15, 15, 1, 360, 0, 15, 1);

        /// <summary>
        /// Starts disabled; CP_ModeViewList below holds three labels.
        /// </summary>
        public static CP_View CP_ModeView = CP_View.Disable;
        public static bool PanCPstart = false; // bring to front toolstrip
        /// <summary>
        /// Labels Off, Single and Multi.
        /// </summary>
        public static string[] CP_ModeViewList = { "Off", "Single", "Multi" };

        /// <summary>
        /// Set by ConvertCh_to_Freq and CheckSpanDLL so that other code rebuilds the CP points and
        /// table; nothing in this class clears them.
        /// </summary>
        public static bool RecalculatePointCP = false;
        public static bool ResizeActivated = false;
        public static bool RefrechCPtable = false;
        #endregion
        #region tetra SWEEP MODE
        //modalita' scansione tetra, CPsearch o sweepmode
        public static bool MCCHsearch = true;

        /// <summary>
        /// Scan mode, starting as CPsearch.
        /// </summary>
        public static Sweep_Mode ModeSweepSearch = Sweep_Mode.CPsearch;
        /// <summary>
        /// Null until a channel list is set.
        /// </summary>
        public static string ListaSweepCH = null;
        #endregion
        #endregion
        #region file SETTING
        /// <summary>
        /// Settings-file flags with their defaults.
        /// </summary>
        public static bool cfgAppendLog = true;
        public static bool cfgNewMeasConfirm = true;
        public static bool cfgUseCamera = false;
        public static string cfgCameraIpAddress = "192.168.42.1"; // IP address for camera
        /// <summary>
        /// Empty until a settings file is read.
        /// </summary>
        public static string cfgSettingsFileVersion = "";
        #endregion

        #region VNA e THREAD
        /// <summary>
        /// thread lanci ciclico comandi vna hw
        /// </summary>
        public static bool RunVnaThread = false;
        /// <summary>
        /// Flags shared with the hardware polling loop.
        /// </summary>
        public static bool ActiveCommunication = false;

        #endregion
        #region ROTORE
        /// <summary>
        /// Created at type initialisation.
        /// </summary>
        public static RotorInterface rotor = new RotorInterface();

        /// <summary>
        /// index DLL per gestione siti rotore comune
        /// </summary>
        ///

        public static int[] RotorIndexControl = new int[3] { -1, 1, 0 };  //-1 invalid; 1 primary; 0 secondary
        #endregion


        #region LOGGING & CONF FILE
        /// <summary>
        /// startup log
        /// </summary>
        public static string startupLog = "\n";
        /// <summary>
        /// Paths start empty and are filled at startup.
        /// </summary>
        public static string dataPath = string.Empty;
        public static string configFile = string.Empty;
        public static string logFile = string.Empty;
        #endregion
        #region frm utility...
        #region CALIBRAZIONE - GESTIONE TUNING TABLE e debug
        #region IF2 OP
        //SETTARE VALORE RIFERIMENTO - uso immediato
        //OPERAZIONE AREA STRUMENTAZIONE
        public static ServiceValue CalibrationIf2Frequency = new ServiceValue("Ref IF2 Freq", "MHz", new Double[] { 45.5 });
        /// <summary>
        /// Holds 50 in MHz; DecodeXoscilltor converts it to Hz with FormatToHz when the PLL source
        /// is chosen.
        /// </summary>
        public static ServiceValue CalibrationPll1Frequency = new ServiceValue("Ref PLL1 Freq", "MHz", new Double[] { 50 });
        /// <summary>
        /// Reference in Hz, bounded from 1,000,000 to 6,000,000,000, starting at 50,000,000.
        /// </summary>
        public static DoubleParameter CalibrationPll1Reference = new DoubleParameter(50000000, 0, 1, 6000000000, 1000000, 1, 1);
        /// <summary>
        /// 1 uses the calibration value above for the PLL reference; any other value makes
        /// DecodeXoscilltor use a fixed 50 MHz.
        /// </summary>
        public static int EnablePll1Reference = 1;
        #endregion
        #region DEBUG DATATABLE HEADER
        /// <summary>
        /// Hardware debug data holder created at type initialisation.
        /// </summary>
        public static DebugHw dbgHw = new DebugHw();
        public static bool OpenDebugForm = false;
        #endregion
        #region TUNING
        /// <summary>
        /// 0/1 flag marking a changed tuning row.
        /// </summary>
        public static IntParameter tuningRowChanged = new IntParameter(0, 0, 1, 1, 0);
        /// <summary>
        /// -1 means no row selected; valid indices run 0 to 511.
        /// </summary>
        public static IntParameter tuningTableIdx = new IntParameter(-1, -1, 1, 511, -1);
        /// <summary>
        /// Tuning table and working row created at type initialisation.
        /// </summary>
        public static TuningTableClass tuningTable = new TuningTableClass();
        public static TuningTableRecord tuningRow = new TuningTableRecord();

        /// <summary>
        /// A separate default row instance.
        /// </summary>
        public static TuningTableRecord tuningRowDefault = new TuningTableRecord();

        //PARAMETRI PER SERVICE MODE ALL ALTRi MENUS!
        #region SERVICE
        public static bool serviceSweepModeManStop = false;
        /// <summary>
        /// 0/1 switch for service sweep mode.
        /// </summary>
        public static IntParameter IsServiceSweepMode = new IntParameter(0, 0, 1, 1, 0);
        /// <summary>
        /// Tuning rows used in service mode, empty at start.
        /// </summary>
        public static List<TuningTableRecord> tuningTableService = new List<TuningTableRecord>();
        #endregion
        #endregion
        #region XML FILE 
        /// <summary>
        /// Gestione xml file e setting utilizzati solamente in modalita' stand-alone per OS
        /// </summary>
        public static SettingsXmlfile settingsXml = new SettingsXmlfile();
        /// <summary>
        /// XML helpers created at type initialisation; TuningFreqXmlfile also supplies the EEPROM
        /// control and address-size constants used below.
        /// </summary>
        public static TuningFreqXmlfile tuningXml = new TuningFreqXmlfile();
        public static PLLSettingsXmlFile pllXml = new PLLSettingsXmlFile();
        /// <summary>
        /// Language id, starting at 3.
        /// </summary>
        public static int idLanguage = 3;// pane option
        #endregion
        #region QUERY GLOBAL
        /// <summary>
        /// Current and previous app codes, both starting as appPrj.
        /// </summary>
        public static string refApp = appPrj;
        public static string refOldApp = appPrj;
        public static string refCtl = ctlMap;
        /// <summary>
        /// -1 means nothing loaded.
        /// </summary>
        public static long IDloadProject = -1;
        public static long IDloadSessione = -1;
        public static long IDloadMappa = -1;
        /// <summary>
        /// -1 until an event or position is recorded.
        /// </summary>
        public static long IDlastEvento = -1;
        public static long IDlastPosizione = -1;
        #endregion
        #endregion
        #endregion
        #region MISC

        #region Numerical UTILITY - SETPOINT TABELLARI
        /// <summary>
        /// Picks the bandwidth preset for the current mode and returns its label; Generic mode
        /// keeps whatever index is already set.
        /// </summary>
        public static string LoadFilter()
        {
            // TETRA selects index 6 ("TETRA/24.3kHz"), whose step is 25000 in FilterBwPresetStep,
            // so channel snapping applies in TETRA mode.
            if (MODE_pan == MODEPAN.TETRA)
                BwFilterIdx.UiVal = 6;
            else if (MODE_pan == MODEPAN.DMR)
                BwFilterIdx.UiVal = 4;
            else if (MODE_pan == MODEPAN.PMR)
                BwFilterIdx.UiVal = 5;

            // Example: DMR sets index 4 and returns "DMR/12.5kHz".
            return FilterBwPresetStr[BwFilterIdx.UiVal];
        }

        /// <summary>
        /// Casts the int to MODEPAN and refreshes the filter preset; always returns 0, and the
        /// label from LoadFilter is discarded.
        /// </summary>
        public static int SetModePan(int val)
        {
            MODE_pan = (MODEPAN)val;
            LoadFilter();
            return 0;
        }

        /// <summary>
        /// modo = 1: from channel to center frequency
        /// otherwise: from center frequency to channel
        /// </summary>
        public static void ConvertCh_to_Freq(int modo)
        {
            // modo 1 goes from channel to center; any other value goes from center to channel.
            if (modo == 1)
            {
                // Runs only with auto-correction on, a 25 kHz step (preset index 6 or 7) and a
                // channel above 0; otherwise the center is left alone.
                if (AutoCorrectionFreq && FilterBwPresetStep[BwFilterIdx.UiVal] == 25000 && TetraChannel.UiVal > 0)
                {
                    CenterFreqManual.UiVal = ConvertCHtoFreq(TetraChannel.UiVal);
                    double centerFreq;
                    // The center is passed through its current-culture text and parsed back; on a
                    // failed parse TryParse yields 0.
                    double.TryParse(CenterFreqManual.UiVal.ToString(), out centerFreq);
                    CenterFreqManual.UiVal = centerFreq;
                    CheckStartStop_daCenter();
                }
            }
            else
            {
                // The channel is always recomputed from the center, even with auto-correction off.
                TetraChannel.UiVal = CalculateChannel(CenterFreqManual.UiVal);
                // Snaps the center to the channel grid. Example: 392.52 MHz gives channel 3700, so
                // the center becomes 392.5125 MHz, and start/stop and the sweep table are rebuilt
                // from it.
                if (TetraChannel.UiVal > 0 && AutoCorrectionFreq && FilterBwPresetStep[BwFilterIdx.UiVal] == 25000)
                {
                    CenterFreqManual.UiVal = ConvertCHtoFreq(TetraChannel.UiVal);
                    CheckStartStop_daCenter();
                }
            }

            // Set on every path so dependent tables refresh.
            RefrechCPtable = true;
        }

        /// <summary>
        /// Derives start and stop from center and span, then rebuilds the sweep table; an exception
        /// along the way is swallowed and leaves whatever was already written.
        /// </summary>
        public static void CheckStartStop_daCenter()
        {
            try
            {
                // GloabalSpan is in Hz, so 150,000 Hz gives 0.15 MHz and a half-span of 0.075 MHz
                // around the center.
                StartFrequency.UiVal = CenterFreqManual.UiVal - GloabalSpan.UiVal * 1e-6 / 2.0;
                StopFrequency.UiVal = CenterFreqManual.UiVal + GloabalSpan.UiVal * 1e-6 / 2.0;
                // Must run after start/stop are set, since it reads them to compute the span.
                SetNewSweepTable();
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// Maps GloabalSpan to span range 0 (up to 150 kHz), 1 (up to 1.25 MHz) or 2 (above).
        /// </summary>
        public static void CheckSpanDLL()
        {
            RefrechCPtable = true;
            RecalculatePointCP = true;

            // Example: 1,000,000 Hz fails the first test and passes the second, so the index
            // becomes 1.
            if (GloabalSpan.UiVal <= MaxFrequencySpan_192k)
            {
                MaxFrequencySpan.UiVal = 0;
                return;
            }
            if (GloabalSpan.UiVal <= MaxFrequencySpan_1536k)
            {
                MaxFrequencySpan.UiVal = 1;
                return;
            }
            MaxFrequencySpan.UiVal = 2;
        }

        /// <summary>
        /// Clamps the center into MinFreq..MaxFreq, i.e. 0.1 to 1500 by default.
        /// </summary>
        public static void CheckCenterManualFrequency()
        {
            if (CenterFreqManual.UiVal <= MinFreq)
                CenterFreqManual.UiVal = MinFreq;
            if (CenterFreqManual.UiVal >= MaxFreq)
                CenterFreqManual.UiVal = MaxFreq;
        }

        /// <summary>
        /// Builds sweep edges and point count from StartFrequency/StopFrequency and the filter
        /// step; exceptions are swallowed, including an index outside FilterBwPresetStep or a span
        /// too large for Convert.ToInt32.
        /// </summary>
        public static void SetNewSweepTable()
        {
            try
            {
                // Step in Hz for the selected preset; 25000 switches to the channel-grid branch.
                int step = FilterBwPresetStep[BwFilterIdx.UiVal];
                // Span rounded to whole Hz. Example: 390 to 395.025 MHz gives 5,025,000 Hz.
                double spanHz = Convert.ToInt32(Math.Floor((StopFrequency.UiVal - StartFrequency.UiVal) * 1e6 + 0.5));

                if (step == 25000)
                {
                    // 5,025,000 / 25,000 = 201 points.
                    SweepPointN.UiVal = Convert.ToInt32(Math.Floor(spanHz / Convert.ToDouble(step) + 0.5));

                    // keep an odd number of points centered on the center frequency
                    int remainder = 0;
                    // An even count is reduced by one so the points sit symmetrically around the
                    // center, e.g. 200 becomes 199.
                    Math.DivRem(SweepPointN.UiVal, 2, out remainder);
                    if (remainder == 0)
                        SweepPointN.UiVal = SweepPointN.UiVal - 1;

                    // Integer division halves the count: 201 / 2 = 100, so with the default center
                    // 392.5125 the edges are 392.5125 - 2.5 - 0.0125 = 390.0 and 395.025 MHz.
                    StartFrequencySweep.UiVal = CenterFreqManual.UiVal - Convert.ToDouble(SweepPointN.UiVal / 2 * step) * 1e-6 - step / 2.0 * 1e-6;
                    StopFrequencySweep.UiVal = CenterFreqManual.UiVal + Convert.ToDouble(SweepPointN.UiVal / 2 * step) * 1e-6 + step / 2.0 * 1e-6;
                }
                else
                {
                    // Other steps copy the edges unchanged; e.g. a 12,500 Hz step over 5,025,000
                    // Hz gives 402 points.
                    StartFrequencySweep.UiVal = StartFrequency.UiVal;
                    StopFrequencySweep.UiVal = StopFrequency.UiVal;
                    SweepPointN.UiVal = Convert.ToInt32(Math.Floor(spanHz / Convert.ToDouble(step) + 0.5));
                }
            }
            catch (SystemException)
            {
            }
        }

        /// <summary>
        /// Turning correction on immediately derives the channel from the center and snaps it;
        /// turning it off changes nothing else. Always returns 0.
        /// </summary>
        public static int SetEnFreqCorrection(bool en)
        {
            AutoCorrectionFreq = en;
            if (AutoCorrectionFreq)
                ConvertCh_to_Freq(0);
            return 0;
        }

        /// <summary>
        /// Chooses the largest unit the value reaches: 1,500,000 gives "1.50MHz", 12,000 gives
        /// "12kHz", 500 gives "500Hz".
        /// </summary>
        public static string FormatFreqString(int freqHz)
        {
            string freqOut = "";
            double freqDouble = freqHz;
            string unit = "Hz";

            // Calculate the unit of measurement
            if (freqHz >= 1000000000)
            {
                freqDouble = freqHz * 1.0e-9;
                unit = "GHz";
                // GHz and MHz keep two decimals via FREQ_FORMAT_MHZ.
                freqOut = freqDouble.ToString(GlobalVar.FREQ_FORMAT_MHZ);
            }
            else if (freqHz >= 1000000)
            {
                freqDouble = freqHz * 1.0e-6;
                unit = "MHz";
                freqOut = freqDouble.ToString(GlobalVar.FREQ_FORMAT_MHZ);
            }
            else if (freqHz >= 1000)
            {
                freqDouble = freqHz * 1.0e-3;
                unit = "kHz";
                // kHz and Hz use FREQ_FORMAT_HZ, so kHz values are rounded to whole numbers.
                freqOut = freqDouble.ToString(GlobalVar.FREQ_FORMAT_HZ);
            }
            else
            {
                freqDouble = freqHz * 1.0;
                unit = "Hz";
                freqOut = freqDouble.ToString(GlobalVar.FREQ_FORMAT_HZ);
            }

            freqOut += unit;

            return freqOut;
        }

        /// <summary>
        /// Unit names are matched exactly and case-sensitively; any other text, such as "mhz",
        /// throws. Example: 2500 "kHz" gives 2.5.
        /// </summary>
        public static double FormatToMHz(double freq, string unit_in)
        {
            double freq_out = freq;

            switch (unit_in)
            {
                case "MHz": freq_out = freq; break;
                case "kHz": freq_out = freq * 1e-3; break;
                case "Hz": freq_out = freq * 1e-6; break;
                default: throw new Exception("GlobalVar.FormatToMHz(): Wrong frequency format");
            }

            return freq_out;
        }

        /// <summary>
        /// 1.5 "MHz" gives 1500 kHz; unknown units throw as above.
        /// </summary>
        public static double FormatTokHz(double freq, string unit_in)
        {
            double freq_out = freq;

            switch (unit_in)
            {
                case "MHz": freq_out = freq * 1e3; break;
                case "kHz": freq_out = freq; break;
                case "Hz": freq_out = freq * 1e-3; break;
                default: throw new Exception("GlobalVar.FormatTokHz(): Wrong frequency format");
            }

            return freq_out;
        }

        /// <summary>
        /// 1.5 "MHz" gives 1,500,000 Hz; used by DecodeXoscilltor for the PLL reference.
        /// </summary>
        public static double FormatToHz(double freq, string unit_in)
        {
            double freq_out = freq;

            switch (unit_in)
            {
                case "MHz": freq_out = freq * 1e6; break;
                case "kHz": freq_out = freq * 1e3; break;
                case "Hz": freq_out = freq; break;
                default: throw new Exception("GlobalVar.FormatToHz(): Wrong frequency format");
            }

            return freq_out;
        }

        /// <summary>
        /// 2,500,000 Hz to "MHz" gives 2.5.
        /// </summary>
        public static double FormatFromHz(double freq_Hz, string unit_out)
        {
            double freq_out = freq_Hz;

            switch (unit_out)
            {
                case "MHz": freq_out = freq_Hz * 1e-6; break;
                case "kHz": freq_out = freq_Hz * 1e-3; break;
                case "Hz": freq_out = freq_Hz; break;
                default: throw new Exception("GlobalVar.FormatFromHz(): Wrong frequency format");
            }

            return freq_out;
        }

        /// <summary>
        /// 2500 kHz to "MHz" gives 2.5.
        /// </summary>
        public static double FormatFromkHz(double freq_kHz, string unit_out)
        {
            double freq_out = freq_kHz;

            switch (unit_out)
            {
                case "MHz": freq_out = freq_kHz * 1e-3; break;
                case "kHz": freq_out = freq_kHz; break;
                case "Hz": freq_out = freq_kHz * 1e3; break;
                default: throw new Exception("GlobalVar.FormatFromkHz(): Wrong frequency format");
            }

            return freq_out;
        }

        /// <summary>
        /// 2.5 MHz to "kHz" gives 2500.
        /// </summary>
        public static double FormatFromMHz(double freq_MHz, string unit_out)
        {
            double freq_out = freq_MHz;

            switch (unit_out)
            {
                case "MHz": freq_out = freq_MHz; break;
                case "kHz": freq_out = freq_MHz * 1e+3; break;
                case "Hz": freq_out = freq_MHz * 1e6; break;
                default: throw new Exception("GlobalVar.FormatFromMHz(): Wrong frequency format");
            }

            return freq_out;
        }

        /// <summary>
        /// Returns the lowest index whose marker is selected.
        /// </summary>
        public static int GetSelectedMarker()
        {
            // TRACE_NUMBER is 1 and markers is not indexed by trace, so the outer loop runs once.
            for (int trInd = 0; trInd < TRACE_NUMBER; trInd++)
            {
                for (int mkInd = 0; mkInd < MARKER_PER_TRACE; mkInd++)
                {
                    if (GlobalVar.markers[mkInd].Selected)
                    {
                        return mkInd;
                    }
                }
            }

            // Also returned when no marker is selected, so this result cannot tell "none" from
            // marker 0.
            return 0;
        }
        // Deselect all the traces and marker for any trace
        public static void DeselectAllMarkers()
        {
            // Clears Selected on all eight markers; Enabled is left as it is.
            for (int trInd = 0; trInd < TRACE_NUMBER; trInd++)
            {
                for (int mkInd = 0; mkInd < MARKER_PER_TRACE; mkInd++)
                {
                    GlobalVar.markers[mkInd].Selected = false;
                }
            }

            GlobalVar.SelectedMarker = -1;
        }

        /// <summary>
        /// True as soon as any of the eight markers is enabled.
        /// </summary>
        public static bool AtLeastOneMarkerEnabled()
        {
            for (int i = 0; i < MARKER_PER_TRACE; i++)
            {
                if (GlobalVar.markers[i].Enabled)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Disables every marker, then clears selection and SelectedMarker; always returns false.
        /// </summary>
        public static bool AllMkOff()
        {
            for (int i = 0; i < MARKER_PER_TRACE; i++)
            {
                GlobalVar.markers[i].Enabled = false;
            }

            // Deselect all the traces and markers
            DeselectAllMarkers();
            return false;
        }

        /// <summary>
        /// Returns 0 when no marker is enabled, the same as when marker 0 is the first enabled one.
        /// </summary>
        public static int FirstEnabledMarker()
        {
            int counter = 0;

            for (int mk = 0; mk < MARKER_PER_TRACE; mk++)
            {
                if (markers[mk].Enabled)
                {
                    counter = mk;
                    break;
                }
            }


            return counter;
        }
        /// <summary>
        /// en false disables the marker and moves selection; en true enables it and, with sel true,
        /// makes it the only selected marker. markerNumber must be 0 to 7, and the method always
        /// returns 0.
        /// </summary>
        public static int SetMKenable(bool en, bool sel, int markerNumber)
        {
            if (en == false)
            {
                // Disabling also removes the marker's own selection.
                markers[markerNumber].Enabled = false;
                markers[markerNumber].Selected = false;
                // Clears every selection and sets SelectedMarker to -1, so selection moves even
                // when the disabled marker was not the selected one.
                GlobalVar.DeselectAllMarkers();
                // Selects the lowest-index other enabled marker; with none, SelectedMarker stays
                // -1.
                for (int i = 0; i < MARKER_PER_TRACE; i++)
                {
                    if (i != markerNumber && markers[i].Enabled == true)
                    {
                        markers[i].Selected = true;
                        GlobalVar.SelectedMarker = i;
                        break;
                    }
                }
            }
            else
            {
                // Enabling without selecting leaves current selection and SelectedMarker
                // unchanged.
                if (sel == false)
                {
                    markers[markerNumber].Enabled = true;
                }
                else
                {
                    // Clearing first keeps the new marker as the only selected one.
                    DeselectAllMarkers();
                    markers[markerNumber].Selected = true;
                    markers[markerNumber].Enabled = true;
                    GlobalVar.SelectedMarker = markerNumber;
                }
            }

            return 0;
        }

        // Provide a telegram string with the enabled status, the type of marker, the marker frequency 
        // and the marker amplitude    
        public static string GenerateMkStatusString(int MkIdx)
        {
            // MkIdx must be 0 to 7 and CreateMarkers must have run.
            Marker mk = GlobalVar.markers[MkIdx];

            // The abscissa is sent as hundredths in an int; Convert.ToInt32 rounds, so 392.5125
            // becomes 39251 and reads back as 392.51. Values beyond the int range after scaling
            // throw.
            int markerFrequency = Convert.ToInt32(mk.AbscissaValue * 100);

            // Seven fields separated by ';': enabled, selected, format type, abscissa in
            // hundredths, abscissa unit, ordinate unit, frequency index. Booleans are written as
            // "True"/"False". LoadMkStatusFromString reads the same order.
            string mkdataStr = mk.Enabled + ";" + mk.Selected + ";" + mk.FormatType + ";" + markerFrequency + ";" + mk.AbscissaUnit + ";" + mk.OrdinateUnit + ";" + mk.FreqOCTAIdx.UiVal;

            return mkdataStr;
        }

        // Load the state, the type of the marker, the frequency and the amplitude of the marker from a telegram string 
        public static void LoadMkStatusFromString(string MkStatusStr, int MkIdx)
        {
            // Overwrites the marker in place; the string must have at least seven fields or
            // indexing throws.
            Marker mk = GlobalVar.markers[MkIdx];

            // Units must not contain ';' or the fields shift.
            string[] mkdata = MkStatusStr.Split(';');

            // Accepts the "True"/"False" text written by GenerateMkStatusString.
            mk.Enabled = Convert.ToBoolean(mkdata[0]);
            mk.Selected = Convert.ToBoolean(mkdata[1]);
            // Parsed case-insensitively by name.
            mk.FormatType = (Marker.FormatTypeEnum)Enum.Parse(typeof(Marker.FormatTypeEnum), mkdata[2], true);
            // Divides by 100 to undo the scaling in GenerateMkStatusString.
            mk.AbscissaValue = Convert.ToDouble(mkdata[3]) / 100;
            mk.AbscissaUnit = mkdata[4];
            mk.OrdinateUnit = mkdata[5];
            mk.FreqOCTAIdx.UiVal = Convert.ToInt32(mkdata[6]);
        }

        /// <summary>
        /// Fills all eight slots with new Marker objects; must run before any other marker helper,
        /// which otherwise hit null entries.
        /// </summary>
        public static void CreateMarkers()
        {
            for (int i = 0; i < MARKER_PER_TRACE; i++)
            {
                markers[i] = new Marker();
            }
        }

        /// <summary>
        /// Resets reference level, position, dB per division and horizontal divisions to their
        /// constants; NDivY and averaging are left as they are.
        /// </summary>
        public static void SetScaleDefaultParameter()
        {
            GlobalVar.RefLevel.UiVal = GlobalVar.RefLevelDefault;
            GlobalVar.RefPosition.UiVal = GlobalVar.RefPositionDefault;
            GlobalVar.dBPerDivIdx.UiVal = GlobalVar.dBPerDivIdx_dB_Default;
            GlobalVar.NDivX.UiVal = NDivXDefault;
        }

        #region formattazioni e MISCELLANEA
        /// <summary>
        /// The leading '#' drops a zero integer part: 0.5 renders as ".500000", 392.5125 as
        /// "392.512500".
        /// </summary>
        public static string FormatCenterFreq(double d)
        {
            return d.ToString("#.000000");
        }
        /// <summary>
        /// Input is in MHz; the value is moved to Hz and then scaled to the largest unit it
        /// reaches, with four decimals. Example: 0.5 gives "500.0000kHz" and 392.5 gives
        /// "392.5000MHz".
        /// </summary>
        public static string FormatMkFreqString(double freq)
        {
            // Converts to Hz so the unit thresholds below can compare in Hz.
            double freq_Hz = freq * 1e6;
            
            double freq_num = freq_Hz;
            string unit = "MHz";

            // Calculate the unit of measurement
            if (freq_Hz >= 1000000000)
            {
                freq_num = freq_Hz * 1.0e-9;
                unit = "GHz";
            }
            else if (freq_Hz >= 1000000)
            {
                freq_num = freq_Hz * 1.0e-6;
                unit = "MHz";
            }
            else if (freq_Hz >= 1000)
            {
                freq_num = freq_Hz * 1.0e-3;
                unit = "kHz";
            }
            else
            {
                freq_num = freq_Hz * 1.0;
                unit = "Hz";
            }

            string freq_string = freq_num.ToString(GlobalVar.FREQ_FORMAT_MARKER) + unit;

            return freq_string;
        }

        /// <summary>
        /// Sign-sectioned format plus a unit suffix: -45.678 with "dBm" gives "-45.68dBm".
        /// </summary>
        public static string FormatMkMeasString(double val, string UnitsVal)
        {
            return val.ToString(AMPL_FORMAT_MARKER) + UnitsVal;
        }

        /// <summary>
        /// Salva un valore nelle impostazioni applicative
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// 

        public static void SetAppValue(string key, string value)
        {
            // Writes into the executable's own configuration file, adding the key when missing and
            // otherwise replacing its value.
            try
            {
                // ConfigurationUserLevel.None opens the application-level file rather than a
                // per-user one.
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                // The indexer returns null for a missing key, which selects Add instead of
                // updating Value.
                if (configuration.AppSettings.Settings[key] == null)
                    configuration.AppSettings.Settings.Add(key, value);
                else
                    configuration.AppSettings.Settings[key].Value = value;

                // Saves only modified sections.
                configuration.Save(ConfigurationSaveMode.Modified);
                // Refreshes the cached appSettings section so later
                // ConfigurationManager.AppSettings reads see the new value.
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reads a setting from the executable's configuration file, or a default when the key is
        /// missing. Exceptions from opening the file reach the caller unchanged.
        /// </summary>
        public static string GetAppValue(string key, eParamType tipo = eParamType.Str_, string DefValue = "")
        {
            try
            {
                // Opens the file on every call, so the result reflects the file as last saved.
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);

                if (config.AppSettings.Settings[key] == null)
                {
                    string ret = "";

                    // A non-empty DefValue wins; an empty DefValue counts as no default.
                    if (DefValue != "")
                        ret = DefValue;
                    else
                    {
                        // Without a default, Num_ (and aliases such as DOUBLE or INTEGER) gives
                        // "0", Bool gives "False", and Str_ or Date give an empty string.
                        if (tipo == eParamType.Num_)
                            ret = "0";
                        if (tipo == eParamType.Bool)
                            ret = "False";
                    }

                    return ret;
                }
                else
                    return config.AppSettings.Settings[key].Value;

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sets four front-end switches for a preamplifier code; the values go to UiVal only, and
        /// CheckHwFrontEnd reports them as pending until the hardware copy matches. Returns 0 in
        /// every case, including when FrontendWork is null and nothing is changed.
        /// </summary>
        public static int DecodePreamplifer(int code)
        {
            // With no front-end loaded, the call does nothing.
            if (FrontendWork == null) return 0;
            switch (code)
            {
                // Code 1 sets amp24=0, amp0=1, high band=0, low band=1; EncodePreamplifer maps
                // this pattern back to OutOfLine.
                case 1: // Preamplifier OUT
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier24].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier0].UiVal = 1;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_HighBand].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_LowBand].UiVal = 1;
                    break;

                // Code 0 sets amp24=1, amp0=0, high band=0, low band=1, which EncodePreamplifer
                // reports as Inactive.
                case 0: // Preamplifier IN
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier24].UiVal = 1;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier0].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_HighBand].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_LowBand].UiVal = 1;
                    break;

                // Code 2 enables the high-band amplifier and disables the low-band one;
                // EncodePreamplifer reports it as Active12dB.
                case 2: // Preamplifier 12dB
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier24].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier0].UiVal = 1;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_HighBand].UiVal = 1;//HIGH BAND PREAMPLIFIER
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_LowBand].UiVal = 0;
                    break;

                // Any other code falls back to the same pattern as code 1.
                default: // Preamplifier OUT
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier24].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier0].UiVal = 1;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_HighBand].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_LowBand].UiVal = 1;
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Reverses DecodePreamplifer by matching the four switch values; FrontendWork must not be
        /// null here, since it is used without a check.
        /// </summary>
        public static int EncodePreamplifer()
        {
            // Stays 0 when the switches match none of the three patterns.
            int preIndex = 0;

            // All four switches must match exactly for a pattern to count.
            if (FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier24].UiVal == 1 && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier0].UiVal == 0
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_HighBand].UiVal == 0 && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_LowBand].UiVal == 1)
            {
                preIndex = (int)PreAmplifierIndex.Inactive;
            }
            else if (FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier24].UiVal == 0 && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier0].UiVal == 1
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_HighBand].UiVal == 1 && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_LowBand].UiVal == 0)
            {
                preIndex = (int)PreAmplifierIndex.Active12dB;
            }
            else if (FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier24].UiVal == 0 && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier0].UiVal == 1
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_HighBand].UiVal == 0 && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_LowBand].UiVal == 1)
            {
                preIndex = (int)PreAmplifierIndex.OutOfLine;
            }

            return preIndex;
        }

        /// <summary>
        /// Sets six oscillator switches and the PLL mode for the chosen source and records the
        /// choice in osc1TypeSelected; values unknown to oscIndex are recorded as given but
        /// configured like xosc1. Returns 0 in every case.
        /// </summary>
        public static int DecodeXoscilltor(int selected)
        {
            if (FrontendWork == null) return 0;
            // Set only after the null check, so with no front-end the recorded selection is
            // unchanged.
            osc1TypeSelected = (oscIndex)selected;
            switch ((oscIndex)selected)
            {
                case oscIndex.xosc1://external XOSC1
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCOXtal13p5].UiVal = 1;//1
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.EnVCO1].UiVal = 1;//1
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCO1Xtal].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enXtal0_44_8].UiVal = 0;//0
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enPLL1Ref].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enOSC_PLL_XTAL2].UiVal = 0;
                    // Crystal sources disable the PLL operating mode.
                    pll1OpMode.UiVal = (int)pll1OpModeEnum.Disable;
                    break;
                case oscIndex.xosc2://External XOSC2
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCOXtal13p5].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.EnVCO1].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCO1Xtal].UiVal = 1;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enXtal0_44_8].UiVal = 1;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enPLL1Ref].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enOSC_PLL_XTAL2].UiVal = 0;
                    pll1OpMode.UiVal = (int)pll1OpModeEnum.Disable;
                    break;
                // PLL source: both PLL reference lines on, crystal and VCO lines off.
                case oscIndex.pll://pll reg 8 o reg 10
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCOXtal13p5].UiVal = 0;//0
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.EnVCO1].UiVal = 0;//0
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCO1Xtal].UiVal = 0;//0
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enXtal0_44_8].UiVal = 0;//0
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enPLL1Ref].UiVal = 1;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enOSC_PLL_XTAL2].UiVal = 1;
                    // Keeps a mode the user already chose and falls back to the default only when
                    // it is disabled.
                    if (pll1OpMode.UiVal == (int)pll1OpModeEnum.Disable)
                        pll1OpMode.UiVal = pll1OpModeDefault;
                    // With EnablePll1Reference == 1 the calibration value is converted to Hz (50
                    // in MHz gives 50,000,000); FormatToHz throws if its unit is not MHz, kHz or
                    // Hz.
                    if (EnablePll1Reference == 1)
                        CalibrationPll1Reference.UiVal = FormatToHz(CalibrationPll1Frequency.Value, CalibrationPll1Frequency.Unit);
                    else
                        CalibrationPll1Reference.UiVal = 50000000;//50MHz
                    break;
                default:
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCOXtal13p5].UiVal = 1;//1
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.EnVCO1].UiVal = 1;//1
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCO1Xtal].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enXtal0_44_8].UiVal = 0;//0
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enPLL1Ref].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enOSC_PLL_XTAL2].UiVal = 0;
                    pll1OpMode.UiVal = (int)pll1OpModeEnum.Disable;
                    break;

            }
            return 0;
        }

        /// <summary>
        /// Encode external reference selection: XOSC1 (index = 0),XOSC2 (index = 1), PLL (index = 2)
        /// </summary>
        /// <returns></returns>
        public static int EncodeXoscilltor()
        {
            // Falls back to xosc1 when no pattern matches; FrontendWork must not be null.
            oscIndex oscEncoded = oscIndex.xosc1;
            // && binds tighter than ||, so each test accepts either of two three-switch groups.
            // Tests run in the order xosc1, xosc2, pll and the first match wins; each pure pattern
            // written by DecodeXoscilltor matches only its own branch.
            if (FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCOXtal13p5].UiVal == 1
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCO1Xtal].UiVal == 0
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enPLL1Ref].UiVal == 0
                || FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.EnVCO1].UiVal == 1
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enXtal0_44_8].UiVal == 0
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enOSC_PLL_XTAL2].UiVal == 0)
            {
                oscEncoded = oscIndex.xosc1;
            }
            else if (FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCOXtal13p5].UiVal == 0
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCO1Xtal].UiVal == 1
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enPLL1Ref].UiVal == 0
                || FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.EnVCO1].UiVal == 0
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enXtal0_44_8].UiVal == 1
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enOSC_PLL_XTAL2].UiVal == 0)
            {
                oscEncoded = oscIndex.xosc2;
            }
            else if (FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCOXtal13p5].UiVal == 0
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCO1Xtal].UiVal == 0
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enPLL1Ref].UiVal == 1
                || FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.EnVCO1].UiVal == 0
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enXtal0_44_8].UiVal == 0
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enOSC_PLL_XTAL2].UiVal == 1)
            {
                oscEncoded = oscIndex.pll;
            }
            // The decoded source is stored back into osc1TypeSelected as well as returned.
            osc1TypeSelected = oscEncoded;

            return (int)oscEncoded;
        }

        /// <summary>
        /// Returns Active for selGPSAnt=1, power=1, test3=0, Passive for 0, 0, 1, and 0 for any
        /// other pattern, including the all-off one; FrontendWork must not be null.
        /// </summary>
        public static int EncodeGpsAntenna()
        {
            int antIndex = 0;

            if (FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selGPSAnt].UiVal == 1 && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enGPSPwr_swap].UiVal == 1
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enTest3].UiVal == 0)
            {
                antIndex = (int)GPSAntIndex.Active;
            }
            else if (FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selGPSAnt].UiVal == 0 && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enGPSPwr_swap].UiVal == 0
                && FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enTest3].UiVal == 1)
            {
                antIndex = (int)GPSAntIndex.Passive;
            }
            // 0 is also the value for the OFF pattern written by DecodeGpsAntenna's default case.
            return antIndex;
        }

        /// <summary>
        /// Returns true when any front-end switch still has a UI value that differs from its
        /// hardware value, meaning a change is pending; stops at the first difference. FrontendWork
        /// must not be null.
        /// </summary>
        public static bool CheckHwFrontEnd()
        {  //CALL OUTSIDE AFTER HW COMMAND!!!!!!!!
            bool swapped = false;

            // Compares UiVal against HwVal for every switch in enFrontEnd.
            foreach (IntParameter p in FrontendWork.enFrontEnd)
            {
                if (p.HwVal != p.UiVal)
                {
                    swapped = true;
                    break;
                }
            }
            return swapped;
        }

        /// <summary>
        /// 1 selects the active antenna (powered), 2 the passive one, anything else switches all
        /// three lines off. Returns 0 in every case, and does nothing while FrontendWork is null.
        /// </summary>
        public static int DecodeGpsAntenna(int selected)
        {
            if (FrontendWork == null) return 0;

            switch (selected)
            {
                case 1://Active ANT
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selGPSAnt].UiVal = 1;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enGPSPwr_swap].UiVal = 1;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enTest3].UiVal = 0;
                    break;
                case 2://Passive ANT
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selGPSAnt].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enGPSPwr_swap].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enTest3].UiVal = 1;
                    break;
                default: // OFF
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selGPSAnt].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enGPSPwr_swap].UiVal = 0;
                    FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enTest3].UiVal = 0;
                    break;
            }

            return 0;
        }


        /// <summary>
        /// Writes the start-up switch pattern to UI values: xosc1 oscillator pattern, preamplifier
        /// in the code-1 (OutOfLine) pattern, GPS lines off. It leaves pll1OpMode and
        /// osc1TypeSelected as they are, and FrontendWork must not be null.
        /// </summary>
        public static void DefaultFrontEndPreset()
        {
            // Front-end default configuration

            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enALCRef].UiVal = 1;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enLnaRef].UiVal = 1;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enGenRef].UiVal = 1;
            // This and the four VCO/crystal/PLL switches below form the xosc1 pattern that
            // EncodeXoscilltor recognises.
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCOXtal13p5].UiVal = 1;


            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.EnVCO1].UiVal = 1;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selVCO1Xtal].UiVal = 0;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enXtal0_44_8].UiVal = 0;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enPLL1Ref].UiVal = 0;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enOSC_PLL_XTAL2].UiVal = 0;

            // Same amplifier pattern as DecodePreamplifer(1).
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier0].UiVal = 1;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selAmplifier24].UiVal = 0;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enGPSSwap].UiVal = 0;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.selGPSAnt].UiVal = 0;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enGPSPwr_swap].UiVal = 0;

            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enTest3].UiVal = 0;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enTest4].UiVal = 0;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enTest5].UiVal = 0;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enFM_Run].UiVal = 0;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_LowBand].UiVal = 1;
            FrontendWork.enFrontEnd[(int)MAIN.FRONT_END_ENUM.enAmp_HighBand].UiVal = 0;

        }
        #endregion
        #endregion

        #region MAPPA IHC
        /// <summary>
        /// Colore del punto in base alle soglie IHC
        /// </summary>
        public static Color FindColorPoint(double meas)
        {
            // Black is only an initial value; every branch below assigns a colour from
            // IHC_ColorMap.
            Color pointColor = Color.Black;

            // Strict greater-than: a value equal to a threshold falls into the next band. Example
            // with thresholds -60, -80, -90, -95: -85 fails the first two, passes the third and
            // gets IHC_ColorMap[2].
            if (meas > IHC_sogliaMap[0].UiVal)
                pointColor = IHC_ColorMap[0];
            else if (meas > IHC_sogliaMap[1].UiVal)
                pointColor = IHC_ColorMap[1];
            else if (meas > IHC_sogliaMap[2].UiVal)
                pointColor = IHC_ColorMap[2];
            else if (meas > IHC_sogliaMap[3].UiVal)
                pointColor = IHC_ColorMap[3];
            else
                pointColor = IHC_ColorMap[4];

            return pointColor;
        }

        /// <summary>
        /// Indice della soglia IHC superata dal punto
        /// </summary>
        public static int FindThresholdPoint(double meas)
        {
            // Same tests as FindColorPoint, returning the band index 0 to 4 instead of its colour;
            // the two methods must change together.
            int threshold = 4;

            if (meas > IHC_sogliaMap[0].UiVal)
                threshold = 0;
            else if (meas > IHC_sogliaMap[1].UiVal)
                threshold = 1;
            else if (meas > IHC_sogliaMap[2].UiVal)
                threshold = 2;
            else if (meas > IHC_sogliaMap[3].UiVal)
                threshold = 3;
            else
                threshold = 4;

            return threshold;
        }

        /// <summary>
        /// Returns exactly what FindColorPoint returns for the same reading.
        /// </summary>
        public static Color FindColorPointPeasure(double meas)
        {
            Color pointColor = IHC_ColorMap[0];
            pointColor = FindColorPoint(meas);
            return pointColor;
        }

        /// <summary>
        /// Disegna sull'immagine i punti di misura presenti nella tabella
        /// </summary>
        public static Bitmap OverlayImage(PointType pointType, Bitmap enterImage, DataTable dt, string headerCP)
        {
            // New bitmap of the source size; when dt is null it is returned without the source
            // image drawn on it.
            Bitmap outImage = new Bitmap(enterImage.Width, enterImage.Height);
            // A null table yields an empty image instead of an exception.
            if (dt == null)
                return outImage;

            try
            {
                // Copies the source image first so points and labels are drawn on top of it.
                Graphics g = Graphics.FromImage(outImage);
                g.DrawImage(enterImage, 0, 0, enterImage.Width, enterImage.Height);

                foreach (DataRow row in dt.Rows)
                {
                    // Each row needs ID, PointLoc_X, PointLoc_Y, LAC and the column named by
                    // headerCP; a missing column or a DBNull in a converted field throws, and the
                    // exception reaches the caller.
                    int id = Convert.ToInt32(row["ID"]);
                    double level = Convert.ToDouble(row[headerCP]);
                    int pointX = Convert.ToInt32(row["PointLoc_X"]);
                    int pointY = Convert.ToInt32(row["PointLoc_Y"]);
                    int size = MarkerMapSize.UiVal;
                    Color pointColor = Color.Black;

                    // Rows whose LAC text is not an integer are drawn in black instead of their
                    // level colour.
                    int lac;
                    if (int.TryParse(row["LAC"].ToString(), out lac))
                        pointColor = FindColorPoint(level);

                    // Rows placed at (0,0) are skipped, so neither marker nor label is drawn for
                    // them.
                    if (pointX != 0 || pointY != 0)
                    {
                        // Centres the marker on the point. Example: size 30 at (600,400) gives a
                        // box from (585,385).
                        int left = pointX - size / 2;
                        int top = pointY - size / 2;
                        int textX = pointX;
                        int textY = pointY;
                        SolidBrush pointBrush = new SolidBrush(pointColor);
                        SolidBrush textBrush = new SolidBrush(Color.Black);
                        Point location = new Point(left, top);
                        Rectangle rect = new Rectangle(location, new Size(size, size));

                        // Circle and rectangle use a size×size box; any other PointType draws an
                        // ellipse one and a half times as wide.
                        if (pointType == PointType.Circle)
                            g.FillEllipse(pointBrush, rect);
                        else if (pointType == PointType.Rectangle)
                            g.FillRectangle(pointBrush, rect);
                        else
                        {
                            // Width becomes size + size/2, e.g. 45 for size 30.
                            rect = new Rectangle(location, new Size(size + size / 2, size));
                            g.FillEllipse(pointBrush, rect);
                        }

                        // The font size equals the marker size, so labels grow with markers.
                        Font font = new Font("Segoe UI", size);
                        string text = "";
                        if (PointInfoMap == PointInfo.ID)
                            text += id.ToString();
                        else if (PointInfoMap == PointInfo.Level)
                            text += level.ToString("0.0");

                        SizeF textSize = g.MeasureString(text, font);
                        StringFormat format = new StringFormat();
                        format.Alignment = StringAlignment.Near;

                        // Points in the left half keep the label starting at the marker's left
                        // edge; in the right half the label shifts left by its own width minus two
                        // marker sizes so it stays inside the image.
                        if (pointX < enterImage.Width / 2)
                            textX = left;
                        else
                            textX = left - (int)textSize.Width + 2 * size;

                        // Top-half points get the label below the marker; bottom-half points get
                        // it above, e.g. 385 - 30 - 15 = 340 for size 30.
                        if (pointY < enterImage.Height / 2)
                            textY = top + size;
                        else
                            textY = top - size - size / 2;

                        PointF textPoint = new PointF((float)textX, (float)textY);
                        g.DrawString(text, font, textBrush, textPoint, format);

                        pointBrush.Dispose();
                        textBrush.Dispose();
                        font.Dispose();
                        format.Dispose();
                    }
                }

                g.Dispose();
            }
            catch (Exception)
            {
                throw;
            }

            return outImage;
        }
        #endregion

        #region STRING UTILITY
        /// <summary>
        /// Environment.NewLine is replaced first so a CR+LF pair on Windows becomes one space
        /// instead of two; lone '\n' and '\r' are then replaced too.
        /// </summary>
        public static string MakeLine(string str)
        {
            return str.Replace(Environment.NewLine, " ").Replace("\n", " ").Replace("\r", " ");
        }

        /// <summary>
        /// Same order of replacement with a caller-chosen separator.
        /// </summary>
        public static string MakeLine(string str, string separator)
        {
            return str.Replace(Environment.NewLine, separator).Replace("\n", separator).Replace("\r", separator);
        }

        /// <summary>
        /// Splits s on endLine and drops empty pieces. Example: "x;;y;" with ";" gives ["x","y"]. A
        /// null or empty endLine returns s as the only element.
        /// </summary>
        public static List<string> MakeLineList(string s, string endLine)
        {
            List<string> lines = new List<string>();
            string source = s;
            string rest = s;
            int index = -1;
            int position = 0;

            if (endLine == null)
            {
                lines.Add(source);
                return lines;
            }
            if (endLine == "")
            {
                lines.Add(source);
                return lines;
            }

            do
            {
                // index is measured inside rest, which always starts at position in source, so
                // source.Substring(position, index) is the next piece.
                index = rest.IndexOf(endLine);
                if (index != -1)
                {
                    // After the last separator, rest keeps this piece, which contains no
                    // separator, so the next IndexOf returns -1 and the loop ends.
                    rest = source.Substring(position, index);
                    if (rest != "")
                        lines.Add(rest);
                    // Skips the piece and its separator.
                    position = position + rest.Length + endLine.Length;
                    if (position < source.Length)
                        rest = source.Substring(position, source.Length - position);
                }
            } while (index >= 0);

            // Adds the tail after the last separator, if any text remains.
            if (position < source.Length && rest != "")
                lines.Add(rest);

            return lines;
        }

        /// <summary>
        /// Splits on the platform newline, then on lone '\n', then on lone '\r', dropping empty
        /// pieces. Example on Windows: "a\r\n\nb\rc" gives ["a","b","c"].
        /// </summary>
        public static List<string> MakeLineList(string str)
        {
            List<string> lines = MakeLineList(str, Environment.NewLine);
            List<string> parts = new List<string>();

            int i = 0;
            // Each line is replaced in place by its pieces (none for a line of separators only),
            // and i advances past them, so inserted pieces are not split again by the same separator.
            while (i < lines.Count)
            {
                parts = MakeLineList(lines[i], "\n");
                lines.RemoveAt(i);
                if (parts.Count > 0)
                {
                    foreach (string part in parts)
                    {
                        lines.Insert(i, part);
                        i++;
                    }
                }
            }

            // Second pass handles lone '\r' the same way as the '\n' pass above.
            i = 0;
            while (i < lines.Count)
            {
                parts = MakeLineList(lines[i], "\r");
                lines.RemoveAt(i);
                if (parts.Count > 0)
                {
                    foreach (string part in parts)
                    {
                        lines.Insert(i, part);
                        i++;
                    }
                }
            }

            return lines;
        }

        /// <summary>
        /// Joins values with current-culture ToString and writes sep after every value, including
        /// the last: {1.5, 2} with ";" gives "1.5;2;".
        /// </summary>
        public static string MakeLineFromVector(double[] values, string sep)
        {
            string line = "";
            for (int i = 0; i < values.Length; i++)
            {
                line += values[i].ToString();
                line += sep;
            }
            return line;
        }

        /// <summary>
        /// Inverse of MakeLineFromVector; null or empty input gives an empty array, and the
        /// trailing separator is harmless because empty pieces are dropped.
        /// </summary>
        public static double[] MakeVectorFromLine(string line, string sep)
        {
            double[] values = new double[0];
            if (line == null)
                return values;
            if (line == "")
                return values;

            List<string> items = MakeLineList(line, sep);
            values = new double[items.Count];
            for (int i = 0; i < items.Count; i++)
                values[i] = Convert.ToDouble(items[i]);

            return values;
        }
        #endregion

        #region EEPROM PLL REFERENCE
        /// <summary>
        /// Stores the 4-byte reference at the same fixed address that ReadPLLRefFromEEprom reads.
        /// Returns -1 without an interface, -4 on any exception, otherwise the OR of both call
        /// results.
        /// </summary>
        public static int WritePLLRefToEEprom(uint reference)
        {
            int result = 0;
            try
            {
                // The interface is a settable static property that is null until assigned.
                if (HwCommandIntrf == null)
                    return -1;

                // BitConverter uses the machine's byte order, matching BitConverter.ToUInt32 on
                // read.
                byte[] data = BitConverter.GetBytes(reference);
                result = 0;
                // Results are ORed, so the method returns 0 only when both calls return 0.
                result |= HwCommandIntrf._eeWriteCmd(16, TuningFreqXmlfile.EEPROM_CONTROL, TuningFreqXmlfile.EEPROM_ADDR_BYTES, 16536, data);
                result |= HwCommandIntrf._cyEnCmd(true);
            }
            catch (Exception)
            {
                // Any exception from either call is reported as -4.
                result = -4;
            }
            return result;
        }

        /// <summary>
        /// Reads the 4-byte reference from the fixed address. Returns 0 with the value set, -2 for
        /// an all-0xFF or all-zero block, -1 for no interface or no data, -4 on an exception.
        /// </summary>
        public static int ReadPLLRefFromEEprom(ref uint reference)
        {
            int result = 0;
            try
            {
                if (HwCommandIntrf == null)
                    return -1;

                // Cleared first, so every failure after this point leaves reference at 0.
                reference = 0;
                byte[] data = BitConverter.GetBytes(reference);
                Array.Clear(data, 0, data.Length);
                // Requests exactly four bytes, the size of a uint.
                ushort length = (ushort)data.Length;
                // The returned array replaces the local buffer.
                data = HwCommandIntrf._eeReadCmd(16, TuningFreqXmlfile.EEPROM_CONTROL, TuningFreqXmlfile.EEPROM_ADDR_BYTES, 16536, length);
                if (data != null)
                {
                    // An all-0xFF or all-zero block means nothing usable was stored; fewer than
                    // four returned bytes raise an exception and give -4.
                    result = 0;
                    // blank or erased memory
                    if (data[0] == 255 && data[1] == 255 && data[2] == 255 && data[3] == 255)
                        result = -2;
                    else if (data[0] == 0 && data[1] == 0 && data[2] == 0 && data[3] == 0)
                        result = -2;
                    else
                        reference = BitConverter.ToUInt32(data, 0);
                }
                else
                    result = -1;
            }
            catch (Exception)
            {
                result = -4;
            }
            return result;
        }
        #endregion
        #endregion

        #region TIMER GLOBAL VAR PER RITARDO ACQUISIZIONE
        /// <summary>
        /// Stopwatch created at type initialisation and shared by all users of this class.
        /// </summary>
        public static Stopwatch timerRec = new Stopwatch();
        #endregion

        #region DEBUG DATA
        #region DEBUG FIFO OVERFLOW
        /// <summary>
        /// 64-bit unsigned counter, so it cannot overflow in practice.
        /// </summary>
        public static UInt64 CounterFifoFull = 0;
        public static bool DebugFifoFull = false;
        /// <summary>
        /// Byte flag, 0 at start.
        /// </summary>
        public static byte Overload_Flag = 0;
        #endregion
        #endregion
    }

}
