/*
 * Saves a parser result, handed in earlier through Init, to a JSON file the user picks. Both
 * export handlers follow the same path: they show a save dialog limited to .json and, only on
 * confirmation, write the result's ToJson text to the chosen file. They differ only in the flags
 * passed to ToJson.
 */
using SeldeTo.EDI;
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace CwrParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for ExportView.xaml
    /// </summary>
    public partial class ExportView : UserControl
    {
        #region Fields (1)

        /// <summary>
        /// Set only by Init; both export handlers read it.
        /// </summary>
        private BradetroEDIParserResult _bradetroEDIParserResult = null;

        #endregion Fields

        #region Constructors (1)

        public ExportView()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods (3)

        // Private Methods (2) 

        private void Button_ExportJson_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new SaveFileDialog();
            dlg.Filter = "Json (*.json)|*.json";
            dlg.DefaultExt = "json";
            // ShowDialog returns a nullable bool; cancelling or closing the dialog gives false, so
            // nothing is written.
            if (dlg.ShowDialog() == true)
            {
                // Disposing the writer at the end of the block flushes and closes the file; an
                // existing file at that path is overwritten.
                using (var sw = new StreamWriter(dlg.FileName))
                {
                    sw.Write(_bradetroEDIParserResult.ToJson(true, false, false));
                }
            }
        }

        private void Button_ExportMinimalJson_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new SaveFileDialog();
            dlg.Filter = "Json (*.json)|*.json";
            dlg.DefaultExt = "json";
            if (dlg.ShowDialog() == true)
            {
                using (var sw = new StreamWriter(dlg.FileName))
                {
                    sw.Write(_bradetroEDIParserResult.ToJson(true, true, true));
                }
            }
        }

        // Internal Methods (1) 

        internal void Init(BradetroEDIParserResult bradetroEDIParserResult)
        {
            _bradetroEDIParserResult = bradetroEDIParserResult;
        }

        #endregion Methods
    }
}
