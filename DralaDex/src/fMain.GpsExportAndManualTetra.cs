/*
 * Groups several helpers of the main form that share state through GlobalVar and form fields. It
 * reads an installed program's version from the Windows uninstall registry keys, writes four
 * settings into an Xmlconfig, and buffers debug text before forwarding it to a debug window. It
 * also decodes $GNGGA GPS sentences into global position fields and a label, exports a grid's
 * visible columns to xlsx or CSV, and maps plot pixels to a data index or a frequency. Exports run
 * GetDataTableFromDGV first, then SaveExcelGrid or SaveCSVGrid, and the CSV path runs BuildRow and
 * WriteRecordToFile once per row. SetNewManualTetra and StopManualTetra switch manual Tetra
 * decoding on and off through EnableManualTetraDecoder and the isActive flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using OfficeOpenXml;
using Microsoft.Win32;             // for registry access  
using MainSolution;
using DataAccessLayer;

namespace DralaDex
{
    public partial class fMain : Form
    {
        #region functions RUNTIME WINDOWS SYSTEM CONFIGURATION
        /// <summary>
        /// Looks in the 32-bit registry view first and in the 64-bit view only when that lookup
        /// gives null or empty. It returns "" when neither view has the program, so callers never
        /// get null from here.
        /// </summary>
        private string FindInstalledProgramAndReturnVersion(string name)
        {
            string version_on_registry = "";
            string versionfound = GetInstalledProgramVersionFromRegistry(RegistryView.Registry32, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", name);
            if (string.IsNullOrEmpty(versionfound))
            {
                versionfound = GetInstalledProgramVersionFromRegistry(RegistryView.Registry64, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", name);
                if (!string.IsNullOrEmpty(versionfound))
                {
                    version_on_registry = versionfound;
                }
            }
            else
            {
                version_on_registry = versionfound;
            }
            return version_on_registry;
        }
        /// <summary>
        /// Drops a trailing ".0" component, so "1.2.0" gives "1.2" and "1.2.3" stays as it is. If
        /// the last component is not numeric or is too large, Convert.ToInt32 throws, the catch
        /// swallows it, and the full registry string is returned. A dot at index 0 is never
        /// stripped because last must be greater than 0.
        /// </summary>
        private string GetSwVersion(string appName)
        {
            string swver = "";
            try
            {
                string val = FindInstalledProgramAndReturnVersion(appName);
                swver = val;
                int last = val.LastIndexOf(".");
                if (last > 0)
                {
                int iver = Convert.ToInt32(val.Substring(last + 1));
                if (iver == 0) swver = val.Substring(0, last);
                }
            }
            catch (SystemException)
            { }
            return swver;
        }
        /// <summary>
        /// Reading the Value is the existence test: a successful read gives true, and any
        /// exception, whatever its message, gives false.
        /// </summary>
        private bool ConfigElementExists(Xmlconfig xmlCfg, string elementName)
        {
            bool value = false;
            try
            {
                string x = xmlCfg.Settings[elementName].Value;
                value = true;
            }
            catch (Exception ex)
            {
                if (ex.Message == "Node not found") value = false;
                else value = false;
            }
            return value;
        }
        /// <summary>
        /// funzione per assegnare i valori di default
        /// o i valori letti dal file di setting
        /// </summary>
        private void AssignSettingsFileParameters(Xmlconfig xmlConfig, bool setDefault)
        {
            // Both branches write the same four keys. The default branch writes fixed strings, and
            // the other branch turns the current GlobalVar flags into "1" or "0" and copies the
            // camera address as it stands.
            if (setDefault)
            {
                xmlConfig.Settings["AppendLog"].Value = "1";
                xmlConfig.Settings["NewMeasureConfirmation"].Value = "1";
                xmlConfig.Settings["UseCamera"].Value = "0";
                xmlConfig.Settings["Camera"].Value = "192.168.42.1";
            }
            else
            {
                xmlConfig.Settings["AppendLog"].Value = GlobalVar.cfgAppendLog ? "1" : "0";
                xmlConfig.Settings["NewMeasureConfirmation"].Value = GlobalVar.cfgNewMeasConfirm ? "1" : "0";
                xmlConfig.Settings["UseCamera"].Value = GlobalVar.cfgUseCamera ? "1" : "0";
                xmlConfig.Settings["Camera"].Value = GlobalVar.cfgCameraIpAddress;
            }
        }
        #endregion

        #region
        /// <summary>
        /// Returns the GlobalPowerValues array reference itself, so a caller that writes into it
        /// changes the form's array.
        /// </summary>
        public float[] GetIHCValue()
        {
            return GlobalPowerValues;
        }

        #endregion

        #region DEBUG_FORM

        /// <summary>
        /// A new fDebug is created on every call. OpenDebugForm is set so that PrintDebug starts
        /// pushing text to this window.
        /// </summary>
        public void OpenFormDebug()
        {
            OpenDebugForm = true;
            DebugForm = new fDebug(DebugFormIntrf);
            DebugForm.Show();
        }
        public void CloseFormDebug()
        {
            DebugForm.Close();
        }
        /// <summary>
        /// Callback Flag
        /// </summary>
        private void ChkDebugChangedCb(bool theflag)
        {
            // When called from a worker thread, the method re-invokes itself on the UI thread
            // through Invoke, and the second pass takes the else branch. Exceptions thrown by
            // Invoke are discarded, so the checkbox may simply stay unchanged.
            if (this.chkDebug.InvokeRequired)
            {
                FlagChanged d = new FlagChanged(ChkDebugChangedCb);
                try
                {
                    this.Invoke(d, new object[] { theflag });
                }
                catch (Exception) { }
            }
            else
            {
                this.chkDebug.Checked = theflag;
                this.chkDebug.Refresh();
            }
        }
        /// <summary>
        /// Print Status on Debug Window
        /// </summary>
        public int PrintDebug(string s)
        {            
            // The line is added to the shared dbgHw buffer first. The whole buffer, holding every
            // line queued by AppendDebug since the last flush, is sent to the debug window only
            // when the window exists and OpenDebugForm is true. The buffer is then cleared either
            // way, so unsent lines are dropped. Always returns 0.
            AppendDebug(s);
            if (DebugForm != null)
            {
                if (this.OpenDebugForm == true)
                {
                    DebugForm.SetTxtDebugStatusCb(GlobalVar.dbgHw.List);
                }
            }
            GlobalVar.dbgHw.Clear();
            
            return 0;
        }
        /// <summary>
        /// Append Status
        /// </summary>
        public int AppendDebug(string s)
        {
            // Only buffers the line, and nothing is shown until the next PrintDebug call.
            GlobalVar.dbgHw.Add(s);
            return 0;
        }

        /// <summary>
        /// XORs the byte value of every character, so "AB" gives 0x41 ^ 0x42 = 0x03. Convert.ToByte
        /// throws OverflowException for characters above 255. An empty string gives 0.
        /// </summary>
        int calcGPSchk(string sentence)
        {
            int chk = 0;
            for (int i = 0;  i<sentence.Length; i++)
            {
                chk = chk ^ Convert.ToByte(sentence[i]);
            }
            return chk;
        }
        /// <summary>
        /// Read GPS Sentence
        /// </summary>
        private void DecodeSentence(string str)
        {
            // Three cases: a $PRWIRID sentence is echoed and the calling thread then pauses for
            // 100 ms, a $GNGGA sentence is parsed for position, and anything else is only echoed.
            if (str.StartsWith(("$PRWIRID")))
            {
                PrintMainDebug(str, false);
                Thread.Sleep(100);
            }
            else if ((str.StartsWith(("$GNGGA"))))
            {
                try
                {
                    string stringLONG = "";
                    string stringLATI = "";
                    // trailing char \r, e 0
                    int x1 = str.IndexOf('\r');
                    int x2 = str.IndexOf('\0');
                    int pos = -1;

                    // Cuts the sentence at whichever terminator comes first. For "...,M,,*47\r\0"
                    // the cut falls at the '\r'. A terminator at index 0 is ignored because pos
                    // must be greater than 0.
                    if ((x1>0) && (x2>0)) pos = Math.Min(x1,x2);
                    else
                    {
                        if (x1 > 0) pos = x1;
                        else if (x2 > 0) pos = x2;
                    }
                    if (pos > 0) str = str.Remove(pos);

                        // Splitting on the literal comma keeps empty fields, so the field indexes
                        // stay fixed. In GGA, field 1 is UTC time, fields 2 to 5 are latitude,
                        // N/S, longitude and E/W, and field 6 is the fix quality.
                        string[] stringregexp = System.Text.RegularExpressions.Regex.Split(str, ",");
                    // Fields up to index 6 are read, so sentences with fewer than 8 fields are
                    // ignored without any label update.
                    if (stringregexp.Length >= 8)
                    {
                        string val0 = stringregexp[1];
                        string val1 = stringregexp[2];
                        string val2 = stringregexp[3];
                        string val3 = stringregexp[4];
                        string val4 = stringregexp[5];
                        int val5 = -1;
                        // An empty quality field leaves val5 at -1. A non-numeric value throws
                        // before any global is written.
                        if (stringregexp[6].Length > 0)
                        {
                            val5 = (int)Convert.ToDouble(stringregexp[6]);
                        }

                        int x1LATI = 0;
                        double x2LATI = 0;
                        int x1LONG = 0;
                        double x2LONG = 0;
                        DateTime utcNow = DateTime.UtcNow;

                        // The raw sentence is shown on the label when the coordinate fields are
                        // too short or the hemisphere letters are not N/S and E/W.
                        if ((val1.Length > 3) && ((val2== "N") || (val2 == "S")) && (val3.Length > 3) && ((val4 == "E") || (val4 == "W")))
                        {                            
                            // The latitude is ddmm.mmmm and the longitude dddmm.mmmm, so the
                            // degree parts are the first two and first three characters. For
                            // example, "4807.038" gives 48 degrees and 7.038 minutes.
                            // NMEA writes its minutes with a point, whatever the culture of the thread.
                            int.TryParse(val1.Substring(0, 2), out x1LATI);
                            double.TryParse(val1.Substring(2), NumberStyles.Float, CultureInfo.InvariantCulture, out x2LATI);
                            int.TryParse(val3.Substring(0, 3), out x1LONG);
                            double.TryParse(val3.Substring(3), NumberStyles.Float, CultureInfo.InvariantCulture, out x2LONG);
                            // Minutes above 60 are rejected as malformed. While isGpsPowerOn is
                            // false the position is not stored, and only the raw sentence is
                            // shown.
                            if ((x2LATI <= 60) && (x2LONG <= 60) && (isGpsPowerOn == true))
                            {
                                GlobalVar.LatitudeDEG = x1LATI;
                                // Splits decimal minutes into whole minutes and seconds: 7.038
                                // gives 7 minutes and 0.038 * 60 = 2.28 seconds. Degrees stay
                                // unsigned, and the hemisphere is kept apart in LatitudeDir and
                                // LongitudeDir.
                                GlobalVar.LatitudeMIN = (int)(Math.Floor(x2LATI));
                                GlobalVar.LatitudeSEC = (x2LATI - GlobalVar.LatitudeMIN) * 60;
                                GlobalVar.LongitudeDEG = x1LONG;
                                GlobalVar.LongitudeMIN = (int)(Math.Floor(x2LONG));
                                GlobalVar.LongitudeSEC = (x2LONG - GlobalVar.LongitudeMIN) * 60;
                                GlobalVar.LongitudeDir = val4;
                                GlobalVar.LatitudeDir = val2;
                                GlobalVar.GPSquality = val5;
                                GlobalVar.GPSstring = str;
                                // The "##0" format rounds the seconds to a whole number, so 48
                                // degrees, 7 minutes and 2.28 seconds north becomes "48°7'2''N".
                                stringLONG = string.Format("{0}°{1}'{2}''{3}", GlobalVar.LongitudeDEG.ToString("##0"), GlobalVar.LongitudeMIN.ToString("##0"), GlobalVar.LongitudeSEC.ToString("##0"), val4);
                                stringLATI = string.Format("{0}°{1}'{2}''{3}", GlobalVar.LatitudeDEG.ToString("##0"), GlobalVar.LatitudeMIN.ToString("##0"), GlobalVar.LatitudeSEC.ToString("##0"), val2);
                                // The debug text holds the raw time field, the raw longitude with
                                // its hemisphere, the formatted latitude and the quality value.
                                string x = val0 + Environment.NewLine;
                                x += val3 + " " + val4 + Environment.NewLine;
                                x += stringLATI + " " + val2 + Environment.NewLine;
                                x += "Quality " + val5.ToString() + Environment.NewLine;
                                PrintMainDebug(x, false);
                                if (uc_M != null) uc_M.UpdateteLblGPSInfo(Traduci("Decode GPS", "msg_0012") + "." + Traduci("Longitude", "msg_0013") + ": " + stringLONG + "   " + Traduci("Latitude", "msg_0014") + ": " + stringLATI);
                            }
                            else
                            {
                                if (uc_M != null) uc_M.UpdateteLblGPSInfo(Traduci("Decode GPS", "msg_0012") + "... " + str);
                            }

                        }
                        else
                        {
                            if (uc_M != null) uc_M.UpdateteLblGPSInfo(Traduci("Decode GPS", "msg_0012") + "... " + str);
                        }
                    }                    
                }
                catch (Exception ex)
                {
                    // Parse errors are swallowed. Globals already assigned before the failure keep
                    // their new values.
                    string x = ex.Message;
                }
            }
            else 
                PrintMainDebug(str, false);
        }
        #endregion

        #region EXPORT IMAGE AND CSV
        
        /// <summary>
        /// DataTable columns take the header text of each visible grid column. Two visible columns
        /// with the same header make Columns.Add throw DuplicateNameException.
        /// </summary>
        public DataTable GetDataTableFromDGV(DataGridView dgv)
        {
            var dt = new DataTable();
            int realColumnCount = 0;
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                if (column.Visible)
                {
                    dt.Columns.Add(column.HeaderText);
                    realColumnCount++;
                }
            }
            // One value array is reused for every row. Rows.Add copies its contents into a new
            // DataRow, so each row keeps its own values.
            object[] cellValues = new object[realColumnCount];
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // Only the visible columns' cells are read, in the order of the headers above.
                for (int i = 0, c = 0; c < dgv.Columns.Count; c++)
                {
                    if (dgv.Columns[c].Visible) cellValues[i++] = row.Cells[c].Value;
                }
                // Every entry of dgv.Rows is added, including the grid's new-row placeholder when
                // the grid shows one; its cells give null values.
                dt.Rows.Add(cellValues);
            }
            return dt;
        }
        public void SaveExcelGrid(DataTable dt)
        {
            try
            {               
                // The workbook is filled in memory before the dialog opens, and cancelling the
                // dialog discards it unsaved. The single sheet is named after GlobalVar.refCtl and
                // receives the table at A1 with a header row.
                using (var package = new ExcelPackage())
                {
                    //Workbook must have at least one worksheet.  So we must create the Excel Sheet first, then load data.
                    ExcelWorksheet Sheet = package.Workbook.Worksheets.Add(GlobalVar.refCtl);
                    Sheet.Cells["A1"].LoadFromDataTable(dt, true);
                    SaveFileDialog DialogBox = new SaveFileDialog();
                    DialogBox.Filter = "xlsx files (*.xlsx)|*.xlsx";
                    DialogBox.FilterIndex = 2;
                    DialogBox.RestoreDirectory = true;
                    if (DialogBox.ShowDialog() == DialogResult.OK)
                    {
                        package.SaveAs(new FileInfo(DialogBox.FileName));
                    }                    
                }
            }
            catch (Exception ex)
            {
                string message = "SaveExcelGrid error.";
                message += "\n\n" + ex.Message;
                // Any failure, from building the sheet to writing the file, ends in this error
                // box, and nothing is rethrown.
                MessageBox.Show(message, GlobalVar.appAndCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public void SaveCSVGrid(DataTable dt)
        {
            try
            {
                // The DataTable goes through an in-memory EPPlus sheet first, and the CSV is then
                // read back from that sheet cell by cell. Row 1 is therefore the header row.
                using (var excelPackage = new ExcelPackage())
                {                    
                    ExcelWorksheet Sheet = excelPackage.Workbook.Worksheets.Add(GlobalVar.refCtl);
                    Sheet.Cells["A1"].LoadFromDataTable(dt, true);

                    SaveFileDialog DialogBox = new SaveFileDialog();
                    DialogBox.Filter = "csv files (*.scv)|*.csv";
                    DialogBox.FilterIndex = 2;
                    DialogBox.RestoreDirectory = true;
                    if (DialogBox.ShowDialog() == DialogResult.OK)
                    {
                        // Dimension gives the used range of the sheet, so the loop covers every
                        // header and data row and every loaded column.
                        int maximumColumnNumber = Sheet.Dimension.End.Column;

                        List<string> currentRow = new List<string>(maximumColumnNumber);
                        int totalRowCount = Sheet.Dimension.End.Row;
                        int rowNumber = 1;
                        // The file is overwritten, and Encoding.UTF8 writes a byte-order mark at
                        // its start.
                        using (StreamWriter sw = new StreamWriter(DialogBox.FileName, false, System.Text.Encoding.UTF8))
                        {
                            while (rowNumber <= totalRowCount)
                            {
                                BuildRow(Sheet, currentRow, rowNumber, maximumColumnNumber);
                                WriteRecordToFile(currentRow, sw, rowNumber, totalRowCount);
                                // The same list is reused for each row, so it must be emptied
                                // before BuildRow fills it again.
                                currentRow.Clear();
                                rowNumber++;
                            }
                        }                      
                    }
                }                
            }
            catch (Exception ex)
            {
                string message = "SaveExcelGrid error.";
                message += "\n\n" + ex.Message;
                MessageBox.Show(message, GlobalVar.appAndCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private static void WriteRecordToFile(List<string> record, StreamWriter sw, int rowNumber, int totalRowCount)
        {
            // The record's cells are already quoted, and here they are joined with commas.
            string recordValue = StringUtils.ToDelimitedString(record, ",", false, "", false);

            // The last row is written without a line break, so the file has no trailing newline.
            if (rowNumber == totalRowCount)
            {
                sw.Write(recordValue);              
            }
            else
            {
                sw.WriteLine(recordValue);
            }
        }
        /// <summary>
        /// EPPlus cell indexes start at 1, so columns run from 1 to maxColumnNumber inclusive. A
        /// null range gives an empty quoted cell, which keeps the column count steady.
        /// </summary>
        private static void BuildRow(ExcelWorksheet worksheet, List<string> currentRow, int currentRowNum, int maxColumnNumber)
        {
            for (int columnNumber = 1; columnNumber <= maxColumnNumber; columnNumber++)
            {
                ExcelRange cell = worksheet.Cells[currentRowNum, columnNumber];
                if (cell == null)
                {
                    AddCellValue(string.Empty, currentRow);
                    continue;
                }
                AddCellValue(GetCellText(cell), currentRow);
            }
        }
        private static string GetCellText(ExcelRangeBase cell)
        {
            // An empty cell becomes "". Any other value goes through ToString, so numbers and
            // dates follow the thread's current culture.
            if (cell.Value == null)
            {
                return string.Empty;
            }
            return cell.Value.ToString();
        }

        /// <summary>
        /// Adds the cell value to the current record list passed in as a reference and encloses the cell in quotes. 
        /// </summary>
        /// <param name="s">The cell value that's to be added to the record.</param>
        /// <param name="record">The current record to update with the new cell.</param>
        private static void AddCellValue(string s, List<string> record)
        {            
            // Each cell is wrapped in double quotes before the record is joined; a quote inside
            // the cell is doubled.
            record.Add(string.Format("{0}{1}{0}",  '"', s.Replace("\"", "\"\"")));
        }
        #endregion

        #region UTILITY PLOTTING

        public void GestCPplot(FastPlotter plot)
        {
            // Hidden mode turns off CP drawing entirely. Single mode shows one CP and leaves the
            // label flag as it was. Multi mode shows labels only while the span is below 500000.
            if (GlobalVar.CP_ModeView == CP_View.hideCP)
            {
                plot.EnableCP = false;
            }
            else
            {
                plot.EnableCP = true;
                if (GlobalVar.CP_ModeView == CP_View.showSingleCP)
                {
                    plot.ViewMultiCP = false;
                }
                else
                {
                    plot.ViewMultiCP = true;
                    if (GlobalVar.GloabalSpan.UiVal < 500000) 
                    {
                        plot.ViewMultiCPLbl = true;
                    }
                    else
                    {
                        plot.ViewMultiCPLbl = false;
                    }
                }
            }
        }


        /// <summary>
        ///  da un punto del grafico calcola l'indice del dato
        /// </summary>
        public int TrovaIdxPlot(FastPlotter plot, Point pt)
        {
            // The x coordinate is first clamped inside the plot borders, then scaled linearly to
            // an index. Take width 1000, both borders 50 and 1800 samples: DeltaxDiv is 900, x =
            // 500 gives deltax 450, and the index is 1800 / 900 * 450 = 900. The result is capped
            // at the last index, and 0 is returned if anything throws.
            int idx = 0;
            try
            {
                if (pt.X < plot.BorderLeft)
                {
                    pt.X = plot.BorderLeft + 1;                    
                }

                int rx = plot.Width - plot.BorderRight;

                if (pt.X > rx)
                {
                    pt.X = rx - 1;                    
                }
                int deltax = pt.X - plot.BorderLeft;
                int DeltaxDiv = plot.Width - plot.BorderLeft - plot.BorderRight;

                idx = (int)((double)plot.Ydata.Length / DeltaxDiv * deltax);
                if (idx >= plot.Ydata.Length) idx = plot.Ydata.Length - 1;
            }
            catch (Exception ex)
            {
                string x = ex.Message;
            }
            return idx;

        }
        public bool CalcFreqFromPlot(FastPlotter plot, ref Point pt, ref double freq)
        {
            // Returns false for a point outside the plotting area. For x out of range, the
            // caller's point is also moved just inside the nearer edge through ref, while an
            // out-of-range y is left unchanged.
            freq = 0;
            bool ret = false;
            try
            {
                if (pt.X < plot.BorderLeft)
                {
                    pt.X = plot.BorderLeft + 1;
                    return ret;
                }

                int rx = plot.Width - plot.BorderRight;

                if (pt.X > rx)
                {
                    pt.X = rx - 1;
                    return ret;
                }

                if (pt.Y < plot.BorderTop)
                {
                    return ret;
                }

                if (pt.Y > plot.Height - plot.BorderBottom)
                {
                    return ret;
                }

                // The zoom limits apply while the point-count setting is below the last PointDiv
                // index, and the full start and stop frequencies apply otherwise.
                if (GlobalVar.SpectrumPoint.UiVal < GlobalVar.PointDiv.Length - 1)
                {
                    // Linear mapping across the inner width: with BorderLeft 50, rx 950, x = 500,
                    // start 100 and stop 200, freq is 100 + 100 * 450 / 900 = 150.
                    freq = GlobalVar.StartFreqZoom + (GlobalVar.StopFreqZoom - GlobalVar.StartFreqZoom) * (pt.X - plot.BorderLeft) / (rx - plot.BorderLeft);
                }
                else
                {
                    freq = GlobalVar.StartFrequency.UiVal + (GlobalVar.StopFrequency.UiVal - GlobalVar.StartFrequency.UiVal) * (pt.X - plot.BorderLeft) / (rx - plot.BorderLeft);
                }
                
            }
            catch(SystemException ex)
            {
                string x = ex.Message;
            }
            ret = true;
            return ret;
        }

        #endregion
        #region Mouse Click   
        private void btn_startScan_Click(object sender, EventArgs e)
        {
            // Manage start - stop sweep Mode
            if (GlobalVar.isSweepMode.UiVal == 0)
            {
                // A sweep mode value of 0 means no sweep is running, so the button starts one, and
                // any other value stops it.
                StartScan();
            }
            else
            {
                StopScan();
            }
        }       
        private void SetLblSweep(bool ScanActive)
        {
            // Only the button text and colour change here, and the scan state itself is not
            // touched.
            if (ScanActive)
            {
                btn_startScan.Text = "SWEEP ON";
                btn_startScan.BackColor = Color.Lime;
            }
            else
            {
                btn_startScan.BackColor = Color.LightGray;
                btn_startScan.Text = "SWEEP OFF";
            }
            btn_startScan.Refresh();
        }
        #endregion

        #region TETRA MANAGER
        public void RefreshTetraInfoPlot()
        {
            // Does nothing until the Tetra user control exists. Otherwise it only clears the scan
            // checkbox.
            if (uc_T == null) return;
            uc_T.enTetraScan.Checked = false;
        }
        public int SetNewManualTetra(uint freq, double freqMHz)
        {
            // A frequency outside the displayed span first recentres the display. Markers are then
            // repositioned from their stored point index: with index 100, span 10 and 1000 points,
            // deltaf is 100 * 10 / 1000 = 1, so the marker sits 1 above the new start.
            if ((freqMHz < GlobalVar.StartFrequency.UiVal) || (freqMHz > GlobalVar.StopFrequency.UiVal))
            {
                string msg = "";
                this.ChangeCenterFreq(freqMHz, ref msg);
                // recompute marker positions
                for (int i = 0; i < GlobalVar.MARKER_PER_TRACE; i++)
                {
                    double deltaf = GlobalVar.markers[i].FreqOCTAIdx.UiVal * (GlobalVar.StopFrequency.UiVal - GlobalVar.StartFrequency.UiVal) / GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal];
                    GlobalVar.markers[i].AbscissaValue = GlobalVar.StartFrequency.UiVal + deltaf;
                }
            }
            // Decoder state is reset only for a new frequency or an inactive receiver 0. Repeating
            // the call for a frequency already being decoded keeps its statistics and texts.
            if ((freq != GlobalVar.tetraFormInfoUi.tuningFreq[0]) || (GlobalVar.tetraFormInfoUi.isActive[0] == 0))
            {
                for (int i = 0; i < GlobalVar.MAXRX; i++)
                {
                    // Every receiver slot up to MAXRX is marked inactive and loses its decoded
                    // texts, neighbour list and statistics before slot 0 alone is reactivated.
                    GlobalVar.tetraFormInfoUi.isActive[i] = 0;
                    GlobalVar.TetraInfoStr[i] = null;
                    GlobalVar.TetraInfoStr2[i] = null;
                    GlobalVar.TetraInfoStr3[i] = null;
                    GlobalVar.TetraInfoStrVER = "";
                    GlobalVar.TetraNeig[i] = "";
                    GlobalVar.Tetra_statistic[i] = new EvrivexStatistic();
                    GlobalVar.Tetra_statistic[i].RestartCalc();
                }

                    GlobalVar.tetraFormInfoUi.tuningFreq[0] = freq;
                    GlobalVar.tetraFormInfoUi.isActive[0] = 1;                       
                    GlobalVar.EnableManualTetraDecoder = true;
                    // The new timeout array has MAXRX slots, but only slot 0 gets a running
                    // stopwatch, and the others stay null.
                    GlobalVar.DecodedTetraTimeoutMan = new Stopwatch[GlobalVar.MAXRX];
                    GlobalVar.DecodedTetraTimeoutMan[0] = new Stopwatch();
                    GlobalVar.DecodedTetraTimeoutMan[0].Start();

                GlobalVar.isSweepEnd = false;
                if (sw_history == null) sw_history = new Stopwatch(); // without the thread (Demo)
                // Start on an already running stopwatch keeps its elapsed time, and sw_history is
                // never reset here. The method always returns 0.
                sw_history.Start(); // var controllo per posizionamento

            }
            return 0;
        }

        // resetta sempre la variabile
        public void StopManualTetra()
        {
            // Clears sweep mode and flags the sweep as ended. It then disables manual decoding and
            // clears every isActive entry, across the array's whole length.
            GlobalVar.isSweepMode.UiVal = 0;
            GlobalVar.isSweepEnd = true;
            GlobalVar.EnableManualTetraDecoder = false;
            for (int i = 0; i < GlobalVar.tetraFormInfoUi.isActive.Length; i++)
                GlobalVar.tetraFormInfoUi.isActive[i] = 0;

        }
        #endregion
    }
}
