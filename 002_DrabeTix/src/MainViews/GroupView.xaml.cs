/*
 * Shows a group's header and trailer records through two record views, together with a line
 * stating how many transactions the group holds. Init must run first, because it stores the group
 * and gives both record views their records. Clicking the goto icon raises GroupSelected with that
 * stored group.
 */
using SeldeTo.EDI.Hierarchy;
using DrabeTix.Records;
using DevFsFunctions.Documentation;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DrabeTix.MainViews
{
    /// <summary>
    /// Interaktionslogik für GroupView.xaml
    /// </summary>
    public partial class GroupView : UserControl
    {
        /// <summary>
        /// Null until Init is called; it is the value passed with GroupSelected.
        /// </summary>
        private Group _group;

        public event EventHandler<DevFsFunctions.Events.EventArgs<Group>> GroupSelected;

        public GroupView()
        {
            InitializeComponent();
        }

        public void Init(
            Group group, 
            HashSet<string> filteredValidationIds,
            PropertyXMLDocumentation xmlDocumentation)
        {
            _group = group;
            // Both record views get the same filter set and documentation, so header and trailer
            // are shown by the same rules.
            RecordView_Header.Init(group.Header, filteredValidationIds, xmlDocumentation);
            RecordView_Trailer.Init(group.Trailer, filteredValidationIds, xmlDocumentation);
            // The count is computed once here; Refresh does not update it.
            TextBlock_TransactionCount.Text = $"This Group contains [{group.Transactions.Count}] Transactions.";
        }

        /// <summary>
        /// Expands the record that equals the given one and collapses the header otherwise. When the header
        /// matches, the trailer is left as it is.
        /// </summary>
        public void Navigate2Record(SeldeTo.EDI.Records.BradetroEDIRecordBase record)
        {
            if (RecordView_Header.Record.Equals(record))
                RecordView_Header.ShowContent();
            else
            {
                RecordView_Header.HideContent();
                if (RecordView_Trailer.Record.Equals(record))
                    RecordView_Trailer.ShowContent();
                else
                    RecordView_Trailer.HideContent();
            }
        }

        /// <summary>
        /// Passes the filter only to the two record views; the group and its transaction count text
        /// are left unchanged.
        /// </summary>
        public void Refresh(HashSet<string> filteredMessageIds)
        {
            RecordView_Header.Refresh(filteredMessageIds);
            RecordView_Trailer.Refresh(filteredMessageIds);
        }

        private void GotoIcon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no subscribers the null-conditional call does nothing.
            GroupSelected?.Invoke(this, new DevFsFunctions.Events.EventArgs<Group>(_group));
        }
    }
}
