/*
 * Pushes settings chosen in the UI out to the receiver hardware: a calibration front end reached
 * over I2C and EEPROM, a PPM synthesizer decoder, and Cypress USB transfers. Each setting is a
 * pair of UiVal (requested) and HwVal (last applied), and most methods act only when the two
 * differ, then copy UiVal into HwVal so the work runs once per change. Calibration and PPM work
 * runs only in service mode. Calibration state changes end in a call to Calibrate, which refreshes
 * the shared calibFreqOffset and calibLevelOffset. CompensateFrontEnd turns the enabled front-end
 * entries into one frequency offset and one level offset.
 */
using MainSolution;
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using DataAccessLayer;


namespace DralaDex
{
    public partial class fMain : Form
    {
        /// <summary>
        /// Applies calibration changes in service mode. A change to EnableCalibration switches the
        /// whole front end between calibration and normal mode. Otherwise, while calibration stays
        /// on, it walks every front-end entry and carries out that entry's pending state. There are
        /// two passes: first the entries whose calibration is off, then the entries whose
        /// calibration is on. Each state that finishes its work is set back to hwIDLE in both UiVal
        /// and HwVal, so it does not run again.
        /// </summary>
        private void UpdateHwCalibrationVariables()
        {
            // Outside service mode nothing is applied, and HwVal keeps its old value, so a pending
            // change runs once service mode is entered.
            if (!GlobalVar.ServiceMode)
                return;

            int ret;
            string str;
            // Copying UiVal into HwVal first makes the toggle run only once. The checks below read
            // HwVal, which now holds the new mode.
            if (EnableCalibration.HwVal != EnableCalibration.UiVal)
            {
                EnableCalibration.HwVal = EnableCalibration.UiVal;
                // The ExtIO service mode follows the calibration flag: on when the flag is 1, off
                // otherwise.
                ret = CmdExtIOServiceMode(EnableCalibration.UiVal == 1);
                // When GPS power-on is configured, the GPS receiver is switched off while
                // calibrating and back on when leaving calibration.
                if (EnableCalibration.HwVal == 1 && GlobalVar.EnableGpsPowerOn)
                {
                    ret = CmdGpsRecvOff();
                    PrintMainDebug("GPS disabled", ret);
                }
                else if (EnableCalibration.HwVal == 0 && GlobalVar.EnableGpsPowerOn)
                {
                    ret = CmdGpsRecvOn();
                    PrintMainDebug("GPS enabled", ret);
                }
                // On entering calibration, the per-entry calibration enables are synced first. The
                // pass that runs later then sees no change in them and starts from the default
                // state. SendI2Ccommands(true) writes the front end in its calibration form.
                if (EnableCalibration.HwVal == 1)
                {
                    // initialize all state and command variables with UI values to restore default condition in calibration mode
                    for (int i = 0; i < GlobalVar.FrontendWork.enCalibration.Length; i++)
                    {
                        GlobalVar.FrontendWork.enCalibration[i].HwVal = GlobalVar.FrontendWork.enCalibration[i].UiVal;
                    }
                    ret = SendI2Ccommands(true);
                    PrintMainDebug("Initialize front end in calibration mode, set default", ret);
                }
                else
                {
                    // On leaving calibration, the table values are rebuilt first so that
                    // SendI2Ccommands(false) writes commands built from the current values.
                    ret = InitializeFrontEndTableValues(); // Re-calculate with OL1Frequency and OL2Frequency
                    ret = SendI2Ccommands(false);
                    PrintMainDebug("Initialize front end in normal mode, send I2C command", ret);
                }
            }
            else
            {
                // No toggle happened and calibration is off, so there is nothing for the entry
                // passes to do.
                if (EnableCalibration.HwVal == 0)
                    return;
                str = "";
                // The per-entry calibration enables are taken from the UI on every call, before
                // either pass reads them.
                for (int i = 0; i < GlobalVar.FrontendWork.enCalibration.Length; i++)
                {
                    GlobalVar.FrontendWork.enCalibration[i].HwVal = GlobalVar.FrontendWork.enCalibration[i].UiVal;
                }
                ret = 0;
                bool wrt = false;
                byte cmdCntrl;
                // First pass: only entries whose calibration is disabled, and only those whose
                // requested state changed. Of their states, only -1 is acted on, and it restores
                // the normal, uncalibrated setup for that entry.
                for (int i = 0; i < GlobalVar.FrontendWork.frontEndInfo.Count; i++)
                {
                    // Entries 7 and 18 are never handled on their own. Their commands are merged
                    // into the commands of OCTA_IF2filtFreq008 and OCTA_IF2filtFreq2 below.
                    if (i == 7 || i == 18)
                        continue;
                    if (GlobalVar.FrontendWork.enCalibration[i].HwVal == 0)
                    {
                        // Copying the state before the switch means a failed command is not
                        // retried until the UI changes the state again.
                        if (GlobalVar.FrontendWork.state[i].HwVal != GlobalVar.FrontendWork.state[i].UiVal)
                        {
                            GlobalVar.FrontendWork.state[i].HwVal = GlobalVar.FrontendWork.state[i].UiVal;
                            ret = 0;
                            wrt = false;
                            switch (GlobalVar.FrontendWork.state[i].HwVal)
                            {
                                case -1:
                                    if (i == (int)FrontEndIndex.ExtIOClkFreqCorr) // i==0
                                    {
                                        // In this pass the calibration enable is 0, so sw is
                                        // false. Clock frequency correction is then enabled and
                                        // base band level calibration is disabled.
                                        bool sw = (GlobalVar.FrontendWork.enCalibration[i].HwVal == 1);
                                        ret = CmdEnableClockFreqCorrection(!sw);
                                        str = " ExtIO enable Clock Freq correction";
                                        wrt = true;
                                    }
                                    else if (i == (int)FrontEndIndex.OctaBBandLevCal) // i==2
                                    {
                                        bool sw = (GlobalVar.FrontendWork.enCalibration[i].HwVal == 1);
                                        ret = CmdEnableBBandLevelCalibration(sw);
                                        str = " OCTA dll disable Base Band level calibration";
                                        wrt = true;
                                    }

                                    // send predefined command to I2C, normally are the commands about local oscillators
                                    if (GlobalVar.FrontendWork.frontEndInfo[i].command != null)
                                    {
                                        // A negative index means the control code is not in
                                        // frontEndCommands. The entry is then logged as
                                        // unavailable with ret -1.
                                        int indxCmd = FindI2CCommand(GlobalVar.FrontendWork.frontEndInfo[i].command.Control);
                                        if (indxCmd >= 0)
                                        {
                                            // for a few commands has to be changed the order in which are writed, IF1 and IF2 respectively
                                            bool update = frontEndCommands[indxCmd].Update(false, GlobalVar.FrontendWork.frontEndInfo[i].command);
                                            // For the two paired entries, the partner's command is
                                            // merged in with the flag reversed. The second
                                            // Update's return value replaces the first, so only
                                            // the last merge decides whether the I2C write
                                            // happens.
                                            if (i == (int)FrontEndIndex.OCTA_IF2filtFreq008)
                                            {
                                                update = frontEndCommands[indxCmd].Update(true, GlobalVar.FrontendWork.frontEndInfo[7].command);
                                            }
                                            if (i == (int)FrontEndIndex.OCTA_IF2filtFreq2)
                                            {
                                                update = frontEndCommands[indxCmd].Update(true, GlobalVar.FrontendWork.frontEndInfo[18].command);
                                            }
                                            if (update)
                                            {
                                                // A 10 ms pause comes before every I2C write in this
                                                // method.
                                                Thread.Sleep(10);
                                                ret = WriteI2C(frontEndCommands[indxCmd].Control, frontEndCommands[indxCmd].Data);
                                                if (ret < 0)
                                                    str += " Tx I2C: ERROR";
                                                else
                                                    str += " Tx I2C: OK, ctrl " + frontEndCommands[indxCmd].Control.ToString("X02") + ", data " + frontEndCommands[indxCmd].Data[0].ToString("X02") + ", " + frontEndCommands[indxCmd].Data[1].ToString("X02");
                                                // After a successful merge, the offsets are
                                                // recomputed so the new front-end setting is
                                                // reflected in calibFreqOffset and calibLevelOffset.
                                                Calibrate(ref calibFreqOffset, ref calibLevelOffset);
                                            }
                                            else
                                            {
                                                ret = -1;
                                                str += " I2C command not available";
                                            }
                                        }
                                        else
                                        {
                                            ret = -1;
                                            str += " I2C command not available";
                                        }
                                        wrt = true;
                                    }
                                    else
                                    {
                                        // An entry with no I2C command still refreshes the
                                        // calibration offsets, but nothing is logged because wrt
                                        // stays false.
                                        Calibrate(ref calibFreqOffset, ref calibLevelOffset);
                                    }
                                    break;
                            }
                            // The log text is cleared after printing, so messages from one entry
                            // do not run into the next.
                            if (wrt)
                            {
                                PrintMainDebug(str, ret);
                                str = "";
                            }
                        }
                    }
                }
                // Second pass: only entries whose calibration is enabled and whose requested state
                // changed. Here the state chooses among preset load, manual load, EEPROM write and
                // EEPROM read.
                for (int i = 0; i < GlobalVar.FrontendWork.frontEndInfo.Count; i++)
                {
                    if (i == 7 || i == 18)
                        continue;
                    if (GlobalVar.FrontendWork.enCalibration[i].HwVal == 1)
                    {
                        if (GlobalVar.FrontendWork.state[i].HwVal != GlobalVar.FrontendWork.state[i].UiVal)
                        {
                            GlobalVar.FrontendWork.state[i].HwVal = GlobalVar.FrontendWork.state[i].UiVal;
                            // The EEPROM settings are cast down to byte and ushort, so the control
                            // and address-size fields must fit in 0 to 255 and the address in 0 to
                            // 65535.
                            cmdCntrl = (byte)GlobalVar.FrontendWork.frontEndInfo[i].eesettings.eecontrol;
                            byte eeaddrbytenum = (byte)GlobalVar.FrontendWork.frontEndInfo[i].eesettings.eeaddrbytenum;
                            ushort eeaddr = (ushort)GlobalVar.FrontendWork.frontEndInfo[i].eesettings.eeaddr;
                            ret = 0;
                            wrt = false;
                            byte[] buffer;
                            switch (GlobalVar.FrontendWork.state[i].HwVal)
                            {
                                // Preset load does the opposite of the first pass's -1 case: the
                                // same commands are sent, but with the flags reversed.
                                case (int)calibStatus.loadPreseted:
                                    if (i == (int)FrontEndIndex.ExtIOClkFreqCorr) // i==0
                                    {
                                        // Here the calibration enable is 1, so sw is true. Clock
                                        // frequency correction is then disabled and base band
                                        // level calibration is enabled.
                                        bool sw = (GlobalVar.FrontendWork.enCalibration[i].HwVal == 1);
                                        ret = CmdEnableClockFreqCorrection(!sw);
                                        str = "ExtIO disable Clock Freq correction";
                                        wrt = true;
                                    }
                                    else if (i == (int)FrontEndIndex.OctaBBandLevCal) // i==2
                                    {
                                        bool sw = (GlobalVar.FrontendWork.enCalibration[i].HwVal == 1);
                                        ret = CmdEnableBBandLevelCalibration(sw);
                                        str = " OCTA dll enable Base Band level calibration";
                                        wrt = true;
                                    }

                                    // send predefined command to I2C, normally are the commands about local oscillators
                                    if (GlobalVar.FrontendWork.frontEndInfo[i].command != null)
                                    {
                                        int indxCmd = FindI2CCommand(GlobalVar.FrontendWork.frontEndInfo[i].command.Control);
                                        if (indxCmd >= 0)
                                        {
                                            // for a few commands has to be changed the order in which are writed, IF2 and IF1 respectively
                                            bool update = frontEndCommands[indxCmd].Update(true, GlobalVar.FrontendWork.frontEndInfo[i].command);
                                            if (i == (int)FrontEndIndex.OCTA_IF2filtFreq008)
                                            {
                                                update = frontEndCommands[indxCmd].Update(false, GlobalVar.FrontendWork.frontEndInfo[7].command);
                                            }
                                            if (i == (int)FrontEndIndex.OCTA_IF2filtFreq2)
                                            {
                                                update = frontEndCommands[indxCmd].Update(false, GlobalVar.FrontendWork.frontEndInfo[18].command);
                                            }
                                            if (update)
                                            {
                                                Thread.Sleep(10);
                                                ret = WriteI2C(frontEndCommands[indxCmd].Control, frontEndCommands[indxCmd].Data);
                                                if (ret < 0)
                                                    str += " Tx I2C: ERROR";
                                                else
                                                    str += " Tx I2C: OK, ctrl " + frontEndCommands[indxCmd].Control.ToString("X02") + ", data " + frontEndCommands[indxCmd].Data[0].ToString("X02") + ", " + frontEndCommands[indxCmd].Data[1].ToString("X02");
                                                Calibrate(ref calibFreqOffset, ref calibLevelOffset);
                                            }
                                            else
                                            {
                                                ret = -1;
                                                str += " I2C command not available";
                                            }
                                        }
                                        else
                                        {
                                            ret = -1;
                                            str += " I2C command not available";
                                        }
                                        wrt = true;
                                    }
                                    else
                                    {
                                        Calibrate(ref calibFreqOffset, ref calibLevelOffset);
                                    }
                                    break;

                                // Manual load only applies a value for OctaBBandLevCal, through
                                // CmdSetEepromBBandGlobalLevel. Other entries are just logged.
                                // Both paths go back to hwIDLE.
                                case (int)calibStatus.loadManual:
                                    if (i == (int)FrontEndIndex.OctaBBandLevCal) // i==2
                                    {
                                        ret = CmdSetEepromBBandGlobalLevel(GlobalVar.FrontendWork.frontEndInfo[i].Value);
                                        str = " Set EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr;
                                        GlobalVar.FrontendWork.state[i].UiVal = (int)calibStatus.hwIDLE;
                                        GlobalVar.FrontendWork.state[i].HwVal = (int)calibStatus.hwIDLE;
                                    }
                                    else
                                    {
                                        str = " Set EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr;
                                        GlobalVar.FrontendWork.state[i].UiVal = (int)calibStatus.hwIDLE;
                                        GlobalVar.FrontendWork.state[i].HwVal = (int)calibStatus.hwIDLE;
                                    }
                                    wrt = true;
                                    break;

                                // Writes the entry's current value to the device. Entries 0 and 1
                                // are two views of one sampling clock: entry 0 is the offset from
                                // CalibrationIf2Frequency and entry 1 is the absolute value.
                                // Writing either one also recomputes the other.
                                case (int)calibStatus.writeEeprom:
                                    if (i == (int)FrontEndIndex.ExtIOClkFreqCorr) // i==0
                                    {
                                        // Example: with CalibrationIf2Frequency at 80,000,000 Hz
                                        // and entry 0 at 1,500 Hz, entry 1 becomes 80,001,500 Hz
                                        // in its own unit, and that sum is sent as the sampling
                                        // clock.
                                        double fs0 = GlobalVar.FormatToHz(GlobalVar.CalibrationIf2Frequency.Value, GlobalVar.CalibrationIf2Frequency.Unit);
                                        double fs = GlobalVar.FormatToHz(GlobalVar.FrontendWork.frontEndInfo[i].Value, GlobalVar.FrontendWork.frontEndInfo[i].Unit);
                                        GlobalVar.FrontendWork.frontEndInfo[1].Value = GlobalVar.FormatFromHz(fs, GlobalVar.FrontendWork.frontEndInfo[1].Unit) + GlobalVar.FormatFromHz(fs0, GlobalVar.FrontendWork.frontEndInfo[1].Unit);
                                        ret = CmdCalibClockFreqSampling(fs + fs0);
                                        str = " Wr EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr;
                                    }
                                    else if (i == (int)FrontEndIndex.ClockFrequency) // 1
                                    {
                                        // This is the inverse of the case above: entry 1 is the
                                        // absolute clock, and entry 0 is set to the clock minus
                                        // CalibrationIf2Frequency, in entry 0's unit.
                                        double fs0 = GlobalVar.FormatToHz(GlobalVar.CalibrationIf2Frequency.Value, GlobalVar.CalibrationIf2Frequency.Unit);
                                        double fs = GlobalVar.FormatToHz(GlobalVar.FrontendWork.frontEndInfo[i].Value, GlobalVar.FrontendWork.frontEndInfo[i].Unit);
                                        GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.ExtIOClkFreqCorr].Value = GlobalVar.FormatFromHz(fs, GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.ExtIOClkFreqCorr].Unit) - GlobalVar.FormatFromHz(fs0, GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.ExtIOClkFreqCorr].Unit);
                                        ret = CmdCalibClockFreqSampling(fs);
                                        str = " Wr EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr;
                                    }
                                    else if (i == (int)FrontEndIndex.OctaBBandLevCal) // i==2
                                    {
                                        ret = CmdWriteEepromBBandGlobalLevel(GlobalVar.FrontendWork.frontEndInfo[i].Value);
                                        str = " Wr EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr;
                                    }
                                    else
                                    {
                                        // A generic frequency entry is stored as a 4-byte Int32 in
                                        // Hz, so the Hz value must fit the Int32 range of about
                                        // ±2.147e9. An entry that is neither a frequency nor an
                                        // amplitude sends nothing but still goes back to idle.
                                        if (GlobalVar.FrontendWork.frontEndInfo[i].IsFrequencyType)
                                        {
                                            double val1 = GlobalVar.FormatToHz(GlobalVar.FrontendWork.frontEndInfo[i].Value, GlobalVar.FrontendWork.frontEndInfo[i].Unit);
                                            // Math.Round with no mode rounds halves to even, so
                                            // 2.5 Hz is stored as 2 and 3.5 Hz as 4.
                                            int val2 = (int)System.Math.Round(val1);
                                            // BitConverter uses the machine's byte order, and the
                                            // read path below decodes with the same converter.
                                            buffer = BitConverter.GetBytes(val2);
                                            ret = CmdWriteDataToEEprom(0x10, cmdCntrl, eeaddrbytenum, eeaddr, buffer);
                                            str = " Wr EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr;
                                        }
                                        else if (GlobalVar.FrontendWork.frontEndInfo[i].IsAmplitudeType)
                                        {
                                            // An amplitude is narrowed from double to float and
                                            // stored as 4 bytes.
                                            float val1 = (float)GlobalVar.FrontendWork.frontEndInfo[i].Value;
                                            buffer = BitConverter.GetBytes(val1);
                                            ret = CmdWriteDataToEEprom(0x10, cmdCntrl, eeaddrbytenum, eeaddr, buffer);
                                            str = " Wr EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr;
                                        }
                                    }
                                    // After a write, the state returns to hwIDLE in both fields.
                                    // This lets the UI request another write and triggers the
                                    // refresh step below.
                                    GlobalVar.FrontendWork.state[i].UiVal = (int)calibStatus.hwIDLE;
                                    GlobalVar.FrontendWork.state[i].HwVal = (int)calibStatus.hwIDLE;
                                    wrt = true;
                                    break;

                                // Reads the stored value back into the entry. receivedLen is
                                // passed to the generic read but is not used afterwards.
                                case (int)calibStatus.readEeprom:
                                    ushort receivedLen = default(ushort);
                                    if (i == (int)FrontEndIndex.ExtIOClkFreqCorr) // i==0
                                    {
                                        int fs = 0; double val1 = 0, val0 = 0;
                                        // val0 is the absolute clock and val1 is the offset. That
                                        // is why entry 0 takes val1 and entry 1 takes val0, in
                                        // both branches.
                                        ret = CmdGetBBandFreqOffsetAndClockFreqSampling(ref val0, ref val1, ref fs);

                                        // The sampling clock read from the device also updates
                                        // ClockFrequency.
                                        ClockFrequency = fs;

                                        GlobalVar.FrontendWork.frontEndInfo[i].Value = GlobalVar.FormatFromHz(val1, GlobalVar.FrontendWork.frontEndInfo[i].Unit);
                                        GlobalVar.FrontendWork.frontEndInfo[1].Value = GlobalVar.FormatFromHz(val0, GlobalVar.FrontendWork.frontEndInfo[1].Unit);
                                        str = " Rd EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr + ", clock Fs = " + fs.ToString(GlobalVar.FrontendWork.frontEndInfo[i].Format) + GlobalVar.FrontendWork.frontEndInfo[i].Unit;
                                    }
                                    else if (i == (int)FrontEndIndex.ClockFrequency) // 1
                                    {
                                        int fs = 0; double val1 = 0, val0 = 0;
                                        ret = CmdGetBBandFreqOffsetAndClockFreqSampling(ref val0, ref val1, ref fs);

                                        ClockFrequency = fs;

                                        GlobalVar.FrontendWork.frontEndInfo[i].Value = GlobalVar.FormatFromHz(val0, GlobalVar.FrontendWork.frontEndInfo[i].Unit);
                                        GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.ExtIOClkFreqCorr].Value = GlobalVar.FormatFromHz(val1, GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.ExtIOClkFreqCorr].Unit);
                                        str = " Rd EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr + ", clock Fs = " + fs.ToString(GlobalVar.FrontendWork.frontEndInfo[i].Format) + GlobalVar.FrontendWork.frontEndInfo[i].Unit;
                                    }
                                    else if (i == (int)FrontEndIndex.OctaBBandLevCal) // i==2
                                    {
                                        double val1 = 0;
                                        ret = CmdReadEepromBaseBandGlobalLevel(ref val1);
                                        GlobalVar.FrontendWork.frontEndInfo[i].Value = val1;
                                        str = " Rd EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr;
                                    }
                                    else
                                    {
                                        if (GlobalVar.FrontendWork.frontEndInfo[i].IsFrequencyType)
                                        {
                                            // The buffer is 4 bytes, matching the Int32 or float
                                            // written by the write branch.
                                            buffer = new byte[4];
                                            Array.Clear(buffer, 0, buffer.Length);
                                            ret = CmdReadDataToEEprom(0x10, cmdCntrl, eeaddrbytenum, eeaddr, ref receivedLen, ref buffer);
                                            // The entry's value changes only when the read returns
                                            // 0. On failure the old value stays, but the state
                                            // still goes to idle and the result is logged.
                                            if (ret == 0)
                                            {
                                                int val1 = BitConverter.ToInt32(buffer, 0);

                                                GlobalVar.FrontendWork.frontEndInfo[i].Value = GlobalVar.FormatFromHz(val1, GlobalVar.FrontendWork.frontEndInfo[i].Unit);
                                            }
                                            str = " Rd EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr;
                                        }
                                        else if (GlobalVar.FrontendWork.frontEndInfo[i].IsAmplitudeType)
                                        {
                                            buffer = new byte[4];
                                            Array.Clear(buffer, 0, buffer.Length);
                                            ret = CmdReadDataToEEprom(0x10, cmdCntrl, eeaddrbytenum, eeaddr, ref receivedLen, ref buffer);
                                            if (ret == 0)
                                            {
                                                float val1 = BitConverter.ToSingle(buffer, 0);

                                                GlobalVar.FrontendWork.frontEndInfo[i].Value = val1;
                                            }
                                            str = "Rd EE " + GlobalVar.FrontendWork.frontEndInfo[i].Descr;
                                        }
                                    }
                                    GlobalVar.FrontendWork.state[i].UiVal = (int)calibStatus.hwIDLE;
                                    GlobalVar.FrontendWork.state[i].HwVal = (int)calibStatus.hwIDLE;
                                    wrt = true;
                                    break;
                            }
                            // Each state that ended in hwIDLE refreshes the service form, when one
                            // exists, and recomputes the calibration offsets.
                            if (GlobalVar.FrontendWork.state[i].HwVal == (int)calibStatus.hwIDLE)
                            {
                                if (uc_D != null) uc_D.ServiceForm.UpdateCalibration();
                                Calibrate(ref calibFreqOffset, ref calibLevelOffset);
                            }
                            if (wrt)
                            {
                                PrintMainDebug(str, ret);
                                str = "";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the main values on the service form, but only when the form is open. Nothing
        /// happens when uc_D is null.
        /// </summary>
        private void UpdateServiceRefVariables()
        {
            if (uc_D!=null)
            {
                if (uc_D.OpenServiceForm)
                {
                    uc_D.ServiceForm.UpdateMain();
                }
            }
        }

        /// <summary>
        /// Probes the PPM synthesizer and prepares it for use. If the decoder reports itself
        /// initialized after the probe, the PLL operating mode is sent and a down-converter model
        /// is built from the tuning row. Otherwise only the probe reply is logged.
        /// </summary>
        private void InitializePPM()
        {
            string decstr = SendCmdPPM("VSM;");
            // The 50 ms wait comes after the probe command and before Initialized is checked.
            Thread.Sleep(50);
            // Initialized is read from the decoder after the probe, so a reply that did not set it
            // counts as "not found".
            if (!ppmDecoder.Initialized)
            {
                PrintMainDebug(decstr, true); // not found 
            }
            else
            {
                GlobalVar.DecodeXoscilltor(3);
                // Only the fractional-N and integer-N modes send a mode command. Any other mode
                // sends nothing.
                switch (GlobalVar.pll1OpMode.UiVal)
                {
                    case (int)pllOpMode.FractioanlN:
                        decstr += " " + SendCmdPPM("OP10;");
                        break;
                    case (int)pllOpMode.IntegerN:
                        decstr += " " + SendCmdPPM("OP20;");
                        break;
                }

                PrintMainDebug(decstr, true);

                // The decoder is enabled with a down-converter model only when OL1 is not fixed.
                // With a fixed OL1, the decoder is disabled.
                if (GlobalVar.tuningRow.IsOL1fixed == 0)
                {
                    ppmDecoder.Enabled = true;
                    // The manual center frequency is converted from MHz, and the PLL reference
                    // from Hz, into the tuning row's unit before the model is built.
                    double ol1fq = GlobalVar.FormatFromMHz(GlobalVar.CenterFreqManual.UiVal, GlobalVar.tuningRow.Unit);
                    double plldef = GlobalVar.FormatFromHz(GlobalVar.CalibrationPll1Reference.UiVal, GlobalVar.tuningRow.Unit);
                    ppmDecoder.DownConverterFLO = new PLLdownConverterClass(plldef, ol1fq, GlobalVar.tuningRow.CFReference, GlobalVar.tuningRow.IF1, GlobalVar.tuningRow.SignOL1, GlobalVar.tuningRow.OL1mode, GlobalVar.tuningRow.Unit, GlobalVar.pll1OpMode.UiVal);
                }
                else
                {
                    ppmDecoder.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Sends a new IF1 synthesizer frequency to the PPM decoder. tuningFreq is scaled by 1E+6
        /// into a whole number for the command. When OL1 is not fixed, the down-converter model is
        /// also rebuilt for the new frequency.
        /// </summary>
        private void SetIf1FrequencyPPM(double tuningFreq, double pllreference, int pllopmode)
        {
            // Adding 0.5 before Floor rounds halves upward. For example, 1234.5678905 gives
            // 1234567890.5, which becomes 1234567891. Convert.ToUInt64 throws OverflowException
            // for a negative result.
            ulong ppmfreq0 = Convert.ToUInt64(Math.Floor(tuningFreq * 1E+6 + 0.5));
            
            string ppmCom = "";
            // The digit after "FM" is 1 when SignOL1 is +1 and 0 otherwise. D11 pads with zeros to
            // 11 digits but does not truncate, so 1234567891 becomes "FM101234567891;".
            if (GlobalVar.tuningRow.SignOL1 == +1)
            {
                ppmCom = "FM1" + ppmfreq0.ToString("D11") + ";";
            }
            else
            {
                ppmCom = "FM0" + ppmfreq0.ToString("D11") + ";";
            }
            string decstr;
            // The model is rebuilt only when a decoder exists. The command below is still sent
            // when it does not.
            if (ppmDecoder != null)
            {
                if (GlobalVar.tuningRow.IsOL1fixed == 0)
                {
                    double ol1fq = GlobalVar.FormatFromHz((double)ppmfreq0, GlobalVar.tuningRow.Unit);
                    double plldef = GlobalVar.FormatFromHz(pllreference, GlobalVar.tuningRow.Unit);
                    ppmDecoder.DownConverterFLO = new PLLdownConverterClass(plldef, ol1fq, GlobalVar.tuningRow.CFReference, GlobalVar.tuningRow.IF1, GlobalVar.tuningRow.SignOL1, GlobalVar.tuningRow.OL1mode, GlobalVar.tuningRow.Unit, pllopmode);
                }
            }
            // With a null decoder, SendCmdPPM catches the NullReferenceException and returns "!",
            // which is then logged.
            decstr = SendCmdPPM(ppmCom);

            PrintMainDebug(decstr, true);
        }

        /// <summary>
        /// Sends one command string through the decoder and returns its reply. The decoder's status
        /// text is logged and then cleared. Any SystemException is swallowed.
        /// </summary>
        private string SendCmdPPM(string sendCMD)
        {
            string status;
            // "!" is the reply callers see when the decode throws before filling decstr. The
            // callers treat "!" as a failed command.
            string decstr = "!";

            try
            {
                // The integer result is not used. Success or failure is judged only from the reply
                // text.
                int res = ppmDecoder.Sys_DecodeCommand(sendCMD, ref decstr);
                status = ppmDecoder.Status;
                PrintMainDebug(status, true);
                // Clearing Status makes the next call log only the status produced by its own
                // command.
                ppmDecoder.Status = "";
                return decstr;
            }
            catch (SystemException e)
            {
                string str = e.Message;
                return decstr;
            }
        }

        /// <summary>
        /// Runs queued PPM commands in service mode. SWEEP_INIT sends the whole list at once.
        /// SWEEP_MAIN and SWEEP_NEXT send one command per call. STOP ends the sweep. A sweep step
        /// keeps UiVal in its sweep state and only resets HwVal to IDLE, so the mismatch makes the
        /// next call send the next command.
        /// </summary>
        private void UpdateHwPPMVariables()
        {
            if (!GlobalVar.ServiceMode)
                return;

            int ret = 0;
            // Enabling PPM commands turns the GPS receiver off, and disabling turns it back on,
            // but only when GPS power-on is configured.
            if (EnablePPMCommand.UiVal != EnablePPMCommand.HwVal)
            {
                EnablePPMCommand.HwVal = EnablePPMCommand.UiVal;
                if (EnablePPMCommand.HwVal == 1 && GlobalVar.EnableGpsPowerOn)
                {
                    ret = CmdGpsRecvOff();
                }
                else if (EnablePPMCommand.HwVal == 0 && GlobalVar.EnableGpsPowerOn)
                {
                    CmdGpsRecvOn();
                }
            }
            // With PPM commands disabled, any pending state is left untouched until they are
            // enabled again.
            if (EnablePPMCommand.HwVal == 0)
                return;
            string decstr = "";
            if (EnablePPMCommand.HwVal == 1)
            {
                if (statePPMCommand.UiVal != statePPMCommand.HwVal)
                {
                    statePPMCommand.HwVal = statePPMCommand.UiVal;
                    switch (statePPMCommand.HwVal)
                    {
                        // Sends every non-"FM" command in list order and stops at the first failed
                        // reply. The list is then cleared either way.
                        case (int)pllStatus.SWEEP_INIT:
                            foreach (string com in PPMcommands)
                            {
                                // Commands starting with "FM" are skipped in both the batch and
                                // the stepping cases.
                                if (!com.StartsWith("FM"))
                                {
                                    decstr = SendCmdPPM(com);
                                    PrintMainDebug(decstr, false);
                                    // The third character of the reply is the result flag. A "?"
                                    // or "!" leaves the loop, and the list is cleared, so the
                                    // remaining commands are dropped. A reply too short to hold
                                    // the flag (the "!" of a failed decode) counts as failed.
                                    decstr = decstr.Length > 2 ? decstr.Substring(2, 1) : "!";
                                    if (decstr == "?" || decstr == "!")
                                        break;
                                }
                            }
                            // Clearing the list and both state fields marks the batch as finished,
                            // whatever the outcome.
                            PPMcommands.Clear();
                            statePPMCommand.UiVal = (int)pllStatus.IDLE;
                            statePPMCommand.HwVal = (int)pllStatus.IDLE;
                            break;

                        // Each call sends one command at PPMcommandsIndex. SWEEP_NEXT stops after
                        // the last command, while SWEEP_MAIN wraps around and keeps going.
                        case (int)pllStatus.SWEEP_NEXT:
                        case (int)pllStatus.SWEEP_MAIN:
                            // An index outside the list sends nothing, but the code after this
                            // check still advances the index and the sweep count.
                            if (PPMcommandsIndex >= 0 && PPMcommandsIndex < PPMcommands.Count)
                            {
                                if (!PPMcommands[PPMcommandsIndex].StartsWith("FM"))
                                {
                                    decstr = SendCmdPPM(PPMcommands[PPMcommandsIndex]);
                                    PrintMainDebug(decstr, false);
                                    // A reply ending in "YES;" counts as a locked step for the
                                    // total reported to the service form.
                                    if (decstr.EndsWith("YES;"))
                                        PPMsweepLockedCount++;
                                    // A reply too short to hold the flag counts as failed.
                                    decstr = decstr.Length > 2 ? decstr.Substring(2, 1) : "!";
                                    // This break leaves the switch, not a loop. The index and
                                    // count are not advanced, and HwVal keeps the sweep state that
                                    // matches UiVal, so no further step is sent until UiVal
                                    // changes.
                                    if (decstr == "?" || decstr == "!")
                                        break;
                                }
                            }

                            // PPMsweepCount counts every step, including skipped "FM" entries and
                            // out-of-range indices.
                            PPMcommandsIndex++;
                            PPMsweepCount++;
                            // With 3 commands in SWEEP_NEXT, the step from index 2 makes the index
                            // 3, which equals Count, so the sweep ends. In SWEEP_MAIN the same
                            // step wraps the index to 0 below.
                            if (statePPMCommand.HwVal == (int)pllStatus.SWEEP_NEXT && PPMcommandsIndex == PPMcommands.Count)
                            {
                                DialogResult dialog = MessageBox.Show("Sweep done.", "Sweep", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                PPMcommands.Clear();
                                statePPMCommand.UiVal = (int)pllStatus.IDLE;
                                statePPMCommand.HwVal = (int)pllStatus.IDLE;
                                PPMcommandsIndex = 0;
                            }
                            else
                            {
                                // The list must not be empty here, because the index is reduced
                                // modulo its count. Setting only HwVal to IDLE leaves UiVal in the
                                // sweep state, so the next call takes another step.
                                PPMcommandsIndex %= PPMcommands.Count;
                                statePPMCommand.HwVal = (int)pllStatus.IDLE;
                            }
                            break;

                        // STOP ends any sweep, empties the list and resets the index to 0.
                        case (int)pllStatus.STOP:
                            DialogResult dialog2 = MessageBox.Show("Sweep done.", "Sweep", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            PPMcommands.Clear();
                            statePPMCommand.UiVal = (int)pllStatus.IDLE;
                            statePPMCommand.HwVal = (int)pllStatus.IDLE;
                            PPMcommandsIndex = 0;
                            break;
                    }

                    // Counts go to the service form only when UiVal is IDLE, which happens after a
                    // batch, a finished SWEEP_NEXT or a STOP, and not after each sweep step.
                    if (statePPMCommand.UiVal == (int)pllStatus.IDLE)
                    {
                        if (uc_D != null) uc_D.ServiceForm.UpdatePLLstate(PPMsweepCount, PPMsweepLockedCount);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when there is no decoder, and otherwise reports whether the decoder has
        /// initialized.
        /// </summary>
        public bool IsPPM()
        {
            if (ppmDecoder == null)
                return false;
            return ppmDecoder.Initialized;
        }

        /// <summary>
        /// Runs queued Cypress USB commands. Unlike the calibration and PPM updates, this one does
        /// not check service mode. SWEEP_INIT runs the whole CyCommands list, and STOP reports the
        /// result and disables the channel.
        /// </summary>
        private void UpdateHwCyVariables()
        {
            if (EnableCyCommand.UiVal != EnableCyCommand.HwVal)
            {
                EnableCyCommand.HwVal = EnableCyCommand.UiVal;
            }
            if (EnableCyCommand.HwVal == 0)
                return;
            int ret = 0;
            if (EnableCyCommand.HwVal == 1)
            {
                if (stateCyCommand.UiVal != stateCyCommand.HwVal)
                {
                    stateCyCommand.HwVal = stateCyCommand.UiVal;
                    switch (stateCyCommand.HwVal)
                    {
                        case (int)pllStatus.SWEEP_INIT:

                            // Type 1 commands go to EEPROM, read when Direction is positive and
                            // written otherwise. Every other type is sent as a control transfer.
                            foreach (CypressUsbCommand com in CyCommands)
                            {
                                if (com.Type == 1)
                                {
                                    if (com.Direction > 0)
                                    {
                                        // The data buffer is zeroed before a read, so bytes the
                                        // read does not fill stay 0.
                                        Array.Clear(com.data, 0, com.data.Length);
                                        // The command's len and data fields are passed by ref, so
                                        // a read's length and bytes stay on the command object.
                                        // Results are combined with OR, so any nonzero return
                                        // leaves ret nonzero.
                                        ret |= CmdReadDataToEEprom(com.LenForDebug, com.EEcs, com.EEbxaddr, com.EEaddr, ref com.len, ref com.data);
                                    }
                                    else
                                    {
                                        ret |= CmdWriteDataToEEprom(com.LenForDebug, com.EEcs, com.EEbxaddr, com.EEaddr, com.data);
                                    }
                                }
                                else
                                {
                                    ret |= CmdCyControlXfer(com.Request, com.RequestCode, com.Value, com.Index, ref com.data);
                                }
                            }
                            // The list is emptied after the batch even if some commands failed.
                            CyCommands.Clear();
                            stateCyCommand.UiVal = (int)pllStatus.IDLE;
                            stateCyCommand.HwVal = (int)pllStatus.IDLE;
                            break;

                        default:
                            break;
                    }

                    // On STOP, the success or failure is logged from ret. Both the state and the
                    // enable flag are then reset, so Cy commands must be enabled again from the UI
                    // before the next batch.
                    if (stateCyCommand.UiVal == (int)pllStatus.STOP)
                    {
                        if (ret != 0)
                            PrintMainDebug(">> Command to Cy failed\n", false);
                        else
                            PrintMainDebug(">> Command to Cy OK\n", false);
                        stateCyCommand.UiVal = -1;
                        stateCyCommand.HwVal = -1;
                        EnableCyCommand.UiVal = 0;
                        EnableCyCommand.HwVal = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the enabled front-end entries into offsets. The frequency offset and the IF1 level
        /// come from single entries: when more than one is enabled, the last one in table order
        /// wins. The IF2 filter levels are added together. The method also switches the PPM decoder
        /// on or off depending on the IF1 path and returns true.
        /// </summary>
        private bool CompensateFrontEnd(ref double ofsFrequencies, ref double ofsLevels)
        {
            bool ret = true;
            double ofsLv = 0;
            double ofsLevIF1 = 0;
            double ofsF0 = 0;
            // Every entry visited here needs a matching enFrontEnd element, so enFrontEnd must be
            // at least as long as frontEndInfo.
            for (int i = 0; i < GlobalVar.FrontendWork.frontEndInfo.Count; i++)
            {
                if (GlobalVar.FrontendWork.enFrontEnd[i].HwVal == 1)
                {
                    switch (i)
                    {
                        // All three IF1 filter and external-file entries set the frequency offset.
                        // Only the external-file path leaves the PPM decoder enabled.
                        case (int)FrontEndIndex.OCTA_IF1filtbandw20M:
                            ofsF0 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            ppmDecoder.Enabled = false;
                            // CenterFreqManual.HwVal is reset to 0 whenever any of these three
                            // entries is visited, whether it is enabled or disabled.
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;
                        case (int)FrontEndIndex.OCTA_IF1filtbandw20Mbypass:
                            ofsF0 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            ppmDecoder.Enabled = false;
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;
                        case (int)FrontEndIndex.OCTA_ExternalIF1file:
                            ofsF0 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            ppmDecoder.Enabled = true;
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;
                        case (int)FrontEndIndex.OCTA_IF1filtBypassATT:
                            // This value is added to the level sum.
                            ofsLevIF1 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            ppmDecoder.Enabled = false;
                            break;
                        case (int)FrontEndIndex.OCTA_IF1filtBypass:
                            ofsLevIF1 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            ppmDecoder.Enabled = false;
                            break;
                        case (int)FrontEndIndex.ExtIOServFromBand:
                            ofsLevIF1 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            ppmDecoder.Enabled = true;
                            break;
                        // The IF2 filter entries are added together, while the IF1 level entries
                        // above replace one another.
                        case (int)FrontEndIndex.OCTA_IF2filtFreq008:
                            ofsLv += GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            break;
                        case (int)FrontEndIndex.OCTA_IF2filtFreq02:
                            ofsLv += GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            break;
                        case (int)FrontEndIndex.OCTA_IF2filtFreq2:
                            ofsLv += GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            break;
                    }
                }
                else
                {
                    // Disabled entries contribute no offset, but the three IF1 filter and
                    // external-file entries still reset CenterFreqManual.HwVal.
                    switch (i)
                    {
                        case (int)FrontEndIndex.OCTA_IF1filtbandw20M:
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;
                        case (int)FrontEndIndex.OCTA_IF1filtbandw20Mbypass:
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;
                        case (int)FrontEndIndex.OCTA_ExternalIF1file:
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;
                    }
                }
            }
            // Example: with OCTA_IF2filtFreq008 at -1.5, OCTA_IF2filtFreq2 at -0.5 and
            // OCTA_IF1filtBypass at 2.0 all enabled, ofsLevels is -2.0 + 2.0 = 0.0. ofsFrequencies
            // stays 0 when no IF1 filter entry is enabled.
            ofsFrequencies = ofsF0;
            ofsLevels = ofsLv + ofsLevIF1;
            return ret;
        }

        /// <summary>
        /// Applies the normal-mode front-end setup: the enable flags are copied from the UI and the
        /// I2C commands are sent. It does nothing while calibration mode is applied, or when
        /// GlobalVar.CheckHwFrontEnd returns false.
        /// </summary>
        private void UpdateHwFrontEndVariables()
        {
            // Calibration mode owns the front end, so normal-mode writes are held back until
            // EnableCalibration.HwVal returns to 0.
            if (EnableCalibration.HwVal == 1)
                return;

            if (!GlobalVar.CheckHwFrontEnd())
                return;

            int ret;

            // All enable flags are copied and the commands sent on every call, without checking
            // for a difference between UiVal and HwVal.
            for (int i = 0; i < GlobalVar.FrontendWork.enFrontEnd.Length; i++)
            {
                GlobalVar.FrontendWork.enFrontEnd[i].HwVal = GlobalVar.FrontendWork.enFrontEnd[i].UiVal;
            }
            ret = 0;
            ret = SendI2Ccommands(false);
            // The status line is updated only in service mode. Outside it, the result of
            // SendI2Ccommands is not reported.
            if (GlobalVar.ServiceMode)
                SetTStatusHw1Cb("Update FrontEnd", ret);
        }
    }
}
