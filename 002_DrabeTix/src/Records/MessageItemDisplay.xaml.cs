using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DrabeTix.Records
{
    /// <summary>
    /// One message of a record (a validation message or an MSG record): id, description and reason.
    /// While the pointer is over it, it and the record fields it concerns are highlighted; the
    /// fields do the same for their messages.
    /// </summary>
    public partial class MessageItemDisplay : UserControl
    {
        private readonly HashSet<RecordField> _recordFields = new HashSet<RecordField>();

        public MessageItemDisplay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An empty reason hides the reason line.
        /// </summary>
        public void Init(string id, string description, string reason)
        {
            TextBlock_Id.Text = id;
            TextBlock_Description.Text = description;
            TextBlock_Reason.Text = reason;
            TextBlock_Reason.Visibility = string.IsNullOrEmpty(reason) ? Visibility.Collapsed : Visibility.Visible;
        }

        public void AddCorrespondingRecordField(RecordField recordField)
        {
            if (recordField != null)
                _recordFields.Add(recordField);
        }

        public void Highlight()
        {
            Border_Message.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 12, 12, 12));
            Border_Message.Background = new SolidColorBrush(Color.FromArgb(255, 236, 217, 207));
        }

        public void DeHighlight()
        {
            Border_Message.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 162, 162, 162));
            Border_Message.Background = new SolidColorBrush(Colors.White);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            Highlight();
            foreach (RecordField recordField in _recordFields)
                recordField.Highlight();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            DeHighlight();
            foreach (RecordField recordField in _recordFields)
                recordField.DeHighlight();
        }
    }
}
