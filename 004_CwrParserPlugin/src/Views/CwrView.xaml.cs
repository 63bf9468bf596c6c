/*
 * Shows a parsed result across header, transaction-list and details tabs. Init stores the
 * documentation and result, and fills the header and list views only when the result has a
 * hierarchy. Picking a group in the header reloads the list and switches to it. Picking a
 * transaction opens the details tab. Navigate2Record sends a validation message either to the
 * matching transaction's details or to the header. The details tab stays collapsed until a
 * transaction is shown. _currentFilter starts as an empty set and is replaced only by Refresh;
 * group reloads and detail openings read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeldeTo.EDI;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using DrabeTix.Validation;
using CwrParser;
using CwrParser.Model.Hierarchy;
using DevFsFunctions.Documentation;
using DevFsFunctions.Events;
using DevFsFunctions.WPF;
using CwrParserPlugin.Views.Cwr;

namespace CwrParserPlugin.Views
{
    /// <summary>
    /// Interaktionslogik für CwrView.xaml
    /// </summary>
    public partial class CwrView : UserControl
    {
        #region ◇◇◇◇◇◇ Fields ◇◇◇◇◇◇
        /// <summary>
        /// Set of validation message ids to hide, passed on to the list and detail views whenever
        /// they are reloaded.
        /// </summary>
        private HashSet<string> _currentFilter;
        private PropertyXMLDocumentation _xmlDocumentation;
        private BradetroEDIParserResult _bradetroEDIParserResult;
        #endregion

        // Constructor
        public CwrView()
        {
            InitializeComponent();

            TransactionListView_Object.TransactionSelected += TransactionSelectedHandler;
            HeaderView_Object.GroupSelected += HeaderViewGroupSelectedHandler;

            _currentFilter = new HashSet<string>();
        }

        // Methods
        #region ◇◇◇◇◇◇ Event Handling ◇◇◇◇◇◇

        private void HeaderViewGroupSelectedHandler(object sender, EventArgs<Group> e)
        {
            // The details tab is collapsed first because it may still show a transaction from the
            // previously selected group.
            HideDetails();
            TransactionListView_Object.Init(e.theArgument, _currentFilter);
            WpfHelper.SelectTab(TabControl_Main, TabItem_TransactionList);
        }

        private void TransactionSelectedHandler(object sender, EventArgs<CwrTransactionBase> e)
        {
            ShowDetails(e.theArgument);
        }

        public void HideDetails()
        {
            TabItem_DetailsView.Visibility = Visibility.Collapsed;
            WpfHelper.SelectTab(TabControl_Main, "TabItem_Header");
        }

        private void ShowDetails(CwrTransactionBase transaction, ValidationMessage jumpTarget = null)
        {
            TransactionDetailView_Object.Init(transaction, jumpTarget, _currentFilter, _xmlDocumentation);
            TabItem_DetailsView.Visibility = Visibility.Visible;
            WpfHelper.SelectTab(TabControl_Main, "TabItem_DetailsView");
        }
        #endregion

        #region ◇◇◇◇◇◇ Public Methods ◇◇◇◇◇◇

        internal void Init(BradetroEDIParserResult bradetroEDIParserResult, HashSet<string> filteredValidationIds, PropertyXMLDocumentation xmlDocumentation)
        {
            _xmlDocumentation = xmlDocumentation;
            _bradetroEDIParserResult = bradetroEDIParserResult;

            // Without a hierarchy neither child view is initialised, so the list keeps whatever
            // transactions it had before.
            if (bradetroEDIParserResult.Hierarchy != null)
            {
                HeaderView_Object.Init(bradetroEDIParserResult, filteredValidationIds, xmlDocumentation);

                TransactionListView_Object.Init(bradetroEDIParserResult.Hierarchy, filteredValidationIds);
            }
        }

        /// <summary>
        /// Shows a record for a specific validation item
        /// </summary>
        /// <param name="item"></param>
        internal void Navigate2Record(ValidationMessage item)
        {
            if (item.ValidatedFields.Count > 0)
            {
                // Only the first validated field's target record decides where navigation goes;
                // any further fields are ignored.
                BradetroEDIRecordBase record = item.ValidatedFields.Items.ElementAt(0).TargetRecord;
                TransactionRecordBase tRecord = record as TransactionRecordBase;
                if (tRecord != null)
                {
                    // Searches the transactions currently loaded in the list. If none contains the
                    // record, nothing happens and the view stays where it is.
                    foreach (CwrTransactionBase transaction in TransactionListView_Object.Transactions)
                    {
                        if (transaction.Records.Contains(tRecord))
                        {
                            // Passing the message as jump target lets the detail view scroll to
                            // the record that carries it.
                            ShowDetails(transaction, item);
                            break;
                        }
                    }
                }
                else
                {
                    // Records that are not transaction records go to the header view, so the
                    // details tab is collapsed before the header navigates.
                    HideDetails();
                    HeaderView_Object.Navigate2Record(record);
                }
            }
        }

        internal void Refresh(HashSet<string> filteredMessageIds)
        {
            // Stored so later group selections and detail openings use the new filter, and then
            // pushed to all three child views at once.
            _currentFilter = filteredMessageIds;
            HeaderView_Object.Refresh(filteredMessageIds);
            TransactionListView_Object.Refresh(filteredMessageIds);
            TransactionDetailView_Object.Refresh(filteredMessageIds);
        }
        #endregion
    }
}
