using System.Windows;
using System.Windows.Controls;

namespace DrabeTix.Components
{
    /// <summary>
    /// Interaction logic for MsgRecordIcon.xaml
    /// </summary>
    public partial class MsgRecordIcon : UserControl
    {
        public MsgRecordIcon()
        {
            // Loads the XAML; the named Border field is null before this.
            InitializeComponent();
        }
    }
}
