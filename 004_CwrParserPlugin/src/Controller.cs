using CwrParser.Model.Validation;
using CwrParserPlugin.Models;
using DevFsFunctions.CSV;
using DevFsFunctions.Events;
using DevFsFunctions.Logging;
using SeldeTo.EDI;
using SeldeTo.EDI.Validation.ValidationMessageTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace CwrParserPlugin
{
    /// <summary>
    /// Holds what the views share: the current parse result and the filter presets. It parses the
    /// selected file and keeps the user's presets in a CSV file in the application-data folder;
    /// the factory presets ship beside the plug-in.
    /// </summary>
    public class Controller
    {
        public const string FactoryPresetsFileName = "FilterPresetsFactory.csv";
        public const string UserPresetsFileName = "FilterPresetsUser.csv";
        private const string CsvSeparator = ";";

        public static Controller Instance { get; } = new Controller(
            Path.Combine(Path.GetDirectoryName(typeof(Controller).Assembly.Location), FactoryPresetsFileName),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CwrValidator", UserPresetsFileName));

        private readonly string _userPresetsFile;
        private string _lastFileName;
        /// <summary>
        /// The user presets as CSV, as last read from or written to their file.
        /// </summary>
        private string _savedUserPresets;

        public event EventHandler<ProgressChangedEventArgs> ParserProgressChanged;
        public event EventHandler<EventArgs<BradetroEDIParserResult>> ParserFinished;

        internal Controller(string factoryPresetsFile, string userPresetsFile)
        {
            _userPresetsFile = userPresetsFile;
            FilterPresetsFactory = LoadPresets(factoryPresetsFile);
            FilterPresetsUser = File.Exists(userPresetsFile) ? LoadPresets(userPresetsFile) : new List<FilterPresetItem>();
            _savedUserPresets = UserPresetsCsv(Log);
        }

        /// <summary>
        /// What loading the presets reported; Exit hands it on.
        /// </summary>
        public Log Log { get; } = new Log();

        public BradetroEDIParserResult BradetroEDIParserResult { get; private set; }

        public List<FilterPresetItem> FilterPresetsFactory { get; }

        public List<FilterPresetItem> FilterPresetsUser { get; private set; }

        public FilterPresetItem CurrentFilterPreset { get; set; }

        public bool CurrentFilterPresetChanged { get; set; }

        /// <summary>
        /// Parses and validates the file in the background; ParserProgressChanged reports each step
        /// and ParserFinished hands over the result, also when the parser returns at once (codes
        /// not ready, file missing).
        /// </summary>
        public void LoadFile(string fileName)
        {
            _lastFileName = fileName;

            // The validation manager comes first, so the CwrParser assembly is loaded when the
            // parser manager scans the loaded assemblies for record classes.
            var validationManager = new CwrValidationManager();
            var parserManager = new BradetroEDIParserManager();
            parserManager.ParserProgressChanged += (s, e) => ParserProgressChanged?.Invoke(this, e);
            parserManager.ParserFinished += (s, e) => SetResult(e.theArgument);

            var result = parserManager.Parse(fileName, true, validationManager);
            if (result != null)
                SetResult(result);
        }

        /// <summary>
        /// Parses the last file again; does nothing before a file was loaded.
        /// </summary>
        public void ReloadFile()
        {
            if (_lastFileName != null)
                LoadFile(_lastFileName);
        }

        private void SetResult(BradetroEDIParserResult result)
        {
            BradetroEDIParserResult = result;
            ParserFinished?.Invoke(this, new EventArgs<BradetroEDIParserResult>(result));
        }

        /// <summary>
        /// Takes over the presets of the configuration dialog: the user presets become those not
        /// marked for removal, with their edits; factory presets stay as they are. The user presets
        /// are saved at once.
        /// </summary>
        public void UpdateFilterPresets(HashSet<FilterPresetConfigurationItem> configurationItems)
        {
            FilterPresetsUser = configurationItems.ToList()
                .Where(x => !x.IsFactoryPreset && !x.IsMarkedForRemove)
                .Select(x => x.CurrentPreset)
                .ToList();

            if (CurrentFilterPreset != null && !FilterPresetsFactory.Contains(CurrentFilterPreset) && !FilterPresetsUser.Contains(CurrentFilterPreset))
                CurrentFilterPreset = FilterPresetsUser.FirstOrDefault(x => x.Name == CurrentFilterPreset.Name);

            SaveUserPresets(Log);
        }

        /// <summary>
        /// Saves what is not saved yet; what fails, and what loading reported, goes to the log.
        /// </summary>
        public void Exit(Log log)
        {
            log.Merge(Log);
            SaveUserPresets(log);
        }

        private string UserPresetsCsv(Log log)
        {
            foreach (var preset in FilterPresetsUser)
                preset.CreateStringFromIds();
            using (var stream = CsvParser.CreateCsv(FilterPresetsUser, CsvSeparator, true, Encoding.UTF8, log))
                return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Writes the user presets when they differ from what their file holds.
        /// </summary>
        private void SaveUserPresets(Log log)
        {
            try
            {
                var csv = UserPresetsCsv(log);
                if (csv == _savedUserPresets)
                    return;

                Directory.CreateDirectory(Path.GetDirectoryName(_userPresetsFile));
                File.WriteAllText(_userPresetsFile, csv, new UTF8Encoding(false));
                _savedUserPresets = csv;
            }
            catch (Exception ex)
            {
                log.Add("The filter presets could not be saved to [" + _userPresetsFile + "]: " + ex.GetBaseException().Message, EnumLogLevel.Error, LogMsgType.FileError);
            }
        }

        private List<FilterPresetItem> LoadPresets(string fileName)
        {
            try
            {
                List<FilterPresetItem> presets;
                using (var stream = File.OpenRead(fileName))
                    presets = CsvParser.ReadCsv<FilterPresetItem>(stream, CsvSeparator, true, Encoding.UTF8, Log);
                foreach (var preset in presets)
                {
                    preset.CreateIdsFromString();
                    // The provider knows every rule a preset names, so the views list them before a file broke them.
                    foreach (var id in preset.RuleIds)
                        ValidationMessageTypeProvider.Instance.GetById(id);
                }
                return presets;
            }
            catch (Exception ex)
            {
                Log.Add("The filter presets could not be loaded from [" + fileName + "]: " + ex.GetBaseException().Message, EnumLogLevel.Error, LogMsgType.FileError);
                return new List<FilterPresetItem>();
            }
        }
    }
}
