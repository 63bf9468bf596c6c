/*
 * Builds the view of one parse result: the transaction header and trailer records, the filename
 * panel and one GroupView per group, stacked in order. Init must run before Navigate2Record or
 * Refresh, which walk the child views it created. Group selections bubble up through this view's
 * own GroupSelected event, so callers subscribe here rather than to each group.
 */
using DrabeTix.MainViews;
using DevFsFunctions.Documentation;
using DevFsFunctions.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CwrParserPlugin.Views.Cwr {
    /// <summary>
    /// Interaction logic for HeaderView.xaml
    /// </summary>
    public partial class HeaderView : UserControl {
        /// <summary>
        /// Raised with the group chosen in any child GroupView; the sender passed on is this view,
        /// not the group view.
        /// </summary>
        public event EventHandler<EventArgs<SeldeTo.EDI.Hierarchy.Group>> GroupSelected;

        public HeaderView() {
            InitializeComponent();
        }

        public void Init(SeldeTo.EDI.BradetroEDIParserResult bradetroEDIParserResult,
                         HashSet<string> filteredValidationIds,
                         PropertyXMLDocumentation xmlDocumentation) {
            // A null result leaves the previous content and subscriptions in place.
            if (bradetroEDIParserResult == null)
                return;

            RecordView_TransactionHeader.Init(bradetroEDIParserResult.Hierarchy.Header, filteredValidationIds: filteredValidationIds, xmlDocumentation: xmlDocumentation);
            RecordView_TransactionTrailer.Init(bradetroEDIParserResult.Hierarchy.Trailer, filteredValidationIds: filteredValidationIds, xmlDocumentation: xmlDocumentation);

            FilenameInfoView_Object.Init(bradetroEDIParserResult);

            // Detaches from the old group views before clearing them so discarded views no longer
            // forward selections.
            foreach (GroupView groupView in StackPanel_Groups.Children) {
                groupView.GroupSelected -= GroupSelectedHandler;
            }

            StackPanel_Groups.Children.Clear();

            foreach (SeldeTo.EDI.Hierarchy.Group group in bradetroEDIParserResult.Hierarchy.Groups) {
                GroupView groupView = new GroupView();
                groupView.Init(group, filteredValidationIds, xmlDocumentation: xmlDocumentation);
                groupView.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 10, 0, 10));

                groupView.GroupSelected += GroupSelectedHandler;

                StackPanel_Groups.Children.Add(groupView);
            }
        }

        private void GroupSelectedHandler(object sender, EventArgs<SeldeTo.EDI.Hierarchy.Group> e) {
            this.GroupSelected?.Invoke(this, e);
        }

        /// <summary>
        /// Expands only the view holding the given record. The header is checked first, then the
        /// trailer, and a match returns at once, so the later views keep their state. When neither
        /// matches, both are collapsed and every group view handles the record for itself.
        /// </summary>
        internal void Navigate2Record(SeldeTo.EDI.Records.BradetroEDIRecordBase item) {
            if (RecordView_TransactionHeader.Record.Equals(item)) {
                RecordView_TransactionHeader.ShowContent();
                return;
            }
            else {
                RecordView_TransactionHeader.HideContent();
            }

            if (RecordView_TransactionTrailer.Record.Equals(item)) {
                RecordView_TransactionTrailer.ShowContent();
                return;
            }
            else {
                RecordView_TransactionTrailer.HideContent();
            }

            foreach (GroupView groupView in StackPanel_Groups.Children) {
                groupView.Navigate2Record(item);
            }
        }

        /// <summary>
        /// Passes the same filter set down to the header, the trailer and every group view.
        /// </summary>
        internal void Refresh(HashSet<string> filteredMessageIds) {
            RecordView_TransactionHeader.Refresh(filteredMessageIds);
            RecordView_TransactionTrailer.Refresh(filteredMessageIds);

            foreach (GroupView groupView in StackPanel_Groups.Children) {
                groupView.Refresh(filteredMessageIds);
            }
        }
    }
}
