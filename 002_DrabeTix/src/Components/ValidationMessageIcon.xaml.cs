/*
 * A WPF user control with no logic of its own; its constructor only loads its markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrabeTix.Components
{
    /// <summary>
    /// Interaction logic for ValidationMessageIcon.xaml
    /// </summary>
    public partial class ValidationMessageIcon : UserControl
    {
        public ValidationMessageIcon()
        {
            InitializeComponent();
        }
    }
}
