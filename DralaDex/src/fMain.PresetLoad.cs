/*
 * Reads the settings of the active preset for the loaded project through repeated
 * GetSQLConfigurazioniG calls and writes them into GlobalVar fields. Each call passes a section, a
 * key, the project id, a type tag and a default text. Most keys end with GlobalVar.__indexPreset,
 * so that index must be set before LoadDBSettingsGlobalPreset runs; the preset labels and the
 * NAXRX key are the exceptions. After some reads a helper is called with the value just stored,
 * such as DecodeListSweep, DecodePreamplifer, LoadAntennaInfo, LoadMkStatusFromString or
 * InitVar_MAXRX. The load ends by opening the rotor when it is enabled and stopping recording when
 * rec/play is off, and any exception is caught and logged.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;


using DataAccessLayer;


using MainSolution;

using DralaDex.Properties;

namespace DralaDex
{
    #region Classe Main Form
    public partial class fMain : System.Windows.Forms.Form

    {
        #region routine caricamento parametri
        /// <summary>
        /// The global flag is passed unchanged as the first argument of every read, so one call
        /// reads all values from the same scope. The method returns nothing, and its only results
        /// are the GlobalVar fields it sets and the helpers it calls.
        /// </summary>
        public void LoadDBSettingsGlobalPreset(bool global)
        {
            // valore is the scratch string reused by every read. Each value is copied or converted
            // out of it before the next read overwrites it.
            string valore = "";

            // A failed conversion, for example Convert.ToInt32 on non-numeric text, jumps straight
            // to the catch. Fields assigned before that point keep their new values, later fields
            // keep their old ones, and the rotor and recording steps are skipped.
            try
            {
                // Without a loaded project id above zero the method does nothing at all, and no
                // globals change.
                if (GlobalVar.IDloadProject > 0)
                {
                    // This project id is passed to every read below.
                    long IdProg = GlobalVar.IDloadProject;

                    #region CARICAMENTO CONFIGURAZIONE DA DB
                    {
                        #region Lettura Label preset
                        // Labels are read for every preset slot, not only the active one, and
                        // their keys carry no preset suffix. For i = 0 the key is "lbl_0" and the
                        // default is "Preset1". __lblPreset must hold at least MAXPRESET entries.
                        for (int i = 0; i < GlobalVar.MAXPRESET; i++)
                        {
                            GlobalVar.__lblPreset[i] = (string)GetSQLConfigurazioniG(global, "PRESET", "lbl_" + i.ToString(), IdProg, "", GlobalVar.eParamType.eString, "Preset" + (i + 1).ToString());
                        }
                        #endregion

                        #region Lettura Soglie e Colormap
                        // tmp receives each level's colour through the ref argument and is reused.
                        // Each result must be copied into IHC_ColorMap right after its call,
                        // before the next call overwrites it.
                        Color tmp = Color.Black;
                        // The key is the level name plus the preset index, so preset 2 reads
                        // "Lev1_2". The return value becomes the threshold, and the colour arrives
                        // in tmp.
                        GlobalVar.IHC_sogliaMap[0].UiVal = GetValue_IHC_sogliaMap((string)GetSQLConfigurazioniG(global, "IHC_sogliaMap", "Lev1_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eString, "-59|0,255,0"), ref tmp);
                        GlobalVar.IHC_ColorMap[0] = tmp;

                        GlobalVar.IHC_sogliaMap[1].UiVal = GetValue_IHC_sogliaMap((string)GetSQLConfigurazioniG(global, "IHC_sogliaMap", "Lev2_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eString, "-81|154,205,50"), ref tmp);
                        GlobalVar.IHC_ColorMap[1] = tmp;

                        GlobalVar.IHC_sogliaMap[2].UiVal = GetValue_IHC_sogliaMap((string)GetSQLConfigurazioniG(global, "IHC_sogliaMap", "Lev3_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eString, "-89|255,255,0"), ref tmp);
                        GlobalVar.IHC_ColorMap[2] = tmp;

                        GlobalVar.IHC_sogliaMap[3].UiVal = GetValue_IHC_sogliaMap((string)GetSQLConfigurazioniG(global, "IHC_sogliaMap", "Lev4_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eString, "-93|255,165,0"), ref tmp);
                        GlobalVar.IHC_ColorMap[3] = tmp;

                        int val5 = GetValue_IHC_sogliaMap((string)GetSQLConfigurazioniG(global, "IHC_sogliaMap", "Lev5_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eString, "-93|255,0,0"), ref tmp);
                        // The fifth colour goes into slot 4 of IHC_ColorMap, the same way as the
                        // four levels above.
                        GlobalVar.IHC_ColorMap[4] = tmp;
                        #endregion

                        #region Parametri TETRA
                        // The raw channel-list text is kept in ListaSweepCH and then passed to
                        // DecodeListSweep.
                        GlobalVar.ListaSweepCH = (string)GetSQLConfigurazioniG(global, "Setup_TETRA", "CH_List_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eString, "");
                        DecodeListSweep(GlobalVar.ListaSweepCH);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_TETRA", "CH_TetraMode_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "0");
                        // The text is parsed as Int16 and then cast to Sweep_Mode. A C# enum cast
                        // does not check the value, so any number in Int16 range is accepted even
                        // when it names no Sweep_Mode member.
                        GlobalVar.ModeSweepSearch = (Sweep_Mode)Convert.ToInt16(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_TETRA", "EnableMultiLac_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False");
                        // Convert.ToBoolean accepts only "True" or "False", in any letter case.
                        // Stored text such as "1" throws and ends the load in the catch block.
                        GlobalVar.MultiLAC = Convert.ToBoolean(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_TETRA", "NeightbourSearch_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False");
                        GlobalVar.NeighboursSearch = Convert.ToBoolean(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_TETRA", "SogliaSearch_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, " -200");
                        GlobalVar.SogliaSweepMode.UiVal = Convert.ToDouble(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_TETRA", "ScanTimeout_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "500");
                        GlobalVar.TimeoutSweepMode.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_TETRA", "SlowScanTimeout_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "1500");
                        GlobalVar.SlowScanTime = Convert.ToInt32(valore);
                        #endregion

                        #region Ram Analyzer
                        // In eSearch acquisition mode the manual centre frequency and the span are
                        // not read, and they keep whatever values they already held.
                        if (GlobalVar.dllAcquisitionMode.UiVal != (double)GlobalVar.eAcquisitionModes.eSearch)
                        {
                            valore = (string)GetSQLConfigurazioniG(global, "Setup_Freq", "CenterFreq_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "392512500");
                            // The stored value is in Hz and is scaled to MHz, so the default
                            // 392512500 becomes 392.5125. The value must fit in Int32, which means
                            // at most 2147483647 Hz, about 2147.48 MHz. A larger value throws.
                            GlobalVar.CenterFreqManual.UiVal = Convert.ToInt32(valore) * 1e-6;
                            valore = (string)GetSQLConfigurazioniG(global, "Setup_Freq", "GlobalSpan_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "5000000");
                            GlobalVar.GloabalSpan.UiVal = Convert.ToInt32(valore);
                        }
                        #endregion

                        #region frequency bandwidth parameter setting
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Freq", "EnableCorrection_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False");
                        GlobalVar.AutoCorrectionFreq = Convert.ToBoolean(valore);
                        // The default 6 is an index, and this code does not turn it into a
                        // bandwidth.
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Freq", "BwFilterIdx_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "6");
                        GlobalVar.BwFilterIdx.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Freq", "StepFreq_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "1000");
                        GlobalVar.FrequencyStep.UiVal = Convert.ToDouble(valore);
                        // The step value and its unit are stored apart. The defaults give a step
                        // of 1000 with the unit "Hz", and no conversion between the two is done
                        // here.
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Freq", "StepFreqUnit_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eString, "Hz");
                        GlobalVar.FrequencyStepUnit = valore;
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Freq", "AVGdepth_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "1");
                        GlobalVar.PlotAvgDepth.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Freq", "Units_dBm_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "True");
                        GlobalVar.Units_dBm = Convert.ToBoolean(valore);
                        #endregion

                        #region isternesis parameters
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_CP", "CPstepdeg_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "15");
                        GlobalVar.CP_StepDeg.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_CP", "CPtime_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "0");
                        GlobalVar.CP_Time.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_CP", "CPdeg_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "0");
                        // This stored degree value can be replaced further down when the rotor is
                        // opened and reports its position.
                        GlobalVar.CP_Deg.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_CP", "CPtype_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "0");
                        // As with the sweep mode, an Int16 is cast to CP_Mode with no range check.
                        GlobalVar.CP_ModeType = (CP_Mode)Convert.ToInt16(valore);
                        #endregion

                        #region parametri Secondary Prot
                        // Keys join the field name, the sub-receiver index, an underscore and the
                        // preset index, so sub-receiver 0 in preset 3 reads "Enable0_3". Every
                        // SubReciverUi array must have at least NUM_SUBRECEIVER entries.
                        for (int i = 0; i < GlobalVar.NUM_SUBRECEIVER; i++)
                        {
                            valore = (string)GetSQLConfigurazioniG(global, "Setup_Sub", "Enable" + i.ToString() + "_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eBool, "false");
                            GlobalVar.SubReciverUi.isActive[i] = Convert.ToBoolean(valore);
                            valore = (string)GetSQLConfigurazioniG(global, "Setup_Sub", "CenterFreq" + i.ToString() + "_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "392512500");
                            // Same Hz-to-MHz rule as the main centre frequency, read as Int64,
                            // applied to each of the three sub-receivers.
                            GlobalVar.SubReciverUi.tuningFreq[i] = Convert.ToInt64(valore) * 1e-6;
                            valore = (string)GetSQLConfigurazioniG(global, "Setup_Sub", "BwFilterIdx" + i.ToString() + "_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "6");
                            // Index, time and timeout values are parsed as Int16, so stored values
                            // outside -32768..32767 throw.
                            GlobalVar.SubReciverUi.BwIdx[i] = Convert.ToInt16(valore);
                            valore = (string)GetSQLConfigurazioniG(global, "Setup_Sub", "CPtime" + i.ToString() + "_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "0");
                            GlobalVar.SubReciverUi.CP_TimeSub[i] = Convert.ToInt16(valore);

                            valore = (string)GetSQLConfigurazioniG(global, "Setup_Sub", "TrigEnable" + i.ToString() + "_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eBool, "false");
                            GlobalVar.SubReciverUi.TrigEnable[i] = Convert.ToBoolean(valore);
                            valore = (string)GetSQLConfigurazioniG(global, "Setup_Sub", "TrigTimeout" + i.ToString() + "_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "3");
                            GlobalVar.SubReciverUi.TrigTimeout[i] = Convert.ToInt16(valore);
                            valore = (string)GetSQLConfigurazioniG(global, "Setup_Sub", "TrigValue" + i.ToString() + "_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "-60");
                            GlobalVar.SubReciverUi.TrigValue[i] = Convert.ToDouble(valore);
                        }
                        #endregion

                        #region parametri GPS & Mappa
                        valore = (string)GetSQLConfigurazioniG(global, "GPS", "GPSON_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False");
                                                
                        // The default "true" is lowercase, which Convert.ToBoolean accepts because
                        // it ignores letter case.
                        valore = (string)GetSQLConfigurazioniG(global, "MAP", "AskMeas_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "true");
                        GlobalVar.cfgNewMeasConfirm = Convert.ToBoolean(valore);
                        #endregion

                        #region Controllo varie
                        valore = (string)GetSQLConfigurazioniG(global, "FRONTEND", "Mode_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "0");
                        // FrontendIdx must be assigned before DecodePreamplifer runs, because the
                        // call receives this new value.
                        GlobalVar.FrontendIdx = Convert.ToInt16(valore);
                        GlobalVar.DecodePreamplifer(GlobalVar.FrontendIdx);

                        valore = (string)GetSQLConfigurazioniG(global, "RECPlay", "Enable_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eBool, "false");
                        GlobalVar.EnableRecPlayFile = Convert.ToBoolean(valore);


                        #region Antenna info
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Antenna", "IDantenna_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "-1");
                        // The default id -1 is passed to LoadAntennaInfo like any other id.
                        GlobalVar.IDantennaSelected = Convert.ToInt64(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Antenna", "EnableAntenna_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False");
                        GlobalVar.EnableAntennaFact = Convert.ToBoolean(valore);
                        // LoadAntennaInfo runs only after both antenna values are stored, so
                        // EnableAntennaFact already reflects this preset when it is called.
                        LoadAntennaInfo(GlobalVar.IDantennaSelected);
                        #endregion

                        #region Rotor Setup
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Antenna", "IdxRotor_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "0");
                        // These three rotor fields are read here and then used in the rotor setup
                        // step further down.
                        GlobalVar.rotor._rotIndex = Convert.ToInt16(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Antenna", "RotorEnabled_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False");
                        GlobalVar.rotor._rotEnabled = Convert.ToBoolean(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "Setup_Antenna", "RotorCOM_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eString, "COM1");
                        GlobalVar.rotor._rotCOM = valore;
                        #endregion

                        #region Plotter Setup
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "RefValTetra_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "-60");
                        // The text is parsed as Int32 before the cast to double. A stored decimal
                        // such as "-60.5" throws instead of being kept.
                        GlobalVar.RefLevelTetra.UiVal = (double)Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "PointDivTetra_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "4");
                        GlobalVar.PointPerDivIdxTetra.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "PercentErrorTetra_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "20");
                        GlobalVar.PercentConstellationError.UiVal = Convert.ToDouble(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "ViewErrorTetra_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False");
                        GlobalVar.ViewConstellationError = Convert.ToBoolean(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "RefVal_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "-60");
                        GlobalVar.RefLevel.UiVal = (double)Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "DivX_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "10");
                        GlobalVar.NDivX.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "PointDiv_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "3");
                        GlobalVar.dBPerDivIdx.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "EnMinHold_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False");
                        GlobalVar.EnMinHold = Convert.ToBoolean(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "EnMaxHold_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False");
                        GlobalVar.EnMaxHold = Convert.ToBoolean(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "WaterfallMax_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "-40");
                        // The waterfall maximum and minimum are plain ints that are stored
                        // directly. No check here keeps the maximum above the minimum.
                        GlobalVar.MaxValControlWaterfall = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "WaterfallMin_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "-180");
                        GlobalVar.MinValControlWaterfall = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "PercentualePlot_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "2");
                        GlobalVar.PlotPercentuale.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "ColorPlot_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "0");
                        GlobalVar.CPColor.UiVal = Convert.ToInt32(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "PlotModeView_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "0");
                        GlobalVar.CP_ModeView = (CP_View)Convert.ToInt16(valore);
                        valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", "DivY_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "8");
                        GlobalVar.NDivY.UiVal = Convert.ToInt32(valore);
                        string id = "";
                        //caricamento lista marker
                        for (int i = 0; i < GlobalVar.MARKER_PER_TRACE; i++)
                        {
                            // The marker key is built from "MK", the marker index and an
                            // underscore, and the preset index is appended at the read. Marker 1
                            // in preset 0 reads "MK1_0".
                            id = string.Format("MK{0}_", i);
                            // Each marker is stored as one semicolon-separated string, and the
                            // default has seven fields. LoadMkStatusFromString parses it into
                            // marker slot i.
                            valore = (string)GetSQLConfigurazioniG(global, "PLOTTER", id + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False;False;LOG_MAG;39250;MHz;dB;0");
                            GlobalVar.LoadMkStatusFromString(valore, i);
                        }
                        #endregion

                        #region Read varie avanzate
                        // NAXRX has no preset suffix, so one value serves every preset in the same
                        // scope.
                        valore = (string)GetSQLConfigurazioniG(global, "ADVANCED", "NAXRX", IdProg, "", GlobalVar.eParamType.eInteger, "4");
                        GlobalVar.MAXRX = Convert.ToInt32(valore);
                        // InitVar_MAXRX is called only after MAXRX holds the value just read.
                        InitVar_MAXRX();
                        valore = (string)GetSQLConfigurazioniG(global, "PAN", "EnScreenshot_" + GlobalVar.__indexPreset.ToString(), IdProg, "", GlobalVar.eParamType.eInteger, "False");
                        GlobalVar.AutomaticScreenshot = Convert.ToBoolean(valore);
                        #endregion

                        #region Setup rotore
                        // The rotor is opened only when this preset enables it and it is not
                        // already open, so repeated loads do not open it a second time.
                        if ((GlobalVar.rotor._rotEnabled) && (!GlobalVar.rotor._rotOpened))
                        {
                            short _POS = 0;
                            int valOut = GlobalVar.rotor._rotOpen(out _POS);
                            // The position reported by the rotor through the out parameter
                            // replaces the CP_Deg value read from the CPdeg key above.
                            GlobalVar.CP_Deg.UiVal = _POS;
                        }
                        #endregion
                        #endregion
                    }
                    #endregion

                    #region Controllo registrazione
                    {
                        // This runs only after every read above has succeeded. When the preset
                        // turns rec/play off, any recording in progress is stopped.
                        if (GlobalVar.EnableRecPlayFile == false)
                        {
                            StopRecording();
                        }
                    }
                    #endregion
                }
            }
            catch (Exception err)
            { 
                 // The message joins a fixed prefix, the exception text and the stack trace on a
                 // new line. It is logged under "Main" and the exception is not rethrown, so the
                 // caller cannot tell that the load failed.
                 string mess = "fMain (LoadDBSettings): " + err.Message + "\n" + err.StackTrace;
                Log(mess, "Main");
            }
        }
        #endregion

       
    }
    #endregion
}
