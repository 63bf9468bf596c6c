/*
 * Loads the code tables, the submitter-number table and the language table from three
 * ';'-separated files into memory once, on first use of Instance, and answers lookups from them.
 * If any of the three files is missing or unreadable, nothing at all is filled and Ready stays
 * false, so every later lookup finds no category. Load errors go to the instance's own Log, while
 * lookups report to the log the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DevFsFunctions.Logging;

namespace SeldeTo
{
    /// <summary>
    /// One entry of a code table: the code as it stands in the file and its name.
    /// </summary>
    public class BradetroInformation
    {
        public string Category { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The Bradetro lookup tables (society codes, title types, roles, ...), the sender-ID table
    /// and the language codes, loaded once from the data files in the folder "BradetroCodes"
    /// beside this assembly. Ready stays false when a file cannot be loaded; Log tells why.
    /// </summary>
    public class BradetroCodes
    {
        public const string FolderName = "BradetroCodes";

        /// <summary>
        /// Lazy with its default mode builds the instance once even when threads ask at the same
        /// time.
        /// </summary>
        private static readonly Lazy<BradetroCodes> _instance = new Lazy<BradetroCodes>(() => new BradetroCodes());
        /// <summary>
        /// Category names match regardless of case, but codes inside a category are compared
        /// exactly (see GetInformationByCode).
        /// </summary>
        private readonly Dictionary<string, List<BradetroInformation>> _categories = new Dictionary<string, List<BradetroInformation>>(StringComparer.OrdinalIgnoreCase);

        public static BradetroCodes Instance => _instance.Value;

        public bool Ready { get; private set; }

        public Log Log { get; } = new Log();

        public SenderIdAndCodes SenderIdAndCodes { get; } = new SenderIdAndCodes();

        public CountryCodes CountryCodes { get; } = new CountryCodes();

        private BradetroCodes()
        {
            var folder = Path.Combine(Path.GetDirectoryName(typeof(BradetroCodes).Assembly.Location), FolderName);
            var codes = ReadTable(Path.Combine(folder, "BradetroCodes.csv"), 3);
            var senders = ReadTable(Path.Combine(folder, "SenderIdAndCodes.csv"), 2);
            var languages = ReadTable(Path.Combine(folder, "CountryCodes.csv"), 2);
            // All three tables are read before anything is stored, so a partial load never leaves
            // some tables filled and others empty.
            if (codes == null || senders == null || languages == null)
                return;

            foreach (var row in codes)
            {
                // Rows are grouped by their first cell, keeping file order, so a code listed twice
                // in a category resolves to its first row.
                if (!_categories.TryGetValue(row[0], out var list))
                    _categories.Add(row[0], list = new List<BradetroInformation>());
                list.Add(new BradetroInformation { Category = row[0], Code = row[1], Name = row[2] });
            }
            foreach (var row in senders)
                if (int.TryParse(row[0], out var number))
                    SenderIdAndCodes.Add(number, row[1]);
            foreach (var row in languages)
                CountryCodes.Add(row[0], row[1]);

            Ready = true;
            Log.Add("Bradetro codes loaded from [" + folder + "].", EnumLogLevel.Info, LogMsgType.Ok);
        }

        /// <summary>
        /// The rows of a ';'-separated file without its header row; null when it cannot be read.
        /// </summary>
        private List<string[]> ReadTable(string fileName, int columns)
        {
            if (!File.Exists(fileName))
            {
                Log.Add("The Bradetro data file [" + fileName + "] was not found.", EnumLogLevel.Error, LogMsgType.FileNotFound);
                return null;
            }
            try
            {
                // Skip(1) drops the header row, then blank lines and rows with too few cells are
                // dropped, and each cell is trimmed: " 12 ; Name " becomes ["12", "Name"]. Extra
                // cells beyond the count are kept.
                return File.ReadAllLines(fileName, Encoding.UTF8).Skip(1)
                    .Where(line => !string.IsNullOrWhiteSpace(line))
                    .Select(line => line.Split(';'))
                    .Where(row => row.Length >= columns)
                    .Select(row => row.Select(cell => cell.Trim()).ToArray())
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Add("The Bradetro data file [" + fileName + "] could not be read: " + ex.GetBaseException().Message, EnumLogLevel.Error, LogMsgType.Unexpected);
                return null;
            }
        }

        public BradetroInformation GetInformationByCode(string category, string code, Log log)
        {
            // The code is trimmed but matched case-sensitively, so a null code never matches and
            // is logged as not found.
            return Find(category, code, x => x.Code.Equals(code?.Trim(), StringComparison.Ordinal), log);
        }

        public BradetroInformation GetInformationByName(string category, string name, Log log)
        {
            // Names match regardless of case, unlike codes.
            return Find(category, name, x => x.Name.Equals(name?.Trim(), StringComparison.OrdinalIgnoreCase), log);
        }

        private BradetroInformation Find(string category, string value, Func<BradetroInformation, bool> match, Log log)
        {
            // A null log is allowed; the result is then returned without any message.
            if (category == null || !_categories.TryGetValue(category, out var list))
            {
                log?.Add("The Bradetro category [" + category + "] does not exist.", EnumLogLevel.Warning, LogMsgType.CategoryNotFound);
                return null;
            }
            var result = list.FirstOrDefault(match);
            if (result == null)
                log?.Add("The value [" + value + "] was not found in the Bradetro category [" + category + "].", EnumLogLevel.Info, LogMsgType.EntryNotFound);
            return result;
        }
    }

    /// <summary>
    /// The sender-ID table: publisher submitter numbers and their names.
    /// </summary>
    public class SenderIdAndCodes
    {
        private readonly Dictionary<int, string> _publishers = new Dictionary<int, string>();

        internal void Add(int submitterNumber, string publisherName)
        {
            _publishers[submitterNumber] = publisherName;
        }

        public bool SubmitterNumberExists(int submitterNumber)
        {
            return _publishers.ContainsKey(submitterNumber);
        }

        public string PublisherNameBySubmitterNumber(int submitterNumber)
        {
            // An unknown number yields null.
            _publishers.TryGetValue(submitterNumber, out var name);
            return name;
        }
    }

    /// <summary>
    /// The ISO 639-2 language codes with their names.
    /// </summary>
    public class CountryCodes
    {
        private readonly Dictionary<string, string> _codes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string iso639_2, string name)
        {
            // Later rows overwrite earlier ones with the same code; keys match regardless of case.
            _codes[iso639_2] = name;
        }

        /// <summary>
        /// The language's name, or null for an unknown code.
        /// </summary>
        public string GetByISO639_2(string code)
        {
            if (code == null)
                return null;
            // The code is trimmed before lookup, so " eng " finds the same entry as "eng".
            _codes.TryGetValue(code.Trim(), out var name);
            return name;
        }
    }
}
