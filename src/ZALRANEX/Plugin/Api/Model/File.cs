/*
 * Data shape for one stored file entry, deserialized from JSON by Files. Every field is a string,
 * and id is the key the Files methods send.
 */
namespace ZALRANEX.Plugin.Api.Model
{
    public class File
    {
        public string id { get; set; }
        public string mandante { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string location { get; set; }
        public string mime_type { get; set; }
        public string path { get; set; }
        public string md5_hash { get; set; }
        public string sha1_hash { get; set; }
        public string date_created { get; set; }
        public string date_modified { get; set; }
    }
}
