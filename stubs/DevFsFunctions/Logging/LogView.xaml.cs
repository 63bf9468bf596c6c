// Stand-in for the maker's utility library DevFsFunctions (not published): a list of a log's
// entries (time, level, category description, text). Written from its caller, 002
// MainViews/LogMessageView, which calls Init again on every parse.
using System.Windows.Controls;

namespace DevFsFunctions.Logging
{
    public partial class LogView : UserControl
    {
        public LogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the shown entries with a snapshot of the log's entries; a null log shows none.
        /// Entries added to the log later show only after the next Init.
        /// </summary>
        public void Init(Log log)
        {
            ListView_Entries.ItemsSource = log?.Entries;
        }
    }
}
