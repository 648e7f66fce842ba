/*
 * Startup and measurement helpers for the main form, built around shared GlobalVar settings and
 * the form's plot controls uc_M and uc_A. Saved settings are pulled back into valid ranges, the
 * per-user project folder is created, and a status XML file in that folder is read or rewritten.
 * Other helpers fill the antenna combo from SQLite, interpolate the antenna factor, and fold each
 * new power frame into GlobalPowerValues and the per-sub-receiver statistics in CPsub. They also
 * map channel edges to plotter X coordinates and build the strings used for app config, the IHC
 * report and the CP event setup. CheckSettingsDirectory has to run before the status loaders,
 * because they read default_ProjectsPath, and GlobalPowerValues must exist before
 * CalculateCPpowerGrid does any work.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MainSolution;
using System.Threading;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using CrystalDecisions.CrystalReports.Engine;

namespace DralaDex
{
    public partial class fMain
    {
        private void InitVarLocal()
        {
            // Each call builds a new parameter object, so any value CwStopPointIdx held before is
            // discarded rather than adjusted.
            CwStopPointIdx = new UshortParameter((ushort)50, 0, 1, (ushort)1000, 0, 100, 1);
        }

        /// <summary>
        /// Corregge le impostazioni nel caso siano errati per la DLL
        /// </summary>
        private void SwSettingsCheck()
        {
            // The bounds are inclusive: a start exactly equal to MinFreq or MaxFreq is kept, and
            // only values outside that range fall back to the default.
            if (GlobalVar.StartFrequency.UiVal < GlobalVar.MinFreq || GlobalVar.StartFrequency.UiVal > GlobalVar.MaxFreq)
                GlobalVar.StartFrequency.UiVal = GlobalVar.StartFrequencyDefault;
            if (GlobalVar.StopFrequency.UiVal < GlobalVar.MinFreq || GlobalVar.StopFrequency.UiVal > GlobalVar.MaxFreq)
                GlobalVar.StopFrequency.UiVal = GlobalVar.StopFrequencyDefault;
            // This runs after both single-value checks, so two values that are each in range are
            // still reset when start is not strictly below stop; for example, start 400 and stop
            // 400 both go back to their defaults.
            if (GlobalVar.StartFrequency.UiVal >= GlobalVar.StopFrequency.UiVal)
            {
                GlobalVar.StartFrequency.UiVal = GlobalVar.StartFrequencyDefault;
                GlobalVar.StopFrequency.UiVal = GlobalVar.StopFrequencyDefault;
            }
            // The argument is passed through to CheckTraces, but that method returns at once for
            // anything but 0, so only the first of these four calls changes settings.
            CheckTraces(0);
            CheckTraces(1);
            CheckTraces(2);
            CheckTraces(3);
            // A bandwidth index outside FilterBwPreset is replaced by the default, so later
            // lookups of FilterBwPresetStep by this index get an index that was checked here, not
            // a raw saved value.
            if (GlobalVar.BwFilterIdx.UiVal < 0 || GlobalVar.BwFilterIdx.UiVal >= GlobalVar.FilterBwPreset.Length)
                GlobalVar.BwFilterIdx.UiVal = GlobalVar.BwFilterIdxDefault;
            // The sweep point count must lie in the inclusive range
            // SweepPointNMin..SweepPointNMax, otherwise it reverts to SweepPointNDefault.
            if (GlobalVar.SweepPointN.UiVal < GlobalVar.SweepPointNMin || GlobalVar.SweepPointN.UiVal > GlobalVar.SweepPointNMax) GlobalVar.SweepPointN.UiVal = GlobalVar.SweepPointNDefault;
        }
        /// <summary>
        /// Corregge le impostazioni dei parametri dei Traces
        /// </summary>
        private void CheckTraces(int i)
        {
            // Only i == 0 gets past this check, and the checks that follow act on the single OCTA
            // trace fields and global scale settings without using i at all.
            if (i < 0 || i >= 1) return;  //modifica per ora solo trace A

            // Enum.IsDefined catches values that were cast from an integer with no matching
            // member, such as a corrupted saved setting.
            if (!Enum.IsDefined(typeof(TraceState), GlobalVar.TraceStateOCTA)) GlobalVar.TraceStateOCTA = TraceState.WR;
            if (!Enum.IsDefined(typeof(TraceMeas), GlobalVar.TraceMeasOCTA)) GlobalVar.TraceMeasOCTA = TraceMeas.None;
            // Together with the line above, this means the measurement mode is never left as None:
            // an undefined value first becomes None and is then turned into Mean.
            if (GlobalVar.TraceMeasOCTA == TraceMeas.None) GlobalVar.TraceMeasOCTA = TraceMeas.Mean;
            if (GlobalVar.RefLevel.UiVal < GlobalVar.RefLevelDbMin || GlobalVar.RefLevel.UiVal > GlobalVar.RefLevelDbMax) GlobalVar.RefLevel.UiVal = GlobalVar.RefLevelDefault;
            if (GlobalVar.RefPosition.UiVal < GlobalVar.RefPositionMin || GlobalVar.RefPosition.UiVal > GlobalVar.RefPositionMax) GlobalVar.RefPosition.UiVal = GlobalVar.RefPositionDefault;
            // Unlike the other checks, an out-of-range dB/div index is not reset to a default but
            // to the last entry of dBPerDiv_list.
            if (GlobalVar.dBPerDivIdx.UiVal < 0 || GlobalVar.dBPerDivIdx.UiVal > GlobalVar.dBPerDiv_list.Length - 1) GlobalVar.dBPerDivIdx.UiVal = GlobalVar.dBPerDiv_list.Length - 1;
            // The X division count uses the same inclusive-range rule as the other checks, with
            // NDivXDefault as the fallback.
            if (GlobalVar.NDivX.UiVal < GlobalVar.NDivXMin || GlobalVar.NDivX.UiVal > GlobalVar.NDivXMax) GlobalVar.NDivX.UiVal = GlobalVar.NDivXDefault;
        }
        /// <summary>
        /// Verifica o crea la directory di sistema del player
        /// </summary>
        private void CheckSettingsDirectory(MainSolution.DeviceInfoHwClass hw)
        {
            // default_ProjectsPath
            GlobalVar.default_ProjectsPath = string.Format("{0}\\{1}\\{2}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
            // Directory.CreateDirectory also creates the intermediate company folder under the
            // user's documents folder, so one call builds the whole path.
            if (!Directory.Exists(GlobalVar.default_ProjectsPath) && GlobalVar.default_ProjectsPath.Length > 0)
            {
                Directory.CreateDirectory(GlobalVar.default_ProjectsPath);
            }
        }
        private bool LoadDebugStatus()
        {
            // Stays false unless the file is read and the stored value matches exactly.
            bool b = false;
            string currentDirectory;

            currentDirectory = GlobalVar.default_ProjectsPath;

            // The same file name in the project folder is used by SaveServiceStatus and
            // LoadServiceStatus, so all three methods share one file.
            string fileConfig = Path.Combine(currentDirectory, "Srv01.xml");


            try
            {
                MainSolution.Xmlconfig xmlconfig = new MainSolution.Xmlconfig(fileConfig, false);
                // Debug mode holds only when the stored value matches exactly. If reading fails, a
                // default file is written and, once it is saved, read again. The retry result is
                // discarded, so the call still returns false.
                b = (xmlconfig.Settings["ServiceStatus"].Value == "<DEBUG_STATUS_PASSWORD>");
            }
            catch (Exception)
            {
                if (SaveServiceStatus())
                    LoadDebugStatus();
            }
            // On the catch path b was never set, so the method returns false even when the retried
            // read succeeds.
            return b;
        }
        /// <summary>
        /// Writes the default file; false when it could not be written, so a read of it would fail again.
        /// </summary>
        private bool SaveServiceStatus()
        {
            string currentDirectory;
            // The path is built the same way as in the loaders, so the loaders read back the file
            // written here on their retry.
            currentDirectory = GlobalVar.default_ProjectsPath;
            string fileConfig = Path.Combine(currentDirectory, "Srv01.xml");
            try
            {
                MainSolution.Xmlconfig xmlconfig = new MainSolution.Xmlconfig(fileConfig, true);

                // Only this one key is written to the new file; it gives the loaders a readable
                // ServiceStatus entry the next time they open the file.
                xmlconfig.Settings["ServiceStatus"].Value = "None";

                xmlconfig.Save(fileConfig);
                return true;
            }
            catch (Exception ex)
            {
                string s = string.Format("SaveServiceStatus error:\n{0}", ex.Message);
                // Unlike most methods here, which only log errors, this one shows the error to the
                // user in a message box before returning false.
                MessageBox.Show(s);
                return false;
            }

        }
        private bool LoadServiceStatus()
        {
            // False is the result for a missing key, an unreadable file or a value that does not
            // match.
            bool b = false;
            string currentDirectory;

            currentDirectory = GlobalVar.default_ProjectsPath;

            string fileConfig = System.IO.Path.Combine(currentDirectory, "Srv01.xml");


            try
            {
                MainSolution.Xmlconfig xmlconfig = new MainSolution.Xmlconfig(fileConfig, false);
                // Reads the same ServiceStatus key as LoadDebugStatus but compares it with a
                // different string, so the two loaders can be true for different stored values.
                b = (xmlconfig.Settings["ServiceStatus"].Value == "<SERVICE_STATUS_PASSWORD>");
            }
            catch (Exception)
            {
                // The file is read again only once the default has been saved. The retry result
                // is discarded, so the call still returns false after a failed read.
                if (SaveServiceStatus())
                    LoadServiceStatus();
            }
            return b;
        }
        /// <summary>
        /// The combo is passed by ref, but only its properties are set; the caller's reference is
        /// not replaced.
        /// </summary>
        public void CaricaTutteAntenne(ref ComboBox comboAnt)
        {
            try
            {
                // The using block disposes the data-access object even when the query throws and
                // control moves to the catch.
                using (DataAccessLayer.DALUtility dal = new DataAccessLayer.DALUtility())
                {
                    // The database path comes from the entry selected by _idxDBlist in DBlist; the
                    // query returns the antenna id as ID plus its code, and a translated "- SELECT
                    // -" text is passed along with it.
                    comboAnt.DataSource = dal.GetValuesForComboSQLite(GlobalVar.DBlist[GlobalVar._idxDBlist]._path,
                                                                                                "SELECT idAntenna AS ID, codAntenna FROM tblAntenne", true, Traduci("- SELECT -", "msg_0077"));
                    // If the database fails to load, the combo keeps its previous data source and
                    // the error is only logged.
                    MainSolution.GlobalVar.SetMembersCombo(comboAnt);

                }
            }
            catch (Exception ex)
            {
                // The log entry carries the method name, the message and the stack trace under the
                // "Main" category.
                string _esito = "fMain (CaricaTutteAntenne): " + ex.Message + "\n" + ex.StackTrace;
                Log(_esito, "Main");
                return;
            }
        }
        /// <summary>
        /// Returns 0 unless an antenna is selected and the antenna factor is enabled; otherwise it
        /// does a piecewise linear lookup of AntOffset_Y against AntOffset_X, which must be in
        /// ascending order and no longer than AntOffset_Y.
        /// </summary>
        private double CalculateAntennaFactor(long freq)
        {
            double adNew = 0.0d;
            if (MainSolution.GlobalVar.IDantennaSelected > 0 && MainSolution.GlobalVar.EnableAntennaFact)
            {
                int j = 0;
                // The loop stops at the first point whose frequency is above freq, so j ends as
                // the index of the upper neighbour, or as Length when freq is at or past the last
                // point.
                for (j = 0; j < MainSolution.GlobalVar.AntOffset_X.Length; j++)
                {
                    if (freq < MainSolution.GlobalVar.AntOffset_X[j])
                    {
                        break;
                    }
                }
                // For example, with X = {100, 200} and Y = {10, 20}, freq 150 gives j = 1 and 10 +
                // (50 * 10 / 100) = 15, while freq 250 gives j = 2 = Length and returns 20.
                if (j > 0)
                {
                    // At or past the last point the last Y value is held flat. In the
                    // interpolating branch X[j-1] <= freq < X[j] holds, so the divisor is above
                    // zero even when X has repeated values.
                    if (j == MainSolution.GlobalVar.AntOffset_X.Length)
                        adNew = MainSolution.GlobalVar.AntOffset_Y[j - 1];
                    else
                        adNew = MainSolution.GlobalVar.AntOffset_Y[j - 1] + (((double)freq - MainSolution.GlobalVar.AntOffset_X[j - 1]) * (MainSolution.GlobalVar.AntOffset_Y[j] - MainSolution.GlobalVar.AntOffset_Y[j - 1]) / (MainSolution.GlobalVar.AntOffset_X[j] - MainSolution.GlobalVar.AntOffset_X[j - 1]));
                }
                else
                {
                    // Below the first point (j == 0) the first Y value is used, for example 10 for
                    // freq 50 in the example above; with empty arrays j is 0 and Length is 0, so
                    // the result stays 0.
                    if (j < MainSolution.GlobalVar.AntOffset_X.Length)
                        adNew = MainSolution.GlobalVar.AntOffset_Y[j];
                }
            }
            return adNew;
        }
        /// <summary>
        /// pulisce la mappa
        /// </summary>
        public void ClearInterfaceProject()
        {
            // No map control means nothing to clear.
            if (uc_Mp != null)
                uc_Mp.ClearMap();
        }

        /// <summary>
        /// Modifica il POWER a seconda del CpMode
        /// </summary>
        private void CalculateCPpowerGrid(float[] powerCh, int counterSubreceiver)
        {
            try
            {
                // Each element of powerCh is one channel, and the same index is used in
                // GlobalPowerValues.
                int lenCPtab = powerCh.Length;
                //qui si lavora sui valori del buffer del powergrid
                if (GlobalPowerValues == null) return;
                // The buffers only grow: a longer frame replaces GlobalPowerValues, VectorErr and
                // the plotter's PowerValues with new arrays before InitGlobalPower runs, while a
                // shorter frame leaves the extra old elements untouched.
                if (GlobalPowerValues.Length < lenCPtab)
                {
                    if (uc_M != null)
                        uc_M.plotter_scan.PowerValues = new float[lenCPtab];
                    GlobalPowerValues = new float[lenCPtab];
                    VectorErr = new float[lenCPtab];
                    InitGlobalPower();
                }
                // Each channel is updated on its own according to the chosen CP mode; a mode not
                // listed in the switch leaves the buffer unchanged.
                for (int i = 0; i < lenCPtab; i++)
                {
                    switch (GlobalVar.CP_ModeType)
                    {
                        // MaxHold keeps the highest value seen, so no empty-value check is needed:
                        // any reading above -200 replaces it.
                        case CP_Mode.MaxHold:
                            if (powerCh[i] > GlobalPowerValues[i])
                            {
                                GlobalPowerValues[i] = powerCh[i];
                            }
                            break;
                        // -200 marks an empty slot, so the first sample is copied as is. After
                        // that, Stnd is an exponential average with weight 1/8; for example, old
                        // -80 and new -72 give (-560 - 72) / 8 = -79.
                        case CP_Mode.Stnd:
                            if (GlobalPowerValues[i] == -200d)
                            {
                                GlobalPowerValues[i] = powerCh[i];
                            }
                            else
                            {
                                GlobalPowerValues[i] = (GlobalPowerValues[i] * 7 + powerCh[i]) / 8;
                            }

                            break;
                        // Fast gives the new sample half the weight; for example, -80 and -72 give
                        // -76.
                        case CP_Mode.Fast:
                            if (GlobalPowerValues[i] == -200d)
                            {
                                GlobalPowerValues[i] = powerCh[i];
                            }
                            else
                            {
                                GlobalPowerValues[i] = ((GlobalPowerValues[i] + powerCh[i]) / 2);
                            }
                            break;

                        // Slow uses weight 1/16; for example, -80 and -72 give (-1200 - 72) / 16 =
                        // -79.5.
                        case CP_Mode.Slow:
                            if (GlobalPowerValues[i] == -200d)
                            {
                                GlobalPowerValues[i] = powerCh[i];

                            }
                            else
                            {

                                GlobalPowerValues[i] = ((GlobalPowerValues[i] * 15 + powerCh[i]) / 16);

                            }
                            break;

                    }
                }
                // Sub-receiver statistics are collected only while a sub-receiver scan is both
                // selected and running.
                if (ScansioneSubReceiver && SubReceiverOnProgress)
                {
                    // With the trigger disabled for this sub-receiver, every frame goes into the
                    // statistics.
                    if (!GlobalVar.SubReciverUi.TrigEnable[counterSubreceiver])
                    {
                        SaveSubCP(powerCh);
                    }
                    else
                    {
                        // Once the trigger has fired, each later frame is saved until
                        // SubReceiverTrigStarted is cleared.
                        if (SubReceiverTrigStarted)
                        {
                            SaveSubCP(powerCh);
                        }
                        else
                        {
                            // Only the centre bin (index Length / 2) is compared with the trigger
                            // level, and the frame that fires the trigger is not itself saved.
                            if (powerCh[powerCh.Length / 2] >= GlobalVar.SubReciverUi.TrigValue[counterSubreceiver])
                            {
                                SubReceiverTrigStarted = true;
                                // The old stopwatch is stopped and reset before a new one replaces
                                // it, so the timer for this sub-receiver counts from the moment
                                // the trigger fired.
                                GlobalVar.TimerSubReceiver[counterSubreceiver].Stop();
                                GlobalVar.TimerSubReceiver[counterSubreceiver].Reset();
                                GlobalVar.TimerSubReceiver[counterSubreceiver] = new System.Diagnostics.Stopwatch();
                                GlobalVar.TimerSubReceiver[counterSubreceiver].Start();
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                string s = "fMain (CalculateCPpowerGrid): " + ex.Message + "\n" + ex.StackTrace;
                Log(s, "Main");
            }
        }
        private void SaveSubCP(float[] powerCh)
        {
            // Only the centre bin feeds the statistics; for a 5-element frame that is index 2.
            // CPsub is indexed by the class member counterSubreceiver, not by a parameter.
            int middlePoint = powerCh.Length / 2;

            // countcp counts every saved frame, including the first, so it can be used with the
            // running sum in CPavg.
            GlobalVar.CPsub[counterSubreceiver].countcp++;
            // CPavg is a running sum, not an average: -200 marks it as empty, so the first value
            // is copied, and later values are added; for example, -70 then -72 gives -142.
            if (GlobalVar.CPsub[counterSubreceiver].CPavg == -200d)
                GlobalVar.CPsub[counterSubreceiver].CPavg = powerCh[middlePoint];
            else
                GlobalVar.CPsub[counterSubreceiver].CPavg = GlobalVar.CPsub[counterSubreceiver].CPavg + powerCh[middlePoint];

            // CPavg2, CPavg8, CPavg16 and CPavg32 are exponential averages with weights 1/2, 1/8,
            // 1/16 and 1/32, each starting from the first sample.
            if (GlobalVar.CPsub[counterSubreceiver].CPavg2 == -200d)
                GlobalVar.CPsub[counterSubreceiver].CPavg2 = powerCh[middlePoint];
            else
                GlobalVar.CPsub[counterSubreceiver].CPavg2 = (GlobalVar.CPsub[counterSubreceiver].CPavg2 + powerCh[middlePoint]) / 2;

            if (GlobalVar.CPsub[counterSubreceiver].CPavg8 == -200d)
                GlobalVar.CPsub[counterSubreceiver].CPavg8 = powerCh[middlePoint];
            else
                GlobalVar.CPsub[counterSubreceiver].CPavg8 = (GlobalVar.CPsub[counterSubreceiver].CPavg8 * 7 + powerCh[middlePoint]) / 8;

            if (GlobalVar.CPsub[counterSubreceiver].CPavg16 == -200d)
                GlobalVar.CPsub[counterSubreceiver].CPavg16 = powerCh[middlePoint];
            else
                GlobalVar.CPsub[counterSubreceiver].CPavg16 = (GlobalVar.CPsub[counterSubreceiver].CPavg16 * 15 + powerCh[middlePoint]) / 16;

            if (GlobalVar.CPsub[counterSubreceiver].CPavg32 == -200d)
                GlobalVar.CPsub[counterSubreceiver].CPavg32 = powerCh[middlePoint];
            else
                GlobalVar.CPsub[counterSubreceiver].CPavg32 = (GlobalVar.CPsub[counterSubreceiver].CPavg32 * 31 + powerCh[middlePoint]) / 32;

            // Max and min also treat -200 as empty, so the first sample sets both, and later
            // samples only widen the range.
            if (GlobalVar.CPsub[counterSubreceiver].CPmax == -200d)
                GlobalVar.CPsub[counterSubreceiver].CPmax = powerCh[middlePoint];
            else if (powerCh[middlePoint] > GlobalVar.CPsub[counterSubreceiver].CPmax)
                GlobalVar.CPsub[counterSubreceiver].CPmax = powerCh[middlePoint];

            if (GlobalVar.CPsub[counterSubreceiver].CPmin == -200d)
                GlobalVar.CPsub[counterSubreceiver].CPmin = powerCh[middlePoint];
            else if (powerCh[middlePoint] < GlobalVar.CPsub[counterSubreceiver].CPmin)
                GlobalVar.CPsub[counterSubreceiver].CPmin = powerCh[middlePoint];
        }
        /// <summary>
        /// Builds npower + 1 plot X coordinates for the channel edges around the centre frequency,
        /// in MHz. npower must be at least 1, because with 0 the centre index becomes -1 and the
        /// exception is only logged.
        /// </summary>
        private void CalculateCPlinePoint(int npower)
        {
            try
            {
                if (uc_M == null)
                    return;
                int lenCPtab = npower + 1;
                uc_M.plotter_scan.CoordXPowerVal = new double[lenCPtab];
                int step = MainSolution.GlobalVar.FilterBwPresetStep[MainSolution.GlobalVar.BwFilterIdx.UiVal];
                // step / 2 is integer division before the scaling to MHz; for example, a step of
                // 25000 gives 12500, which is 0.0125 MHz.
                double startFreqDLL = step / 2 * 0.000001;
                double colStartCoordX = MainSolution.GlobalVar.CenterFreqManual.UiVal - startFreqDLL;
                double colStopCoordX = MainSolution.GlobalVar.CenterFreqManual.UiVal + startFreqDLL;
                // If either edge of the centre channel maps to a negative coordinate, the
                // half-width switches to half of the hardware span.
                if (uc_M.CalcCoordXFromFreq(colStartCoordX) < 0 || uc_M.CalcCoordXFromFreq(colStopCoordX) < 0)
                {
                    startFreqDLL = MainSolution.GlobalVar.GloabalSpan.HwVal / 2d * 0.000001;
                    colStartCoordX = MainSolution.GlobalVar.CenterFreqManual.UiVal - startFreqDLL;
                    colStopCoordX = MainSolution.GlobalVar.CenterFreqManual.UiVal + startFreqDLL;
                }
                // The two centre edges go to indices len/2 - 1 and len/2, and each is written only
                // when its coordinate is positive, otherwise it stays 0.
                if (uc_M.CalcCoordXFromFreq(colStartCoordX) > 0)
                {
                    uc_M.plotter_scan.CoordXPowerVal[lenCPtab / 2 - 1] = uc_M.CalcCoordXFromFreq(colStartCoordX);
                }
                if (uc_M.CalcCoordXFromFreq(colStopCoordX) > 0)
                {
                    uc_M.plotter_scan.CoordXPowerVal[lenCPtab / 2] = uc_M.CalcCoordXFromFreq(colStopCoordX);
                }
                // Walks outward one step at a time from each centre edge; for example, npower 4,
                // centre 390 and step 25000 give edges 389.9625, 389.9875, 390.0125, 390.0375 and
                // 390.0625 at indices 0 to 4.
                int i = (lenCPtab / 2) - 1;
                double freq = colStartCoordX;
                for (int j = i - 1; j >= 0; j--)
                {
                    freq -= (double)step * 0.000001;
                    uc_M.plotter_scan.CoordXPowerVal[j] = uc_M.CalcCoordXFromFreq(freq);
                }
                i = (lenCPtab / 2) + 1;
                freq = colStopCoordX;
                for (int j = i; j < lenCPtab; j++)
                {
                    freq += (double)step * 0.000001;
                    uc_M.plotter_scan.CoordXPowerVal[j] = uc_M.CalcCoordXFromFreq(freq);
                }
            }
            catch (Exception ex)
            {
                string s = "fMain (CalculateCPlinePoint): " + ex.Message + "\n" + ex.StackTrace;
                Log(s, "Main");
            }
        }
        private void CalculateCoordTendina()
        {
            try
            {
                if (uc_A == null)
                    return;
                // The shaded band is one filter step wide, centred on the first tuning frequency,
                // which is converted from Hz to MHz; for example, 390000000 with a step of 25000
                // gives 389.9875 to 390.0125.
                int step = MainSolution.GlobalVar.FilterBwPresetStep[MainSolution.GlobalVar.BwFilterIdx.UiVal];
                double startFreqDLLA = step / 2 * 0.000001; //  RBW tetra 
                double freqMisuraA = MainSolution.GlobalVar.tetraFormInfoHw.tuningFreq[0] * 0.000001;
                double colStartCoordA = freqMisuraA - startFreqDLLA;
                double colStopCoordA = freqMisuraA + startFreqDLLA;
                // Math.Abs turns a negative coordinate into a positive one before it is cast to
                // int for the plotter.
                uc_A.plotterSpectrum.CoordTendinaA = (int)Math.Abs(uc_A.CalcCoordXFromFreq(colStartCoordA));
                uc_A.plotterSpectrum.CoordTendinaB = (int)Math.Abs(uc_A.CalcCoordXFromFreq(colStopCoordA));
            }
            catch (Exception ex)
            {
                string s = "fMain (CalculateCoordTendina): " + ex.Message + "\n" + ex.StackTrace;
                Log(s, "Main");
            }
        }
        /// <summary>
        /// Same edge layout as CalculateCPlinePoint, but written to the spectrum plotter of uc_A;
        /// the same index rules and the npower &gt;= 1 requirement apply.
        /// </summary>
        private void CalculateCPlinePointA(int npower)
        {
            try
            {
                if (uc_A == null)
                    return;
                int lenCPtab = npower + 1;
                uc_A.plotterSpectrum.CoordXPowerVal = new double[lenCPtab];
                int step = MainSolution.GlobalVar.FilterBwPresetStep[MainSolution.GlobalVar.BwFilterIdx.UiVal];
                double startFreqDLL = step / 2 * 0.000001;
                double colStartCoordX = MainSolution.GlobalVar.CenterFreqManual.UiVal - startFreqDLL;
                double colStopCoordX = MainSolution.GlobalVar.CenterFreqManual.UiVal + startFreqDLL;
                if (uc_A.CalcCoordXFromFreq(colStartCoordX) < 0 || uc_A.CalcCoordXFromFreq(colStopCoordX) < 0)
                {
                    startFreqDLL = MainSolution.GlobalVar.GloabalSpan.HwVal / 2d * 0.000001;
                    colStartCoordX = MainSolution.GlobalVar.CenterFreqManual.UiVal - startFreqDLL;
                    colStopCoordX = MainSolution.GlobalVar.CenterFreqManual.UiVal + startFreqDLL;
                }
                if (uc_A.CalcCoordXFromFreq(colStartCoordX) > 0)
                {
                    uc_A.plotterSpectrum.CoordXPowerVal[lenCPtab / 2 - 1] = uc_A.CalcCoordXFromFreq(colStartCoordX);
                }
                if (uc_A.CalcCoordXFromFreq(colStopCoordX) > 0)
                {
                    uc_A.plotterSpectrum.CoordXPowerVal[lenCPtab / 2] = uc_A.CalcCoordXFromFreq(colStopCoordX);
                }
                int i = (lenCPtab / 2) - 1;
                double freq = colStartCoordX;
                for (int j = i - 1; j >= 0; j--)
                {
                    freq -= (double)step * 0.000001;
                    uc_A.plotterSpectrum.CoordXPowerVal[j] = uc_A.CalcCoordXFromFreq(freq);
                }
                i = (lenCPtab / 2) + 1;
                freq = colStopCoordX;
                for (int j = i; j < lenCPtab; j++)
                {
                    freq += (double)step * 0.000001;
                    uc_A.plotterSpectrum.CoordXPowerVal[j] = uc_A.CalcCoordXFromFreq(freq);
                }
            }
            catch (Exception ex)
            {
                string s = "fMain (CalculateCPlinePoint): " + ex.Message + "\n" + ex.StackTrace;
                Log(s, "Main");
            }
        }
        /// <summary>
        /// Works out the first and last channel numbers covered by lenCPtab channels around the
        /// centre. This is done only for a 25 kHz step; any other step clears the labels and sets
        /// both channels to 0.
        /// </summary>
        private void CalculateChStart_ChStop(int lenCPtab)
        {
            try
            {
                int stepCh = MainSolution.GlobalVar.FilterBwPresetStep[MainSolution.GlobalVar.BwFilterIdx.UiVal];
                if (stepCh == 25000)
                {
                    // lenCPtab / 2 is integer division; for example, 21 channels at 25000 give 10
                    // * 25000 = 250000 Hz, or 0.25 MHz, so a centre of 390 gives 389.75 and
                    // 390.25.
                    double FreqChStart = MainSolution.GlobalVar.CenterFreqManual.UiVal - (lenCPtab / 2 * stepCh * 0.000001);
                    // A channel number is worked out only for edges in the range 300 to below 400
                    // MHz; outside it the label is emptied and the channel is stored as 0.
                    if (FreqChStart >= 300 && FreqChStart < 400)
                    {
                        MainSolution.GlobalVar.TetraChannelStart.UiVal = MainSolution.GlobalVar.CalculateChannel(FreqChStart);
                        if (uc_M != null) uc_M.lblCHstart.Text = Convert.ToString(MainSolution.GlobalVar.TetraChannelStart.UiVal);
                    }
                    else
                    {
                        if (uc_M != null) uc_M.lblCHstart.Text = "";
                        MainSolution.GlobalVar.TetraChannelStart.UiVal = 0;
                    }
                    // The variable is reused for the upper edge, which gets the same range check
                    // as the lower one.
                    FreqChStart = MainSolution.GlobalVar.CenterFreqManual.UiVal + (lenCPtab / 2 * stepCh * 0.000001);
                    if (FreqChStart >= 300 && FreqChStart < 400)
                    {
                        MainSolution.GlobalVar.TetraChannelStop.UiVal = MainSolution.GlobalVar.CalculateChannel(FreqChStart);
                        if (uc_M != null) uc_M.lblCHstop.Text = Convert.ToString(MainSolution.GlobalVar.TetraChannelStop.UiVal);
                    }
                    else
                    {
                        if (uc_M != null) uc_M.lblCHstop.Text = "";
                        MainSolution.GlobalVar.TetraChannelStop.UiVal = 0;
                    }
                }
                else
                {
                    if (uc_M != null) uc_M.lblCHstop.Text = "";
                    if (uc_M != null) uc_M.lblCHstart.Text = "";
                    MainSolution.GlobalVar.TetraChannelStart.UiVal = 0;
                    MainSolution.GlobalVar.TetraChannelStop.UiVal = 0;
                }

            }
            catch (Exception ex)
            {
                string s = "fMain (CalculateChStart_ChStop): " + ex.Message + "\n" + ex.StackTrace;
                Log(s, "Main");
            }
        }
        /// <summary>
        /// Applies loaded settings to the display in order: units, span index, centre frequency and
        /// channel, span, then the span limit and start/stop values derived from the centre. Any
        /// exception stops the remaining steps and is logged.
        /// </summary>
        private void InitGraphicFromSettingFile()
        {
            try
            {
                ViewFormat();
                // The returned index is not used; only the SpanListIdx update made inside the call
                // matters here.
                FoundSpanListIdx();
                SetFreqCenterFormCb(MainSolution.GlobalVar.FormatCenterFreq(MainSolution.GlobalVar.CenterFreqManual.UiVal), false, false);
                SetChannelCenterForm(MainSolution.GlobalVar.CalculateChannel(MainSolution.GlobalVar.CenterFreqManual.UiVal));
                SetSpanFormCb(MainSolution.GlobalVar.GloabalSpan.UiVal.ToString(), false);
                //Analizza lo span se > di quello consentito riduce lo span portando a -3 il parametro della LIB dll
                MainSolution.GlobalVar.CheckSpanDLL();


                // Only trace index 0 is converted, matching CheckTraces, which acts only on the
                // first trace.
                MainSolution.GlobalVar.ConvertCh_to_Freq(0); //modifica per ora solo trace A

                MainSolution.GlobalVar.CheckStartStop_daCenter();

                // The label flags only request a refresh; setting them does not redraw anything
                // here.
                if (uc_M != null)
                {
                    //color map power
                    uc_M.LoadColorCP();
                    //enable scan e polar
                    updatePlotlbl = true;
                }
                if (uc_A != null)
                {
                    //color map power
                    uc_A.LoadColorCP();
                    //enable scan e polar
                    updatePlotlbl_A = true;
                }

            }
            catch (Exception ex)
            {
                string s = "fMain (InitGraphicFromSettingFile): " + ex.Message + "\n" + ex.StackTrace;
                Log(s, "Main");
            }
        }
        /// <summary>
        /// Al avvio del sistema legge la freq center e lo span per il player
        /// si copida del normal init .. ma con bchReloadDSPlib = true;
        /// </summary>
        public void InitSwPlayFile()
        {
            //  leggo  CenterFreq e Span del Playfile
            UInt64 CurCenterFreqPlayfile = 0;
            int appSpan = 0;          // read           

            // A centre frequency of 0 after the call is taken to mean no play file, and the
            // acquisition mode is set to 0.
            CmdGetFileCenterFrequencyAndSpan(ref CurCenterFreqPlayfile, ref appSpan);
            if (CurCenterFreqPlayfile != 0)
            {
                // A play file sets the reload and sweep-table flags before the acquisition mode is
                // switched to 1.
                GlobalVar.ReloadDSPlib = true;
                GlobalVar.ForceSendSweepTable = true;
                Thread.Sleep(1);
                GlobalVar.dllAcquisitionMode.UiVal = 1;
            }
            else
            {
                GlobalVar.dllAcquisitionMode.UiVal = 0;
            }
        }
        /// <summary>
        /// funzione che carica la center freq e lo span dal player (contenuto nella dll)
        /// </summary>
        public void GetPlayFileCfAndSpan()
        {
            //  leggo  CenterFreq e Span del Playfile
            UInt64 CurCenterFreqPlayfile = 0;
            int appSpan = 0;          // read           

            // The centre frequency comes back in Hz and is stored in MHz; for example, 433920000
            // becomes 433.92.
            CmdGetFileCenterFrequencyAndSpan(ref CurCenterFreqPlayfile, ref appSpan);
            if (CurCenterFreqPlayfile != 0)
            {
                GlobalVar.CenterFreqManual.UiVal = CurCenterFreqPlayfile / 1000000.0;
                // When the current span is at least the file's span, it is set to the fixed value
                // 150000 rather than to appSpan; nothing changes when no file centre was read.
                if (GlobalVar.GloabalSpan.UiVal >= appSpan)
                {
                    GlobalVar.GloabalSpan.UiVal = 150000;
                }
            }
        }
        /// <summary>
        /// Trova l'indice dello span
        /// </summary>
        /// <returns>se -1 nessuno spa impostato</returns>
        private int FoundSpanListIdx()
        {
            int idx = -1;
            // Picks the first list entry whose value times 1000 reaches the current span, which is
            // the smallest one when the list is ascending; for example, list {10, 100, 1000} and
            // span 50000 give index 1.
            for (int i = 0; i < GlobalVar.SpanDefaultList.Length; i++)
            {
                if (GlobalVar.GloabalSpan.UiVal <= GlobalVar.SpanDefaultList[i] * 1000)
                {
                    GlobalVar.SpanListIdx.UiVal = i;
                    idx = i;
                    break;
                }
            }
            // With a span larger than every entry the result is -1 and SpanListIdx keeps its
            // previous value.
            return idx;
        }
        /// <summary>
        /// setta formato in dbm oppure antenna factor
        /// </summary>
        private void ViewFormat()
        {
            // dBm takes priority over the antenna-factor setting, which only chooses between the
            // two dBuV units when dBm is off.
            if (GlobalVar.Units_dBm)
            {
                MainSolution.GlobalVar.TracePwrUnitsOCTA = MainSolution.TracePwrUnits.dBm; //modifica per ora solo trace A
            }
            else
            {
                if (MainSolution.GlobalVar.EnableAntennaFact)
                {
                    MainSolution.GlobalVar.TracePwrUnitsOCTA = MainSolution.TracePwrUnits.dBuV;           //modifica per ora solo trace A
                }
                else
                {
                    MainSolution.GlobalVar.TracePwrUnitsOCTA = MainSolution.TracePwrUnits.dBuV_A;          //modifica per ora solo trace A
                }
            }
        }
        /// <summary>
        /// Load the settings from the appSettings of the exe config file "DralaDex.exe.config"
        /// </summary>
        public void SwConfigLoad()
        {
            // All keys are read in one try block, so a value that fails to convert stops every key
            // after it from loading and leaves those globals as they were.
            try
            {
                GlobalVar.panelMnuXDim = Convert.ToInt16(GlobalVar.GetAppValue("panelMnuSize", MainSolution.GlobalVar.eParamType.STRING_TYPE, wAppButton.ToString()));
                GlobalVar.fMainMaximized = Convert.ToBoolean(GlobalVar.GetAppValue("fMainMaximized", MainSolution.GlobalVar.eParamType.BOOL_TYPE, ""));
                // Convert.ToInt16 throws for text that is not a number or is outside ±32767, which
                // ends the load as described above.
                GlobalVar.TimerInterval = Convert.ToInt16(GlobalVar.GetAppValue("TimerInterval", MainSolution.GlobalVar.eParamType.STRING_TYPE, "500"));
                // Only negative values are replaced with 1000; a value of 0 is kept.
                if (GlobalVar.TimerInterval < 0)
                {
                    GlobalVar.TimerInterval = 1000;
                }
                GlobalVar.idLanguage = Convert.ToInt16(GlobalVar.GetAppValue("Language", MainSolution.GlobalVar.eParamType.STRING_TYPE, "3"));
                GlobalVar.UIResfreshTime.UiVal = (int)Convert.ToInt16(GlobalVar.GetAppValue("RefreshTime", MainSolution.GlobalVar.eParamType.STRING_TYPE, "40"));  // 
                GlobalVar.SwapMode = Convert.ToBoolean(GlobalVar.GetAppValue("SwapMode", MainSolution.GlobalVar.eParamType.BOOL_TYPE, ""));
                //WISYcamera
                GlobalVar.cfgUseCamera = Convert.ToBoolean(GlobalVar.GetAppValue("USEcamera", MainSolution.GlobalVar.eParamType.BOOL_TYPE, ""));
                GlobalVar.cfgCameraIpAddress = GlobalVar.GetAppValue("IPcamera", MainSolution.GlobalVar.eParamType.INT_TYPE, "");
            }
            catch (Exception ex)
            {
                string s = "fMain (SwConfigLoad): " + ex.Message + "\n" + ex.StackTrace;
                Log(s, "Main");
            }
        }
        /// <summary>
        /// Save the settings to the appSettings of the exe config file "DralaDex.exe.config"
        /// </summary>
        public void SwConfigSave()
        {
            // All keys are written in one try block, so the first failing write skips the rest and
            // is only logged.
            try
            {
                GlobalVar.SetAppValue("panelMnuSize", GlobalVar.panelMnuXDim.ToString());
                GlobalVar.SetAppValue("fMainMaximized", GlobalVar.fMainMaximized.ToString());
                GlobalVar.SetAppValue("TimerInterval", GlobalVar.TimerInterval.ToString());
                GlobalVar.SetAppValue("Language", GlobalVar.idLanguage.ToString());
                GlobalVar.SetAppValue("RefreshTime", GlobalVar.UIResfreshTime.UiVal.ToString());
                GlobalVar.SetAppValue("SweepPoint", GlobalVar.SweepPointN.UiVal.ToString());
                GlobalVar.SetAppValue("SwapMode", GlobalVar.SwapMode.ToString());

                GlobalVar.SetAppValue("USEcamera", GlobalVar.cfgUseCamera.ToString());
                GlobalVar.SetAppValue("IPcamera", GlobalVar.cfgCameraIpAddress);
            }
            catch (Exception ex)
            {
                string s = "fMain (SwConfigSave): " + ex.Message + "\n" + ex.StackTrace;
                Log(s, "Main");
            }
        }
        /// <summary>
        /// Imposta la stringa da salvare nel db riguardante la lista dei livelli IHC e relativo colore
        /// </summary>
        private string SetValue_IHC_sogliaMap(int idxColor, int idxLimit)
        {
            // The result has the form "limit|R,G,B"; for example, limit -80 with colour (255, 0,
            // 0) gives "-80|255,0,0".
            string levelData = "";
            try
            {
                levelData = GlobalVar.IHC_sogliaMap[idxLimit].UiVal.ToString() + "|" +
                    GlobalVar.IHC_ColorMap[idxColor].R.ToString() + ",";
                levelData += GlobalVar.IHC_ColorMap[idxColor].G.ToString() + "," + GlobalVar.IHC_ColorMap[idxColor].B.ToString();
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, so an out-of-range index reaches the
                // caller.
                throw;
            }
            return levelData;
        }
        /// <summary>
        /// Restituisce la stringa per il report IHC
        /// </summary>
        private string SetValue_IHC_sogliaMapReport()
        {
            // Builds entries of the form "LevN=limit;R,G,B" joined by "|", one per threshold.
            // IHC_ColorMap needs at least one entry per threshold, or the rethrown index error
            // reaches the caller.
            string levelData = "";
            int counter = 1;
            int limitVal = 0;
            try
            {
                foreach (IntParameter par in GlobalVar.IHC_sogliaMap)
                {
                    levelData += "Lev" + counter.ToString();
                    levelData += "=";
                    levelData += par.UiVal.ToString();
                    levelData += ";";
                    levelData += GlobalVar.IHC_ColorMap[counter - 1].R.ToString() + "," + GlobalVar.IHC_ColorMap[counter - 1].G.ToString() + "," + GlobalVar.IHC_ColorMap[counter - 1].B.ToString();
                    levelData += "|";
                    limitVal = par.UiVal;
                    counter++;
                }
                // A final level repeats the last limit with the next colour; for example, limits
                // -90 and -70 with three colours end with "Lev3=-70;" and the third colour. If
                // there are no thresholds, this gives "Lev1=0" with the first colour.
                if (GlobalVar.IHC_ColorMap.Length > 1)
                {
                    levelData += "Lev" + counter + "=" + limitVal.ToString();
                    levelData += ";";
                    levelData += GlobalVar.IHC_ColorMap[counter - 1].R.ToString() + "," + GlobalVar.IHC_ColorMap[counter - 1].G.ToString() + "," + GlobalVar.IHC_ColorMap[counter - 1].B.ToString();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return levelData;
        }
        private string ConvertBoolTostring(bool v)
        {
            // Booleans are written as "1" or "0" in the setup string.
            return (v) ? "1" : "0";
        }
        /// <summary>
        /// crea la stringa per impostare l'evento di CP
        /// </summary>
        private string CalculateSetupEvent()
        {
            // Produces fields of the form "key:value;" in the order A, N, M, R, T, L, S, P and E.
            string strSetupEvent, s;
            //A:30;S:2;R:1;N:0;L:250;T:50

            strSetupEvent = "";
            strSetupEvent += "A:" + GlobalVar.TimeoutSweepMode.UiVal.ToString() + ";";
            strSetupEvent += "N:" + ConvertBoolTostring(GlobalVar.NeighboursSearch) +";";
            strSetupEvent += "M:" + ConvertBoolTostring(GlobalVar.MultiLAC) + ";";
            // R is 0 only for Mean; every other sweep mode is sent as 1.
            if (GlobalVar.ModeSweepSearch == MainSolution.Sweep_Mode.Mean)
                s = "0";
            else
                s = "1";
            strSetupEvent += "R:" + s + ";";
            // The threshold is scaled by 100 and then truncated toward zero by the int cast; for
            // example, 0.257 becomes 25.
            int i = (int)(GlobalVar.SogliaSweepMode.UiVal * 100);
            strSetupEvent += "T:" + i + ";";
            // ListaSweepCH must not be null. Colons, semicolons and spaces are turned into commas,
            // so "100;200 300" becomes "100,200,300" and cannot break the field separators.
            s = GlobalVar.ListaSweepCH;
            s = s.Replace(':', ',');
            s = s.Replace(';', ',');
            s = s.Replace(' ', ',');
            strSetupEvent += "L:" + s + ";";
            strSetupEvent += "S:" + GlobalVar.CP_Time.UiVal.ToString() + ";";
            // P carries the CP mode as its integer enum value.
            i = (int)GlobalVar.CP_ModeType;
            strSetupEvent += "P:" + i.ToString() + ";";
            // The E field ends with a newline before its closing semicolon.
            if (GlobalVar.EnableAntennaFact)
                strSetupEvent += "E:1\n;";
            else
                strSetupEvent += "E:0\n;";
            return strSetupEvent;
        }
    }
}
