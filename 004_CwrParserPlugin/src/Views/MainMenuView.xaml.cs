/*
 * Turns clicks on menu entries and the Escape key into plain events for whatever hosts this menu.
 * Each handler raises just one event and does no work itself, and the null-conditional invoke
 * means a click with no subscriber is ignored. Two menu entries pass the original mouse arguments
 * on, while the other handlers send a new empty EventArgs, so subscribers should not rely on the
 * argument type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CwrParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for MainMenuView.xaml
    /// </summary>
    public partial class MainMenuView : UserControl
    {
        #region Constructors (1)

        public MainMenuView()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Events (5)

        public event EventHandler MenuLoadCwr;
        public event EventHandler MenuFeedback;
        public event EventHandler MenuConfigureFilterPresets;
        public event EventHandler MenuAbout;
        public event EventHandler Close;

        #endregion Events

        #region Methods (5)

        // Private Methods (5) 

        private void Border_MenuFeedback_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.MenuFeedback?.Invoke(this, new EventArgs());
        }

        private void Border_MenuLoadCwr_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.MenuLoadCwr?.Invoke(this, new EventArgs());
        }

        private void Border_ConfigureFilterPresets_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.MenuConfigureFilterPresets?.Invoke(this, e);
        }

        private void Border_MenuAbout_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.MenuAbout?.Invoke(this, e);
        }
        private void UserControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Escape raises Close and every other key is ignored; keyboard focus must be
            // within the control for KeyDown to reach it.
            if (e.Key == System.Windows.Input.Key.Escape)
                this.Close?.Invoke(this, new EventArgs());
        }

        #endregion Methods
    }
}
