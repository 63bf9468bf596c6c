/*
 * Shows the filename details of one parse result: year and sequence number as text, plus sender
 * code, receiver code and version as they stand.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CwrParserPlugin.Views.Cwr {
    /// <summary>
    /// Interaction logic for FilenameInfoView.xaml
    /// </summary>
    public partial class FilenameInfoView : UserControl {
        public FilenameInfoView() {
            InitializeComponent();
        }

        /// <summary>
        /// Overwrites all five text blocks on each call, so calling again simply replaces the
        /// earlier result's values.
        /// </summary>
        public void Init(SeldeTo.EDI.BradetroEDIParserResult bradetroEDIParserResult) {
            TextBlock_Year.Text = bradetroEDIParserResult.Year.ToString();
            TextBlock_Sequence.Text = bradetroEDIParserResult.SequenceNumber.ToString();
            TextBlock_SenderID.Text = bradetroEDIParserResult.SenderCode;
            TextBlock_ReceiverID.Text = bradetroEDIParserResult.ReceiverCode;
            TextBlock_CwrVersion.Text = bradetroEDIParserResult.Version;
        }
    }
}
