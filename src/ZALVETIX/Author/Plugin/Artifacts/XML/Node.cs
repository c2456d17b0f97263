namespace ZALVETIX.Author.Plugin.Artifacts.XML
{
    /// <summary>
    /// A node kind of the operation table: its element name and whether it is built from a template.
    /// </summary>
    public class Node
    {
        public Node(string nodeName, bool isTemplated)
        {
            NodeName = nodeName;
            IsTemplated = isTemplated;
        }

        public string NodeName { get; private set; }

        public bool IsTemplated { get; private set; }
    }
}
