/*
 * Reports hardware status on the status strip from any thread, loads device information, starts
 * and stops the worker thread behind the thread indicator label, keeps UI-side and hardware-side
 * copies of sweep settings in step, sizes per-receiver arrays and sends the sweep table.
 * CheckHwVariables and UpdateHwVariables form a pair: the first reports whether any setting's
 * UiVal differs from its HwVal, and the second copies each UiVal across so the first returns false
 * until the UI changes again. InitVar_MAXRX must run before NextSweepPoints, because
 * NextSweepPoints writes into the arrays it allocates. StopVnaThread clears the RunVnaThread flag
 * that StartVnaThread sets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using MainSolution;
using System.Drawing;
using System.IO;

using System.Threading;
using System.Drawing.Imaging;

using System.Xml.Serialization;


namespace DralaDex
{
    public partial class fMain : Form
    {
        /// <summary>
        /// Colors the text by retval: zero appends ": OK" in green, negative appends ": ERROR" in
        /// red, and positive shows the text alone in black. For example, ("Init", -3) shows "Init:
        /// ERROR" in red.
        /// </summary>
        public void SetTStatusHw1Cb(string status_str, int retval)
        {
            // The check is made on the strip that owns tStatusHw. From another thread the method
            // calls itself again through Invoke with the same arguments.
            if (tStatusHw.GetCurrentParent().InvokeRequired)
            {
                var d = new SetTxtAndColorDbg(SetTStatusHw1Cb);
                // Any exception from Invoke, such as one raised once the form's handle is gone, is
                // discarded so the calling thread continues.
                try
                {
                    Invoke(d, new object[] { status_str, retval });
                }
                catch (Exception)
                {
                }
            }
            else
            {
                string status;
                if (retval == 0)
                {
                    status = status_str + ": OK";
                    SetTStatusHw(status);
                    tStatusHw.GetCurrentParent().ForeColor = Color.Green;
                }
                else if (retval < 0)
                {
                    status = status_str + ": ERROR";
                    SetTStatusHw(status);
                    tStatusHw.GetCurrentParent().ForeColor = Color.Red;
                }
                else
                {
                    status = status_str;
                    SetTStatusHw(status);
                    tStatusHw.GetCurrentParent().ForeColor = Color.Black;
                }
                // Repaints at once, so the new status shows even while the UI thread stays busy.
                tStatusHw.GetCurrentParent().Refresh();
            }
        }

        /// <summary>
        /// Returns a list holding DeviceInfoHw when it reports IsInitialized, and an empty list
        /// otherwise. msg receives the decoded status text, or the exception message on failure.
        /// </summary>
        List<DeviceInfoHwClass> LoadHW(ref string msg)
        {
            msg = "";
            List<DeviceInfoHwClass> hw_list = new List<DeviceInfoHwClass>();
            try
            {
                // DeviceInfoHw is filled through ref, and the returned status code is kept in
                // hwStatusForm1.
                hwStatusForm1 = CmdGetDeviceInfoHw(ref this.DeviceInfoHw);
                msg = DeviceInfoHw.DecodingDeviceInfoHwError(hwStatusForm1);
                if (hwStatusForm1 != 0)
                {
                }
                // Whether the list is filled depends on IsInitialized alone, not on the status
                // code. Add is the last step, so a SystemException always leaves the list empty.
                if (DeviceInfoHw.IsInitialized)
                {
                    DeviceInfoHwSmall.Name = DeviceInfoHw.Name;
                    DeviceInfoHwSmall.Company = DeviceInfoHw.Company;
                    DeviceInfoHwSmall.NameProduct = DeviceInfoHw.NameProduct;
                    DeviceInfoHwSmall.SerialNumber = DeviceInfoHw.SerialNumber;
                    CheckSettingsDirectory(DeviceInfoHw);
                    hw_list.Add(DeviceInfoHw);
                }
            }
            catch (System.SystemException se)
            {
                msg = se.Message;
                // Only SystemException is caught here; ErHW records that loading failed.
                ErHW = true;
            }

            return hw_list;
        }

        /// <summary>
        /// Each call creates a new Thread and replaces the stored reference. The flag is set before
        /// Start, so it is already true when the thread begins running.
        /// </summary>
        void StartVnaThread()
        {
            VnaThread = new Thread(VnaThreadLoop);
            GlobalVar.RunVnaThread = true;
            VnaThread.Start();
        }

        /// <summary>
        /// Clears the flag and waits 500 ms for the thread to end by itself. If it is still alive,
        /// it waits up to 100 ms more and then aborts it, so the calling thread can block for about
        /// 600 ms.
        /// </summary>
        public void StopVnaThread()
        {
            if (VnaThread != null)
            {
                GlobalVar.RunVnaThread = false;
                Thread.Sleep(500);
                if (VnaThread.IsAlive)
                {
                    VnaThread.Join(100);
                    VnaThread.Abort();
                }
                // The image shown so far is released once replaced, and with it its file.
                Image oldImage = StatusLabelThread.Image;
                // If the image file is missing, the label gets no image instead of an exception
                // from FromFile.
                if (File.Exists(Application.StartupPath + "\\Images\\redCircle.png"))
                {
                    StatusLabelThread.Image = Image.FromFile(Application.StartupPath + "\\Images\\redCircle.png");
                }
                else
                {
                    StatusLabelThread.Image = null;
                }
                oldImage?.Dispose();
                StatusLabelThread.Text = Traduci("THREAD STOPPED", "stl_0101");
                // The timer is kept off while the thread is stopped; a restart from the label
                // turns it back on.
                timer1.Enabled = false;
            }
        }

        /// <summary>
        /// Click on the thread label: stops the thread if it runs, restarts it if it was stopped.
        /// Only a thread started by StartHWcommunucation (hardware in use) can be restarted.
        /// </summary>
        private void StatusLabelThread_Click(object sender, EventArgs e)
        {
            try
            {
                // A null VnaThread means no thread was ever started, so the click does nothing.
                if (VnaThread == null || !GlobalVar.UseHW) return;
                if (VnaThread.IsAlive)
                {
                    StopVnaThread();
                }
                else
                {
                    StartVnaThread();
                    Image oldImage = StatusLabelThread.Image;
                    if (File.Exists(Application.StartupPath + "\\Images\\greenCircle.png"))
                        StatusLabelThread.Image = Image.FromFile(Application.StartupPath + "\\Images\\greenCircle.png");
                    else
                        StatusLabelThread.Image = null;
                    oldImage?.Dispose();
                    StatusLabelThread.Text = Traduci("THREAD STARTED", "stl_0100");
                    // The interval is read again on each restart, so a changed
                    // GlobalVar.TimerInterval applies from then on.
                    timer1.Interval = GlobalVar.TimerInterval;
                    timer1.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with their stack trace under "Main" and are not rethrown.
                string _esito = "fMain (StatusLabelThread_Click): " + ex.Message + "\n" + ex.StackTrace;
                Log(_esito, "Main");
            }
        }

        /// <summary>
        /// True when any listed setting differs between its UI and hardware copies, or when
        /// ForceSendSweepTable is set. For example, SweepPointN with UiVal 201 and HwVal 101 gives
        /// true. The fields here must match those copied in UpdateHwVariables, or the result stays
        /// true or misses changes.
        /// </summary>
        private bool CheckHwVariables()
        {
            return (GlobalVar.StartFrequencySweep.HwVal != GlobalVar.StartFrequencySweep.UiVal)
                    || (GlobalVar.StopFrequencySweep.HwVal != GlobalVar.StopFrequencySweep.UiVal)
                    || (GlobalVar.CenterFreqManual.HwVal != GlobalVar.CenterFreqManual.UiVal)
                    || (CwStopPointIdx.HwVal != CwStopPointIdx.UiVal)
                    || (GlobalVar.SweepPointN.HwVal != GlobalVar.SweepPointN.UiVal)
                    || (GlobalVar.BwFilterIdx.HwVal != GlobalVar.BwFilterIdx.UiVal)
                    || (GlobalVar.FilterBw.HwVal != GlobalVar.FilterBw.UiVal)
                    || (HWCalibMode != this.UICalibMode)
                    || (HwFpgaConfigHW != this.HwFpgaConfigUI)
                    || (GlobalVar.MaxFrequencySpan.HwVal != GlobalVar.MaxFrequencySpan.UiVal)
                    || (GlobalVar.GloabalSpan.HwVal != GlobalVar.GloabalSpan.UiVal)
                    || (GlobalVar.tuningTableIdx.HwVal != GlobalVar.tuningTableIdx.UiVal) //10/02/21
                    || (GlobalVar.tuningRowChanged.HwVal != GlobalVar.tuningRowChanged.UiVal) //10/02/21 inserito con HwVal
                    || (GlobalVar.pll1OpMode.HwVal != GlobalVar.pll1OpMode.UiVal)       //07/04/21
                    || (GlobalVar.CalibrationPll1Reference.HwVal != GlobalVar.CalibrationPll1Reference.UiVal)          //07/04/21
                    || (GlobalVar.ForceSendSweepTable);
        }

        private void UpdateHwVariables()
        {
            //portiamo su hw le variabili UI che non esistono nel hw e si omoginizano
            GlobalVar.StartFrequencySweep.HwVal = GlobalVar.StartFrequencySweep.UiVal;
            GlobalVar.StopFrequencySweep.HwVal = GlobalVar.StopFrequencySweep.UiVal;
            GlobalVar.CenterFreqManual.HwVal = GlobalVar.CenterFreqManual.UiVal;
            CwStopPointIdx.HwVal = CwStopPointIdx.UiVal;
            GlobalVar.SweepPointN.HwVal = GlobalVar.SweepPointN.UiVal;
            GlobalVar.BwFilterIdx.HwVal = GlobalVar.BwFilterIdx.UiVal;
            GlobalVar.FilterBw.HwVal = GlobalVar.FilterBw.UiVal;
            HWCalibMode = this.UICalibMode;
            HwFpgaConfigHW = this.HwFpgaConfigUI;
            GlobalVar.MaxFrequencySpan.HwVal = GlobalVar.MaxFrequencySpan.UiVal;
            GlobalVar.GloabalSpan.HwVal = GlobalVar.GloabalSpan.UiVal;
            GlobalVar.tuningTableIdx.HwVal = GlobalVar.tuningTableIdx.UiVal; //10/02/21
            // The UI-side row-change value is zeroed before the copy, so both copies read 0 and a
            // pending row change is reported only once.
            GlobalVar.tuningRowChanged.UiVal = 0; //10/02/21
            GlobalVar.tuningRowChanged.HwVal = GlobalVar.tuningRowChanged.UiVal; //10/02/21 inserito con HwVal
            GlobalVar.pll1OpMode.HwVal = GlobalVar.pll1OpMode.UiVal;     //07/04/21
            GlobalVar.CalibrationPll1Reference.HwVal = GlobalVar.CalibrationPll1Reference.UiVal;     //07/04/21
            // Clearing the force flag here makes a forced send happen only once.
            GlobalVar.ForceSendSweepTable = false;
        }

        /// <summary>
        /// Reallocates every per-receiver array at length GlobalVar.MAXRX and discards its earlier
        /// contents, so it must run again whenever MAXRX changes. The inner arrays of
        /// tetraNeighboursManual stay null, and DecodedTetraCount and lastgood_statistic keep
        /// default elements.
        /// </summary>
        public void InitVar_MAXRX()     //23/03/21
        {
            GlobalVar.TetraDecodeChannel = new IntParameter[GlobalVar.MAXRX];
            GlobalVar.tetraFormInfoUi = new RxInfo(GlobalVar.MAXRX);
            GlobalVar.tetraFormInfoHw = new RxInfo(GlobalVar.MAXRX);
            GlobalVar.TetraInfoStr = new string[GlobalVar.MAXRX];
            GlobalVar.TetraInfoStr2 = new string[GlobalVar.MAXRX];
            GlobalVar.TetraInfoStr3 = new string[GlobalVar.MAXRX];
            GlobalVar.Tetra_statistic = new EvrivexStatistic[GlobalVar.MAXRX];
            GlobalVar.TetraNeig = new string[GlobalVar.MAXRX];

            tetraNeighboursManual = new uint[GlobalVar.MAXRX][];
            DecodedTetraCount = new int[GlobalVar.MAXRX];
            lastgood_statistic = new tetra_statistics_verr[GlobalVar.MAXRX];

            for (int i = 0; i < GlobalVar.MAXRX; i++)
            {
                GlobalVar.TetraInfoStr[i] = null;
                GlobalVar.TetraInfoStr2[i] = null;
                GlobalVar.TetraInfoStr3[i] = null;
                GlobalVar.TetraNeig[i] = "";
                GlobalVar.TetraInfoStrVER = "";
                GlobalVar.Tetra_statistic[i] = new EvrivexStatistic();
                // Each receiver gets a new statistics object whose calculation is restarted.
                GlobalVar.Tetra_statistic[i].RestartCalc();
            }

        }

        /// <summary>
        /// Returns 0 without sending when no tuning frequencies exist. Otherwise it returns the
        /// status from CmdSendSweepTable and clears the plots and per-receiver text and statistics,
        /// so data from the earlier sweep is not kept.
        /// </summary>
        private int NextSweepPoints()
        {
            int status = 0;
            if (GlobalVar.FreqSweepTable.tuningFreq == null)
                return status;

            try
            {
                status = CmdSendSweepTable(GlobalVar.FreqSweepTable.isActive, GlobalVar.FreqSweepTable.tuningFreq, OCTA_CMD_SWEEP_TABLE);

                // uc_T can be null, and plot reset is skipped in that case.
                if (uc_T != null) uc_T.InitAllPlotterTetra();

                for (int i = 0; i < GlobalVar.MAXRX; i++)
                {
                    GlobalVar.TetraInfoStr[i] = null;
                    GlobalVar.TetraInfoStr2[i] = null;
                    GlobalVar.TetraInfoStr3[i] = null;
                    GlobalVar.TetraNeig[i] = "";
                    GlobalVar.TetraInfoStrVER = "";
                    GlobalVar.Tetra_statistic[i] = new EvrivexStatistic();
                    GlobalVar.Tetra_statistic[i].RestartCalc();
                }

                // Only stopwatches not yet started are created and started. Those already running
                // keep counting, so each timeout is measured from the first sweep that started it.
                for (int i = 0; i < GlobalVar.DecodedTetraTimeStarted.Length; ++i)
                {
                    if (!GlobalVar.DecodedTetraTimeStarted[i])
                    {
                        GlobalVar.DecodedTetraTimeout[i] = new System.Diagnostics.Stopwatch();
                        GlobalVar.DecodedTetraTimeout[i].Start();
                        GlobalVar.DecodedTetraTimeStarted[i] = true;
                    }
                }
            }
            catch(Exception er)
            {
                // The error is shown to the user, and the method returns the status last assigned,
                // which is 0 if the send itself threw.
                MessageBox.Show(er.Message);
            }
            return (status);
        }

    }
}
