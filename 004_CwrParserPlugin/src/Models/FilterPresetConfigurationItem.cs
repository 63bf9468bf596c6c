/*
 * Holds one filter preset while it is being edited in a configuration list. It keeps an optional
 * saved original and a pending updated copy, and every read property prefers the updated copy and
 * falls back to the original. Update, Clone, AddValidationMessageId and RemoveValidationMessage
 * create the updated copy on the first change and raise PropertyChanged for DisplayedName.
 * CreateDisplay builds a TextBlock whose text is bound to DisplayedName, so an edited preset shows
 * a trailing asterisk, and a left click on it raises Selection. Remove and UndoRemove only toggle
 * a flag and dim the TextBlock, and callers read HasChanged, IsMarkedForRemove and CurrentPreset
 * to decide what to keep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;


namespace CwrParserPlugin.Models
{
    public class FilterPresetConfigurationItem : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The original is assigned only in Create and never replaced; the updated copy stays null
        /// while an item with an original has no pending edits.
        /// </summary>
        FilterPresetItem _originalPreset = null;
        FilterPresetItem _updatedPreset = null;
        public event EventHandler Selection;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public TextBlock Display { get; private set; }

        public bool IsFactoryPreset { get; private set; }
        public bool IsMarkedForRemove { get; private set; }

        /// <summary>
        /// Construction goes through Create or Clone only, and each of these calls CreateDisplay,
        /// so Display is never null after creation.
        /// </summary>
        private FilterPresetConfigurationItem()
        {
            this.IsMarkedForRemove = false;
        }

        public static FilterPresetConfigurationItem Create(FilterPresetItem originalPreset, bool isFactoryPreset )
        {
            var newPreset = new FilterPresetConfigurationItem();
            newPreset._originalPreset = originalPreset;
            newPreset.IsFactoryPreset = isFactoryPreset;
            newPreset.CreateDisplay();
            return newPreset;
        }

        /// <summary>
        /// A preset built here has no original, so HasChanged is true from the start: a preset
        /// named "New" displays as "New *".
        /// </summary>
        internal static FilterPresetConfigurationItem Create(string presetName)
        {
            var newPreset = new FilterPresetConfigurationItem();
            newPreset.IsFactoryPreset = false;

            newPreset._updatedPreset = new FilterPresetItem();
            newPreset._updatedPreset.CreationTimestamp = newPreset._updatedPreset.LastModifiedTimestamp = DateTime.Now;
            newPreset._updatedPreset.Name = presetName;
            newPreset._updatedPreset.Description = "User created preset. Put a description here.";
            newPreset.CreateDisplay();
            return newPreset;
        }

        private void CreateDisplay()
        {
            this.Display = new TextBlock();
            this.Display.MouseLeftButtonUp += PresetSelectedHandler;
            this.Display.IsHitTestVisible = true;
            if (this.IsFactoryPreset) this.Display.FontStyle = System.Windows.FontStyles.Italic;
            // The binding source is this item, so the text refreshes only when PropertyChanged
            // names "DisplayedName".
            Binding displayBinding = new Binding("DisplayedName");
            displayBinding.Source = this;
            this.Display.SetBinding(TextBlock.TextProperty, displayBinding);
        }

        private void PresetSelectedHandler(object sender, MouseButtonEventArgs e)
        {
            Selection?.Invoke(this, e);
            // Marking the event handled stops the routed MouseLeftButtonUp from bubbling to
            // containing elements.
            e.Handled = true;
        }

        public string DisplayedName
        {
            get
            {
                // For example, the name "Default" with pending edits displays as "Default *".
                return  this.CurrentName + (this.HasChanged ? " *" : "");
            }
        }

        public string CurrentName 
        {
            get
            {
                // "not set" appears only when neither the updated copy nor the original exists.
                if (_updatedPreset != null) return _updatedPreset.Name;
                else if (_originalPreset != null) return _originalPreset.Name;
                else return "not set";
            }
        }

        public string CurrentDescription
        {
            get
            {
                if (_updatedPreset != null) return _updatedPreset.Description;
                else if (_originalPreset != null) return _originalPreset.Description;
                else return "not set";
            }
        }

        public DateTime CreationTimestamp
        {
            get
            {
                // Without either preset, each read returns a fresh DateTime.Now, so two reads can
                // differ.
                if (_updatedPreset != null) return _updatedPreset.CreationTimestamp;
                else if (_originalPreset != null) return _originalPreset.CreationTimestamp;
                else return DateTime.Now;
            }
        }

        public DateTime LastModifiedTimestamp
        {
            get
            {
                if (_updatedPreset != null) return _updatedPreset.LastModifiedTimestamp;
                else if (_originalPreset != null) return _originalPreset.LastModifiedTimestamp;
                else return DateTime.Now;
            }
        }

        public bool FilterContainsRuleId(string id)
        {
            // Once an updated copy exists the original is not consulted, so an id removed in
            // pending edits reads as absent.
            if (_updatedPreset != null) if (_updatedPreset.RuleIds.Contains(id)) return true; else return false;
            else
            {
                if (_originalPreset != null) if (_originalPreset.RuleIds.Contains(id)) return true;
                return false;
            }
        }

        public IEnumerable<string> RuleIds
        {
            get
            {
                // The iterator is lazy: it reads whichever copy exists when enumeration starts and
                // yields nothing if neither exists.
                if (_updatedPreset != null) foreach (string s in _updatedPreset.RuleIds) yield return s;
                else if (_originalPreset != null) foreach (string s in _originalPreset.RuleIds) yield return s;
            }
        }

        internal FilterPresetConfigurationItem Clone(string newName )
        {
            var newPreset = new FilterPresetConfigurationItem();
            newPreset.IsFactoryPreset = false;

            newPreset._updatedPreset = new FilterPresetItem();
            newPreset._updatedPreset.CreationTimestamp = newPreset._updatedPreset.LastModifiedTimestamp = DateTime.Now;
            newPreset._updatedPreset.Name = newName;
            newPreset._updatedPreset.Description = "Clone of preset [" + this.CurrentName + "].";
            // The ids are copied one by one, so the clone gets its own set and later edits to
            // either item do not affect the other.
            foreach (string s in this.RuleIds) newPreset._updatedPreset.RuleIds.Add(s);
            newPreset.CreateDisplay();
            return newPreset;
        }

        internal void Update(string newName, string newDescription, HashSet<string> newIds )
        {
            // If the new values equal the original again, the pending copy is dropped and the
            // asterisk disappears. For example, renaming "A" to "B" and then back to "A" with the
            // same description and ids clears _updatedPreset.
            if (_originalPreset != null) 
            if (_originalPreset.Name.Equals(newName) && _originalPreset.Description.Equals(newDescription) && _originalPreset.RuleIds.SetEquals(newIds))
            {
                    _updatedPreset = null;
                    OnPropertyChanged("DisplayedName");
                    return;
            }
            if (_updatedPreset != null)
            {
                // The copy is rewritten only when the name, the description or the ids differ, so
                // repeating the same Update keeps LastModifiedTimestamp unchanged.
                if (!(_updatedPreset.Name.Equals(newName) && _updatedPreset.Description.Equals(newDescription)) || !_updatedPreset.RuleIds.SetEquals(newIds))
                {
                    _updatedPreset.Name = newName;
                    _updatedPreset.Description = newDescription;
                    _updatedPreset.LastModifiedTimestamp = DateTime.Now;
                    _updatedPreset.RuleIds.Clear();
                    foreach (string s in newIds) _updatedPreset.RuleIds.Add(s);
                    OnPropertyChanged("DisplayedName");
                }
            }
            else
            {
                _updatedPreset = new FilterPresetItem();
                _updatedPreset.Name = newName;
                _updatedPreset.Description = newDescription;
                // The first edit keeps the original's creation time and falls back to the current
                // time only when there is no original.
                _updatedPreset.CreationTimestamp = _originalPreset?.CreationTimestamp ?? DateTime.Now;
                _updatedPreset.LastModifiedTimestamp = DateTime.Now;
                foreach (string s in newIds) _updatedPreset.RuleIds.Add(s);
                OnPropertyChanged("DisplayedName");
            }
        }

        public bool HasChanged
        {
            get
            {
                // The checks run in this order so that _originalPreset is dereferenced only when
                // both copies exist. An item marked for removal counts as changed even with no
                // edits.
                if (_originalPreset == null && _updatedPreset != null) return true;
                else if (this.IsMarkedForRemove) return true;
                else if (_updatedPreset == null) return false;
                else
                if (!_originalPreset.Name.Equals(_updatedPreset.Name)) return true;
                else if (!_originalPreset.Description.Equals(_updatedPreset.Description)) return true;
                else if (!(_originalPreset.RuleIds.Count() == _updatedPreset.RuleIds.Count)) return true;
                else
                {
                    foreach (string s in _originalPreset.RuleIds) if (!_updatedPreset.RuleIds.Contains(s)) return true;
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the stored object itself, so a caller who changes it changes this item's state
        /// directly.
        /// </summary>
        internal FilterPresetItem CurrentPreset
        {
            get
            {
                if (_updatedPreset != null) return _updatedPreset;
                else return _originalPreset;
            }
        }


        /// <summary>
        /// Removal keeps any pending edits, and UndoRemove restores full opacity with those edits
        /// intact. Neither method raises PropertyChanged.
        /// </summary>
        internal void Remove()
        {
            this.IsMarkedForRemove = true;
            this.Display.Opacity = 0.2;
        }
        internal void UndoRemove()
        {
            this.IsMarkedForRemove = false;
            this.Display.Opacity = 1;
        }
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        internal void RemoveValidationMessage(string id)
        {
            // The first edit copies the original without the given id. An item built by
            // Create(name) or Clone reaches this branch never, because Update clears the updated
            // copy only when an original exists.
            if (_updatedPreset == null)
            {
                _updatedPreset = new FilterPresetItem();
                _updatedPreset.Name = _originalPreset.Name;
                _updatedPreset.Description = _originalPreset.Description;
                _updatedPreset.CreationTimestamp = _originalPreset.CreationTimestamp;
                _updatedPreset.LastModifiedTimestamp = DateTime.Now;
                foreach (string s in _originalPreset.RuleIds) if (!s.Equals(id)) _updatedPreset.RuleIds.Add(s);
            }
            else
            {
                // Removing an id that is not present leaves the set unchanged, but the
                // notification below still fires.
                _updatedPreset.RuleIds.Remove(id);
            }
            OnPropertyChanged("DisplayedName");
        }
        internal void AddValidationMessageId(string id)
        {
            if (_updatedPreset == null)
            {
                _updatedPreset = new FilterPresetItem();
                _updatedPreset.Name = _originalPreset.Name;
                _updatedPreset.Description = _originalPreset.Description;
                _updatedPreset.CreationTimestamp = _originalPreset.CreationTimestamp;
                _updatedPreset.LastModifiedTimestamp = DateTime.Now;
                foreach (string s in _originalPreset.RuleIds) _updatedPreset.RuleIds.Add(s);
                
            }
            // RuleIds supports SetEquals, so it is a set, and adding an id that is already present
            // leaves it unchanged.
            _updatedPreset.RuleIds.Add(id);
            OnPropertyChanged("DisplayedName");
        }
    }
}
