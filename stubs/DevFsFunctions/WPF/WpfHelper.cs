// Stand-in for the maker's utility library DevFsFunctions (not published): WPF helpers, written
// from their callers (004 CwrImportUI.cs, Views/CwrView.xaml.cs).
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevFsFunctions.WPF
{
    public static class WpfHelper
    {
        /// <summary>
        /// Every visual descendant of the given element (not the element itself) that is a T, depth
        /// first. Only what the visual tree holds is found, so templates must have been applied.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;
            // Only Visual and Visual3D have visual children.
            if (!(parent is Visual) && !(parent is System.Windows.Media.Media3D.Visual3D))
                yield break;

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match)
                    yield return match;
                foreach (T descendant in FindVisualChildren<T>(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// Selects the given tab of the tab control; a tab that is not one of its items is ignored.
        /// </summary>
        public static void SelectTab(TabControl tabControl, TabItem tabItem)
        {
            if (tabControl == null || tabItem == null || !tabControl.Items.Contains(tabItem))
                return;
            tabControl.SelectedItem = tabItem;
        }

        /// <summary>
        /// Selects the tab of the tab control whose x:Name is tabItemName; an unknown name is ignored.
        /// </summary>
        public static void SelectTab(TabControl tabControl, string tabItemName)
        {
            if (tabControl == null || string.IsNullOrEmpty(tabItemName))
                return;
            TabItem tabItem = tabControl.Items.OfType<TabItem>().FirstOrDefault(t => t.Name == tabItemName);
            SelectTab(tabControl, tabItem);
        }
    }
}
