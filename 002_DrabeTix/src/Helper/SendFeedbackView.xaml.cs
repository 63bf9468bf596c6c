/*
 * Shows a feedback window whose message and details text boxes can be prefilled through
 * SetFeedback, which also stores a file path for later. The Include buttons open Explorer with the
 * file selected, so the user can attach it by hand: one uses the stored path, the other first
 * writes a JPEG screenshot of the owner window to a temp folder. Sending builds a mailto URI from
 * both text boxes and hands it to the shell, which opens the default mail program. Closing by
 * button or Escape asks for confirmation first.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace DrabeTix.Helper
{
    /// <summary>
    /// Interaktionslogik für SendFeedbackView.xaml
    /// </summary>
    public partial class SendFeedbackView : Window
    {
        /// <summary>
        /// Set by SetFeedback and read only by the include button; while it is null or names a
        /// missing file, File.Exists is false and that button does nothing.
        /// </summary>
        private string _cwrFilename;

        public SendFeedbackView()
        {
            InitializeComponent();
        }

        private void Button_SendMail_Click(object sender, RoutedEventArgs e)
        {
            CreateMail();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // The dialog defaults to No, so pressing Enter keeps the window open; only an explicit
            // Yes closes it.
            if (MessageBox.Show("Your feedback has not been sent to your eMail program yet. Are you sure you want to cancel your feedback?", "Close Window", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                Close();
        }

        public void SetFeedback(string cwrFilename)
        {
            // Clears both text boxes and keeps only the file path.
            SetFeedback("", "", cwrFilename);
        }

        public void SetFeedback(string message, string details, string cwrFilename)
        {
            TextBox_Message.Text = message;
            TextBox_Details.Text = details;
            _cwrFilename = cwrFilename;
        }

        private string CreateScreenshot()
        {
            // The part of the assembly full name before the first comma is its simple name, used
            // as a per-application temp folder name.
            var appName = Assembly.GetEntryAssembly().FullName.Split(",".ToCharArray())[0];
            foreach (char c in System.IO.Path.GetInvalidPathChars())
                appName = appName.Replace(c.ToString(), "");
            // CreateDirectory also returns the directory when it already exists, so repeated
            // screenshots share one folder.
            var screenshotDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), appName));
            // The file name is stamped with the current time, with ':', '.' and '/' removed from
            // its text.
            var screenshotFilename = Path.Combine(screenshotDirectory.FullName, $"tmp-screenshot-{DateTime.Now.ToString().Replace(":", "").Replace(".", "").Replace("/", "")}.jpg");

            var window = Owner;
            // The owner is rendered at 96 DPI using its actual size; Convert.ToInt32 rounds to the
            // nearest integer, and exact halves go to the even one, so a width of 800.5 gives 800.
            var renderTargetBitmap = new RenderTargetBitmap(Convert.ToInt32(window.ActualWidth), Convert.ToInt32(window.ActualHeight), 96.0d, 96.0d, System.Windows.Media.PixelFormats.Pbgra32);
            renderTargetBitmap.Render(window);
            JpegBitmapEncoder jpegBitmapEncoder = new JpegBitmapEncoder();
            jpegBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));

            try
            {
                // CreateNew throws if the file already exists, for example when two screenshots
                // fall within the same stamped second; the catch below reports this.
                using (FileStream stream = new FileStream(screenshotFilename, FileMode.CreateNew, FileAccess.Write))
                {
                    jpegBitmapEncoder.Save(stream);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Error trying to save screenshot", MessageBoxButton.OK, MessageBoxImage.Hand);
                // Null tells the caller that no file was written, so Explorer is not opened.
                return null;
            }

            return screenshotFilename;
        }

        private void CreateMail()
        {
            string email = "feedback@validator.example";
            string subject = "Cwr-Validator-Feedback";
            // Each text box is escaped on its own; the two blank lines separate the message from
            // the details in the mail body.
            string message = $"{Escape4Mailto(TextBox_Message.Text)}%0D%0A%0D%0A{Escape4Mailto(TextBox_Details.Text)}"; // %0D%0A ... new line

            string uri = $"mailto:{email}?subject={subject}&body={message}";
            // UseShellExecute lets the shell resolve the mailto scheme to the registered mail
            // program.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri) { UseShellExecute = true });
        }

        string Escape4Mailto(string source)
        {
            // EscapeUriString leaves '&' and '#' alone. Unescaped, '&' would start a new mailto
            // parameter and '#' a fragment, and either would cut the body short.
            return Uri.EscapeUriString(source).Replace("&", "%26").Replace("#", "%23");
        }

        private void Button_IncludeCwrFile_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(_cwrFilename))
            {
                System.Diagnostics.Process.Start("explorer.exe", "/select, " + _cwrFilename);
            }
        }

        private void Button_IncludeScreenshot_Click(object sender, RoutedEventArgs e)
        {
            var screenshotFilename = CreateScreenshot();
            if(!String.IsNullOrWhiteSpace(screenshotFilename))
                System.Diagnostics.Process.Start("explorer.exe", "/select, " + screenshotFilename);
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (MessageBox.Show("Your feedback has not been sent to your eMail program yet. Are you sure you want to cancel your feedback?", "Close Window", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    Close();
            }
        }
    }
}
