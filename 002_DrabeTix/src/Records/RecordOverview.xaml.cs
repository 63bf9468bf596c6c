/*
 * A WPF control that shows one record's type and raw row, with spaces drawn as dots. It hides the
 * message icon when the record has no messages. Refresh compares the record's validation messages
 * with a set of filtered message-type Ids and sets a validation icon and a count badge for the
 * filtered ones. Refresh reads the record stored by Init, so Init must run first. Refresh can be
 * called again whenever the filter changes.
 */
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DrabeTix.Records
{
    public partial class RecordOverview : UserControl
    {
        private BradetroEDIRecordBase _record;

        public RecordOverview()
        {
            InitializeComponent();
        }

        public void Init(BradetroEDIRecordBase record, HashSet<string> filteredValidationIds)
        {
            _record = record;

            TextBlock_RecordType.Text = record.RecordType;
            // When RawData is null, the text box is given null.
            TextBox_Row.Text = record.RawData?.Replace(" ", ".");

            if (record.Messages.Count == 0)
                MsgRecordIcon_Object.Visibility = Visibility.Hidden;

            Refresh(filteredValidationIds);
        }

        internal void Refresh(HashSet<string> filteredMessageIds)
        {
            // A null filter hides both the validation icon and the badge, even if the record has
            // validation messages.
            if (filteredMessageIds == null)
            {
                ValidationMessageIcon_Object.Visibility = Visibility.Hidden;
                Border_InactiveCount.Visibility = Visibility.Hidden;
            }
            else
            {
                var filteredCount = 0;
                // filteredCount counts the validation messages whose type Id is in the filter, that is,
                // the hidden ones.
                foreach (ValidationMessage message in _record.ValidationResult.Items)
                    if (filteredMessageIds.Contains(message.ValidationMessageType.Id)) filteredCount++;

                // For example, with Count 3 and 2 filtered, the icon shows and the badge reads
                // "2". With 2 of 2 filtered, the icon hides but the badge still reads "2".
                if (_record.ValidationResult.Count > filteredCount)
                    ValidationMessageIcon_Object.Visibility = Visibility.Visible;
                else
                    ValidationMessageIcon_Object.Visibility = Visibility.Hidden;

                if (filteredCount > 0)
                {
                    TextBlock_Inactive.Text = filteredCount.ToString();
                    Border_InactiveCount.Visibility = Visibility.Visible;
                }
                else
                {
                    Border_InactiveCount.Visibility = Visibility.Hidden;
                }
            }
        }
    }
}
