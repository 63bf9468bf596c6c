/*
 * Keeps one ContentControl as the plug-in's view and swaps its Content between the work-selection
 * page and the export-settings page. SelectionFinished moves the selected works to the settings
 * page, and Back returns to the selection. CreateCWR reads the settings page's text boxes and list
 * views, checks the sender ID and the folder, and builds a Transmission from the works through
 * MBO2CWR. The transmission is then written as record lines under the first free file name.
 */
using CwrParserPlugin.Functions;
using CwrParserPlugin.Views.Export;
using DevFsFunctions.Logging;
using DevFsFunctions.WPF;
using MBOClassRepresentation.Classes;
using SeldeTo;
using SeldeTo.EDI.Hierarchy;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CwrParserPlugin
{
    /// <summary>
    /// The CWR export the host program loads: Init takes the host's works, and View shows the
    /// work selection, then the export settings. Create writes the chosen works as a CWR v2.1
    /// file into the chosen folder.
    /// </summary>
    public class CwrExportPlugin
    {
        private readonly ContentControl _view;
        private readonly CwrExportSelectWorks _selectWorks;
        private readonly CwrExportStartExport _startExport;

        public CwrExportPlugin()
        {
            _selectWorks = new CwrExportSelectWorks();
            _startExport = new CwrExportStartExport();
            // View always returns this same control, so the host never has to fetch it again when
            // the page changes.
            _view = new ContentControl { Content = _selectWorks };

            _selectWorks.SelectionFinished += (s, e) =>
            {
                _startExport.Init(e.theArgument, new Log());
                _view.Content = _startExport;
            };
            _startExport.Back += (s, e) => _view.Content = _selectWorks;
            _startExport.CreateCWR += CreateCwrHandler;
        }

        public FrameworkElement View => _view;

        public void Init(IEnumerable<Work> works)
        {
            _selectWorks.Init(works, new Log());
            // Init always shows the selection page again, even if the settings page was showing.
            _view.Content = _selectWorks;
        }

        private void CreateCwrHandler(object sender, EventArgs e)
        {
            Log log = new Log();
            string folder = _startExport.TextBox_FolderName.Text;
            string receivingSociety = _startExport.TextBox_ReceivingSociety.Text;

            // The sender ID must be an int because it goes into the records and into the file
            // name. On either error nothing is written, but the log window still opens at the end.
            if (!int.TryParse(_startExport.TextBox_SenderId.Text, out int senderId))
                log.Add("The sender ID [" + _startExport.TextBox_SenderId.Text + "] is not a number. No CWR file was written.", EnumLogLevel.Error, LogMsgType.WrongValue);
            else if (string.IsNullOrWhiteSpace(folder))
                log.Add("No folder is chosen. No CWR file was written.", EnumLogLevel.Error, LogMsgType.DataNotSet);
            else
            {
                Transmission transmission = MBO2CWR.CreateTransmission(
                    _startExport.ListView_NewWorkRegistration.Items.Cast<Work>(),
                    _startExport.ListView_WorkInformationUpdate.Items.Cast<Work>(),
                    _startExport.GetSelectedPublishers(),
                    receivingSociety,
                    _startExport.TextBox_ContactName.Text,
                    _startExport.TextBox_ContactId.Text,
                    BradetroCodes.Instance,
                    log);
                // Each record becomes one text line, and the same log collects every problem along
                // the way.
                List<string> lines = transmission.ToRecordList(EnumSenderType.Publisher, senderId, _startExport.TextBox_SenderName.Text, log).Select(x => x.ToLine(log)).ToList();

                // CW, year, sequence, sender, "_", receiver: the shape CwrValidationManager reads.
                // The sequence is the first one of this year that the folder does not use yet.
                string year = DateTime.Now.ToString("yy");
                int sequence = 1;
                // The pattern ignores sender and receiver, so every export into the folder shares
                // one numbering per year. For example, if files with sequences 0001 and 0002
                // exist, the loop stops at 3.
                while (Directory.GetFiles(folder, "CW" + year + sequence.ToString("0000") + "*").Length > 0)
                    sequence++;
                // Sequence 3, sender 123 and receiver ABC give CW, the two-digit year, then
                // 0003123_ABC.V21.
                string path = Path.Combine(folder, "CW" + year + sequence.ToString("0000") + senderId + "_" + receivingSociety + ".V21");

                File.WriteAllLines(path, lines);
                log.Add("The CWR file [" + path + "] was written.", EnumLogLevel.Info);
            }

            // Opens in every case and shows either the errors or the note that the file was
            // written.
            log.ShowLogWindow(false);
        }
    }
}
