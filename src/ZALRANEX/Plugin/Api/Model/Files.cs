/*
 * Collection shapes for deserialized responses: a file list, and a path list wrapped in item.
 */
using System.Collections.Generic;

namespace ZALRANEX.Plugin.Api.Model
{
    public class Files : List<File> {}

    class Paths
    {
        public List<string> item;
    }
}
