/*
 * Shows the CWR import plugin's view as the window's content, with its NoMboTransformation flag
 * set. Before the view is shown, it downloads a web page, reads a version number from one element
 * and compares it with the plugin assembly's version, then tells the plugin whether an update
 * exists. Unhandled exceptions in the app domain are reported through the plugin's feedback
 * window.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using CwrParserPlugin;
using FirstFloor.ModernUI.Windows.Controls;
using HtmlAgilityPack;

namespace CwrValidator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ModernWindow
    {
        private CwrImportPlugin _cwrImportPlugin;

        public MainWindow()
        {
            InitializeComponent();
            _cwrImportPlugin = new CwrImportPlugin();
            _cwrImportPlugin.NoMboTransformation = true;
            _cwrImportPlugin.View.SetValue(MarginProperty, new Thickness(10));

            // The check runs synchronously in the constructor, so the window is not shown until
            // the download finishes or fails.
            _cwrImportPlugin.SetUpdateAvailable(CheckUpdateAvailable());

            ContentControl_Main.Content = _cwrImportPlugin.View;
            // The handler is registered after the plugin is created, so _cwrImportPlugin is
            // already set whenever the handler runs.
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
        }

        private void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
                _cwrImportPlugin.ShowFeedbackWindow("Unexpected Error: " + ex.GetBaseException().Message, "Stacktrace: " + ex.StackTrace);
        }

        private bool CheckUpdateAvailable()
        {
            var htmlSourceCode = "";

            try
            {
                using (var wc = new System.Net.WebClient())
                {
                    htmlSourceCode = wc.DownloadString("https://vendor.example/downloads/cwr-validator/");
                }

                var doc = new HtmlDocument();
                doc.LoadHtml(htmlSourceCode);

                var versionNode = doc.DocumentNode.SelectSingleNode("//span[@id='version']");
                // Substring(1) drops the first character, so the text "v2.3.1" gives the parts
                // "2", "3" and "1". If the element is missing, this line throws, and the catch
                // below treats that as no update.
                var versionParts = versionNode.InnerText.Substring(1).Split(".".ToCharArray());
                var currentVersion = Assembly.GetAssembly(typeof(CwrImportPlugin)).GetName().Version;

                // The first level that differs decides the result. For example, remote 2.3.1
                // against local 2.4.0: the majors are equal, and minor 3 < 4 returns false. A part
                // that cannot be parsed falls through to the next level.
                if (int.TryParse(versionParts.ElementAtOrDefault(0), out int vMajor))
                    if (vMajor != currentVersion.Major)
                        return vMajor > currentVersion.Major;
                if (int.TryParse(versionParts.ElementAtOrDefault(1), out int vMinor))
                    if (vMinor != currentVersion.Minor)
                        return vMinor > currentVersion.Minor;
                if (int.TryParse(versionParts.ElementAtOrDefault(2), out int vBuild))
                    if (vBuild > currentVersion.Build)
                        return true;
            }
            catch (Exception) { }

            // This is reached on any download or parse failure, and when the remote version is
            // equal or older.
            return false;
        }
    }
}
