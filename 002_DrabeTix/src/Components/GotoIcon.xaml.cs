/*
 * A WPF user control that turns a left mouse button release, handled below, into a plain Clicked
 * event for whoever hosts it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DrabeTix.Components
{
    /// <summary>
    /// Interaction logic for GotoIcon.xaml
    /// </summary>
    public partial class GotoIcon : UserControl
    {
        public GotoIcon()
        {
            InitializeComponent();
        }
        public event EventHandler Clicked;

        private void Border_Goto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no subscribers the null-conditional call does nothing; the sender passed is
            // this control, not the element that was clicked.
            Clicked?.Invoke(this, new EventArgs());
        }
    }
}
