/*
 * Hosts the main import screen: it raises FileSelected or ReloadFile to ask its subscribers for a
 * parse, and Init takes the resulting parse result, groups its validation messages by type, fills
 * the header summaries and hands the result to the log, validation, data and export sub-views.
 * Those four sub-views are created once in the constructor, and header clicks swap them in and out
 * of ContentControl_Main. The filter state lives in the IsVisible flag of each group in
 * _validationGrouping. GetFilteredMessageIds turns the hidden groups into a set of type ids that
 * the sub-views use to filter. Menu, filter, preset and about panels are overlay borders that are
 * shown and collapsed through their Visibility.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Validation;
using DrabeTix.Helper;
using DrabeTix.MainViews;
using DrabeTix.Validation;
using CwrParserPlugin.Models;
using CwrParserPlugin.Views;
using CwrParserPlugin.Views.Validation;
using DevFsFunctions.Documentation;
using DevFsFunctions.Events;
using DevFsFunctions.Extensions;
using DevFsFunctions.WPF;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CwrParserPlugin
{
    /// <summary>
    /// Interaction logic for CwrImportUI.xaml
    /// </summary>
    public partial class CwrImportUI : UserControl
    {
        /// <summary>
        /// Raised with the path chosen in the open-file dialog; this control only passes the path
        /// on and does not read the file itself.
        /// </summary>
        public event EventHandler<EventArgs<string>> FileSelected;
        /// <summary>
        /// Raised by the reload click with the mouse event args and no file name.
        /// </summary>
        public event EventHandler ReloadFile;

        /// <summary>
        /// One group per validation message type, ordered by descending message count, then
        /// rejection level, then type id. It is null until the first Init. Each group's IsVisible
        /// flag is the filter, and hidden groups are carried over into the next Init.
        /// </summary>
        private List<ValidationGrouping> _validationGrouping;

        private LogMessageView _logView;
        private ValidationView _validationView;
        private CwrView _cwrView;
        private ExportView _exportView;

        public CwrImportUI()
        {
            InitializeComponent();

            TextBox_Version.Text = "v" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " [alpha]";

            // always start off with no header to keep it simple
            Grid_Header.Visibility = Visibility.Collapsed;

            // The sub-views are created once and reused. Init refreshes their contents, and
            // navigating between them only changes which instance is shown.
            _logView = new LogMessageView();

            _validationView = new ValidationView();
            // Picking a validation message switches to the data view and jumps to that message's
            // record.
            _validationView.SelectedValidationItem += SelectedValidationItemHandler;

            _cwrView = new CwrView();
            _exportView = new ExportView();

            IntroView introView = new IntroView();
            introView.LoadFile += IntroView_LoadFileHandler;
            // The intro view is not kept in a field. It stays shown until a header click or the
            // end of Init replaces it.
            ContentControl_Main.Content = introView;

            // Each overlay panel reports closing through an event, and its handler collapses the
            // matching border.
            FilterValidationMessageView_Object.Close += FilterValidationMessageViewCloseHandler;

            MainMenuView_Object.MenuLoadCwr += MenuLoadCwrHandler;
            MainMenuView_Object.MenuFeedback += MenuFeedbackHandler;
            MainMenuView_Object.MenuConfigureFilterPresets += MenuConfigureFilterPresetsHandler;
            MainMenuView_Object.MenuAbout += MenuAboutHandler;
            MainMenuView_Object.Close += MainMenuViewCloseHandler;
            
            ConfigureFilterPresetsWindow_Object.Cancel += ConfigureFilterPresetsViewCancelHandler;
            ConfigureFilterPresetsWindow_Object.Save += ConfigureFilterPresetsViewSaveHandler;

            AboutWindow_Object.Close += AboutWindowCloseHandler;
        }

        public void SetUpdateAvailable(bool updateAvailable)
        {
            // Only toggles the update banner; the caller decides whether an update exists.
            this.Border_UpdateAvailable.Visibility = updateAvailable ? Visibility.Visible : Visibility.Collapsed;
        }

        internal void Init(BradetroEDIParserResult bradetroEDIParserResult)
        {
            // The groups are rebuilt on every call. Hidden groups from the previous result are
            // seeded first so that a filter survives loading or reloading a file.
            List<ValidationGrouping> groupings = new List<ValidationGrouping>();

            // we need to preserve the previous visibility setting
            if (_validationGrouping != null)
            {
                // carry over every hidden group as an empty, hidden group
                foreach (ValidationGrouping vg in _validationGrouping)
                    if (!vg.IsVisible)
                    {
                        // create the destination
                        ValidationGrouping newVg = ValidationGrouping.Create(vg.ValidationMessageType);
                        newVg.IsVisible = false;

                        groupings.Add(newVg);
                    }
            }

            int validationMessageCount = 0;
            // Each message joins the group whose type equals its own, e.g. three messages of type
            // A and one of type B give group A with 3 messages and group B with 1. A seeded hidden
            // group that gets no matching messages stays in the list empty, so its type remains
            // filtered.
            foreach (ValidationMessage validationMessage in bradetroEDIParserResult.AllValidationMessages)
            {
                validationMessageCount++;

                // This is a linear search for every message, so the cost grows with the number of
                // messages times the number of groups.
                ValidationGrouping vg = groupings.FirstOrDefault(x => x.ValidationMessageType.Equals(validationMessage.ValidationMessageType));

                if (vg == null)
                {
                    // create our new group
                    vg = ValidationGrouping.Create(validationMessage);

                    groupings.Add(vg);
                }
                else
                {
                    vg.ValidationMessages.Add(validationMessage);
                }
            }

            // set the result
            _validationGrouping = groupings.OrderByDescending(x => x.Count)
                .ThenBy(x => x.RejectionLevel)
                .ThenBy(x => x.ValidationMessageType.Id)
                .ToList();

            // The header stays collapsed from construction until the first result arrives here.
            TextBlock_StatusMain.Text = bradetroEDIParserResult.FileName;

            // the displayed version is built from the second and third character of the stored version
            TextBlock_StatusSub.Text = "CWR v" + bradetroEDIParserResult.Version.SaveSubString(1, 1) + "." + bradetroEDIParserResult.Version.SaveSubString(2, 1);
            Grid_Header.Visibility = Visibility.Visible;

            // The error and warning counts come from the parse log and not from the validation
            // messages counted above.
            TextBlock_ViewImportLog_Details.Text = bradetroEDIParserResult.Log.CountByType(DevFsFunctions.Logging.EnumLogLevel.Error).ToString() + " errors, "
                + bradetroEDIParserResult.Log.CountByType(DevFsFunctions.Logging.EnumLogLevel.Warning).ToString() + " warnings";

            TextBlock_ViewValidationResult_Details.Text = validationMessageCount.ToString() + " validation messages";
            TextBlock_ViewCwrData_Details.Text = bradetroEDIParserResult.TransactionCount.ToString() + " transactions";

            TextBlock_ExportCwr_Details.Text = "Export results to JSON";

            // The documentation source is the loaded assembly named CwrParser. If no assembly of
            // that name is loaded, FirstOrDefault yields null, and that null is what Create
            // receives.
            Assembly cwrParserAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name.Equals("CwrParser"));

            PropertyXMLDocumentation xmlDocumentation = PropertyXMLDocumentation.Create(cwrParserAssembly, bradetroEDIParserResult.Log);

            // pass info to sub views
            _validationView.Init(_validationGrouping, GetFilteredMessageIds());
            // GetFilteredMessageIds is called once per sub-view, so each view gets its own set
            // built from the freshly sorted groups.
            _cwrView.Init(bradetroEDIParserResult, GetFilteredMessageIds(), xmlDocumentation);
            _exportView.Init(bradetroEDIParserResult);

            // only display once - no refresh necessary
            FilterValidationMessageView_Object.Init(_validationGrouping);
            // check if any group is hidden
            SetFilterButtonDisplay();

            // The log view must be initialised before the choice below, which may display it.
            _logView.Init(bradetroEDIParserResult);

            // display log info if we have schema or validation errors
            if (bradetroEDIParserResult.Log.CountByType(DevFsFunctions.Logging.EnumLogLevel.Error) == 0
                && bradetroEDIParserResult.Log.CountByType(DevFsFunctions.Logging.EnumLogLevel.Warning) == 0)
                DisplayValidationResult();
            else
                DisplayImportLog();
        }

        /// <summary>
        /// Shows the busy overlay, which stays visible until HideProgress. Later calls only replace
        /// the text. The percentage is shown as given with no range check, e.g. 42 shows as "42%".
        /// </summary>
        public void ShowProgress(string message, int progressPercentage)
        {
            Border_BusyIndicator.Visibility = Visibility.Visible;

            TextBlock_BusyText.Text = message;
            TextBlock_BusyPercent.Text = progressPercentage.ToString() + "%";
        }

        public void HideProgress()
        {
            Border_BusyIndicator.Visibility = Visibility.Collapsed;
        }

        #region Navigation Clicks Header

        private void Border_ViewImportLog_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DisplayImportLog();
        }

        private void Border_ViewValidationResult_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DisplayValidationResult();
        }

        private void Border_ViewCwrData_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DisplayCwrData();
        }

        private void Border_ExportCwr_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DisplayExportCwr();
        }

        private void Button_Filter_Click(object sender, RoutedEventArgs e)
        {
            // This refresh happens before the overlay is shown because the filter view was given
            // the groups only once, in Init.
            FilterValidationMessageView_Object.Refresh();

            Border_FilterDisplayMain.Visibility = Visibility.Visible;

            FilterValidationMessageView_Object.Focus();
        }

        private void Border_FilterDisplayMain_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the filter overlay border goes through the same close handler, so the
            // filter is applied whichever way the panel is closed.
            FilterValidationMessageViewCloseHandler(sender, e);
        }

        private void Border_Reload_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Event subscribers run synchronously on this thread, so they finish before the
            // details are hidden.
            ReloadFile?.Invoke(this, e);

            _cwrView.HideDetails();
        }

        #endregion

        #region Sub View Event Handlers

        private void SelectedValidationItemHandler(object sender, EventArgs<ValidationMessage> e)
        {
            // The view is switched first and then navigated, so the jump happens in the view that
            // is shown.
            DisplayCwrData();

            _cwrView.Navigate2Record(e.theArgument);
        }

        private void FilterValidationMessageViewCloseHandler(object sender, EventArgs e)
        {
            this.Border_FilterDisplayMain.Visibility = Visibility.Collapsed;
            // Group visibility is read back from _validationGrouping here, so the filter icon and
            // both sub-views follow whatever the filter panel left in those groups.
            SetFilterButtonDisplay();

            RefreshDisplayWithFilter();
        }

        private void ConfigureFilterPresetsViewCancelHandler(object sender, EventArgs e)
        {
            // default
            Border_ConfigureFilterPresets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The preset overlay is collapsed first, and then the presets are handed to the
        /// controller.
        /// </summary>
        private void ConfigureFilterPresetsViewSaveHandler(object sender, EventArgs<HashSet<FilterPresetConfigurationItem>> e)
        {
            this.Border_ConfigureFilterPresets.Visibility = Visibility.Collapsed;

            // transfer results back to main controller
            Controller.Instance.UpdateFilterPresets(e.theArgument);
        }

        private void IntroView_LoadFileHandler(object sender, EventArgs e)
        {
            LoadNewCwrFile();
        }

        private void RefreshDisplayWithFilter()
        {
            // Both views get the same hidden-id set so that they filter the same message types.
            HashSet<string> ignoredMessageIds = GetFilteredMessageIds();

            _validationView.Refresh(ignoredMessageIds);
            _cwrView.Refresh(ignoredMessageIds);
        }

        /// <summary>
        /// Returns an empty set before the first Init or when no group is hidden. For example, with
        /// groups A visible, B hidden and C hidden, the result holds the ids of B and C.
        /// </summary>
        private HashSet<string> GetFilteredMessageIds()
        {
            // collect the message type ids of all hidden groups
            HashSet<string> filteredIds = new HashSet<string>();
            if (_validationGrouping != null)
                foreach (ValidationGrouping vg in _validationGrouping)
                    if (!vg.IsVisible)
                        filteredIds.Add(vg.ValidationMessageType.Id);

            return filteredIds;
        }

        #endregion

        #region Helper Methods

        private void DisplayImportLog()
        {
            DisplayActiveHeader(Border_ViewImportLog);
            ContentControl_Main.Content = _logView;
        }

        private void DisplayValidationResult()
        {
            DisplayActiveHeader(Border_ViewValidationResult);
            ContentControl_Main.Content = _validationView;
        }

        private void DisplayCwrData()
        {
            DisplayActiveHeader(Border_ViewCwrData);
            ContentControl_Main.Content = _cwrView;
        }

        private void DisplayExportCwr()
        {
            DisplayActiveHeader(Border_ExportCwr);
            ContentControl_Main.Content = _exportView;
        }

        /// <summary>
        /// Every Border that FindVisualChildren finds under the header gets a background: light
        /// grey for the active one and white for all others, so that only the active one looks
        /// selected.
        /// </summary>
        private void DisplayActiveHeader(Border activeHeader)
        {
            foreach (Border innerItem in Grid_Header.FindVisualChildren<Border>())
            {
                if (innerItem.Equals(activeHeader))
                {
                    innerItem.SetValue(Control.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 230, 230, 230)));
                }
                else
                {
                    innerItem.SetValue(Control.BackgroundProperty, new SolidColorBrush(Colors.White));
                }
            }
        }

        #endregion

        private void Button_ShowMenu_Click(object sender, RoutedEventArgs e)
        {
            Border_MenuDisplay.Visibility = Visibility.Visible;
            MainMenuView_Object.Focus();
        }

        /// <summary>
        /// A click on the menu overlay itself dismisses the menu.
        /// </summary>
        private void Border_MenuDisplay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border_MenuDisplay.Visibility = Visibility.Collapsed;
        }

        private void MenuFeedbackHandler(object sender, EventArgs e)
        {
            // hide the menu window
            Border_MenuDisplay.Visibility = Visibility.Collapsed;

            // display the send feedback window

            SendFeedbackView feedbackView = new SendFeedbackView
            {
                Owner = Window.GetWindow(this)
            };
            // we pass on the current file, so it can be downloaded and send to us as well
            feedbackView.SetFeedback(Controller.Instance.BradetroEDIParserResult?.FullFilename);

            // ShowDialog blocks until the feedback window closes. It is owned by this control's
            // window, so it stays above it. FullFilename is null when no result has been loaded
            // yet.
            feedbackView.ShowDialog();
        }

        private void MenuLoadCwrHandler(object sender, EventArgs e)
        {
            // hide the menu window
            Border_MenuDisplay.Visibility = Visibility.Collapsed;
            LoadNewCwrFile();
        }

        private void MenuAboutHandler(object sender, EventArgs e)
        {
            // hide the menu window
            Border_MenuDisplay.Visibility = Visibility.Collapsed;

            Border_AboutDisplay.Visibility = Visibility.Visible;
            AboutWindow_Object.Focus();
        }

        private void MenuConfigureFilterPresetsHandler(object sender, EventArgs e)
        {
            // hide the menu window
            this.Border_MenuDisplay.Visibility = Visibility.Collapsed;

            // The preset window gets the factory and user presets plus the ids that are hidden
            // right now.
            ConfigureFilterPresetsWindow_Object.Init(Controller.Instance.FilterPresetsFactory, Controller.Instance.FilterPresetsUser, GetFilteredMessageIds());

            Border_ConfigureFilterPresets.Visibility = Visibility.Visible;
            ConfigureFilterPresetsWindow_Object.Focus();
        }

        private void LoadNewCwrFile()
        {
            // browse for a CWR file
            OpenFileDialog ofd = new OpenFileDialog();
            // The dialog offers .v21 files first and falls back to all files.
            ofd.Filter = "CWR v2.1 Files (*.v21)|*.v21|All files (*.*)|*.*";

            // ShowDialog returns bool?, so the result is compared with true. Cancelling gives
            // false, and then nothing happens.
            if (ofd.ShowDialog() == true)
            {
                FileSelected?.Invoke(this, new EventArgs<string>(ofd.FileName));
                _cwrView.HideDetails();
            }
        }

        /// <summary>
        /// On unload a new log collects whatever Controller.Exit reports, and that log is then
        /// shown.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DevFsFunctions.Logging.Log log = new DevFsFunctions.Logging.Log();
            Controller.Instance.Exit(log);
            log.ShowLogWindow(false);
        }

        private void Border_Overlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Shared handler for overlay borders: it collapses whichever Border raised the click
            // and ignores any other sender.
            if (sender is Border overlay)
                overlay.Visibility = Visibility.Collapsed;
        }

        private void MainMenuViewCloseHandler(object sender, EventArgs e)
        {
            // just close the menu and return to main form
            this.Border_MenuDisplay.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Does nothing before the first Init. After that, the filter icon is visible as soon as
        /// one group is hidden, and the loop stops at the first hidden group.
        /// </summary>
        private void SetFilterButtonDisplay()
        {
            if (_validationGrouping != null)
            {
                bool isFilterActive = false;

                foreach (ValidationGrouping vg in _validationGrouping)
                    if (!vg.IsVisible)
                    {
                        isFilterActive = true;
                        break;
                    }

                // if someone unchecked one, it means we're in a filtered state
                if (isFilterActive)
                {
                    Image_FilterActive.Visibility = Visibility.Visible;
                }
                else
                {
                    Image_FilterActive.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Marking the event handled stops it from bubbling further up the element tree.
        /// </summary>
        private void IgnoreMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void AboutWindowCloseHandler(object sender, EventArgs e)
        {
            this.Border_AboutDisplay.Visibility = Visibility.Collapsed;
        }

        private void BorderNewVersion(object sender, MouseButtonEventArgs e)
        {
            // Hands the download page address to explorer.exe to open.
            Process.Start("explorer.exe", "https://teltaria.org/artefacts/cwr-validator/#download");
        }
    }
}
