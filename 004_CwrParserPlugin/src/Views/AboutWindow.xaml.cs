/*
 * Runs a closable about panel that hides the intro view's load section, shows the current time and
 * the assembly version, and raises Close from either the cancel button or the Escape key.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CwrParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : UserControl
    {
        /// <summary>
        /// Notifies subscribers if the view is closed.
        /// </summary>
        public event EventHandler Close;

        public AboutWindow()
        {
            InitializeComponent();

            IntroView_Object.StackPanel_LoadCwrFile.Visibility = Visibility.Collapsed;
            // DateTime.Now is read only once, at construction, so the shown time does not update
            // afterwards.
            this.TextBlock_CurrentDate.Text = DateTime.Now.ToString();
            this.TextBlock_Programversion.Text = "v" + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // cancel means close
            Close?.Invoke(this, e);
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close?.Invoke(this, e);
        }
    }
}
