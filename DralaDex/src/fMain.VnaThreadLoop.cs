/*
 * Runs the main form's background acquisition loop. After building the frequency tables, it
 * repeats one pass until GlobalVar.RunVnaThread is cleared, sleeping UIResfreshTime milliseconds
 * at the end of each pass. Each pass compares UI-side settings (UiVal) with the values last
 * applied to the hardware (HwVal). It reprograms the receiver when CheckHwVariables returns true,
 * then reads the wide spectrum, channel powers and GPS data, plus the TETRA spectrum,
 * constellation, statistics and decode for each active receiver or sweep slot. Alongside this it
 * drives the rotor command cycle, the CP measurement timer and the sub-receiver scan through
 * shared fields. A blocking Invoke at the end of each pass refreshes the uc_M, uc_A, uc_T and uc_G
 * controls.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using OfficeOpenXml.Drawing.Chart;
using OfficeOpenXml.Style;
using PNA4500DllInterface;
using DataAccessLayer;
using MainSolution;
using OfficeOpenXml;
using OfficeOpenXml.Drawing;

namespace DralaDex
{
    public partial class fMain : Form
    {
        /// <summary>
        /// Returns only when GlobalVar.RunVnaThread reads false at the top of a pass. Each pass
        /// runs inside its own try block, so an exception skips the rest of that pass and is
        /// logged, and the loop then carries on. Each setting follows the same pattern: the UI
        /// writes UiVal, and this loop detects UiVal != HwVal, applies the change and copies UiVal
        /// into HwVal.
        /// </summary>
        private void VnaThreadLoop()
        {
            // Collects return codes from CmdSetBaseBandNco, NextSweepPoints and CmdSendSweepTable.
            // The later codes are merged into it with bitwise OR rather than replacing it.
            int FpgaSetStatusMsgHW = -1;
            int nTetraDataLen = 0;
            int spectrumDataLen = 0;
            int demodSpectrumPointLen = 0;
            // Together with spectrum and cpvalue below, these start as empty arrays and are passed
            // by ref to the read commands, which fill them. They are declared outside the loop, so
            // they live across passes.
            float[] constPoints = { };
            bool bActiveCommunication = false;

            float[] spectrum = { };
            float[] cpvalue = { };

            // Counts only the bins that produce an averaged output in the current spectrum pass,
            // and indexes the max- and min-hold buffers. It stays at 0 until the averaging buffer
            // has filled once.
            int newscan = 0;            
        
            // Built before anything else because the sweep table generated two lines below, the
            // per-point antenna-factor correction of cpvalue and the indexCP lookups all read
            // FreqTable.
            GlobalVar.FreqTable = GenerateFreqTable();           
            DecodeListSweep(GlobalVar.ListaSweepCH ?? ""); // the preset's channel list, empty until one is read
            // bActiveCommunication is an output of GenerateFreqSweepTable. It is read later, when
            // sweep mode is switched on, to decide between starting the sweep and ending it at
            // once.
            GlobalVar.FreqSweepTable = GenerateFreqSweepTable(GlobalVar.FreqTable, GlobalVar.MAXRX, ref bActiveCommunication);

            int ret;

            // Holds the span last programmed into the hardware. It stays 0 until the first
            // reprogramming pass, so spectrum reads before then request a range of -0 to +0.
            int offsetX_KHz = 0;
            int spectSpan = 0;
            // Passed to CmdSetFpgaFout. It is 1 only for the first reprogramming and is set to 0
            // right after it, so every later call gets 0.
            int FpgaFiltersOld = 1;

            string nmea_str = "";

            int tetraChannel = 0;
            // Filled by CmdReadTetraSpectrum through ref. The -200 start matches the level used in
            // this file for "no measurement" in CP values.
            float channelPower = -200;

            // chk records the last checkpoint reached and cp the receiver index being handled; the
            // catch block uses both to pick and format its log message.
            int chk = 0;
            int cp = 0;

            // The NET table is cleared using the current sweep point count. Later lookups of
            // GlobalVar.NETtable check the index against its length before reading.
            ClearNETtable(GlobalVar.SweepPointN.UiVal);

            // PAN COSTANT
            short CurrentDegRotorOld = -1;
            // Filled by ref from _rotStatus on each status poll. Only CurrentDegRotorOld is copied
            // out, into _CP_DegRotor, and only when the poll returns a positive value.
            short LeftDegRotor = 0; short RightDegRotor = 0;
            short isWorking = 0;
            // Incremented when a rotor stop or go-to command returns a negative value. The command
            // is then left pending and retried on the next rotor slot.
            int countErrorRequestStatus = 0;

            string strDebug = "";
            int newDebug = 0;

            // Counts passes between rotor commands. It rises from 0 while it is 20 or less, and
            // the pass that sees 21 sends one command and resets it. That gives one rotor command
            // every 22 passes: at a 50 ms refresh time, roughly one every 1.1 s plus processing
            // time.
            int rotor_timeout_cmd = 0;

            // Sets up the PPM state that UpdateHwPPMVariables later compares and applies inside
            // the loop.
            InitializePPM();
            bool newhw = false;

      
            InitializeFrontEndTableValues();
            // Holds the manual center frequency saved when service sweep starts, so it can be
            // written back when service sweep ends.
            double LocalFcenter = 0;

            // sw_history is a shared field and is replaced with a fresh, stopped Stopwatch each
            // time this loop starts.
            sw_history = new Stopwatch();

            // The flag is checked only between passes, so clearing it lets the current pass,
            // including its Invoke and sleep, finish first.
            while (GlobalVar.RunVnaThread)
            {
                // While ctlOnload is true the pass does not start, and the flag is polled every 10
                // ms. This happens before the try block, so nothing in it can throw.
                while (ctlOnload == true)
                {
                    Thread.Sleep(10);
                }

                try
                {
                    // Ending a test leaves sweep mode at the UI side (the HwVal comparison further
                    // down then applies it), marks the sweep as ended, stops the sub-receiver scan
                    // and resets IDlastEvento to -1. The flag is cleared last, so this runs once
                    // per request.
                    if (EndTestInProgress == true)
                    {

                        GlobalVar.isSweepMode.UiVal = 0;
                        GlobalVar.isSweepEnd = true;
                        EndSubReceiverScan();
                        GlobalVar.IDlastEvento = -1;
                        EndTestInProgress = false;
                    }

                    // The loop stops at the first receiver whose active flag or tuning frequency
                    // differs between the UI copy and the hardware copy. It then copies the whole
                    // UI arrays into the hardware arrays and forces a new sweep table. Example: if
                    // only receiver 2 was retuned, receivers 0 and 1 match, 2 triggers the copy of
                    // every entry, and the loop breaks.
                    for (int i = 0; i < GlobalVar.MAXRX; i++)
                    {
                        cp = i;
                        if ((GlobalVar.tetraFormInfoHw.isActive[i] != GlobalVar.tetraFormInfoUi.isActive[i]) ||
                            (GlobalVar.tetraFormInfoHw.tuningFreq[i] != GlobalVar.tetraFormInfoUi.tuningFreq[i]))
                        {
                            // The copy runs over the full length of the UI tuning array rather
                            // than MAXRX, so every entry is copied, not just the one that
                            // differed.
                            for (int k = 0; k < GlobalVar.tetraFormInfoUi.tuningFreq.Length; k++)
                            {
                                GlobalVar.tetraFormInfoHw.isActive[k] = GlobalVar.tetraFormInfoUi.isActive[k];
                                GlobalVar.tetraFormInfoHw.tuningFreq[k] = GlobalVar.tetraFormInfoUi.tuningFreq[k];
                            }
                            // Makes the hardware side send a new sweep table even when no other
                            // setting changed.
                            GlobalVar.ForceSendSweepTable = true; 
                            break;
                        }
                    }

                    // THREAD ROTOR
                    if (GlobalVar.rotor._rotEnabled == true && GlobalVar.rotor._rotOpened == true)
                    {                        
                        int ret_rotor = 0;
                        // Rotor commands are sent only when the rotor is enabled and opened, and
                        // only on the pass where the counter has passed 20.
                        if (rotor_timeout_cmd > 20)
                        {
                            // _nextcmd selects the command: 0 polls status, 1 stops and 2 goes to
                            // CP_Deg. A successful stop or go-to (return value 0 or more) sets it
                            // back to 0, so the next slot polls status again. Any other value
                            // sends nothing but still resets the counter.
                            switch (GlobalVar.rotor._nextcmd)
                            {
                                case 0:
                                    // A poll updates _CP_DegRotor only when it returns a positive
                                    // value. A failed poll keeps the last angle, which the status
                                    // bar shows later.
                                    ret_rotor = GlobalVar.rotor._rotStatus(ref CurrentDegRotorOld, ref LeftDegRotor, ref RightDegRotor, ref isWorking);
                                    if (ret_rotor > 0)
                                    {
                                        GlobalVar.rotor._CP_DegRotor = CurrentDegRotorOld;
                                    }
                                    // After a poll, a nonzero _nextcmdgo becomes the next command,
                                    // so a requested stop or go-to is sent on the following rotor
                                    // slot rather than right away.
                                    if (GlobalVar.rotor._nextcmdgo != 0)
                                        GlobalVar.rotor._nextcmd = GlobalVar.rotor._nextcmdgo;
                                    break;
                                case 1:
                                    // If the stop fails, _nextcmd stays 1, so the stop is repeated
                                    // on the next slot.
                                    ret_rotor = GlobalVar.rotor._rotStop();
                                    if (ret_rotor >= 0)
                                    {                                        
                                        GlobalVar.rotor._nextcmd = 0;
                                    }
                                    else
                                    {
                                        countErrorRequestStatus++;
                                    }
                                    break;
                                case 2:
                                    // The target is the UI-side CP_Deg. As with stop, a failure
                                    // leaves _nextcmd at 2 so the go-to is retried.
                                    ret_rotor = GlobalVar.rotor._rotGoTo(GlobalVar.CP_Deg.UiVal);
                                    if (ret_rotor >= 0)
                                    {                                        
                                        GlobalVar.rotor._nextcmd = 0;
                                    }
                                    else
                                    {
                                        countErrorRequestStatus++;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            rotor_timeout_cmd = 0;
                        }
                        else
                            rotor_timeout_cmd++;
                    }

                    // A change of sweep mode is applied here. Entering sweep mode regenerates the
                    // sweep table. If it reports active communication, this resets the error and
                    // power vectors to empty or -200 and requests a sweep-table resend and a CP
                    // point recalculation. If it does not, the sweep ends at once through
                    // SweepEnd. Leaving sweep mode only updates HwVal.
                    if (GlobalVar.isSweepMode.HwVal != GlobalVar.isSweepMode.UiVal)
                    {

                        GlobalVar.isSweepMode.HwVal = GlobalVar.isSweepMode.UiVal;
                        if (GlobalVar.isSweepMode.UiVal != 0)
                        {
                            GlobalVar.FreqSweepTable = GenerateFreqSweepTable(GlobalVar.FreqTable, GlobalVar.MAXRX, ref bActiveCommunication);

                            if (bActiveCommunication)
                            {
                                GlobalVar.ActiveCommunication = true;
                                GlobalVar.ForceSendSweepTable = true;
                                GlobalVar.RecalculatePointCP = true;
                                GlobalVar.isSweepEnd = false;
                                // Clearing the error vector and filling the power vector with -200
                                // makes each point show "no measurement" until the sweep reads it
                                // again.
                                Array.Clear(VectorErr, 0, VectorErr.Length);
                                GlobalPowerValues.Populate(-200f);
                            }
                            else
                            {
                                // With no active communication in the new sweep table there is
                                // nothing to sweep, so the sweep is ended at once.
                                SweepEnd();
                            }
                        }

                        GlobalVar.isSweepMode.HwVal = GlobalVar.isSweepMode.UiVal;
                    }

                    // Only sub-receivers 0 to 2 are scanned. Inactive slots are skipped by the
                    // else NextSubScan() branch below.
                    if (ScansioneSubReceiver && (counterSubreceiver >= 0) && (counterSubreceiver < GlobalVar.NUM_SUBRECEIVER))
                    {
                        // The sub-receiver scan has two states per slot, chosen by
                        // SubReceiverOnProgress. On the first pass it retunes the receiver to the
                        // slot's frequency and bandwidth. On later passes it waits for the slot's
                        // timing to expire before saving and moving on with NextSubScan.
                        if (GlobalVar.SubReciverUi.isActive[counterSubreceiver])
                        {
                            if (!SubReceiverOnProgress)
                            {
                                // Writing the UI-side center frequency and bandwidth index makes
                                // the HwVal comparisons below reprogram the hardware. The
                                // stopwatch for this slot is restarted during that reprogramming.
                                GlobalVar.CenterFreqManual.UiVal = GlobalVar.SubReciverUi.tuningFreq[counterSubreceiver];
                                GlobalVar.BwFilterIdx.UiVal = (int)GlobalVar.SubReciverUi.BwIdx[counterSubreceiver];
                                GlobalVar.CheckStartStop_daCenter();
                                GlobalVar.ForceSendSweepTable = true;
                                // The slot's CP statistics are reset to a count of 0 and -200
                                // levels, so the saved result covers only this measurement window.
                                GlobalVar.CPsub[counterSubreceiver].countcp = 0;
                                GlobalVar.CPsub[counterSubreceiver].CPavg = -200;
                                GlobalVar.CPsub[counterSubreceiver].CPavg2 = -200;
                                GlobalVar.CPsub[counterSubreceiver].CPavg8 = -200;
                                GlobalVar.CPsub[counterSubreceiver].CPavg16 = -200;
                                GlobalVar.CPsub[counterSubreceiver].CPavg32 = -200;
                                GlobalVar.CPsub[counterSubreceiver].CPmax = -200;
                                GlobalVar.CPsub[counterSubreceiver].CPmin = -200;
                                SubReceiverOnProgress = true;
                                // updatePlotlbl asks the Invoke block at the end of the pass to
                                // show the new center frequency on the uc_M plot label.
                                updatePlotlbl = true;                                
                                SubReceiverTrigStarted = false;
                            }
                            else
                            {
                                // Without a trigger, the slot measures for the time picked by its
                                // CP_TimeSub index. Example: if that index selects an entry of 10,
                                // the slot ends once its stopwatch reaches 10,000 ms.
                                if(!GlobalVar.SubReciverUi.TrigEnable[counterSubreceiver])
                                {
                                    // The timeout is a CP_TimeList entry scaled by
                                    // 1000 and compared against milliseconds.
                                    if ((GlobalVar.TimerSubReceiver[counterSubreceiver].IsRunning) && (GlobalVar.TimerSubReceiver[counterSubreceiver].ElapsedMilliseconds >= (GlobalVar.CP_TimeList[GlobalVar.SubReciverUi.CP_TimeSub[counterSubreceiver]] * 1000)))
                                    {
                                        // If no CP sample was counted, the timer keeps running and
                                        // the slot stays in progress. It is then checked again on
                                        // every pass until a sample arrives.
                                        if (GlobalVar.CPsub[counterSubreceiver].countcp > 0)
                                        {
                                            GlobalVar.TimerSubReceiver[counterSubreceiver].Stop();
                                            GlobalVar.TimerSubReceiver[counterSubreceiver].Reset();
                                            // CPavg is divided by countcp before saving, so it
                                            // must hold the sum of the samples at this point.
                                            // Dividing by a count above 0 gives the mean.
                                            GlobalVar.CPsub[counterSubreceiver].CPavg = GlobalVar.CPsub[counterSubreceiver].CPavg / GlobalVar.CPsub[counterSubreceiver].countcp;
                                            SaveOnTbAllSubMisurazioni(counterSubreceiver);
                                            SubReceiverOnProgress = false;                                            
                                            NextSubScan();
                                        }
                                    }
                                }
                                else
                                {
                                    //SUBRECEIVER TRIG 
                                    if (!SubReceiverTrigStarted)
                                    {
                                        //START TIMEOUT TRIG
                                        if ((GlobalVar.TimerSubReceiver[counterSubreceiver].IsRunning) && (GlobalVar.TimerSubReceiver[counterSubreceiver].ElapsedMilliseconds >= (GlobalVar.CP_TimeList[(int)GlobalVar.SubReciverUi.TrigTimeout[counterSubreceiver]] * 1000)))
                                        {
                                            // With a trigger enabled, the first phase waits for
                                            // the time picked by the slot's TrigTimeout, which is
                                            // also used as an index into CP_TimeList. When that
                                            // wait ends, the stopwatch is replaced and restarted
                                            // and the CP phase begins.
                                            GlobalVar.TimerSubReceiver[counterSubreceiver].Stop();
                                            GlobalVar.TimerSubReceiver[counterSubreceiver].Reset();
                                            
                                            SubReceiverTrigStarted = true;    //trigger found ... start CP
                                            // A fresh Stopwatch makes the CP phase below measure
                                            // from the end of the trigger wait, not from the
                                            // retune.
                                            GlobalVar.TimerSubReceiver[counterSubreceiver] = new Stopwatch();
                                            GlobalVar.TimerSubReceiver[counterSubreceiver].Start();
                                        }
                                    }
                                    else
                                    {
                                        //CP TIMEOUT
                                        if ((GlobalVar.TimerSubReceiver[counterSubreceiver].IsRunning) && (GlobalVar.TimerSubReceiver[counterSubreceiver].ElapsedMilliseconds >= (GlobalVar.CP_TimeList[GlobalVar.SubReciverUi.CP_TimeSub[counterSubreceiver]] * 1000)))
                                        {
                                            // The CP phase ends the same way as the untriggered
                                            // case: it waits for the CP_TimeSub time, needs at
                                            // least one sample, then averages, saves and advances.
                                            if (GlobalVar.CPsub[counterSubreceiver].countcp > 0)
                                            {
                                                GlobalVar.TimerSubReceiver[counterSubreceiver].Stop();
                                                GlobalVar.TimerSubReceiver[counterSubreceiver].Reset();
                                                GlobalVar.CPsub[counterSubreceiver].CPavg = GlobalVar.CPsub[counterSubreceiver].CPavg / GlobalVar.CPsub[counterSubreceiver].countcp;
                                                SaveOnTbAllSubMisurazioni(counterSubreceiver);
                                                SubReceiverOnProgress = false;                                            
                                                NextSubScan();
                                            }
                                        }
                                    }
                                    
                                }
                            }
                        }
                        else
                        {
                            // Inactive sub-receiver slots are skipped without tuning, measuring or
                            // saving.
                            NextSubScan();
                        }
                    }

                    // AVVIO CP
                    if (GlobalVar.PanCPstart && !TimerCP.IsRunning)
                    {
                        // Error and power vectors are cleared so the CP stores only what is measured
                        // from now on, not values held from earlier points or sub-receivers.
                        Array.Clear(VectorErr, 0, VectorErr.Length);
                        GlobalPowerValues.Populate(-200f);
                        // The timer is started only when it is not already running, so a
                        // PanCPstart that stays true does not restart the window on every pass.
                        TimerCP.Start();
                    }

                    // The chk values from here on mark how far the pass got; the catch block turns
                    // them into log messages.
                    chk = 1;

                    // GPS ENABLE DISABLE
                    if (isGpsPowerOn != GlobalVar.EnableGpsPowerOn)
                    {
                        // A change of the GPS enable setting clears the stored position, quality
                        // and NMEA string, and sets the FIFO-full counter to 0. isGpsPowerOn is
                        // updated before the command is sent, so a failed command is not retried
                        // on the next pass.
                        GlobalVar.LatitudeDEG = 0;
                        GlobalVar.LatitudeMIN = 0;
                        GlobalVar.LatitudeSEC = 0;
                        GlobalVar.LongitudeDEG = 0;
                        GlobalVar.LongitudeMIN= 0;
                        GlobalVar.LongitudeSEC = 0;
                        GlobalVar.LongitudeDir = "";
                        GlobalVar.LatitudeDir = "";
                        GlobalVar.GPSquality = -1;
                        GlobalVar.GPSstring = "";
                        GlobalVar.CounterFifoFull = 0;
                        isGpsPowerOn = GlobalVar.EnableGpsPowerOn;
                        // Turning GPS on also shows the GPS view on uc_M with a "Decode GPS..."
                        // label. Turning it off hides the view and blanks the label. Both skip the
                        // UI call when uc_M is null.
                        if (isGpsPowerOn)
                        {
                            CmdGpsRecvOn();
                            if (uc_M != null)
                            {
                                uc_M.EnableGPSView(true);
                                uc_M.UpdateteLblGPSInfo(Traduci("Decode GPS", "msg_0012") + "...");
                            }
                        }
                        else
                        {
                            CmdGpsRecvOff();
                            if (uc_M != null)
                            {
                                uc_M.EnableGPSView(false);
                                uc_M.UpdateteLblGPSInfo(" ");
                            }
                        }
                    }

                    // HW/CY VARIABLES                    
                    UpdateHwCyVariables();

                    // CALIBRATION VARIABLES
                    UpdateHwCalibrationVariables();

                    // PPM VARIABLES
                    UpdateHwPPMVariables();

                    // The four Update calls above apply pending changes from their settings groups
                    // in a fixed order before any frequency checks, so a reprogramming in this
                    // pass uses the updated values.
                    chk = 2;

                    // FRONT END VARIABLES
                    UpdateHwFrontEndVariables();
                    chk = 3;                    

                    // Toggling the manual TETRA log only needs a sweep-table resend, which the
                    // reprogramming path performs.
                    if (GlobalVar.enTetraManualLog.HwVal != GlobalVar.enTetraManualLog.UiVal)
                    {
                        GlobalVar.enTetraManualLog.HwVal = GlobalVar.enTetraManualLog.UiVal;
                        GlobalVar.ForceSendSweepTable = true;                        
                    }

                    // A change of reference level updates only the service reference values and
                    // does not reprogram the receiver here.
                    if (GlobalVar.RefLevel.HwVal != GlobalVar.RefLevel.UiVal)
                    {
                        GlobalVar.RefLevel.HwVal = GlobalVar.RefLevel.UiVal;
                        UpdateServiceRefVariables();
                    }

                    // Any change to the sweep range, sweep point count or center frequency
                    // rebuilds the frequency table first, then the sweep table from it, then the
                    // service reference values, in that order, because each step reads the
                    // previous one's result.
                    if ((GlobalVar.StartFrequencySweep.HwVal != GlobalVar.StartFrequencySweep.UiVal) ||
                        (GlobalVar.StopFrequencySweep.HwVal != GlobalVar.StopFrequencySweep.UiVal) ||
                        (GlobalVar.SweepPointN.UiVal != GlobalVar.SweepPointN.HwVal) ||
                        (GlobalVar.CenterFreqManual.UiVal != GlobalVar.CenterFreqManual.HwVal))
                    {
                        ReclcTableFreq();
                        GlobalVar.FreqSweepTable = GenerateFreqSweepTable(GlobalVar.FreqTable, GlobalVar.MAXRX, ref bActiveCommunication);
                        UpdateServiceRefVariables();
                    }
                    // Starting service sweep saves the current center frequency in LocalFcenter.
                    // Stopping it writes that value back to the UI center frequency. Either way
                    // the tuning-table index starts again at 0.
                    if (GlobalVar.IsServiceSweepMode.HwVal != GlobalVar.IsServiceSweepMode.UiVal)
                    {
                        GlobalVar.IsServiceSweepMode.HwVal = GlobalVar.IsServiceSweepMode.UiVal;
                        if (GlobalVar.IsServiceSweepMode.UiVal == 1)
                        {
                            LocalFcenter = GlobalVar.CenterFreqManual.UiVal;
                        }
                        else
                        {
                            // Restoring the saved center makes the center comparison below differ
                            // from HwVal, which triggers a retune back to where the operator was.
                            GlobalVar.CenterFreqManual.UiVal = LocalFcenter;

                        }
                        GlobalVar.tuningTableIdx.UiVal = 0;

                    }

                    if (GlobalVar.IsServiceSweepMode.HwVal == 1)
                    {
                        // In service sweep the index advances every pass. The row used is index -
                        // 1, as seen in the tuningTableService lookup below.
                        GlobalVar.tuningTableIdx.UiVal++;


                    }
                    
                    // Set again on every pass. It becomes true only when a frequency, point count,
                    // center or tuning-row change is found below, and only then are the NCO and
                    // IF2 written.
                    ForceSetHwNco = false;
                    // On a change, the tuning row is loaded only when tuningRowChanged.UiVal is 0;
                    // any other value keeps the row that is already set. Service sweep takes row
                    // index - 1 of the service table. Normal mode looks up the center frequency in
                    // MHz.
                    if ((GlobalVar.StartFrequency.HwVal != GlobalVar.StartFrequency.UiVal) ||
                        (GlobalVar.StopFrequency.HwVal != GlobalVar.StopFrequency.UiVal) ||
                        (GlobalVar.ScanPointN.HwVal != GlobalVar.ScanPointN.UiVal) ||
                        (GlobalVar.CenterFreqManual.UiVal != GlobalVar.CenterFreqManual.HwVal) ||
                        (GlobalVar.tuningRowChanged.HwVal != GlobalVar.tuningRowChanged.UiVal))
                    {
                        ForceSetHwNco = true;
                        if (GlobalVar.IsServiceSweepMode.HwVal == 1)
                        {
                            if (GlobalVar.tuningTableIdx.UiVal > 0)
                            {
                                if (GlobalVar.tuningRowChanged.UiVal == 0)
                                {
                                    // Example: after three passes in service sweep the index is 3,
                                    // so this copies service row 2. An index of 0 loads nothing.
                                    GlobalVar.tuningRow.Copy(GlobalVar.tuningTableService[GlobalVar.tuningTableIdx.UiVal - 1]);
                                }

                            }
                        }
                        else
                        {
                            // FindRow returns -1 when no row fits the center frequency. The
                            // current tuning row is then left unchanged, and the index stays at -1
                            // until the next lookup.
                            GlobalVar.tuningTableIdx.UiVal = GlobalVar.tuningTable.FindRow(GlobalVar.CenterFreqManual.UiVal, "MHz");
                            if (GlobalVar.tuningTableIdx.UiVal != -1)
                            {
                                if (GlobalVar.tuningRowChanged.UiVal == 0)
                                {
                                    GlobalVar.tuningRow.Copy(GlobalVar.tuningTable.Table[GlobalVar.tuningTableIdx.UiVal]);
                                }

                            }

                        }

                    }


                    // This branch runs when CheckHwVariables returns true and reprograms the
                    // receiver. It resets the requested channel and point counts, sets IF1 with
                    // the PPM correction, then (if ForceSetHwNco) IF2 and the baseband NCO, then
                    // the plot span, FPGA filter, spectrum parameters and sweep table.
                    if (CheckHwVariables())
                    {
                        nPowerChannelsRequested = 0;
                        nSpectrumPointsRequested = 0;

                        // disable communications with OCTARX
                        CmdEnableExtIoCommunication(false);

                        // IF1 is set from the center frequency, the PLL1 calibration reference and
                        // the PLL1 mode on every reprogramming, even when ForceSetHwNco is false.
                        SetIf1FrequencyPPM(GlobalVar.CenterFreqManual.UiVal, GlobalVar.CalibrationPll1Reference.UiVal, GlobalVar.pll1OpMode.UiVal);

                        // IQ swap is taken from the tuning row selected above: true exactly when
                        // SwapIQ equals 1.
                        GlobalVar.SwapMode = (GlobalVar.tuningRow.SwapIQ == 1) ? true : false;

                        // The start, stop and scan-point HwVals are synced only here. That keeps
                        // the ForceSetHwNco comparison above true until the NCO has been written.
                        if (ForceSetHwNco)
                        {
                            GlobalVar.StartFrequency.HwVal = GlobalVar.StartFrequency.UiVal;
                            GlobalVar.StopFrequency.HwVal = GlobalVar.StopFrequency.UiVal;
                            GlobalVar.ScanPointN.HwVal = GlobalVar.ScanPointN.UiVal;
                                // SET IF2
                                int offset = (int)calibFreqOffset;
                                // IF2 uses calibFreqOffset converted to int, which drops any
                                // fractional part.
                                CmdSetFreqAndGlbOffsetLevel(1, offset, 0);

                                // Set NSU a0-a1a-a1b
                                hwNcoFrequency = GlobalVar.CenterFreqManual.UiVal;
                                bool bCalAttiva = false;

                                // Calibration is passed to the NCO as active when calibration is
                                // enabled at index 0 or index 2 of the front end's enCalibration
                                // on the hardware side.
                                if ((GlobalVar.FrontendWork.enCalibration[0].HwVal == 1) || (GlobalVar.FrontendWork.enCalibration[2].HwVal == 1))
                                {
                                    bCalAttiva = true;
                                }
                                FpgaSetStatusMsgHW = CmdSetBaseBandNco(0, hwNcoFrequency, bCalAttiva);                          

                        }                       
                        

                        // The plot span is reset to the UI maximum frequency span on each
                        // reprogramming.
                        ChangePlotParams(GlobalVar.MaxFrequencySpan.UiVal);

                        UpdateHwVariables();

                        // The wrap-around happens after the row has been applied. When the index
                        // reaches the row count, service sweep switches itself off unless
                        // serviceSweepModeManStop is set, and the index wraps with modulo.
                        // Example: with 5 service rows, index 5 turns the mode off (or keeps
                        // cycling under manual stop) and becomes 0.
                        if (GlobalVar.IsServiceSweepMode.HwVal == 1)
                        {
                            if (GlobalVar.tuningTableIdx.UiVal == GlobalVar.tuningTableService.Count)
                            {
                                if (!GlobalVar.serviceSweepModeManStop)
                                {
                                    GlobalVar.IsServiceSweepMode.UiVal = 0;
                                }

                            }
                            GlobalVar.tuningTableIdx.UiVal = GlobalVar.tuningTableIdx.UiVal % GlobalVar.tuningTableService.Count;
                        }

                        // The span comes from GloabalSpan.HwVal and is split evenly around the
                        // center. Example: a span of 5000 requests -2500 to +2500. offsetX_KHz
                        // keeps this value for every later spectrum read.
                        spectSpan = GlobalVar.GloabalSpan.HwVal;

                        // Set spectrum data
                        offsetX_KHz = spectSpan;
                        CmdSetFpgaFout(HwFpgaConfigHW, FpgaFiltersOld);
                        // The filter bandwidth and step are both taken from preset tables at the
                        // UI bandwidth index, which must lie within both tables.
                        CmdReadSpectrumParams(HwFpgaConfigHW, -offsetX_KHz / 2, offsetX_KHz / 2,
                                GlobalVar.FilterBwPreset[GlobalVar.BwFilterIdx.UiVal],
                                GlobalVar.FilterBwPresetStep[GlobalVar.BwFilterIdx.UiVal], true, 2);
                        // In sweep mode the hardware gets the next block of sweep points.
                        // Otherwise it gets the per-receiver table built from tetraFormInfoHw.
                        if (GlobalVar.isSweepMode.HwVal != 0)
                        {
                            FpgaSetStatusMsgHW |= NextSweepPoints();
                        }
                        else
                        {
                            FpgaSetStatusMsgHW |= CmdSendSweepTable(GlobalVar.tetraFormInfoHw.isActive, GlobalVar.tetraFormInfoHw.tuningFreq, OCTA_CMD_SWEEP_TABLE);
                        }
                       
                        // newhw is set to true here after reprogramming, and in passes without
                        // reprogramming it follows GlobalVar.ActiveCommunication.
                        newhw = true;
                        FpgaFiltersOld = 0;
                       
                        //Scarico sempre le tabelle
                        for (int index = 0; index < GlobalVar.MAXRX; index++)
                        {
                            // Every active receiver's decode count, last good statistics and
                            // neighbour grid are reset after reprogramming, so results from before
                            // the retune are not shown as current.
                            if (GlobalVar.tetraFormInfoHw.isActive[index] != 0)
                            {
                                cp = index;
                                int channel = GlobalVar.CalculateChannel(GlobalVar.tetraFormInfoHw.tuningFreq[index] / 1000000.0D);
                                DecodedTetraCount[index] = 0;
                                lastgood_statistic[index] = new tetra_statistics_verr();
                                RemoveNeighboursGrid(index);
                            }
                        }
                        chk = 4;

                        // SCANSIONE SUB CP in corrso
                        if (ScansioneSubReceiver)
                        {
                            // Restarting the current slot's stopwatch here means a sub-receiver
                            // measurement window counts from the moment the hardware was retuned,
                            // not from when the slot was selected.
                            if ((counterSubreceiver >= 0) && (counterSubreceiver < GlobalVar.NUM_SUBRECEIVER))
                            {
                                if (SubReceiverOnProgress)
                                {
                                    GlobalVar.TimerSubReceiver[counterSubreceiver] = new Stopwatch();
                                    GlobalVar.TimerSubReceiver[counterSubreceiver].Start();
                                }
                            }
                        }
                    }

                    else
                    {
                        if (newhw != GlobalVar.ActiveCommunication)
                        {
                            newhw = GlobalVar.ActiveCommunication;
                        }
                    }

                    // Mode 1 reads the playback file's center frequency and span, forces a
                    // sweep-table resend and passes the new center to the form. Mode 2 starts the
                    // recording timer if it is not running. HwVal is synced after either case, and
                    // also for any other value.
                    if (GlobalVar.dllAcquisitionMode.HwVal != GlobalVar.dllAcquisitionMode.UiVal)
                    {
                        if (GlobalVar.dllAcquisitionMode.UiVal == 1)
                        {
                            GetPlayFileCfAndSpan();
                            GlobalVar.ForceSendSweepTable = true;
                            string tmp = GlobalVar.CenterFreqManual.UiVal.ToString();
                            // The center frequency goes to ChangeCenterFreqForm as text, through a
                            // ref string.
                            ChangeCenterFreqForm(ref tmp);
                        }
                        else if (GlobalVar.dllAcquisitionMode.UiVal == 2)
                        {
                            if (!GlobalVar.timerRec.IsRunning)
                            {
                                GlobalVar.timerRec.Start();
                            }
                        }

                        GlobalVar.dllAcquisitionMode.HwVal = GlobalVar.dllAcquisitionMode.UiVal;

                    }

                    // Recording is checked only after the set duration plus one extra second. The
                    // mode is read back as hardware parameter 6 and rounded to the nearest integer
                    // with Floor(x + 0.5), so 0.4 gives 0 and 1.6 gives 2. A result of -1 or less
                    // leaves the timer running, so the check repeats on the next pass.
                    if (GlobalVar.timerRec.IsRunning && GlobalVar.timerRec.ElapsedMilliseconds > GlobalVar.RecDurationTime_ms + 1000)
                    {
                        double ret_d = 0;
                        CmdGetHwParamsFromHwsFile(6, ref ret_d);
                        if (ret_d > -1)
                        {
                            GlobalVar.dllAcquisitionMode.UiVal = (int)Math.Floor(ret_d + 0.5);
                            // The record buttons on uc_M and uc_A are reset only when the mode
                            // read back is 0.
                            if (uc_M != null && GlobalVar.dllAcquisitionMode.UiVal == 0)
                            {
                                uc_M.SetButtonStartRecCb((_OCTA_DATAXFER_MODE)GlobalVar.dllAcquisitionMode.UiVal);
                            }
                            if (uc_A != null && GlobalVar.dllAcquisitionMode.UiVal == 0)
                            {
                                uc_A.SetButtonStartRecCb((_OCTA_DATAXFER_MODE)GlobalVar.dllAcquisitionMode.UiVal);
                            }
                            GlobalVar.timerRec.Stop();
                            GlobalVar.timerRec.Reset();
                        }

                    }
                    
                    // NextScan is set through ref by CheckDecodedTetraSweep at the end of a sweep
                    // pass. The next block of points is then loaded one pass later, here.
                    if (NextScan)
                    {
                        FpgaSetStatusMsgHW |= NextSweepPoints();
                        NextScan = false;
                    }

                    

                    // Read spectrum data
                    ret = 0;
                    // The wide spectrum read uses offsetX_KHz, the span programmed at the last
                    // reprogramming. A negative return or zero length skips all spectrum, CP and
                    // hold processing for this pass.
                    ret = CmdRead5MHzSpectrum(-offsetX_KHz / 2, offsetX_KHz / 2, 2, ref spectrumDataLen, ref demodSpectrumPointLen, ref spectrum, ref cpvalue);
                    chk = 5;
                    if (ret >= 0 && spectrumDataLen > 0)
                    {

                        // This inner try logs spectrum and CP plot errors under its own message
                        // and lets the pass continue with GPS and TETRA reads.
                        try
                        {
                            newscan = 0;
                            int i, start_index, stop_index, middle_index; double inputSpectrumPower;
                            string str_spectrum;

                            // When the spectrum length changes, PointDiv is rebuilt as successive
                            // halvings ending at the full length. Example: four entries and 2048
                            // bins give 256, 512, 1024, 2048. The last entry equals the spectrum
                            // length, so the rebuild runs once per length change.
                            if (spectrum.Length != GlobalVar.PointDiv[GlobalVar.PointDiv.Length-1])
                            {
                                for (int k = 0; k < GlobalVar.PointDiv.Length; k++)
                                {
                                    GlobalVar.PointDiv[k] = (int)(spectrum.Length / Math.Pow(2, GlobalVar.PointDiv.Length - 1 - k));
                                }
                                if (uc_M != null) uc_M.InitPlotCb(true);
                            }

                            // Each channel power is corrected in place by the antenna factor at
                            // its FreqTable frequency plus calibLevelOffset. Entries past the end
                            // of FreqTable stay uncorrected, and the corrected array is what the
                            // grid, plotters and CP code below use.
                            for (int i0 = 0; i0 < cpvalue.Length; i0++)
                            {               
                                if (i0 < GlobalVar.FreqTable.Length)                
                                {
                                    double AF = CalculateAntennaFactor(GlobalVar.FreqTable[i0]);
                                    cpvalue[i0] = cpvalue[i0] + (float)AF + (float)calibLevelOffset;
                                }
                            }

                            // The displayed window is centered on a bin derived from
                            // CwStopPointIdx on a 2048-bin scale. Example: 100 sweep points and
                            // CwStopPointIdx 25 give (100 - 25) * 2048 / 100 = 1536.
                            middle_index = (GlobalVar.SweepPointN.UiVal - CwStopPointIdx.UiVal) * 2048 / GlobalVar.SweepPointN.UiVal;

                            // With a window of 512 bins (PointDiv[SpectrumPoint]) and middle 1536,
                            // the window runs from 1280 to 1792. If the middle were 1900 the end
                            // would pass PointDiv[3] = 2048, so the window is moved back to
                            // 1536..2048. A middle of 256 or less starts the window at bin 0.
                            if (middle_index > (GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal]/2))
                            {
                                start_index = middle_index - GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal] / 2;
                                stop_index = middle_index + GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal] / 2;
                                if (stop_index >= GlobalVar.PointDiv[3])
                                {
                                    stop_index = GlobalVar.PointDiv[3];
                                    start_index = GlobalVar.PointDiv[3] - GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal];
                                }
                            }
                            else
                            {
                                start_index = 0;
                                stop_index = GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal];
                            }

                            newscan = 0;
                            // The text starts with the bin count and a separator. Averaged levels
                            // are appended with two decimals, each followed by a semicolon.
                            str_spectrum = (stop_index - start_index).ToString() + ";";

                            for (i = start_index; i < stop_index; i++)
                            {
                                // Offset of bin i from the left edge of the span, from the
                                // fractional per-bin step.
                                long KHz_index = (long)(i * ((double)GlobalVar.GloabalSpan.UiVal / spectrum.Length));
                                // The center frequency in MHz is multiplied by 1,000,000 and half
                                // the span is subtracted. Example: center 400, span 5,000,000,
                                // 2048 bins, bin 1024 gives an offset of 2,500,000, which lands on
                                // 400,000,000, the center.
                                long RF_freq = (long)(GlobalVar.CenterFreqManual.UiVal * 1000000.0 - GlobalVar.GloabalSpan.UiVal / 2 + KHz_index);

                                double AF = CalculateAntennaFactor(RF_freq);
                                // When the display is not in dBm, a fixed 107 is added along with
                                // the per-frequency antenna factor.
                                if (!GlobalVar.Units_dBm)
                                    AF += 107;
                                inputSpectrumPower = spectrum[i] + AF+ calibLevelOffset;

                                // PlotArray is a ring of PlotAvgDepth rows. The raw level is
                                // stored in the current row before averaging, so this pass counts
                                // in its own average.
                                PlotArray[PlotAvgIndex, i] = inputSpectrumPower;

                                //AVERAGE
                                if (PlotArrayFull)
                                {
                                    // Averaging starts only after the ring has been filled once.
                                    // Example with depth 4: passes 1 to 4 fill rows 0 to 3 with no
                                    // output, and pass 5 is the first to plot averaged data. Until
                                    // then only the bin count is written to PointLevelSpectrum.
                                    inputSpectrumPower = 0;
                                    for (int k = 0; k < GlobalVar.PlotAvgDepth.UiVal; k++)
                                    {
                                        inputSpectrumPower += PlotArray[k, i];
                                    }
                                    inputSpectrumPower /= GlobalVar.PlotAvgDepth.UiVal;
                                    
                                    str_spectrum = str_spectrum + inputSpectrumPower.ToString("0.00") + ";";
                                    
                                    // Averaged bins are appended to the uc_M and uc_A plotters one
                                    // at a time, in bin order.
                                    if (uc_M != null) uc_M.plotter_scan.AddData(inputSpectrumPower);
                                    if (uc_A != null) uc_A.plotterSpectrum.AddData(inputSpectrumPower);

                                    // ***** trace spectrum maxH
                                    if (uc_M != null)
                                    {
                                        if (uc_M.plotter_scan.EnMaxHold)
                                        {
                                            

                                            // The hold buffers are reallocated whenever the plot
                                            // length changes. Reallocating drops the previous hold
                                            // values; the -1000 seed lets the first level win.
                                            if ((uc_M.plotter_scan.YdataMaxH == null) || (uc_M.plotter_scan.YdataMaxH.Length != uc_M.plotter_scan.Ydata.Length))
                                            {
                                                uc_M.plotter_scan.YdataMaxH = new double[GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal]];
                                                YDemodDataMaxH = new double[GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal]];
                                                for (int j = 0; j < YDemodDataMaxH.Length; j++) YDemodDataMaxH[j] = -1000;
                                            }
                                            if ((uc_M.plotter_scan.PowerValuesMaxHold == null) || (demodSpectrumPointLen != uc_M.plotter_scan.PowerValuesMaxHold.Length))
                                            {
                                                uc_M.plotter_scan.PowerValuesMaxHold = new float[demodSpectrumPointLen];
                                                YCPMaxH = new float[demodSpectrumPointLen];
                                                for (int j = 0; j < demodSpectrumPointLen; j++) YCPMaxH[j] = -1000;
                                            }
                                            // After a max-hold reset, each bin takes the current
                                            // level, and the flag is cleared only on the last bin
                                            // of the window, so the whole trace restarts.
                                            // Otherwise a bin grows only when the new level is
                                            // higher. Channel-power hold slots exist only for
                                            // indices below demodSpectrumPointLen.
                                            if (ResetMaxHoldFlag_Demod == true)
                                            {
                                                YDemodDataMaxH[newscan] = inputSpectrumPower;
                                                if (newscan < demodSpectrumPointLen) YCPMaxH[newscan] = cpvalue[newscan];
                                            }
                                            else
                                            {
                                                if (YDemodDataMaxH[newscan] < inputSpectrumPower) { YDemodDataMaxH[newscan] = inputSpectrumPower; }
                                                if (newscan < demodSpectrumPointLen)
                                                {
                                                    if (YCPMaxH[newscan] < cpvalue[newscan])
                                                    {
                                                        YCPMaxH[newscan] = cpvalue[newscan];
                                                    }
                                                }
                                            }

                                            // The hold value is copied into the plotter's own
                                            // buffer, which is the one the display draws from.
                                            uc_M.plotter_scan.YdataMaxH[newscan] = YDemodDataMaxH[newscan];
                                            if (newscan < demodSpectrumPointLen) uc_M.plotter_scan.PowerValuesMaxHold[newscan] = YCPMaxH[newscan];

                                            if ((ResetMaxHoldFlag_Demod == true) && (i==(stop_index-1)))
                                            {
                                                ResetMaxHoldFlag_Demod = false;
                                            }

                                        }

                                        // ***** trace spectrum minH
                                        if (uc_M.plotter_scan.EnMinHold)
                                        {
                                            

                                            // Seeded with 1000, as max hold with -1000, so the first level wins.
                                            if ((uc_M.plotter_scan.YdataMinH == null) || (uc_M.plotter_scan.YdataMinH.Length != uc_M.plotter_scan.Ydata.Length))
                                            {
                                                uc_M.plotter_scan.YdataMinH = new double[GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal]];
                                                YDemodDataMinH = new double[GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal]];
                                                for (int j = 0; j < YDemodDataMinH.Length; j++) YDemodDataMinH[j] = 1000;
                                            }
                                            if ((uc_M.plotter_scan.PowerValuesMinHold == null) || (demodSpectrumPointLen != uc_M.plotter_scan.PowerValuesMinHold.Length))
                                            {
                                                uc_M.plotter_scan.PowerValuesMinHold = new float[demodSpectrumPointLen];
                                                YCPMinH = new float[demodSpectrumPointLen];
                                                for (int j = 0; j < demodSpectrumPointLen; j++) YCPMinH[j] = 1000;
                                            }


                                            // Min hold mirrors max hold: a reset takes the current
                                            // level across the whole window, and after that a bin
                                            // only moves down.
                                            if (ResetMinHoldFlag_Demod == true)
                                            {
                                                YDemodDataMinH[newscan] = inputSpectrumPower;
                                                if (newscan < demodSpectrumPointLen) YCPMinH[newscan] = cpvalue[newscan];
                                            }
                                            else
                                            {
                                                if (YDemodDataMinH[newscan] > inputSpectrumPower) { YDemodDataMinH[newscan] = inputSpectrumPower; }
                                                if (newscan < demodSpectrumPointLen)
                                                {
                                                    if (YCPMinH[newscan] > cpvalue[newscan])
                                                    {
                                                        YCPMinH[newscan] = cpvalue[newscan];
                                                    }
                                                }
                                            }

                                            uc_M.plotter_scan.YdataMinH[newscan] = YDemodDataMinH[newscan];
                                            if (newscan < demodSpectrumPointLen) uc_M.plotter_scan.PowerValuesMinHold[newscan] = YCPMinH[newscan];

                                            if ((ResetMinHoldFlag_Demod == true) && (i == (stop_index - 1)))
                                            {
                                                ResetMinHoldFlag_Demod = false;
                                            }

                                        }
                                    }
                                    // newscan advances only for bins that produced averaged
                                    // output, so it stays aligned with the hold buffers, which
                                    // start at the window's first bin.
                                    newscan++;
                                }
                            }
                            // The spectrum text is published even when only the bin count is in
                            // it, which happens before the averaging ring has filled.
                            GlobalVar.PointLevelSpectrum = str_spectrum;                            

                            if (uc_M != null)
                            {
                                if (uc_M.evrivexWaterfall1.Visible)
                                {
                                    // The waterfall receives the uc_M plotter's whole Ydata array,
                                    // and only while it is visible.
                                    uc_M.evrivexWaterfall1.AddData(uc_M.plotter_scan.Ydata, uc_M.plotter_scan.Ydata.Length);
                                }
                            }

                            // The power arrays and plot geometry are rebuilt on a size change,
                            // when a CP recalculation is pending or a resize was requested.
                            bool newPointLen = GlobalPowerValues.Length != demodSpectrumPointLen;
                            // The plotter power buffers, GlobalPowerValues, VectorErr and
                            // CHdecoded are all reallocated together, so their lengths stay equal
                            // to demodSpectrumPointLen. The plot geometry is then recalculated for
                            // uc_M and for uc_A. Both flags are cleared afterwards.
                            if (newPointLen || GlobalVar.RecalculatePointCP || GlobalVar.ResizeActivated)
                            {
                                if (uc_M != null) uc_M.plotter_scan.PowerValues = new float[demodSpectrumPointLen];
                                if (uc_A != null) uc_A.plotterSpectrum.PowerValues = new float[demodSpectrumPointLen];
                                
                                GlobalPowerValues = new float[demodSpectrumPointLen];
                                VectorErr = new float[demodSpectrumPointLen];
                                CHdecoded = new int[demodSpectrumPointLen];
                                InitGlobalPower();
                                ChangePlotParamsZoom();
                                if (uc_M != null)
                                {
                                    CalculateCPlinePoint(demodSpectrumPointLen);
                                    uc_M.InitPlotCb(true);
                                }

                                if (uc_A != null)
                                {
                                    CalculateCPlinePointA(demodSpectrumPointLen);
                                    CalculateCoordTendina();
                                    // The second argument is false when a resize triggered the
                                    // rebuild.
                                    uc_A.InitPlotCb(true, !GlobalVar.ResizeActivated);
                                }
                                GlobalVar.RecalculatePointCP = false;
                                GlobalVar.ResizeActivated = false;
                            }

                            // calcola cpvalues e coordianta cp in base alla zoom
                            CalculateCPpowerGrid(cpvalue, counterSubreceiver);
                            // newPointLen was computed before the first rebuild, so a length
                            // change runs this block as well. The arrays are then allocated and
                            // initialised a second time, and the channel start and stop range is
                            // recalculated from cpvalue's length.
                            if (newPointLen || (GlobalVar.RefrechCPtable == true))
                            {


                                if (uc_M != null) uc_M.plotter_scan.PowerValues = new float[demodSpectrumPointLen];
                                if (uc_A != null) uc_A.plotterSpectrum.PowerValues = new float[demodSpectrumPointLen];

                                GlobalPowerValues = new float[demodSpectrumPointLen];
                                VectorErr = new float[demodSpectrumPointLen];
                                CHdecoded = new int[demodSpectrumPointLen];
                                InitGlobalPower();
                                if (uc_M != null) CalculateChStart_ChStopDelegate(cpvalue.Length);
                                GlobalVar.RefrechCPtable = false;

                                // For "IHC" and "FM" nothing more is done here. In the else branch
                                // refApp is neither of those, so the grid is cleared, rebuilt from
                                // cpvalue and centered on the middle point only when refApp is
                                // "SV".
                                if ((GlobalVar.refApp == "IHC") || (GlobalVar.refApp == "FM"))
                                {
                                }
                                else
                                {
                                    if (uc_G != null)
                                    {
                                        if (((GlobalVar.refApp == "IHC") || (GlobalVar.refApp == "FM")) || (GlobalVar.refApp == "SV"))
                                        {
                                            uc_G.ClearSelectGrid();
                                            uc_G.AddgridDelegate(cpvalue, GlobalVar.CenterFreqManual.UiVal);
                                            uc_G.SelectGrid(demodSpectrumPointLen / 2, true);
                                        }
                                    }
                                }
                            }
                            else                        
                            {
                                // Without a rebuild, the grid is updated in place, only when the
                                // power array length still matches and only for "PM" with expert
                                // mode active or for "SV".
                                if (uc_G != null)
                                {
                                    if (GlobalPowerValues.Length == demodSpectrumPointLen)
                                    { 
                                        if (((GlobalVar.refApp == "PM") && (GlobalVar.PanExpertActive)) || (GlobalVar.refApp == "SV"))
                                        {
                                            uc_G.UpdategridDelegate(cpvalue, GlobalVar.CenterFreqManual.UiVal);
                                        }
                                    }
                                }
                            }

                            // ********* CALCOLA PPM CP *****************                        

                            if ((uc_M !=null) && (GlobalPowerValues.Length == demodSpectrumPointLen))
                            {
                                // The corrected channel powers are copied to each plotter element
                                // by element. The loop runs to demodSpectrumPointLen, so cpvalue
                                // must hold at least that many values.
                                if (uc_M.plotter_scan.PowerValues == null) uc_M.plotter_scan.PowerValues = new float[demodSpectrumPointLen];
                                for (int p = 0; p < demodSpectrumPointLen; p++)
                                {
                                    uc_M.plotter_scan.PowerValues[p] = cpvalue[p];
                                }
                            }

                            if ((uc_A != null) && (GlobalPowerValues.Length == demodSpectrumPointLen))
                            {
                                if (uc_A.plotterSpectrum.PowerValues == null) uc_A.plotterSpectrum.PowerValues = new float[demodSpectrumPointLen];
                                for (int p = 0; p < demodSpectrumPointLen; p++)
                                {
                                    uc_A.plotterSpectrum.PowerValues[p] = cpvalue[p];
                                }
                            }
                          
                            // The ring index moves to the next row and wraps to 0 after row
                            // PlotAvgDepth - 1. The first wrap also marks the ring as full.
                            if (PlotAvgIndex < GlobalVar.PlotAvgDepth.UiVal - 1)
                            {
                                PlotAvgIndex++;
                            }
                            else
                            {
                                PlotAvgIndex = 0;
                                PlotArrayFull = true;
                            }
                            
                            chk = 6;
                        }
                        catch (Exception ex)
                        {
                            // Logged with the M-EXC tag, after which the pass goes on to the GPS
                            // read.
                            Log("Spectrum Main Plot exception: " + ex.Message, "M-EXC");
                        }
                    }

                    {
                        // GPS data is read on every pass, whether or not GPS power is on. A
                        // negative return is logged under "Main" and the pass carries on.
                        ret = CmdReadGpsData(ref nmea_str);
                        if (ret < 0)
                        {
                            string s1 = "PAN Gps Info Error\n";

                            Log(s1, "Main");
                        }
                    }


                    // Outside sweep mode, and only while the sweep is not marked as ended, each
                    // active receiver is read in turn. The reads are the 25000-wide TETRA
                    // spectrum, the constellation, the statistics and the decode, and each
                    // receiver's results go to its own slot i.
                    if (GlobalVar.isSweepMode.HwVal == 0 && !GlobalVar.isSweepEnd) 
                    {

                        for (int i = 0; i < GlobalVar.MAXRX; i++)
                        {

                            
                            if (GlobalVar.tetraFormInfoHw.isActive[i] != 0)
                            {
                                int spectrumDataLenT = 0;
                                float[] powerValues = new float[] { };
                                // The tuning frequency is converted to MHz for the displays.
                                double tmp_freq = GlobalVar.tetraFormInfoHw.tuningFreq[i] * 0.000001;
                                // Spectrum                                
                                ret = CmdReadTetraSpectrum(GlobalVar.tetraFormInfoHw.tuningFreq[i], 25000, 2, ref spectrumDataLenT, ref powerValues, ref tetraChannel, ref channelPower);
                                chk = 7;
                                // Receiver data goes to uc_T only while the "Tetra" view is
                                // selected. It goes to uc_A only for receiver 0 while "Analyze" is
                                // selected. The antenna factor plus calibLevelOffset is passed
                                // along so the control can correct levels.
                                if (ret >= 0 && spectrumDataLenT > 0)
                                {
                                    
                                    double AF = CalculateAntennaFactor(GlobalVar.tetraFormInfoHw.tuningFreq[i]) + calibLevelOffset;
                                    if (uc_T != null)
                                        if (GlobalVar.refCtl == "Tetra") uc_T.SetDataSpectrum(i, tetraChannel, tmp_freq, powerValues, spectrumDataLenT, AF);
                                    if (uc_A != null)
                                        if ((GlobalVar.refCtl == "Analyze") && (i==0)) uc_A.SetDataSpectrum(i, tetraChannel, tmp_freq, powerValues, spectrumDataLenT, AF);

                                    
                                    chk = 8;
                                }

                                // Constellation
                                ret = 1;
                                ret = CmdReadConstellationData(i, GlobalVar.tetraFormInfoHw.tuningFreq[i], 401, ref nTetraDataLen, ref constPoints);
                                chk = 9;
                                // A constellation is passed on only when exactly 401 points came
                                // back.
                                if (ret >= 0 && nTetraDataLen == 401)
                                {
                                    if (uc_T != null)
                                        if (GlobalVar.refCtl == "Tetra") uc_T.SetDataConstellation(i, constPoints, nTetraDataLen);
                                    if (uc_A != null)
                                        if ((GlobalVar.refCtl == "Analyze") && (i == 0)) uc_A.SetDataConstellation(i, constPoints, nTetraDataLen);

                                    chk = 10;
                                }

                                // Tetra Statistic
                                tetra_statistics_verr statistics_verr = new tetra_statistics_verr();


                                ret = CmdReadTetraStatistics(i, GlobalVar.tetraFormInfoHw.tuningFreq[i], ref statistics_verr);
                                
                                // indexCP is the position of the FreqTable entry closest to this
                                // receiver's frequency. Example: entries 390,000,000, 390,025,000
                                // and 390,050,000 with tuning 390,030,000 differ by 30,000, 5,000
                                // and 20,000, so the index is 1. On a tie the earlier entry wins.
                                // An empty FreqTable makes First throw, which ends the pass in the
                                // outer catch.
                                int indexCP = Array.IndexOf(GlobalVar.FreqTable, GlobalVar.FreqTable.OrderBy(number => Math.Abs((long)number - GlobalVar.tetraFormInfoHw.tuningFreq[i])).First());

                                // When the nearest point lies past the end of the power vector,
                                // the receiver index i is used instead.
                                if (indexCP >= GlobalPowerValues.Length)
                                {
                                    indexCP = i; //solution to channel spacing
                                }

                                    if (ret == 0)
                                    {
                                        // The error vector takes the instantaneous error
                                        // percentage at the receiver's CP point, only when the
                                        // statistics read returned 0.
                                        if (indexCP >= 0 && indexCP< VectorErr.Length) VectorErr[indexCP] = (float)statistics_verr._verr_perc;

                                        chk = 11;

                                        // The last good statistics are kept per receiver. The
                                        // stats string shows the value, minimum, maximum and
                                        // average (as percentages), the count and the elapsed
                                        // time, each padded to width 10.
                                        lastgood_statistic[i] = statistics_verr;
                                        GlobalVar.Tetra_statistic[i].Value = lastgood_statistic[i]._verr_perc;

                                        GlobalVar.TetraInfoStr3[i] = (GlobalVar.Tetra_statistic[i].Value.ToString("0.00") + "%").PadLeft(10) + "\n" +
                                                                    (GlobalVar.Tetra_statistic[i].MinVal.ToString("0.00") + "%").PadLeft(10) + "\n" +
                                                                    (GlobalVar.Tetra_statistic[i].MaxVal.ToString("0.00") + "%").PadLeft(10) + "\n" +
                                                                    (GlobalVar.Tetra_statistic[i].AVG.ToString("0.00") + "%").PadLeft(10) + "\n" +
                                                                GlobalVar.Tetra_statistic[i].Counter.ToString().PadLeft(10) + "\n" +
                                                                GlobalVar.Tetra_statistic[i]._timer.Elapsed.ToString(@"d\.hh\:mm\:ss").PadLeft(10);

                                        GlobalVar.VerAnalyzePlot = GlobalVar.Tetra_statistic[i].Value;
                                        if (uc_A != null) 
                                        { 
                                            // indexHistory steps down from 9 to 0 and wraps back
                                            // to 9. The Invoke block later passes it to
                                            // RefreshAnalyzeGraph.
                                            indexHistory--;
                                            if (indexHistory < 0)
                                            {
                                                indexHistory = 9;
                                            }
                                            uc_A.AddVerHistory(0, GlobalVar.VerAnalyzePlot, GlobalVar.Tetra_statistic[i].MinVal, GlobalVar.Tetra_statistic[i].MaxVal, GlobalPowerValues[indexCP]); 
                                        }

                                        if ((uc_A != null)&&(i==0))
                                        {
                                            // Checks per minute: the counter divided by the
                                            // elapsed minutes. Example: a counter of 120 after
                                            // 90,000 ms gives 120 / 1.5 = 80. The "##" format
                                            // prints nothing for a value that rounds to 0.
                                            double min = GlobalVar.Tetra_statistic[i]._timer.ElapsedMilliseconds / 60000D;
                                            double cppm = (double)GlobalVar.Tetra_statistic[i].Counter / min;

                                            GlobalVar.TetraInfoStrVER = (GlobalVar.Tetra_statistic[i].Value.ToString("0.00") + "%").PadLeft(10) + "\n" +
                                                                        (GlobalVar.Tetra_statistic[i].MinVal.ToString("0.00") + "%").PadLeft(10) + "\n" +
                                                                        (GlobalVar.Tetra_statistic[i].MaxVal.ToString("0.00") + "%").PadLeft(10) + "\n" +
                                                                        (GlobalVar.Tetra_statistic[i].AVG.ToString("0.00") + "%").PadLeft(10) + "\n" +
                                                                        (GlobalVar.Tetra_statistic[i].Disp.ToString("0.00") + "%").PadLeft(10) + "\n" +
                                                                        GlobalVar.Tetra_statistic[i].Standard_Deviation().ToString("0.00").PadLeft(10) + "\n" +
                                                                        GlobalVar.Tetra_statistic[i].Counter.ToString().PadLeft(10) + "\n" +
                                                                        cppm.ToString("##").PadLeft(10, ' ') + "\n" +
                                                                        GlobalVar.Tetra_statistic[i]._timer.Elapsed.ToString(@"d\.hh\:mm\:ss").PadLeft(10);
                                        }

                                    }

                                // Tetra Decode
                                ret = 0;
                                TetraInfo tmpinfo = new TetraInfo();
                                ret = CmdReadTetraDecode(i, GlobalVar.isSweepMode.HwVal, GlobalVar.tetraFormInfoHw.tuningFreq[i], ref tmpinfo);
                                chk = 12;
                                if (ret == 0)
                                {
                                    // The decode is copied into a fresh TetraInfo. Neighbours are
                                    // taken only when the main cell reports adjacent cells. The
                                    // level comes from GlobalPowerValues at indexCP, or -200 when
                                    // there is no index.
                                    TetraInfo tmp = new TetraInfo();
                                    tmp.main = tmpinfo.main;
                                    if (tmpinfo.main._nadjCells != 0)
                                    {
                                        tmp.neighbours = tmpinfo.neighbours;
                                    }
                                    tmp.DEG = 0;
                                    if(indexCP>=0) tmp.LEV = GlobalPowerValues[indexCP];
                                    else
                                    {
                                        tmp.LEV = -200;
                                    }
                                    
                                    tmp.FLAGS = 0;
                                    tmp.FreqScan = GlobalVar.tetraFormInfoHw.tuningFreq[i];
                                    // Only the two low bits of the secondary-channel check are
                                    // kept. One downlink-usage mask bit is then ORed in, and a
                                    // usage value outside the five listed cases adds none.
                                    tmp.FLAGS |= (int)GlobalVar.VerifyTetraSecondaryChannel(tmp);
                                    tmp.FLAGS &= 3;

                                    switch ((DownLinkUsage)tmp.main._dl_usage)
                                    {
                                        case DownLinkUsage.DL_USAGE__ACCESS_ASSIGNAMENT:
                                            tmp.FLAGS |= (int)DownLinkUsageMask.DL_USAGE_MASK__ACCESS_ASSIGNAMENT;
                                            break;
                                        case DownLinkUsage.DL_USAGE__TM_DATA:
                                            tmp.FLAGS |= (int)DownLinkUsageMask.DL_USAGE_MASK__TM_DATA;
                                            break;
                                        case DownLinkUsage.DL_USAGE__ASSIGMENT:
                                            tmp.FLAGS |= (int)DownLinkUsageMask.DL_USAGE_MASK__ASSIGMENT;
                                            break;
                                        case DownLinkUsage.DL_USAGE__TRAFFIC:
                                            tmp.FLAGS |= (int)DownLinkUsageMask.DL_USAGE_MASK__TRAFFIC;
                                            break;
                                        case DownLinkUsage.DL_USAGE__ANNOUNCED_CELL_RESELECT_PARAMETERS:
                                            tmp.FLAGS |= (int)DownLinkUsageMask.DL_USAGE_MASK__ANNOUNCED_CELL_RESELECT_PARAMETERS;
                                            break;
                                    }


                                    // The decode count saturates at 2. It is reset to 0 when the
                                    // hardware is reprogrammed (the per-receiver reset above), so
                                    // "> 0" means at least one decode since the last retune.
                                    if (DecodedTetraCount[i] < 2)
                                    {
                                        DecodedTetraCount[i]++;
                                    }

                                    //timeout
                                    if (DecodedTetraCount[i] > 0)
                                    {
                                        // In the "PM" application the decode is written to the
                                        // TETRA table, and the row index it returns is stored in
                                        // CHdecoded at the receiver's CP point.
                                        if (GlobalVar.refApp == "PM")
                                        {
                                            int indexCH = DataTetraRead(0, tmp, GlobalVar.tetraFormInfoHw.tuningFreq[i]);
                                            if(indexCP >= 0 && indexCP< CHdecoded.Length) CHdecoded[indexCP] = indexCH;
                                            
                                        }                                       

                                        // The NET value is taken from the NET table at the CP
                                        // point when the index is in range.
                                        if(indexCP >=0 && indexCP < GlobalVar.NETtable.Length) tmp.NET = GlobalVar.NETtable[indexCP];
                                        chk = 13;

                                        string s1 = lastgood_statistic[i]._ferr_Hz.ToString() + "Hz";

                                        chk = 14;
                                        // The neighbour list is rebuilt from the previous list and
                                        // this decode, and appended as the last line of the info
                                        // text.
                                        GlobalVar.TetraNeig[i] = CalculateNeighList(GlobalVar.TetraNeig[i], tmp);

                                        // Each info line is padded to PadLeftForm. The
                                        // frequency-error line uses the last good statistics, not
                                        // the statistics read in this pass.
                                        GlobalVar.TetraInfoStr[i] = tmp.main._dl_freq.ToString().PadLeft(GlobalVar.PadLeftForm) + "\n" +
                                                                    tmp.main._ul_freq.ToString().PadLeft(GlobalVar.PadLeftForm) + "\n" +
                                                                    tmp.main._main_carrier.ToString().PadLeft(GlobalVar.PadLeftForm) + "\n" +
       (tmp.main._mcc.ToString() + "(" + DecodeCodeMCC(tmp.main._mcc) + ")").PadLeft(GlobalVar.PadLeftForm) + "\n" +
                                                                    tmp.main._mnc.ToString().PadLeft(GlobalVar.PadLeftForm) + "\n" +
                                                                    tmp.main._fn.ToString().PadLeft(GlobalVar.PadLeftForm) + "\n" +
                                                                    tmp.main._mn.ToString().PadLeft(GlobalVar.PadLeftForm) + "\n" +
                                                                    s1.PadLeft(GlobalVar.PadLeftForm) + "\n" +
                                                                    GlobalVar.TetraNeig[i];

                                        // The second info string carries the level with two
                                        // decimals and the location area.
                                        GlobalVar.TetraInfoStr2[i] = tmp.LEV.ToString("0.00") + "\n" + tmp.main._la;

                                        // AGGIORNA TIMEOUT
                                        GlobalVar.DecodedTetraTimeoutMan[i].Restart();
                                    }

                                }
                                else // reset TETRA 1SEC
                                {
                                    // A failed decode clears the analyze value at once, but the
                                    // receiver's info texts and neighbour list stay until a full
                                    // second has passed since the last good decode. Example: a
                                    // decode at t = 0 and failures at 500 ms and 1200 ms leave the
                                    // text shown after the first failure and clear it after the
                                    // second.
                                    GlobalVar.VerAnalyzePlot = -1;
                                    if (GlobalVar.DecodedTetraTimeoutMan[i].ElapsedMilliseconds > 1000)
                                    {
                                        GlobalVar.TetraInfoStr[i] = null;
                                        GlobalVar.TetraInfoStr2[i] = null;
                                        GlobalVar.TetraNeig[i] = ("");
                                    }
                                }

                            }
                        }

                    }
                    else if (GlobalVar.isSweepMode.HwVal == 1 && !GlobalVar.isSweepEnd)
                    {
                        // In sweep mode every slot of the sweep table with isActive equal to 1 is
                        // read, using the sweep frequency rather than the receiver table.
                        for (int i = 0; i < GlobalVar.FreqSweepTable.isActive.Length; i++)
                        {
                            if ((GlobalVar.FreqSweepTable.isActive[i] == 1))
                            {
                                uint localfreq = GlobalVar.FreqSweepTable.tuningFreq[i];
                                double localfreqdouble = GlobalVar.FreqSweepTable.tuningFreq[i] * 0.000001;
                                int tmpchannel = GlobalVar.CalculateChannel(localfreqdouble);
                                int spectrumDataLenSW = 0;
                                float[] powerValues = new float[] { };
                                // Spectrum
                                ret = CmdReadTetraSpectrum(localfreq, 25000, 2, ref spectrumDataLenSW, ref powerValues, ref tetraChannel, ref channelPower);
                                chk = 7;
                                // In sweep mode spectrum data goes only to uc_T, and only while
                                // the "Tetra" view is selected.
                                if (ret >= 0 && spectrumDataLenSW > 0)
                                {
                                    double AF = CalculateAntennaFactor(localfreq) + calibLevelOffset;
                                    if (uc_T != null)
                                        if (GlobalVar.refCtl == "Tetra") uc_T.SetDataSpectrum(i, tetraChannel, localfreqdouble, powerValues, spectrumDataLenSW, AF);
                                    chk = 8;
                                }

                                // Constellation
                                ret = 1;
                                ret = CmdReadConstellationData(i, localfreq, 401, ref nTetraDataLen, ref constPoints);
                                chk = 9;
                                // Unlike the receiver path, any constellation with at least one
                                // point is passed on.
                                if (ret >= 0 && nTetraDataLen > 0)
                                {
                                    if (uc_T != null)
                                        if (GlobalVar.refCtl == "Tetra") uc_T.SetDataConstellation(i, constPoints, nTetraDataLen);
                                    chk = 10;
                                }

                                // Tetra Statistic
                                tetra_statistics_verr statistics_verr = new tetra_statistics_verr();
                                ret = CmdReadTetraStatistics(i, GlobalVar.FreqSweepTable.tuningFreq[i], ref statistics_verr);
                                // Here indexCP is an exact match in FreqTable, or -1 when the
                                // sweep frequency is not in it. In that case the statistics are
                                // not stored.
                                int indexCP = Array.IndexOf(GlobalVar.FreqTable, localfreq);
                                if (ret == 0)
                                {
                                    chk = 15;
                                    if (indexCP >= 0 && indexCP < VectorErr.Length)
                                    {
                                        lastgood_statistic[i] = statistics_verr;
                                        GlobalVar.Tetra_statistic[i].Value = lastgood_statistic[i]._verr_perc;
                                        // The sweep path stores the running average error in
                                        // VectorErr, not the instantaneous value stored by the
                                        // receiver path.
                                        VectorErr[indexCP] = GlobalVar.Tetra_statistic[i].AVG;
                                    }
                                }

                                // Tetra Decode
                                ret = 0;
                                TetraInfo tmpinfo = new TetraInfo();
                                ret = CmdReadTetraDecode(i, GlobalVar.isSweepMode.HwVal, localfreq, ref tmpinfo);
                                chk = 16;
                                if (ret == 0)
                                {
                                    // DecodedTetraSweep marks the slot as decoded;
                                    // CheckDecodedTetraSweep reads it at the end of this sweep
                                    // branch.
                                    GlobalVar.DecodedTetraSweep[i] = true;
                                    TetraInfo tmp = new TetraInfo();
                                    // The debug text is shown on uc_M.labeldebug by the Invoke
                                    // block, which clears newDebug again.
                                    strDebug = "Decoded CH " + tmpchannel.ToString() + "...";
                                    newDebug = 1;
                                    tmp.main = tmpinfo.main;
                                    if (tmpinfo.main._nadjCells != 0)
                                    {
                                        tmp.neighbours = tmpinfo.neighbours;
                                    }
                                    tmp.DEG = 0;
                                    if (indexCP < 0)
                                    {
                                        tmp.LEV = -200;
                                    }
                                    else
                                        tmp.LEV = GlobalPowerValues[indexCP];

                                    tmp.FLAGS = 0;
                                    tmp.FreqScan = localfreq;

                                    tmp.FLAGS |= (int)GlobalVar.VerifyTetraSecondaryChannel(tmp);
                                    tmp.FLAGS &= 3;

                                    switch ((DownLinkUsage)tmp.main._dl_usage)
                                    {
                                        case DownLinkUsage.DL_USAGE__ACCESS_ASSIGNAMENT:
                                            tmp.FLAGS |= (int)DownLinkUsageMask.DL_USAGE_MASK__ACCESS_ASSIGNAMENT;
                                            break;
                                        case DownLinkUsage.DL_USAGE__TM_DATA:
                                            tmp.FLAGS |= (int)DownLinkUsageMask.DL_USAGE_MASK__TM_DATA;
                                            break;
                                        case DownLinkUsage.DL_USAGE__ASSIGMENT:
                                            tmp.FLAGS |= (int)DownLinkUsageMask.DL_USAGE_MASK__ASSIGMENT;
                                            break;
                                        case DownLinkUsage.DL_USAGE__TRAFFIC:
                                            tmp.FLAGS |= (int)DownLinkUsageMask.DL_USAGE_MASK__TRAFFIC;
                                            break;
                                        case DownLinkUsage.DL_USAGE__ANNOUNCED_CELL_RESELECT_PARAMETERS:
                                            tmp.FLAGS |= (int)DownLinkUsageMask.DL_USAGE_MASK__ANNOUNCED_CELL_RESELECT_PARAMETERS;
                                            break;
                                    }

                                    // The sweep decode count saturates at 2, like the receiver
                                    // count.
                                    if (GlobalVar.DecodedTetraCountSweep[i] < 2)
                                    {
                                        GlobalVar.DecodedTetraCountSweep[i]++;
                                    }

                                    //timeout                                
                                    if (GlobalVar.DecodedTetraCountSweep[i] > 0)
                                    {
                                        // freqTableIdx is another exact-match lookup of the sweep
                                        // frequency, passed to DataTetraReadSweep. Like indexCP it
                                        // is -1 when the frequency is not in FreqTable.
                                        int freqTableIdx = Array.FindIndex(GlobalVar.FreqTable, x => x == localfreq);

                                        if (GlobalVar.refApp == "PM")
                                        {
                                            int indexCH = DataTetraReadSweep(freqTableIdx, tmp, localfreq);
                                            if (indexCP >= 0 && indexCP < CHdecoded.Length) CHdecoded[indexCP] = indexCH;
                                        }

                                        // A measurement row is saved only when the sweep frequency
                                        // is in FreqTable, with the error percentage from this
                                        // pass's statistics.
                                        if (indexCP >= 0) SaveOnTblMisurazioni(tmp, localfreq, statistics_verr._verr_perc);


                                        if (indexCP >= 0 && indexCP < GlobalVar.NETtable.Length) tmp.NET = GlobalVar.NETtable[indexCP];
                                        chk = 17;


                                        string s1 = statistics_verr._verr_perc.ToString() + "%";
                                        string s2 = statistics_verr._ferr_Hz.ToString() + "Hz";

                                        GlobalVar.TetraNeig[i] = CalculateNeighList(GlobalVar.TetraNeig[i], tmp);

                                        // The sweep info text is not padded. It carries both the
                                        // error percentage and the frequency error from this
                                        // pass's statistics, followed by the neighbour list.
                                        GlobalVar.TetraInfoStr[i] = tmp.main._dl_freq.ToString() + "\n" +
                                                                    tmp.main._ul_freq.ToString() + "\n" +
                                                                    tmp.main._main_carrier.ToString() + "\n" +
                                                                    tmp.main._mcc.ToString() + "(" + DecodeCodeMCC(tmp.main._mcc) + ")" + "\n" +
                                                                    tmp.main._mnc.ToString() + "\n" +
                                                                    tmp.main._fn.ToString() + "\n" +
                                                                    tmp.main._mn.ToString() + "\n" +
                                                                    s1 + "\n" +
                                                                    s2 + "\n" +
                                                                    GlobalVar.TetraNeig[i];

                                        GlobalVar.TetraInfoStr2[i] = tmp.LEV.ToString("0.00") + "\n" +
                                                                     tmp.main._la;
                                    }
                                }
                            }
                        }
                        // CheckDecodedTetraSweep sets NextScan through ref. When it returns true
                        // and no next block is pending, the sweep is ended. Otherwise the next
                        // block is loaded at the NextScan check on the following pass.
                        if (CheckDecodedTetraSweep(ref NextScan))
                        {
                            if (!NextScan)
                            {
                                SweepEnd();
                            }
                        }
                    }
                    else
                    {
                        // With no sweep running, the debug label is set to a single space.
                        strDebug = " ";
                        newDebug = 1;
                    }



                    // STOP SCAN CP
                    if (TimerCP.IsRunning && (TimerCP.ElapsedMilliseconds >= GlobalVar.CP_TimeList[GlobalVar.CP_Time.UiVal] * 1000))
                    {
                        // The CP window closes after the selected CP_TimeList entry in seconds (10
                        // gives 10,000 ms). It is saved only when sweep mode is off and the sweep
                        // has ended. Until then the timer keeps running past its limit.
                        if (GlobalVar.isSweepMode.HwVal == 0 && GlobalVar.isSweepEnd)
                        {
                            GlobalVar.PanCPstart = false;
                            TimerCP.Stop();
                            TimerCP.Reset();
                            // The power and error vectors are saved as one CP measurement, and the
                            // sub-receiver scan then starts.
                            SaveOnTbAlllMisurazioni(GlobalPowerValues, VectorErr);
                            StartSubReceiver();
                        }
                    }

                    // Invoke blocks until the UI thread has run this delegate, so every control
                    // refresh below happens once per pass, before the sleep.
                    this.Invoke(new MethodInvoker(delegate
                    {
                        string s1 = "";
                        if (uc_G != null)
                        {
                            // s1 receives the CP timer text from uc_G, and the CP-in-progress
                            // status below uses it.
                            s1 = uc_G.UpbatelblTimerCP(TimerCP.Elapsed, TimerCP.IsRunning);
                            uc_G.UpdateButtonDegRot();
                        }

                        if (uc_M != null)
                        {
                            // The plot label is rewritten only when a sub-receiver retune or
                            // another writer has set updatePlotlbl, then the flag is cleared.
                            if (updatePlotlbl)
                            {
                                uc_M.SetLabelFreqPlot(GlobalVar.CenterFreqManual.UiVal);
                                updatePlotlbl = false;
                            }

                            uc_M.plotter_scan.Refresh();
                            uc_M.evrivexWaterfall1.Refresh();
                            if (newDebug == 1)
                            {
                                uc_M.labeldebug.Text = strDebug;
                                newDebug = 0;
                            }

                        }
                        if (uc_T != null) uc_T.RefreshTetraGraph();

                        if (uc_A != null)
                        {
                            if (updatePlotlbl_A)
                            {
                                uc_A.SetLabelFreqPlot(GlobalVar.CenterFreqManual.UiVal);
                                updatePlotlbl_A = false;
                            }
                            uc_A.RefreshAnalyzeGraph(indexHistory);
                        }

                        // Only one status message is shown per pass, picked in this order: sweep
                        // decoding progress, CP timer, sub-receiver scan, recording countdown,
                        // rotor angle. If none applies, the help text for "IHC" or "FM" on the
                        // "Mappa" view is shown, or the status is cleared.
                        if (GlobalVar.isSweepMode.HwVal == 1 && !GlobalVar.isSweepEnd)
                        {
                            SetTStatusScanCb(Traduci("Decoding channels in progress ... ", "msg_0009") + PointerFreqTable.ToString() + "//" + GlobalVar.FreqTable.Length.ToString());
                        }
                        else if (TimerCP.IsRunning)
                        {
                            SetTStatusScanCb(Traduci("CP Measurements in progress ... ", "msg_0010") + s1);
                        }
                        else if (ScansioneSubReceiver)
                        {
                            string CPtime = "";
                            // The slot's stopwatch may not exist yet, so nothing is shown until it
                            // does. Elapsed time is shown in whole seconds by integer division, so
                            // 2999 ms shows as 2sec.
                            if (GlobalVar.TimerSubReceiver[counterSubreceiver] != null)
                            {
                                CPtime = Convert.ToString(GlobalVar.TimerSubReceiver[counterSubreceiver].ElapsedMilliseconds / 1000) + "sec";
                                if(!GlobalVar.SubReciverUi.TrigEnable[counterSubreceiver])
                                    SetTStatusScanCb(Traduci("Sub Receiver", "GRPSUBRECIV") + " " + (counterSubreceiver + 1).ToString() + " " + Traduci("CP Measurements in progress ... ", "msg_0010") + CPtime);
                                else
                                {
                                    if(!SubReceiverTrigStarted)
                                        SetTStatusScanCb(Traduci("Sub Receiver", "GRPSUBRECIV") + " " + (counterSubreceiver + 1).ToString() + " Wait for Trigger ..." + CPtime);
                                    else
                                        SetTStatusScanCb(Traduci("Sub Receiver", "GRPSUBRECIV") + " " + (counterSubreceiver + 1).ToString() + " " + Traduci("CP Measurements in progress ... ", "msg_0010") + CPtime);
                                }
                            }
                        }
                        else if (GlobalVar.timerRec.IsRunning)
                        {                           
                            // Seconds left before the recording stop check fires. It includes the
                            // same extra 1000 ms used by that check.
                            int tmp = (int)((GlobalVar.RecDurationTime_ms + 1000 - GlobalVar.timerRec.ElapsedMilliseconds) / 1000);   
                            SetTStatusScanCb(Traduci("RECORDING ... ", "msg_0059") + tmp + " s");
                        }
                        else if (GlobalVar.rotor._rotEnabled && GlobalVar.rotor._rotOpened && (GlobalVar.refApp == "PM")) // ADD ROTOR TETRA
                        {
                            // A negative _CP_DegRotor is shown as a rotor error instead of an
                            // angle.
                            if (GlobalVar.rotor._CP_DegRotor >= 0)
                            {
                                SetTStatusScanCb("ROTOR: " + GlobalVar.rotor._CP_DegRotor.ToString() + "°");
                            }
                            else
                            {
                                SetTStatusScanCb("ROTOR ERR");
                            }
                        }
                        else
                        {
                            bool clear = true;
                            switch (GlobalVar.refApp)
                            {
                                case "IHC":
                                case "FM":
                                    if (GlobalVar.refCtl == "Mappa")
                                    {
                                        SetTStatusScanCb(Traduci("HELP: right click to zoom in/out.Use key down to map drag", "msg_0011"));
                                        clear = false;
                                    }
                                    break;

                                default:
                                    break;
                            }
                            if (clear) ClearTStatusScan();
                        }

                        // The overload icon follows GlobalVar.Overload_Flag on each pass.
                        if (GlobalVar.Overload_Flag != 0)
                        {
                            imgOverload.Visible = true;
                        }
                        else
                        {
                            imgOverload.Visible = false;
                        }

                    }));                    

                    // The pass period is the time spent in the pass plus this sleep, read from the
                    // UI value on each pass, so a change applies from the next pass.
                    Thread.Sleep(GlobalVar.UIResfreshTime.UiVal);

                }
                catch (Exception ex)
                {
                    string s1 = "";
                    // The message is chosen from chk, with cp added where it names a receiver.
                    // After logging, the loop goes straight to the next pass; the sleep at the end
                    // of the try block is skipped on this path.
                    switch (chk)
                    {
                        case 0:
                            s1 = "TetraFormInfo object exception: " + ex.Message;
                            break;
                        case 1:
                            s1 = "UpdateHwCalibrationVariables() exception: " + ex.Message;
                            break;
                        case 2:
                            s1 = "UpdateHwFrontEndVariables() exception: " + ex.Message;
                            break;
                        case 3:
                            s1 = "CalculateChannel() or Tetra_Form[" + cp.ToString() + "].LoadTetraInfoSmall() exception: " + ex.Message;
                            break;
                        case 4:
                            s1 = "CmdRead5MHzSpectrum(...) exception: " + ex.Message;
                            break;
                        case 5:
                            s1 = "Spectrum Main Plot exception: " + ex.Message;
                            break;
                        case 6:
                            if(GlobalVar.isSweepMode.HwVal==0) s1 = "CmdReadTetraSpectrum() on " + cp.ToString() + "° spectrum exception: " + ex.Message;
                            else s1 = "SweepMode: End Spectrum Main Plot,  exception: " + ex.Message;
                            break;
                        case 7:
                            s1 = "Tetra_Form[" + cp.ToString() + "].SetDataSpectrum() exception: " + ex.Message;
                            break;
                        case 8:
                            s1 = "CmdReadConstellationData() on " + cp.ToString() + "° spectrum exception: " + ex.Message;
                            break;
                        case 9:
                            s1 = "Tetra_Form[" + cp.ToString() + "].SetDataConstellation() exception: " + ex.Message;
                            break;
                        case 10:
                            s1 = "CmdReadTetraStatistics() on " + cp.ToString() + "° spectrum exception: " + ex.Message;
                            break;
                        case 11:
                            s1 = "CmdReadTetraDecode() on " + cp.ToString() + "° spectrum exception: " + ex.Message;
                            break;
                        case 12:
                            s1 = "DataTetraRead() tetra table exception: " + ex.Message;
                            break;
                        case 13:
                            s1 = "Tetra_Form[" + cp.ToString() + "].LoadTetraInfo() exception: " + ex.Message;
                            break;
                        case 14:
                            s1 = "SweepMode: CmdReadTetraStatistics()  exception: " + ex.Message;
                            break;
                        case 15:
                            s1 = "SweepMode: CmdReadTetraDecode() exception: " + ex.Message;
                            break;
                        case 16:
                            s1 = "SweepMode: DataTetraReadSweep() tetra table exception: " + ex.Message;
                            break;
                        case 17:
                            s1 = "SweepMode: end-loop exception: " + ex.Message;
                            break;
                    }
                    Log(s1, "M-EXC");
                }
                
            }
            
            // A restart warning is shown if RunVnaThread is still set when the loop has been left.
            // The exit is logged either way.
            if (GlobalVar.RunVnaThread)
            {
                MessageBox.Show("Problem found. Please restart hw and sw", "Warning");
            }
            Log("Exit OCTA Thread", "M-EXC");

        }      
    }
}
