using System;
using System.IO;
using System.Xml;

namespace MainSolution
{
    /// <summary>
    /// Keyed XML configuration file (e.g. Srv01.xml): Settings["key"].Value reads or writes
    /// the text of the element "key" under the root &lt;Settings&gt;; Save writes the file.
    /// Reading a key that is not in the file throws "Node not found"; writing creates it.
    /// </summary>
    public class Xmlconfig
    {
        private XmlDocument doc = new XmlDocument();

        /// <summary>
        /// A node of the file; this[name] is its child element name.
        /// </summary>
        public class ConfigSetting
        {
            private XmlElement parent;
            private string name;

            public ConfigSetting(XmlElement parent, string name)
            {
                this.parent = parent;
                this.name = name;
            }

            public ConfigSetting this[string key]
            {
                get { return new ConfigSetting(GetElement(true), key); }
            }

            public string Value
            {
                get
                {
                    XmlElement e = GetElement(false);
                    if (e == null)
                        throw new Exception("Node not found");
                    return e.InnerText;
                }
                set
                {
                    GetElement(true).InnerText = value;
                }
            }

            private XmlElement GetElement(bool create)
            {
                if (name == null)
                    return parent;
                XmlElement e = parent[name];
                if (e == null && create)
                {
                    e = parent.OwnerDocument.CreateElement(name);
                    parent.AppendChild(e);
                }
                return e;
            }
        }

        public ConfigSetting Settings { get; private set; }

        /// <summary>
        /// Loads the file; with create a missing or unreadable file starts as an empty configuration
        /// (to be written by Save), otherwise it throws.
        /// </summary>
        public Xmlconfig(string file, bool create)
        {
            try
            {
                doc.Load(file);
            }
            catch (Exception)
            {
                if (!create)
                    throw;
                doc = new XmlDocument();
                doc.AppendChild(doc.CreateElement("Settings"));
            }
            Settings = new ConfigSetting(doc.DocumentElement, null);
        }

        public void Save(string file)
        {
            string dir = Path.GetDirectoryName(file);
            if (dir.Length > 0)
                Directory.CreateDirectory(dir);
            doc.Save(file);
        }
    }
}
