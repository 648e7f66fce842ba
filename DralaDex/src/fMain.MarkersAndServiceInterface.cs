/*
 * Connects the main form's shared settings in GlobalVar with its child controls (uc_M, uc_A, uc_T,
 * uc_S, uc_D) and with a service form. Plot and hold settings are stored in GlobalVar first, and
 * then each existing control is asked to rebuild. A timer refreshes the CPU-load label and each
 * active marker's reading, taken from uc_M's scan trace. The Set...Cb setters move calls from
 * other threads onto the UI thread before they touch uc_S. The service-form delegates mostly write
 * enable flags, numeric state codes and values into numbered slots of GlobalVar.FrontendWork, and
 * some of them also retune the centre frequency.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using MainSolution;
using System.IO.Ports;

namespace DralaDex
{
    public partial class fMain : Form
    {      
        /// <summary>
        /// Stores the colour index first, so that LoadColorCP and InitPlotCb read the new value.
        /// Each control is refreshed only if it exists, so this can run before uc_M or uc_A has
        /// been created.
        /// </summary>
        public void SetCPColor(int idx)
        {
            GlobalVar.CPColor.UiVal = idx;
            if (uc_M != null)
            {
                uc_M.LoadColorCP();
                uc_M.InitPlotCb(false);
            }
            if (uc_A != null)
            {
                uc_A.LoadColorCP();
                uc_A.InitPlotCb(false,true);
            }          
        }
        /// <summary>
        /// Both flags are written before the plots are rebuilt, so InitPlotCb sees the new hold
        /// mode. This always returns 0.
        /// </summary>
        public int SetMaxMinHold(bool minhold, bool maxhold)
        {
            GlobalVar.EnMinHold = minhold;
            GlobalVar.EnMaxHold = maxhold;            
            if (uc_M != null)  uc_M.InitPlotCb(false);
            if (uc_A != null)  uc_A.InitPlotCb(false,false);
            return 0;
        }
        /// <summary>
        /// Type 0 requests a min-hold reset. Any other value, including negative ones, requests a
        /// max-hold reset. This only raises a flag, and the trace is cleared wherever that flag is
        /// read.
        /// </summary>
        public int ResetMinMaxHold(int type)
        {
            if(type==0)
                ResetMinHoldFlag_Demod = true;
            else
                ResetMaxHoldFlag_Demod = true;
            return 0;
        }
        /// <summary>
        /// markerNumber is used as an array index with no range check. Disabling a marker clears
        /// every selection and then hands the selection to the lowest-indexed other marker that is
        /// enabled. For example, disabling marker 1 while markers 0 and 2 are enabled selects
        /// marker 0. If no other marker is enabled, none is selected and SelectedMarker keeps its
        /// old value. Enabling with sel false leaves the current selection untouched.
        /// </summary>
        public void SetMKenable(bool en, bool sel, int markerNumber)
        {
            if (en == false)
            {
                GlobalVar.markers[markerNumber].Enabled = false;
                GlobalVar.markers[markerNumber].Selected = false;
                GlobalVar.DeselectAllMarkers();
                // The scan runs in index order and stops at the first match, so the lower index
                // always wins.
                for (int c = 0; c < GlobalVar.MARKER_PER_TRACE; c++)
                {
                    if ((c != markerNumber) && GlobalVar.markers[c].Enabled)
                    {
                        GlobalVar.markers[c].Selected = true;
                        GlobalVar.SelectedMarker = c;
                        break;
                    }
                }                
            }
            else
            {
                if (sel == false)
                {
                    GlobalVar.markers[markerNumber].Enabled = true;
                }
                else
                {
                    GlobalVar.DeselectAllMarkers();
                    GlobalVar.markers[markerNumber].Selected = true;
                    GlobalVar.markers[markerNumber].Enabled = true;
                    GlobalVar.SelectedMarker = markerNumber;
                }
            }
                
        }

        /// <summary>
        /// bddiv is cast to int, which truncates it, so 2.9 becomes 2. Both the Tetra and the
        /// Analyze plotters are reinitialised so that they pick up the new values.
        /// </summary>
        public void SetPlotTetra(double reflev,double refpos ,double bddiv)
        {
            GlobalVar.PointPerDivIdxTetra.UiVal=(int)bddiv;
            GlobalVar.RefLevelTetra.UiVal=reflev;
            if (uc_T != null) uc_T.InitAllPlotterTetra();
            if (uc_A != null) uc_A.InitAllPlotterAnalyze();
        }
        /// <summary>
        /// The level is truncated toward zero when stored, so -45.7 becomes -45.
        /// </summary>
        public void SetPlotVERHistory(double reflev)
        {
            GlobalVar.PointMaxLevHistory.UiVal = (int)reflev;
            //init plotter
            if (uc_A != null) uc_A.InitPlotHystory();
        }

        /// <summary>
        /// The marker update runs only once uc_M exists, because it reads uc_M's scan trace. A
        /// SystemException from either step is caught here, so a failing tick does not escape the
        /// timer handler.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {         
            try
            {
                GetCpuLoad();
                if (uc_M != null)
                    SetMksInMainLoop();
            }
            catch(SystemException exc)
            {
                string txt = exc.Message;
            }
        }
        /// <summary>
        /// Only markers that are selected or enabled are refreshed. Real takes the live trace value
        /// at the marker's index. Imag takes the max-hold value only when max hold is on and that
        /// array exists, and otherwise keeps its previous value. A marker whose index is outside
        /// Ydata is skipped and keeps its old reading and text.
        /// </summary>
        private void SetMksInMainLoop()
        {
            for (int i = 0; i < GlobalVar.MARKER_PER_TRACE; i++)
            {
                if(GlobalVar.markers[i].Selected || GlobalVar.markers[i].Enabled)
                {
                    if (GlobalVar.markers[i].FreqOCTAIdx.UiVal >= 0 && GlobalVar.markers[i].FreqOCTAIdx.UiVal < uc_M.plotter_scan.Ydata.Length) 
                    {
                        GlobalVar.markers[i].OrdinateValue.Real = (float)uc_M.plotter_scan.Ydata[GlobalVar.markers[i].FreqOCTAIdx.UiVal];
                        if (GlobalVar.EnMaxHold && uc_M.plotter_scan.YdataMaxH != null) GlobalVar.markers[i].OrdinateValue.Imag = (float)uc_M.plotter_scan.YdataMaxH[GlobalVar.markers[i].FreqOCTAIdx.UiVal];
                        GlobalVar.markers[i].DisplayString = GenerateMkString(i);
                    }                                      
                }                
            }
        }

        /// <summary>
        /// Builds one fixed-width marker line. The label is 1-based, so MkIdx 0 shows as "Mk1".
        /// When a marker is selected, markers 0 and 1 get a trailing " *" and markers 2 and up get
        /// a "* Mk" prefix. In delta mode, the extra field is the absolute level difference from
        /// marker 0. For example, marker 0 at -40.0 and this marker at -52.5 give a delta of 12.5.
        /// Marker 0 itself never uses delta mode.
        /// </summary>
        private string GenerateMkString(int MkIdx)
        {
            string str = "";
            Marker m = GlobalVar.markers[MkIdx];
            string header = "Mk";
            double deltaval = 0.0F;

            if (MkIdx >= 2 && GlobalVar.markers[MkIdx].Selected)
                header = "* Mk";

            if (GlobalVar.markers[MkIdx].DeltaEnable && MkIdx != 0)
            {
                deltaval = Math.Abs(GlobalVar.markers[0].OrdinateValue.Real - m.OrdinateValue.Real);
                str = String.Format("{0,3}{1,1} {2,11} {3,8} D:{4,8}", header, (MkIdx + 1).ToString(), GlobalVar.FormatMkFreqString(m.AbscissaValue), GlobalVar.FormatMkMeasString(m.OrdinateValue.Real, m.OrdinateUnit), GlobalVar.FormatMkMeasString(deltaval, m.OrdinateUnit));
            }
            else
            {
                // Only when the selected filter preset is 25000 does the line add the channel
                // number from CalculateChannel, plus the max-hold level when max hold is on.
                if (GlobalVar.FilterBwPresetStep[GlobalVar.BwFilterIdx.UiVal] == 25000)
                {                   
                    if (GlobalVar.EnMaxHold)
                    {
                        str = String.Format("{0,3}{1,1} {2,11} (ch:{3,4}) {4,8} MaxH {5,8}", header, (MkIdx + 1).ToString(), GlobalVar.FormatMkFreqString(m.AbscissaValue), GlobalVar.CalculateChannel(m.AbscissaValue), GlobalVar.FormatMkMeasString(m.OrdinateValue.Real, m.OrdinateUnit), GlobalVar.FormatMkMeasString(m.OrdinateValue.Imag, m.OrdinateUnit));
                    }
                    else
                    {
                        str = String.Format("{0,3}{1,1} {2,11} (ch:{3,4}) {4,8}", header, (MkIdx + 1).ToString(), GlobalVar.FormatMkFreqString(m.AbscissaValue), GlobalVar.CalculateChannel(m.AbscissaValue), GlobalVar.FormatMkMeasString(m.OrdinateValue.Real, m.OrdinateUnit));
                    }
                }
                else
                {
                    str = String.Format("{0,3}{1,1} {2,11} {3,8} ", header, (MkIdx + 1).ToString(), GlobalVar.FormatMkFreqString(m.AbscissaValue), GlobalVar.FormatMkMeasString(m.OrdinateValue.Real, m.OrdinateUnit));

                }
            }
            // This is the trailing form of the selection mark, used for markers 0 and 1, which
            // pairs with the "* Mk" prefix used for markers 2 and up.
            if (MkIdx < 2 && GlobalVar.markers[MkIdx].Selected) str += " *";
            return str;
        }

        /// <summary>
        /// Two caption lines are appended to str1. str2 is overwritten, not appended to. With an
        /// antenna selected (ID greater than 0), str2 holds the name and the omni or directional
        /// type, and a third line when the antenna factor is off. Without one, it holds only the
        /// not-selected message.
        /// </summary>
        public void AntennaInformationLabel(ref string str1, ref string str2)
        {            
            str1 = str1 + Traduci("Antenna", "key_0100") + "\n";
            str1 = str1 + Traduci("Type", "key_0101") + "\n";

            if (GlobalVar.IDantennaSelected > 0)
            {
                str2 = ": " + GlobalVar.AntennaName + "\n: ";
                if (GlobalVar.AntennaOmni)
                    str2 = str2 + Traduci("Omni Antenna", "key_0001") + "\n: ";
                else
                    str2 = str2 + Traduci("Directional Antenna", "key_0003") + "\n: ";
                if(!GlobalVar.EnableAntennaFact)
                {
                    str2 = str2 + Traduci("NOT ENABLED", "msg_0004");
                }
            }
            else
                str2 = Traduci("NOT SELECTED", "msg_0005");
        }

        /// <summary>
        /// Captions go into str1 and the matching values go into str2, line for line, so both must
        /// start in step. In demo mode, str1 gets one extra line that has no value in str2. Values
        /// are appended only when a session is loaded (ID greater than 0), otherwise str2 is
        /// returned unchanged.
        /// </summary>
        public void ProjectInformationLabel(ref string str1, ref string str2)
        {
            string sep = ": ";
            
            str1 = str1 + Traduci("Project", "Project") + "\n";
            str1 = str1 + Traduci("Place", "lbl_0103") + "\n";
            str1 = str1 + Traduci("Level", "msg_0016") + "\n";
            str1 = str1 + Traduci("Company", "lbl_0104") + "\n";
            str1 = str1 + Traduci("Operator", "lbl_0105") + "\n";
            str1 = str1 + Traduci("Note", "lbl_0106");
            if(!GlobalVar.UseHW)
                 str1 = str1 + "\nDemo mode.";

            if (GlobalVar.IDloadSessione > 0)
            {
                str2 = str2 + sep + GlobalVar.prj_name + "\n";
                str2 = str2 + sep + GlobalVar.prj_place + "\n";
                str2 = str2 + sep + GlobalVar.session_level + "\n";
                str2 = str2 + sep + GlobalVar.prj_company + "\n";
                str2 = str2 + sep + GlobalVar.prj_operator + "\n";
                str2 = str2 + sep + GlobalVar.prj_note;
            }
        }

        /// <summary>
        /// Opens a read-only "ID Process" counter for every instance in the Process category and
        /// returns the first instance whose raw value equals this process's id. Returns an empty
        /// string if none matches. The cost grows with the number of running processes.
        /// </summary>
        private string GetProcInstName()
        {
            // Gets the current process id
            int currentProcessId = Process.GetCurrentProcess().Id;

            string instanceName = "";
            
            // Get the actual process instance name using the performance counter
            PerformanceCounterCategory cat = new PerformanceCounterCategory("Process");
            string[] instances = cat.GetInstanceNames();
            foreach (string inst in instances)
            {
                using (PerformanceCounter cnt = new PerformanceCounter("Process", "ID Process", inst, true))
                {
                    int val = (int)cnt.RawValue;
                    if (val == currentProcessId)
                    {
                        instanceName = inst;
                        break;
                    }
                }
            }
            return instanceName;
        }
        /// <summary>
        /// Returns null if the process name or id cannot be read. Otherwise it probes up to five
        /// instance-name forms and returns the first one whose "ID Process" counter matches this
        /// process id.
        /// </summary>
        private string ObtainProcessName()
        {
            string processName;
            string performanceCounterProcessName = null, procInstanceName = null;
            int processId;
            Boolean processFound = true;
            int tryIndex = 0;
            int maxTries = 4;

            try { 
                processName = Process.GetCurrentProcess().ProcessName;
            }
            catch (Exception)
            {
                return null;
            }

            try { 
                processId = Process.GetCurrentProcess().Id;
            }
            catch (Exception)
            {
                return null;
            }

            // processFound is true while the search is still going on, and it turns false on a
            // match.
            while (processFound)
            {
                // Reset on every pass. When the loop exits through the tryIndex cap, it therefore
                // returns the plain process name, not the last name it probed.
                performanceCounterProcessName = processName;

                // Tries run for tryIndex 0 to 4: the plain name, then name_pid, then name#1,
                // name#2 and name#3. For example, with name "DralaDex" and pid 1234, try 1 asks for
                // "DralaDex_1234".
                if (tryIndex > maxTries)
                {
                    break;
                }
                if (tryIndex == 1)
                {
                    performanceCounterProcessName = $"{processName}_{processId}";
                }
                else if (tryIndex > 1)
                {
                    performanceCounterProcessName = $"{processName}#{tryIndex - 1}";
                }

                try
                {
                    // A counter opened on a name that does not exist throws. The empty catch turns
                    // that into "try the next name". Each counter is released after its probe.
                    using (PerformanceCounter performanceCounter = new PerformanceCounter("Process", "ID Process", performanceCounterProcessName))
                        if (processId == (int)performanceCounter.NextValue())
                        {
                            processFound = false;
                        }
                }
                catch (Exception)
                {
                   
                }
                tryIndex++;
            }
            return performanceCounterProcessName;

        }
        /// <summary>
        /// If the Processor category or its "% Processor Time" counter is missing, this returns
        /// without touching PerfCounterOk or showing anything. The per-process counter is opened on
        /// the instance name from ObtainProcessName. Any exception shows an error box and sets
        /// PerfCounterOk to false, and GetCpuLoad then blanks its label.
        /// </summary>
        private void InitProcessCounter()
        {
           
            try
            {
                if (!PerformanceCounterCategory.Exists("Processor"))
                {
                    return;
                }
                if (!PerformanceCounterCategory.CounterExists("% Processor Time", "Processor"))
                {
                    return;
                }
                CoreCount = Environment.ProcessorCount;
                VNACpuCounter = new PerformanceCounter("Process", "% Processor Time", ObtainProcessName());
                TotalCpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                PerfCounterOk = true;
            }
            catch (Exception ex)
            {
                string txt = string.Format("Init perfomance counter error:\n{0}\n\nCPU usage not available.", ex.Message);
                MessageBox.Show(txt, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PerfCounterOk = false;
            }            
        }

        /// <summary>
        /// The per-process counter can exceed 100 on machines with more than one core, so it is
        /// divided by CoreCount to express it as a share of the whole machine. For example, 150 on
        /// 4 cores becomes 37.5%. Any exception is swallowed, so the label keeps its last text.
        /// </summary>
        private void GetCpuLoad()
        {
            try
            {
                if (PerfCounterOk)
                {
                    string totalLoad = TotalCpuCounter.NextValue().ToString("##0.0") + "%";
                    string processLoad = (VNACpuCounter.NextValue() / CoreCount).ToString("##0.0") + "%";
                    tStripCPU.Text = string.Format("CPU: {0}/{1}", processLoad, totalLoad);
                }
                else
                {
                    tStripCPU.Text = "";
                }
                
            }
            catch
            {               
            }                      
        }

        /// <summary>
        /// Uses BeginInvoke, so a call from a worker thread returns before CalculateChStart_ChStop
        /// has run on the UI thread. uc_M must be non-null, because its label is dereferenced
        /// before any check.
        /// </summary>
        private void CalculateChStart_ChStopDelegate(int powerChlen)
        {
            if (uc_M.lblCHstart.InvokeRequired)
            {
                uc_M.lblCHstart.BeginInvoke((MethodInvoker)delegate ()
                {
                    CalculateChStart_ChStop(powerChlen);                   
                });
            }
            else
            {
                CalculateChStart_ChStop(powerChlen);                
            }
        }

        /// <summary>
        /// Asynchronous hand-off to the UI thread, as above: the caller does not wait for
        /// SetLblSweep.
        /// </summary>
        private void SetLblSweepCb(bool scanactive)
        {
            if (btn_startScan.InvokeRequired)
            {
                btn_startScan.BeginInvoke((MethodInvoker)delegate ()
                {
                    SetLblSweep(scanactive);                  
                });
            }
            else
            {
                SetLblSweep(scanactive);              
            }
        }

        /// <summary>
        /// Returns at once if uc_S does not exist yet. From a worker thread it calls itself again
        /// through a synchronous Invoke, and any exception from that call is swallowed. On the UI
        /// thread it sets and repaints the channel control directly.
        /// </summary>
        public void SetChannelCenterForm(int value)
        {
            if (uc_S == null) return;
            if (uc_S.numCH.InvokeRequired)
            {
                SetNumValueDelegate SWdel = new SetNumValueDelegate(SetChannelCenterForm);
                try
                {
                    Invoke(SWdel, new object[] { value }); 
                }
                catch(Exception)
                {
                                        
                }
            }
            else
            {
                uc_S.numCH.Value = value;
                uc_S.numCH.Refresh();              
            }
        }

        /// <summary>
        /// Writes the text and, when update is set, applies it through ChangeCenterFreqForm. That
        /// call can rewrite centreText, which is then written back to the box. When it returns 1
        /// and updateMk0forCalibration is set, marker 0 is moved to the new manual centre and its
        /// trace index is looked up with FindIdxMk.
        /// </summary>
        public void SetFreqCenterFormCb(string str,bool update,bool updateMk0forCalibration)
        {
            if (uc_S == null) return;
            if (uc_S.txtFreq.InvokeRequired)
            {
                SetTxtAndUpdateCalibDelegate SWdel = new SetTxtAndUpdateCalibDelegate(SetFreqCenterFormCb);
                try
                {
                    Invoke(SWdel, new object[] { str, update, updateMk0forCalibration });
                }
                catch (Exception)
                {  

                }
            }
            else
            {               
                uc_S.txtFreq.Text = str;
                uc_S.txtFreq.Refresh();
                if (update)
                {
                    string centreText = uc_S.txtFreq.Text;
                    int ret = ChangeCenterFreqForm(ref centreText);
                    if( (ret == 1) && updateMk0forCalibration)
                    {
                        GlobalVar.markers[0].AbscissaValue = GlobalVar.CenterFreqManual.UiVal;
                        GlobalVar.markers[0].FreqOCTAIdx.UiVal = FindIdxMk(GlobalVar.CenterFreqManual.UiVal);
                    }
                    uc_S.txtFreq.Text = centreText;
                    uc_S.txtFreq.Refresh();
                }
            }
        }
        /// <summary>
        /// Same thread hand-off as the centre setter. With update set, the text now in the combo is
        /// applied through ChangeSpanForm.
        /// </summary>
        public void SetSpanFormCb(string str, bool update)
        {
            if (uc_S == null) return;
            if (uc_S.comboSpan.InvokeRequired)
            {
                SetTxtAndUpdateDelegate SWdel = new SetTxtAndUpdateDelegate(SetSpanFormCb);
                try
                {
                    Invoke(SWdel, new object[] { str, update });
                }
                catch(Exception)
                {
                    
                }
            }
            else
            {
                uc_S.comboSpan.Text = str;
                uc_S.comboSpan.Refresh();
                if (update)
                {
                    ChangeSpanForm(uc_S.comboSpan.Text);
                }
                
            }
        }

        /// <summary>
        /// Sets the combo by index, so idx must be a valid item index. With update set,
        /// ChangeCPbwForm receives the index the combo actually holds.
        /// </summary>
        public void SetCPbwFormCb(int idx, bool update)
        {
            if (uc_S == null) return;
            if (uc_S.comboCPbw.InvokeRequired)
            {
                SetIdxAndUpdateDelegate SWdel = new SetIdxAndUpdateDelegate(SetCPbwFormCb);
                try
                {
                    Invoke(SWdel, new object[] { idx, update });
                }
                catch(Exception)
                {
                    
                }
            }
            else
            {
                uc_S.comboCPbw.SelectedIndex = idx;
                uc_S.comboCPbw.Refresh();
                if (update)
                {
                    ChangeCPbwForm(uc_S.comboCPbw.SelectedIndex);
                }
                
            }
        }

        /// <summary>
        /// Replaces GlobalVar.FrontendWork with a new group and adds the default entries in table
        /// order, then applies DefaultFrontEndPreset. The service methods index into this group, so
        /// it must be built before they are called.
        /// </summary>
        private void InitFrontEndWorkClass()
        {
            GlobalVar.FrontendWork = new FrontEndgroup();
            if (defaultFrontEndTable.Length != 0) 
            {
                foreach (FrontEndObj v in defaultFrontEndTable)
                {
                    GlobalVar.FrontendWork.Add(v);
                }
            }
            GlobalVar.DefaultFrontEndPreset();
        }
            
        public ServiceFormInterface ServiceFormIntrf { get; set; }
        /// <summary>
        /// The constructor receives these methods by position. Several of them share a signature,
        /// so reordering this list would wire the wrong handlers without any compile error.
        /// </summary>
        private void InitServiceFormInterface()
        {
            ServiceFormIntrf = new ServiceFormInterface(CloseService, EnableFwServiceMode, SetCenterFrequency,GetCenterFrequency, SetSpanFrequency,
                                                        GetSpanFrequency,SetCpBandwidth,GetCpBandwidth, GetReferenceLevel,GetReferenceIf2Frequency,
                                                        SetReferenceIf2Frequency, GetMk0Value, EnableClockFreqCalib,
                                                        GetBBandFreqOffset, GetBBandFreqTuning, GetClockFsCorrection,
                                                        GetBBandFreqOffsetUnit,GetClockFsCorrectionUnit,GetBBandFreqTuningUnit,
                                                        WriteBBandFreqOffset,ReadBBandFreqOffset,EnableBBandLevCalib,
                                                        GetBBandLevOffset,GetBBandLevOffsetUnit,SetBBandLevOffset,
                                                        WriteBBandLevOffset,ReadBBandLevOffset,
                                                        EnableIf1Xosc1FreqCalib, GetIf1Xosc1FreqOffset,GetIf1Xosc1FreqOffsetUnit,
                                                        SetIf1Xosc1FreqOffset,WriteIf1Xosc1FreqOffset,ReadIf1Xosc1FreqOffset,
                                                        EnableIf1Xosc1LevCalib, GetIf1Xosc1LevOffset, GetIf1Xosc1LevOffsetUnit,
                                                        SetIf1Xosc1LevOffset, WriteIf1Xosc1LevOffset, ReadIf1Xosc1LevOffset,

                                                        EnableIf1Xosc2FreqCalib, GetIf1Xosc2FreqOffset, GetIf1Xosc2FreqOffsetUnit,
                                                        SetIf1Xosc2FreqOffset, WriteIf1Xosc2FreqOffset, ReadIf1Xosc2FreqOffset,
                                                        EnableIf1Xosc2LevCalib, GetIf1Xosc2LevOffset, GetIf1Xosc2LevOffsetUnit,
                                                        SetIf1Xosc2LevOffset, WriteIf1Xosc2LevOffset, ReadIf1Xosc2LevOffset,

                                                        EnablePreamplOnLevCalib, EnablePreamplOffLevCalib, 
                                                        GetPreamplOnLevOffset, GetPreamplOnLevOffsetUnit,
                                                        SetPreamplOnLevOffset, WritePreamplOnLevOffset, ReadPreamplOnLevOffset,

                                                        EnablePrefilOnLevCalib, GetPrefilOnLevOffset, GetPrefilOnLevOffsetUnit,
                                                        SetPrefilOnLevOffset, WritePrefilOnLevOffset, ReadPrefilOnLevOffset,

                                                        EnableIf1PllFreqCalib,GetIf1PllFreqOffset,GetIf1PllFreqOffsetUnit,
                                                        SetIf1PllFreqOffset,WriteIf1PllFreqOffset, ReadIf1PllFreqOffset,

                                                        EnableIf1PllLevCalib, GetIf1PllLevOffset, GetIf1PllLevOffsetUnit,
                                                        SetIf1PllLevOffset, WriteIf1PllLevOffset, ReadIf1PllLevOffset,

                                                        EnableAttenOnLevCalib,EnableAttenOffLevCalib,
                                                        GetAttenOnLevOffset, GetAttenOnLevOffsetUnit,
                                                        SetAttenOnLevOffset, WriteAttenOnLevOffset, ReadAttenOnLevOffset,
                                                                    

                                                        EnCommandPPM, EnPll1Reference, GetReferencePll1Frequency,SetReferencePll1Frequency, EnLO1ModePPM,
                                                        GetStatusPPM, SendCommandsPPM, EnableStopSweepPPM,

                                                        TuningRowChanged, EnableTuningSweep);
        }
        /// <summary>
        /// Tells uc_D that the service form is closed, if uc_D exists. This always returns 0.
        /// </summary>
        private int CloseService()
        {
            if (uc_D != null)
            {
                uc_D.OpenServiceForm = false;
                uc_D.BtnServiceChanged(false);
            }
                
            return 0;
        }
        /// <summary>
        /// The centre is handled in MHz with six decimals, so 433.92 with unit "MHz" gives
        /// "433.920000". The string uses the current culture's decimal separator. Marker 0 is asked
        /// to follow the new centre.
        /// </summary>
        public int SetCenterFrequency(double value, string unit)
        {
            double tmp = GlobalVar.FormatToMHz(value,unit);
            SetFreqCenterFormCb(tmp.ToString("###0.000000"), true, true);
            return 0;
        }
        /// <summary>
        /// The manual centre is stored in MHz and converted to the requested unit.
        /// </summary>
        public double GetCenterFrequency(string unit)
        {
            return GlobalVar.FormatFromMHz(GlobalVar.CenterFreqManual.UiVal, unit);
        }
        /// <summary>
        /// The span is handled in whole Hz, because "###0" rounds away fractions. For example, 12.5
        /// with unit "kHz" gives "12500".
        /// </summary>
        public int SetSpanFrequency(double value, string unit)
        {
            double tmp = GlobalVar.FormatToHz(value, unit);            
            SetSpanFormCb(tmp.ToString("###0"), true);            
            return 0;
        }
        public double GetSpanFrequency(string unit)
        {
            // The span is stored in Hz, unlike the centre, which is stored in MHz.
            return GlobalVar.FormatFromHz(GlobalVar.GloabalSpan.UiVal, unit);
        }
        /// <summary>
        /// value is a combo item index, not a bandwidth in Hz. GetCpBandwidth returns the same kind
        /// of index.
        /// </summary>
        public int SetCpBandwidth(int value)
        {
            SetCPbwFormCb(value, true);
            return 0;
        }
        public int GetCpBandwidth()
        {
            return GlobalVar.BwFilterIdx.UiVal;
        }
        public double GetReferenceLevel()
        {
            return GlobalVar.RefLevel.UiVal;
        }
        /// <summary>
        /// Applies the flags slot by slot. A true entry enables calibration with state 0, and a
        /// false entry disables it with state -1. Slots beyond the array's length are left as they
        /// are, and the array must not be longer than FrontendWork's slot lists.
        /// </summary>
        public int EnableFwServiceMode(bool flag,bool[] firstEnCalibration)
        {
            EnableCalibration.UiVal = flag? 1 : 0;            
            for (int i = 0; i < firstEnCalibration.Length; i++)
            {
                GlobalVar.FrontendWork.enCalibration[i].UiVal = firstEnCalibration[i]? 1 : 0;
                GlobalVar.FrontendWork.state[i].UiVal = (firstEnCalibration[i]) ? 0 : (-1);
            }           
            return 0;
        }
        /// <summary>
        /// The calibration frequency is kept in its own unit and converted on read. Any requested
        /// unit other than "kHz" or "MHz" returns Hz.
        /// </summary>
        public double GetReferenceIf2Frequency(string unit)
        {
            double val = 0;
            switch(unit)
            {
                case "kHz":
                    val = GlobalVar.FormatTokHz(GlobalVar.CalibrationIf2Frequency.Value, GlobalVar.CalibrationIf2Frequency.Unit);
                    break;
                case "MHz":
                    val = GlobalVar.FormatToMHz(GlobalVar.CalibrationIf2Frequency.Value, GlobalVar.CalibrationIf2Frequency.Unit);
                    break;
                default:
                    val = GlobalVar.FormatToHz(GlobalVar.CalibrationIf2Frequency.Value, GlobalVar.CalibrationIf2Frequency.Unit);                        
                break;
            }
            return val;
        }
        /// <summary>
        /// Converts the incoming value into the unit already stored, and the stored unit never
        /// changes here. For example, with MHz stored, 455 "kHz" becomes 0.455.
        /// </summary>
        public int SetReferenceIf2Frequency(double value, string unit)
        {
            switch (GlobalVar.CalibrationIf2Frequency.Unit)
            {
                case "kHz":
                    GlobalVar.CalibrationIf2Frequency.Value = GlobalVar.FormatTokHz(value, unit);
                    break;
                case "MHz":
                    GlobalVar.CalibrationIf2Frequency.Value = GlobalVar.FormatToMHz(value, unit);
                    break;
                default:
                    GlobalVar.CalibrationIf2Frequency.Value = GlobalVar.FormatToHz(value, unit);                        
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Frequency units convert marker 0's abscissa, and "dB" returns its level without
        /// conversion. Any other unit returns 0.
        /// </summary>
        public double GetMk0Value(string unit)
        {
            double tmp = 0;
            switch(unit)
            {
                case "Hz":
                    tmp = GlobalVar.FormatToHz(GlobalVar.markers[0].AbscissaValue, GlobalVar.markers[0].AbscissaUnit);
                    break;
                case "kHz":
                    tmp = GlobalVar.FormatTokHz(GlobalVar.markers[0].AbscissaValue, GlobalVar.markers[0].AbscissaUnit);
                    break;
                case "MHz":
                    tmp = GlobalVar.FormatToMHz(GlobalVar.markers[0].AbscissaValue, GlobalVar.markers[0].AbscissaUnit);
                    break;
                case "dB":
                    tmp = GlobalVar.markers[0].OrdinateValue.Real;
                    break;
                default:
                  break;
            }
            return tmp;
        }
        /// <summary>
        /// Slots 0 and 1 are always switched together. Enabling retunes the centre to the IF2
        /// calibration frequency in MHz, and disabling restores the caller's saved centre text.
        /// Both paths let marker 0 follow the new centre.
        /// </summary>
        public int EnableClockFreqCalib(bool flag, string oldCenterFreq)
        {            
            if(flag)
            {
                GlobalVar.FrontendWork.enCalibration[0].UiVal = 1;
                GlobalVar.FrontendWork.enCalibration[1].UiVal = 1;
                GlobalVar.FrontendWork.state[0].UiVal = 0;
                GlobalVar.FrontendWork.state[1].UiVal = 0;
                double tmp = GlobalVar.FormatToMHz(GlobalVar.CalibrationIf2Frequency.Value, GlobalVar.CalibrationIf2Frequency.Unit);
                
                SetFreqCenterFormCb(tmp.ToString(), true, true);
            }                
            else
            {
                GlobalVar.FrontendWork.enCalibration[0].UiVal = 0;
                GlobalVar.FrontendWork.enCalibration[1].UiVal = 0;
                GlobalVar.FrontendWork.state[0].UiVal = -1;
                GlobalVar.FrontendWork.state[1].UiVal = -1;
                SetFreqCenterFormCb(oldCenterFreq, true, true);
            }
            return 0;
        }
        /// <summary>
        /// Slot 0 holds the offset used by the delta path of WriteBBandFreqOffset, and slot 1 holds
        /// the tuning value.
        /// </summary>
        public double GetBBandFreqOffset()
        {
            return GlobalVar.FrontendWork.frontEndInfo[0].Value;
        }
        public double GetBBandFreqTuning()
        {
            return GlobalVar.FrontendWork.frontEndInfo[1].Value;
        }
        /// <summary>
        /// The clock correction comes from ClockFrequency, not from FrontendWork, and its unit is
        /// always reported as "Hz".
        /// </summary>
        public double GetClockFsCorrection()
        {
            return ClockFrequency;
        }
        public String GetBBandFreqOffsetUnit()
        {
            return GlobalVar.FrontendWork.frontEndInfo[0].Unit;
        }
        public string GetBBandFreqTuningUnit()
        {
            return GlobalVar.FrontendWork.frontEndInfo[1].Unit;
        }
        public string GetClockFsCorrectionUnit()
        {
            return "Hz";
        }
        public int WriteBBandFreqOffset(string txt,bool isDeltaFreq)
        {
            int ret = 0;
            string num;
            if (GlobalVar.ExtractNumFromString(txt, out num))
            {
                double tmp = Convert.ToDouble(num);
                Double.TryParse(tmp.ToString(), out tmp);
                if (!isDeltaFreq)
                {
                    GlobalVar.FrontendWork.frontEndInfo[1].Value = tmp;
                    GlobalVar.FrontendWork.state[1].UiVal = 2;
                }
                else
                {
                    GlobalVar.FrontendWork.frontEndInfo[0].Value = tmp;
                    GlobalVar.FrontendWork.state[0].UiVal = 2;
                }
            }
            else
                ret = -1;
            return ret;
        }
        /// <summary>
        /// Only sets state code 3 on the chosen slot, and the stored value is left unchanged. The
        /// slot choice matches WriteBBandFreqOffset.
        /// </summary>
        public int ReadBBandFreqOffset(bool isDeltaFreq)
        {
            if (!isDeltaFreq)
            {
                GlobalVar.FrontendWork.state[1].UiVal = 3;
            }
            else
            {
                GlobalVar.FrontendWork.state[0].UiVal = 3;
            }         
            return 0;   
        }
        /// <summary>
        /// Level calibration uses slot 2 alone. It retunes the centre in the same way as the clock
        /// frequency calibration.
        /// </summary>
        public int EnableBBandLevCalib(bool flag, string oldCenterFreq)
        {
            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[2].UiVal = 1;                
                GlobalVar.FrontendWork.state[2].UiVal = 0;
                double tmp = GlobalVar.FormatToMHz(GlobalVar.CalibrationIf2Frequency.Value, GlobalVar.CalibrationIf2Frequency.Unit);

                SetFreqCenterFormCb(tmp.ToString(), true, true);
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[2].UiVal = 0;                
                GlobalVar.FrontendWork.state[2].UiVal = -1;
                SetFreqCenterFormCb(oldCenterFreq, true, true);
            }
            return 0;
        }
        public double GetBBandLevOffset()
        {
            return GlobalVar.FrontendWork.frontEndInfo[2].Value;
        }
        public String GetBBandLevOffsetUnit()
        {
            return GlobalVar.FrontendWork.frontEndInfo[2].Unit;
        }
        /// <summary>
        /// Stores the level in slot 2 with state code 1. WriteBBandLevOffset stores the same value
        /// with code 2 instead. Returns -1 with nothing changed if no number is found.
        /// </summary>
        public int SetBBandLevOffset(string txt)
        {
            int ret = 0;
            string num;
            if (GlobalVar.ExtractNumFromString(txt, out num))
            {
                double tmp = Convert.ToDouble(num);
                Double.TryParse(tmp.ToString(), out tmp);
                GlobalVar.FrontendWork.frontEndInfo[2].Value = tmp;
                GlobalVar.FrontendWork.state[2].UiVal = 1;               
            }

            else
                ret = -1;
            return ret;
        }
        public int WriteBBandLevOffset(string txt)
        {
            int ret = 0;
            string num;
            if (GlobalVar.ExtractNumFromString(txt, out num))
            {
                double tmp = Convert.ToDouble(num);
                Double.TryParse(tmp.ToString(), out tmp);
                GlobalVar.FrontendWork.frontEndInfo[2].Value = tmp;
                GlobalVar.FrontendWork.state[2].UiVal = 2;               
            }

            else
                ret = -1;
            return ret;
        }
        /// <summary>
        /// Sets state code 3 on slot 2 without touching its value.
        /// </summary>
        public int ReadBBandLevOffset()
        {
            GlobalVar.FrontendWork.state[2].UiVal = 3;
            return 0;
        }
        /// <summary>
        /// Slot 3 is enabled or disabled without retuning the centre frequency, unlike the baseband
        /// calibrations.
        /// </summary>
        public int EnableIf1Xosc1FreqCalib(bool flag)
        {
            if (flag)
            {
                GlobalVar.FrontendWork.enCalibration[3].UiVal = 1;
                GlobalVar.FrontendWork.state[3].UiVal = 0;
            }
            else
            {
                GlobalVar.FrontendWork.enCalibration[3].UiVal = 0;
                GlobalVar.FrontendWork.state[3].UiVal = -1;
            }
            return 0;
        }
        public double GetIf1Xosc1FreqOffset()
        {
            return GlobalVar.FrontendWork.frontEndInfo[3].Value;
        }
        public String GetIf1Xosc1FreqOffsetUnit()
        {
            return GlobalVar.FrontendWork.frontEndInfo[3].Unit;
        }
    }
}
