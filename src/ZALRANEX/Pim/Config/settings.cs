/*
 * Maps the PIM settings XML file onto classes whose lower-case names become the element and
 * attribute names. LoadFromFile deserializes a whole file into a new settings object and
 * SaveToFile writes one back, replacing the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ZALRANEX.Pim.Config
{
    /// <summary>
    /// The ZALRANEX-PIM settings file: server, credentials and per-application key/value entries.
    /// </summary>
    [XmlRoot("settings", IsNullable = false)]
    public class settings
    {
        /// <summary>
        /// Nested objects and lists start non-null, so a newly built settings object can be saved
        /// and its properties read without null checks.
        /// </summary>
        public settingsServer server { get; set; } = new settingsServer();

        public settingsAuthentication authentication { get; set; } = new settingsAuthentication();

        /// <summary>
        /// Each app is written as a repeated &lt;app&gt; element directly under &lt;settings&gt;,
        /// with no wrapping list element.
        /// </summary>
        [XmlElement("app")]
        public List<settingsApp> app { get; set; } = new List<settingsApp>();

        public static settings LoadFromFile(string fileName)
        {
            var serializer = new XmlSerializer(typeof(settings));
            using (var stream = File.OpenRead(fileName))
            {
                // Malformed XML makes XmlSerializer throw InvalidOperationException; a missing
                // file throws from File.OpenRead.
                return (settings)serializer.Deserialize(stream);
            }
        }

        public void SaveToFile(string fileName)
        {
            var serializer = new XmlSerializer(typeof(settings));
            // File.Create truncates an existing file before writing.
            using (var stream = File.Create(fileName))
            {
                serializer.Serialize(stream, this);
            }
        }
    }

    public class settingsServer
    {
        public string address { get; set; }
    }

    public class settingsAuthentication
    {
        public settingsAuthenticationCredentials credentials { get; set; } = new settingsAuthenticationCredentials();
    }

    public class settingsAuthenticationCredentials
    {
        public string username { get; set; }

        public string password { get; set; }
    }

    public class settingsApp
    {
        /// <summary>
        /// Written as an attribute of &lt;app&gt;, not as a child element.
        /// </summary>
        [XmlAttribute]
        public string name { get; set; }

        /// <summary>
        /// Each entry is a repeated &lt;add&gt; element with key and value attributes.
        /// </summary>
        [XmlElement("add")]
        public List<settingsAppAdd> add { get; set; } = new List<settingsAppAdd>();

        public bool ContainsAdd(string key)
        {
            // Exact, case-sensitive key match; duplicate keys in the list are not rejected.
            return add.Any(a => a.key == key);
        }
    }

    public class settingsAppAdd
    {
        [XmlAttribute]
        public string key { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }
}
