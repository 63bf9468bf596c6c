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

        /// <summary>
        /// The message icon is decided only here; Refresh never changes it.
        /// </summary>
        public void Init(BradetroEDIRecordBase item, HashSet<string> filteredValidationIds)
        {
            _record = item;

            TextBlock_RecordType.Text = item.RecordType;
            TextBox_Row.Text = item.RawData?.Replace(" ", ".");

            if (item.Messages.Count == 0)
                MsgRecordIcon_Object.Visibility = Visibility.Hidden;

            Refresh(filteredValidationIds);
        }

        /// <summary>
        /// Init must run first because this reads _record. A null set hides both the validation
        /// icon and the inactive badge.
        /// </summary>
        internal void Refresh(HashSet<string> filteredMessageIds)
        {
            if (filteredMessageIds == null)
            {
                ValidationMessage_Object.Visibility = Visibility.Hidden;
                Border_InactiveCount.Visibility = Visibility.Hidden;
            }
            else
            {
                var matched = 0;
                // matched counts the validation messages whose type Id is in the filter, that is,
                // the hidden ones.
                foreach (ValidationMessage message in _record.ValidationResult.Items)
                    if (filteredMessageIds?.Contains(message.ValidationMessageType.Id) ?? false) matched++;

                // The icon shows only while at least one message is unfiltered. For example, 3
                // messages with 2 filtered shows the icon and a badge of "2".
                if (_record.ValidationResult.Count > matched)
                    ValidationMessage_Object.Visibility = Visibility.Visible;
                else
                    ValidationMessage_Object.Visibility = Visibility.Hidden;

                if (matched > 0)
                {
                    TextBlock_Inactive.Text = matched.ToString();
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
