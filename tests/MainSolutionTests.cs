/*
 * Checks the static helpers of GlobalVar and the classes around it. The areas covered are
 * parameter clamping, channel and frequency conversion, the sweep table, markers, XML settings and
 * config, the EEPROM PLL reference, the tuning table, device info, preamplifier codes and running
 * statistics. GlobalVar is static and shared, so the fields below snapshot every value a test
 * changes when the instance is built. Dispose writes those values back after each test, since
 * xUnit makes one instance per test. EEPROM tests install a HwCommandInterface whose read and
 * write delegates work on a plain byte array, so GlobalVar's EEPROM routines run without a device.
 */
using MainSolution;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>
/// Rules of MainSolution the program relies on. GlobalVar is shared by every test, so what these tests
/// change is put back after each one.
/// </summary>
public class MainSolutionTests : IDisposable
{
    /// <summary>
    /// Field initialisers run before each test body, so these hold the values the test starts from.
    /// </summary>
    private readonly double center = GlobalVar.CenterFreqManual.UiVal, start = GlobalVar.StartFrequency.UiVal, stop = GlobalVar.StopFrequency.UiVal;
    private readonly int span = GlobalVar.GloabalSpan.UiVal, bw = GlobalVar.BwFilterIdx.UiVal, points = GlobalVar.SweepPointN.UiVal, channel = GlobalVar.TetraChannel.UiVal;
    private readonly double if2 = GlobalVar.CalibrationIf2Frequency.Value;
    private readonly TraceMeas meas = GlobalVar.TraceMeasOCTA;
    private readonly HwCommandInterface hw = GlobalVar.HwCommandIntrf;
    private readonly FrontEndgroup frontEnd = GlobalVar.FrontendWork;
    private readonly string projects = GlobalVar.default_ProjectsPath;
    /// <summary>
    /// A new list holds the current rows, so clearing GlobalVar's table in Dispose does not lose
    /// them; the row objects themselves are shared.
    /// </summary>
    private readonly List<TuningTableRecord> tuning = new List<TuningTableRecord>(GlobalVar.tuningTable.Table);
    /// <summary>
    /// A separate record is filled by Copy, because Dispose writes back into the same GlobalVar
    /// object through Copy instead of replacing it.
    /// </summary>
    private readonly TuningTableRecord tuningDefault = Copy(GlobalVar.tuningRowDefault);
    /// <summary>
    /// The GUID makes the folder unique per instance. Tests create it only when they write there,
    /// and Dispose deletes it recursively if it exists.
    /// </summary>
    private readonly string tmp = Path.Combine(Path.GetTempPath(), "octa-ms-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// AutoCorrectionFreq is not captured; it is simply reset to false.
    /// </summary>
    public void Dispose()
    {
        GlobalVar.CenterFreqManual.UiVal = center; GlobalVar.StartFrequency.UiVal = start; GlobalVar.StopFrequency.UiVal = stop;
        GlobalVar.GloabalSpan.UiVal = span; GlobalVar.BwFilterIdx.UiVal = bw; GlobalVar.SweepPointN.UiVal = points; GlobalVar.TetraChannel.UiVal = channel;
        GlobalVar.AutoCorrectionFreq = false;
        GlobalVar.CalibrationIf2Frequency.Value = if2;
        GlobalVar.TraceMeasOCTA = meas;
        GlobalVar.HwCommandIntrf = hw;
        GlobalVar.FrontendWork = frontEnd;
        GlobalVar.default_ProjectsPath = projects;
        // Clear followed by AddRange refills the existing list instead of assigning a new one.
        GlobalVar.tuningTable.Table.Clear();
        GlobalVar.tuningTable.Table.AddRange(tuning);
        GlobalVar.tuningRowDefault.Copy(tuningDefault);
        if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
    }

    [Fact]
    public void IntParameter_SettersClampToLimits_ConstructorKeepsStartValues()
    {
        IntParameter p = new IntParameter(-69, 500, 1, 0, -200);
        // The constructor stores its start values as given: HwVal reads 500 without the clamping
        // the setters apply.
        Assert.Equal(500, p.HwVal);

        // Out-of-range sets are clamped to the constructor's limits: UiVal 10 becomes 0, and HwVal
        // -300 becomes -200.
        p.UiVal = 10;
        p.HwVal = -300;
        Assert.Equal(0, p.UiVal);
        Assert.Equal(-200, p.HwVal);
    }

    [Fact]
    public void ChannelAndFrequency_ConvertBothWays_AndSnapCentreToChannel()
    {
        // Channel 3700 is 392.5125 MHz (392512500 Hz) and converts back to 3700; 250 MHz gives
        // channel 0.
        Assert.Equal(392.5125, GlobalVar.ConvertCHtoFreq(3700), 6);
        Assert.Equal(392512500u, GlobalVar.ConvertCHtoFreqHz(3700));
        Assert.Equal(3700, GlobalVar.CalculateChannel(392.5125));
        Assert.Equal(0, GlobalVar.CalculateChannel(250));

        // With auto-correction on and the 25 kHz grid, ConvertCh_to_Freq(0) snaps a centre of
        // 392.52 MHz onto channel 3700, 7.5 kHz away. It also rewrites the centre to that
        // channel's 392.5125.
        GlobalVar.AutoCorrectionFreq = true;
        GlobalVar.BwFilterIdx.UiVal = 6;            // TETRA filter, 25 kHz grid
        GlobalVar.CenterFreqManual.UiVal = 392.52;
        GlobalVar.ConvertCh_to_Freq(0);
        Assert.Equal(3700, GlobalVar.TetraChannel.UiVal);
        Assert.Equal(392.5125, GlobalVar.CenterFreqManual.UiVal, 6);
    }

    [Fact]
    public void SweepTable_OnTheChannelGridHasAnOddPointCountAroundTheCentre()
    {
        // A 5 MHz span on the 25 kHz grid around 392.5125 MHz gives 199 points (200 steps made
        // odd). The sweep then runs from 390.025 to 395.000 MHz, centred on 392.5125.
        GlobalVar.BwFilterIdx.UiVal = 6;
        GlobalVar.CenterFreqManual.UiVal = 392.5125;
        GlobalVar.GloabalSpan.UiVal = 5000000;
        GlobalVar.CheckStartStop_daCenter();
        Assert.Equal(199, GlobalVar.SweepPointN.UiVal);                        // 200 steps, made odd
        Assert.Equal(390.025, GlobalVar.StartFrequencySweep.UiVal, 6);
        Assert.Equal(395.000, GlobalVar.StopFrequencySweep.UiVal, 6);

        // With the 5 kHz step, the user's start and stop set the sweep instead of the channel
        // grid: 1000 points from 390.0125 MHz.
        GlobalVar.BwFilterIdx.UiVal = 0;            // 5 kHz step: user start/stop kept
        GlobalVar.CheckStartStop_daCenter();
        Assert.Equal(1000, GlobalVar.SweepPointN.UiVal);
        Assert.Equal(390.0125, GlobalVar.StartFrequencySweep.UiVal, 6);
    }

    [Fact]
    public void MarkerStatusString_LoadsAndSavesTheSameFields()
    {
        // Markers must exist before a status string can be loaded into index 2.
        GlobalVar.CreateMarkers();
        // The semicolon fields load into marker 2; the abscissa field 39251 reads back as 392.51.
        // Writing marker 2 out must give the same string, so loading and saving agree field for
        // field.
        GlobalVar.LoadMkStatusFromString("True;True;LOG_MAG;39251;MHz;dBm;120", 2);

        Assert.True(GlobalVar.markers[2].Selected);
        Assert.Equal(392.51, GlobalVar.markers[2].AbscissaValue, 6);
        Assert.Equal("True;True;LOG_MAG;39251;MHz;dBm;120", GlobalVar.GenerateMkStatusString(2));
    }

    [Fact]
    public void SettingsXml_SavesAndLoadsBack_HardwareSectionOnlyWhenAsked()
    {
        // Loading from a folder that has no file leaves values unchanged. The save then writes the
        // current values, with both flags set.
        SettingsXmlfile xml = new SettingsXmlfile();
        GlobalVar.CenterFreqManual.UiVal = 400.25;
        GlobalVar.CalibrationIf2Frequency.Value = 10.7;
        GlobalVar.TraceMeasOCTA = TraceMeas.Mean;
        xml.LoadSettingsFromFile(tmp, true);        // no file yet: nothing changes
        Assert.Equal(400.25, GlobalVar.CenterFreqManual.UiVal);
        xml.SaveSettingsToFile(true, true);

        // The values are changed after saving. Loading without the hardware flag restores the
        // centre and trace mode but leaves IF2 at 45.5.
        GlobalVar.CenterFreqManual.UiVal = 392.5125;
        GlobalVar.CalibrationIf2Frequency.Value = 45.5;
        GlobalVar.TraceMeasOCTA = TraceMeas.peak;
        xml.LoadSettingsFromFile(tmp, false);
        Assert.Equal(400.25, GlobalVar.CenterFreqManual.UiVal);
        Assert.Equal(TraceMeas.Mean, GlobalVar.TraceMeasOCTA);
        Assert.Equal(45.5, GlobalVar.CalibrationIf2Frequency.Value);

        // Loading with the flag also brings back the saved IF2 of 10.7.
        xml.LoadSettingsFromFile(tmp, true);
        Assert.Equal(10.7, GlobalVar.CalibrationIf2Frequency.Value);
    }

    [Fact]
    public void Xmlconfig_MissingFileOrKeyThrows_WrittenKeyReadsBack()
    {
        string file = Path.Combine(tmp, "Srv01.xml");
        // Without the create flag a missing file throws; with it, an empty config is made.
        Assert.ThrowsAny<Exception>(() => new Xmlconfig(file, false));

        Xmlconfig cfg = new Xmlconfig(file, true);
        // Reading an unset key throws a plain Exception with the message "Node not found".
        // Assigning Value creates the key, and Save writes it so a fresh reader sees "None".
        Assert.Equal("Node not found", Assert.Throws<Exception>(() => cfg.Settings["ServiceStatus"].Value).Message);
        cfg.Settings["ServiceStatus"].Value = "None";
        cfg.Save(file);

        Assert.Equal("None", new Xmlconfig(file, false).Settings["ServiceStatus"].Value);
    }

    /// <summary>An EEPROM image reached through HwCommandInterface, as fMain hands it in.</summary>
    private static byte[] UseEeprom()
    {
        // A 64 KB image, all zero at start. Writes copy data into it at addr, and reads copy len
        // bytes out of it.
        byte[] ee = new byte[0x10000];
        // Only the last two delegates touch memory; the others return 0 or null. The array is
        // returned so tests can set bytes directly.
        GlobalVar.HwCommandIntrf = new HwCommandInterface(en => 0, (dr, cr, v, i, p) => 0, (dr, cr, v, i, len) => null,
            (nb, cs, bx, addr, data) => { Array.Copy(data, 0, ee, addr, data.Length); return 0; },
            (nb, cs, bx, addr, len) => { byte[] d = new byte[len]; Array.Copy(ee, addr, d, 0, len); return d; });
        return ee;
    }

    [Fact]
    public void PllReference_WrittenToEepromReadsBack_BlankMemoryIsReported()
    {
        // On the untouched image the read reports -2. After writing 50000000, the read returns 0
        // and that value.
        UseEeprom();
        uint reference = 1;
        Assert.Equal(-2, GlobalVar.ReadPLLRefFromEEprom(ref reference));

        Assert.Equal(0, GlobalVar.WritePLLRefToEEprom(50000000));
        Assert.Equal(0, GlobalVar.ReadPLLRefFromEEprom(ref reference));
        Assert.Equal(50000000u, reference);
    }

    [Fact]
    public void TuningTable_ReadFromEeprom_FindsTheRowOfAFrequency()
    {
        byte[] ee = UseEeprom();
        List<TuningTableRecord> rows = new List<TuningTableRecord>();
        // Memory with no table yields NULL_TABLE.
        Assert.Equal((int)GlobalVar.EepromError.NULL_TABLE, GlobalVar.tuningXml.ReadAndConvertEEpromBytesToTable(12, ref rows));

        // The layout written here is a 2-byte row count, then for each row five 8-byte doubles and
        // four flag bytes. The first two doubles are start and stop, and the last is IF2.
        int pos = TuningFreqXmlfile.EEPROM_TABLE_ADDR;
        BitConverter.GetBytes((ushort)2).CopyTo(ee, pos);
        pos += 2;
        foreach (double[] r in new[] { new double[] { 300, 400, 350, 70, 45.5 }, new double[] { 400, 470, 450, 70, 21.4 } })
        {
            for (int i = 0; i < r.Length; i++, pos += 8)
                BitConverter.GetBytes(r[i]).CopyTo(ee, pos);
            ee[pos] = 0; ee[pos + 1] = (byte)pllMode.cf_var; ee[pos + 2] = 0xFF; ee[pos + 3] = 1;    // OL1 tuned, sign -1, IQ swapped
            pos += 4;
        }
        // Both rows are read. Row 1 carries IF2 21.4, and its sign byte 0xFF becomes -1.
        Assert.Equal(2, GlobalVar.tuningXml.ReadAndConvertEEpromBytesToTable(12, ref rows));
        Assert.Equal(21.4, rows[1].IF2);
        Assert.Equal(-1, rows[1].SignOL1);

        TuningTableClass table = new TuningTableClass();
        table.Table.AddRange(rows);
        // 430 MHz given in Hz falls in row 1 (400–470). 100 MHz lies in no row, so FindRow gives
        // -1.
        Assert.Equal(1, table.FindRow(430000000, "Hz"));
        Assert.Equal(-1, table.FindRow(100, "MHz"));

        // Overwriting row 0's start with 500, above its stop of 400, makes the read reject the
        // table as NOT_ALIGNED_DATA.
        BitConverter.GetBytes(500.0).CopyTo(ee, TuningFreqXmlfile.EEPROM_TABLE_ADDR + 2);       // start above stop
        Assert.Equal((int)EEpromTypes.EepromError.NOT_ALIGNED_DATA, GlobalVar.tuningXml.ReadAndConvertEEpromBytesToTable(12, ref rows));
    }

    /// <summary>
    /// Returns a new record filled from r by Copy.
    /// </summary>
    private static TuningTableRecord Copy(TuningTableRecord r)
    {
        TuningTableRecord c = new TuningTableRecord();
        c.Copy(r);
        return c;
    }

    [Fact]
    public void TuningTable_XmlFallbackReplacesTheTableAndSetsTheDefaultRow()
    {
        // The fallback reads its file from default_ProjectsPath, which is pointed at the temp
        // folder here.
        Directory.CreateDirectory(tmp);
        GlobalVar.default_ProjectsPath = tmp;
        File.WriteAllText(Path.Combine(tmp, TuningFreqXmlfile.FILE_NAME), "<TuningTable><Default Unit=\"MHz\" CFReference=\"350\" IF2=\"45.5\"/>" +
            "<Row Unit=\"MHz\" FreqStart=\"300\" FreqStop=\"400\" IsOL1fixed=\"0\" OL1mode=\"cf_var\" SignOL1=\"-1\"/></TuningTable>");
        // The extra row added first must be gone after loading, because the file's rows replace
        // the list.
        GlobalVar.tuningTable.Table.Add(new TuningTableRecord());

        // The file has one row covering 300–400 MHz with OL1mode cf_var. Its Default element sets
        // tuningRowDefault's IF2 to 45.5.
        GlobalVar.tuningXml.LoadTuningTableFromFile(true, true);
        Assert.Single(GlobalVar.tuningTable.Table);
        Assert.Equal(pllMode.cf_var, GlobalVar.tuningTable.Table[0].OL1mode);
        Assert.Equal(0, GlobalVar.tuningTable.FindRow(350, "MHz"));
        Assert.Equal(45.5, GlobalVar.tuningRowDefault.IF2);
    }

    [Fact]
    public void DeviceIdentity_StringsThatFillTheirFieldsEndAtTheFieldEnd()
    {
        // Each string is written at its field's address with no terminator, and the serial number
        // fills its field completely. From the format address to the end every byte is 0x41, so no
        // field is followed by a zero byte and decoding must stop at each field's end.
        byte[] block = new byte[DeviceInfoHwClass.DEVICE_HW_INFO_LENGTH];
        foreach (var f in new[] { Tuple.Create(DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_SN, "SIM0001-ABCDEFGHIJKLMNOPQRSTUVWX"),
            Tuple.Create(DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_NAME, "OCTA"), Tuple.Create(DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_COMPANY, "RENSARA-ELECTRON"),
            Tuple.Create(DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_MODEL, "OCTA-RX-1234567X") })
            System.Text.Encoding.ASCII.GetBytes(f.Item2).CopyTo(block, f.Item1);
        for (int i = DeviceInfoHwClass.DEVICE_HW_INFO_ADDR_FORMAT; i < block.Length; i++)
            block[i] = 0x41;                        // no zero byte after the model either

        DeviceInfoHwClass device = new DeviceInfoHwClass();
        Assert.Equal(0, device.InitializeDeviceInfoHw(block, block.Length));
        Assert.Equal("SIM0001-ABCDEFGHIJKLMNOPQRSTUVWX", device.SerialNumber);
        Assert.Equal("OCTA", device.Name);
        Assert.Equal("RENSARA-ELECTRON", device.Company);
        Assert.Equal("OCTA-RX-1234567X", device.Model);
    }

    [Fact]
    public void Preamplifier_DecodedSwitchesEncodeToTheSameCode()
    {
        // A fresh FrontEndgroup gives each decode a clean set of switches. Each code decoded into
        // the switches must encode back to the same code.
        GlobalVar.FrontendWork = new FrontEndgroup();
        foreach (PreAmplifierIndex code in new[] { PreAmplifierIndex.Inactive, PreAmplifierIndex.OutOfLine, PreAmplifierIndex.Active12dB })
        {
            GlobalVar.DecodePreamplifer((int)code);
            Assert.Equal((int)code, GlobalVar.EncodePreamplifer());
        }
    }

    [Fact]
    public void Statistic_KeepsRunningMinMaxMeanAndDispersion_RestartClears()
    {
        // For the values 2, 4 and 6 the expected results are count 3, min 2, max 6 and mean 4.
        // Dispersion is the population variance, (4 + 0 + 4) / 3 = 8/3, and the standard deviation
        // is its square root.
        EvrivexStatistic st = new EvrivexStatistic();
        st.RestartCalc();
        foreach (double v in new[] { 2.0, 4.0, 6.0 })
            st.Value = v;

        Assert.Equal(3, st.Counter);
        Assert.Equal(2, st.MinVal);
        Assert.Equal(6, st.MaxVal);
        Assert.Equal(4f, st.AVG);
        Assert.Equal(8.0 / 3, st.Disp, 9);
        Assert.Equal(Math.Sqrt(8.0 / 3), st.Standard_Deviation(), 9);
        // The internal stopwatch is running after RestartCalc and the values.
        Assert.True(st._timer.IsRunning);

        // RestartCalc clears the running figures: after a single -1, the count is 1 and max is -1,
        // not 6.
        st.RestartCalc();
        st.Value = -1;
        Assert.Equal(1, st.Counter);
        Assert.Equal(-1, st.MaxVal);
    }
}
