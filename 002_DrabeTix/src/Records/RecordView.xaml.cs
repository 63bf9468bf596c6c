/*
 * Shows one EDI record as a header with a details panel that opens and closes and is built only
 * when first needed. Init stores the record, the set of validation ids to hide and the
 * documentation source, and passes the record and filter to the overview control. The header click
 * and the toggle button both go through ShowContent and HideContent, which keep the panel's
 * visibility and the button's checked state in step. Refresh stores a new filter and rebuilds the
 * details at once, whether or not they are visible.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Documentation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DrabeTix.Records
{
    /// <summary>
    /// Interaction logic for RecordView.xaml
    /// </summary>
    public partial class RecordView : UserControl
    {
        /// <summary>
        /// May be null; fields then get no summary text, because GetSummary is called with the
        /// null-conditional operator.
        /// </summary>
        private PropertyXMLDocumentation _xmlDocumentation;
        /// <summary>
        /// ShowContent sets this after the first build, so reopening does not rebuild. Refresh
        /// rebuilds without setting it, so a first ShowContent after a Refresh builds once more.
        /// </summary>
        private bool _isRecordDisplayBuilt;
        /// <summary>
        /// When null, InitRecordDisplay skips all validation messages rather than showing them
        /// unfiltered.
        /// </summary>
        private HashSet<string> _filteredValidationIds;

        public RecordView()
        {
            InitializeComponent();
        }

        public BradetroEDIRecordBase Record { get; private set; }

        /// <summary>
        /// Wird ausgeloest, wenn die Details aufgeklappt werden
        /// </summary>
        public event EventHandler DetailsDisplayed;

        /// <summary>
        /// Decides by the panel's visibility, not by the button state, so a header click works the
        /// same either way.
        /// </summary>
        private void Border_Goto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (StackPanel_RecordDisplay.Visibility == Visibility.Collapsed)
                ShowContent();
            else
                HideContent();
        }

        /// <summary>
        /// Initialisieren der in diesem RecordView
        /// </summary>
        /// <param name="record">Records bzw. ErrorRecord, der dieser View zugeordnet wird</param>
        public void Init(BradetroEDIRecordBase record, HashSet<string> filteredValidationIds, PropertyXMLDocumentation xmlDocumentation)
        {
            Record = record;
            _filteredValidationIds = filteredValidationIds;
            _xmlDocumentation = xmlDocumentation;
            RecordOverview_Object.Init(record, filteredValidationIds);

            // MSG_xyz Records speziell hervorheben
            if (record is MSG_Message)
            {
                // Records of type MSG_Message get a white header with a one-pixel gray border.
                Border_Header.Background = new SolidColorBrush(Colors.White);
                Border_Header.BorderBrush = new SolidColorBrush(Colors.Gray);
                Border_Header.BorderThickness = new Thickness(1);
            }
        }

        /// <summary>
        /// Die Felderanzeige des dem Controls zugrunde liegenden Records zusammenklappen
        /// </summary>
        public void HideContent()
        {
            // The guard makes repeated calls harmless, and resetting IsChecked keeps the button in
            // step when hiding is triggered from code.
            if (StackPanel_RecordDisplay.Visibility == Visibility.Visible)
            {
                StackPanel_RecordDisplay.Visibility = Visibility.Collapsed;
                ToggleButton_Expand.IsChecked = false;
            }
        }

        /// <summary>
        /// Die Felderanzeige des dem Controls zugrunde liegenden Records aufklappen
        /// </summary>
        public void ShowContent()
        {
            if (StackPanel_RecordDisplay.Visibility == Visibility.Collapsed)
            {
                // Raised before the panel is built and made visible, so handlers run while it is
                // still collapsed.
                DetailsDisplayed?.Invoke(this, new EventArgs());

                if (!_isRecordDisplayBuilt)
                {
                    InitRecordDisplay();

                    _isRecordDisplayBuilt = true;
                }

                StackPanel_RecordDisplay.Visibility = Visibility.Visible;
                ToggleButton_Expand.IsChecked = true;
            }
        }

        /// <summary>
        /// Filtern nach Meldungen
        /// </summary>
        /// <param name="filteredMessageIds"></param>
        public void Refresh(HashSet<string> filteredMessageIds)
        {
            // The new filter is stored before the rebuild, because InitRecordDisplay reads the
            // field.
            RecordOverview_Object.Refresh(filteredMessageIds);
            _filteredValidationIds = filteredMessageIds;
            InitRecordDisplay();
        }

        /// <summary>
        /// Die Record-Properties mit Start und Wert darstellen
        /// </summary>
        public void InitRecordDisplay()
        {
            // Both panels are cleared first because this runs again on every Refresh.
            WrapPanel_RecordFields.Children.Clear();
            StackPanel_Messages.Children.Clear();

            // die Properties, die in den Validierungshinweisen referenziert werden
            Dictionary<PropertyInfo, HashSet<MessageItemDisplay>> relevantProperties = new Dictionary<PropertyInfo, HashSet<MessageItemDisplay>>();

            // --- uebergebene Validierungsmeldungen
            if (_filteredValidationIds != null)
            {
                // Each message whose type id is in the filter is skipped and is not linked to any
                // field.
                foreach (ValidationMessage validationMessage in Record.ValidationResult.Items)
                {
                    // Wenn Filter uebergeben wurde, ggf. ausblenden
                    if (_filteredValidationIds.Contains(validationMessage.ValidationMessageType.Id))
                        continue;

                    // A single display per message is shared by every property the message names,
                    // which links fields and messages both ways.
                    MessageItemDisplay messageItemDisplay = new MessageItemDisplay();
                    messageItemDisplay.Init(validationMessage.ValidationMessageType.Id, validationMessage.ValidationMessageType.Description, validationMessage.Reason);
                    messageItemDisplay.SetValue(MarginProperty, new Thickness(0,0, 0, 10));

                    // Meldung den Properties zuordnen
                    foreach (ValidatedFieldItem validatedField in validationMessage.ValidatedFields.Items)
                    {
                        // Validated fields that belong to other records are ignored. A field with
                        // no TargetProperty leaves the message listed but tied to no field.
                        if (validatedField.TargetRecord.Equals(Record))
                        {
                            if (validatedField.TargetProperty != null)
                            {
                                // The HashSet stops the same display from being added twice when a
                                // message names one property more than once.
                                if (relevantProperties.TryGetValue(validatedField.TargetProperty, out HashSet<MessageItemDisplay> messageItemDisplays))
                                    messageItemDisplays.Add(messageItemDisplay);
                                else
                                    relevantProperties.Add(validatedField.TargetProperty, new HashSet<MessageItemDisplay>() { messageItemDisplay });
                            }
                        }
                    }

                    StackPanel_Messages.Children.Add(messageItemDisplay);
                }

            }

            // --- Record-Meldungen
            foreach (MSG_Message message in Record.Messages)
            {
                MessageItemDisplay messageItemDisplay = new MessageItemDisplay();
                // Record messages always get the fixed id "MSG" and an empty reason, and the
                // filter never hides them.
                messageItemDisplay.Init("MSG", message.MessageText, string.Empty);
                messageItemDisplay.SetValue(MarginProperty, new Thickness(0,0,0,10));
                StackPanel_Messages.Children.Add(messageItemDisplay);
            }

            // Ausblenden, wenn es keine Zwischenmeldungen zum Record gibt
            if (StackPanel_Messages.Children.Count == 0)
                Border_Messages.Visibility = Visibility.Collapsed;
            else
                Border_Messages.Visibility = Visibility.Visible;

            // -------
            // Felder des Records
            // -------

            // alle Properties mit Positionsangabe, ggf. mit zugeordneten Validierungsmeldungen
            foreach (PropertyInfo recordProperty in Record.GetType().GetProperties())
            {
                // Only properties that carry a StringPositionAttribute are shown; all others are
                // ignored.
                StringPositionAttribute fieldPosAttribute = recordProperty.GetCustomAttribute<StringPositionAttribute>();
                if (fieldPosAttribute != null)
                {
                    RecordField recordField = new RecordField();
                    // If no message refers to this property, messageItemDisplays stays null and is
                    // passed to Init as null.
                    if (relevantProperties.TryGetValue(recordProperty, out HashSet<MessageItemDisplay> messageItemDisplays))
                    {
                        foreach (MessageItemDisplay messageItemDisplay in messageItemDisplays)
                            messageItemDisplay.AddCorrespondingRecordField(recordField);
                    }

                    // The value is shown through ToString, and a null property value gives null
                    // text.
                    recordField.Init(recordProperty.Name, recordProperty.GetValue(Record)?.ToString(), fieldPosAttribute.Length, messageItemDisplays, _xmlDocumentation?.GetSummary(recordProperty, true));
                    recordField.Start = fieldPosAttribute.Start;
                    recordField.SetValue(MarginProperty, new Thickness(0,8,25, 4));

                    // dynamisch nach Start sortiert einfuegen
                    int insertIndex = 0;
                    // This is an insertion sort. It counts the leading fields whose Start is
                    // smaller and stops at the first that is not, which holds because the children
                    // are kept in ascending order. For example, with starts 1, 10 and 25 and a new
                    // Start of 12, the index is 2, so the new field goes between 10 and 25. A
                    // field with an equal Start goes before the existing one.
                    foreach (RecordField addedField in WrapPanel_RecordFields.Children)
                    {
                        if (addedField.Start < recordField.Start)
                            insertIndex++;
                        else
                            break;
                    }
                    WrapPanel_RecordFields.Children.Insert(insertIndex, recordField);
                }
            }
        }

        /// <summary>
        /// By the time Click fires, IsChecked already holds the new state, so checked means show.
        /// ShowContent then finds the panel collapsed and goes ahead.
        /// </summary>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (ToggleButton_Expand.IsChecked == true)
                ShowContent();
            else
                HideContent();
        }
    }
}
