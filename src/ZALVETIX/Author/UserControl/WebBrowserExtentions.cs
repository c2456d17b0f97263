/*
 * Defines an attached string property "Document" that, when set on a WebBrowser to a non-empty
 * value, renders that string through NavigateToString on the application dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZALVETIX.Author.UserControl
{
    public static class WebBrowserExtentions
    {
        /// <summary>
        /// Default is null, and every value change runs DocumentPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.RegisterAttached("Document", typeof(string), typeof(WebBrowserExtentions), new UIPropertyMetadata(null, DocumentPropertyChanged));

        public static string GetDocument(DependencyObject element)
        {
            return (string)element.GetValue(DocumentProperty);
        }

        public static void SetDocument(DependencyObject element, string value)
        {
            element.SetValue(DocumentProperty, value);
        }

        public static void DocumentPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not WebBrowser are ignored.
            var browser = target as WebBrowser;
            if (browser != null)
            {
                string document = e.NewValue as string;
                // Null or empty values do nothing, so the browser keeps showing its previous
                // content.
                if (!string.IsNullOrEmpty(document))
                {
                    // Invoke runs synchronously, so the setter returns only after navigation has
                    // been requested.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                        () =>
                        {
                            try
                            {
                                browser.NavigateToString(document);
                            }
                            catch (System.Runtime.InteropServices.COMException com)
                            {
                                // COM errors raised by navigation are written to the console and
                                // swallowed instead of propagating.
                                Console.WriteLine(com.Message);
                            }
                        }));

                }
            }
        }
    }
}
