/*
 * Implements the calls a matrix control table makes into the main form, mostly by writing values
 * and command codes into shared GlobalVar state for other code to act on. Each front-end
 * calibration entry owns one index in GlobalVar.FrontendWork: enCalibration holds its enable flag,
 * frontEndInfo its value and unit, and state its single pending command (1 write, 2 TESTAND, 3
 * read, or FE_READY/FE_BUSY from the Enable calls). Only SendCommandsPPM waits, blocking until the
 * PPM command state accepts a batch. PPM FM commands and tuning-row changes both run the same
 * sequence to update the center frequency and refresh the UI. The rest wires hardware and debug
 * callbacks, writes the debug log and looks up installed program versions in the registry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using MainSolution;
using DataAccessLayer;
using System.Threading;
using System.Data.SqlClient;           // [2021 05 02]
using System.Configuration; // [2021 12 02]
using DralaDex.Properties; // [2022 06 06]
using System.Linq;

namespace DralaDex
{
    public partial class fMain : Form
    {
        #region Functions imported
        // This is the functions set expected by the microcode in order to drive the new Matrix control table.

        // Mixer IF1
        public int SetIf1Xosc1FreqOffset(string txt, bool isDeltaFreq)
        {
            // Stores a new offset for front-end entry 3 and queues write command 1. When no number
            // can be extracted from txt, entry 3 is left untouched and GENERIC_ERROR is returned.
            int rc = (int)Error.NO_ERROR;
            double freq;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                freq = Convert.ToDouble(buffer);
                Double.TryParse(freq.ToString(), out freq);

                if (isDeltaFreq == false)
                {
                    // An absolute frequency becomes an offset from the manual center, which is
                    // held in MHz, so this input is on the Hz scale. For example, 433,012,500 with
                    // a center of 433.0 MHz stores 12,500.
                    freq = freq - GlobalVar.CenterFreqManual.UiVal * 1.0E6;
                }

                // The value is written before the command code, so by the time state[3] shows a
                // command, frontEndInfo[3] already holds the value it refers to. Keep this order.
                GlobalVar.FrontendWork.frontEndInfo[3].Value = freq;

                // 1: frontEnd write command
                GlobalVar.FrontendWork.state[3].UiVal = 1;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int WriteIf1Xosc1FreqOffset(string txt, bool isDeltaFreq)
        {
            // Uses the same parsing and offset rule as SetIf1Xosc1FreqOffset and queues command 2
            // instead of 1. Both calls share frontEndInfo[3] and overwrite each other's value.
            int rc = (int)Error.NO_ERROR;
            double freq;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                freq = Convert.ToDouble(buffer);
                Double.TryParse(freq.ToString(), out freq);

                if (isDeltaFreq == false)
                {
                    freq = freq - GlobalVar.CenterFreqManual.UiVal * 1.0E6;
                }

                GlobalVar.FrontendWork.frontEndInfo[3].Value = freq;

                // 2: frontEnd TESTAND command
                GlobalVar.FrontendWork.state[3].UiVal = 2;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int ReadIf1Xosc1FreqOffset()
        {
            // Only queues read command 3 and returns at once without waiting. A Get call made
            // straight after may still see the earlier frontEndInfo value.
            int rc = (int)Error.NO_ERROR;

            // 3: frontEnd read command
            GlobalVar.FrontendWork.state[3].UiVal = 3;

            return (rc);
        }

        public int EnableIf1Xosc1LevCalib(bool flag)
        {
            // Enabling sets the entry's calibration flag and marks it FE_READY. Disabling clears
            // the flag and marks it FE_BUSY. Either way, any command code pending in state[4] is
            // replaced.
            int rc = (int)Error.NO_ERROR;

            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[4].UiVal = 1;
                GlobalVar.FrontendWork.state[4].UiVal = (int)FrontendWork.frontEndState.FE_READY;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[4].UiVal = 0;
                GlobalVar.FrontendWork.state[4].UiVal = (int)FrontendWork.frontEndState.FE_BUSY;
            }

            return (rc);
        }

        public double GetIf1Xosc1LevOffset()
        {
            double value;

            // Returns the cached value without requesting a read. Call ReadIf1Xosc1LevOffset first
            // to ask for a fresh one.
            value = GlobalVar.FrontendWork.frontEndInfo[4].Value;

            return (value);
        }

        public string GetIf1Xosc1LevOffsetUnit()
        {
            string unit;

            // The unit comes from the same entry 4 as the value and is not applied to the value
            // here.
            unit = GlobalVar.FrontendWork.frontEndInfo[4].Unit;

            return (unit);
        }

        public int SetIf1Xosc1LevOffset(string txt)
        {
            // Level entries skip the center-frequency subtraction. The extracted number goes into
            // frontEndInfo[4] as given, then write command 1 is queued.
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[4].Value = attenuation;

                // 1: frontEnd write command
                GlobalVar.FrontendWork.state[4].UiVal = 1;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int WriteIf1Xosc1LevOffset(string txt)
        {
            // Differs from SetIf1Xosc1LevOffset only by queuing TESTAND command 2 for entry 4.
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[4].Value = attenuation;

                // 2: frontEnd TESTAND command
                GlobalVar.FrontendWork.state[4].UiVal = 2;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int ReadIf1Xosc1LevOffset()
        {
            // Queues read command 3 for entry 4. Because state holds one command per entry, any
            // Set or Write still pending on entry 4 is overwritten.
            int rc = (int)Error.NO_ERROR;

            // 3: frontEnd read command
            GlobalVar.FrontendWork.state[4].UiVal = 3;

            return (rc);
        }

        public int EnableIf1Xosc2FreqCalib(bool flag)
        {
            // The Xosc2 frequency methods use index 5 and follow the same pattern as the index 3
            // and 4 methods above.
            int rc = (int)Error.NO_ERROR;

            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[5].UiVal = 1;
                GlobalVar.FrontendWork.state[5].UiVal = (int)FrontendWork.frontEndState.FE_READY;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[5].UiVal = 0;
                GlobalVar.FrontendWork.state[5].UiVal = (int)FrontendWork.frontEndState.FE_BUSY;
            }

            return (rc);
        }

        public double GetIf1Xosc2FreqOffset()
        {
            double value;

            // Returns the cached index 5 value. Values stored by the Set and Write calls are
            // offsets from the manual center, not absolute frequencies.
            value = GlobalVar.FrontendWork.frontEndInfo[5].Value;

            return (value);
        }

        public string GetIf1Xosc2FreqOffsetUnit()
        {
            string unit;

            unit = GlobalVar.FrontendWork.frontEndInfo[5].Unit;

            return (unit);
        }

        public int SetIf1Xosc2FreqOffset(string txt, bool isDeltaFreq)
        {
            int rc = (int)Error.NO_ERROR;
            double freq;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                freq = Convert.ToDouble(buffer);
                Double.TryParse(freq.ToString(), out freq);

                if (isDeltaFreq == false)
                {
                    // Same rule as index 3: a non-delta input of 145,025,000 with a center of
                    // 145.0 MHz stores 25,000.
                    freq = freq - GlobalVar.CenterFreqManual.UiVal * 1.0E6;
                }

                GlobalVar.FrontendWork.frontEndInfo[5].Value = freq;

                // 1: frontEnd write command
                GlobalVar.FrontendWork.state[5].UiVal = 1;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int WriteIf1Xosc2FreqOffset(string txt, bool isDeltaFreq)
        {
            int rc = (int)Error.NO_ERROR;
            double freq;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                freq = Convert.ToDouble(buffer);
                Double.TryParse(freq.ToString(), out freq);

                if (isDeltaFreq == false)
                {
                    freq = freq - GlobalVar.CenterFreqManual.UiVal * 1.0E6;
                }

                GlobalVar.FrontendWork.frontEndInfo[5].Value = freq;

                // 2: frontEnd TESTAND command
                GlobalVar.FrontendWork.state[5].UiVal = 2;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int ReadIf1Xosc2FreqOffset()
        {
            int rc = (int)Error.NO_ERROR;

            // 3: frontEnd read command
            GlobalVar.FrontendWork.state[5].UiVal = 3;

            return (rc);
        }

        public int EnableIf1Xosc2LevCalib(bool flag)
        {
            // Index 6 is the Xosc2 level entry. Enable and disable set the same flag and state
            // pair as the other Enable calls.
            int rc = (int)Error.NO_ERROR;

            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[6].UiVal = 1;
                GlobalVar.FrontendWork.state[6].UiVal = (int)FrontendWork.frontEndState.FE_READY;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[6].UiVal = 0;
                GlobalVar.FrontendWork.state[6].UiVal = (int)FrontendWork.frontEndState.FE_BUSY;
            }

            return (rc);
        }

        public double GetIf1Xosc2LevOffset()
        {
            double value;

            value = GlobalVar.FrontendWork.frontEndInfo[6].Value;

            return (value);
        }

        public string GetIf1Xosc2LevOffsetUnit()
        {
            string unit;

            unit = GlobalVar.FrontendWork.frontEndInfo[6].Unit;

            return (unit);
        }

        public int SetIf1Xosc2LevOffset(string txt)
        {
            // Index 6 level values are stored unchanged, with no center subtraction, and write
            // command 1 follows.
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[6].Value = attenuation;

                // 1: frontEnd write command
                GlobalVar.FrontendWork.state[6].UiVal = 1;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int WriteIf1Xosc2LevOffset(string txt)
        {
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[6].Value = attenuation;

                // 2: frontEnd TESTAND command
                GlobalVar.FrontendWork.state[6].UiVal = 2;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int ReadIf1Xosc2LevOffset()
        {
            int rc = (int)Error.NO_ERROR;

            // 3: frontEnd read command
            GlobalVar.FrontendWork.state[6].UiVal = 3;

            return (rc);
        }

            // Mixer IF2

        public int EnablePreamplOnLevCalib(bool flag)
        {
            // The PreamplOn entry uses index 8, while PreamplOff below uses index 7. In this
            // region only index 8 has Get, Set, Write and Read methods.
            int rc = (int)Error.NO_ERROR;

            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[8].UiVal = 1;
                GlobalVar.FrontendWork.state[8].UiVal = (int)FrontendWork.frontEndState.FE_READY;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[8].UiVal = 0;
                GlobalVar.FrontendWork.state[8].UiVal = (int)FrontendWork.frontEndState.FE_BUSY;
            }

            return (rc);
        }

        public int EnablePreamplOffLevCalib(bool flag)
        {
            // PreamplOff on index 7 only toggles the enable flag and the ready/busy state.
            int rc = (int)Error.NO_ERROR;

            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[7].UiVal = 1;
                GlobalVar.FrontendWork.state[7].UiVal = (int)FrontendWork.frontEndState.FE_READY;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[7].UiVal = 0;
                GlobalVar.FrontendWork.state[7].UiVal = (int)FrontendWork.frontEndState.FE_BUSY;
            }

            return (rc);
        }

        public double GetPreamplOnLevOffset()
        {
            double value;

            // Returns the cached index 8 value; no read is requested.
            value = GlobalVar.FrontendWork.frontEndInfo[8].Value;

            return (value);
        }

        public string GetPreamplOnLevOffsetUnit()
        {
            string unit;

            unit = GlobalVar.FrontendWork.frontEndInfo[8].Unit;

            return (unit);
        }

        public int SetPreamplOnLevOffset(string txt)
        {
            // Stores the number for index 8 unchanged and queues write command 1.
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[8].Value = attenuation;

                // 1: frontEnd write command
                GlobalVar.FrontendWork.state[8].UiVal = 1;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int WritePreamplOnLevOffset(string txt)
        {
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[8].Value = attenuation;

                // 2: frontEnd TESTAND command
                GlobalVar.FrontendWork.state[8].UiVal = 2;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int ReadPreamplOnLevOffset()
        {
            int rc = (int)Error.NO_ERROR;

            // 3: frontEnd read command
            GlobalVar.FrontendWork.state[8].UiVal = 3;

            return (rc);
        }

        public int EnablePrefilOnLevCalib(bool flag)
        {
            // PrefilOn uses index 9, with the same enable, value and command pattern as index 8.
            int rc = (int)Error.NO_ERROR;

            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[9].UiVal = 1;
                GlobalVar.FrontendWork.state[9].UiVal = (int)FrontendWork.frontEndState.FE_READY;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[9].UiVal = 0;
                GlobalVar.FrontendWork.state[9].UiVal = (int)FrontendWork.frontEndState.FE_BUSY;
            }

            return (rc);
        }

        public double GetPrefilOnLevOffset()
        {
            double value;

            value = GlobalVar.FrontendWork.frontEndInfo[9].Value;

            return (value);
        }

        public string GetPrefilOnLevOffsetUnit()
        {
            string unit;

            unit = GlobalVar.FrontendWork.frontEndInfo[9].Unit;

            return (unit);
        }

        public int SetPrefilOnLevOffset(string txt)
        {
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[9].Value = attenuation;

                // 1: frontEnd write command
                GlobalVar.FrontendWork.state[9].UiVal = 1;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int WritePrefilOnLevOffset(string txt)
        {
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[9].Value = attenuation;

                // 2: frontEnd TESTAND command
                GlobalVar.FrontendWork.state[9].UiVal = 2;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int ReadPrefilOnLevOffset()
        {
            // Requests a read of index 9 without waiting for it.
            int rc = (int)Error.NO_ERROR;

            // 3: frontEnd read command
            GlobalVar.FrontendWork.state[9].UiVal = 3;

            return (rc);
        }

            // Mixer IF3

        public int EnableIf1PllFreqCalib(bool flag)
        {
            // The If1Pll frequency entry is index 15 and its level entry is index 16. Indices 10
            // to 14 and 17 are not used by any method here.
            int rc = (int)Error.NO_ERROR;

            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[15].UiVal = 1;
                GlobalVar.FrontendWork.state[15].UiVal = (int)FrontendWork.frontEndState.FE_READY;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[15].UiVal = 0;
                GlobalVar.FrontendWork.state[15].UiVal = (int)FrontendWork.frontEndState.FE_BUSY;
            }

            return (rc);
        }

        public double GetIf1PllFreqOffset()
        {
            double value;

            value = GlobalVar.FrontendWork.frontEndInfo[15].Value;

            return (value);
        }

        public string GetIf1PllFreqOffsetUnit()
        {
            string unit;

            unit = GlobalVar.FrontendWork.frontEndInfo[15].Unit;

            return (unit);
        }

        public int SetIf1PllFreqOffset(string txt, bool isDeltaFreq)
        {
            int rc = (int)Error.NO_ERROR;
            double freq;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                freq = Convert.ToDouble(buffer);
                Double.TryParse(freq.ToString(), out freq);

                if (isDeltaFreq == false)
                {
                    // Same Hz-offset rule: 1,000,000 with a center of 0.5 MHz stores 500,000, and
                    // a center above the input gives a negative offset.
                    freq = freq - GlobalVar.CenterFreqManual.UiVal * 1.0E6;
                }

                GlobalVar.FrontendWork.frontEndInfo[15].Value = freq;
                // Write command 1 for index 15, as in the other Set methods.
                GlobalVar.FrontendWork.state[15].UiVal = 1;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int WriteIf1PllFreqOffset(string txt, bool isDeltaFreq)
        {
            int rc = (int)Error.NO_ERROR;
            double freq;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                freq = Convert.ToDouble(buffer);
                Double.TryParse(freq.ToString(), out freq);

                if (isDeltaFreq == false)
                {
                    freq = freq - GlobalVar.CenterFreqManual.UiVal * 1.0E6;
                }

                GlobalVar.FrontendWork.frontEndInfo[15].Value = freq;
                // TESTAND command 2 for index 15.
                GlobalVar.FrontendWork.state[15].UiVal = 2;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int ReadIf1PllFreqOffset()
        {
            int rc = (int)Error.NO_ERROR;

            // Read command 3 for index 15.
            GlobalVar.FrontendWork.state[15].UiVal = 3;

            return (rc);
        }

        public int EnableIf1PllLevCalib(bool flag)
        {
            int rc = (int)Error.NO_ERROR;

            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[16].UiVal = 1;
                GlobalVar.FrontendWork.state[16].UiVal = (int)FrontendWork.frontEndState.FE_READY;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[16].UiVal = 0;
                GlobalVar.FrontendWork.state[16].UiVal = (int)FrontendWork.frontEndState.FE_BUSY;
            }

            return (rc);
        }

        public double GetIf1PllLevOffset()
        {
            double value;

            value = GlobalVar.FrontendWork.frontEndInfo[16].Value;

            return (value);
        }

        public string GetIf1PllLevOffsetUnit()
        {
            string unit;

            unit = GlobalVar.FrontendWork.frontEndInfo[16].Unit;

            return (unit);
        }

        public int SetIf1PllLevOffset(string txt)
        {
            // Stores the index 16 level value as given, then queues write command 1.
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[16].Value = attenuation;

                // 1: frontEnd write command
                GlobalVar.FrontendWork.state[16].UiVal = 1;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int WriteIf1PllLevOffset(string txt)
        {
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[16].Value = attenuation;

                // 2: frontEnd TESTAND command
                GlobalVar.FrontendWork.state[16].UiVal = 2;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int ReadIf1PllLevOffset()
        {
            int rc = (int)Error.NO_ERROR;

            // 3: frontEnd read command
            GlobalVar.FrontendWork.state[16].UiVal = 3;

            return (rc);
        }

            // Mixer IF4

        public int EnableAttenOnLevCalib(bool flag)
        {
            // AttenOn uses index 19 and AttenOff uses index 18, mirroring the PreamplOn/PreamplOff
            // pair on 8 and 7.
            int rc = (int)Error.NO_ERROR;

            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[19].UiVal = 1;
                GlobalVar.FrontendWork.state[19].UiVal = (int)FrontendWork.frontEndState.FE_READY;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[19].UiVal = 0;
                GlobalVar.FrontendWork.state[19].UiVal = (int)FrontendWork.frontEndState.FE_BUSY;
            }

            return (rc);
        }

        public int EnableAttenOffLevCalib(bool flag)
        {
            // AttenOff on index 18 has only this enable call.
            int rc = (int)Error.NO_ERROR;

            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[18].UiVal = 1;
                GlobalVar.FrontendWork.state[18].UiVal = (int)FrontendWork.frontEndState.FE_READY;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[18].UiVal = 0;
                GlobalVar.FrontendWork.state[18].UiVal = (int)FrontendWork.frontEndState.FE_BUSY;
            }

            return (rc);
        }

        public double GetAttenOnLevOffset()
        {
            double value;

            // Returns the cached index 19 value.
            value = GlobalVar.FrontendWork.frontEndInfo[19].Value;

            return (value);
        }

        public string GetAttenOnLevOffsetUnit()
        {
            string unit;

            unit = GlobalVar.FrontendWork.frontEndInfo[19].Unit;

            return (unit);
        }

        public int SetAttenOnLevOffset(string txt)
        {
            // Stores index 19 as given and queues command 1. If extraction fails, nothing is
            // changed and GENERIC_ERROR is returned.
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[19].Value = attenuation;

                // 1: frontEnd write command
                GlobalVar.FrontendWork.state[19].UiVal = 1;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int WriteAttenOnLevOffset(string txt)
        {
            int rc = (int)Error.NO_ERROR;
            double attenuation;
            string buffer;

            if (GlobalVar.ExtractNumFromString(txt, out buffer))
            {
                attenuation = Convert.ToDouble(buffer);
                Double.TryParse(attenuation.ToString(), out attenuation);

                GlobalVar.FrontendWork.frontEndInfo[19].Value = attenuation;

                // 2: frontEnd TESTAND command
                GlobalVar.FrontendWork.state[19].UiVal = 2;
            }
            else
                rc = (int)Error.GENERIC_ERROR;

            return (rc);
        }

        public int ReadAttenOnLevOffset()
        {
            // Read request for index 19. Like the other Read methods it always returns NO_ERROR,
            // since it cannot see whether the read is served.
            int rc = (int)Error.NO_ERROR;

            // 3: frontEnd read command
            GlobalVar.FrontendWork.state[19].UiVal = 3;

            return (rc);
        }

            // PPM

        public int EnCommandPPM(bool flag)
        {
            // Only sets the EnablePPMCommand flag; the commands themselves are loaded by
            // SendCommandsPPM.
            int rc = (int)Error.NO_ERROR;

            EnablePPMCommand.UiVal = (flag ? 1 : 0);

            return (rc);
        }

        public int EnPll1Reference(bool flag)
        {
            int rc = (int)Error.NO_ERROR;

            return (rc);
        }

        // get the frequency of the ph locked instrument used as ref (external or internal);
        public double GetReferencePll1Frequency(string unit)
        {
            double refFreq = 0.0;

            return (refFreq);
        }

        // set the frequency of the ph locked instrument used as ref (external or internal);
        public int SetReferencePll1Frequency(double value, string unit)
        {
            int rc = (int)Error.NO_ERROR;

            return (rc);
        }

        public int EnLO1ModePPM(pllMode mode)
        {
            int rc = (int)Error.NO_ERROR;

            return (rc);
        }

        public string GetStatusPPM()
        {
            // Builds one field per decoder value, in the order Locked, Power, HwInit, CalibLine. A
            // value of zero or more is written in decimal; a negative value becomes "!". For
            // example, 1, 0, -1, 2 gives "10!2". Values of 10 or more take several characters, so
            // positions only line up while every value is a single digit. Without a decoder the
            // result is empty.
            string status = "";

            if (ppmDecoder != null)
            {
                if (ppmDecoder.Locked >= 0)
                {
                    status += ppmDecoder.Locked.ToString("D1");
                }
                else
                {
                    status += "!";
                }

                if (ppmDecoder.Power >= 0)
                {
                    status += ppmDecoder.Power.ToString("D1");
                }
                else
                {
                    status += "!";
                }

                if (ppmDecoder.HwInit >= 0)
                {
                    status += ppmDecoder.HwInit.ToString("D1");
                }
                else
                {
                    status += "!";
                }

                if (ppmDecoder.CalibLine >= 0)
                {
                    status += ppmDecoder.CalibLine.ToString("D1");
                }
                else
                {
                    status += "!";
                }
            }

            return (status);
        }

        public int SendCommandsPPM(string[] cmds, bool isSweep, bool enStopSweep)
        {
            int rc = (int)Error.NO_ERROR;
            // cmdLoaded stays true until one batch has been loaded. It only ends the loop and says
            // nothing about success.
            bool cmdLoaded = true;

            // Blocks the calling thread, polling every 10 ms, until
            // statePPMCommand is READY or START_CALIB. There is no timeout, and after the commands
            // are loaded the loop still sleeps once more before returning.
            while (cmdLoaded)
            {
                // READY and START_CALIB are the only states that accept a batch. In any other
                // state, such as START_SWEEP_RUN, the caller keeps waiting.
                if ((statePPMCommand.UiVal == (int)PPMStatus.READY) || (statePPMCommand.UiVal == (int)PPMStatus.START_CALIB))
                {
                    // Load commands
                    for (int i = 0; i < cmds.Length; i++)
                    {
                        // Empty strings are not queued. PPMcommands is appended to without being
                        // cleared, so the batch lands after any commands already in it, and an FM
                        // command is queued before its text is parsed.
                        if (cmds[i] != "")
                            PPMcommands.Add(cmds[i]);

                        // StartsWith is called on every element, including skipped empty ones, so
                        // a null entry throws here.
                        if (cmds[i].StartsWith("FM")) // FM is the notation for Tetra OCTADirect
                        {
                            // An FM command must be at least 3 + 11
                            // characters long. Shorter text makes Substring throw here, outside
                            // the try, so the exception leaves the method with this command and
                            // the earlier ones already added to PPMcommands.
                            string sLO1PPMSideband = cmds[i].Substring(2, 1);                                 // find side band value
                            // Index 2 holds the sideband character and indices 3 to 13 hold the
                            // frequency text. A command starting "FM1" gives Sign +1; any other
                            // character at index 2 gives -1.
                            string sLO1PPMFreqwithUnits = cmds[i].Substring(3, 11);                           // find String from FM command
                            if (ppmDecoder != null)
                            {
                                // Sign is set even if the frequency text later fails to parse.
                                ppmDecoder.DownConverterFLO.Sign = sLO1PPMSideband == "1" ? 1 : -1;
                            }

                            // Find Command from Value update OCTA value
                            string buffer = "";

                            // If no number is found, the FM command stays queued but the center
                            // frequency and UI are left unchanged.
                            if (GlobalVar.ExtractNumFromString(sLO1PPMFreqwithUnits, out buffer)) 
                            {
                                try
                                {
                                    double freq = Convert.ToDouble(buffer);
                                    Double.TryParse(freq.ToString(), out freq);

                                    // The field is passed to FormatToMHz as Hz. Every step after
                                    // this recomputes from the new center, so the center must be
                                    // set first.
                                    GlobalVar.CenterFreqManual.UiVal = GlobalVar.FormatToMHz(freq, "Hz");  // value always in MHz

                                    // Verify that computed value belongs to UI
                                    GlobalVar.CheckCenterManualFrequency();
                                    GlobalVar.CheckStartStop_daCenter();

                                    // This will update the OCTA with the new frequency over the PPM range.
                                    if (GlobalVar.FilterBwPresetStep[GlobalVar.BwFilterIdx.UiVal] == 25000)
                                    {
                                        // Channel-to-frequency conversion runs only when the
                                        // selected filter step is 25000; other steps skip it.
                                        GlobalVar.ConvertCh_to_Freq(0);
                                    }

                                    GlobalVar.SetNewSweepTable();

                                    // Update the UI with the new frequency over the PPM range.
                                    SetFreqCenterFormCb(GlobalVar.CenterFreqManual.UiVal.ToString(), false, false);
                                    // Refreshes the form's center frequency and channel boxes from
                                    // the values just computed.
                                    SetChannelCenterForm(GlobalVar.TetraChannel.UiVal);

                                    // [2022 06 06] updated to avoid lock with Debug Panel open
                                    if (uc_M != null)
                                    {
                                        // Each plot's label-refresh flag is raised before its
                                        // InitPlot call. uc_A gets true as its second argument
                                        // here, whereas TuningRowChanged passes false.
                                        updatePlotlbl = true;
                                        uc_M.InitPlot(false);
                                    }

                                    if (uc_A != null)
                                    {
                                        updatePlotlbl_A = true;
                                        uc_A.InitPlot(false, true);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Any exception from the update sequence is swallowed. The
                                    // batch is still loaded and the state still advances even if
                                    // the UI refresh stopped part way.
                                    string es = e.Message;
                                }
                            }
                        }
                    }

                    // Load called status
                    statePPMCommand.UiVal = 0; // load it!

                    // Consider Sweep
                    if (isSweep == false)
                    {
                        // Single-shot batch: the state goes to IDLE and both sweep counters are
                        // set to -1.
                        statePPMCommand.UiVal = (int)PPMStatus.IDLE;

                        PPMsweepCount = -1;
                        PPMsweepLockedCount = -1;
                    }
                    else
                    {
                        if (enStopSweep)
                        {
                            // Sweep batch: enStopSweep picks START_SWEEP_STOP over
                            // START_SWEEP_RUN. The command index and both counters restart at 0.
                            statePPMCommand.UiVal = (int)PPMStatus.START_SWEEP_STOP;
                        }
                        else
                        {
                            statePPMCommand.UiVal = (int)PPMStatus.START_SWEEP_RUN;
                        }

                        PPMcommandsIndex = 0;

                        PPMsweepCount = 0;
                        PPMsweepLockedCount = 0;
                    }

                    cmdLoaded = false;
                }

                Thread.Sleep(10);
            }

            return (rc);
        }

        public int EnableStopSweepPPM()
        {
            int rc = (int)Error.NO_ERROR;

            // Only a sweep in START_SWEEP_RUN or START_SWEEP_STOP is moved to STOP. In any other
            // state the call changes nothing and still returns NO_ERROR.
            if ((statePPMCommand.UiVal == (int)PPMStatus.START_SWEEP_RUN) || (statePPMCommand.UiVal == (int)PPMStatus.START_SWEEP_STOP))
            {
                statePPMCommand.UiVal = (int)PPMStatus.STOP;
            }

            return (rc);
        }

            // Service Tuning Panel

        public int TuningRowChanged(int changed, double freq, string unit)
        {
            // We are using this call also to enabling the service sweep mode
            GlobalVar.tuningRowChanged.UiVal = (changed == 0 ? 0 : 1);

            // An IsOL1fixed value of 1 selects DecodeXoscilltor(1); any other value, including 0,
            // selects 3.
            if (GlobalVar.tuningRow.IsOL1fixed == 1)
            {
                GlobalVar.DecodeXoscilltor(1);  // fixed
            }
            else
            {
                GlobalVar.DecodeXoscilltor(3);  // selected
            }
            
            // Unlike the FM path in SendCommandsPPM, the unit comes from the caller instead of
            // being fixed to Hz.
            GlobalVar.CenterFreqManual.UiVal = GlobalVar.FormatToMHz(freq, unit);  // value always in MHz

            // Verify that computed value belongs to UI
            GlobalVar.CheckCenterManualFrequency();
            // From here on the sequence matches the FM handling in SendCommandsPPM. It has no
            // try/catch, though, so an exception reaches the caller.
            GlobalVar.CheckStartStop_daCenter();

            // This will update the OCTA with the new frequency over the PPM range.
            if (GlobalVar.FilterBwPresetStep[GlobalVar.BwFilterIdx.UiVal] == 25000)
            {
                GlobalVar.ConvertCh_to_Freq(0);
            }

            GlobalVar.SetNewSweepTable();

            // Update the UI with the new frequency over the PPM range.
            SetFreqCenterFormCb(GlobalVar.CenterFreqManual.UiVal.ToString(), false, false);
            SetChannelCenterForm(GlobalVar.TetraChannel.UiVal);

            // [2022 06 06] updated to avoid lock with Debug Panel open
            if (uc_M != null)
            {
                updatePlotlbl = true;
                uc_M.InitPlot(false);
            }

            if (uc_A != null)
            {
                updatePlotlbl_A = true;
                // The second argument is false here, versus true in SendCommandsPPM.
                uc_A.InitPlot(false, false);
            }

            // Always returns NO_ERROR; failures surface only as exceptions.
            return((int)Error.NO_ERROR);
        }

        public int EnableTuningSweep(bool enable, bool manuallyStop)
        {
            // Sets the service sweep flag and the manual-stop option. Nothing here starts or stops
            // a sweep directly.
            GlobalVar.IsServiceSweepMode.UiVal = (enable ? 1 : 0);
            GlobalVar.serviceSweepModeManStop = manuallyStop;

            return ((int)Error.NO_ERROR);
        }

        #endregion

        #region Supports

        // DEBUG Interface

        public DebugFormInterface DebugFormIntrf { get; set; }

        private void InitDebugFormInterface()
        {
            // CloseDebug is handed to the debug interface as its close callback.
            DebugFormIntrf = new DebugFormInterface(CloseDebug);
        }

        private int CloseDebug()
        {
            // Does nothing when no debug form exists; otherwise it clears OpenDebugForm and runs
            // the debug checkbox handler with false. Returns 0 in both cases.
            if (DebugForm != null)
            {
                OpenDebugForm = false;

                ChkDebugChangedCb(false);
            }

            return (0);
        }

        // HW COMMAND Interface

        private void InitHwCommandInterface()
        {
            // Registers five delegates through which code outside the form reaches the board:
            // enable flag, control send, control receive, EEPROM write and EEPROM read.
            GlobalVar.HwCommandIntrf = new HwCommandInterface(EnCyCommand, CyControlSendCommand, CyControlRecvCommand, EEpromWriteCommand, EEpromReadCommand);
        }

        private int CyControlSendCommand(byte dr, byte cr, ushort v, ushort i, byte[] p)
        {
            // The transfer takes its buffer by ref, so working on a copy keeps the caller's array
            // from being modified or replaced. A null p throws here on p.Length.
            byte[] data = new byte[p.Length];

            // Allocate different buffer to prevent multithread sincro conflicts
            Array.Copy(p, data, p.Length);

            // Implement comand
            return CmdCyControlXfer(dr, cr, v, i, ref data);
        }

        private byte[] CyControlRecvCommand(byte dr, byte cr, ushort v, ushort i, int len)
        {
            // Allocates a zero-filled buffer of the requested length. If the transfer returns a
            // negative result, the caller gets null instead of partial data, so callers must check
            // for null.
            byte[] data = new byte[len];
            Array.Clear(data, 0, data.Length);

            // Implement comand
            int flag = CmdCyControlXfer(dr, cr, v, i, ref data);

            if (flag < 0)
            {
                data = null;
            }

            // Returns whatever the ref argument holds after the transfer, which may be a different
            // array from the one allocated above.
            return data;
        }

        private int EnCyCommand(bool flag)
        {
            // Only sets EnableCyCommand; returns 0 unconditionally.
            EnableCyCommand.UiVal = (flag ? 1 : 0);

            return 0;
        }

        private int EEpromWriteCommand(int nb_debug, byte eecs, byte bxeea, ushort eea, byte[] eep)
        {
            // Push command into cyCommands struct
            CypressUsbCommand myCyCommnad = new CypressUsbCommand();

            // Unlike EEpromReadCommand, this does not perform the transfer itself. It queues the
            // write in CyCommands and returns 0 at once.
            myCyCommnad.LenForDebug = nb_debug;

            myCyCommnad.Type = (byte)CyCommandType.WRITE;
            myCyCommnad.Request = (byte)StandardRequest.VENDOR_REQUEST_OUT;
            myCyCommnad.RequestCode = (byte)CyVendorRequestCode.EEPROM_TRANSFER;

            myCyCommnad.EEcs = eecs;
            myCyCommnad.EEbxaddr = bxeea;
            myCyCommnad.EEaddr = eea;
            // len is eep.Length cast to ushort, so it matches the copied data only for payloads up
            // to 65,535 bytes.
            myCyCommnad.len = (ushort)eep.Length;

            // Allocate different buffer to prevent size's change issue
            myCyCommnad.data = new byte[eep.Length];
            // The payload is copied so later changes to the caller's array cannot affect the
            // queued command.
            Array.Copy(eep, myCyCommnad.data, eep.Length);

            // Push command
            CyCommands.Add(myCyCommnad);

            // READY is set after the command is added, so the queue already holds the command when
            // READY is seen.
            stateCyCommand.UiVal = (int)BoardCmdStatus.READY;

            return 0;
        }

        private byte[] EEpromReadCommand(int nb_debug, byte eecs, byte bxeea, ushort eea, ushort eelen)
        {
            // eelen and data are both passed by ref to the read. The result is whatever data holds
            // afterwards, or null on a negative result.
            byte[] data = new byte[eelen];
            Array.Clear(data, 0, data.Length);

            // Implement comand
            int flag = CmdReadDataToEEprom(nb_debug, eecs, bxeea, eea, ref eelen, ref data);

            if (flag < 0)
            {
                data = null;
            }

            return data;
        }

        // LOG
        /// <summary>
        /// Log the application startup
        /// </summary>
        private void LogStartup(string line, string prefix)
        {
            try
            {
                // Appends a line "timestamp prefix line" plus a newline to an in-memory buffer;
                // prefix INIT and line Ready give "<now> INIT Ready". Nothing reaches disk until
                // LogInit writes the whole buffer, and any exception is ignored.
                GlobalVar.startupLog += DateTime.Now.ToString() + " ";
                GlobalVar.startupLog += prefix + " ";
                GlobalVar.startupLog += line + "\n";
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Log the application startup to file
        /// </summary>
        private void LogInit()
        {
            // Outside debug mode the buffered startup log is never written. cfgAppendLog decides
            // whether the buffer is appended to an existing log file or replaces it.
            if (GlobalVar.DebugMode)
            {
                try
                {
                    using (TextWriter tw = new StreamWriter(GlobalVar.logFile, GlobalVar.cfgAppendLog))
                    {
                        tw.Write(GlobalVar.startupLog);
                    }
                }
                catch (Exception e)
                {
                    String message = "Log initialization error.";
                    message += "\n\n" + e.Message;
                    // Unlike Log, a failure here is shown to the user instead of being ignored.
                    MessageBox.Show(message, GlobalVar.appAndCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
            }
        }

        /// <summary>
        /// Log to file
        /// </summary>
        public void Log(string line, string prefix)
        {
            // Each call opens the file, appends one line and closes it again, so every entry is on
            // disk once the call returns. I/O errors are dropped silently, and logMutex is created
            // on first use.
            if (GlobalVar.DebugMode)
                try
                {
                    if (logMutex == null) logMutex = new Object();
                    // The lock serializes writers that share this lock object, so their lines do
                    // not interleave in the file.
                    lock (logMutex)
                    {
                        using (TextWriter tw = new StreamWriter(GlobalVar.logFile, true))
                        {
                            tw.Write(DateTime.Now.ToString() + " ");
                            tw.Write(prefix + " ");
                            tw.WriteLine(line);
                        }
                    }
                }
                catch (Exception) { }
        }

        /// <summary>
        /// Log to file
        /// </summary>
        public void Log(string line, string prefix, int retval)
        {
            // Same as the two-argument Log, but the text written depends on retval.
            if (GlobalVar.DebugMode)
                try
                {
                    if (logMutex == null) logMutex = new Object();
                    lock (logMutex)
                    {
                        using (TextWriter tw = new StreamWriter(GlobalVar.logFile, true))
                        {
                            tw.Write(DateTime.Now.ToString() + " ");
                            tw.Write(prefix + " ");

                            string s = "";
                            // NO_ERROR, checked first, appends ": OK"; any negative value appends
                            // ": ERROR"; other values leave the line as is. For example, retval -2
                            // writes "<now> <prefix> line: ERROR".
                            if (retval == (int)Error.NO_ERROR)
                            {
                                s = line + ": OK";
                                tw.WriteLine(s);
                            }
                            else if (retval < 0)
                            {
                                s = line + ": ERROR";
                                tw.WriteLine(s);
                            }
                            else
                            {
                                s = line;
                                tw.WriteLine(s);
                            }
                        }
                    }
                }
                catch (Exception) { }
        }

        // VERSION

        private bool IsProgramVisible(Microsoft.Win32.RegistryKey subkey)
        {
            // A program counts as visible only if it has a non-empty DisplayName and no
            // ReleaseType, ParentDisplayName or SystemComponent value.
            var name = (string)subkey.GetValue("DisplayName");
            var releaseType = (string)subkey.GetValue("ReleaseType");
            var systemComponent = subkey.GetValue("SystemComponent");
            var parentName = (string)subkey.GetValue("ParentDisplayName");

            return !String.IsNullOrEmpty(name)
                   && String.IsNullOrEmpty(releaseType)
                   && String.IsNullOrEmpty(parentName)
                   && (systemComponent == null);
        }

        private string GetInstalledProgramVersionFromRegistry(Microsoft.Win32.RegistryView registryView, string regkey, string progName)
        {
            List<string> keyPaths = new List<string>();

            string progVersion = "";

            // Opens regkey under HKEY_LOCAL_MACHINE in the given registry view. OpenSubKey returns
            // null for a missing key, and GetSubKeyNames would then throw, so regkey must exist.
            using (var key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, registryView).OpenSubKey(regkey))
            {
                foreach (String subkeyName in key.GetSubKeyNames())
                {
                    using (var subkey = key.OpenSubKey(subkeyName))
                    {
                        if (IsProgramVisible(subkey))
                        {
                            string name = subkey.GetValue("DisplayName") as string;
                            // A match means the registry name is a prefix of progName, not the
                            // other way round. DisplayName "Tool" matches progName "Tool 2 x64",
                            // but DisplayName "Tool 2 x64 Pro" does not.
                            if (progName.StartsWith(name, StringComparison.Ordinal)) // for example, "npp." startsWith
                            {
                                // The first visible match wins even if it has no DisplayVersion,
                                // in which case null is returned instead of "".
                                progVersion = subkey.GetValue("DisplayVersion") as string;

                                return progVersion; // progVersion
                            }
                        }
                    }
                }
            }

            // Returns the empty string when no visible subkey matches.
            return progVersion;
        }

        #endregion
    }
}
