namespace CwrParserPlugin.Views.Validation
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using SeldeTo.EDI.Validation.ValidationMessageTypes;
    using CwrParserPlugin.Models;
    using DevFsFunctions.Events;

    /// <summary>
    /// Interaction logic for ConfigureFilterPresetsWindow.
    /// Is used to configure and create <see cref="FilterPresetItem"/>s
    /// that can be accessed from the <see cref="FilterValidationMessageView"/>.
    /// </summary>
    public partial class ConfigureFilterPresetsWindow : UserControl
    {
        private FilterPresetConfigurationItem _activePreset;
        private HashSet<FilterPresetConfigurationItem> _changeCache;
        private HashSet<string> _currentFilter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigureFilterPresetsWindow"/> class.
        /// </summary>
        public ConfigureFilterPresetsWindow()
        {
            this.InitializeComponent();

            this.SelectValidationMessage_Object.Close += this.SelectValidationMessageCloseHandler;
            this.SelectValidationMessage_Object.Selected += this.SelectValidationMessageSelectedHandler;

            this._changeCache = new HashSet<FilterPresetConfigurationItem>();
        }

        /// <summary>
        /// Raised when the configuration is cancelled.
        /// </summary>
        public event System.EventHandler Cancel;

        /// <summary>
        /// Raised when the configured presets are saved.
        /// </summary>
        public event System.EventHandler<EventArgs<HashSet<FilterPresetConfigurationItem>>> Save;

        /// <summary>
        /// Load the current available presets into the window, overriding what has been loaded before.
        /// </summary>
        /// <param name="factoryPresets">the availables FactoryPresets</param>
        /// <param name="userPresets">the availables UserPresets</param>
        /// <param name="currentFilter">the currently applied filter</param>
        public void Init(IEnumerable<FilterPresetItem> factoryPresets, IEnumerable<FilterPresetItem> userPresets, HashSet<string> currentFilter)
        {
            // Handlers from the previous load are detached before the cache is cleared, so
            // reloading neither leaks the old items nor lets them activate presets in this window.
            foreach (var cachedConfigurationItem in this._changeCache)
            {
                cachedConfigurationItem.Selection -= this.ConfigurationItemSelectionHandler;
            }

            this.StackPanel_PresetNames.Children.Clear();
            this._changeCache.Clear();
            // The active preset is dropped without WriteUpdatedData, so edits still in the text
            // boxes are lost on reload.
            this._activePreset = null;

            // The caller's set is kept by reference and is read later by "From current Filter" and
            // the message selector.
            this._currentFilter = currentFilter;

            // Factory presets are loaded before user presets, so they appear first in the list.
            this.LoadPresets(factoryPresets, true);
            this.LoadPresets(userPresets, false);

            this.ClearPresetDisplay();
        }

        /// <summary>
        /// Load the current available presets into the window, overriding what has been loaded before.
        /// </summary>
        /// <param name="presets">the presets to load</param>
        /// <param name="isFactoryPreset">marks preset as either factory preset or user preset.</param>
        private void LoadPresets(IEnumerable<FilterPresetItem> presets, bool isFactoryPreset)
        {
            foreach (var filterPresetItem in presets)
            {
                var filterPresetConfigurationItem = FilterPresetConfigurationItem.Create(filterPresetItem, isFactoryPreset);
                this.AddFilterPresetConfigurationItem(filterPresetConfigurationItem);
            }
        }

        /// <summary>
        /// Adds a preset to the user interface and the configuring caches.
        /// </summary>
        /// <param name="item">the <see cref="FilterPresetConfigurationItem"/> to add.</param>
        private void AddFilterPresetConfigurationItem(FilterPresetConfigurationItem item)
        {
            // The cache is the single source for saving, for the change check on cancel and for
            // name uniqueness, so every preset shown in the list must be added to it.
            this._changeCache.Add(item);
            item.Selection += this.ConfigurationItemSelectionHandler;
            this.StackPanel_PresetNames.Children.Add(item.Display);

            // New items follow the current state of the checkbox. The Unchecked handler only hides
            // items that already exist.
            if (this.CheckBox_ShowFactoryPresets.IsChecked == false && item.IsFactoryPreset)
            {
                item.Display.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Writes the pending changes of the active preset
        /// and triggers the Save event with all configured presets.
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void Button_SavePresets_Click(object sender, RoutedEventArgs e)
        {
            // The active preset's text boxes and list are not bound to it, so they must be written
            // back before the cache is handed to Save.
            this.WriteUpdatedData();
            // The live cache set is passed rather than a copy. Presets marked for removal are
            // included, and the receiver decides what to do with them.
            this.Save?.Invoke(this, new EventArgs<HashSet<FilterPresetConfigurationItem>>(this._changeCache));
        }

        /// <summary>
        /// De-Activates the presets contained in the selections of this Window
        /// and triggers the Cancel event.
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.ClosePreset();
        }

        /// <summary>
        /// Handle click to Add Validation Message to an User Preset
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void Button_AddValidationMessage_Click(object sender, RoutedEventArgs e)
        {
            if (this._activePreset != null)
            {
                if (!this._activePreset.IsFactoryPreset)
                {
                    // Only messages not already in the preset are offered. The check uses the
                    // preset's stored RuleIds, not the unsaved list view, so a message that was
                    // just added is offered again until the data is written back.
                    List<ValidationMessageType> restValidationMessages = new List<ValidationMessageType>();
                    foreach (var validationMessageType in ValidationMessageTypeProvider.Instance.AllValidationMessageTypes)
                    {
                        if (!this._activePreset.RuleIds.Contains(validationMessageType.Id))
                        {
                            restValidationMessages.Add(validationMessageType);
                        }
                    }

                    // The selector raises Selected for each pick, and
                    // SelectValidationMessageSelectedHandler adds it straight to the list view.
                    // The preset itself is only updated on WriteUpdatedData.
                    this.SelectValidationMessage_Object.Init(this._activePreset.CurrentName, restValidationMessages, this._currentFilter);
                    this.Border_ValidationMessageSelection.Visibility = Visibility.Visible;
                    this.SelectValidationMessage_Object.Focus();
                }
                else
                {
                    MessageBox.Show("Can't add an Validation Message to a Factory Preset. Create an User Preset to customize a filter to your own needs.", "Can't add Validation Message", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("Select a Preset from the left list first or create a new Preset before adding Validation Messages", "Can't add Validation Message", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }


        /// <summary>
        /// Adds a new Preset.
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void Button_AddPreset_Click(object sender, RoutedEventArgs e)
        {
            var filterPresetConfigurationItem = FilterPresetConfigurationItem.Create(this.GetGenericFilterPresetName());
            this.AddFilterPresetConfigurationItem(filterPresetConfigurationItem);
            this.ActivatePreset(filterPresetConfigurationItem);
        }

        /// <summary>
        /// Clones the current configuration item
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void Button_ClonePreset_Click(object sender, RoutedEventArgs e)
        {
            if (this._activePreset == null)
            {
                MessageBox.Show("Please Select the preset to clone first.", "Can't create clone", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // GetNextPresetName strips a "(n)" suffix first, so the suffix " - Clone" survives
                // and only numbering is appended.
                var filterPresetConfigurationItem = this._activePreset.Clone(this.GetNextPresetName(this._activePreset.CurrentName + " - Clone"));
                this.AddFilterPresetConfigurationItem(filterPresetConfigurationItem);
                this.ActivatePreset(filterPresetConfigurationItem);
            }
        }

        /// <summary>
        /// Creates a new preset that contains the values of the currently applied filter
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void Button_CreateFromCurrent_Click(object sender, RoutedEventArgs e)
        {
            var filterPresetConfigurationItem = FilterPresetConfigurationItem.Create(this.GetGenericFilterPresetName());
            // Update is used for its rule-ID argument to seed the filter, and the generated name
            // is passed through unchanged.
            filterPresetConfigurationItem.Update(filterPresetConfigurationItem.CurrentName, "Preset created from currently used Filter.", this._currentFilter);
            this.AddFilterPresetConfigurationItem(filterPresetConfigurationItem);
            this.ActivatePreset(filterPresetConfigurationItem);
        }

        /// <summary>
        /// Deletes the active preset
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void Button_DeletePreset_Click(object sender, RoutedEventArgs e)
        {
            if (this._activePreset == null)
            {
                MessageBox.Show("To delete a Preset, you have to select it first. No preset selected.", "Can't delete preset", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                if (this._activePreset.IsFactoryPreset)
                {
                    MessageBox.Show("You cannot delete a factory preset.", "Can't delete preset", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                else
                {
                    // Delete acts as a toggle: a preset already marked for removal is restored
                    // instead of being deleted again.
                    if (this._activePreset.IsMarkedForRemove)
                    {
                        this._activePreset.UndoRemove();
                    }
                    else
                    {
                        MessageBoxResult result = MessageBox.Show("Do you want to delete your [" + this._activePreset.CurrentName + "] preset.", "Confirm delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                        if (result == MessageBoxResult.Yes)
                        {
                            // This only marks the preset. It stays in the cache and the list until
                            // the Save receiver acts on it.
                            this._activePreset.Remove();
                            // Deactivation writes the text box contents back onto the preset that
                            // was just marked.
                            this.DeactivatePreset();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles un-checking the check box that determines if the factory presets will be disaplyed.
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void CheckBox_ShowFactoryPresets_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (var cachedConfigurationItem in this._changeCache)
            {
                if (cachedConfigurationItem.IsFactoryPreset)
                {
                    // The active factory preset is deactivated before it is hidden, so the editor
                    // never shows a preset that is invisible in the list.
                    if (cachedConfigurationItem.Equals(this._activePreset))
                    {
                        this.DeactivatePreset();
                    }

                    cachedConfigurationItem.Display.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Handles checking the check box that determines if the factory presets will be disaplyed.
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void CheckBox_ShowFactoryPresets_Checked(object sender, RoutedEventArgs e)
        {
            // The null check is needed because Checked can fire while the XAML is loading
            // (IsChecked="True"), before the constructor creates the cache.
            if (this._changeCache != null)
            {
                foreach (var cachedConfigurationItem in this._changeCache)
                {
                    if (cachedConfigurationItem.IsFactoryPreset)
                    {
                        cachedConfigurationItem.Display.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the selection changed event inside 
        /// a <see cref="FilterPresetConfigurationItem"/>
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event arguments</param>
        private void ConfigurationItemSelectionHandler(object sender, System.EventArgs e)
        {
            var configurationItem = sender as FilterPresetConfigurationItem;
            if (configurationItem != null)
            {
                this.ActivatePreset(configurationItem);
            }
        }

        /// <summary>
        /// Activates a preset showing up the fields containing
        /// the currently selected preset's values.
        /// </summary>
        /// <param name="configurationItem"></param>
        private void ActivatePreset(FilterPresetConfigurationItem configurationItem)
        {
            // The previous preset must be written back and cleared before the new one is assigned.
            // Otherwise WriteUpdatedData would store the old fields into the new preset.
            this.DeactivatePreset();

            this._activePreset = configurationItem;
            configurationItem.Display.FontWeight = FontWeights.Bold;
            this.DisplayPresetData(configurationItem);
        }

        /// <summary>
        /// De-Activates the currently selected preset which means
        /// it clears the fileds displaying the selected preset's values.
        /// </summary>
        private void DeactivatePreset()
        {
            if (this._activePreset != null)
            {
                this._activePreset.Display.FontWeight = FontWeights.Normal;
                // Write-back is required here. Switching presets is the only point at which
                // pending edits reach the item before Save or Cancel.
                this.WriteUpdatedData();
                this._activePreset = null;
                this.ClearPresetDisplay();
            }
        }

        /// <summary>
        /// Write updated Data on the currently active preset.
        /// </summary>
        private void WriteUpdatedData()
        {
            if (this._activePreset != null)
            {
                // The rule IDs come from the list view, which is the working copy, and not from
                // the preset. Duplicates collapse in the set.
                HashSet<string> ruleIds = new HashSet<string>();
                foreach (ValidationMessageType type in this.ListView_Validation.ItemsSource)
                {
                    ruleIds.Add(type.Id);
                }

                this._activePreset.Update(this.TextBox_Name.Text, this.TextBox_Description.Text, ruleIds);
            }
        }

        /// <summary>
        /// Displays the data of the selected preset.
        /// </summary>
        /// <param name="configurationItem">the selected preset.</param>
        private void DisplayPresetData(FilterPresetConfigurationItem configurationItem)
        {
            this.TextBox_Name.Text = configurationItem.CurrentName;
            this.TextBox_Description.Text = configurationItem.CurrentDescription;

            this.TextBox_Name.IsEnabled = true;
            this.TextBox_Description.IsEnabled = true;

            this.Button_ClonePreset.IsEnabled = true;

            // Factory presets stay enabled and selectable but read-only. Clone remains available
            // as the way to customise one.
            if (configurationItem.IsFactoryPreset)
            {
                this.TextBox_Name.IsReadOnly = true;
                this.TextBox_Description.IsReadOnly = true;
                this.Button_DeletePreset.IsEnabled = false;
                this.Button_AddValidationMessage.IsEnabled = false;
            }
            else
            {
                this.TextBox_Name.IsReadOnly = false;
                this.TextBox_Description.IsReadOnly = false;
                this.Button_DeletePreset.IsEnabled = true;
                this.Button_AddValidationMessage.IsEnabled = true;
            }

            this.TextBlock_Created.Text = configurationItem.CreationTimestamp.ToString();
            this.TextBlock_LastModified.Text = configurationItem.LastModifiedTimestamp.ToString();

            ObservableCollection<ValidationMessageType> observableValidationMessages = new ObservableCollection<ValidationMessageType>();
            // The list follows the provider's order; the Controller made every rule ID of a loaded
            // preset known to the provider.
            foreach (ValidationMessageType type in ValidationMessageTypeProvider.Instance.AllValidationMessageTypes)
            {
                if (configurationItem.FilterContainsRuleId(type.Id))
                {
                    observableValidationMessages.Add(type);
                }
            }

            // An ObservableCollection is needed so that SelectValidationMessageSelectedHandler can
            // add entries live. Rebuilding the collection discards unsaved additions not yet
            // written back.
            this.ListView_Validation.ItemsSource = observableValidationMessages;
            this.ListView_Validation.Visibility = Visibility.Visible;

            this.TextBlock_FilterCount.Text = "Filters " + observableValidationMessages.Count.ToString() + " Validation Messages.";
        }

        /// <summary>
        /// Clears the preset display fields
        /// </summary>
        private void ClearPresetDisplay()
        {
            this.TextBox_Name.Text = "no preset selected";
            this.TextBox_Description.Text = "no preset selected";

            this.TextBox_Name.IsEnabled = false;
            this.TextBox_Description.IsEnabled = false;

            this.TextBlock_Created.Text = "-";
            this.TextBlock_LastModified.Text = "-";

            this.Button_DeletePreset.IsEnabled = false;
            this.Button_AddValidationMessage.IsEnabled = false;
            this.Button_ClonePreset.IsEnabled = false;
            this.TextBlock_FilterCount.Text = string.Empty;

            this.ListView_Validation.Visibility = Visibility.Collapsed;
            // Callers such as Init and DeactivatePreset rely on this to leave no active preset,
            // even after DeactivatePreset has already cleared it.
            this._activePreset = null;
        }

        /// <summary>
        /// De-Activates the presets contained in the selections of this Window
        /// and triggers the Cancel event.
        /// </summary>
        private void ClosePreset()
        {
            // Pending edits are written back first so that HasChanged reflects them before the
            // prompt.
            this.WriteUpdatedData();

            if (this._changeCache.Any(x => x.HasChanged))
            {
                if (MessageBox.Show("You have unsaved changes in at least one of your presets. Sure you want to cancel and dispose them?", "Unsaved Changes", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
                {
                    // Answering No keeps the window open and raises no event. The written-back
                    // edits remain on the items.
                    return;
                }
            }

            this.Cancel?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Handle click to Remove Validation Message to an User Preset
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void Button_RemoveValidationMessage_Click(object sender, RoutedEventArgs e)
        {
            if (this._activePreset != null)
            {
                if (this._activePreset.IsFactoryPreset)
                {
                    MessageBox.Show("Can't remove an Validation Message from a Factory Preset. Create an User Preset to customize a filter to your own needs.", "Can't remove Validation Message", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    var button = sender as Button;
                    if (button != null)
                    {
                        var validationMessageType = button.DataContext as ValidationMessageType;
                        if (validationMessageType != null)
                        {
                            // The edits in the view are written back first, then the removal goes
                            // to the preset and the view is rebuilt from it.
                            this.WriteUpdatedData();
                            this._activePreset.RemoveValidationMessage(validationMessageType.Id);
                            this.DisplayPresetData(this._activePreset);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the next Preset Name.
        /// </summary>
        /// <returns>a generic name not taken by a preset currently.</returns>
        private string GetGenericFilterPresetName()
        {
            return this.GetNextPresetName("New User Preset");
        }

        /// <summary>
        /// Gets the name of the next available preset.
        /// </summary>
        /// <param name="presetName">the user submitted name of the preset.</param>
        /// <returns>the generic name of the preset if the one submitted is taken, or a the user submitted one if available.</returns>
        private string GetNextPresetName(string presetName)
        {
            // The name is normalised to its base first, so cloning "A (1)" leads to "A  (n)" and
            // not "A (1) (1)".
            var basePresetName = this.GetBasePresetName(presetName);
            var candidateName = basePresetName;
            var suffixNumber = 0;

            // Rescans from the start after every bump because a later preset may already hold the
            // new candidate. Example: with "New User Preset" and "New User Preset (1)" taken, the
            // result is "New User Preset (2)".
            var nameTaken = true;
            while (nameTaken)
            {
                nameTaken = false;
                foreach (var preset in this._changeCache)
                {
                    // Only user presets are compared, so a new name may equal a factory preset's
                    // name. The comparison is ordinal and case-sensitive.
                    if (!preset.IsFactoryPreset)
                    {
                        if (preset.CurrentName.Equals(candidateName))
                        {
                            nameTaken = true;
                            suffixNumber++;
                            candidateName = basePresetName + " (" + suffixNumber.ToString() + ")";
                            break;
                        }
                    }
                }
            }

            return candidateName;
        }

        /// <summary>
        /// Gets the base Name of the preset that the id '(1)' and higher are stripped off
        /// </summary>
        /// <param name="presetName"></param>
        /// <returns></returns>
        private string GetBasePresetName(string presetName)
        {
            // Walks back from a trailing ')' over digits to a '(' and strips that suffix, e.g.
            // "Mix (2)" gives "Mix " with the space kept, so that GetNextPresetName can append "
            // (3)" and produce "Mix  (3)". An empty name, or a name that does not end in ')',
            // comes back unchanged.
            var i = presetName.Length - 1;
            if (i >= 0)
            {
                if (presetName[i].Equals(')'))
                {
                    i--;
                    while (i >= 0)
                    {
                        // Each character is parsed on its own, so only the ASCII-style digits that
                        // int.TryParse accepts continue the scan. An empty "()" also counts as a
                        // suffix and is stripped.
                        if (int.TryParse(presetName[i].ToString(), out _))
                        {
                            i--;
                        }
                        else
                        {
                            if (presetName[i].Equals('('))
                            {
                                // Math.Max keeps at least one character, so "(1)" yields "("
                                // instead of an empty base name. The cut happens at i, so whatever
                                // precedes '(' (usually a space) stays in the base.
                                return presetName.Substring(0, System.Math.Max(1, i));
                            }

                            // Any other character before the digits means the text is not a
                            // numbered suffix, so the whole name is returned untouched.
                            break;
                        }
                    }
                }
            }

            return presetName;
        }

        /// <summary>
        /// handler for the selected event of the validation message selection control
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void SelectValidationMessageSelectedHandler(object sender, EventArgs<ValidationMessageType> e)
        {
            // When no preset is displayed, the cast fails and the selection is ignored.
            var listViewSource = this.ListView_Validation.ItemsSource as ObservableCollection<ValidationMessageType>;
            if (listViewSource != null)
            {
                listViewSource.Add(e.theArgument);
            }
        }

        /// <summary>
        /// handles the close event of the validation message selection control
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event argument</param>
        private void SelectValidationMessageCloseHandler(object sender, System.EventArgs e)
        {
            this.Border_ValidationMessageSelection.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the keydown event for the entire window.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">key action event</param>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape follows the same path as Cancel, including the unsaved-changes prompt.
                this.ClosePreset();
            }
        }
    }
}
