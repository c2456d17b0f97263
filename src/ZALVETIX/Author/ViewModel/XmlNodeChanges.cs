/*
 * Holds one recorded change to an XML node as a bindable view model: the old and new values, the
 * node name, a navigator on the node and its path. Each setter raises a property change
 * notification. The constructor builds the path from the navigator, relative to stopNode when one
 * is given, and uses that path as DisplayName.
 */
using System.Xml.XPath;
using MVVm.Core;
using ZALRANEX;

namespace ZALVETIX.Author.ViewModel
{
    public class XmlNodeChanges : ViewModelBase
    {
        #region Fields

        private string _xmlOldVal;

        private string _xmlNewVal;

        private string _nodeName;

        private string _xpath;

        /// <summary>
        /// Navigator positioned on the changed node; the constructor derives XPath from it.
        /// </summary>
        private XPathNavigator _node;

        #endregion Fields

        #region Properties

        public string XmlOldVal
        {
            get { return _xmlOldVal; }
            set { _xmlOldVal = value; OnPropertyChanged("XmlOldVal"); }
        }

        public string XmlNewVal
        {
            get { return _xmlNewVal; }
            set { _xmlNewVal = value; OnPropertyChanged("XmlNewVal"); }
        }

        public string NodeName
        {
            get { return _nodeName; }
            set { _nodeName = value; OnPropertyChanged("NodeName"); }
        }

        public string XPath
        {
            get { return _xpath; }
            set { _xpath = value; OnPropertyChanged("XPath"); }
        }

        public XPathNavigator Node
        {
            get { return _node; }
            set { _node = value; OnPropertyChanged("Node"); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// With a null node, XPath is never set and DisplayName gets null. A null or empty stopNode
        /// selects the absolute path.
        /// </summary>
        public XmlNodeChanges(string oldval, string newval, string nodename, string xpath, XPathNavigator node, string stopNode)
        {
            XmlOldVal = oldval;
            XmlNewVal = newval;
            NodeName = nodename;
            Node = node;
            if (node != null)
            {
                if (stopNode != null && !stopNode.Equals(""))
                    XPath = SetXPath(node, stopNode);
                else
                    XPath = SetXPath(node);
            }
            DisplayName = XPath;
        }

        /// <summary>
        /// Trova il percorso all'interno di un xml, fino ad arrivare al nodo di partenza
        /// </summary>
        /// <param name="xnav">Nodo di partenza nel percorso</param>
        /// <param name="stopNode">Nodo fino al quale salire</param>
        /// <returns></returns>
        public string SetXPath(XPathNavigator xnav, string stopNode)
        {
            // Returns the path instead of storing it; the constructor assigns the result to XPath.
            return Utils.FindXPathFromNavRelative(xnav, stopNode);
        }

        /// <summary>
        /// Trova il percorso all'interno di un xml
        /// </summary>
        /// <param name="xnav">Nodo di partenza</param>
        /// <returns></returns>
        public string SetXPath(XPathNavigator xnav)
        {
            return Utils.FindXPathFromNav(xnav);
        }

        #endregion Methods
    }
}
