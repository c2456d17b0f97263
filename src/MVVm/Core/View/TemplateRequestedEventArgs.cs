using System;
using System.Windows;

namespace MVVm.Core.View
{
    /// <summary>
    /// Event args for the template requested event.
    /// </summary>
    public class TemplateRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateRequestedEventArgs"/> class.
        /// </summary>
        public TemplateRequestedEventArgs() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateRequestedEventArgs"/> class.
        /// </summary>
        /// <param name="title">
        /// Title of the dialog
        /// </param>
        public TemplateRequestedEventArgs(String title)
        {
            // Title is set only here; the parameterless constructor leaves it null. Its setter is
            // private, so it cannot change after construction. TemplateResourceName remains
            // publicly settable, and handlers may fill it in after the event is raised.
            Title = title;
        }

        /// <summary>
        /// Gets the title of the dialog.
        /// </summary>
        public String Title { get; private set; }

        /// <summary>
        /// Gets the hook handler to intialize the specified dialog.
        /// </summary>
        public Action<IntPtr> HookHandler { get; private set; }

        /// <summary>
        /// Gets or sets the template resource name which contains <see cref="DataTemplate"/> markups.
        /// This resource will be located as {Assembly}.g.resources. Thus when app development
        /// set the DataTemplate file to compiled type: Resource, else the template will not be found.
        /// </summary>
        public String TemplateResourceName { get; set; }
    }
}
