using System;
using System.Xml;

namespace ZALVETIX.Author.Plugin.Artifacts.XML
{
    /// <summary>
    /// How a node named NodeName is placed on a target node: by Operation when set (target, new node
    /// XML, this operation), else by NodeTemplate.
    /// </summary>
    public class NodeOperation
    {
        public string NodeName { get; set; }

        public string NodeTemplate { get; set; }

        public NodeOperationType OperationType { get; set; }

        public Action<XmlNode, string, NodeOperation> Operation { get; set; }
    }
}
