using System.Windows;
using System.Windows.Controls;

namespace DrabeTix.Components
{
    /// <summary>
    /// Interaction logic for InfoIcon.xaml
    /// </summary>
    public partial class InfoIcon : UserControl
    {
        public InfoIcon()
        {
            // Loads the XAML; the named Border field is null before this.
            InitializeComponent();
        }
    }
}
