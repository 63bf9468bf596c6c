/*
 * Start screen that passes its actions to the host. The load button raises LoadFile with the
 * click's arguments, and a followed hyperlink opens its address outside the app rather than inside
 * the control.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CwrParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for IntroView.xaml
    /// </summary>
    public partial class IntroView : UserControl
    {
        #region Constructors (1)

        public IntroView()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Events (1)

        public event EventHandler LoadFile;

        #endregion Events

        #region Methods (2)

        // Private Methods (2) 

        private void OnNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The shell opens the link in the system's default handler.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            // Marking the event handled ends routing here, so no other handler or navigation host
            // acts on the same link.
            e.Handled = true;
        }

        private void Button_LoadFile_Click(object sender, RoutedEventArgs e)
        {
            this.LoadFile?.Invoke(this, e);
        }

        #endregion Methods
    }
}
