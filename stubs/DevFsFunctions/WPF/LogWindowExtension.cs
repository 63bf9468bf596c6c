// Stand-in for the maker's utility library DevFsFunctions (not published): shows a log in a window
// of its own. Written from its caller, 004 CwrImportUI.cs (UserControl_Unloaded,
// `log.ShowLogWindow(false)`). It is kept apart from Logging/Log.cs so that Log needs no WPF type.
using System.Windows;
using DevFsFunctions.Logging;

namespace DevFsFunctions.WPF
{
    public static class LogWindowExtension
    {
        /// <summary>
        /// Opens a simple window listing the log's entries (a LogView).
        /// </summary>
        /// <param name="log">The log to show; its entries are taken as they are now.</param>
        /// <param name="modal">True: the window is shown as a dialog and the call returns when the
        /// user closes it. False: the window is shown and the call returns at once. The only caller
        /// runs in an Unloaded handler and passes false, so unloading is not held up.</param>
        public static void ShowLogWindow(this Log log, bool modal)
        {
            var logView = new LogView();
            logView.Init(log);

            var window = new Window
            {
                Title = "Log",
                Width = 900,
                Height = 450,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = logView
            };

            if (modal)
                window.ShowDialog();
            else
                window.Show();
        }
    }
}
