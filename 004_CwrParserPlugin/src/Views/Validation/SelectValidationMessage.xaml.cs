/*
 * Shows validation message types grouped by their Context as clickable tabs, plus a "Current" tab
 * listing the types whose Id is already in the caller's filter. Init must run first, because it
 * rebuilds the grouping and the tab headers. Clicking a tab shows that tab's list, and clicking an
 * item's add button raises Selected and removes that type from every group. The bold font weight
 * of a tab header is the only record of which tab is selected.
 */
using SeldeTo.EDI.Validation.ValidationMessageTypes;
using DevFsFunctions.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace CwrParserPlugin.Views.Validation
{
    /// <summary>
    /// Interaction logic for SelectValidationMessage.xaml
    /// </summary>
    public partial class SelectValidationMessage : UserControl
    {
        public SelectValidationMessage()
        {
            InitializeComponent();

            _validationMessages = new Dictionary<string, List<ValidationMessageType>>();
        }

        public event EventHandler Close;
        public event EventHandler<EventArgs<ValidationMessageType>> Selected;

        private Dictionary<string, List<ValidationMessageType>> _validationMessages;

        public void Init(string filterName, IEnumerable<ValidationMessageType> validationMessageTypes, HashSet<string> currentFilter)
        {
            TextBlock_FilterName.Text = filterName;

            _validationMessages.Clear();
            // Clears the list so nothing from a previous Init stays on screen; it stays empty
            // until a tab is clicked.
            ListView_Validation.ItemsSource = null;

            // "Current" is added before the loop, so a type whose Context is literally "Current"
            // joins this same list.
            _validationMessages.Add("Current", new List<ValidationMessageType>());
            foreach (ValidationMessageType vmt in validationMessageTypes)
            {
                if (_validationMessages.TryGetValue(vmt.Context, out List<ValidationMessageType> contextValidationMessageTypes))
                    contextValidationMessageTypes.Add(vmt);
                else
                    _validationMessages.Add(vmt.Context, new List<ValidationMessageType> { vmt });

                // A type can sit in both its context list and "Current"; currentFilter is read for
                // every type, so it must not be null when any types are passed.
                if (currentFilter.Contains(vmt.Id))
                    _validationMessages["Current"].Add(vmt);
            }

            WrapPanel_Contexts.Children.Clear();
            foreach (string context in _validationMessages.Keys)
                CreateTabHeader(context);
        }
        private void CreateTabHeader(string context)
        {
            Border tab = new Border();
            tab.BorderThickness = new Thickness(1.0);
            tab.BorderBrush = new SolidColorBrush(Colors.Gray);
            // The handler uses the header text as the dictionary key, so the text set below must
            // equal the context name.
            tab.MouseLeftButtonUp += TabSelectedHandler;
            tab.Margin = new Thickness(4.0);

            TextBlock text = new TextBlock();
            text.Text = context;
            text.Margin = new Thickness(10.0, 4.0, 10.0, 4.0);
            tab.Child = text;

            WrapPanel_Contexts.Children.Add(tab);
        }
        private void TabSelectedHandler(object sender, MouseButtonEventArgs e)
        {
            // Every child is cast to Border, which holds because CreateTabHeader adds only
            // Borders.
            foreach(Border border in WrapPanel_Contexts.Children)
                if(border.Child is TextBlock textBlock)
                    textBlock.FontWeight = FontWeights.Normal;
            if(sender is Border senderBorder)
                if(senderBorder.Child is TextBlock senderTextBlock)
                {
                    senderTextBlock.FontWeight = FontWeights.Bold;
                    ListView_Validation.ItemsSource = _validationMessages[senderTextBlock.Text];
                }
            e.Handled = true;
        }

        private void Button_AddValidationMessage_Click(object sender, RoutedEventArgs e)
        {
            // If no tab is bold, this stays empty, the lookup below fails and the visible list is
            // not refreshed.
            string selectedContext = string.Empty;

            foreach (Border tab in WrapPanel_Contexts.Children)
                if (tab.Child is TextBlock textBlock)
                    if (textBlock.FontWeight == FontWeights.Bold)
                    {
                        selectedContext = textBlock.Text;
                        break;
                    }
            if (sender is Button button)
                if (button.DataContext is ValidationMessageType validationMessageType)
                {
                    Selected?.Invoke(this, new EventArgs<ValidationMessageType>(validationMessageType));
                    if (_validationMessages.TryGetValue(selectedContext, out List<ValidationMessageType> contextTypes))
                    {
                        contextTypes.Remove(validationMessageType);
                        // Reassigning the same List raises no change notice, so Refresh forces the
                        // view to re-read the shortened list.
                        ListView_Validation.ItemsSource = contextTypes;
                        CollectionViewSource.GetDefaultView(ListView_Validation.ItemsSource).Refresh();
                    }
                    // Removes the chosen type from every group, including "Current", so it cannot
                    // be picked twice.
                    foreach (List<ValidationMessageType> types in _validationMessages.Values)
                        types.Remove(validationMessageType);
                }
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key press closes the control, not only Escape.
            Close?.Invoke(this, e);
            e.Handled = true;
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            Close?.Invoke(this, e);
        }
    }
}
