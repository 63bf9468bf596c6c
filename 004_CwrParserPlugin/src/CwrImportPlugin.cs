using CwrParserPlugin.Functions;
using CwrParserPlugin.Models;
using DevFsFunctions.Events;
using DrabeTix.Helper;
using SeldeTo.EDI;
using System.ComponentModel;
using System.Windows;

namespace CwrParserPlugin
{
    /// <summary>
    /// The plug-in the host program loads: its View is the import UI. A selected file is parsed
    /// and validated by the Controller and shown in the views; unless NoMboTransformation is set,
    /// the transmission is then converted into the host's business objects (CwrToMBOParseResult).
    /// </summary>
    public class CwrImportPlugin
    {
        private readonly CwrImportUI _view;

        public CwrImportPlugin()
        {
            _view = new CwrImportUI();
            _view.FileSelected += (s, e) => Controller.Instance.LoadFile(e.theArgument);
            _view.ReloadFile += (s, e) => Controller.Instance.ReloadFile();

            Controller.Instance.ParserProgressChanged += ProgressChangedHandler;
            Controller.Instance.ParserFinished += ParserFinishedHandler;
        }

        public FrameworkElement View => _view;

        public bool NoMboTransformation { get; set; }

        /// <summary>
        /// The business objects of the last file, for the program that loads the plug-in; null
        /// until a conversion has finished.
        /// </summary>
        public CwrToMBOParseResult CwrToMBOParseResult { get; private set; }

        public void SetUpdateAvailable(bool updateAvailable)
        {
            _view.SetUpdateAvailable(updateAvailable);
        }

        /// <summary>
        /// Opens the feedback window with the message, its details and the current file. It may be
        /// called from any thread.
        /// </summary>
        public void ShowFeedbackWindow(string message, string details)
        {
            _view.Dispatcher.Invoke(() =>
            {
                var feedbackView = new SendFeedbackView { Owner = Window.GetWindow(_view) };
                feedbackView.SetFeedback(message, details, Controller.Instance.BradetroEDIParserResult?.FullFilename);
                feedbackView.ShowDialog();
            });
        }

        private void ProgressChangedHandler(object sender, ProgressChangedEventArgs e)
        {
            _view.ShowProgress(e.UserState as string, e.ProgressPercentage);
        }

        private void ParserFinishedHandler(object sender, EventArgs<BradetroEDIParserResult> e)
        {
            _view.HideProgress();
            _view.Init(e.theArgument);

            CwrToMBOParseResult = null;
            if (NoMboTransformation)
                return;

            var cwrToMbo = new CwrToMBO();
            cwrToMbo.ParserProgressChanged += ProgressChangedHandler;
            cwrToMbo.ParserFinished += (s, r) =>
            {
                _view.HideProgress();
                CwrToMBOParseResult = r.theArgument;
            };
            var result = cwrToMbo.Parse(e.theArgument.Hierarchy, true);
            if (result != null)
                CwrToMBOParseResult = result;
        }
    }
}
