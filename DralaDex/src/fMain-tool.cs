/*
 * Moves front-end hardware settings between the device, recorded files and the shared
 * GlobalVar.FrontendWork table. The CmdGetFile methods unpack settings fetched through the VNA
 * library command, and ConvertHwConfigsForPlay writes them into that table. At start-up,
 * InitializeFrontEndTableValues fills the same table from an EEPROM block sized by
 * CalculateEEpromBytes. SendI2Ccommands folds the table's enable flags into one I2C command per
 * control byte, writes only those whose bytes differ from the cached frontEndCommands list, then
 * recomputes the frequency and level offsets. frontEndCommands is the state kept between calls
 * that lets later sends skip unchanged writes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MainSolution;
using PNA4500DllInterface;

namespace DralaDex
{
    public partial class fMain : Form
    {
        /// <summary>
        /// Convert Hardware Configs fo play mode
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int ConvertHwConfigsForPlay(int[] data)
        {
            // Returns 0 on success and -1 if any step throws, for example when data holds fewer
            // than five values and an index read fails.
            int ret = 0;
            try
            {
                double freq_value = 0;
                double level_value = 0;
                // data[0] is the front-end index and data[1] the oscillator frequency in Hz;
                // data[2] to data[4] are levels stored in tenths, so a stored 125 becomes 12.5.
                GlobalVar.FrontendIdx = data[0];

                freq_value = data[1];
                level_value = (((double)data[2]) / 10);
                //update freq and level UI value
                switch ((oscIndex)GlobalVar.EncodeXoscilltor())
                {
                    case oscIndex.RF_OSCILLATOR_TYPE_SAW_OSC:                        
                        // FormatFromHz turns the Hz value into the unit the entry displays in, so
                        // the stored Value stays consistent with its Unit.
                        GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.SawFrequency].Value = GlobalVar.FormatFromHz(freq_value, GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.SawFrequency].Unit);
                        GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.SawLevel].Value = level_value;
                        break;

                    case oscIndex.RF_OSCILLATOR_TYPE_LOW_NOISE_SAW_OSC:
                        GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.LowNoiseSawFrequency].Value = GlobalVar.FormatFromHz(freq_value, GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.LowNoiseSawFrequency].Unit);
                        GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.LowNoiseSawLevel].Value = level_value;
                        break;
                
                    case oscIndex.RF_OSCILLATOR_TYPE_VCXO:                
                        GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.OCXOFrequency].Value = GlobalVar.FormatFromHz(freq_value, GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.OCXOFrequency].Unit);
                        GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.OCXOLevel].Value = level_value;
                        break;
                }

                GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.IF1AtIF2Input].Value = (((double)data[3]) / 10);
                GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.MainAmplifier].Value = (((double)data[4]) / 10);
                // Runs after FrontendIdx has been set from data[0], so the preamplifier state is
                // decoded for the front end just loaded.
                GlobalVar.DecodePreamplifer(GlobalVar.FrontendIdx);
            }
            catch (Exception)
            {

                ret = -1;
            }
            
            return ret;
        }

        private int CmdGetFileCenterFrequencyAndSpan(ref UInt64 centerFreq, ref  Int32 max_spanFreq   )
        {
            int ret = 0;
            // The reply is read as an 8-byte centre frequency followed by a 4-byte maximum span.
            Byte[] writeArray = new byte[12];
            int writeCount = writeArray.Length;
            int offset = 0;
            
            ret = PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_WAV_FILE_INFO, ref writeArray, ref writeCount);
            // Only a reply longer than 12 bytes is unpacked. Otherwise centerFreq is set to 0 and
            // max_spanFreq keeps its incoming value. In both cases the library's return code is
            // passed back unchanged.
            if (ret >= 0 && writeCount > 12)
            {
                UInt64 u64Val = BitConverter.ToUInt64(writeArray, offset);
                centerFreq = u64Val;
                offset += 8;   //8 byte offset per data fiels -- UInt64
                Int32 i32Val = BitConverter.ToInt32(writeArray, offset);
                max_spanFreq = i32Val;
                offset += 4;   //4 byte offset per data fiels -- Int32
            }
            else
                centerFreq = 0;
            return ret;
        }

        private int CmdGetFileHwConfigurations(ref UInt64 centerFreq, ref  Int32 max_spanFreq, ref Int32 spanFreq)
        {
            int ret = -1;
            // The record is a fixed 48-byte layout: 8-byte centre frequency, 4-byte maximum span,
            // 4-byte span, then the eight Int32 settings of ConvertHwConfigsForRec, the front-end
            // index first. A reply of any other length is ignored and -1 is returned.
            Byte[] writeArray = new byte[48];
            int writeCount = writeArray.Length;
            int offset = 0;
            Array.Clear(writeArray, 0, writeArray.Length);
            Int32[] data = null;
            
            ret = PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_WAV_FILE_INFO, ref writeArray, ref writeCount);
            if (ret >= 0 && writeCount == writeArray.Length)
            {
                UInt64 u64Val = BitConverter.ToUInt64(writeArray, offset);
                centerFreq = u64Val;
                offset += 8;   //8 byte offset per data fiels -- UInt64
                Int32 i32Val = BitConverter.ToInt32(writeArray, offset);
                max_spanFreq = i32Val;
                offset += 4;   //4 byte offset per data fiels -- Int32
                i32Val = BitConverter.ToInt32(writeArray, offset);
                spanFreq = i32Val;
                offset += 4;  //4 byte offset per data fiels -- Int32
                // The offset is not advanced here, so the same front-end index also becomes
                // data[0] below, and ConvertHwConfigsForPlay sets FrontendIdx from it again.
                GlobalVar.FrontendIdx = BitConverter.ToInt32(writeArray, offset);
                // The settings start at the front-end index, as ConvertHwConfigsForRec wrote them:
                // with a 48-byte reply and offset 16, (48 - 16) / 4 = 8 values, enough for the
                // five indices that ConvertHwConfigsForPlay reads.
                data = new Int32[(writeCount - offset) / 4];

                int idx = 0;
                while (offset < writeCount)
                {
                    data[idx] = BitConverter.ToInt32(writeArray, offset);
                    offset += 4;  //4 byte offset per data fiels -- Int32
                    idx++;
                }
                // When the reply is unpacked, the method's result is whatever
                // ConvertHwConfigsForPlay returns, 0 or -1.
                ret = ConvertHwConfigsForPlay(data);
            }
            
            return ret;
        }

        private int CmdExtIOServiceMode(bool flag)
        {
	        // Without hardware (GlobalVar.UseHW false), nothing is sent and 0 is returned.
	        int ret = 0;
	        Byte[] writeArray = new byte[1];
	        int writeCount = 0;
	        int index = 0;

	        Array.Clear(writeArray, 0, writeArray.Length);
	        if (GlobalVar.UseHW)  
	        {
		        // The single payload byte is 0x01 to switch the firmware service mode on and 0x00
		        // to return to normal operation.
		        writeArray[index] = flag ? (byte)0x01 : (byte)0x00;
		        writeCount += 1; 

		        string msg = "";
		        // index goes in as 0 and is passed by reference as the count. After the call it
		        // must equal the one byte prepared; otherwise the call counts as failed with -1,
		        // even though the library returned 0.
		        ret = PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_SET_EXTIO_SERVICE, ref writeArray, ref index); 
		        if (ret == 0)
		        {
			        if (index != writeCount)
			        {
				        ret = -1;
				        msg = "CmdExtIOServiceMode() error: data must be " + writeCount.ToString() + " bytes length";
				        PrintDebug(msg);
				        return ret;
			        }

                    if (flag) 
                        msg = "CmdExtIOServiceMode() fw service ON ";
                    else 
                        msg = "CmdExtIOServiceMode() fw service OFF (fw normal)";
                    PrintDebug(msg);
                }
		        else
		        {
			        // A non-zero library result is only logged and is returned to the caller as it
			        // is.
			        msg = "CmdExtIOServiceMode() failed: unknown error on dll";
			        PrintDebug(msg);
		        }
	        }
	        return ret;
        }

        private bool Calibrate(ref double ofsFrequencies, ref double ofsLevels)
        {
            // Nothing in the method sets ret to false, so it returns true in every case; the
            // results come back through the two ref parameters.
            bool ret = true;
            double compLevel = 0;
            double ofsLevIF1 = 0;
            double ofsF0 = 0;
            // Walks every front-end entry in index order. Only entries enabled for calibration
            // (HwVal 0x01) contribute. When several oscillators are enabled, the last one in index
            // order sets ofsF0, ofsLevIF1 and the ppmDecoder state.
            for(int i = 0; i < GlobalVar.FrontendWork.frontEndInfo.Count; i++)
	        {
                if (GlobalVar.FrontendWork.enCalibration[i].HwVal == 0x01)
                {
                    switch ((FrontEndIndex)i)
                    {
                        // The three calibration-level cases put the entry value into ofsF0, which
                        // ends up in ofsFrequencies. Only the OXCO variant turns ppmDecoder on.
                        case FrontEndIndex.SawCalibrationLevel:
                            ofsF0 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            ppmDecoder.Enabled = false;
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;

                        case FrontEndIndex.LowNoiseSawCalibrationLevel:
                            ofsF0 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            ppmDecoder.Enabled = false;
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;

			            case FrontEndIndex.OxcoCalibrationLevel:
				            ofsF0 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
                            ppmDecoder.Enabled = true;
                            GlobalVar.CenterFreqManual.HwVal = 0;
				            break;

			            // The three frequency-offset cases put their value into ofsLevIF1, which
			            // is added to the level result, not to the frequency.
			            case FrontEndIndex.SawFrequOffset:
                            ofsLevIF1 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
				            ppmDecoder.Enabled = false;
				            break;

			            case FrontEndIndex.LowNoiseSawFrequOffset:
                            ofsLevIF1 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
				            ppmDecoder.Enabled = false;
				            break;

			            case FrontEndIndex.OxcoFrequOffset:
                            ofsLevIF1 = GlobalVar.FrontendWork.frontEndInfo[i].Value;
				            ppmDecoder.Enabled = true;
				            break;

			            // Enabled IF1, attenuator and main amplifier entries accumulate into
			            // compLevel.
			            case FrontEndIndex.IF1at622:
				            compLevel += GlobalVar.FrontendWork.frontEndInfo[i].Value;
				            break;

			            case FrontEndIndex.Attenuator:  
				            compLevel += GlobalVar.FrontendWork.frontEndInfo[i].Value;
				            break;

			            case FrontEndIndex.MainAmplifierLevel:
				            compLevel += GlobalVar.FrontendWork.frontEndInfo[i].Value;
				            break;
                    }
                }
                else
                {
                    // Reaching any oscillator calibration-level entry clears
                    // CenterFreqManual.HwVal whether or not it is enabled. The loop therefore
                    // leaves it 0 once those indices have been walked.
                    switch ((FrontEndIndex)i)
                    {
                        case FrontEndIndex.SawCalibrationLevel:
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;

                        case FrontEndIndex.LowNoiseSawCalibrationLevel:
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;

                        case FrontEndIndex.OxcoCalibrationLevel:
                            GlobalVar.CenterFreqManual.HwVal = 0;
                            break;
                    }
                }
	        }
	        ofsFrequencies = ofsF0;
	        // Example: IF1at622 = 2.5, Attenuator = -10 and MainAmplifierLevel = 20 give compLevel
	        // 12.5; with an enabled SawFrequOffset of 1.5, ofsLevels is 14. With nothing enabled,
	        // both outputs are 0.
	        ofsLevels = compLevel + ofsLevIF1;	        
	        return ret;
        }

        private int CalculateEEpromBytes()
        {
            // Sums the eelen of each defaultFrontEndTable entry that has EEPROM settings. The
            // total sizes the read buffer in InitializeFrontEndTableValues and is 0 for an empty
            // table.
            int ret = 0;

            // get EEPROM display values
            foreach (FrontEndObj obj in defaultFrontEndTable)
            {
                if (obj.eesettings != null)
                {
                    ret += obj.eesettings.eelen;
                }
            }
            return ret;
        }

        private int InitializeFrontEndTableValues()
        {
            int ret;
            // The buffer size comes from defaultFrontEndTable, while the loop below walks
            // GlobalVar.FrontendWork.frontEndInfo. For pos to stay aligned, both tables must list
            // the same EEPROM entries with the same eelen in the same order.
            int EEPromLen = CalculateEEpromBytes();
            Byte[] readArray = new byte[EEPromLen];
            ushort readLength = (ushort)readArray.Length;
            int pos = 0;

            ret = CmdReadDataToEEprom(16, 81, 0x1, (ushort)(16416), ref readLength, ref readArray);
            PrintMainDebug("Initialize front end in normal mode, read EEPROM values", ret, false);
            // A negative read result is returned at once, before any table value is changed.
            if (ret < 0)
                return ret;
            // update values
            for (int i = 0; i < GlobalVar.FrontendWork.frontEndInfo.Count; i++)
            {
                // Stops once the packed bytes are used up, so later entries keep their current
                // values.
                if (pos >= readArray.Length)
                    break;
                // Entries without EEPROM settings take no bytes and do not advance pos.
                if (GlobalVar.FrontendWork.frontEndInfo[i].eesettings == null)
                    continue;
                if (GlobalVar.FrontendWork.frontEndInfo[i].IsFrequencyType)
                {
                    // Frequency entries are stored as a 32-bit integer in Hz; four bytes are read
                    // at pos, then pos advances by the entry's eelen. For the clock entry, the
                    // table value is not set; instead the ClockFrequency field gets val +
                    // 122880000, so a stored 1500 gives 122881500.
                    Int32 val = BitConverter.ToInt32(readArray, pos);

                    if (i == (int)FrontEndIndex.SawCalibrationFrequency)
                    {
                        // The SAW calibration frequency also sets the clock-frequency entry to the
                        // stored frequency plus the IF2 calibration frequency, both converted into
                        // the clock entry's unit. For example, 100000 Hz plus 20000 Hz shown in Hz
                        // gives 120000.
                        double it = GlobalVar.FormatToHz(GlobalVar.CalibrationIf2Frequency.Value, GlobalVar.CalibrationIf2Frequency.Unit);
                        GlobalVar.FrontendWork.frontEndInfo[i].Value = GlobalVar.FormatFromHz(val, GlobalVar.FrontendWork.frontEndInfo[i].Unit);
                        // update saw central frequency
                        GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.ClockFrequency].Value = GlobalVar.FormatFromHz(val, GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.ClockFrequency].Unit)
                            + GlobalVar.FormatFromHz(it, GlobalVar.FrontendWork.frontEndInfo[(int)FrontEndIndex.ClockFrequency].Unit);
                        
                    }
                    else if (i == (int)FrontEndIndex.ClockFrequency)
                    {
                        // convert EEPROM offset value to frequency
                        ClockFrequency = val + 122880000;
                    }                        
                    else
                    {
                        GlobalVar.FrontendWork.frontEndInfo[i].Value = GlobalVar.FormatFromHz(val, GlobalVar.FrontendWork.frontEndInfo[i].Unit);
                    }                       

                    // shift read position pointer
                    pos += GlobalVar.FrontendWork.frontEndInfo[i].eesettings.eelen;
                }
                else if (GlobalVar.FrontendWork.frontEndInfo[i].IsAmplitudeType)
                {
                    // Amplitude entries are stored as a 4-byte float, and a NaN read is stored as
                    // 0. Entries that are neither frequency nor amplitude are reset to 0 but still
                    // consume their eelen bytes.
                    float val = BitConverter.ToSingle(readArray, pos);
                    // update values
                    GlobalVar.FrontendWork.frontEndInfo[i].Value = float.IsNaN(val) ? 0 : val;

                    // shift read position pointer
                    pos += GlobalVar.FrontendWork.frontEndInfo[i].eesettings.eelen;
                }
                else
                {
                    // switch, logical
                    GlobalVar.FrontendWork.frontEndInfo[i].Value = 0;

                    // shift read position pointer
                    pos += GlobalVar.FrontendWork.frontEndInfo[i].eesettings.eelen;
                }
            }
            // Returns the EEPROM read result, which is non-negative at this point.
            return ret;
        }

        /// <summary>
        /// FindCommand
        /// </summary>
        /// <param name="control"></param>
        /// <returns>index on command list</returns>
        private int FindI2CCommand(byte control)
        {
            // Linear search of the cached frontEndCommands; returns the index of the first entry
            // with this control byte, or -1 if none matches.
            int ret = -1;

            for (int i = 0; i < frontEndCommands.Count; i++)
            {
                if (frontEndCommands[i].Control == control)
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        private int FindI2CCommand(List<I2CCommand> list, byte control)
        {
            // Same search over a given list; a null or empty list yields -1.
            int ret = -1;

            if (list == null)
                return ret;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Control == control)
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        private List<I2CCommand> GenerateI2Ccommands(bool isCalibration)
        {
            // Builds one I2CCommand per distinct control byte, in order of first appearance among
            // the front-end entries. Each entry that shares that byte is merged into it.
            List<I2CCommand> list = new List<I2CCommand>();
            I2CCommand com = null;
            
            bool flag = false;
            bool b = true;
            bool control;
            int itemIndx = -1;
            int curI2CCommand = -1;
            // enable
            for (int i = 0; i < GlobalVar.FrontendWork.frontEndInfo.Count; i++)
            {
                if (GlobalVar.FrontendWork.frontEndInfo[i].command == null)
                {
                    continue;
                }

                // The first entry that carries a command always meets one of the two conditions
                // below, since every earlier entry had none. Its command is copied into the list
                // once, and flag stops this block from running again. The lookup that follows then
                // finds that same copy.
                if (!flag)
                {
                    if (i == 0)
	                {
		                 com = new I2CCommand(GlobalVar.FrontendWork.frontEndInfo[i].command);
                         list.Add(com);
                         curI2CCommand++;
                         flag = true;
	                }
                    else if(i > 0 && GlobalVar.FrontendWork.frontEndInfo[i - 1].command == null)
	                {
		                 com = new I2CCommand(GlobalVar.FrontendWork.frontEndInfo[i].command);
                         list.Add(com);
                         curI2CCommand++;
                         flag = true;
	                }
                }

                // The enable bit comes from enCalibration in calibration mode and from enFrontEnd
                // otherwise; only HwVal 1 counts as on.
                if (isCalibration)
                    control = (GlobalVar.FrontendWork.enCalibration[i].HwVal == 1) ? true : false;
                else
                    control = (GlobalVar.FrontendWork.enFrontEnd[i].HwVal == 1) ? true : false;
                
                
                // curI2CCommand always equals list.Count - 1, so a newly added copy is updated
                // through it. An existing command is updated through the found index.
                itemIndx = FindI2CCommand(list, GlobalVar.FrontendWork.frontEndInfo[i].command.Control);
                if (itemIndx < 0) // not found
                {
                    com = new I2CCommand(GlobalVar.FrontendWork.frontEndInfo[i].command);
                    list.Add(com);
                    curI2CCommand++;

                    b = list[curI2CCommand].Update(control, GlobalVar.FrontendWork.frontEndInfo[i].command);
                }
                else // found existed
                {
                    b = list[itemIndx].Update(control, GlobalVar.FrontendWork.frontEndInfo[i].command);
                }
            }
	       
            return list;
        }
        private bool[] UpdateI2Ccommands(ref List<I2CCommand> commands)
        {
            // Returns one flag per generated command, telling SendI2Ccommands which cached
            // commands to write.
            bool[] toWrite = new bool[commands.Count];

            // On the first call the cache is empty, so it takes the generated commands themselves
            // and each one is marked for writing.
            if (frontEndCommands.Count == 0)
            {
                for (int i = 0; i < commands.Count; i++)
                {
                    frontEndCommands.Add(commands[i]);
                    toWrite[i] = true;
                }                
            }
            else if (frontEndCommands.Count == commands.Count)
            {
                // With an equal count, commands are matched by position. Where the control bytes
                // agree, each differing data byte is copied into the cached command and the
                // command is marked; cached {0x01,0x00} against new {0x01,0x04} is marked and
                // stores 0x04. A position whose control byte differs is neither marked nor
                // updated.
                for (int i = 0; i < commands.Count; i++)
                {
                    toWrite[i] = false;

                    if (frontEndCommands[i].Control == commands[i].Control)
	                {
		                 for (int j = 0; j < commands[i].Data.Length; j++)
	                    {
	                        if (frontEndCommands[i].Data[j] != commands[i].Data[j])
	                        {
	                            toWrite[i] = true;
                                frontEndCommands[i].Data[j] = commands[i].Data[j];
	                        }
	                    }
	                }
                   
                }
            }
            else
            {
                // A different count marks nothing and leaves the cache as it was.
                Array.Clear(toWrite, 0, toWrite.Length);
            }

            return toWrite;
        }
        /// <summary>
        /// Send all controls
        /// </summary>
        /// <param name="isCalibration"></param>
        /// <returns> 0 - success, -1 failed</returns>
        private int SendI2Ccommands(bool isCalibration)
        {
            int ret = 0;
            List<I2CCommand> commands = GenerateI2Ccommands(isCalibration);
            // The diff both updates frontEndCommands and decides which of its entries are sent, so
            // it must run on the freshly generated list before the write loop.
            bool[] toWrite = UpdateI2Ccommands(ref commands);

            for (int i = 0; i < frontEndCommands.Count; i++)
            {
                if (toWrite[i])
                {
                    // Writes stop at the first negative WriteI2C result, which becomes the return
                    // value. Later marked commands are not sent in that call, but the cache
                    // already holds their new bytes.
                    ret = WriteI2C(frontEndCommands[i].Control, frontEndCommands[i].Data);
                    if (ret < 0)
                    {
                        break;
                    }
                }
            }

            // The offsets are recalculated whether or not the writes succeeded: by Calibrate in
            // calibration mode and CompensateFrontEnd otherwise, both into calibFreqOffset and
            // calibLevelOffset.
            if (isCalibration)
                Calibrate(ref calibFreqOffset, ref calibLevelOffset);
            else
                CompensateFrontEnd(ref calibFreqOffset, ref calibLevelOffset);

            return ret;
        }
        /// <summary>
        /// Check hardware calibration variables, for restore
        /// </summary>
        /// <returns>true if calibration has changed</returns>
        private bool CheckHwCalibrationVariables()
        {
            // Compares the hardware and UI value of each calibration enable flag and stops at the
            // first difference; an empty list gives false.
            bool ret = false;

            foreach (IntParameter individual in GlobalVar.FrontendWork.enCalibration)
            {
                if (individual.HwVal != individual.UiVal)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }        
    }
}
