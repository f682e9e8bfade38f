/*
 * Searches the WPF visual tree for elements of a given type, either upward to the nearest matching
 * ancestor or downward to the first matching descendant.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Kies.UI.Util
{
    public static class VisualTreeSearch
    {
        /// <summary>
        /// The nearest visual ancestor of element (element itself excluded) that is a type.
        /// </summary>
        public static object FindParentControlOfType(object element, Type type)
        {
            DependencyObject current = element as DependencyObject;
            while (current != null)
            {
                // The step up happens before the test, so element itself never matches; a null or
                // non-DependencyObject input, or reaching the root, returns null.
                current = VisualTreeHelper.GetParent(current);
                if (current != null && type.IsInstanceOfType(current))
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>
        /// The first visual descendant of element, depth first, that is a type.
        /// </summary>
        public static Visual GetDescendantByType(Visual element, Type type)
        {
            if (element == null)
            {
                return null;
            }

            if (type.IsInstanceOfType(element))
            {
                return element;
            }

            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement != null)
            {
                // Applying the template first builds the control's template parts, so a control
                // not yet shown can still expose its children to the loop below.
                frameworkElement.ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual found = GetDescendantByType(VisualTreeHelper.GetChild(element, i) as Visual, type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
