/*
 * A WPF control that shows one fixed-width field as a label and a value box, with the value padded
 * to the field length and spaces drawn as dots. When the field has linked message item displays,
 * it is tinted. Hovering over it then highlights both the field and every linked display, and
 * moving away clears them again. Init must run before any mouse event, because the hover handlers
 * read the set that Init stores.
 */
using SeldeTo.EDI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DrabeTix.Records
{
	public partial class RecordField
	{
		private HashSet<MessageItemDisplay> _messageItemDisplays;

		public RecordField()
		{
			InitializeComponent();
		}

		public int Start { set; get; }

		public void Init(string fieldName, string fieldValue, int length, HashSet<MessageItemDisplay> messageItemDisplays, string summary)
		{
			// A null set becomes an empty one, so the hover handlers can test Count without a null
			// check.
			_messageItemDisplays = messageItemDisplays ?? new HashSet<MessageItemDisplay>();

			if (_messageItemDisplays.Count > 0)
				EmphasizeControl();

			TextBlock_Label.Text = fieldName;
			// For example, "AB" with length 5 becomes "AB..."; PadRight never shortens a value
			// that is already longer than length.
			TextBox_Value.Text = (fieldValue ?? string.Empty).PadRight(length).Replace(" ", ".");

			if (!string.IsNullOrWhiteSpace(summary))
			{
				TextBlock_Label.ToolTip = new TextBlock { TextWrapping = TextWrapping.Wrap, Text = summary };
			}
		}

		private void EmphasizeControl()
		{
			Border_Value.Background = new SolidColorBrush(Color.FromArgb(255, 236, 217, 207));
			TextBlock_Label.Foreground = new SolidColorBrush(Color.FromArgb(255, 174, 92, 52));
		}

		private void UserControl_MouseEnter(object sender, MouseEventArgs e)
		{
			// A field with no linked displays ignores hover entirely.
			if (_messageItemDisplays.Count == 0)
				return;

			Highlight();
			foreach (MessageItemDisplay item in _messageItemDisplays)
				item.Highlight();
		}

		private void UserControl_MouseLeave(object sender, MouseEventArgs e)
		{
			if (_messageItemDisplays.Count == 0)
				return;

			DeHighlight();
			foreach (MessageItemDisplay item in _messageItemDisplays)
				item.DeHighlight();
		}

		internal void Highlight()
		{
			Border_Value.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 12, 12, 12));
			Border_Value.Background = new SolidColorBrush(Color.FromArgb(255, 174, 92, 52));
		}

		internal void DeHighlight()
		{
			// The background returns to the emphasized tint from EmphasizeControl. This is correct
			// because only fields with linked displays ever get highlighted.
			Border_Value.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 162, 162, 162));
			Border_Value.Background = new SolidColorBrush(Color.FromArgb(255, 236, 217, 207));
		}
	}
}
