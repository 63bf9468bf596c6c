/*
 * Shows the CWR transactions of a whole transmission, or of one group, in a WPF list. Each
 * transaction is wrapped in a display item that counts its validation messages whose type id is
 * not in a given exclusion set. Init fills the list and attaches a filter to its default
 * collection view. The search box, the validation-only checkbox and Refresh each re-run that
 * filter, and Refresh first recounts every item against a new id set. Clicking a row's goto border
 * raises TransactionSelected with that row's transaction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Hierarchy;
using DevFsFunctions.Events;

namespace CwrParserPlugin.Views
{
    public partial class TransactionListView
    {
        public event EventHandler<EventArgs<CwrTransactionBase>> TransactionSelected;

        /// <summary>
        /// Yields every wrapped transaction in list order, whatever the search text or checkbox
        /// currently hides.
        /// </summary>
        public IEnumerable<CwrTransactionBase> Transactions
        {
            get
            {
                foreach (DisplayItem displayItem in ListView_TransactionList.ItemsSource)
                    yield return displayItem.Transaction;
            }
        }

        public TransactionListView()
        {
            InitializeComponent();
        }

        public void Init(Transmission transmission, HashSet<string> filteredValidationIds)
        {
            // A null transmission leaves the current items and filter unchanged.
            if (transmission != null)
            {
                List <DisplayItem> items = new List<DisplayItem>();
                foreach (Group group in transmission.Groups)
                {
                    foreach (CwrTransactionBase transaction in group.Transactions)
                        items.Add(new DisplayItem(transaction, filteredValidationIds));
                }

                ListView_TransactionList.ItemsSource = items;
                // The ListView displays this shared default view, so attaching the filter here is
                // what lets the search and checkbox hide rows.
                CollectionViewSource.GetDefaultView(ListView_TransactionList.ItemsSource).Filter = Filter;
            }
        }

        internal void Init(Group group, HashSet<string> filteredValidationIds)
        {
            List<DisplayItem> items = new List<DisplayItem>();
            foreach (CwrTransactionBase transaction in group.Transactions)
                items.Add(new DisplayItem(transaction, filteredValidationIds));

            ListView_TransactionList.ItemsSource = items;
            CollectionViewSource.GetDefaultView(ListView_TransactionList.ItemsSource).Filter = Filter;
        }

        /// <summary>
        /// A row passes only if it is not excluded by the validation-only checkbox and the search
        /// text occurs, ignoring case, in its authors or title. Empty search text matches
        /// everything, because IndexOf returns 0 for an empty value. For example, "love" shows a
        /// row titled "Lovely Day".
        /// </summary>
        private bool Filter(object item)
        {
            DisplayItem displayItem = item as DisplayItem;
            if (displayItem != null)
            {
                if (CheckBox_DisplayValidationOnly.IsChecked == true)
                {
                    if (displayItem.ActiveValidationMessageCount == 0)
                        return false;
                }

                if (CultureInfo.CurrentCulture.CompareInfo.IndexOf(displayItem.Authors, TextBox_Search.Text, CompareOptions.IgnoreCase) >= 0)
                    return true;
                if (CultureInfo.CurrentCulture.CompareInfo.IndexOf(displayItem.WorkTitle, TextBox_Search.Text, CompareOptions.IgnoreCase) >= 0)
                    return true;
            }
            return false;
        }

        private void CheckBox_Filter_Changed(object sender, RoutedEventArgs e)
        {
            // The handler does nothing until the list exists and Init has given it items.
            if (ListView_TransactionList != null && ListView_TransactionList.ItemsSource != null)
                CollectionViewSource.GetDefaultView(ListView_TransactionList.ItemsSource).Refresh();
        }

        internal void Refresh(HashSet<string> filteredMessageIds)
        {
            if (ListView_TransactionList == null || ListView_TransactionList.ItemsSource == null)
                return;

            // Counts are recomputed before the view refresh, so the validation-only filter judges
            // rows by the new exclusion set.
            foreach (DisplayItem transaction in ListView_TransactionList.ItemsSource)
                transaction.RefreshActiveCount(filteredMessageIds);

            if (ListView_TransactionList != null && ListView_TransactionList.ItemsSource != null)
                CollectionViewSource.GetDefaultView(ListView_TransactionList.ItemsSource).Refresh();
        }

        private void TextBox_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ListView_TransactionList != null && ListView_TransactionList.ItemsSource != null)
                CollectionViewSource.GetDefaultView(ListView_TransactionList.ItemsSource).Refresh();
        }

        private void Border_Goto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            if (border != null)
            {
                // Each row's border has its DisplayItem as DataContext, which identifies the
                // clicked transaction.
                DisplayItem displayItem = border.DataContext as DisplayItem;
                if (displayItem != null)
                    TransactionSelected?.Invoke(this, new EventArgs<CwrTransactionBase>(displayItem.Transaction));
            }
        }

        /// <summary>
        /// Binding wrapper for one transaction. Every property except the active count reads
        /// through to the transaction on each access, and RecordCount enumerates all records each
        /// time.
        /// </summary>
        class DisplayItem
        {
            public DisplayItem(CwrTransactionBase transaction, HashSet<string> filteredValidationIds)
            {
                Transaction = transaction;
                RefreshActiveCount(filteredValidationIds);
            }

            public string TransactionNumber
            {
                get { return Transaction.TransactionNumber; }
            }

            public string TransactionType
            {
                get { return Transaction.ExtendedTransactionType; }
            }

            public string WorkTitle
            {
                get { return Transaction.WorkTitle; }
            }

            public string Authors
            {
                get { return Transaction.Authors; }
            }

            public int RecordCount
            {
                get { return Transaction.Records.Count(); }
            }

            /// <summary>
            /// Cached value that changes only through RefreshActiveCount, and it drives the
            /// validation-only filter.
            /// </summary>
            public int ActiveValidationMessageCount { get; private set; }
            /// <summary>
            /// Counts all messages, including those whose type is excluded.
            /// </summary>
            public int ValidationMessageCount { get { return Transaction.OverallValidationResult.Count; } }
            public CwrTransactionBase Transaction { get; private set; }

            /// <summary>
            /// Counts messages whose type id is absent from the set. For example, ids A, B, A with
            /// the set {A} give 1, and an empty set gives the full count.
            /// </summary>
            internal void RefreshActiveCount(HashSet<string> filteredMessageIds)
            {
                int count = 0;
                foreach (ValidationMessage message in Transaction.OverallValidationResult.Items)
                {
                    if (!filteredMessageIds.Contains(message.ValidationMessageType.Id))
                        count++;
                }
                ActiveValidationMessageCount = count;
            }
        }
    }
}
