// Stand-in (see README): the radio scene of the simulated OCTA USB receiver, read from a scenario file
// (stubs/OctaScenario.xml), used by the stand-ins of the device library (PNA4500DllInterfaceClass)
// and of the PLL board (PPMClass). Not part of the real product.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Xml;

namespace PNA4500DllInterface
{
    /// <summary>
    /// Simulated receiver's scenario: identity, TETRA cells, carriers, GPS, PLL board.
    /// </summary>
    internal class ReceiverScenario
    {
        #region Settings
        public const string SettingName = "OctaScenario";   // appSetting (path, or "none")
        public const string EnvName = "OCTA_SCENARIO";      // environment variable, wins over the appSetting
        public const string DefaultFile = "OctaScenario.xml";
        public const string NoDevice = "none";
        #endregion

        #region TETRA channel raster (as GlobalVar.ConvertCHtoFreq)
        public const double ChannelHz = 25000;
        public const double RasterBaseHz = 300012500;
        public const double DecodeMinSnrDb = 10;            // C/N needed to decode a cell
        #endregion

        public string FilePath = "";
        public bool DevicePresent;
        public string Company = "", Name = "", Model = "", Serial = "";
        public ushort Vid, Pid;
        public int Format;
        public float UsbVersion, HwVersion, FpgaVersion, DllVersion;
        public double NoiseFloor = -118, Jitter = 0;
        public bool HasGps;
        public double Latitude, Longitude, Altitude;
        public int Satellites;
        public string PllFirmware;                          // null: no PLL board answers
        public List<Carrier> Carriers = new List<Carrier>();
        public List<Tuple<byte, int, byte[]>> Eeprom = new List<Tuple<byte, int, byte[]>>();   // chip, address, bytes

        private static readonly Random rnd = new Random();

        #region Loading
        /// <summary>
        /// Reads the scenario named by OCTA_SCENARIO, else by the appSetting OctaScenario, else
        /// OctaScenario.xml beside this assembly. Relative paths start from the program folder.
        /// </summary>
        public static ReceiverScenario Load()
        {
            string setting = Environment.GetEnvironmentVariable(EnvName);
            if (string.IsNullOrEmpty(setting))
                setting = ConfigurationManager.AppSettings[SettingName];
            if (string.IsNullOrEmpty(setting))
                setting = Path.Combine(Path.GetDirectoryName(typeof(ReceiverScenario).Assembly.Location), DefaultFile);

            ReceiverScenario sc = new ReceiverScenario();
            if (string.Equals(setting.Trim(), NoDevice, StringComparison.OrdinalIgnoreCase))
                return sc;

            sc.FilePath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, setting));
            XmlDocument doc = new XmlDocument();
            doc.Load(sc.FilePath);
            XmlElement root = doc.DocumentElement;
            sc.NoiseFloor = Num(root, "noiseFloor", -118);
            sc.Jitter = Num(root, "jitter", 0);

            XmlElement dev = root["device"];
            sc.DevicePresent = dev != null;
            if (dev != null)
            {
                sc.Company = dev.GetAttribute("company");
                sc.Name = dev.GetAttribute("name");
                sc.Model = dev.GetAttribute("model");
                sc.Serial = dev.GetAttribute("serial");
                sc.Vid = (ushort)Hex(dev, "vid");
                sc.Pid = (ushort)Hex(dev, "pid");
                sc.Format = (int)Hex(dev, "format");
                sc.UsbVersion = (float)Num(dev, "usbVersion", 0);
                sc.HwVersion = (float)Num(dev, "hwVersion", 0);
                sc.FpgaVersion = (float)Num(dev, "fpgaVersion", 0);
                sc.DllVersion = (float)Num(dev, "dllVersion", 0);
            }

            XmlElement gps = root["gps"];
            sc.HasGps = gps != null;
            if (gps != null)
            {
                sc.Latitude = Num(gps, "lat", 0);
                sc.Longitude = Num(gps, "lon", 0);
                sc.Altitude = Num(gps, "alt", 0);
                sc.Satellites = (int)Num(gps, "satellites", 0);
            }

            XmlElement pll = root["pll"];
            if (pll != null) sc.PllFirmware = pll.GetAttribute("firmware");

            // factory EEPROM content (hex bytes)
            foreach (XmlElement e in root.GetElementsByTagName("eeprom"))
            {
                string[] hex = e.InnerText.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                byte[] bytes = new byte[hex.Length];
                for (int i = 0; i < hex.Length; i++) bytes[i] = Convert.ToByte(hex[i], 16);
                sc.Eeprom.Add(Tuple.Create((byte)Hex(e, "chip"), (int)Hex(e, "addr"), bytes));
            }

            // cells and carriers
            List<Cell> cells = new List<Cell>();
            foreach (XmlNode n in root.ChildNodes)
            {
                XmlElement e = n as XmlElement;
                if (e == null) continue;
                if (e.Name == "carrier")
                    sc.Carriers.Add(new Carrier(HzFromMHz(e, "freq"), Num(e, "level", sc.NoiseFloor), null));
                else if (e.Name == "cell")
                {
                    Cell c = new Cell();
                    c.DlHz = (uint)Math.Round(HzFromMHz(e, "freq"));
                    c.MainCarrier = (uint)ChannelOf(c.DlHz);
                    c.UlHz = e.HasAttribute("ul") ? (uint)Math.Round(HzFromMHz(e, "ul")) : c.DlHz - 10000000;
                    c.Mcc = (uint)Num(e, "mcc", 0);
                    c.Mnc = (uint)Num(e, "mnc", 0);
                    c.La = (uint)Num(e, "la", 0);
                    c.Cc = (uint)Num(e, "cc", 0);
                    c.DlUsage = (uint)Num(e, "dlUsage", 0);
                    c.TxPwrMax = (uint)Num(e, "txPwrMax", 0);
                    c.RxLevMin = (uint)Num(e, "rxLevMin", 0);
                    c.Element = e;
                    cells.Add(c);
                    sc.Carriers.Add(new Carrier(c.DlHz, Num(e, "level", sc.NoiseFloor), c));
                    foreach (XmlElement k in e.GetElementsByTagName("carrier"))
                        sc.Carriers.Add(new Carrier(HzFromMHz(k, "freq"), Num(k, "level", sc.NoiseFloor), c));
                }
            }

            // neighbours: from the named cell or the element
            foreach (Cell c in cells)
            {
                foreach (XmlElement k in c.Element.GetElementsByTagName("neighbour"))
                {
                    uint dl = (uint)Math.Round(HzFromMHz(k, "freq"));
                    Cell other = cells.Find(x => x.DlHz == dl) ?? new Cell { DlHz = dl, UlHz = dl - 10000000, Mcc = c.Mcc, Mnc = c.Mnc };
                    Cell nb = new Cell
                    {
                        DlHz = dl,
                        MainCarrier = (uint)ChannelOf(dl),
                        UlHz = k.HasAttribute("ul") ? (uint)Math.Round(HzFromMHz(k, "ul")) : other.UlHz,
                        Mcc = (uint)Num(k, "mcc", other.Mcc),
                        Mnc = (uint)Num(k, "mnc", other.Mnc),
                        La = (uint)Num(k, "la", other.La)
                    };
                    c.Neighbours.Add(nb);
                }
            }
            return sc;
        }

        private static double Num(XmlElement e, string name, double def)
        {
            return e.HasAttribute(name) ? double.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture) : def;
        }

        private static long Hex(XmlElement e, string name)
        {
            string s = e.GetAttribute(name);
            if (s == "") return 0;
            return s.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt64(s.Substring(2), 16) : long.Parse(s, CultureInfo.InvariantCulture);
        }

        private static double HzFromMHz(XmlElement e, string name)
        {
            return Num(e, name, 0) * 1e6;
        }
        #endregion

        #region Signal model
        public static int ChannelOf(double fHz)
        {
            int ch = (int)Math.Round((fHz - RasterBaseHz) / ChannelHz);
            return ch < 0 ? 0 : ch;
        }

        public static double ToLin(double dBm) { return Math.Pow(10, dBm / 10); }
        public static double ToDb(double lin) { return 10 * Math.Log10(lin); }

        /// <summary>
        /// Spectral shape of a TETRA carrier (raised cosine, 18 ksym/s, roll-off 0.35):
        /// 1 up to ±5.85 kHz, 0 beyond ±12.15 kHz.
        /// </summary>
        public static double Shape(double dfHz)
        {
            double d = Math.Abs(dfHz);
            if (d <= 5850) return 1;
            if (d >= 12150) return 0;
            return 0.5 * (1 + Math.Cos(Math.PI * (d - 5850) / 6300));
        }

        /// <summary>Noise floor in dBm, with the scenario's ripple.</summary>
        public double NoiseDb()
        {
            return NoiseFloor + Jitter * Gauss();
        }

        /// <summary>Spectrum level (dBm) at one frequency: noise plus every carrier's shape.</summary>
        public double LevelAt(double fHz)
        {
            double lin = ToLin(NoiseDb());
            foreach (Carrier c in Carriers)
                lin += ToLin(c.Level) * Shape(fHz - c.FreqHz);
            return ToDb(lin);
        }

        /// <summary>Carriers' power (mW) inside a channel of bandwidth bwHz centred on fHz.</summary>
        public double CarrierPowerLin(double fHz, double bwHz)
        {
            double lin = 0;
            foreach (Carrier c in Carriers)
            {
                // shape integrated in 100 Hz steps
                double inside = 0, total = 0;
                for (double df = -12150; df <= 12150; df += 100)
                {
                    double s = Shape(df);
                    total += s;
                    if (Math.Abs(c.FreqHz + df - fHz) <= bwHz / 2) inside += s;
                }
                lin += ToLin(c.Level) * inside / total;
            }
            return lin;
        }

        /// <summary>Channel power (dBm) of a channel: carriers inside plus the noise of its bandwidth.</summary>
        public double ChannelPower(double fHz, double bwHz)
        {
            return ToDb(CarrierPowerLin(fHz, bwHz) + ToLin(NoiseDb() + 10 * Math.Log10(bwHz / ChannelHz)));
        }

        /// <summary>The strongest carrier within half a channel of fHz, or null.</summary>
        public Carrier CarrierAt(double fHz)
        {
            Carrier best = null;
            foreach (Carrier c in Carriers)
                if (Math.Abs(c.FreqHz - fHz) < ChannelHz / 2 && (best == null || c.Level > best.Level))
                    best = c;
            return best;
        }

        public static double Gauss()
        {
            lock (rnd) return Math.Sqrt(-2 * Math.Log(1 - rnd.NextDouble())) * Math.Cos(2 * Math.PI * rnd.NextDouble());
        }

        public static int Next(int max)
        {
            lock (rnd) return rnd.Next(max);
        }
        #endregion
    }

    /// <summary>One carrier (Hz, dBm), with the cell it belongs to (null: not TETRA).</summary>
    internal class Carrier
    {
        public double FreqHz;
        public double Level;
        public Cell Cell;

        public Carrier(double freqHz, double level, Cell cell)
        {
            FreqHz = freqHz;
            Level = level;
            Cell = cell;
        }
    }

    /// <summary>TETRA cell as the decode reports it.</summary>
    internal class Cell
    {
        public uint Mcc, Mnc, La, Cc, MainCarrier, DlHz, UlHz, DlUsage, TxPwrMax, RxLevMin;
        public List<Cell> Neighbours = new List<Cell>();
        public XmlElement Element;
    }
}
