// Stand-in for FirstFloor.ModernUI (not served by NuGet), written from its callers: 005
// MainWindow.xaml(.cs) uses ModernWindow as a Window, reached through the ModernUI XAML namespace.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Windows.Controls")]

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// A plain <see cref="Window"/>; the real library's chrome and navigation are not used by the callers.
    /// </summary>
    public class ModernWindow : Window
    {
    }
}
