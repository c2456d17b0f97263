/*
 * Picks a data template for flow component items bound as XML nodes: it returns the resource keyed
 * "bt", found through the container's resource lookup, or null so default templating applies.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml;


namespace ZALVETIX.Author.TemplateSelector
{

    #region FlussoComponenteTemplateSelector

    public class FlussoComponenteTemplateSelector : DataTemplateSelector
    {
        #region Methods (1) 


        // Public Methods (1) 

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;

            // Containers that are not FrameworkElements, and items that are null or not XmlNodes,
            // all get a null template.
            if (container is FrameworkElement && item != null && item is XmlNode)
            {
                XmlNode xmlNode = item as XmlNode;

                FrameworkElement feContainer = container as FrameworkElement;

                // The test compares the exact runtime type, so a derived node such as an
                // XmlElement does not match and yields null.
                if (xmlNode.GetType().Equals(typeof(System.Xml.XmlNode)))
                {
                    template = feContainer.FindResource("bt") as DataTemplate;
                }
            }

            return template;
        }

        #endregion Methods 
    }

    #endregion
    
}
