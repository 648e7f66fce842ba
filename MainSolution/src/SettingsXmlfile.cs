/*
 * Stores a subset of the program's global settings in an XML file with root element OCTA and two
 * sections, Software and Hardware. LoadSettingsFromFile remembers the folder it was given, so a
 * later SaveSettingsToFile writes back to that same folder. Loading parses each element with
 * ReadDouble and assigns the result straight into GlobalVar. Saving builds a fresh document from
 * the current GlobalVar values and replaces the whole file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace MainSolution
{
    /// <summary>
    /// Settings saved in OCTA-settings.xml (stand-alone use): the measurement settings that
    /// SwSettingsCheck / InitGraphicFromSettingFile check and show after loading (section Software)
    /// and the calibration references of the device (section Hardware). Numbers are written in the
    /// invariant culture.
    /// </summary>
    public class SettingsXmlfile
    {
        public const string FILE_NAME = "OCTA-settings.xml";

        /// <summary>
        /// Target of SaveSettingsToFile until the first load replaces it.
        /// </summary>
        private string folder = GlobalVar.default_ProjectsPath;

        #region LOAD
        /// <summary>
        /// Reads the file from the folder path (remembered for SaveSettingsToFile); hw also loads the
        /// Hardware section. A missing or unreadable file leaves the current values (those read
        /// before an unreadable value stay loaded).
        /// </summary>
        public void LoadSettingsFromFile(string path, bool hw)
        {
            // Stored before the existence check, so even a load that finds no file sends later
            // saves to this folder.
            folder = path;
            string file = Path.Combine(folder, FILE_NAME);
            if (!File.Exists(file))
                return;
            // Any parse or XML error is swallowed; fields assigned before the failing element keep
            // their new values.
            try
            {
                LoadSettings(file, hw);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Software is always applied; Hardware only when hw is true.
        /// </summary>
        private static void LoadSettings(string file, bool hw)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);

            XmlNode sw = doc.DocumentElement.SelectSingleNode("Software");
            if (sw != null)
            {
                GlobalVar.CenterFreqManual.UiVal = ReadDouble(sw, "CenterFreqManual", GlobalVar.CenterFreqManual.UiVal);
                // Values for integer settings are read as double and cast, which truncates toward
                // zero: "2.7" becomes 2, "-2.7" becomes -2.
                GlobalVar.GloabalSpan.UiVal = (int)ReadDouble(sw, "GlobalSpan", GlobalVar.GloabalSpan.UiVal);
                GlobalVar.StartFrequency.UiVal = ReadDouble(sw, "StartFrequency", GlobalVar.StartFrequency.UiVal);
                GlobalVar.StopFrequency.UiVal = ReadDouble(sw, "StopFrequency", GlobalVar.StopFrequency.UiVal);
                GlobalVar.BwFilterIdx.UiVal = (int)ReadDouble(sw, "BwFilterIdx", GlobalVar.BwFilterIdx.UiVal);
                GlobalVar.SweepPointN.UiVal = (int)ReadDouble(sw, "SweepPointN", GlobalVar.SweepPointN.UiVal);
                GlobalVar.RefLevel.UiVal = ReadDouble(sw, "RefLevel", GlobalVar.RefLevel.UiVal);
                GlobalVar.dBPerDivIdx.UiVal = (int)ReadDouble(sw, "dBPerDivIdx", GlobalVar.dBPerDivIdx.UiVal);
                GlobalVar.NDivX.UiVal = (int)ReadDouble(sw, "NDivX", GlobalVar.NDivX.UiVal);
                // Goes through int before the enum, so a stored "1" is read as 1.0, then 1, then
                // the TraceState with value 1.
                GlobalVar.TraceStateOCTA = (TraceState)(int)ReadDouble(sw, "TraceState", (int)GlobalVar.TraceStateOCTA);
                GlobalVar.TraceMeasOCTA = (TraceMeas)(int)ReadDouble(sw, "TraceMeas", (int)GlobalVar.TraceMeasOCTA);
            }

            XmlNode hwNode = doc.DocumentElement.SelectSingleNode("Hardware");
            if (hw && hwNode != null)
            {
                GlobalVar.CalibrationIf2Frequency.Value = ReadDouble(hwNode, "CalibrationIf2Frequency", GlobalVar.CalibrationIf2Frequency.Value);
                GlobalVar.CalibrationPll1Frequency.Value = ReadDouble(hwNode, "CalibrationPll1Frequency", GlobalVar.CalibrationPll1Frequency.Value);
                GlobalVar.EnablePll1Reference = (int)ReadDouble(hwNode, "EnablePll1Reference", GlobalVar.EnablePll1Reference);
                GlobalVar.pll1OpMode.UiVal = (int)ReadDouble(hwNode, "pll1OpMode", GlobalVar.pll1OpMode.UiVal);
            }
        }

        /// <summary>
        /// Returns def when the element is absent; text that the invariant culture cannot parse as
        /// a double throws, and LoadSettingsFromFile swallows the exception.
        /// </summary>
        private static double ReadDouble(XmlNode section, string name, double def)
        {
            XmlNode n = section.SelectSingleNode(name);
            return n == null ? def : double.Parse(n.InnerText, CultureInfo.InvariantCulture);
        }
        #endregion

        #region SAVE
        /// <summary>
        /// Writes the file to the folder of the last load: hw writes the Hardware section, sw
        /// the Software section.
        /// </summary>
        public void SaveSettingsToFile(bool hw, bool sw)
        {
            // Always a new document, so a section whose flag is false is missing from the saved
            // file: saving with hw false drops Hardware values that an earlier save wrote.
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = doc.CreateElement("OCTA");
            doc.AppendChild(root);

            if (sw)
            {
                XmlElement s = AddSection(root, "Software");
                Write(s, "CenterFreqManual", GlobalVar.CenterFreqManual.UiVal);
                Write(s, "GlobalSpan", GlobalVar.GloabalSpan.UiVal);
                Write(s, "StartFrequency", GlobalVar.StartFrequency.UiVal);
                Write(s, "StopFrequency", GlobalVar.StopFrequency.UiVal);
                Write(s, "BwFilterIdx", GlobalVar.BwFilterIdx.UiVal);
                Write(s, "SweepPointN", GlobalVar.SweepPointN.UiVal);
                Write(s, "RefLevel", GlobalVar.RefLevel.UiVal);
                Write(s, "dBPerDivIdx", GlobalVar.dBPerDivIdx.UiVal);
                Write(s, "NDivX", GlobalVar.NDivX.UiVal);
                Write(s, "TraceState", (int)GlobalVar.TraceStateOCTA);
                Write(s, "TraceMeas", (int)GlobalVar.TraceMeasOCTA);
            }
            if (hw)
            {
                XmlElement h = AddSection(root, "Hardware");
                Write(h, "CalibrationIf2Frequency", GlobalVar.CalibrationIf2Frequency.Value);
                Write(h, "CalibrationPll1Frequency", GlobalVar.CalibrationPll1Frequency.Value);
                Write(h, "EnablePll1Reference", GlobalVar.EnablePll1Reference);
                Write(h, "pll1OpMode", GlobalVar.pll1OpMode.UiVal);
            }

            // Does nothing if the folder already exists; without it, Save would fail on a folder
            // that has not been created yet.
            Directory.CreateDirectory(folder);
            doc.Save(Path.Combine(folder, FILE_NAME));
        }

        private static XmlElement AddSection(XmlElement root, string name)
        {
            XmlElement e = root.OwnerDocument.CreateElement(name);
            root.AppendChild(e);
            return e;
        }

        private static void Write(XmlElement section, string name, double value)
        {
            XmlElement e = section.OwnerDocument.CreateElement(name);
            // "R" gives text that parses back to the same double; integer settings are passed as
            // double and written without decimals, e.g. 401 as "401".
            e.InnerText = value.ToString("R", CultureInfo.InvariantCulture);
            section.AppendChild(e);
        }
        #endregion
    }
}
