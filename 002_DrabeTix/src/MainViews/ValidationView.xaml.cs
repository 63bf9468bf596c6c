/*
 * Lists validation groups as ValidationGroupView children: the largest groups come first, and
 * groups whose message type Id is in the filter set are hidden, with a banner counting the hidden
 * groups and messages. Expanding a group in the list collapses every list entry and shows an
 * expanded copy of it in a lower pane until that copy is collapsed. Message selections from list
 * entries, from the copy and from the message buttons are all forwarded through
 * SelectedValidationItem. Init can be called again to rebuild the list, and Refresh can be called
 * on its own when only the filter changes.
 */
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Validation;
using DrabeTix.Records;
using DrabeTix.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DrabeTix.MainViews
{
    /// <summary>
    /// Interaktionslogik für ValidationView.xaml
    /// </summary>
    public partial class ValidationView : UserControl
    {
        /// <summary>
        /// Raised with this control as sender, whichever child view the selection came from.
        /// </summary>
        public event EventHandler<DevFsFunctions.Events.EventArgs<ValidationMessage>> SelectedValidationItem;

        public ValidationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the group list from validationGroupings and reapplies the filter.
        /// </summary>
        public void Init(
            List<ValidationGrouping> validationGroupings,
            HashSet<string> filteredMessageIds)
        {
            // Handlers are detached before the old views are cleared, so discarded views stop
            // calling into this control after a rebuild.
            foreach (ValidationGroupView groupView in StackPanel_ValidationGroups.Children)
            {
                groupView.ValidationMessageSelected -= ValidationMessageSelectedHandler;
                groupView.Expanded -= ValidationGroupView_ExpandedHandler;
            }

            StackPanel_ValidationGroups.Children.Clear();

            HashSet<ValidationGroupView> groupViews = new HashSet<ValidationGroupView>();
            foreach (ValidationGrouping group in validationGroupings)
            {
                var groupView = new ValidationGroupView(group);
                groupView.Margin = new Thickness(0, 10, 0, 0);
                groupView.ValidationMessageSelected += ValidationMessageSelectedHandler;
                groupView.Expanded += ValidationGroupView_ExpandedHandler;
                groupViews.Add(groupView);
            }

            // Largest count first; ties go by ascending rejection level. For example, counts 5, 12
            // and 12 with levels 2 and 1 on the twelves give 12 at level 1, then 12 at level 2,
            // then 5.
            foreach (ValidationGroupView groupView in groupViews
                .OrderByDescending(x => x.ValidationGrouping.Count)
                .ThenBy(x => x.ValidationGrouping.ValidationMessageType.RejectionLevel))
            {
                StackPanel_ValidationGroups.Children.Add(groupView);
            }

            // Only an empty input list shows the notice; groups hidden by the filter still count
            // as children here.
            if (StackPanel_ValidationGroups.Children.Count == 0)
            {
                TextBlock_NoMessages.Visibility = Visibility.Visible;
            }
            else
            {
                TextBlock_NoMessages.Visibility = Visibility.Collapsed;
            }

            // New views start visible, so the filter must be applied again right after the
            // rebuild.
            Refresh(filteredMessageIds);
        }

        /// <summary>
        /// Every list entry is collapsed, the sender too, so the list stays compact and the
        /// expanded content shows only in the lower pane.
        /// </summary>
        private void ValidationGroupView_ExpandedHandler(object sender, EventArgs e)
        {
            // Collapse all
            foreach (ValidationGroupView groupView in StackPanel_ValidationGroups.Children)
                groupView.Collapse();

            // Expand and show selcted group view on bottom area
            var selectedExpandedGroupView = sender as ValidationGroupView;
            if (selectedExpandedGroupView != null)
            {
                // A new copy is built on each expansion and replaces whatever the pane showed
                // before; it gets its own collapse and selection handlers.
                var validationGroupCopy = selectedExpandedGroupView.CreateCopy();
                validationGroupCopy.Expand();
                validationGroupCopy.Collapsed += ValidationGroupCopy_CollapsedHandler;
                validationGroupCopy.ValidationMessageSelected += ValidationMessageSelectedHandler;
                Border_ValidationMessageTypeDisplay.Child = validationGroupCopy;
                ContentControl_ValidationMessageTypeDisplay.Visibility = Visibility.Visible;
                // The expanded group shares the height with the list, so its messages scroll within the window.
                RowDefinition_ValidationMessageTypeDisplay.Height = new GridLength(1, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Collapsing the copy empties and hides the pane and puts the row back to Auto, giving the
        /// list the full height again.
        /// </summary>
        private void ValidationGroupCopy_CollapsedHandler(object sender, EventArgs e)
        {
            Border_ValidationMessageTypeDisplay.Child = null;
            ContentControl_ValidationMessageTypeDisplay.Visibility = Visibility.Collapsed;
            RowDefinition_ValidationMessageTypeDisplay.Height = GridLength.Auto;
        }

        private void ValidationMessageSelectedHandler(object sender, DevFsFunctions.Events.EventArgs<ValidationMessage> e)
        {
            SelectedValidationItem?.Invoke(this, e);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only buttons whose DataContext is a ValidationMessage raise the event; anything else
            // is ignored.
            var button = sender as Button;
            if (button != null)
            {
                var validationMessage = button.DataContext as ValidationMessage;
                if (validationMessage != null)
                    SelectedValidationItem?.Invoke(this, new DevFsFunctions.Events.EventArgs<ValidationMessage>(validationMessage));
            }
        }

        /// <summary>
        /// A group is hidden when its message type Id is in filteredMessageIds. For example, hiding
        /// groups of 3 and 4 messages shows 2 groups and 7 messages in the banner.
        /// </summary>
        public void Refresh(HashSet<string> filteredMessageIds)
            {
            int groupsHiddenCount = 0;
            int messagesHiddenCount = 0;
            // Set visible or hidden
            foreach (ValidationGroupView groupView in StackPanel_ValidationGroups.Children)
            {
                if (groupView != null)
                    if (filteredMessageIds.Contains(groupView.ValidationGrouping.ValidationMessageType.Id))
                    {
                        groupView.Visibility = Visibility.Collapsed;
                        groupsHiddenCount++;
                        messagesHiddenCount += groupView.ValidationGrouping.ValidationMessages.Count;
                    }
                    else
                        groupView.Visibility = Visibility.Visible;
            }
            // The banner only appears when at least one group is hidden; its counts are not reset
            // otherwise, only its visibility.
            if (groupsHiddenCount > 0)
            {
                Border_HiddenMessageTypes.Visibility = Visibility.Visible;
                TextBlock_GroupCount.Text = groupsHiddenCount.ToString();
                TextBlock_MessageCount.Text = messagesHiddenCount.ToString();
            }
            else
                Border_HiddenMessageTypes.Visibility = Visibility.Collapsed;
            }
    }
}
