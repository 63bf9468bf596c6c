// Stand-in for the maker's WPF resource library DevFsWPFResources (not published): passes the mouse
// wheel of an element on to its parent. Written from its caller, 004
// Views/TransactionDetailView.xaml.cs, whose ListView sits inside an outer ScrollViewer.
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace DevFsWPFResources
{
    public static class PassthroughMouseWheel
    {
        public static readonly DependencyProperty PassthroughMouseWheelProperty =
            DependencyProperty.RegisterAttached("PassthroughMouseWheel", typeof(bool), typeof(PassthroughMouseWheel),
                new PropertyMetadata(false, OnPassthroughMouseWheelChanged));

        public static bool GetPassthroughMouseWheel(UIElement element)
        {
            return (bool)element.GetValue(PassthroughMouseWheelProperty);
        }

        /// <summary>
        /// When enabled, the element's PreviewMouseWheel is marked handled (so the element and its
        /// inner ScrollViewer do not scroll) and raised again as MouseWheel on its parent, so an outer
        /// ScrollViewer scrolls instead. Disabling removes the handler.
        /// </summary>
        public static void SetPassthroughMouseWheel(UIElement element, bool value)
        {
            element.SetValue(PassthroughMouseWheelProperty, value);
        }

        private static void OnPassthroughMouseWheelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element))
                return;
            element.PreviewMouseWheel -= Element_PreviewMouseWheel;
            if ((bool)e.NewValue)
                element.PreviewMouseWheel += Element_PreviewMouseWheel;
        }

        private static void Element_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Handled || !(sender is UIElement element))
                return;

            UIElement parent = FindParentElement(element);
            if (parent == null)
                return;

            e.Handled = true;
            var args = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent,
                Source = sender
            };
            parent.RaiseEvent(args);
        }

        /// <summary>
        /// The nearest UIElement above the element, through the visual tree or, where that ends, the
        /// logical tree.
        /// </summary>
        private static UIElement FindParentElement(DependencyObject element)
        {
            DependencyObject current = element;
            while (current != null)
            {
                DependencyObject parent = current is Visual || current is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(current)
                    : null;
                current = parent ?? LogicalTreeHelper.GetParent(current);
                if (current is UIElement uiElement)
                    return uiElement;
            }
            return null;
        }
    }
}
