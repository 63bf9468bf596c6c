using SeldeTo.EDI.Validation;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DrabeTix.Validation
{
    /// <summary>
    /// One message type with its message count; expanded, it lists its messages (line and reason)
    /// and a click on one raises ValidationMessageSelected.
    /// </summary>
    public partial class ValidationGroupView : UserControl
    {
        private bool _isExpanded;

        public event EventHandler<DevFsFunctions.Events.EventArgs<ValidationMessage>> ValidationMessageSelected;

        /// <summary>
        /// Raised whenever the view changes from collapsed to expanded, by the toggle or by Expand.
        /// </summary>
        public event EventHandler Expanded;

        /// <summary>
        /// Raised whenever the view changes from expanded to collapsed, by the toggle or by Collapse.
        /// </summary>
        public event EventHandler Collapsed;

        public ValidationGroupView(ValidationGrouping validationGrouping)
        {
            InitializeComponent();
            ValidationGrouping = validationGrouping;

            TextBlock_Id.Text = validationGrouping.ValidationMessageType.Id;
            TextBlock_Description.Text = validationGrouping.ValidationMessageType.Description;
            TextBlock_Count.Text = validationGrouping.Count.ToString();
        }

        public ValidationGrouping ValidationGrouping { get; }

        /// <summary>
        /// A new, collapsed view over the same grouping, without this view's event handlers.
        /// </summary>
        public ValidationGroupView CreateCopy()
        {
            return new ValidationGroupView(ValidationGrouping);
        }

        /// <summary>
        /// Shows the messages as the grouping holds them now and raises Expanded; does nothing when
        /// already expanded.
        /// </summary>
        public void Expand()
        {
            if (_isExpanded)
                return;
            _isExpanded = true;

            TextBlock_Count.Text = ValidationGrouping.Count.ToString();
            ItemsControl_Messages.ItemsSource = ValidationGrouping.ValidationMessages.ToList();
            ItemsControl_Messages.Visibility = Visibility.Visible;
            ToggleButton_Expand.IsChecked = true;

            Expanded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hides the messages and raises Collapsed; does nothing when already collapsed.
        /// </summary>
        public void Collapse()
        {
            if (!_isExpanded)
                return;
            _isExpanded = false;

            ItemsControl_Messages.Visibility = Visibility.Collapsed;
            ItemsControl_Messages.ItemsSource = null;
            ToggleButton_Expand.IsChecked = false;

            Collapsed?.Invoke(this, EventArgs.Empty);
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (ToggleButton_Expand.IsChecked == true)
                Expand();
            else
                Collapse();
        }

        private void Button_Message_Click(object sender, RoutedEventArgs e)
        {
            var validationMessage = (sender as FrameworkElement)?.DataContext as ValidationMessage;
            if (validationMessage != null)
                ValidationMessageSelected?.Invoke(this, new DevFsFunctions.Events.EventArgs<ValidationMessage>(validationMessage));
        }
    }
}
