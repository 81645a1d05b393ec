using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SPConfig
{
    /// <summary>
    /// Helpers shared by the screens of every module.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Searches depth first and returns a parent before its children. A null root returns
        /// nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
