/*
 * Decides which receiver slots are active and what frequency each is tuned to, and handles a few
 * form events. In Manual mode it places a window of consecutive channels around the UI-selected
 * channel. In other modes it copies a sweep frequency list. RecalcManualTetra is the entry point:
 * outside Manual mode it hands off to RecalculateCHlist, and on every path it ends by replacing
 * the per-receiver decode-timeout stopwatches with fresh running ones. The arrow-key shortcut in
 * the Analyze view steps slot 0 by one channel and passes the result to SetNewManualTetra, while
 * the Easy/Expert and debug checkboxes reload the app or open and close the debug form.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace DralaDex
{
    public partial class fMain : Form
    {
        #region Algoritmi di Gestione Manuale
        /// <summary>
        /// Rebuilds the tuning plan for all receiver slots. Clearing isSweepEnd first marks the
        /// sweep as not finished on every path, including the non-manual one. The goto skips both
        /// manual branches but still lands on the stopwatch reset at End, so any caller gets
        /// freshly started timeout timers whatever mode is active.
        /// </summary>
        public void RecalcManualTetra()
        {
            MainSolution.GlobalVar.isSweepEnd = false;
            // Only Manual mode derives frequencies from TetraChannel. Any other mode takes them
            // from FreqList through RecalculateCHlist, which may itself leave everything
            // unchanged.
            if (MainSolution.GlobalVar.ModeSweepSearch != MainSolution.Sweep_Mode.Manual)
            {
                RecalculateCHlist();
                goto End;
            }

            // Nine or more power values select the widest window, nine consecutive channels
            // centred on TetraChannel.UiVal. Power values beyond the ninth are not used here.
            if (GlobalPowerValues.Length >= 9)
            {
                // In this branch every one of the MAXRX slots is flagged active, not only the nine
                // tuned below. Each slot's decoded text, neighbour string and statistics object
                // are dropped, so results from the previous tuning do not carry over. RestartCalc
                // is called on each new statistics object before it is used.
                for (int i = 0; i < MainSolution.GlobalVar.MAXRX; i++)
                {
                    MainSolution.GlobalVar.tetraFormInfoUi.isActive[i] = 1;
                    MainSolution.GlobalVar.TetraInfoStr[i] = null;
                    MainSolution.GlobalVar.TetraInfoStr2[i] = null;
                    MainSolution.GlobalVar.TetraInfoStr3[i] = null;
                    MainSolution.GlobalVar.TetraInfoStrVER = "";
                    MainSolution.GlobalVar.TetraNeig[i] = "";
                    MainSolution.GlobalVar.Tetra_statistic[i] = new MainSolution.EvrivexStatistic();
                    MainSolution.GlobalVar.Tetra_statistic[i].RestartCalc();
                }

                // Slot 0 gets UiVal-4 with no length check, so tuningFreq must hold at least one
                // element. With UiVal = 100, the nine slots receive channels 96, 97, ..., 104 in
                // order, each converted by ConvertCHtoFreqHz.
                uint Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 4);
                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] = Val;

                // Each later slot is written only if tuningFreq is long enough. With a shorter
                // array the window is cut off on the high side: a length of 5 gives only channels
                // UiVal-4 through UiVal.
                if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 1)
                {
                    Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 3);
                    MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[1] = Val;
                }
                if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 2)
                {
                    Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 2);
                    MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[2] = Val;
                }
                if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 3)
                {
                    Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 1);
                    MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[3] = Val;
                }
                if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 4)
                {
                    Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal);
                    MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[4] = Val;
                }
                if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 5)
                {
                    Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 1);
                    MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[5] = Val;
                }
                if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 6)
                {
                    Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 2);
                    MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[6] = Val;
                }
                if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 7)
                {
                    Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 3);
                    MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[7] = Val;
                }
                if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 8)
                {
                    Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 4);
                    MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[8] = Val;
                }
            }

            else
            {
                // With fewer than nine power values, all slots start inactive and the switch
                // re-activates exactly the slots it tunes. A length of 0 matches no case, so every
                // slot stays inactive and tuningFreq keeps its old values.
                for (int i = 0; i < MainSolution.GlobalVar.MAXRX; i++)
                {
                    MainSolution.GlobalVar.tetraFormInfoUi.isActive[i] = 0;
                    MainSolution.GlobalVar.TetraInfoStr[i] = null;
                    MainSolution.GlobalVar.TetraInfoStr2[i] = null;
                    MainSolution.GlobalVar.TetraInfoStr3[i] = null;
                    MainSolution.GlobalVar.TetraInfoStrVER = "";
                    MainSolution.GlobalVar.TetraNeig[i] = "";
                    MainSolution.GlobalVar.Tetra_statistic[i] = new MainSolution.EvrivexStatistic();
                    MainSolution.GlobalVar.Tetra_statistic[i].RestartCalc();
                }
                // The count of power values decides the window. Odd counts are centred on UiVal (7
                // → -3..+3, 5 → -2..+2, 3 → -1..+1, 1 → 0). Even counts put one extra channel
                // above it (8 → -3..+4, 6 → -2..+3, 4 → -1..+2, 2 → 0..+1).
                switch (GlobalPowerValues.Length)
                {
                    // With UiVal = 100, slots 0..7 get channels 97..104 and are activated. Slot 8
                    // and any higher slot stay inactive from the loop above.
                    case 8:
                        {
                            uint Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 3);
                            MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] = Val;
                            MainSolution.GlobalVar.tetraFormInfoUi.isActive[0] = 1;

                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 1)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 2);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[1] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[1] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 2)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 1);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[2] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[2] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 3)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[3] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[3] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 4)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 1);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[4] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[4] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 5)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 2);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[5] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[5] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 6)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 3);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[6] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[6] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 7)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 4);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[7] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[7] = 1;
                            }
                        }
                        break;

                    // Seven slots get channels UiVal-3 through UiVal+3, e.g. 97..103 for UiVal =
                    // 100. Slot 7 onward stays inactive.
                    case 7:
                        {
                            uint Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 3);
                            MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] = Val;
                            MainSolution.GlobalVar.tetraFormInfoUi.isActive[0] = 1;

                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 1)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 2);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[1] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[1] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 2)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 1);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[2] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[2] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 3)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[3] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[3] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 4)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 1);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[4] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[4] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 5)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 2);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[5] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[5] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 6)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 3);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[6] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[6] = 1;
                            }
                        }
                        break;
                    // Six slots get two channels below UiVal and three above, e.g. 98..103 for
                    // UiVal = 100.
                    case 6:
                        {
                            uint Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 2);
                            MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] = Val;
                            MainSolution.GlobalVar.tetraFormInfoUi.isActive[0] = 1;

                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 1)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 1);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[1] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[1] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 2)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[2] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[2] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 3)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 1);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[3] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[3] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 4)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 2);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[4] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[4] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 5)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 3);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[5] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[5] = 1;
                            }
                        }
                        break;
                    // Five slots are centred on UiVal, e.g. 98..102 for UiVal = 100. Slot 5 onward
                    // stays inactive.
                    case 5:
                        {
                            uint Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 2);
                            MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] = Val;
                            MainSolution.GlobalVar.tetraFormInfoUi.isActive[0] = 1;

                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 1)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 1);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[1] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[1] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 2)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[2] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[2] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 3)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 1);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[3] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[3] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 4)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 2);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[4] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[4] = 1;
                            }
                        }
                        break;
                    // Four slots get UiVal-1 through UiVal+2, e.g. 99..102 for UiVal = 100.
                    case 4:
                        {
                            uint Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 1);
                            MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] = Val;
                            MainSolution.GlobalVar.tetraFormInfoUi.isActive[0] = 1;

                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 1)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[1] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[1] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 2)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 1);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[2] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[2] = 1;
                            }
                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 3)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 2);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[3] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[3] = 1;
                            }
                        }
                        break;

                    // Unlike the other cases, the three writes here have no length guard, so
                    // tuningFreq and isActive must have at least three elements.
                    case 3:
                        {
                            uint Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal - 1);
                            MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] = Val;
                            MainSolution.GlobalVar.tetraFormInfoUi.isActive[0] = 1;

                            Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal);
                            MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[1] = Val;
                            MainSolution.GlobalVar.tetraFormInfoUi.isActive[1] = 1;

                            Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 1);
                            MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[2] = Val;
                            MainSolution.GlobalVar.tetraFormInfoUi.isActive[2] = 1;
                        }
                        break;

                    // Two slots get UiVal and the channel above it, e.g. 100 and 101.
                    case 2:
                        {
                            uint Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal);
                            MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] = Val;
                            MainSolution.GlobalVar.tetraFormInfoUi.isActive[0] = 1;

                            if (MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length > 1)
                            {
                                Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal + 1);
                                MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[1] = Val;
                                MainSolution.GlobalVar.tetraFormInfoUi.isActive[1] = 1;
                            }
                        }
                        break;
                    // A single slot is tuned to UiVal itself, and every other slot stays inactive.
                    case 1:
                        {
                            uint Val = MainSolution.GlobalVar.ConvertCHtoFreqHz(MainSolution.GlobalVar.TetraChannel.UiVal);
                            MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] = Val;
                            MainSolution.GlobalVar.tetraFormInfoUi.isActive[0] = 1;
                        }
                        break;
                }
            }
        // Every path reaches this point, including the non-manual goto. A new array of MAXRX
        // stopwatches replaces the old one and each is started at once, so every receiver's decode
        // timeout is measured from this recalculation rather than from any earlier tuning.
        End:
            MainSolution.GlobalVar.DecodedTetraTimeoutMan = new Stopwatch[MainSolution.GlobalVar.MAXRX];
            for (int c = 0; c < MainSolution.GlobalVar.MAXRX; c++)
            {
                MainSolution.GlobalVar.DecodedTetraTimeoutMan[c] = new Stopwatch();
                MainSolution.GlobalVar.DecodedTetraTimeoutMan[c].Start();
            }

        }

        /// <summary>
        /// Fills receiver slots from FreqList and runs only when IDlastEvento is negative and
        /// FreqList is non-null. Copying stops at the shorter of FreqList and tuningFreq. With 3
        /// list entries and 9 slots, slots 0..2 are overwritten and activated, while slots 3..8
        /// keep their previous frequency and active flag. isActive is indexed as if it were at
        /// least as long as tuningFreq.
        /// </summary>
        public void RecalculateCHlist()
        {
            if (MainSolution.GlobalVar.IDlastEvento < 0)
            {
                if (MainSolution.GlobalVar.FreqList != null)
                {
                    // The channel list text is rebuilt from empty, so repeated calls do not append
                    // the same channels again.
                    MainSolution.GlobalVar.ListaSweepCH = "";

                    for (int i = 0; i < Math.Min(MainSolution.GlobalVar.FreqList.Length, MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq.Length); i++)
                    {
                        MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[i] = MainSolution.GlobalVar.FreqList[i];
                        MainSolution.GlobalVar.tetraFormInfoUi.isActive[i] = 1;

                        // Each frequency is scaled by 1e-6 before CalculateChannel, the same
                        // scaling ProcessCmdKey applies to tuningFreq[0]. The resulting channel
                        // number is appended with a trailing space, so three entries give text
                        // such as "96 97 98 ".
                        MainSolution.GlobalVar.ListaSweepCH += MainSolution.GlobalVar.CalculateChannel(MainSolution.GlobalVar.FreqList[i] * 1e-6) + " ";
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The box sets the Easy/Expert mode (PanExpertActive, ModeGridIdx), then the application
        /// is reloaded and the controls rebuilt. RefrechCPtable is raised only after the controls
        /// have been rebuilt.
        /// </summary>
        private void enEasyExp_CheckedChanged(object sender, EventArgs e)
        {
            // The chained assignment gives PanExpertActive and ModeGridIdx the same checkbox
            // value, so the two flags match once this handler runs.
            MainSolution.GlobalVar.PanExpertActive = MainSolution.GlobalVar.ModeGridIdx = enEasyExp.Checked;
            CaricaApp( MainSolution.GlobalVar.refApp );
            InitControls2();
            MainSolution.GlobalVar.RefrechCPtable = true;
        }

        /// <summary>
        /// Acts only when the checkbox and OpenDebugForm disagree. If they already agree, for
        /// example a check while the form is open, the event does nothing, so a second debug form
        /// is not opened. An exception derived from SystemException is caught and discarded, and
        /// the checkbox keeps its new state even if the open or close did not complete.
        /// </summary>
        private void chkDebug_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!OpenDebugForm && chkDebug.Checked)
                {
                    OpenFormDebug();
                }
                else if (OpenDebugForm && !chkDebug.Checked)
                {
                    CloseFormDebug();
                }
            }
            catch (SystemException)
            { }
        }

        #region Shortcuts
        /// <summary>
        /// Sees keys before the focused control does. Left and Right are handled only while refCtl
        /// is "Analyze"; every other view or key goes to the base implementation unchanged.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (MainSolution.GlobalVar.refCtl)
            {
                case "Analyze":
                    // Masking with Keys.KeyCode drops the Shift, Ctrl and Alt bits, so Ctrl+Left
                    // or Shift+Left also step the channel.
                    if ((keyData & Keys.KeyCode) == Keys.Left)
                    {
                        // The new channel comes from slot 0's current frequency, not from
                        // TetraChannel. If tuningFreq[0] maps to channel 100, Left gives 99. That
                        // channel is converted both to the uint value and to the double freqMHz
                        // passed to SetNewManualTetra.
                        int newChannel = MainSolution.GlobalVar.CalculateChannel(MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] * 1e-6) - 1;

                        uint freq = MainSolution.GlobalVar.ConvertCHtoFreqHz(newChannel);
                        double freqMHz = MainSolution.GlobalVar.ConvertCHtoFreq(newChannel);
                        SetNewManualTetra(freq, freqMHz);
                        // The Analyze plotters are reinitialised after retuning. Returning true
                        // tells WinForms the key was processed, so it is not passed on to the
                        // focused control.
                        uc_A.InitAllPlotterAnalyze();
                        return true;
                    }
                    else if ((keyData & Keys.KeyCode) == Keys.Right)
                    {
                        // Same as Left but one channel up, e.g. channel 100 becomes 101.
                        int newChannel = MainSolution.GlobalVar.CalculateChannel(MainSolution.GlobalVar.tetraFormInfoUi.tuningFreq[0] * 1e-6) + 1;

                        uint freq = MainSolution.GlobalVar.ConvertCHtoFreqHz(newChannel);
                        double freqMHz = MainSolution.GlobalVar.ConvertCHtoFreq(newChannel);
                        SetNewManualTetra(freq, freqMHz);
                        uc_A.InitAllPlotterAnalyze();
                        return true;
                    }
                    
                    // Any other key in the Analyze view leaves the switch and goes to the base
                    // handler.
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }
}
