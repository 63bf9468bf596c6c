/*
 * Lists validation message groupings whose visibility can be toggled one by one or set from filter
 * presets kept on the shared Controller. Init stores the list, and Refresh fills the preset box
 * from the factory and user presets and applies the current preset to that list. Applying a preset
 * drops groupings with no messages, hides the groupings whose rule id is in the preset and shows
 * the rest. It then adds hidden groupings for preset ids that have none. Controller's current
 * preset and its changed flag are updated whenever the preset, a single row or the whole list
 * changes.
 */
using CwrParserPlugin.Models;
using SeldeTo.EDI.Validation.ValidationMessageTypes;
using DrabeTix.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace CwrParserPlugin.Views.Validation
{
    /// <summary>
    /// Interaction logic for FilterValidationMessageView.xaml
    /// </summary>
    public partial class FilterValidationMessageView : UserControl
    {
        #region Constructor

        public FilterValidationMessageView()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Events

        public event EventHandler Close;

        #endregion Events

        #region Public

        public void Init(List<ValidationGrouping> validationGroupings)
        {
            // The list is kept as is, and applying a preset removes from and adds to this same
            // list, so the caller's list changes with it.
            ListView_Validation.ItemsSource = validationGroupings;

        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close?.Invoke(this, new EventArgs());
        }

        #endregion Public

        #region Private

        private void ListView_Validation_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ListView_Validation.SelectedItem is ValidationGrouping validationGrouping)
            {
                validationGrouping.IsVisible = !validationGrouping.IsVisible;
            }

            // Marking the click handled stops it from going on to other handlers. The refresh
            // makes the view read the changed IsVisible again.
            e.Handled = true;

            CollectionViewSource.GetDefaultView(ListView_Validation.ItemsSource).Refresh();

            // A manual toggle means the list no longer matches a preset, so the preset selection
            // is cleared; the flag is set after that, as clearing the selection resets it.
            ComboBox_FilterPresets.SelectedItem = null;
            Controller.Instance.CurrentFilterPresetChanged = true;
        }

        /// <summary>
        /// Factory presets come first, then user presets, and a null list is skipped. The handler
        /// is called directly because putting back the same selected item raises no
        /// SelectionChanged, so otherwise the preset would not be applied to a new list.
        /// </summary>
        internal void Refresh()
        {
            var presets = new List<FilterPresetItem>();

            if (Controller.Instance.FilterPresetsFactory != null)
                presets.AddRange(Controller.Instance.FilterPresetsFactory);

            if (Controller.Instance.FilterPresetsUser != null)
                presets.AddRange(Controller.Instance.FilterPresetsUser);

            ComboBox_FilterPresets.ItemsSource = presets;

            if (Controller.Instance.CurrentFilterPreset != null)
                ComboBox_FilterPresets.SelectedItem = Controller.Instance.CurrentFilterPreset;

            ComboBox_FilterPresets_SelectionChanged(this, null);
        }

        private void ComboBox_FilterPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no preset selected, the groupings are left as they are, and only the
            // Controller's preset and flag are reset below.
            if (ComboBox_FilterPresets.SelectedItem is FilterPresetItem filterPresetItem)
            {
                if (ListView_Validation.ItemsSource is List<ValidationGrouping> groupings)
                {
                    // Groupings with no messages are dropped before the preset is applied, so none
                    // are left over from an earlier preset.
                    groupings.RemoveAll(x => x.Count == 0);

                    foreach (var validationGrouping in groupings)
                    {
                        if (filterPresetItem.RuleIds.Contains(validationGrouping.ValidationMessageType.Id))
                            validationGrouping.IsVisible = false;
                        else
                            validationGrouping.IsVisible = true;
                    }

                    // For preset ids {A,B} and groupings A and C, A is hidden and C shown above,
                    // and here a hidden grouping is added for B so that every preset rule appears
                    // in the list.
                    foreach (var id in filterPresetItem.RuleIds)
                    {
                        if (!groupings.Any(x => x.ValidationMessageType.Id.Equals(id)))
                        {
                            var grouping = ValidationGrouping.Create(ValidationMessageTypeProvider.Instance.GetById(id));
                            grouping.IsVisible = false;

                            groupings.Add(grouping);
                        }
                    }
                }
            }

            CollectionViewSource.GetDefaultView(ListView_Validation.ItemsSource).Refresh();

            Controller.Instance.CurrentFilterPreset = ComboBox_FilterPresets.SelectedItem as FilterPresetItem;
            // A preset that has just been applied matches the list, so the changed flag is
            // cleared.
            Controller.Instance.CurrentFilterPresetChanged = false;
        }
        #endregion Private

        private void Button_ShowAll_Click(object sender, RoutedEventArgs e)
        {
            if (ListView_Validation.ItemsSource is List<ValidationGrouping> groupings)
            {
                foreach (var validationGrouping in groupings)
                {
                    validationGrouping.IsVisible = true;
                }
            }

            CollectionViewSource.GetDefaultView(ListView_Validation.ItemsSource).Refresh();

            // Clearing the selection raises SelectionChanged with no preset, which resets the
            // Controller's current preset and its changed flag.
            ComboBox_FilterPresets.SelectedItem = null;
        }

        private void UserControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape closes the view in the same way as the cancel button.
            if (e.Key == System.Windows.Input.Key.Escape)
                Close?.Invoke(this, new EventArgs());
        }
    }
}
