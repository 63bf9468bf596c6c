using SeldeTo.EDI;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Logging;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DrabeTix.MainViews
{
    /// <summary>
    /// Interaktionslogik für LogMessageView.xaml
    /// </summary>
    public partial class LogMessageView : UserControl
    {
        public LogMessageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The status is green when there are no errors or warnings, red when any error exists,
        /// and orange when there are only warnings. Errors are checked first, so a log with both
        /// is red. Other log levels (Critical and Escalation too) do not affect the status.
        /// </summary>
        public void Init(BradetroEDIParserResult bradetroEDIParserResult)
        {
            // File
            TextBlock_FileName.Text = bradetroEDIParserResult.FileName;

            // Parser status
            if (bradetroEDIParserResult.Log.CountByType(EnumLogLevel.Error) +
                bradetroEDIParserResult.Log.CountByType(EnumLogLevel.Warning) == 0)
            {
                TextBlock_ParserStatus.Text = "successfully parsed.";
                Rectangle_OverallResult.Fill = new SolidColorBrush( Color.FromRgb(0x00, 0x66, 0x00));
            }
            else if (bradetroEDIParserResult.Log.CountByType(EnumLogLevel.Error) > 0)
            {
                TextBlock_ParserStatus.Text = "parsed with severe errors. Importet results, if any, will probably be erroneous.";
                Rectangle_OverallResult.Fill = new SolidColorBrush(Color.FromRgb(0x99, 0x00, 0x00));
            }
            else if (bradetroEDIParserResult.Log.CountByType(EnumLogLevel.Warning) > 0)
            {
                TextBlock_ParserStatus.Text = "parsed with warnings. Importet result might not be 100% correct.";
                Rectangle_OverallResult.Fill = new SolidColorBrush(Color.FromRgb(0xFF, 0x99, 0x00));
            }
            // With no hierarchy the count text stays empty instead of showing zero.
            TextBlock_TransactionCount.Text = bradetroEDIParserResult.Hierarchy?.TotalTransactionCount.ToString();
            TextBlock_ValidationMessageCount.Text = bradetroEDIParserResult.AllValidationMessages.Count().ToString();

            LogView_Object.Init(bradetroEDIParserResult.Log);
        }
    }
}
