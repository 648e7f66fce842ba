using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace MainSolution
{
    /// <summary>
    /// Tuning table: read from the device EEPROM (through GlobalVar.HwCommandIntrf) or, as a
    /// fallback, from TuningTable.xml in GlobalVar.default_ProjectsPath.
    /// EEPROM layout (chip 0x51, 1 address byte, from EEPROM_TABLE_ADDR): u16 row count, then per row
    /// FreqStart, FreqStop, CFReference, IF1, IF2 (double, MHz), IsOL1fixed, OL1mode, SignOL1
    /// (signed), SwapIQ (one byte each).
    /// </summary>
    public class TuningFreqXmlfile
    {
        public const string FILE_NAME = "TuningTable.xml";
        public const byte EEPROM_CONTROL = 0x51;
        public const byte EEPROM_ADDR_BYTES = 0x01;
        public const ushort EEPROM_TABLE_ADDR = 0x4100;
        public const int EEPROM_ROW_LEN = 5 * sizeof(double) + 4;
        public const int MAX_ROWS = 512;

        #region EEPROM
        /// <summary>
        /// Reads the table from the EEPROM. Returns the number of rows (GlobalVar.RetState.OK or more),
        /// or EEpromTypes.EepromError.NULL (no interface / exception), GlobalVar.EepromError.READ_ERROR
        /// (read failed), GlobalVar.EepromError.NULL_TABLE (blank table),
        /// EEpromTypes.EepromError.NOT_ALIGNED_DATA (size or contents do not fit the layout).
        /// </summary>
        public int ReadAndConvertEEpromBytesToTable(int nb_debug, ref List<TuningTableRecord> table)
        {
            try
            {
                if (GlobalVar.HwCommandIntrf == null || GlobalVar.HwCommandIntrf._eeReadCmd == null)
                    return (int)EEpromTypes.EepromError.NULL;

                byte[] head = GlobalVar.HwCommandIntrf._eeReadCmd(nb_debug, EEPROM_CONTROL, EEPROM_ADDR_BYTES, EEPROM_TABLE_ADDR, sizeof(ushort));
                if (head == null || head.Length < sizeof(ushort))
                    return (int)GlobalVar.EepromError.READ_ERROR;

                int rows = BitConverter.ToUInt16(head, 0);
                // blank or erased memory
                if (rows == 0 || rows == 0xFFFF)
                    return (int)GlobalVar.EepromError.NULL_TABLE;
                if (rows > MAX_ROWS)
                    return (int)EEpromTypes.EepromError.NOT_ALIGNED_DATA;

                ushort len = (ushort)(rows * EEPROM_ROW_LEN);
                byte[] data = GlobalVar.HwCommandIntrf._eeReadCmd(nb_debug, EEPROM_CONTROL, EEPROM_ADDR_BYTES, (ushort)(EEPROM_TABLE_ADDR + sizeof(ushort)), len);
                if (data == null)
                    return (int)GlobalVar.EepromError.READ_ERROR;
                if (data.Length != len)
                    return (int)EEpromTypes.EepromError.NOT_ALIGNED_DATA;

                List<TuningTableRecord> read = new List<TuningTableRecord>();
                for (int pos = 0; pos < len; pos += EEPROM_ROW_LEN)
                {
                    TuningTableRecord r = new TuningTableRecord();
                    r.FreqStart = BitConverter.ToDouble(data, pos);
                    r.FreqStop = BitConverter.ToDouble(data, pos + 8);
                    r.CFReference = BitConverter.ToDouble(data, pos + 16);
                    r.IF1 = BitConverter.ToDouble(data, pos + 24);
                    r.IF2 = BitConverter.ToDouble(data, pos + 32);
                    r.IsOL1fixed = data[pos + 40];
                    r.OL1mode = (pllMode)data[pos + 41];
                    r.SignOL1 = (sbyte)data[pos + 42];
                    r.SwapIQ = data[pos + 43];
                    r.Unit = "MHz";
                    // an invalid band means corrupted data
                    if (double.IsNaN(r.FreqStart) || double.IsNaN(r.FreqStop) || r.FreqStart > r.FreqStop)
                        return (int)EEpromTypes.EepromError.NOT_ALIGNED_DATA;
                    read.Add(r);
                }

                table = read;
                return table.Count;
            }
            catch (Exception)
            {
                return (int)EEpromTypes.EepromError.NULL;
            }
        }
        #endregion

        #region XML FILE
        /// <summary>
        /// Loads TuningTable.xml into GlobalVar.tuningTable: clearTable empties the table first;
        /// loadDefault also loads the &lt;Default&gt; row into GlobalVar.tuningRowDefault.
        /// A missing or unreadable file leaves everything as it is.
        /// </summary>
        public void LoadTuningTableFromFile(bool clearTable, bool loadDefault)
        {
            string file = Path.Combine(GlobalVar.default_ProjectsPath, FILE_NAME);
            List<TuningTableRecord> rows = new List<TuningTableRecord>();
            TuningTableRecord def = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    XmlElement e = node as XmlElement;
                    if (e == null)
                        continue;
                    if (e.Name == "Row")
                        rows.Add(ReadRecord(e));
                    else if (e.Name == "Default")
                        def = ReadRecord(e);
                }
            }
            catch (Exception)
            {
                return;
            }

            if (clearTable)
                GlobalVar.tuningTable.Table.Clear();
            GlobalVar.tuningTable.Table.AddRange(rows);
            if (loadDefault && def != null)
                GlobalVar.tuningRowDefault.Copy(def);
        }

        private static TuningTableRecord ReadRecord(XmlElement e)
        {
            TuningTableRecord r = new TuningTableRecord();
            r.Unit = e.HasAttribute("Unit") ? e.GetAttribute("Unit") : r.Unit;
            r.FreqStart = ReadDouble(e, "FreqStart", r.FreqStart);
            r.FreqStop = ReadDouble(e, "FreqStop", r.FreqStop);
            r.CFReference = ReadDouble(e, "CFReference", r.CFReference);
            r.IF1 = ReadDouble(e, "IF1", r.IF1);
            r.IF2 = ReadDouble(e, "IF2", r.IF2);
            r.IsOL1fixed = (int)ReadDouble(e, "IsOL1fixed", r.IsOL1fixed);
            if (e.HasAttribute("OL1mode"))
                r.OL1mode = (pllMode)Enum.Parse(typeof(pllMode), e.GetAttribute("OL1mode"), true);
            r.SignOL1 = (int)ReadDouble(e, "SignOL1", r.SignOL1);
            r.SwapIQ = (int)ReadDouble(e, "SwapIQ", r.SwapIQ);
            return r;
        }

        private static double ReadDouble(XmlElement e, string name, double def)
        {
            return e.HasAttribute(name) ? double.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture) : def;
        }
        #endregion
    }
}
