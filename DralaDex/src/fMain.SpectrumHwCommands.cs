/*
 * Turns UI and global state into byte packets for the instrument's hardware commands, passes each
 * one to PNA4500DllInterfaceClass.DecodeCmdVNALib with a command code, and decodes the reply from
 * the same buffer. Each packet is built field by field with BitConverter and a running offset, and
 * several begin with their own total length. After the call, most methods compare the length the
 * DLL reports with the size they packed, and return -1 on a negative DLL result or a mismatch.
 * UpdateMeasStatus and UpdateTracesStatus rebuild the MeasurementConfig and TracesStatus words
 * just before those words are packed. CmdReadSpectrumParams must run before CmdRead5MHzSpectrum,
 * because it sets the point and channel counts that CmdRead5MHzSpectrum uses to size its replies.
 * When GlobalVar.UseHW is false, every command except CmdGetDeviceInfoHw skips the DLL call.
 */
namespace DralaDex
{
    using System;
    using System.Data;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using MainSolution;
    using DataAccessLayer;
    using PNA4500DllInterface;
    using System.Data.SqlTypes;

    public partial class fMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Translates a plot selection index into the FPGA configuration ID kept in HwFpgaConfigUI:
        /// 0 gives 2, 1 gives 3 and 2 gives 4. Any other code falls through the switch and leaves
        /// the previous ID in place.
        /// </summary>
        private void ChangePlotParams(int code)
        {
            switch (code)
            {
                case 0: //"RxA - Direct Coupled", 
                    HwFpgaConfigUI = 2;
                    break;
                case 1: //"RxA - Tracking Generator Forward",
                    HwFpgaConfigUI = 3;
                    break;
                case 2: //"RxA - Tracking Generator Reverse",
                    HwFpgaConfigUI = 4;
                    break;
            }
        }

        /// <summary>
        /// Rebuilds MeasurementConfig from scratch on every call, starting at 0x04000000 and
        /// setting or masking flag bits from global state, so no bit survives from an earlier call.
        /// CmdSendSweepTable and CmdEnableExtIoCommunication call it right before packing the word.
        /// </summary>
        private void UpdateMeasStatus()
        {
            int config = 0x04000000; // RxA - Direct coupled

            uint SwapBit = 0x80000000;

            // The manual-log bit follows enTetraManualLog.HwVal; only the value 1 sets it, and any
            // other value clears it.
            if (GlobalVar.enTetraManualLog.HwVal == 1)
            {
                config = config | OCTA_TETRA_MAN_LOG;
            }
            else
            {
                config = config & ~OCTA_TETRA_MAN_LOG;
            }

            // GPS
            if (isGpsPowerOn)
            {
                // The two GPS bits are handled as a pair: power on sets OCTA_GPS_ON and clears
                // OCTA_GPS_OFF, and the else branch does the reverse.
                config = config | OCTA_GPS_ON;
                config = config & (~OCTA_GPS_OFF);
            }
            else
            {
                config = config & (~OCTA_GPS_ON);
                config = config | OCTA_GPS_OFF;
            }

            if (GlobalVar.SwapMode)
            {
                // Casting 0x80000000 to int sets bit 31, so MeasurementConfig becomes negative
                // whenever swap mode is on; BitConverter still writes the same four bytes.
                config = config | (int)SwapBit;
            }

            MeasurementConfig = config;
        }

        /// <summary>
        /// Rebuilds TracesStatus from zero. Bit 0x10 asks for a DSP library reload, and the low
        /// nibble names the one trace type in use. Example: a pending reload with the average trace
        /// in SPA state gives 0x10 | 0x02 = 0x12.
        /// </summary>
        private void UpdateTracesStatus()
        {
            int traces;
 
            traces = 0;

            if (GlobalVar.ReloadDSPlib)
            {
                traces = traces | 0x00000010;
                // The reload request is one-shot. Clearing the flag here means only the next
                // packet built carries bit 0x10, and a later call sends it again only if something
                // sets ReloadDSPlib again.
                GlobalVar.ReloadDSPlib = false;
            }

            // Trace bits are set only in SPA trace state. In any other state, or for a TraceMeas
            // value not listed, the low nibble stays 0. The values are not in sequence: AVMS uses
            // 0x4 and minimum uses 0x8.
            if (GlobalVar.TraceStateOCTA == TraceState.SPA)
            {
                switch (GlobalVar.TraceMeasOCTA)
                {
                    case TraceMeas.PeakScanSpectrum:
                        traces = traces | 0x00000001;
                        break;

                    case TraceMeas.AVScanSpectrum:
                        traces = traces | 0x00000002;
                        break;

                    case TraceMeas.MinimumScanSpectrum:
                        traces = traces | 0x00000008;
                        break;

                    case TraceMeas.AVMSScanSpectrum:
                        traces = traces | 0x00000004;
                        break;
                }
            }

            TracesStatus = traces;
        }

        /// <summary>
        /// Packs the sweep table into one buffer and sends it with the caller's command code. The
        /// layout is seven 4-byte header ints, then one byte per isRxActive entry, one uint per
        /// tuning frequency, the HwData count and the HwData ints. Returns 1 when the first byte of
        /// the buffer after the call is non-zero, otherwise 0.
        /// </summary>
        private int CmdSendSweepTable(byte[] isRxActive, uint[] rxTuningFreq, int cmdType)
        {
            int myResult = 0;

            int res_blanking_symbol_samples = 0;
            int[] HwData;        // Scatola parametri Hardware

            // HwData is fetched first because its length sizes the buffer. Example: 4 flags, 4
            // frequencies and 10 HwData ints give 28 + 4 + 16 + 4 + 40 = 92 bytes.
            HwData = ConvertHwConfigsForRec();

            // Calcola il valore di Data"
            int dataSize = 28 
                + isRxActive.Length + 4 * rxTuningFreq.Length +
                4 + 4 * HwData.Length;
            int offset = 0;

            int tracesTypePar = 18000;
            int tracesLenPar = 401;

            // Both status words must be refreshed before they are copied into the header below;
            // otherwise the packet would carry the values from the previous build.
            UpdateMeasStatus();
            UpdateTracesStatus();

            byte[] Data = new byte[dataSize];

            Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(TracesStatus), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(res_blanking_symbol_samples), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(tracesTypePar), 0, Data, offset, 4);
            offset += 4;

            // The bandwidth sent is the preset picked by the UI index BwFilterIdx.UiVal. An index
            // outside FilterBwPreset throws before anything is sent.
            Array.Copy(BitConverter.GetBytes(GlobalVar.FilterBwPreset[GlobalVar.BwFilterIdx.UiVal]), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(tracesLenPar), 0, Data, offset, 4);
            offset += 4;

            // Only the frequency count goes into the header. The flag bytes that follow have no
            // count of their own, so their number is set by isRxActive.Length alone.
            Array.Copy(BitConverter.GetBytes(rxTuningFreq.Length), 0, Data, offset, 4);
            offset += 4;

            for (int i = 0; i < isRxActive.Length; i++)
            {
                Data[offset] = isRxActive[i];
                offset += 1;
            }

            for (int i = 0; i < rxTuningFreq.Length; i++)
            {
                Array.Copy(BitConverter.GetBytes(rxTuningFreq[i]), 0, Data, offset, 4);
                offset += 4;
            }

            Array.Copy(BitConverter.GetBytes(HwData.Length), 0, Data, offset, 4);
            offset += 4;

            for (int i = 0; i < HwData.Length; i++)
            {
                Array.Copy(BitConverter.GetBytes(HwData[i]), 0, Data, offset, 4);
                offset += 4;
            }

            if (GlobalVar.UseHW)
            {
                // Data and dataSize are passed by reference, so the check below reads whatever
                // buffer Data refers to after the call.
                PNA4500DllInterfaceClass.DecodeCmdVNALib(cmdType, ref Data, ref dataSize);
            }

            // The DLL's return value is not used here; the outcome comes from the first byte of
            // Data. Without hardware, that byte is the lowest byte of MeasurementConfig.
            if (Data[0] != 0)
            {
                myResult = 1;
            }

            return myResult;
        }
        /// <summary>
        /// Sends a 32-byte spectrum parameter request and stores the point and channel counts from
        /// the reply in nSpectrumPointsRequested and nPowerChannelsRequested, which
        /// CmdRead5MHzSpectrum needs. Returns -1 on DLL failure, -2 on an unexpected reply length,
        /// and otherwise the DLL's result. Without hardware it returns 0 and leaves both counts
        /// untouched.
        /// </summary>
        private int CmdReadSpectrumParams(int FpgaConfig
            , int Fstart
            , int Fstop
            , int Fcpbw
            , int Fcpstep
            , bool cpEnabled
            , ushort ptsSize)
        {
            int result = 0;
            // expectedLen is handed to the DLL by reference and is later compared with the DLL's
            // return value.
            int expectedLen = 1;
            byte[] Data;

            int offset = 0;
            UInt16 reqVerType = 2048; //spectrum type 2048, searchFrequnecy type 4096
            int length = 0;
            int dataType = 0; // noise data = spectrum measure
            int tmpzero = 0;

            if (GlobalVar.UseHW)
            {
                //Preparo pacchetto dati da passare alla DLL

                Data = new byte[4 + 4 + 4 + 4 + 4 + 4 + 4 + 2 + 2];

                // The layout is seven ints (sub-command length 4, FpgaConfig, data type, start,
                // stop, critical-point band, critical-point step) followed by two ushorts (request
                // type, point size): 7 × 4 + 2 × 2 = 32 bytes, which is where offset ends.
                offset = 0;


                //Tipo sotto-comando CMD
                length = 4;
                byte[] ba = BitConverter.GetBytes(length);
                Array.Copy(ba, 0, Data, offset, ba.Length);
                offset += ba.Length;

                //Config opcode CMD
                ba = BitConverter.GetBytes(FpgaConfig);
                Array.Copy(ba, 0, Data, offset, ba.Length);
                offset += ba.Length;

                // Tipo dati del dato nel troisième champ = 0 (noise data) [1: gps data (not supported on OCTA)] 
                //                                                [2: cw data] [3: sync data v1] [4: configuration data] 
                //                                                [5: searchFrequency data]
                dataType = 0;
                ba = BitConverter.GetBytes(dataType);
                Array.Copy(ba, 0, Data, offset, ba.Length);
                offset += ba.Length;

                //Frequenza di start
                // Primo conteggio
                ba = BitConverter.GetBytes(Fstart);
                Array.Copy(ba, 0, Data, offset, ba.Length);
                offset += ba.Length;

                //Frequenza di stop
                ba = BitConverter.GetBytes(Fstop);
                Array.Copy(ba, 0, Data, offset, ba.Length);
                offset += ba.Length;

                //Banda critical points
                if (cpEnabled)
                {
                    // When critical points are disabled, two zero ints take their place, so the
                    // request type and point size always sit at bytes 28 and 30.
                    ba = BitConverter.GetBytes(Fcpbw);
                    Array.Copy(ba, 0, Data, offset, ba.Length);
                    offset += ba.Length;

                    //Step critical points
                    ba = BitConverter.GetBytes(Fcpstep);
                    Array.Copy(ba, 0, Data, offset, ba.Length);
                    offset += ba.Length;
                }
                else
                {
                    //Banda critical points (disabled)
                    ba = BitConverter.GetBytes(tmpzero);
                    Array.Copy(ba, 0, Data, offset, ba.Length);
                    offset += ba.Length;

                    //Step critical points (disabled)
                    ba = BitConverter.GetBytes(tmpzero);
                    Array.Copy(ba, 0, Data, offset, ba.Length);
                    offset += ba.Length;
                }

                //Risoluzione di frequenza
                ba = BitConverter.GetBytes(reqVerType);
                // reqVerType and ptsSize are 16-bit, so GetBytes yields two bytes for each.
                Array.Copy(ba, 0, Data, offset, ba.Length);
                offset += ba.Length;

                //Tipo variabile e dello step di estrazione dati
                ba = BitConverter.GetBytes(ptsSize);
                Array.Copy(ba, 0, Data, offset, ba.Length);
                offset += ba.Length;

                // Here the return value is treated as the reply length, and a negative value means
                // failure.
                result = PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_SPECTRUM_PARAMS, ref Data, ref expectedLen);

                if (result < 0)
                {
                    result = -1;
                    return result;
                }

                // A reply is accepted if its length equals either the expectedLen the DLL left
                // behind or the 32 bytes sent. Any other length returns -2 and leaves the counts
                // untouched.
                if (result != expectedLen && result != offset)
                {
                    result = -2;
                    return result;
                }

                // The counts are read from fixed positions: spectrum points at byte 8 and power
                // channels at byte 12. The first eight bytes are not decoded.
                offset = 8;             

                nSpectrumPointsRequested = BitConverter.ToInt32(Data, offset);

                offset += 4;

                nPowerChannelsRequested = BitConverter.ToInt32(Data, offset);
            }

            return result;
        }

        /// <summary>
        /// Requests the main spectrum for Fstart to Fstop and decodes it into MeasData and
        /// PwrValues with their counts. The reply is an int point count, the points, an int
        /// power-channel count and the power values, each value ptsSize bytes wide.
        /// CmdReadSpectrumParams must already have set non-zero counts, or -1 is returned.
        /// Otherwise the result is negative on failure and is the reply length on success.
        /// </summary>
        private int CmdRead5MHzSpectrum(int Fstart
            , int Fstop
            , ushort ptsSize
            , ref int MeasCount
            , ref int PwrCount
            , ref float[] MeasData
            , ref float[] PwrValues)
        {
            int result = 0;
            int expectedLen = 1;
            byte[] Data;
            int offset = 0;
            UInt16 reqVerType = 2048; //spectrum type 2048, searchFrequnecy type 4096
            // Starts at -1 because the loop increments it before the first request, so it reads 0
            // on the first pass and 2 on the third and last.
            int spectrum_packets_requested = -1;

            int packetSize = 0;

            if (GlobalVar.UseHW)
            {
                // A zero count means the parameter query has not run or returned nothing. The
                // request is refused and logged rather than sizing packetSize from zero.
                if (nSpectrumPointsRequested == 0 || nPowerChannelsRequested == 0)
                {
                    string sDebug = "Plot Error: chiamare CmdReadSpectrumParams PRIMA di richiedere lo spettro";
                    Log(sDebug, "Main");
                    return -1;
                }

                do
                {
                    spectrum_packets_requested++;

                    //Preparo pacchetto dati da passare alla DLL
                    Data = new byte[4 + 4 + 4 + 2 + 2];

                    // Each pass rebuilds a 16-byte request: data type 0, start and stop as ints,
                    // then the 16-bit request type and point size.
                    offset = 0;

                    //Tipo sotto-comando CMD
                    int dataType = 0; // noise data = spectrum measure
                    byte[] ba = BitConverter.GetBytes(dataType);
                    Array.Copy(ba, 0, Data, offset, ba.Length);
                    offset += ba.Length;

                    //Frequenza di start
                    // Primo conteggio
                    ba = BitConverter.GetBytes(Fstart);

                    Array.Copy(ba, 0, Data, offset, ba.Length);
                    offset += ba.Length;

                    //Frequenza di stop
                    ba = BitConverter.GetBytes(Fstop);
                    Array.Copy(ba, 0, Data, offset, ba.Length);
                    offset += ba.Length;

                    //Risoluzione di frequenza
                    ba = BitConverter.GetBytes(reqVerType);
                    Array.Copy(ba, 0, Data, offset, ba.Length);
                    offset += ba.Length;

                    //Tipo variabile e dello step di estrazione dati
                    ba = BitConverter.GetBytes(ptsSize);
                    Array.Copy(ba, 0, Data, offset, ba.Length);
                    offset += ba.Length;

                    // packetSize is the smallest acceptable reply: 8 bytes for the two count ints,
                    // plus ptsSize bytes per point and per power channel. Example: 401 points, 3
                    // channels and ptsSize 2 give 8 + 802 + 6 = 816 bytes.
                    packetSize = 8 + nSpectrumPointsRequested * ptsSize + nPowerChannelsRequested * ptsSize;

                    result = PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_MAIN_SPECTRUM, ref Data, ref expectedLen);

                    if (result < 0)
                    {
                        break;
                    }

                    // A short reply reissues the whole request with a fresh buffer, at most three
                    // requests in all; the loop also ends on a negative result or a reply of at
                    // least packetSize bytes.
                    if (result < packetSize)
                    {
                        // In a do-while, continue jumps straight to the loop condition, so the
                        // retries stay bounded by spectrum_packets_requested.
                        continue;
                    }

                } while (result < packetSize && spectrum_packets_requested < 2);

                // A reply still short after the last request fails as a DLL error does.
                if (result >= 0 && result < packetSize)
                    result = -1;

                if (result < 0)
                {
                    string sDebug = "Plot Error: " + result.ToString();
                    Log(sDebug, "Main");
                    return result;
                }

                // Decoding uses the counts inside the reply, not nSpectrumPointsRequested, so
                // MeasCount can differ from the number requested.
                offset = 0;

                int MeasPoints = 0;
                int PowerPoints = 0;

                MeasPoints = BitConverter.ToInt32(Data, offset);
                offset += 4;

                float[] ArrayTracce = new float[MeasPoints];

                for (int i = 0; i < MeasPoints; i++)
                {
                    double tmpTrace = 0;

                    // The point encoding depends on ptsSize. One byte b gives 50 − b (80 becomes
                    // −30). Two bytes give 50 − raw/100, read unsigned (8000 becomes −30.0). Four
                    // bytes are a float used as is. Any other ptsSize leaves the point at 0 while
                    // offset still advances.
                    switch (ptsSize)
                    {
                        case 1:
                            tmpTrace = 50 - Convert.ToDouble(Data[offset]);
                            break;
                        case 2:
                            tmpTrace = 50 - Convert.ToDouble(BitConverter.ToUInt16(Data, offset)) / 100;
                            break;
                        case 4:
                            tmpTrace = Convert.ToDouble(BitConverter.ToSingle(Data, offset));
                            break;
                    }
                    ArrayTracce[i] = Convert.ToSingle(tmpTrace);
                    offset += ptsSize;
                }

                // MeasData is replaced by a new array rather than filled in place, so the caller's
                // old array is not modified.
                MeasData = new float[MeasPoints];

                Array.Copy(ArrayTracce, 0, MeasData, 0, MeasPoints);

                MeasCount = MeasPoints;

                PowerPoints = BitConverter.ToInt32(Data, offset);

                // A negative power-channel count is clamped to 0, which gives an empty PwrValues
                // array.
                if (PowerPoints < 0)
                {
                    PowerPoints = 0;
                }

                offset += 4;

                PwrValues = new float[PowerPoints];

                for (int i = 0; i < PowerPoints; i++)
                {
                    double tmpTrace = 0;

                    // Power values use the same scale, but the two-byte form is read as a signed
                    // Int16: raw 8000 gives −30.0, and negative raw values give levels above 50.
                    switch (ptsSize)
                    {
                        case 1:
                            tmpTrace = 50 - Convert.ToDouble(Data[offset]);
                            break;
                        case 2:
                            tmpTrace = 50 - Convert.ToDouble(BitConverter.ToInt16(Data, offset)) / 100;
                            break;
                        case 4:
                            tmpTrace = Convert.ToDouble(BitConverter.ToSingle(Data, offset));
                            break;
                    }

                    PwrValues[i] = Convert.ToSingle(tmpTrace);
                    offset += ptsSize;
                }

                PwrCount = PowerPoints;
            }

            return result;
        }
        /// <summary>
        /// Sends an 8-byte packet: the freshly rebuilt MeasurementConfig followed by the traces
        /// word. Returns -1 if the DLL fails or reports a length other than 8. Without hardware it
        /// only builds the packet and returns 0.
        /// </summary>
        private int CmdEnableExtIoCommunication(bool flag)
        {
            int myResult = 0;

            int offset = 0;                         // Offset buffer

            int traces = 0;

            byte[] Data = new byte[8];       // buffer

            UpdateMeasStatus();
            UpdateTracesStatus();

            traces = TracesStatus;

            Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, Data, offset, 4);
            offset += 4;

            // When flag is true, the OCTA_GPS_ON bit is OR-ed into the traces word, not into the
            // configuration word; TracesStatus itself does not change.
            traces |= (flag) ? OCTA_GPS_ON : 0;            

            Array.Copy(BitConverter.GetBytes(traces), 0, Data, offset, 4);
            offset += 4;

            if (GlobalVar.UseHW)
            {
                int arrayLen = 0;
                int result;

                result = PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_ENABLE_EXTIO_COMM,
                    ref Data, ref arrayLen);
                if (result < 0)
                    myResult = -1;

                // This length check also runs after a DLL failure, and either condition alone
                // gives -1.
                if (arrayLen != offset)
                    myResult = -1;
            }

            return myResult;
        }
        /// <summary>
        /// Sends a 12-byte configuration packet: data type 4, the FPGA hardware config ID and the
        /// force flag. Returns -1 when the DLL fails or reports a length other than 12.
        /// </summary>
        private int CmdSetFpgaFout(int fpgaHwConfigID, int forceFlag)
        {
            int myResult = 0;

            int offset = 0;                         // Buffer offset
            int dataType = 4;                       // Data of configuration data type

            // The messages to be formatted in the Data array
            Byte[] Data = new Byte[12];

            Array.Copy(BitConverter.GetBytes(dataType), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(fpgaHwConfigID), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(forceFlag), 0, Data, offset, 4);
            offset += 4;

            if (GlobalVar.UseHW)
            {
                int arrayLen = 0;
                int result;

                result = PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_SET_PANORAMA_FOUT,
                    ref Data, ref arrayLen);
                if (result < 0)
                    myResult = -1;

                if (arrayLen != offset)
                    myResult = -1;
            }

            // The 150 ms pause runs on every call, with or without hardware, and blocks the
            // calling thread for that time.
            System.Threading.Thread.Sleep(150);

            return myResult;
        }
        /// <summary>
        /// Sends one byte, 1 to enable and 0 to disable clock frequency correction. Returns -1 when
        /// the DLL fails or the reported length is not 1; each failing check logs its own message.
        /// </summary>
        private int CmdEnableClockFreqCorrection(bool enable)
        {
            int result = 0;
            byte[] Data = new byte[1];
            int arrayLen = 0;
            string dbgStr = "";

            if (GlobalVar.UseHW)
            {
                Data[0] = (enable ? (byte)1 : (byte)0);

                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_ENABLE_CLOCKCORR, ref Data, ref arrayLen) < 0)
                {
                    dbgStr = "CmdEnableClockFreqCorrection() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    result = -1;
                }

                if (arrayLen != Data.Length)
                {
                    dbgStr = "CmdEnableClockFreqCorrection() error: data must be "
                        + Data.Length.ToString() + " byte length";
                    PrintDebug(dbgStr);
                    result = -1;
                }


                if (enable)
                    dbgStr = "CmdEnableClockFreqCorrection() OK: enabled freq correction";
                else
                    dbgStr = "CmdEnableClockFreqCorrection() OK: disabled freq correction";

                PrintDebug(dbgStr);
            }

            return result;
        }
        /// <summary>
        /// Reads the global offset settings. A frequency int, a level float and a freqTaratura int
        /// are taken in that order from consecutive 4-byte fields of the buffer after the call.
        /// Returns -1 on DLL failure; without hardware the ref arguments keep the caller's values.
        /// </summary>
        private int CmdGetFreqAndGlbOffsetLevel(ref int freq, ref float level_db, ref int freqTaratura)
        {
            int myResult = 0;
            int offset = 0;     // Offset buffer

            byte[] buffer = new byte[2 * 4];
            if (GlobalVar.UseHW)
            {
                int arrayLen = 0;
                int result;
                result = PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_GLBOFS_FREQ_LEV, ref buffer, ref arrayLen);
                if (result < 0)
                    myResult = -1;

                freq = BitConverter.ToInt32(buffer, offset);
                offset += 4;

                level_db = BitConverter.ToSingle(buffer, offset);
                offset += 4;

                freqTaratura = BitConverter.ToInt32(buffer, offset);
                offset += 4;
            }

            return myResult;
        }
        /// <summary>
        /// Writes code, frequency and level as three 4-byte fields, 12 bytes in all. Returns -1 on
        /// a DLL failure or a length other than 12; both checks run and can each log.
        /// </summary>
        private int CmdSetFreqAndGlbOffsetLevel(int code, int freq, float level_db)
        {
            int myResult = 0;

            int offset = 0;     // Buffer offset

            // The messages to be formatted in the Data array
            byte[] Data = new byte[12];

            Array.Copy(BitConverter.GetBytes(code), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(freq), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(level_db), 0, Data, offset, 4);
            offset += 4;

            if (GlobalVar.UseHW)
            {
                int arrayLen = 0;
                int result;
                string dbgStr = "";

                result = PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_SET_GLBOFS_FREQ_LEV, ref Data, ref arrayLen);

                if (result < 0)
                {
                    dbgStr = "CmdSetFreqAndGlbOffsetLevel() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    myResult = -1;
                }

                if (arrayLen != offset)
                {
                    dbgStr = "CmdSetFreqAndGlbOffsetLevel() error: data must be "
                        + offset.ToString() + " byte length";
                    PrintDebug(dbgStr);
                    myResult = -1;
                }
            }

            return myResult;
        }
        /// <summary>
        /// Reads one double parameter selected by code. The 16-byte buffer holds its own length
        /// (16), the code and an 8-byte slot for the value. value is set to -1 up front, so callers
        /// see -1 whenever the DLL fails, the lengths disagree or no hardware is present.
        /// </summary>
        public int CmdGetHwParamsFromHwsFile(int code, ref double value)
        {
            int result = 0;

            int offset = 0;     // Buffer offset

            // The messages to be formatted in the Data array
            byte[] Data = new byte[4 + 4 + 8];
            int BufferLen = Data.Length;

            Array.Copy(BitConverter.GetBytes(BufferLen), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(code), 0, Data, offset, 4);
            offset += 4;

            value = -1;

            if (GlobalVar.UseHW)
            {
                int arrayLen = 0;
                string dbgStr = "";

                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_HWPARAMS_FROM_HWSFILE, ref Data, ref arrayLen) < 0)
                {
                    dbgStr = "CmdGetHwParamsFromHwsFile() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    result = -1;
                }
                else
                {
                    // The first int of the reply is taken as the expected length and must match
                    // arrayLen. Example: a reply stating 16 with arrayLen 16 lets the double at
                    // byte 8 be read.
                    BufferLen = BitConverter.ToInt32(Data, 0);

                    if (arrayLen != BufferLen)
                    {
                        dbgStr = "CmdGetHwParamsToHwsFile() error: data must be "
                                + BufferLen.ToString() + " byte length";
                        PrintDebug(dbgStr);
                        result = -1;
                    }
                    else
                    {
                        // offset is 8 here, just past the length and code fields.
                        value = BitConverter.ToDouble(Data, offset);
                        offset += 8;
                    }
                }
            }


            return result;
        }
        /// <summary>
        /// Uses the same 16-byte layout as CmdGetHwParamsFromHwsFile, with the double written at
        /// byte 8. Success requires the length in the first int of the reply to equal arrayLen.
        /// </summary>
        public int CmdSetHwParamsToHwsFile(int code, double value)
        {
            int result = 0;

            int offset = 0;     // Buffer offset

            // The messages to be formatted in the Data array
            byte[] Data = new byte[4 + 4 + 8];
            int BufferLen = Data.Length;

            Array.Copy(BitConverter.GetBytes(BufferLen), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(code), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(value), 0, Data, offset, 8);
            offset += 8;

            if (GlobalVar.UseHW)
            {
                int arrayLen = 0;
                string dbgStr = "";

                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_SET_HWPARAMS_TO_HWSFILE, ref Data, ref arrayLen) < 0)
                {
                    dbgStr = "CmdSetHwParamsToHwsFile() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    result = -1;
                }
                else
                {
                    BufferLen = BitConverter.ToInt32(Data, 0);

                    if (arrayLen != BufferLen)
                    {
                        dbgStr = "CmdSetHwParamsToHwsFile() error: data must be "
                            + BufferLen.ToString() + " byte length";
                        PrintDebug(dbgStr);
                        result = -1;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Richiesta informazioni da parte del PC su variabili di configurazione HW.
        /// </summary>
        /// <param name="device">oggetto da inizializzare con le informazioni HW ricevute</param>
        /// <returns>0 ok, <0 errore</returns>
        private int CmdGetDeviceInfoHw(ref DeviceInfoHwClass device)
        {
            int result = 0;

            // buffer
            byte[] Data = new byte[0];
            // Both the empty buffer and the zero length go to the DLL by reference, and the parse
            // below uses whatever the DLL leaves in them. This call is made whether or not
            // GlobalVar.UseHW is set.
            int DataLength = 0;

            //Preparo pacchetto dati da passare alla DLL 

            result = PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_GET_INFO_DEV, ref Data, ref DataLength);

            // parse buffer

            if (result == 0)
            {
                // Parsing happens only when the DLL returns 0. Any other value, positive included,
                // is returned as is, and device is left unchanged.
                result = device.InitializeDeviceInfoHw(Data, DataLength);
            }

            return result;
        }
        /// <summary>
        /// Sends three 4-byte fields: operating mode, hardware config ID and window type. Returns
        /// -1 on DLL failure or a reported length other than 12.
        /// </summary>
        private int CmdSetParamsBeforeStart(uint hwOperatingnMode, int hwConfigId, int winType)
        {
            int result = 0;

            int offset = 0;    // Buffer offset

            // The messages to be formatted in the Data array
            byte[] Data = new byte[12];

            Array.Copy(BitConverter.GetBytes(hwOperatingnMode), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(hwConfigId), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(winType), 0, Data, offset, 4);
            offset += 4;

            if (GlobalVar.UseHW)
            {
                int arrayLen = 0;

                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_SET_INIT_PARAMS,
                    ref Data, ref arrayLen) < 0)
                    result = -1;

                if (arrayLen != offset)
                    result = -1;
            }

            return result;
        }
        private int CmdSetBaseBandNco(int hwChannelIdx, double hwCentralFreqMHz, bool isBBandCalibration)
        {

            // Il viene eseguito quando si esegue cambio frequenza attuato direttamente (non avviene
            // ad esempio quando sul'instrument è attivata la ricerca dei segnali)
            
            // Update BB NCO
            // 1) move FLO
            // 2) (only if BBand Calibration) add external offset (PFCE, GPS prs): otherwise, add sele IF (PFS, GPS fih)
            

            int result = 0;
            // The packet is 20 bytes: the channel index as an int, then the FLO and the IF
            // reference as doubles in Hz.
            int offset = 0;                         // Offset buffer
            double hwFLO = GlobalVar.FormatToHz(hwCentralFreqMHz, "MHz");   // 800 MHz = 800000000 Hz
            double ifReferenceGPS = 0;
            double olReferenceGPS = 0;
            double olSeleIF = 0;

            // in case GPS is active, use IF and OL values measured/referenced by GPS 
            if ( ppmDecoder.Enabled )
            {
                // When the down-converter PLL is GPS-disciplined, the measured CFreq is the OL
                // reference; in any other mode the nominal CFreqReference is used.
                olReferenceGPS = (ppmDecoder.DownConverterFLO.Mode == pllMode.pllModeGpsDisciplined) ? (double)ppmDecoder.DownConverterFLO.CFreq : (double)ppmDecoder.DownConverterFLO.CFreqReference;

                // IF2 is converted to Hz with the current tuning row's unit before the two
                // corrections below are applied.
                olSeleIF = GlobalVar.FormatToHz(GlobalVar.tuningRow.IF2, GlobalVar.tuningRow.Unit);

                // deltaOLFreq is added by gps (in hz) 
                olSeleIF += ppmDecoder.DownConverterFLO.DeltaOLFreq;
                
                // use a temperature compensation value ("RxA - GPS Frequency lock"/ClockReferenceIdx)
                olSeleIF -= ppmDecoder.DownConverterFLO.ErrorFreq;
            }
            else
            {
                // use default OL and IF value on SYS tuning
                olReferenceGPS = GlobalVar.FormatToHz(
                    GlobalVar.tuningRowDefault.CFReference,
                    GlobalVar.tuningRowDefault.Unit);
                olSeleIF = GlobalVar.FormatToHz(
                     GlobalVar.tuningRowDefault.IF2,
                     GlobalVar.tuningRowDefault.Unit);
            }

            // The messages to be formatted in the Data array
            byte[] Data = new byte[20];

            Array.Copy(BitConverter.GetBytes(hwChannelIdx), 0, Data, offset, 4);
            offset += 4;

            Array.Copy(BitConverter.GetBytes(hwFLO), 0, Data, offset, 8);
            offset += 8;

            // During calibration the FLO itself is sent as the reference; otherwise the reference
            // is FLO − (OL − IF). Example: FLO 800,000,000, OL 850,000,000 and IF 70,000,000 give
            // 800,000,000 − 780,000,000 = 20,000,000 Hz.
            if (isBBandCalibration)
                ifReferenceGPS = hwFLO;
            else
                ifReferenceGPS = hwFLO - (olReferenceGPS - olSeleIF);

            Array.Copy(BitConverter.GetBytes(ifReferenceGPS), 0, Data, offset, 8);
            offset += 8;

            if (GlobalVar.UseHW)
            {
                int arrayLen = 0;
                string dbgStr = "";

                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_SET_BBAND_NCO, ref Data, ref arrayLen) < 0)
                {
                    dbgStr = "CmdSetBaseBandNco() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    result = -1;
                }

                // The expected length is the 20 bytes packed above.
                if (arrayLen != offset)
                {
                    dbgStr = "CmdSetBaseBandNco() error: data must be "
                        + offset.ToString() + " byte length";
                    PrintDebug(dbgStr);
                    result = -1;
                }
            }

            return result;
        }
        /// <summary>
        /// Sends the measured tune frequency and reads the sampling clock back into ClockFrequency.
        /// The buffer holds its own length (12), the rounded frequency as a uint, and a 4-byte slot
        /// that carries the clock value in the reply.
        /// </summary>
        private int CmdCalibClockFreqSampling(double ftuneMeasured)
        {
            int result = 0;
            byte[] Data = new byte[12];
            int offset = 0;
            int arrayLen = 0;

            int BufferLen = Data.Length;

            Array.Clear(Data, 0, Data.Length);

            if (GlobalVar.UseHW)
            {

                Array.Copy(BitConverter.GetBytes(Data.Length), 0, Data, offset, 4);
                offset += 4;

                // Math.Round rounds half to even by default: 1000.5 becomes 1000 and 1001.5
                // becomes 1002.
                uint ftuneRounded = (uint)Math.Round(ftuneMeasured);
                Array.Copy(BitConverter.GetBytes(ftuneRounded), 0, Data, offset, 4);
                offset += 4;

                string dbgStr = "";
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_SET_BBANDOFF_CLOCKCORR, ref Data, ref arrayLen) < 0)
                {
                    dbgStr = "CmdCalibClockFreqSampling() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    result = -1;
                }
                else
                {
                    // ClockFrequency is updated only when the reported length is 12; otherwise it
                    // keeps its previous value and the mismatch is logged.
                    if (arrayLen == BufferLen)
                    {
                        ClockFrequency = BitConverter.ToInt32(Data, offset);
                        dbgStr = "Freq tune measured is " + ftuneMeasured.ToString() + " Hz,  Clock Freq sampling is " + ClockFrequency.ToString() + " Hz";
                        PrintDebug(dbgStr);
                    }
                    else
                    {
                        dbgStr = "CmdCalibClockFreqSampling() error: data must be " + BufferLen.ToString() + " byte length";
                        PrintDebug(dbgStr);
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Sends a 16-byte buffer holding only its own length, and reads back three uint fields in
        /// Hz: nominal IF, measured IF and the ADC sampling clock. The ref outputs change only when
        /// the reported length is 16.
        /// </summary>
        private int CmdGetBBandFreqOffsetAndClockFreqSampling(ref double IFMeasured, ref double IFoffset, ref int FreqSampling)
        {
            int result = 0;
            byte[] Data = new byte[4 + 4 * 3];
            int offset = 0;
            int arrayLen = 0;

            int BufferLen = Data.Length;

            Array.Clear(Data, 0, Data.Length);

            if (GlobalVar.UseHW)
            {
                Array.Copy(BitConverter.GetBytes(Data.Length), 0, Data, offset, 4);
                offset += 4;

                string dbgStr = "";
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_GET_BBANDOFF_CLOCKCORR, ref Data, ref arrayLen) < 0)
                {
                    dbgStr = "CmdGetBBandFreqOffsetAndClockFreqSampling() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    result = -1;
                }
                else
                {
                    if (arrayLen == BufferLen)
                    {
                        UInt32 ifNominal = BitConverter.ToUInt32(Data, offset);
                        offset += 4;
                        UInt32 ifMeasured = BitConverter.ToUInt32(Data, offset);
                        offset += 4;
                        UInt32 clockFreqSampling_Hz = BitConverter.ToUInt32(Data, offset);
                        offset += 4;

                        IFMeasured = (double)ifMeasured;
                        // The offset is computed on int casts, so a measured IF below nominal
                        // gives a negative value. Example: nominal 10,700,000 and measured
                        // 10,699,850 give −150.
                        IFoffset = (int)ifMeasured - (int)ifNominal;
                        FreqSampling = (int)clockFreqSampling_Hz;

                        dbgStr = "IF nominal is " + ifNominal.ToString() + " Hz, IF measured is " + ifMeasured.ToString() + " Hz, Adc Freq sampling is " + clockFreqSampling_Hz.ToString() + " Hz";
                        PrintDebug(dbgStr);
                    }
                    else
                    {
                        dbgStr = "CmdGetBBandFreqOffsetAndClockFreqSampling() error: data must be " + BufferLen.ToString() + "byte length";
                        PrintDebug(dbgStr);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Sends a one-byte enable flag, as CmdEnableClockFreqCorrection does, but logs the OK
        /// message only when the reported length is 1.
        /// </summary>
        private int CmdEnableBBandLevelCalibration(bool enable)
        {
            int result = 0;
            byte[] Data = new byte[1];
            int arrayLen = 0;

            if (GlobalVar.UseHW)
            {
                string dbgStr = "";

                Data[0] = (enable ? (byte)1 : (byte)0);

                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_ENABLE_BBANDLEV, ref Data, ref arrayLen) < 0)
                {
                    dbgStr = "CmdEnableBBandLevelCalibration() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    result = -1;
                }

                if (arrayLen != Data.Length)
                {
                    dbgStr = "CmdEnableBBandLevelCalibration() error: data must be "
                        + Data.Length.ToString() + "byte length";
                    PrintDebug(dbgStr);
                    result = -1;
                }
                else
                {
                    if (enable)
                        dbgStr = "CmdEnableBBandLevelCalibration() OK: Base Band global level calibration enabled";
                    else
                        dbgStr = "CmdEnableBBandLevelCalibration() OK: Base Band global level calibration disabled";

                    PrintDebug(dbgStr);
                }
            }

            return result;
        }
        /// <summary>
        /// Sends 8 bytes, the buffer length and then the level, with the
        /// OCTA_CMD_EXTIO_WR_BBANDLEV_OFF command. Success requires a reported length of 8.
        /// </summary>
        private int CmdWriteEepromBBandGlobalLevel(double valuedB)
        {
            int result = 0;
            byte[] Data = new byte[4 + 4];  // buffer
            int offset = 0;
            int arrayLen = 0;

            Array.Clear(Data, 0, Data.Length);

            if (GlobalVar.UseHW)
            {
                Array.Copy(BitConverter.GetBytes(Data.Length), 0, Data, offset, 4);
                offset += 4;

                // The double is narrowed to float, so the value sent and the value logged both
                // carry only float precision.
                float tmp = (float)valuedB;
                Array.Copy(BitConverter.GetBytes(tmp), 0, Data, offset, 4);
                offset += 4;

                string dbgStr = "";
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_WR_BBANDLEV_OFF, ref Data, ref arrayLen) < 0)
                {
                    dbgStr = "CmdWriteEepromBBandGlobalLevel() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    result = -1;
                }
                else
                {
                    if (arrayLen == offset)
                    {
                        dbgStr = "CmdWriteEepromBBandGlobalLevel() Base Band global level write OK, " + tmp.ToString() + " dB";
                        PrintDebug(dbgStr);
                    }
                    else
                    {
                        dbgStr = "CmdWriteEepromBBandGlobalLevel() error: data must be " + offset.ToString() + " byte length";
                        PrintDebug(dbgStr);
                        result = -1;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Same layout, narrowing and length check as CmdWriteEepromBBandGlobalLevel, but sent with
        /// the OCTA_CMD_EXTIO_SET_BBANDLEV_OFF command.
        /// </summary>
        private int CmdSetEepromBBandGlobalLevel(double valuedB)
        {
            int result = 0;
            byte[] Data = new byte[4 + 4];  // buffer
            int offset = 0;
            int arrayLen = 0;

            Array.Clear(Data, 0, Data.Length);

            if (GlobalVar.UseHW)
            {
                Array.Copy(BitConverter.GetBytes(Data.Length), 0, Data, offset, 4);
                offset += 4;

                float tmp = (float)valuedB;
                Array.Copy(BitConverter.GetBytes(tmp), 0, Data, offset, 4);
                offset += 4;

                string dbgStr = "";
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_SET_BBANDLEV_OFF, ref Data, ref arrayLen) < 0)
                {
                    dbgStr = "CmdSetEepromBBandGlobalLevel() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    result = -1;
                }
                else
                {
                    if (arrayLen == offset)
                    {
                        dbgStr = "CmdSetEepromBBandGlobalLevel(): Base Band global level set OK, " + tmp.ToString() + " dB";
                        PrintDebug(dbgStr);
                    }
                    else
                    {
                        dbgStr = "CmdSetEepromBBandGlobalLevel() error: data must be " + offset.ToString() + " byte length";
                        PrintDebug(dbgStr);
                        result = -1;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Sends an 8-byte buffer with only its length filled in, and reads the level float from
        /// byte 4 of the reply into valuedB. valuedB changes only when the reply length is 8.
        /// </summary>
        private int CmdReadEepromBaseBandGlobalLevel(ref double valuedB)
        {
            int result = 0;

            byte[] Data = new byte[4 + 4];  // buffer

            int offset = 0;
            int arrayLen = 0;

            Array.Clear(Data, 0, Data.Length);

            if (GlobalVar.UseHW)
            {
                Array.Copy(BitConverter.GetBytes(Data.Length), 0, Data, offset, 4);
                offset += 4;

                // Skipping the empty float slot brings offset to 8, the full buffer length the
                // reply is checked against.
                offset += 4;

                string dbgStr = "";
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(OCTA_CMD_EXTIO_RD_BBANDLEV_OFF, ref Data, ref arrayLen) < 0)
                {
                    dbgStr = "CmdReadEepromBaseBandGlobalLevel() failed: unknown error on dll";
                    PrintDebug(dbgStr);
                    result = -1;
                }
                else
                {
                    if (arrayLen == offset)
                    {
                        float tmp = BitConverter.ToSingle(Data, 4);
                        valuedB = tmp;
                        dbgStr = "CmdReadEepromBaseBandGlobalLevel(): Base Band global level read OK, " + tmp.ToString() + " dB";
                        PrintDebug(dbgStr);
                    }
                    else
                    {
                        dbgStr = "CmdReadEepromBaseBandGlobalLevel() error: data must be " + offset.ToString() + " byte length";
                        PrintDebug(dbgStr);
                        result = -1;
                    }
                }
            }


            return result;
        }
    }
}
