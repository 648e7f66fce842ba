/*
 * Drives the TETRA frequency sweep and keeps the spectrum and polar plot settings in step with
 * user input. During a sweep, VerifySweepTab hands each receiver slot its next frequency, and
 * DataTetraRead or DataTetraReadSweep merge each decoded reading into GlobalVar.BufferTetraScan,
 * numbering stations and networks and merging neighbour lists. NETtable runs parallel to
 * FreqTable, so any rebuild of FreqTable must go through UpdateNETtable to keep network numbers on
 * their frequencies. The span, centre, bandwidth and division setters write GlobalVar values,
 * rebuild the sweep table and then redraw the main and analysis plot controls, where those exist.
 * The image export routines switch a plotter to print colours and a fixed size, draw it to a
 * bitmap file and restore it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Diagnostics;
using MainSolution;
using DataAccessLayer;
using System.Media;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using DralaDex.Properties;
using System.Linq;
using static MainSolution.TetraInfo;
using System.Xml.Serialization;
using PNA4500DllInterface;

namespace DralaDex
{
    public partial class fMain : Form
    {
        /// <summary>
        /// Frees receiver slot idx and assigns it the next frequency to tune. The shared cursor
        /// PointerFreqTable only moves forward, so successive calls walk the table once across all
        /// slots. It returns true when a frequency was assigned. EndSweep is only ever set to true
        /// here, never reset, and the caller must clear it.
        /// </summary>
        private bool VerifySweepTab(int idx, ref bool EndSweep)
        {
            bool trovato = false;
            bool end = false;
            try
            {
                // The slot is fully reset first, so a slot that finds nothing is left inactive
                // with tuning frequency 0 rather than keeping its old frequency.
                MainSolution.GlobalVar.DecodedTetraTimeout[idx].Stop();
                MainSolution.GlobalVar.FreqSweepTable.isActive[idx] = 0;
                MainSolution.GlobalVar.FreqSweepTable.tuningFreq[idx] = 0;
                MainSolution.GlobalVar.DecodedTetraCountSweep[idx] = 0;
                MainSolution.GlobalVar.DecodedTetraSweep[idx] = false;

                // In SMS_SWEEP mode, frequencies come from FreqTable and are filtered by measured
                // power. In any other mode they come from FreqList and are taken in order without
                // filtering.
                if (MainSolution.GlobalVar.ModeSweepSearch == Sweep_Mode.SMS_SWEEP)
                {
                    // The cursor is already past the end, so the sweep is over and the slot stays
                    // inactive.
                    if (PointerFreqTable >= MainSolution.GlobalVar.FreqTable.Length)
                        EndSweep = true;
                    else
                    {
                        // Skips entries whose power is at or below the threshold. With threshold
                        // -100, powers [-120, -80, -130] and cursor 0, entry 0 is skipped, entry 1
                        // is assigned and the cursor stops at 2.
                        while (end == false && PointerFreqTable < MainSolution.GlobalVar.FreqTable.Length)
                        {
                            // GlobalPowerValues is indexed by the same position as FreqTable, so
                            // the two arrays must have matching lengths.
                            if (GlobalPowerValues[PointerFreqTable] > MainSolution.GlobalVar.SogliaSweepMode.UiVal)
                            {
                                MainSolution.GlobalVar.FreqSweepTable.tuningFreq[idx] = MainSolution.GlobalVar.FreqTable[PointerFreqTable];
                                MainSolution.GlobalVar.FreqSweepTable.isActive[idx] = 1;
                                MainSolution.GlobalVar.DecodedTetraTimeStarted[idx] = false;
                                trovato = true;
                                // The cursor advances past the assigned entry, so the next slot
                                // does not get the same frequency.
                                PointerFreqTable++;
                                break;
                            }
                            else
                                PointerFreqTable++;
                        }
                        // The loop ran to the end of the table without any entry over the
                        // threshold, so no frequency remains for this or any later slot.
                        if (!trovato)
                        {
                            EndSweep = true;
                        }
                    }
                }
                else
                {
                    // FreqList is filled by DecodeListSweep. An empty list ends the sweep on the
                    // first call.
                    if (PointerFreqTable >= MainSolution.GlobalVar.FreqList.Length)
                        EndSweep = true;
                    else
                    {
                        // Unlike SMS_SWEEP mode, every listed frequency is tuned regardless of its
                        // power.
                        MainSolution.GlobalVar.FreqSweepTable.tuningFreq[idx] = MainSolution.GlobalVar.FreqList[PointerFreqTable];
                        MainSolution.GlobalVar.FreqSweepTable.isActive[idx] = 1;
                        MainSolution.GlobalVar.DecodedTetraTimeStarted[idx] = false;
                        trovato = true;
                        PointerFreqTable++;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure ends the sweep rather than leaving a slot half set up.
                EndSweep = true;
                string msg = "fMain (VerifySweepTab): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }
            return trovato;
        }
        /// <summary>
        /// Regenerates FreqTable and carries the network numbers over to it. The old table is
        /// copied first because it is needed to map each network number from its old position to
        /// its new one. Exceptions are swallowed, so a failed rebuild leaves whatever state was
        /// reached.
        /// </summary>
        private void ReclcTableFreq()
        {
            try
            {
                uint[] oldFreqTable = new uint[MainSolution.GlobalVar.FreqTable.Length];
                Array.Copy(MainSolution.GlobalVar.FreqTable, oldFreqTable, MainSolution.GlobalVar.FreqTable.Length);

                MainSolution.GlobalVar.FreqTable = GenerateFreqTable();
                UpdateNETtable(oldFreqTable, MainSolution.GlobalVar.FreqTable);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Parses a list of channel numbers separated by spaces, commas or semicolons, converts
        /// each to a frequency in Hz and replaces FreqList with the result. Tokens from which
        /// ExtractNumFromString gets no number are skipped. FreqList is reassigned only after every
        /// token has parsed, so a value that does not fit a UInt16 throws and leaves the previous
        /// FreqList untouched. For example, "10, 20;x" gives two frequencies, for channels 10 and
        /// 20.
        /// </summary>
        public void DecodeListSweep(string liststr)
        {
            string numvalue;
            List<uint> freq_list = new List<uint> { };

            try
            {
                string[] list = liststr.Split(new char[] { ' ', ',', ';' });
                freq_list.Clear();
                for (int i = 0; i < list.Length; i++)
                {
                    if (GlobalVar.ExtractNumFromString(list[i], out numvalue))
                    {
                        freq_list.Add((uint)Convert.ToUInt16(numvalue));
                    }
                }

                uint[] arr_list = freq_list.ToArray();
                MainSolution.GlobalVar.FreqList = new uint[arr_list.Length];
                for (int j = 0; j < arr_list.Length; j++)
                {
                    MainSolution.GlobalVar.FreqList[j] = MainSolution.GlobalVar.ConvertCHtoFreqHz((int)arr_list[j]);
                }
            }
            catch (Exception ex)
            {
                string msg = "fMain (DecodeListSweep): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }
        }
        /// <summary>
        /// Linear search that returns the index of the first exact match, or -1 when freq is not in
        /// the table.
        /// </summary>
        private int FindIdxFromFreqTable(uint[] table, uint freq)
        {
            int idx = -1;
            for (int i = 0; i < table.Length; i++)
            {
                if (table[i] == freq)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }
        /// <summary>
        /// Replaces NETtable with a zero-filled array of the given length. Zero means no network is
        /// assigned at that position.
        /// </summary>
        private void ClearNETtable(int len)
        {
            MainSolution.GlobalVar.NETtable = new int[len];
            Array.Clear(MainSolution.GlobalVar.NETtable, 0, MainSolution.GlobalVar.NETtable.Length);
        }
        /// <summary>
        /// Rebuilds NETtable so that each network number follows its frequency into the new table,
        /// and positions with new frequencies get 0. For example, old table [400, 401, 402] with
        /// NET [1, 0, 2] and new table [401, 402, 403] gives NET [0, 2, 0].
        /// </summary>
        private void UpdateNETtable(uint[] oldFreqTable, uint[] newFreqTable)
        {
            int idx = -1;
            int[] tmpNET = new int[newFreqTable.Length];
            Array.Clear(tmpNET, 0, tmpNET.Length);

            for (int i = 0; i < newFreqTable.Length; i++)
            {
                idx = FindIdxFromFreqTable(oldFreqTable, newFreqTable[i]);
                // The upper bound guards against a NETtable shorter than the old frequency table.
                if (idx >= 0 && idx < MainSolution.GlobalVar.NETtable.Length)
                {
                    tmpNET[i] = MainSolution.GlobalVar.NETtable[idx];
                }
            }
            // NETtable is swapped only after tmpNET is complete, because the loop reads the old
            // NETtable by old indices.
            ClearNETtable(tmpNET.Length);
            Array.Copy(tmpNET, MainSolution.GlobalVar.NETtable, tmpNET.Length);
        }
        /// <summary>
        /// Merges one decoded reading from the manual decoder form tformIndex into BufferTetraScan.
        /// It returns 1 when a point was added or updated, and 0 when the level is too low, when
        /// SearchTetraPointTab says to skip the reading, or on error.
        /// </summary>
        private int DataTetraRead(int tformIndex, TetraInfo tetraInf, uint FreqFind)
        {
            int searchBufferTetraIdx = 0;
            int ret = 0;

            try
            {
                if (tetraInf.LEV > -200) // TetraInf.LEV is the main key and in this point very important, otherwise return false
                {
                    if (SearchTetraPointTab(tetraInf, out searchBufferTetraIdx, FreqFind))
                    {
                        // A negative index means the station is new, so it gets a fresh station ID
                        // and a fresh neighbour list.
                        if (searchBufferTetraIdx < 0)
                        {

                            RemoveNeighboursGrid(tformIndex); //the main frequency in the neighbour list must be clear
                            CounterTetraStation++;  // counter for network ID and  StationID
                            tetraInf.ID = CounterTetraStation;

                            // A network number is assigned only when flag bits 0x01 and 0x40 are
                            // both clear. These are the same bits for which DecodeTetraERROR does
                            // not append the "N" network tag.
                            if (((tetraInf.FLAGS & 0x01) == 0) && ((tetraInf.FLAGS & 0x40) == 0))
                            {
                                CounterTetraNetwork++;  // counter for network ID and  StationID

                                // NETtable[idx] is written only if FreqFind is exactly one of the
                                // FreqTable entries. Either way the reading carries the number in
                                // tetraInf.NET.
                                int idx = Array.IndexOf(MainSolution.GlobalVar.FreqTable, FreqFind);
                                if (idx >= 0)
                                {
                                    MainSolution.GlobalVar.NETtable[idx] = CounterTetraNetwork;
                                }

                                tetraInf.NET = CounterTetraNetwork;
                            }

                            GlobalVar.BufferTetraScan.Add(tetraInf);

                            ret = 1;
                        }
                        else  // ARFCN FOUND IN SEARCH, ADD NEIGH freq
                        {
                            // For a known station, the reported neighbours are merged into the
                            // form's accumulated list, and the reading is then rewritten to carry
                            // the whole merged list.
                            AddNeighboursGrid(tformIndex, tetraInf);
                            uint counter = 0;
                            // Zero marks the first empty slot, so counter ends as the number of
                            // known neighbours, up to the array length.
                            for (counter = 0; counter < tetraNeighboursManual[tformIndex].Length; counter++)// the correct allocation of  '_nadjCells' from the current number of adjacent (even if already known adjacent)
                            {
                                if (tetraNeighboursManual[tformIndex][counter] == 0)
                                    break;
                            }
                            tetraInf.main._nadjCells = counter;

                            // This assumes _main_carrier can hold as many entries as the
                            // accumulated list does (32 after RemoveNeighboursGrid).
                            for (int i = 0; i < counter; i++)  // update GlobalVar.BufferTetraScan.Add(TetraInf);
                            {
                                tetraInf.neighbours._main_carrier[i] = tetraNeighboursManual[tformIndex][i];
                            }
                            // The reading is a new object: it is stored back at the matched index,
                            // so the buffer holds the merged list (as in DataTetraReadSweep).
                            GlobalVar.BufferTetraScan[searchBufferTetraIdx] = tetraInf;
                            ret = 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "fMain (DataTetraRead): " + ex.Message + "\n" + ex.StackTrace;
                Log(msg, "Main");
            }
            return ret;
        }
        /// <summary>
        /// Looks for an existing BufferTetraScan entry for the reading and returns whether the
        /// caller should write it, with index set to the match or -1. In MultiLAC mode an entry
        /// matches when its FreqScan is within DIST_1KHz of freq on either side. Otherwise it
        /// matches when both the uplink and the downlink frequencies are equal. The first match
        /// wins.
        /// </summary>
        private bool SearchTetraPointTab(TetraInfo TetraInf, out int index, uint freq)
        {
            TetraInfo tmpTetraStruc = new TetraInfo();
            bool continueRead = false;
            index = -1;
            for (int i = 0; i < GlobalVar.BufferTetraScan.Count; i++)
            {
                tmpTetraStruc = GlobalVar.BufferTetraScan[i];
                if (GlobalVar.MultiLAC)
                {
                    if ((freq > tmpTetraStruc.FreqScan + GlobalVar.DIST_1KHz) || (freq < tmpTetraStruc.FreqScan - GlobalVar.DIST_1KHz))
                        continue;
                    else
                    {
                        index = i;
                        break;
                    }
                }
                else
                {
                    if (TetraInf.main._ul_freq == tmpTetraStruc.main._ul_freq &&
                        TetraInf.main._dl_freq == tmpTetraStruc.main._dl_freq)
                    {
                        index = i;
                        break;
                    }
                }
            }
            // NOT FOUND SECONDARY CHANNEL
            if (index < 0)
            {
                // Outside MultiLAC mode, a new point is accepted only when
                // VerifyTetraSecondaryChannel returns 0. In MultiLAC mode every unmatched reading
                // is accepted.
                if (!GlobalVar.MultiLAC)
                {
                    if (MainSolution.GlobalVar.VerifyTetraSecondaryChannel(TetraInf) == 0)
                        continueRead = true;
                }
                else
                    continueRead = true;
            }
            else // UPDATE INDEX > 0
            {
                //EDIT CODE WITH SAME  FREQ  
                if (GlobalVar.RealTimePointUpdate)
                    continueRead = true;
            }
            // A matched entry is rewritten only when RealTimePointUpdate is on. Otherwise known
            // points are left as first recorded and the caller returns 0.
            return continueRead;
        }
        /// <summary>
        /// Adds the reading's neighbour carriers to the form's list of neighbours seen so far,
        /// putting each one not already present into the first zero slot. Because zero marks an
        /// empty slot, a list with free slots already contains 0, so zero carriers are never added.
        /// The list is written back only after the merge finishes, so an exception leaves it
        /// unchanged.
        /// </summary>
        private void AddNeighboursGrid(int tformIndex, TetraInfo tf)
        {
            try
            {
                if (tf.main._nadjCells != 0)
                {
                    // The merge works on a copy, so the original array in tetraNeighboursManual is
                    // replaced, not edited in place.
                    List<uint> neigh_list = new List<uint>(tetraNeighboursManual[tformIndex]);
                    for (int i = 0; i < tf.neighbours._main_carrier.Length; i++)
                    {
                        if (!(neigh_list.Contains(tf.neighbours._main_carrier[i])))  // add new neigh (remove dups)
                        {
                            for (int j = 0; j < tf.neighbours._main_carrier.Length; j++)
                            {
                                if (neigh_list[j] == 0)
                                {
                                    neigh_list[j] = tf.neighbours._main_carrier[i];
                                    break;
                                }
                            }
                        }
                    }
                    tetraNeighboursManual[tformIndex] = neigh_list.ToArray();
                }
            }
            catch (SystemException)
            {
            }
        }
        //===================================================================
        private string DecodeTetraERROR(byte Err, int currentNET)
        {
            string ret = "";
            string fff = "N";
            fff += currentNET.ToString();

            // WITHOUT DMO ERROR,  LOW PRIORITY 
            if ((Err & 0x01) != 0)
            {
                // When bit 0x01 is set, the function returns here, so the network tag is never
                // added, even if bits 0x04 to 0x20 are set.
                if ((Err & 0x02) != 0)
                    ret += "+";
                if ((Err & 0x40) != 0)
                    ret += "T";
                return ret;
            }

            // WITHOUT DMO ERROR,  HIGH PRIORITY 
            if ((Err & 0x40) != 0)
            {
                if ((Err & 0x02) != 0)
                    ret += "+";
                // Bit 0x40 always yields "T" in this branch, and bits 0x04 to 0x20 are ignored.
                ret += "T";
            }
            else
            {
                if ((Err & 0x02) != 0)
                    ret += "+";
                if ((Err & 0x3C) != 0)
                    ret += fff;
            }
            return ret;
        }
        //===================================================================
        private string DecodeCodeMCC(uint mcc)
        {
            // Codes not in the table map to "-". Each listed ITU mobile country code maps to a
            // two-letter country code.
            string country = "-";
            switch (mcc)
            {
                case 222: country = "it"; break;
                case 232: country = "at"; break;
                case 262: country = "de"; break;
                case 208: country = "fr"; break;
                case 238: country = "dk"; break;
                case 219: country = "hr"; break;
                case 204: country = "nl"; break;
                case 293: country = "si"; break;
                case 206: country = "be"; break;
                case 244: country = "fi"; break;
                case 242: country = "no"; break;
                case 260: country = "pl"; break;
                case 250: country = "ru"; break;
                case 214: country = "es"; break;
                case 240: country = "se"; break;
                case 228: country = "ch"; break;
                case 234: country = "uk"; break;
            }
            return country;
        }

        /// <summary>
        /// Merges the reading's neighbour carriers into a neighbour list kept as text and returns
        /// it re-wrapped. Items are separated by spaces, with a line break after every
        /// NeighListLengh items. For example, old "100 101" with new carriers [101, 102] and a line
        /// length of 2 gives "100 101 \n102 ". If the reading has no neighbours, the result is "",
        /// whatever oldneigh held. Errors also yield "" or a partial string.
        /// </summary>
        private string CalculateNeighList(string oldneigh, TetraInfo tetraInf)
        {
            string retmsg = "";
            List<string> tmp_neigh_list = new List<string>();
            int riga = 0;
            try
            {
                // A text of one character or less is treated as an empty list.
                if (oldneigh.Length > 1)
                {
                    tmp_neigh_list = oldneigh.Split(new[] { ' ', '\n' }).ToList();
                    tmp_neigh_list.RemoveAll(p => p == " ");
                    tmp_neigh_list.RemoveAll(p => p == "");
                }
                riga = 0;
                if (tetraInf.main._nadjCells != 0)
                {

                    for (uint i = 0; i < tetraInf.main._nadjCells; i++)
                    {
                        // Carriers are compared as text against the old tokens, so the old text
                        // must hold plain decimal numbers for duplicates to be found.
                        var currNeigh = tetraInf.neighbours._main_carrier[i].ToString();
                        var result = tmp_neigh_list.Find(item => item == currNeigh);
                        if (result == null)
                        {
                            tmp_neigh_list.Add(currNeigh);
                        }
                    }

                    foreach (string tn in tmp_neigh_list)
                    {
                        retmsg += tn + " ";
                        riga++;
                        // riga counts the items on the current line and restarts at 0 after each
                        // inserted line break.
                        if (riga >= GlobalVar.NeighListLengh)
                        {
                            retmsg += "\n";
                            riga = 0;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return retmsg;
        }
        /// <summary>
        /// Starts a new, empty neighbour list of 32 zero slots for the form, so a newly found
        /// station does not inherit its predecessor's neighbours.
        /// </summary>
        private void RemoveNeighboursGrid(int tformIndex)
        {
            try
            {
                tetraNeighboursManual[tformIndex] = new uint[32]; // derefen sehr wichtig
            }
            catch (SystemException)
            {
            }
        }
        /// <summary>
        /// Sweep counterpart of DataTetraRead, with the same add-or-merge rules. The neighbour list
        /// is kept per receiver index in GlobalVar.tetraNeighboursSweep, and errors are dropped
        /// without logging. It returns 1 when the buffer changed and 0 otherwise.
        /// </summary>
        private int DataTetraReadSweep(int rxIndex, TetraInfo tetraInf, uint FreqFind)
        {
            int searchBufferTetraIdx = 0;
            int ret = 0;

            try
            {
                if (tetraInf.LEV > -200)
                {
                    if (SearchTetraPointTab(tetraInf, out searchBufferTetraIdx, FreqFind))
                    {
                        if (searchBufferTetraIdx < 0) // NOT FIND
                        {
                            RemoveNeighboursGridSweep(rxIndex); //the main frequency in the neighbour list must be clear
                            CounterTetraStation++;  // counter for network ID and  StationID
                            tetraInf.ID = CounterTetraStation;

                            // As in DataTetraRead, only readings with flag bits 0x01 and 0x40 both
                            // clear get a new network number.
                            if (((tetraInf.FLAGS & 0x01) == 0) && ((tetraInf.FLAGS & 0x40) == 0))
                            {
                                CounterTetraNetwork++;  // counter for network ID and  StationID
                                int idx = Array.IndexOf(MainSolution.GlobalVar.FreqTable, FreqFind);
                                if (idx >= 0)
                                {
                                    MainSolution.GlobalVar.NETtable[idx] = CounterTetraNetwork;
                                }
                                tetraInf.NET = CounterTetraNetwork;
                            }
                            MainSolution.GlobalVar.BufferTetraScan.Add(tetraInf); // la tabella inerne dei segnali decodificati
                            ret = 1;
                        }
                        else  // ARFCN FOUND IN SEARCH, ADD NEIGH freq
                        {
                            AddNeighboursGridSweep(rxIndex, tetraInf);
                            uint counter;
                            // Counts neighbours up to the first zero slot. That count becomes
                            // _nadjCells for the stored point.
                            for (counter = 0; counter < MainSolution.GlobalVar.tetraNeighboursSweep[rxIndex].Length; counter++)// the correct allocation of  '_nadjCells' from the current number of adjacent (even if already known adjacent)
                            {
                                if (MainSolution.GlobalVar.tetraNeighboursSweep[rxIndex][counter] == 0)
                                    break;
                            }
                            tetraInf.main._nadjCells = counter;

                            for (int i = 0; i < counter; i++)  // update GlobalVar.BufferTetraScan.Add(TetraInf);
                            {
                                tetraInf.neighbours._main_carrier[i] = MainSolution.GlobalVar.tetraNeighboursSweep[rxIndex][i];
                            }
                            MainSolution.GlobalVar.BufferTetraScan[searchBufferTetraIdx] = tetraInf;
                            ret = 1;
                        }
                    }
                }
            }
            catch (SystemException)
            {
            }
            return ret;
        }
        /// <summary>
        /// Same zero-slot merge as AddNeighboursGrid, but on the per-receiver sweep list.
        /// Duplicates are skipped, and the list is replaced only after a successful merge.
        /// </summary>
        private void AddNeighboursGridSweep(int rxIndex, TetraInfo tf)
        {
            try
            {
                if (tf.main._nadjCells != 0)
                {
                    List<uint> neigh_list = new List<uint>(MainSolution.GlobalVar.tetraNeighboursSweep[rxIndex]);
                    for (int i = 0; i < tf.neighbours._main_carrier.Length; i++)
                    {
                        if (!(neigh_list.Contains(tf.neighbours._main_carrier[i])))  // add new neigh (remove dups)
                        {
                            for (int j = 0; j < tf.neighbours._main_carrier.Length; j++)
                            {
                                if (neigh_list[j] == 0)
                                {
                                    neigh_list[j] = tf.neighbours._main_carrier[i];
                                    break;
                                }
                            }
                        }
                    }
                    MainSolution.GlobalVar.tetraNeighboursSweep[rxIndex] = neigh_list.ToArray();
                }
            }
            catch (SystemException)
            {
            }
        }
        /// <summary>
        /// Gives the receiver a new, empty neighbour list of 32 zero slots, separate from any list
        /// still referenced elsewhere.
        /// </summary>
        private void RemoveNeighboursGridSweep(int rxIndex)
        {
            try
            {
                MainSolution.GlobalVar.tetraNeighboursSweep[rxIndex] = new uint[32]; // derefen sehr wichtig
            }
            catch (SystemException)
            {
            }
        }
        /// <summary>
        /// Resets every power reading to -200 and every error entry to -1 (none). VectorErr must be
        /// at least as long as GlobalPowerValues. In SMS_SWEEP mode, entries left at -200 are
        /// skipped unless the threshold is set below -200.
        /// </summary>
        public void InitGlobalPower()
        {
            if (GlobalPowerValues != null)
            {
                for (int i = 0; i < GlobalPowerValues.Length; i++)
                {
                    GlobalPowerValues[i] = (float)-200;
                    VectorErr[i] = -1; // none
                }
            }
        }
        /// <summary>
        /// Exports the main spectrum plot as an image and returns the bitmap, or null if there is
        /// no main control. The live plotter itself is resized to 1024x768 and switched to print
        /// colours. The finally block always puts back its size, borders, date display and colours
        /// and redraws it, even when saving fails.
        /// </summary>
        public Bitmap GenerateGraphics(string ImgPath, ImageFormat fm)
        {
            Bitmap bitmap = null;
            if (uc_M == null) return bitmap;

            FastPlotter tmpPlotter = new FastPlotter();

            int old_width = uc_M.plotter_scan.Width;
            int old_height = uc_M.plotter_scan.Height;
            PloterColorInfo oldColor = BackupColorInfo(uc_M.plotter_scan);
            bool oldDisplayDateTime = uc_M.plotter_scan.DisplayDateTime;
            int oldLabelBorder = uc_M.plotter_scan.LabelBorder;
            int oldPlotterBorderTop = uc_M.plotter_scan.BorderTop;
            try
            {
                tmpPlotter = uc_M.plotter_scan;
                tmpPlotter.BorderTop = 50;
                tmpPlotter.Width = 1024;
                tmpPlotter.Height = 768;
                tmpPlotter.DisplayDateTime = true;
                tmpPlotter.LabelBorder = 10;
                SetPrintColors(tmpPlotter);
                // The grid is redrawn before capture so that it uses the new size and colours.
                tmpPlotter.RedrawGrid();
                tmpPlotter.Refresh();

                bitmap = new Bitmap(tmpPlotter.Width, tmpPlotter.Height);
                tmpPlotter.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));

                bitmap.Save(ImgPath, fm);
            }
            catch (Exception)
            {
            }
            finally
            {
                uc_M.plotter_scan.BorderTop = oldPlotterBorderTop;
                uc_M.plotter_scan.Width = old_width;
                uc_M.plotter_scan.Height = old_height;
                uc_M.plotter_scan.DisplayDateTime = oldDisplayDateTime;
                uc_M.plotter_scan.LabelBorder = oldLabelBorder;
                RestorePlotterColor(uc_M.plotter_scan, oldColor);
                uc_M.plotter_scan.RedrawGrid();
                uc_M.plotter_scan.Refresh();
            }
            // If an exception occurs after the bitmap is created, the bitmap is still returned
            // even though saving may have failed.
            return bitmap;
        }
        /// <summary>
        /// Exports the polar diagram of the loaded session by drawing a separate plotter that
        /// copies the live one's scale range and data. It returns 0 on success and 1 when there is
        /// no polar control or on any error. A positive dimx sets a square size in pixels.
        /// Otherwise the new plotter's default size is used.
        /// </summary>
        public int GeneratePolarGraphics(string ImgPath, ImageFormat fm, int dimx = -1)
        {

            if (uc_P == null) return 1;
            try
            {
                uc_P.LoadPolarSession(GlobalVar.IDloadSessione); // the open session's diagram, also before its tab was shown
                int oldPlotterBorderTop = uc_P.polarPlot.BorderTop;
                int old_width = uc_P.polarPlot.Width;
                int old_height = uc_P.polarPlot.Height;
                PloterColorInfo oldColor = BackupColorInfo(uc_P.polarPlot);

                EvrivexPolarPlot tmpPlotter = new EvrivexPolarPlot();
                if (dimx > 0)
                {
                    tmpPlotter.Width = dimx;
                    tmpPlotter.Height = dimx;
                }
                tmpPlotter.BorderTop = 20;
                uc_P.InitPlotDeg(ref tmpPlotter);
                tmpPlotter.RelativeGraph = uc_P.polarPlot.RelativeGraph;
                tmpPlotter.Start_dB = uc_P.polarPlot.Start_dB;
                tmpPlotter.Stop_dB = uc_P.polarPlot.Stop_dB;

                // The data matrix is cloned, so drawing the export copy cannot change the live
                // plot's data.
                tmpPlotter.VectorDBmulti = (double[,])uc_P.polarPlot.VectorDBmulti.Clone();

                SetPrintColors(tmpPlotter);
                tmpPlotter.Refresh();
                Bitmap bitmap;
                if (dimx > 0)
                {
                    bitmap = new Bitmap(dimx, dimx);
                }
                else
                {
                    bitmap = new Bitmap(tmpPlotter.Width, tmpPlotter.Height);
                }
                tmpPlotter.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                using (System.IO.FileStream fs = System.IO.File.Create(ImgPath)) bitmap.Save(fs, fm); // through a stream, so the '\' path also holds under Mono
                // The bitmap and the temporary plotter are disposed here only on the success path.
                bitmap.Dispose();
                tmpPlotter.Dispose();

                uc_P.polarPlot.BorderTop = oldPlotterBorderTop;
                uc_P.polarPlot.Width = old_width;
                uc_P.polarPlot.Height = old_height;
                RestorePlotterColor(uc_P.polarPlot, oldColor);
                uc_P.polarPlot.Refresh();
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }
        /// <summary>
        /// Saves the polar plot's colours. Unlike the FastPlotter overload, there is no data colour
        /// to keep.
        /// </summary>
        private PloterColorInfo BackupColorInfo(EvrivexPolarPlot plotter)
        {
            return new PloterColorInfo
            {
                BkgColor = plotter.BackColor,
                GridColor = plotter.GridColor,
                RefLineColor = plotter.colorLabel,
                NoteColor = plotter.NoteColor
            };
        }
        /// <summary>
        /// Saves the spectrum plotter's colours, including the trace colour, so that
        /// RestorePlotterColor can undo SetPrintColors.
        /// </summary>
        private PloterColorInfo BackupColorInfo(FastPlotter plotter)
        {
            return new PloterColorInfo
            {
                BkgColor = plotter.BkgColor,
                GridColor = plotter.GridColor,
                RefLineColor = plotter.RefLineColor,
                NoteColor = plotter.NoteColor,
                DataDrawColor1 = plotter.DataDrawColor
            };
        }
        /// <summary>
        /// Print scheme for images: a white background, gray grid and reference line, black notes
        /// and a blue trace.
        /// </summary>
        private void SetPrintColors(FastPlotter plotter)
        {
            plotter.BkgColor = Color.White;
            plotter.GridColor = Color.Gray;
            plotter.RefLineColor = Color.Gray;
            plotter.NoteColor = Color.Black;
            plotter.DataDrawColor = Color.Blue;
        }
        private void SetPrintColors(EvrivexPolarPlot plotter)
        {
            plotter.BackColor = Color.White;
            plotter.GridColor = Color.Black;
            plotter.colorLabel = Color.Black;
            plotter.NoteColor = Color.Black;
        }
        /// <summary>
        /// Restores exactly the five colours that the FastPlotter BackupColorInfo saved.
        /// </summary>
        private void RestorePlotterColor(FastPlotter plotter, PloterColorInfo info)
        {
            plotter.BkgColor = info.BkgColor;
            plotter.GridColor = info.GridColor;
            plotter.RefLineColor = info.RefLineColor;
            plotter.NoteColor = info.NoteColor;

            plotter.DataDrawColor = info.DataDrawColor1;

        }
        private void RestorePlotterColor(EvrivexPolarPlot plotter, PloterColorInfo info)
        {
            plotter.BackColor = info.BkgColor;
            plotter.GridColor = info.GridColor;
            plotter.colorLabel = info.RefLineColor;
            plotter.NoteColor = info.NoteColor;
        }
        /// <summary>
        /// Fills the per-zoom-level labels and point spans. Level j uses the span divided by
        /// 2^(n-1-j), so the last level covers the whole span. With span 1,000,000 and four levels,
        /// j=0 gives "12.5kHz/div" and 125000, and j=3 gives "100kHz/div" and 1000000.
        /// </summary>
        public void ChangePlotParamsZoom()
        {
            for (int j = 0; j < MainSolution.GlobalVar.PointDivLabel.Length; j++)
            {
                MainSolution.GlobalVar.PointDivLabel[j] = (MainSolution.GlobalVar.GloabalSpan.UiVal * 0.0001 / (Math.Pow(2, (MainSolution.GlobalVar.PointDivLabel.Length - 1) - j))).ToString("0.##") + "kHz/div";
                MainSolution.GlobalVar.PointDivSpan[j] = (int)(MainSolution.GlobalVar.GloabalSpan.UiVal / (Math.Pow(2, (MainSolution.GlobalVar.PointDivLabel.Length - 1) - j)));
            }

        }
        /// <summary>
        /// Maps a frequency to a point index by linear interpolation. Any setting but the last
        /// entry of PointDiv uses the zoom range, and the last entry uses the full start-stop
        /// range. For example, a range of 400 to 401 with freq 400.25 and 1024 points gives 256.
        /// The result is truncated, and it is 0 on error.
        /// </summary>
        public int FindIdxMk(double freq)
        {
            int x = 0;
            try
            {
                if (MainSolution.GlobalVar.SpectrumPoint.UiVal < MainSolution.GlobalVar.PointDiv.Length - 1)
                {
                    x = (int)((freq - MainSolution.GlobalVar.StartFreqZoom) / (MainSolution.GlobalVar.StopFreqZoom - MainSolution.GlobalVar.StartFreqZoom) * MainSolution.GlobalVar.PointDiv[MainSolution.GlobalVar.SpectrumPoint.UiVal]);
                }
                else
                {
                    x = (int)((freq - MainSolution.GlobalVar.StartFrequency.UiVal) /
                    (MainSolution.GlobalVar.StopFrequency.UiVal - MainSolution.GlobalVar.StartFrequency.UiVal) * MainSolution.GlobalVar.PointDiv[MainSolution.GlobalVar.SpectrumPoint.UiVal]);
                }
            }
            catch (SystemException sysex)
            {
                string a = sysex.Message;
            }
            return x;
        }
        /// <summary>
        /// Stores the number found in txt as the tuning frequency of sub-receiver idx. Text with no
        /// number leaves the value as it was.
        /// </summary>
        public void GetFreqSubReceiver(string txt, int idx)
        {
            string numvalue;

            if (GlobalVar.ExtractNumFromString(txt, out numvalue))
            {
                try
                {
                    double tmpDouble = Convert.ToDouble(numvalue);

                    double.TryParse(tmpDouble.ToString(), out tmpDouble);
                    MainSolution.GlobalVar.SubReciverUi.tuningFreq[idx] = tmpDouble;
                }
                catch (Exception ex)
                {
                    string a = ex.Message;
                }
            }
        }
        /// <summary>
        /// Restores a saved span and centre, but only in acquisition mode 0 and only for a positive
        /// span. The span is applied before the centre so that the centre is applied last, over the
        /// restored span.
        /// </summary>
        public void ReloadOldSet(int OriginalSpan, double OriginalFreq)
        {
            try
            {
                if (MainSolution.GlobalVar.dllAcquisitionMode.UiVal == 0)
                {
                    if (OriginalSpan > 0)
                    {
                        ChangeSpanForm(OriginalSpan.ToString());
                        if (MainSolution.GlobalVar.EnableManualTetraDecoder)
                        {
                            RefreshTetraInfoPlot();
                        }

                        // Four decimals are kept, so the centre passes through the same text
                        // parsing as user input.
                        string TmpFreq = OriginalFreq.ToString("##0.0000");
                        ChangeCenterFreqForm(ref TmpFreq);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Parses a centre frequency from text and applies it. It returns 1 on success and -1 when
        /// txt has no number or the change fails. txt may come back rewritten when channel snapping
        /// moved the centre.
        /// </summary>
        public int ChangeCenterFreqForm(ref string txt)
        {
            int ret = 0;
            string numvalue;

            if (GlobalVar.ExtractNumFromString(txt, out numvalue))
            {
                try
                {
                    double tmpDouble = Convert.ToDouble(numvalue);

                    double.TryParse(tmpDouble.ToString(), out tmpDouble);
                    int res = ChangeCenterFreq(tmpDouble, ref txt);
                    // markers keep their point index: their frequency follows the new span (as in SetNewManualTetra)
                    for (int i = 0; i < GlobalVar.MARKER_PER_TRACE; i++)
                        GlobalVar.markers[i].AbscissaValue = GlobalVar.StartFrequency.UiVal + GlobalVar.markers[i].FreqOCTAIdx.UiVal * (GlobalVar.StopFrequency.UiVal - GlobalVar.StartFrequency.UiVal) / GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal];
                    ret = res < 0 ? -1 : 1;   // a centre that could not be applied is reported
                }
                catch (Exception ex)
                {
                    string c = ex.Message;
                    ret = -1;
                }
            }
            else ret = -1;
            return ret;
        }
        /// <summary>
        /// Applies a centre frequency. It sets the manual centre, checks it, derives start and
        /// stop, then rebuilds the sweep table and redraws the plot controls. It returns 0, or -1
        /// on error.
        /// </summary>
        private int ChangeCenterFreq(double val, ref string txt)
        {
            int ret = 0;
            try
            {
                MainSolution.GlobalVar.CenterFreqManual.UiVal = val;
                MainSolution.GlobalVar.CheckCenterManualFrequency();
                MainSolution.GlobalVar.CheckStartStop_daCenter();

                // Only with a 25 kHz filter step is the centre mapped through the channel raster,
                // which may move it to the nearest valid channel.
                if (MainSolution.GlobalVar.FilterBwPresetStep[MainSolution.GlobalVar.BwFilterIdx.UiVal] == 25000)  // only 25kHz recalc CH
                {
                    MainSolution.GlobalVar.ConvertCh_to_Freq(0);

                    //ADJ CH UI LIMIT IF OUT(FIND THE NEAREST CH DEPEND  FROM  CENTER FREQUENCY)
                    if (MainSolution.GlobalVar.CenterFreqManual.UiVal != val)
                        txt = MainSolution.GlobalVar.FormatCenterFreq(MainSolution.GlobalVar.CenterFreqManual.UiVal);

                    if (uc_S != null)
                    {
                        // The channel box is written only when it differs, which avoids setting an
                        // unchanged value.
                        if (uc_S.numCH.Value != MainSolution.GlobalVar.TetraChannel.UiVal)
                        {
                            uc_S.numCH.Value = MainSolution.GlobalVar.TetraChannel.UiVal;
                        }
                    }
                }

                // The sweep table is rebuilt after start and stop are final, because it follows
                // the new range.
                MainSolution.GlobalVar.SetNewSweepTable();

                if (uc_M != null)
                {
                    updatePlotlbl = true;
                    uc_M.InitPlotCb(false);
                }
                if (uc_A != null)
                {
                    updatePlotlbl_A = true;
                    uc_A.InitPlotCb(false, true);
                }
            }
            catch (Exception ex)
            {
                string c = ex.Message;
                ret = -1;
            }
            return ret;
        }
        /// <summary>
        /// Selects the filter bandwidth preset idx, flags the CP table for refresh and rebuilds
        /// start, stop and the sweep table. It returns 0, or -1 on error, for example when idx is
        /// outside FilterBwPresetStep.
        /// </summary>
        public int ChangeCPbwForm(int idx)
        {
            int ret = 0;
            try
            {
                MainSolution.GlobalVar.BwFilterIdx.UiVal = idx;
                MainSolution.GlobalVar.RefrechCPtable = true;
                MainSolution.GlobalVar.CheckStartStop_daCenter();

                MainSolution.GlobalVar.SetNewSweepTable();

                // Without the settings control there is nothing to show or hide.
                if (uc_S != null)
                {
                    // The channel number controls apply only to the 25 kHz raster, so they are
                    // hidden for every other step.
                    if (MainSolution.GlobalVar.FilterBwPresetStep[MainSolution.GlobalVar.BwFilterIdx.UiVal] == 25000)
                    {
                        uc_S.lblchannel.Visible = true;
                        uc_S.numCH.Visible = true;
                        uc_S.checFreqCorr.Visible = true;
                        uc_S.btnCF.Visible = true;
                    }
                    else
                    {
                        uc_S.lblchannel.Visible = false;
                        uc_S.numCH.Visible = false;
                        uc_S.checFreqCorr.Visible = false;
                        uc_S.btnCF.Visible = false;
                    }
                }

                ResizePANpanel();
                if (uc_M != null)
                {
                    updatePlotlbl = true;
                }
                if (uc_A != null)
                {
                    updatePlotlbl_A = true;
                }
            }
            catch (Exception ex)
            {
                string c = ex.Message;
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Sets the span from text and reapplies everything that depends on it: the span list
        /// index, start and stop, the sweep table, the receiver's span, the zoom window, the marker
        /// frequencies and the plot layout. It returns 0, or -1 when txt has no number or on error.
        /// The value is truncated to an integer, so "12500.7" becomes 12500.
        /// </summary>
        public int ChangeSpanForm(string txt)
        {
            int ret = 0;
            string numvalue;

            if (GlobalVar.ExtractNumFromString(txt, out numvalue))
            {
                try
                {
                    double val = Convert.ToDouble(numvalue);

                    MainSolution.GlobalVar.GloabalSpan.UiVal = (int)val;
                    FoundSpanListIdx();
                    MainSolution.GlobalVar.CheckStartStop_daCenter();

                    MainSolution.GlobalVar.SetNewSweepTable();

                    if (uc_M != null)
                    {
                        updatePlotlbl = true;
                    }
                    if (uc_A != null)
                    {
                        updatePlotlbl_A = true;
                    }
                    MainSolution.GlobalVar.CheckSpanDLL();
                    // The zoom window must be recomputed after start and stop are updated, because
                    // it is derived from StartFrequency.
                    RecalcZoomStartStop();
                    // markers keep their point index: their frequency follows the new span (as in SetNewManualTetra)
                    for (int i = 0; i < GlobalVar.MARKER_PER_TRACE; i++)
                        GlobalVar.markers[i].AbscissaValue = GlobalVar.StartFrequency.UiVal + GlobalVar.markers[i].FreqOCTAIdx.UiVal * (GlobalVar.StopFrequency.UiVal - GlobalVar.StartFrequency.UiVal) / GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal];
                    ResizePANpanel();
                }
                catch (Exception ex)
                {
                    string c = ex.Message;
                    ret = -1;
                }
            }
            else ret = -1;
            return ret;
        }

        /// <summary>
        /// Reinitialises the main plot with its layout, if the control exists.
        /// </summary>
        private void ResizePANpanel()
        {
            if (uc_M != null)
                uc_M.InitPlotCb(true);
        }
        /// <summary>
        /// Recomputes the zoom frequency window around CwStopPointIdx, for every point setting
        /// except the last entry of PointDiv. The stop index is mapped onto a 0 to 2048 scale and a
        /// window of PointDiv[current] points is centred there, clamped at 0 and at PointDiv[3].
        /// Errors leave the previous window in place.
        /// </summary>
        private void RecalcZoomStartStop()
        {
            try
            {
                if (MainSolution.GlobalVar.SpectrumPoint.UiVal < MainSolution.GlobalVar.PointDiv.Length - 1)
                {
                    int Var_PointDiv_Idx_Max;
                    int Var_PointDiv_Idx_Min;
                    // Example: with SweepPointN 1000 and CwStopPointIdx 500, the centre is
                    // (1000-500)*2048/1000 = 1024. A 512-point window then spans 768 to 1280.
                    int CenterFreqCalc = (MainSolution.GlobalVar.SweepPointN.UiVal - CwStopPointIdx.UiVal) * 2048 / MainSolution.GlobalVar.SweepPointN.UiVal;

                    if ((CenterFreqCalc > (MainSolution.GlobalVar.PointDiv[MainSolution.GlobalVar.SpectrumPoint.UiVal] / 2)))
                    {
                        Var_PointDiv_Idx_Min = CenterFreqCalc - (MainSolution.GlobalVar.PointDiv[MainSolution.GlobalVar.SpectrumPoint.UiVal] / 2);
                        Var_PointDiv_Idx_Max = CenterFreqCalc + (MainSolution.GlobalVar.PointDiv[MainSolution.GlobalVar.SpectrumPoint.UiVal] / 2);
                        if (Var_PointDiv_Idx_Max >= MainSolution.GlobalVar.PointDiv[3])
                        {
                            Var_PointDiv_Idx_Max = MainSolution.GlobalVar.PointDiv[3];
                            Var_PointDiv_Idx_Min = MainSolution.GlobalVar.PointDiv[3] - MainSolution.GlobalVar.PointDiv[MainSolution.GlobalVar.SpectrumPoint.UiVal];
                        }
                    }
                    else
                    {
                        Var_PointDiv_Idx_Min = 0;
                        Var_PointDiv_Idx_Max = MainSolution.GlobalVar.PointDiv[MainSolution.GlobalVar.SpectrumPoint.UiVal];
                    }

                    // The span in Hz per point of PointDiv[3], multiplied by 0.000001 below, gives
                    // the step in StartFrequency's units. For example, a span of 2,048,000 over
                    // 2048 points is 1000 per point, or 0.001 per point.
                    double mhz_div = (double)MainSolution.GlobalVar.GloabalSpan.UiVal / MainSolution.GlobalVar.PointDiv[3];
                    MainSolution.GlobalVar.StartFreqZoom = (MainSolution.GlobalVar.StartFrequency.UiVal +
                                    (Var_PointDiv_Idx_Min * (mhz_div * 0.000001)));

                    MainSolution.GlobalVar.StopFreqZoom = (MainSolution.GlobalVar.StartFrequency.UiVal +
                                    (Var_PointDiv_Idx_Max * (mhz_div * 0.000001)));
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Sets dBPerDivIdx to the first exact match of dBPerDiv in dBPerDiv_list and returns true.
        /// It returns false and leaves the index unchanged when the value is not in the list.
        /// </summary>
        private bool SearchInDBPerDivArray(double dBPerDiv)
        {
            double[] tmpArray = GlobalVar.dBPerDiv_list;
            for (int i = 0; i < tmpArray.Length; i++)
            {
                if (dBPerDiv == tmpArray[i])
                {
                    MainSolution.GlobalVar.dBPerDivIdx.UiVal = i;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Plots are redrawn only when the requested dB/div is one of the listed values. Any other
        /// value is ignored.
        /// </summary>
        public void SetDbDivPlotter(double ppd)
        {
            if (SearchInDBPerDivArray(ppd))
            {
                if (uc_M != null)
                    uc_M.InitPlotCb(false);
                if (uc_A != null)
                {
                    uc_A.InitPlotCb(false, false);
                    uc_A.InitPlotHystoryCb();
                }
            }
        }

        /// <summary>
        /// Switches culture off while the window is minimised and back to en-US otherwise. It
        /// enforces a minimum size of 1070x850 by resetting Size, which raises this handler again.
        /// The plot is relaid out only once both minimums hold.
        /// </summary>
        private void fMain_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                ResetEnUsCulture();
            }
            else
            {
                SetEnUsCulture();

                if (Size.Width >= 1070)
                {
                    if (Size.Height >= 850)
                    {
                        ResizePANpanel();
                    }
                    else
                        Size = new Size(Size.Width, 850);
                }
                else
                    Size = new Size(1070, Size.Height);
            }
            // The maximised flag is updated on every resize, including the ones the size minimums
            // cause.
            if (WindowState == System.Windows.Forms.FormWindowState.Maximized)
            {
                MainSolution.GlobalVar.fMainMaximized = true;
            }
            else
            {
                MainSolution.GlobalVar.fMainMaximized = false;
            }
        }

        //==============================

        public void SetRefLev(int lev)
        {
            // Stores the reference level and redraws both plots without a layout change.
            MainSolution.GlobalVar.RefLevel.UiVal = lev;
            if (uc_M != null) uc_M.InitPlotCb(false);
            if (uc_A != null) uc_A.InitPlotCb(false, false);

        }
        public void SetNDiv(int pos)
        {
            // Stores the number of horizontal divisions, updates the division label for the
            // current span, redraws both plots and relays out the main panel.
            MainSolution.GlobalVar.NDivX.UiVal = pos;
            if (uc_M != null) uc_M.SetLblDivCb(MainSolution.GlobalVar.GloabalSpan.UiVal, MainSolution.GlobalVar.NDivX.UiVal);
            if (uc_M != null) uc_M.InitPlotCb(false);
            if (uc_A != null) uc_A.InitPlotCb(false, false);
            ResizePANpanel();
        }
        public void SetNDivY(int pos)
        {
            // Stores the number of vertical divisions and reinitialises both plots with their
            // layout.
            MainSolution.GlobalVar.NDivY.UiVal = pos;
            if (uc_M != null) uc_M.InitPlotCb(true);
            if (uc_A != null) uc_A.InitPlotCb(true, true);

        }
        public void SetSPC_WTF(int val)
        {
            // Only stores the percentage. No plot is redrawn here.
            MainSolution.GlobalVar.PlotPercentuale.UiVal = val;
        }
        public void SetCPmodeView(int val)
        {
            // The integer is cast to CP_View without a range check, so the caller must pass a
            // defined view value.
            MainSolution.GlobalVar.CP_ModeView = (CP_View)val;
            if (uc_M != null) uc_M.InitPlotCb(false);
            if (uc_A != null) uc_A.InitPlotCb(false, false);

        }
    }
}
