/*
 * Displays one transaction: its work title and line range, its overall validation messages minus
 * the filtered ids, and one stacked RecordView per record. Init stores the transaction, jump
 * target and documentation, unhooks the old record views, and calls Refresh, which rebuilds both
 * the message list and the record stack. Only one record view shows its content at a time, because
 * each view's DetailsDisplayed event hides all the others. JumpTo expands and scrolls to the
 * record containing a message. It is triggered by the stored jump target on Loaded, or by clicking
 * a message's goto border.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using DrabeTix.Records;
using DevFsFunctions.Documentation;
using DevFsWPFResources;

namespace CwrParserPlugin.Views
{
    /// <summary>
    /// Interaktionslogik für TransactionDetailView.xaml
    /// </summary>
    public partial class TransactionDetailView : UserControl
    {
        private ValidationMessage _targetValidationItem;
        private CwrParser.Model.Hierarchy.CwrTransactionBase _transactionBase;
        private PropertyXMLDocumentation _xmlDocumentation;

        public TransactionDetailView()
        {
            InitializeComponent();
            PassthroughMouseWheel.SetPassthroughMouseWheel(ListView_Validation, true);
        }

        public void Init(CwrParser.Model.Hierarchy.CwrTransactionBase transaction, ValidationMessage jumpTarget, HashSet<string> filteredValidationIds, PropertyXMLDocumentation xmlDocumentation)
        {
            _transactionBase = transaction;
            _targetValidationItem = jumpTarget;
            _xmlDocumentation = xmlDocumentation;

            // The old views are about to be discarded by the Clear in PopulateRecordDisplay, so
            // their subscriptions to this control are removed first.
            foreach (RecordView recordView in StackPanel_CwrRecordDisplay.Children)
            {
                recordView.DetailsDisplayed -= RecordView_DetailsDisplayed;
            }

            TextBlock_Werkname.Text = _transactionBase.WorkTitle;
            TextBlock_StartRow.Text = _transactionBase.FirstLineNumber.ToString();
            TextBlock_EndRow.Text = _transactionBase.LastLineNumber.ToString();

            Refresh(filteredValidationIds);
        }

        #region ◇◇◇◇◇◇ Control Scrolling ◇◇◇◇◇◇

        private void JumpTo(ValidationMessage validationMessage)
        {
            if (validationMessage == null) return;
            foreach (RecordView recordView in StackPanel_CwrRecordDisplay.Children)
            {
                // Matches by containment in the record's own validation result, and the first
                // matching view wins. If no view contains the message, no scroll happens.
                if (recordView.Record.ValidationResult.Contains(validationMessage))
                {
                    // Content is expanded before its position is measured, so the offset is taken
                    // with the record in its shown state.
                    recordView.ShowContent();
                    // The record's top-left corner, mapped into scroll viewer coordinates, is its
                    // distance from the visible top; added to the current offset it gives the
                    // vertical offset that brings it to the top.
                    var transformToVisual = recordView.TransformToVisual(ScrollViewer_Main);
                    var point = transformToVisual.Transform(new Point(0, 0));
                    ScrollViewer_Main.ScrollToVerticalOffset(ScrollViewer_Main.VerticalOffset + point.Y);
                    break;
                }
            }
        }

        private void RecordView_DetailsDisplayed(object sender, EventArgs e)
        {
            foreach (RecordView recordView in StackPanel_CwrRecordDisplay.Children)
            {
                // Every view except the sender is collapsed, which keeps a single expanded record.
                if (recordView != sender)
                {
                    recordView.HideContent();
                }
            }
        }

        #endregion

        #region ◇◇◇◇◇◇ Public Methods ◇◇◇◇◇◇

        internal void Refresh(HashSet<string> filteredMessageIds)
        {
            if (_transactionBase != null)
            {
                List<ValidationMessage> messages = new List<ValidationMessage>();

                // Filtering is by message type id. For example, with filter {"A"} and messages of
                // types A, B, A, only the B message is listed.
                foreach (ValidationMessage message in _transactionBase.OverallValidationResult.Items)
                {
                    if (!filteredMessageIds.Contains(message.ValidationMessageType.Id))
                    {
                        messages.Add(message);
                    }
                }

                ListView_Validation.ItemsSource = messages;
            }

            // Runs even when no transaction is set, which then just empties the record stack.
            PopulateRecordDisplay(filteredMessageIds, _xmlDocumentation);
        }

        #endregion

        #region ◇◇◇◇◇◇ Event Handling ◇◇◇◇◇◇

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The jump happens on Loaded because JumpTo measures view positions relative to the
            // scroll viewer.
            if (_targetValidationItem != null)
                JumpTo(_targetValidationItem);
        }

        private void Border_Goto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ignores any sender that is not a Border, or whose DataContext is not a
            // ValidationMessage.
            Border border = sender as Border;
            if (border != null)
            {
                ValidationMessage message = border.DataContext as ValidationMessage;
                if (message != null)
                    JumpTo(message);
            }
        }

        #endregion

        #region ◇◇◇◇◇◇ private Methods ◇◇◇◇◇◇

        private void PopulateRecordDisplay(HashSet<string> filteredValidationIds, PropertyXMLDocumentation xmlDocumentation)
        {
            // The record stack is rebuilt from scratch on every refresh, so expanded states are
            // not carried over.
            StackPanel_CwrRecordDisplay.Children.Clear();

            if (_transactionBase != null)
            {
                foreach (TransactionRecordBase record in _transactionBase.Records)
                {
                    RecordView recordView = new RecordView();
                    // The bottom margin of 4 separates the stacked record views.
                    recordView.SetValue(MarginProperty, new Thickness(0, 0, 0, 4));
                    // Each new view is subscribed exactly once here, and Init unsubscribes it on
                    // the next load.
                    recordView.DetailsDisplayed += RecordView_DetailsDisplayed;
                    recordView.Init(record, filteredValidationIds, xmlDocumentation);
                    recordView.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    StackPanel_CwrRecordDisplay.Children.Add(recordView);
                }
            }
        }

        #endregion
    }
}
