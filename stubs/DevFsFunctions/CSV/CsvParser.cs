// Stand-in for the maker's utility library DevFsFunctions (not published): objects written to and
// read from CSV through attributed properties. Written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DevFsFunctions.Logging;

namespace DevFsFunctions.CSV
{
    public enum CsvFieldType
    {
        String,
        DateTime
    }

    /// <summary>
    /// Marks a property as the CSV column with the given index.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CsvFieldDescriptionAttribute : Attribute
    {
        public CsvFieldDescriptionAttribute(int column, CsvFieldType fieldType, int length)
        {
            Column = column;
            FieldType = fieldType;
            Length = length;
        }

        public int Column { get; }
        public CsvFieldType FieldType { get; }
        /// <summary>
        /// 0 for no limit.
        /// </summary>
        public int Length { get; }
    }

    /// <summary>
    /// Base of the classes that are rows of a CSV file.
    /// </summary>
    public abstract class CsvItem
    {
    }

    public static class CsvParser
    {
        private static List<(PropertyInfo Property, CsvFieldDescriptionAttribute Field)> Columns(Type type)
        {
            return type.GetProperties()
                .Select(p => (Property: p, Field: p.GetCustomAttribute<CsvFieldDescriptionAttribute>()))
                .Where(c => c.Field != null)
                .OrderBy(c => c.Field.Column)
                .ToList();
        }

        /// <summary>
        /// Writes the items, one row each, with a header row of the column names when asked. The
        /// stream is left at its end.
        /// </summary>
        public static MemoryStream CreateCsv<T>(IEnumerable<T> items, string separator, bool withHeader, Encoding encoding, Log log) where T : CsvItem
        {
            var columns = Columns(typeof(T));
            var sb = new StringBuilder();
            if (withHeader)
                sb.AppendLine(string.Join(separator, columns.Select(c => Quote(c.Property.Name, separator))));
            foreach (var item in items)
            {
                var cells = columns.Select(c =>
                {
                    var value = c.Property.GetValue(item);
                    var text = value is DateTime dt ? dt.ToString("o", CultureInfo.InvariantCulture) : value?.ToString() ?? string.Empty;
                    if (c.Field.Length > 0 && text.Length > c.Field.Length)
                    {
                        log?.Add("The value of [" + c.Property.Name + "] is longer than [" + c.Field.Length + "] characters and was cut.", EnumLogLevel.Warning);
                        text = text.Substring(0, c.Field.Length);
                    }
                    return Quote(text, separator);
                });
                sb.AppendLine(string.Join(separator, cells));
            }
            var stream = new MemoryStream();
            var bytes = encoding.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
            return stream;
        }

        /// <summary>
        /// Reads the rows of a CSV written by CreateCsv. A row that cannot be read is logged as an
        /// error and left out.
        /// </summary>
        public static List<T> ReadCsv<T>(Stream stream, string separator, bool withHeader, Encoding encoding, Log log) where T : CsvItem, new()
        {
            var columns = Columns(typeof(T));
            var result = new List<T>();
            string text;
            using (var reader = new StreamReader(stream, encoding))
                text = reader.ReadToEnd();

            var rows = SplitRows(text, separator[0]);
            for (int i = withHeader ? 1 : 0; i < rows.Count; i++)
            {
                var cells = rows[i];
                if (cells.Count == 1 && cells[0].Length == 0)
                    continue;
                if (cells.Count != columns.Count)
                {
                    log?.Add("Row [" + (i + 1) + "] has [" + cells.Count + "] columns, [" + columns.Count + "] were expected.", EnumLogLevel.Error);
                    continue;
                }
                try
                {
                    var item = new T();
                    for (int c = 0; c < columns.Count; c++)
                    {
                        object value = cells[c];
                        if (columns[c].Field.FieldType == CsvFieldType.DateTime)
                            value = DateTime.Parse(cells[c], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                        columns[c].Property.SetValue(item, value);
                    }
                    result.Add(item);
                }
                catch (Exception ex)
                {
                    log?.Add("Row [" + (i + 1) + "] could not be read: " + ex.GetBaseException().Message, EnumLogLevel.Error);
                }
            }
            return result;
        }

        private static string Quote(string text, string separator)
        {
            if (text.Contains(separator) || text.Contains("\"") || text.Contains("\n") || text.Contains("\r"))
                return "\"" + text.Replace("\"", "\"\"") + "\"";
            return text;
        }

        private static List<List<string>> SplitRows(string text, char separator)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else if (ch == '"') quoted = false;
                    else cell.Append(ch);
                }
                else if (ch == '"') quoted = true;
                else if (ch == separator) { row.Add(cell.ToString()); cell.Clear(); }
                else if (ch == '\n' || ch == '\r')
                {
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(cell.ToString()); cell.Clear();
                    rows.Add(row); row = new List<string>();
                }
                else cell.Append(ch);
            }
            if (cell.Length > 0 || row.Count > 0)
            {
                row.Add(cell.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
