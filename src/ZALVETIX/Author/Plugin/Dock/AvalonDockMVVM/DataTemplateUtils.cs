using System;
using System.Windows;

namespace ZALVETIX.Author.Plugin.Dock.AvalonDockMVVM
{
    /// <summary>
    /// Builds the view of an item from the data template found for its type (or the nearest base
    /// type) in the resources seen from an element.
    /// </summary>
    public static class DataTemplateUtils
    {
        /// <summary>
        /// Returns the template's root element with the item as its DataContext, or null when no
        /// template is found.
        /// </summary>
        public static FrameworkElement InstanceTemplate(Type type, FrameworkElement element, object dataContext)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                var template = element.TryFindResource(new DataTemplateKey(t)) as DataTemplate;
                if (template != null)
                {
                    var root = template.LoadContent() as FrameworkElement;
                    if (root != null)
                        root.DataContext = dataContext;
                    return root;
                }
            }
            return null;
        }
    }
}
