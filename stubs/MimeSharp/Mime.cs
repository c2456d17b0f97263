// Stands in for MimeSharp's Mime: looks a file's MIME type up through the MimeTypesMap package.
using HeyRed.Mime;

namespace MimeSharp
{
    public class Mime
    {
        /// <summary>The MIME type for the file name's extension ("application/octet-stream" when unknown).</summary>
        public string Lookup(string fileName)
        {
            return MimeTypesMap.GetMimeType(fileName);
        }
    }
}
