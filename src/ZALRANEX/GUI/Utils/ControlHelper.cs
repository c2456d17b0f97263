/*
 * Static helpers that search WPF element trees. One maps a point inside an ItemsControl to the
 * data item whose container was hit. The others walk down the visual tree, or up the visual and
 * logical trees, to find the first element of a requested type. Each search stops at its first
 * match and returns null when nothing matches, so callers must check the result. The methods share
 * no state and can be called in any order, but they only see the visual children that exist at the
 * time of the call.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace ZALRANEX.GUI.Utils
{
    public class ControlHelper
    {
        /// <summary>
        /// Hit-tests point, given in source's coordinates, then climbs the visual parents of the
        /// hit element until ItemContainerGenerator recognises one as an item container, and
        /// returns that container's data item.
        /// </summary>
        public static object GetObjectDataFromPoint(ItemsControl source, Point point)
        {
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                // ItemFromContainer returns UnsetValue for any element that is not a generated
                // container, e.g. a TextBlock inside a ListBoxItem's template, so the loop steps
                // up to the parent and retries.
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);

                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }

                    // Reaching the ItemsControl itself means the point hit the control outside any
                    // item container, so no data is returned.
                    if (element == source)
                    {
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first, pre-order search: each child is tested before its own descendants, and one
        /// child's whole subtree is searched before its next sibling. The visual passed in is never
        /// tested itself.
        /// </summary>
        public static T FindVisualChild<T>(Visual visual) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    T correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    T descendent = FindVisualChild<T>(child);
                    if (descendent != null)
                    {
                        return descendent;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Climbs from source one parent at a time. It prefers the visual parent and falls back to
        /// the logical parent when the element is not a Visual or Visual3D, or has no visual
        /// parent, which lets the walk pass through non-visual elements such as a Run.
        /// </summary>
        public static T FindVisualAncestor<T>(DependencyObject source, bool considerSelf = true)
            where T : DependencyObject
        {
            DependencyObject reference = source;

            if (considerSelf == false && reference == null) return null;
            // With considerSelf false, the first step up is taken before any type test, so source
            // is skipped even when it is a T.
            if (considerSelf == false)
            {
                DependencyObject immediateParent = null;
                if ((reference is Visual) || (reference is Visual3D))
                {
                    immediateParent = VisualTreeHelper.GetParent(reference);
                }

                if (immediateParent == null)
                {
                    reference = LogicalTreeHelper.GetParent(reference);
                }
                else
                {
                    reference = immediateParent;
                }
            }

            // Stops at the first ancestor that is a T, or when both parents are null; in that case
            // the as-cast below yields null.
            while (reference != null && !(reference is T))
            {
                DependencyObject immediateParent = null;
                if ((reference is Visual) || (reference is Visual3D))
                {
                    immediateParent = VisualTreeHelper.GetParent(reference);
                }

                if (immediateParent == null)
                {
                    reference = LogicalTreeHelper.GetParent(reference);
                }
                else
                {
                    reference = immediateParent;
                }
            }
            return reference as T;
        }

        /// <summary>
        /// Finds a FrameworkElement descendant of type T, optionally also matching Name; a null or
        /// empty name accepts any element. Only FrameworkElement children are followed, so a
        /// subtree below any other kind of visual child is never searched.
        /// </summary>
        public static T FindFrameworkElementChild<T>(FrameworkElement fwEl, bool breadthFirst = false, string name = "")
            where T : FrameworkElement
        {

            // Breadth-first returns the shallowest match, depth-first the first match in
            // pre-order. With a Button at depth 3 under the first child and another at depth 2
            // under the second, depth-first returns the former and breadth-first the latter.
            if (breadthFirst)
                {
                    Queue<FrameworkElement> queue = new Queue<FrameworkElement>();

                    // Add the children of the parent element to the queue
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(fwEl); i++)
                    {
                        FrameworkElement child = VisualTreeHelper.GetChild(fwEl, i) as FrameworkElement;
                        if (child != null)
                        {
                            queue.Enqueue(child);
                        }
                    }

                    while (queue.Count > 0)
                    {
                        FrameworkElement child = queue.Dequeue();

                        // Check whether or not we've found the child we are looking for
                        T correctlyTypedChild = child as T;
                        if (correctlyTypedChild != null)
                        {
                            // The type matches, unless they also provided a name and it does not match
                            if (string.IsNullOrEmpty(name) || name == child.Name)
                            {
                                return correctlyTypedChild;
                            }
                        }

                        // Add the children of child to the queue to be searched
                        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(child); i++)
                        {
                            FrameworkElement grandChild = VisualTreeHelper.GetChild(child, i) as FrameworkElement;
                            if (grandChild != null)
                            {
                                queue.Enqueue(grandChild);
                            }
                        }
                    }
                }

            else
                {
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(fwEl); i++)
                    {
                        FrameworkElement child = VisualTreeHelper.GetChild(fwEl, i) as FrameworkElement;
                        if (child != null)
                        {
                            T correctlyTypedChild = child as T;
                            if (correctlyTypedChild != null)
                            {
                                // The type matches, unless they also provided a name and it does not match
                                if (string.IsNullOrEmpty(name) || name == child.Name)
                                {
                                    return correctlyTypedChild;
                                }
                            }

                            // The recursion passes breadthFirst (false on this branch) and name
                            // through, so the whole search stays depth-first with the same name
                            // filter.
                            T descendent = FindFrameworkElementChild<T>(child, breadthFirst, name);
                            if (descendent != null)
                            {
                                return descendent;
                            }
                        }
                    }

                }

            // T is constrained to a reference type, so default(T) is null.
            return default(T);
        }

    }
}
