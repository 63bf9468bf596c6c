/*
 * Shows each given work as an unselected display item in a list that can be narrowed by text, and
 * hands the chosen works back to the caller. Init sets the item source and attaches Filter to its
 * default view, so it must run before the filter text changes or the button is used. Typing
 * re-runs the filter. The create button collects the ticked items that still pass the filter and
 * raises SelectionFinished with their underlying works.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CwrParserPlugin.Models;
using DevFsFunctions.Events;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;

namespace CwrParserPlugin.Views.Export
{
    /// <summary>
    /// Interaction logic for CwrExportSelectWorks.xaml
    /// </summary>
    public partial class CwrExportSelectWorks : UserControl
    {
        #region Constructor

        public CwrExportSelectWorks()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Events

        public event EventHandler<EventArgs<HashSet<Work>>> SelectionFinished;

        #endregion Events

        #region Public

        /// <summary>
        /// Each work is wrapped unselected. Attaching Filter to the default view means the list
        /// view shows only items that Filter accepts.
        /// </summary>
        public void Init(IEnumerable<Work> works, Log log)
        {
            var workDisplayItems = new HashSet<WorkDisplayItem>();

            foreach (var work in works)
                workDisplayItems.Add(new WorkDisplayItem(work, false));

            ListView_Works.ItemsSource = workDisplayItems;

            var collectionView = CollectionViewSource.GetDefaultView(ListView_Works.ItemsSource);

            collectionView.Filter = Filter;
        }

        #endregion Public

        /// <summary>
        /// Objects that are not display items, and a blank filter text, always pass. Otherwise an
        /// item passes on a case-insensitive substring match in Authors or Publishers, so "smi"
        /// matches an author "John Smith".
        /// </summary>
        private bool Filter(object obj)
        {
            if (!(obj is WorkDisplayItem workDisplayItem))
                return true;

            if (string.IsNullOrWhiteSpace(TextBox_Filter.Text))
                return true;

            if (workDisplayItem.Authors.IndexOf(TextBox_Filter.Text, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;

            if (workDisplayItem.Publishers.IndexOf(TextBox_Filter.Text, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;

            return false;
        }

        private void TextBox_Filter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Refresh makes the view call Filter again for every item with the new text.
            CollectionViewSource.GetDefaultView(ListView_Works.ItemsSource).Refresh();
        }

        private void Button_CreateCwr_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber, nothing is collected and no event is raised.
            if (SelectionFinished != null)
            {
                var selected = new HashSet<Work>();

                if (ListView_Works.ItemsSource is HashSet<WorkDisplayItem> workDisplayItems)
                {
                    foreach (var wdi in workDisplayItems)
                    {
                        if (!wdi.IsSelected)
                            continue;

                        // Ticked items that the current filter hides are left out, so the result
                        // matches what the list shows.
                        if (!Filter(wdi))
                            continue;

                        selected.Add(wdi.Original);
                    }
                }

                SelectionFinished(this, new EventArgs<HashSet<Work>>(selected));
            }
        }
    }
}
