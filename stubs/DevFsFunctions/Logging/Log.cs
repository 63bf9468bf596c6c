// Stand-in for the maker's utility library DevFsFunctions (not published): the log the parser,
// the validation rules and the views write to. Written from its callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace DevFsFunctions.Logging
{
    public enum EnumLogLevel
    {
        Undefined,
        Info,
        Notice,
        Warning,
        Error,
        Critical,
        Escalation,
        AlwaysWrite
    }

    /// <summary>
    /// One entry of a log: its level, the category it was logged under and its text.
    /// </summary>
    public class LogEntry
    {
        public DateTime Timestamp { get; set; }
        public EnumLogLevel Level { get; set; }
        public string Category { get; set; }
        public string CategoryDescription { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// A list of log entries. It may be filled on a worker thread and read on another, so every
    /// access is locked.
    /// </summary>
    public class Log
    {
        private readonly List<LogEntry> _entries = new List<LogEntry>();

        public IList<LogEntry> Entries
        {
            get { lock (_entries) return _entries.ToList(); }
        }

        public void Add(string message)
        {
            Add(message, EnumLogLevel.Undefined);
        }

        public void Add(string message, EnumLogLevel level)
        {
            Add(new LogEntry { Timestamp = DateTime.Now, Level = level, Message = message });
        }

        /// <summary>
        /// The category is a member of any enum; its [Description] is kept for the reader.
        /// </summary>
        public void Add(string message, EnumLogLevel level, Enum msgType)
        {
            var description = msgType?.GetType().GetField(msgType.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description;
            Add(new LogEntry { Timestamp = DateTime.Now, Level = level, Message = message, Category = msgType?.ToString(), CategoryDescription = description });
        }

        private void Add(LogEntry entry)
        {
            lock (_entries) _entries.Add(entry);
        }

        public int CountByType(EnumLogLevel level)
        {
            lock (_entries) return _entries.Count(e => e.Level == level);
        }

        /// <summary>
        /// Appends the other log's entries; the other log stays as it is.
        /// </summary>
        public void Merge(Log log)
        {
            if (log == null || log == this)
                return;
            var entries = log.Entries;
            lock (_entries) _entries.AddRange(entries);
        }
    }
}
