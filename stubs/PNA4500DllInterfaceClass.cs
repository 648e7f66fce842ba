// Stand-in (see README) for the library of the OCTA USB receiver, PNA4500DllInterface.PNA4500DllInterfaceClass.
// It simulates one receiver from the scenario file (ReceiverScenario.cs, OctaScenario.xml): it keeps what the
// program sets (tuning, spectrum and channel parameters, FPGA and HW configuration, record/play mode, EEPROM,
// I2C front end; its last recording survives in a file of the user's temporary folder)
// and answers every command of fMain in the layout its caller checks. Not part of the real product.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using MainSolution;

namespace PNA4500DllInterface
{
    public static class PNA4500DllInterfaceClass
    {
        #region Constants
        private const int NominalClockHz = 122880000;       // ADC clock (fMain-tool: ClockFrequency = offset + 122880000)
        private const int RecordSeconds = 10;               // length of one recording (as GlobalVar.RecDurationTime_ms)
        private const double OverloadDbm = -15;             // a carrier this strong in the span overloads the front end
        private const byte EepromChip = 0x51;               // EEPROM of the front-end table (fMain.cs defaultFrontEndTable)
        private const ushort EepromBBandLevelAddr = 0x4028; // "IF2-Base Band global offset", float
        private const int MaxNeighbours = 32;
        private const int StatSymbols = 255, StatBlock = 17; // one burst of symbols, 15 blocks for the CRC count
        #endregion

        #region Receiver state
        private static readonly object sync = new object();
        private static ReceiverScenario scenario;
        private static readonly Stopwatch clock = Stopwatch.StartNew();     // TETRA slot timing
        private static bool started, gpsOn;
        private static int fpgaConfig;                                      // 0x14, 0x19, 0x26
        private static double ncoFloHz, ncoIfHz;                             // 0x15
        private static int specStart, specStop, cpBw, cpStep, nSpec, nPow;   // 0x26
        private static int[] hwConfig = new int[0];                         // 0x04
        private static int glbFreq;                                         // 0x1a
        private static float glbLevel, bbandLevel;
        private static int clockHz = NominalClockHz;
        private static readonly Dictionary<int, double> hwsParams = new Dictionary<int, double>();   // 0x07/0x08
        private static int acqMode;                                         // code 6: 0 live, 1 play, 2 record
        private static readonly Stopwatch recTimer = new Stopwatch();
        private static byte[] recSnapshot, playFile;                        // 0x31 header of the recorded file
        private static readonly string recordingFile = Path.Combine(Path.GetTempPath(), "OctaStandInRecording.bin");   // kept across program runs
        private static readonly Dictionary<byte, byte[]> i2c = new Dictionary<byte, byte[]>();
        private static readonly Dictionary<int, byte[]> eeprom = new Dictionary<int, byte[]>();
        #endregion

        #region Management
        /// <summary>Scenario in use (read on first use), shared with the PLL board stand-in.</summary>
        internal static ReceiverScenario CurrentScenario
        {
            get
            {
                lock (sync)
                {
                    // A scenario that can't be read leaves no device attached (as "none"); its error still reaches the caller.
                    if (scenario == null) { scenario = new ReceiverScenario(); scenario = ReceiverScenario.Load(); }
                    return scenario;
                }
            }
        }

        /// <summary>Start of the HW handling: 0 = OK, else a DeviceInfoHwClass code.</summary>
        public static int StartHwManagemt()
        {
            lock (sync)
            {
                if (!CurrentScenario.DevicePresent) return DeviceInfoHwClass.EXTIO_ERROR_OPEN_HW;
                started = true;
                return DeviceInfoHwClass.HW_NO_ERROR;
            }
        }

        /// <summary>Stops acquisition, recording and GPS.</summary>
        public static void StopHwManagemt()
        {
            lock (sync)
            {
                if (acqMode == 2) FinishRecording();
                acqMode = 0;
                started = false;
                gpsOn = false;
            }
        }

        /// <summary>
        /// One command of the device. data holds the request and receives the reply (replaced by a
        /// larger array where the reply does not fit); len receives the reply length. &lt;0 = error.
        /// </summary>
        public static int DecodeCmdVNALib(int cmd, ref byte[] data, ref int len)
        {
            lock (sync)
            {
                if (cmd == 0x10) return DeviceInfo(ref data, ref len);
                if (!CurrentScenario.DevicePresent || data == null) return -1;

                switch (cmd)
                {
                    case 0x04: return SweepTable(data, ref len);
                    case 0x07: return SetHwsParam(data, ref len);
                    case 0x08: return GetHwsParam(data, ref len);
                    case 0x0c: return I2C(data, ref len, true);
                    case 0x0d: return I2C(data, ref len, false);
                    case 0x0f: return TetraSpectrum(ref data, ref len);
                    case 0x11: return TetraDecode(ref data, ref len);
                    case 0x12:
                    case 0x23:
                    case 0x24:
                        // service enables, one byte
                        if (data.Length != 1) return -1;
                        len = 1;
                        return 0;
                    case 0x13: return MainSpectrum(ref data, ref len);
                    case 0x14:
                        if (data.Length < 12) return -1;
                        fpgaConfig = BitConverter.ToInt32(data, 4);
                        len = 12;
                        return 0;
                    case 0x15:
                        if (data.Length < 20) return -1;
                        ncoFloHz = BitConverter.ToDouble(data, 4);
                        ncoIfHz = BitConverter.ToDouble(data, 12);
                        len = 20;
                        return 0;
                    case 0x16:
                        if (data.Length != 8) return -1;
                        len = 8;
                        return 0;
                    case 0x18: return TetraStatistics(data, ref len);
                    case 0x19:
                        if (data.Length < 12) return -1;
                        fpgaConfig = BitConverter.ToInt32(data, 4);
                        len = 12;
                        return 0;
                    case 0x1a:
                        if (data.Length < 12) return -1;
                        glbFreq = BitConverter.ToInt32(data, 4);
                        glbLevel = BitConverter.ToSingle(data, 8);
                        len = 12;
                        return 0;
                    case 0x1b:
                        data = new byte[12];
                        Put(data, 0, glbFreq);
                        Array.Copy(BitConverter.GetBytes(glbLevel), 0, data, 4, 4);
                        Put(data, 8, (int)Math.Round(ncoFloHz));
                        len = 12;
                        return 0;
                    case 0x1c:
                    case 0x1e:
                        if (data.Length < 8) return -1;
                        bbandLevel = BitConverter.ToSingle(data, 4);
                        // only 0x1c writes it to the EEPROM
                        if (cmd == 0x1c) Array.Copy(data, 4, Chip(EepromChip), EepromBBandLevelAddr, 4);
                        len = 8;
                        return 0;
                    case 0x1d:
                        if (data.Length < 8) return -1;
                        Array.Copy(Chip(EepromChip), EepromBBandLevelAddr, data, 4, 4);
                        len = 8;
                        return 0;
                    case 0x1f:
                        if (data.Length < 16) return -1;
                        int ifNominal = (int)Math.Round(ncoIfHz);
                        Put(data, 4, ifNominal);
                        Put(data, 8, (int)Math.Round((double)ifNominal * NominalClockHz / clockHz) + glbFreq);
                        Put(data, 12, clockHz);
                        len = 16;
                        return 0;
                    case 0x26: return SpectrumParams(data, ref len);
                    case 0x27: return Constellation(ref data, ref len);
                    case 0x28:
                        // the measured tone corrects the ADC clock
                        if (data.Length < 12) return -1;
                        uint ftune = BitConverter.ToUInt32(data, 4);
                        if (ftune == 0 || Math.Round(ncoIfHz) <= 0) return -1;
                        clockHz = (int)Math.Round((double)NominalClockHz * Math.Round(ncoIfHz) / ftune);
                        Put(data, 8, clockHz);
                        len = 12;
                        return 0;
                    case 0x29: return GpsData(ref data, ref len);
                    case 0x2c: return Eeprom(data, ref len, 4, 6, 8, 10, true);
                    case 0x2d: return Eeprom(data, ref len, 4, 6, 8, 10, false);
                    case 0x2e: return CyControl(data, ref len);
                    case 0x2f: gpsOn = true; len = data.Length; return 0;
                    case 0x30: gpsOn = false; len = data.Length; return 0;
                    case 0x31:
                        if (playFile == null) { len = 0; return -1; }
                        data = (byte[])playFile.Clone();
                        len = data.Length;
                        return 0;
                    default:
                        return -1;
                }
            }
        }
        #endregion

        #region Identity (0x10)
        /// <summary>
        /// Opening the device reads the scenario again and resets the state (the EEPROM stays if the
        /// scenario is the same, else it restarts from the scenario's factory content; the last
        /// recording stays).
        /// Device opened: the 106-byte identity block of DeviceInfoHwClass.
        /// </summary>
        private static int DeviceInfo(ref byte[] data, ref int len)
        {
            string oldPath = scenario == null ? null : scenario.FilePath;
            scenario = new ReceiverScenario();     // no device while the file can't be read
            scenario = ReceiverScenario.Load();
            ResetState(scenario.FilePath != oldPath);
            len = 0;
            if (!scenario.DevicePresent) return DeviceInfoHwClass.EXTIO_ERROR_OPEN_HW;

            byte[] r = new byte[DeviceInfoHwClass.DEVICE_HW_INFO_LENGTH];
            Array.Copy(BitConverter.GetBytes(scenario.Vid), 0, r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_VID, 2);
            Array.Copy(BitConverter.GetBytes(scenario.Pid), 0, r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_PID, 2);
            Ascii(r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_SN, 32, scenario.Serial);
            Ascii(r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_NAME, 16, scenario.Name);
            Ascii(r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_COMPANY, 16, scenario.Company);
            Ascii(r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_MODEL, 16, scenario.Model);
            Put(r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_FORMAT, scenario.Format);
            Array.Copy(BitConverter.GetBytes(scenario.UsbVersion), 0, r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_USB_VER, 4);
            Array.Copy(BitConverter.GetBytes(scenario.HwVersion), 0, r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_HW_VER, 4);
            Array.Copy(BitConverter.GetBytes(scenario.FpgaVersion), 0, r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_FPGA_VER, 4);
            Array.Copy(BitConverter.GetBytes(scenario.DllVersion), 0, r, DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_DLL_VER, 4);
            data = r;
            len = r.Length;
            return 0;
        }

        private static void ResetState(bool eraseEeprom)
        {
            started = gpsOn = false;
            fpgaConfig = 0;
            ncoFloHz = ncoIfHz = 0;
            specStart = specStop = cpBw = cpStep = nSpec = nPow = 0;
            hwConfig = new int[0];
            glbFreq = 0;
            glbLevel = bbandLevel = 0;
            clockHz = NominalClockHz;
            hwsParams.Clear();
            recTimer.Reset();
            recSnapshot = null;
            // the device keeps its last recording and opens playing it
            playFile = File.Exists(recordingFile) ? File.ReadAllBytes(recordingFile) : null;
            acqMode = playFile == null ? 0 : 1;
            i2c.Clear();
            if (!eraseEeprom) return;
            eeprom.Clear();
            foreach (Tuple<byte, int, byte[]> block in scenario.Eeprom)
                for (int i = 0; i < block.Item3.Length; i++)
                    Chip(block.Item1)[(block.Item2 + i) & 0xFFFF] = block.Item3[i];
        }
        #endregion

        #region Receivers table and parameters (0x04, 0x26, 0x07, 0x08)
        /// <summary>Config, traces, 0, type, filter, length, nFreq; flags; freqs; nCfg; HW config words (kept for the recorded file).</summary>
        private static int SweepTable(byte[] data, ref int len)
        {
            if (data.Length < 28) return -1;
            int n = BitConverter.ToInt32(data, 24);
            int off = 28 + 5 * n;
            if (n < 0 || data.Length < off + 4) return -1;
            int k = BitConverter.ToInt32(data, off);
            if (k < 0 || data.Length < off + 4 + 4 * k) return -1;

            hwConfig = new int[k];
            for (int i = 0; i < k; i++) hwConfig[i] = BitConverter.ToInt32(data, off + 4 + 4 * i);
            len = data.Length;
            return 0;
        }

        /// <summary>Span and channels to measure; reply: points at offset 8, power channels at 12.</summary>
        private static int SpectrumParams(byte[] data, ref int len)
        {
            if (data.Length < 32) return -1;
            fpgaConfig = BitConverter.ToInt32(data, 4);
            specStart = BitConverter.ToInt32(data, 12);
            specStop = BitConverter.ToInt32(data, 16);
            cpBw = BitConverter.ToInt32(data, 20);
            cpStep = BitConverter.ToInt32(data, 24);
            nSpec = BitConverter.ToUInt16(data, 28);
            nPow = 0;
            if (cpStep > 0)
            {
                nPow = (int)Math.Floor((double)(specStop - specStart) / cpStep + 0.5);
                // TETRA raster: odd number, one channel on the centre (as GlobalVar.CheckStartStop_daCenter)
                if (cpStep == ReceiverScenario.ChannelHz && nPow % 2 == 0) nPow--;
                if (nPow < 0) nPow = 0;
            }
            Put(data, 8, nSpec);
            Put(data, 12, nPow);
            len = 32;
            return 32;
        }

        /// <summary>Centre of power channel i, laid out like the program's frequency table.</summary>
        private static double PowerChannelFreq(int i)
        {
            double width = cpStep == ReceiverScenario.ChannelHz ? cpStep : (double)(specStop - specStart) / nPow;
            return Centre() + (specStart + specStop) / 2.0 + (i - (nPow - 1) / 2.0) * width;
        }

        private static int SetHwsParam(byte[] data, ref int len)
        {
            if (data.Length < 16) return -1;
            int code = BitConverter.ToInt32(data, 4);
            double v = BitConverter.ToDouble(data, 8);
            if (code == 6)
            {
                int mode = (int)Math.Floor(v + 0.5);
                if (acqMode == 2 && mode != 2) FinishRecording();
                if (mode == 2 && acqMode != 2) StartRecording();
                acqMode = mode;
            }
            else
                hwsParams[code] = v;
            len = BitConverter.ToInt32(data, 0);
            return 0;
        }

        private static int GetHwsParam(byte[] data, ref int len)
        {
            if (data.Length < 16) return -1;
            int code = BitConverter.ToInt32(data, 4);
            double v;
            if (code == 6)
            {
                // a recording ends by itself
                if (acqMode == 2 && recTimer.Elapsed.TotalSeconds >= RecordSeconds)
                {
                    FinishRecording();
                    acqMode = 0;
                }
                v = acqMode;
            }
            else if (!hwsParams.TryGetValue(code, out v))
                return -1;
            Array.Copy(BitConverter.GetBytes(v), 0, data, 8, 8);
            len = BitConverter.ToInt32(data, 0);
            return 0;
        }

        /// <summary>File header kept at start: CF, max span, span, the 8 HW config words of the sweep table (front end first).</summary>
        private static void StartRecording()
        {
            byte[] r = new byte[48];
            Array.Copy(BitConverter.GetBytes((ulong)Math.Round(ncoFloHz)), 0, r, 0, 8);
            int span = specStop - specStart;
            int maxSpan = fpgaConfig == 2 ? GlobalVar.MaxFrequencySpan_192k
                        : fpgaConfig == 3 ? GlobalVar.MaxFrequencySpan_1536k
                        : fpgaConfig == 4 ? GlobalVar.MaxFrequencySpan_6144k : span;
            Put(r, 8, maxSpan);
            Put(r, 12, span);
            for (int i = 0; i < 8 && i < hwConfig.Length; i++) Put(r, 16 + 4 * i, hwConfig[i]);
            recSnapshot = r;
            recTimer.Restart();
        }

        private static void FinishRecording()
        {
            playFile = recSnapshot;
            if (playFile != null) File.WriteAllBytes(recordingFile, playFile);
            recTimer.Reset();
        }

        /// <summary>Centre of the spectrum in Hz: the live tuning, or while playing the recorded file's.</summary>
        private static double Centre()
        {
            return acqMode == 1 && playFile != null ? BitConverter.ToUInt64(playFile, 0) : ncoFloHz;
        }
        #endregion

        #region Spectrum and channel powers (0x13, 0x0f)
        /// <summary>Reply: i32 M, M levels, i32 P, P channel powers (ptsSize bytes each).</summary>
        private static int MainSpectrum(ref byte[] data, ref int len)
        {
            if (!started || data.Length < 16) return -1;
            int fs = BitConverter.ToInt32(data, 4), fe = BitConverter.ToInt32(data, 8);
            int m = BitConverter.ToUInt16(data, 12), ps = BitConverter.ToUInt16(data, 14);
            double ofs = LevelOffset();

            byte[] r = new byte[8 + (m + nPow) * ps];
            int off = 0;
            Put(r, off, m); off += 4;
            for (int i = 0; i < m; i++, off += ps)
                PutLevel(r, off, ps, scenario.LevelAt(Centre() + fs + (double)i * (fe - fs) / m) + ofs, false);
            Put(r, off, nPow); off += 4;
            for (int i = 0; i < nPow; i++, off += ps)
                PutLevel(r, off, ps, scenario.ChannelPower(PowerChannelFreq(i), cpBw) + ofs, true);

            data = r;
            len = r.Length;
            return r.Length;
        }

        /// <summary>Request f, start, stop, points, ptsSize. Reply: i32 ch, i32 N, N levels, f32 channel power.</summary>
        private static int TetraSpectrum(ref byte[] data, ref int len)
        {
            if (!started || data.Length < 16) return -1;
            uint f = BitConverter.ToUInt32(data, 0);
            int fs = BitConverter.ToInt32(data, 4), fe = BitConverter.ToInt32(data, 8);
            int n = BitConverter.ToUInt16(data, 12), ps = BitConverter.ToUInt16(data, 14);
            double ofs = LevelOffset();

            byte[] r = new byte[8 + n * ps + 4];
            Put(r, 0, ReceiverScenario.ChannelOf(f));
            Put(r, 4, n);
            int off = 8;
            for (int i = 0; i < n; i++, off += ps)
                PutLevel(r, off, ps, scenario.LevelAt(f + fs + (double)i * (fe - fs) / n) + ofs, false);
            Array.Copy(BitConverter.GetBytes((float)(scenario.ChannelPower(f, fe - fs) + ofs)), 0, r, off, 4);

            data = r;
            len = r.Length;
            return r.Length;
        }

        private static double LevelOffset()
        {
            return glbLevel + (float.IsNaN(bbandLevel) ? 0 : bbandLevel);
        }

        /// <summary>Level coding of the replies: 1 byte 50-dBm, 2 bytes (50-dBm)*100, 4 bytes float dBm.</summary>
        private static void PutLevel(byte[] r, int off, int ps, double dBm, bool signed)
        {
            double v = 50 - dBm;
            switch (ps)
            {
                case 1: r[off] = (byte)Math.Max(0, Math.Min(255, Math.Round(v))); break;
                case 2:
                    double c = Math.Round(v * 100);
                    byte[] b = signed ? BitConverter.GetBytes((short)Math.Max(short.MinValue, Math.Min(short.MaxValue, c)))
                                      : BitConverter.GetBytes((ushort)Math.Max(0, Math.Min(ushort.MaxValue, c)));
                    Array.Copy(b, 0, r, off, 2);
                    break;
                case 4: Array.Copy(BitConverter.GetBytes((float)dBm), 0, r, off, 4); break;
            }
        }
        #endregion

        #region TETRA receivers (0x27, 0x18, 0x11)
        /// <summary>
        /// π/4-DQPSK symbols as the receiver sees them after the AGC: amplitude and noise follow the
        /// level of the carrier at the frequency. sent[k] is the phase index sent.
        /// </summary>
        private static double[] Symbols(uint f, int n, int[] sent, out double sigma)
        {
            double s = scenario.CarrierPowerLin(f, ReceiverScenario.ChannelHz);
            double noise = ReceiverScenario.ToLin(scenario.NoiseFloor);
            double a = Math.Sqrt(s / (s + noise));
            sigma = Math.Sqrt(noise / (s + noise) / 2);
            double[] iq = new double[2 * n];
            for (int k = 0; k < n; k++)
            {
                sent[k] = ReceiverScenario.Next(8);
                double ph = sent[k] * Math.PI / 4;
                iq[2 * k] = a * Math.Cos(ph) + sigma * ReceiverScenario.Gauss();
                iq[2 * k + 1] = a * Math.Sin(ph) + sigma * ReceiverScenario.Gauss();
            }
            return iq;
        }

        /// <summary>Request idx, f, count. Reply: i32 ch, i32 count, count × (f32 I, f32 Q).</summary>
        private static int Constellation(ref byte[] data, ref int len)
        {
            if (!started || data.Length < 12) return -1;
            uint f = BitConverter.ToUInt32(data, 4);
            int n = BitConverter.ToInt32(data, 8);
            if (n < 0) return -1;
            double sigma;
            double[] iq = Symbols(f, n, new int[n], out sigma);

            byte[] r = new byte[Math.Max(data.Length, 8 + 8 * n)];
            Put(r, 0, ReceiverScenario.ChannelOf(f));
            Put(r, 4, n);
            for (int i = 0; i < iq.Length; i++)
                Array.Copy(BitConverter.GetBytes((float)iq[i]), 0, r, 8 + 4 * i, 4);
            data = r;
            len = r.Length;
            return r.Length;
        }

        /// <summary>
        /// Reply: ch, consterr (vector error, hundredths of %), synczerr (blocks with more than 3
        /// wrong symbols), crc (blocks with a wrong symbol), tdelayerr (ns), pfreqerr (Hz).
        /// </summary>
        private static int TetraStatistics(byte[] data, ref int len)
        {
            if (!started || data.Length < 24) return -1;
            uint f = BitConverter.ToUInt32(data, 4);
            int[] sent = new int[StatSymbols];
            double sigma;
            double[] iq = Symbols(f, StatSymbols, sent, out sigma);

            // vector error to the nearest ideal point
            double pow = 0, err = 0;
            for (int k = 0; k < StatSymbols; k++) pow += iq[2 * k] * iq[2 * k] + iq[2 * k + 1] * iq[2 * k + 1];
            double rms = Math.Sqrt(pow / StatSymbols);
            int crc = 0, sync = 0, blockErr = 0;
            for (int k = 0; k < StatSymbols; k++)
            {
                int got = ((int)Math.Round(Math.Atan2(iq[2 * k + 1], iq[2 * k]) / (Math.PI / 4)) + 8) % 8;
                double di = iq[2 * k] - rms * Math.Cos(got * Math.PI / 4), dq = iq[2 * k + 1] - rms * Math.Sin(got * Math.PI / 4);
                err += di * di + dq * dq;
                if (got != sent[k]) blockErr++;
                if ((k + 1) % StatBlock == 0)
                {
                    if (blockErr > 0) crc++;
                    if (blockErr > 3) sync++;
                    blockErr = 0;
                }
            }
            Carrier c = scenario.CarrierAt(f);

            Put(data, 0, ReceiverScenario.ChannelOf(f));
            Put(data, 4, (int)Math.Round(10000 * Math.Sqrt(err / StatSymbols) / rms));
            Put(data, 8, sync);
            Put(data, 12, crc);
            Put(data, 16, (int)Math.Round(1000 * sigma * ReceiverScenario.Gauss()));
            Put(data, 20, c == null ? 0 : (int)Math.Round(c.FreqHz - f));
            len = 24;
            return 0;
        }

        /// <summary>
        /// Cell of the carrier on f, if the C/N is enough; else no decode (-1).
        /// Reply: ch, 15 u32 of the main cell, nadj × (carrier, dl, ul, mcc, mnc, la).
        /// </summary>
        private static int TetraDecode(ref byte[] data, ref int len)
        {
            if (!started || data.Length < 8) return -1;
            uint f = BitConverter.ToUInt32(data, 4);
            Carrier c = scenario.CarrierAt(f);
            len = 0;
            if (c == null || c.Cell == null || c.Level - scenario.NoiseFloor < ReceiverScenario.DecodeMinSnrDb)
                return -1;

            Cell cell = c.Cell;
            int nadj = Math.Min(cell.Neighbours.Count, MaxNeighbours);
            int size = 64 + 24 * nadj;
            if (data.Length < size) data = new byte[size];
            Array.Clear(data, 0, data.Length);

            // TETRA timing: slot 85/6 ms, 4 slots per frame, 18 frames, 60 multiframes
            long slots = clock.ElapsedMilliseconds * 6 / 85;
            long frames = slots / 4;
            uint[] main = { cell.DlUsage, cell.Cc, (uint)(slots % 4), (uint)(frames % 18 + 1), (uint)(frames / 18 % 60 + 1),
                            cell.Mcc, cell.Mnc, cell.MainCarrier, cell.DlHz, cell.UlHz, 1, cell.TxPwrMax, cell.RxLevMin, cell.La, (uint)nadj };
            Put(data, 0, ReceiverScenario.ChannelOf(f));
            int off = 4;
            foreach (uint v in main) { Put(data, off, (int)v); off += 4; }
            for (int j = 0; j < nadj; j++)
            {
                Cell nb = cell.Neighbours[j];
                foreach (uint v in new uint[] { nb.MainCarrier, nb.DlHz, nb.UlHz, nb.Mcc, nb.Mnc, nb.La }) { Put(data, off, (int)v); off += 4; }
            }
            len = off;
            return 0;
        }
        #endregion

        #region GPS (0x29)
        /// <summary>
        /// Reply: i32 text length, status (bit0 FIFO full, bit2 overload), text = 11-char key
        /// (UTC second) then NMEA $GNGGA of the scenario's position. GPS off: length 0 only.
        /// </summary>
        private static int GpsData(ref byte[] data, ref int len)
        {
            if (!started || data.Length < 4) return -1;
            if (!gpsOn)
            {
                Put(data, 0, 0);
                len = 4;
                return 0;
            }

            byte status = 0;
            foreach (Carrier c in scenario.Carriers)
                if (c.Level >= OverloadDbm && c.FreqHz >= ncoFloHz + specStart && c.FreqHz <= ncoFloHz + specStop)
                    status |= 4;

            DateTime utc = DateTime.UtcNow;
            CultureInfo inv = CultureInfo.InvariantCulture;
            string body;
            if (scenario.HasGps)
            {
                double la = Math.Abs(scenario.Latitude), lo = Math.Abs(scenario.Longitude);
                body = string.Format(inv, "GNGGA,{0:HHmmss.ff},{1:00}{2:00.0000},{3},{4:000}{5:00.0000},{6},1,{7:00},0.9,{8:0.0},M,,M,,",
                    utc, Math.Floor(la), (la - Math.Floor(la)) * 60, scenario.Latitude < 0 ? "S" : "N",
                    Math.Floor(lo), (lo - Math.Floor(lo)) * 60, scenario.Longitude < 0 ? "W" : "E", scenario.Satellites, scenario.Altitude);
            }
            else
                body = string.Format(inv, "GNGGA,{0:HHmmss.ff},,,,,0,00,99.9,,M,,M,,", utc);
            byte cs = 0;
            foreach (char ch in body) cs ^= (byte)ch;
            string text = utc.ToString("HHmmss", inv) + ".00\r\n" + "$" + body + "*" + cs.ToString("X2") + "\r\n";

            byte[] t = Encoding.ASCII.GetBytes(text);
            if (data.Length < 5 + t.Length) data = new byte[5 + t.Length];
            Put(data, 0, t.Length);
            data[4] = status;
            Array.Copy(t, 0, data, 5, t.Length);
            len = 5 + t.Length;
            return 0;
        }
        #endregion

        #region Front end I2C, EEPROM, Cypress (0x0c, 0x0d, 0x2c, 0x2d, 0x2e)
        /// <summary>Frame: i32 total, u8 control, u16 n, payload. Writes keep, reads return the last write.</summary>
        private static int I2C(byte[] data, ref int len, bool write)
        {
            if (data.Length < 7) return -1;
            int total = BitConverter.ToInt32(data, 0), n = BitConverter.ToUInt16(data, 5);
            if (total != data.Length || 7 + n != total) return -1;
            byte control = data[4];
            byte[] reg;
            if (write)
            {
                reg = new byte[n];
                Array.Copy(data, 7, reg, 0, n);
                i2c[control] = reg;
            }
            else
            {
                Array.Clear(data, 7, n);
                if (i2c.TryGetValue(control, out reg)) Array.Copy(reg, 0, data, 7, Math.Min(n, reg.Length));
            }
            len = total;
            return 0;
        }

        /// <summary>EEPROM write/read of n bytes at addr of chip cs; offsets of the fields in the frame.</summary>
        private static int Eeprom(byte[] data, ref int len, int csOff, int addrOff, int cntOff, int payOff, bool write)
        {
            if (data.Length < payOff) return -1;
            byte cs = data[csOff];
            int total = BitConverter.ToInt32(data, 0);
            int addr = BitConverter.ToUInt16(data, addrOff), n = BitConverter.ToUInt16(data, cntOff);
            if (total != data.Length || payOff + n > total) return -1;
            byte[] chip = Chip(cs);
            for (int i = 0; i < n; i++)
            {
                if (write) chip[(addr + i) & 0xFFFF] = data[payOff + i];
                else data[payOff + i] = chip[(addr + i) & 0xFFFF];
            }
            len = total;
            return 0;
        }

        /// <summary>
        /// Control transfer: i32 total, bmRequestType, bRequest, wValue, wIndex, wLength, payload.
        /// bRequest 0xA2 is the EEPROM (wValue address, wIndex low byte chip); other OUT requests are
        /// accepted, other IN requests are not served.
        /// </summary>
        private static int CyControl(byte[] data, ref int len)
        {
            if (data.Length < 12) return -1;
            bool inDir = (data[4] & 0x80) != 0;
            if (data[5] == CypressUsbCommand.REQUEST_CODE_EEPROM)
                return Eeprom(data, ref len, 8, 6, 10, 12, !inDir);
            if (inDir || BitConverter.ToInt32(data, 0) != data.Length) return -1;
            len = data.Length;
            return 0;
        }

        /// <summary>EEPROM chip content, blank = 0xFF.</summary>
        private static byte[] Chip(byte cs)
        {
            byte[] chip;
            if (!eeprom.TryGetValue(cs, out chip))
            {
                chip = new byte[0x10000];
                for (int i = 0; i < chip.Length; i++) chip[i] = 0xFF;
                eeprom[cs] = chip;
            }
            return chip;
        }
        #endregion

        #region Helpers
        private static void Put(byte[] r, int off, int v)
        {
            Array.Copy(BitConverter.GetBytes(v), 0, r, off, 4);
        }

        private static void Ascii(byte[] r, int off, int field, string s)
        {
            byte[] b = Encoding.ASCII.GetBytes(s ?? "");
            Array.Copy(b, 0, r, off, Math.Min(b.Length, field - 1));
        }
        #endregion
    }
}
