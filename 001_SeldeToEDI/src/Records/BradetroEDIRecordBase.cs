/*
 * Maps fixed-width text lines to record objects and back, using the StringPosition attributes on
 * each record's properties. Factory reads a line's first three characters and picks the record
 * class for them. It builds that class through its parsing constructor, which cuts every
 * attributed property out of the raw line. ToLine reverses this by writing each value into its
 * column span. Reading problems go to the shared parser result's ValidationResult and Log, while
 * subclasses add their own checks in FieldLevelValidation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Extensions;
using DevFsFunctions.Logging;
using Newtonsoft.Json;

namespace SeldeTo.EDI.Records
{
    /// <summary>
    /// Subclasses need a public constructor taking (string, int, BradetroEDIParserResult,
    /// BradetroEDIRecordAttributeCache), because Factory creates them by reflection with exactly
    /// those arguments.
    /// </summary>
    public abstract class BradetroEDIRecordBase
    {
        public abstract void FieldLevelValidation(ValidationManagerBase validationManager);

        /// <summary>
        /// Columns 0 to 2 hold the record type, the same three characters Factory uses to choose
        /// the class.
        /// </summary>
        [StringPosition(  0,    3)] [DataType(DataTypEnumeration.Alphanumeric, RejectionLevel.Field, "")] [JsonShort("typ")] [Mandatory] public string RecordType { get; set; }
        /// <summary>
        /// LineNumber and RawData have no setters, so only the parsing constructor fills them; a
        /// record built with the one-argument constructor keeps 0 and null.
        /// </summary>
        [JsonShort("lnr")] public int LineNumber { get; }
        [JsonIgnore]  public string RawData { get; }
        [JsonShort("msg")] public List<MSG_Message> Messages { get; }
        [JsonShort("val")] [SkipOnRecursion] public ValidationResult ValidationResult { get; }



        public BradetroEDIRecordBase(string recordType)
        {
            ValidationResult = new ValidationResult();
            Messages = new List<MSG_Message>();
            RecordType = recordType;
        }

        public BradetroEDIRecordBase(string recordType, string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
        {
            ValidationResult = new ValidationResult();
            RecordType = recordType;

            Messages = new List<MSG_Message>();
            LineNumber = lineNumber;

            // RawData must be set before FromBradetroEDI runs, because every field is cut out of
            // it.
            RawData = line;
            FromBradetroEDI(parserResultItem, cache);
        }

        private void FromBradetroEDI(BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
        {
            foreach (var it in cache.GetCache4Type(GetType()))
            {
                // A line that ends before this field's last column is reported only when the field
                // is mandatory; a short optional field adds no entry.
                if (RawData.Length < it.Value.StringPosition.Start + it.Value.StringPosition.Length)
                {
                    // The message shows one-based positions: start 3 with length 5 shows 4 to 8.
                    if (it.Value.Mandatory != null)
                        parserResultItem.ValidationResult.Add("Prefix", ValidationLevel.Field, 9, "Not enough characters in line [" + LineNumber + "] to be parsed. Property [" + it.Key.Name + "] is marked from [" + (it.Value.StringPosition.Start + 1) + "] to [" + (it.Value.StringPosition.Start + it.Value.StringPosition.Length) + "], but the line contains only [" + RawData.Length + "] characters.", LineNumber, ValidatedFields.Create(this, ""));
                }
                // The value is trimmed, so "AB   " in the line is stored as "AB" and padding never
                // reaches validation.
                it.Key.SetValue(this, RawData.SaveSubString(it.Value.StringPosition.Start, it.Value.StringPosition.Length).Trim());
            }
        }

        /// <summary>
        /// Places each property that has a StringPosition into its column span, so the result is as
        /// long as the farthest field end.
        /// </summary>
        public string ToLine(Log log)
        {
            var pis = GetType().GetProperties();
            var sb = new StringBuilder();
            foreach (var pi in pis)
            {
                if (pi.GetCustomAttribute(typeof(StringPositionAttribute)) is StringPositionAttribute dpa)
                {
                    // Growing StringBuilder.Length fills the new room with '\0', which keeps the
                    // Remove and Insert at dpa.Start in range whatever order the properties come
                    // in.
                    if (sb.Length < dpa.Start + dpa.Length)
                        sb.Length = dpa.Start + dpa.Length;
                    var value = pi.GetValue(this);

                    if (value != null)
                    {
                        var s = value.ToString();
                        if (s.Length > dpa.Length)
                        {
                            log.Add("A string for property [" + pi.Name + "] of record type [" + GetType().Name + "] can only be [" + dpa.Length + "] characters long. The string in your data [" + value + "] is [" + s.Length + "] characters long. Exceeding characters will be cut.", EnumLogLevel.Info, LogMsgType.OriginalStringTooLong);
                            s = s.Substring(0, dpa.Length);
                        }
                        // Removing and then inserting a padded value of exactly dpa.Length keeps
                        // the length unchanged: with Start 3 and Length 5, "12" becomes "12   " in
                        // columns 3 to 7.
                        sb.Remove(dpa.Start, dpa.Length);
                        sb.Insert(dpa.Start, s.PadRight(dpa.Length));
                    }
                }
            }
            // Columns that no value filled, including those of null properties, still hold '\0'
            // and become spaces here.
            return sb.ToString().Replace('\0', ' ');
        }

        /// <summary>
        /// Reads one named property without trimming, so padding stays in the value; on a line that
        /// is too short the property is left unchanged and only a log entry is written.
        /// </summary>
        protected void ReadFromLine(string propertyName, string line, Log log)
        {
            var pi = GetType().GetProperty(propertyName);
            if (pi == null)
            {
                log.Add("For the type [" + GetType().Name + "] is no property [" + propertyName + "] defined.");
                return;
            }
            if (pi.GetCustomAttribute(typeof(StringPositionAttribute)) is StringPositionAttribute dpa)
            {
                if (dpa.Start >= line.Length)
                {
                    log.Add("The input line [" + line + "] is too short. The property [" + propertyName + "] starts at position [" + dpa.Start + "], but the line has just [" + line.Length + "] characters.");
                    return;
                }

                // Example: Start 8 and Length 5 on a 10-character line need the line to reach
                // column 13, so the read is refused.
                if (dpa.Start + dpa.Length > line.Length)
                {
                    log.Add("The input line [" + line + "] is too short. The property [" + propertyName + "] reads until position [" + (dpa.Start + dpa.Length) + "], but the line has just [" + line.Length + "] characters.");
                    return;
                }

                pi.SetValue(this, line.Substring(dpa.Start, dpa.Length));
            }
            else
                log.Add("For the property [" + propertyName + "] of class [" + GetType().Name + "] is no StringPositionAttribute defined.");
        }

        /// <summary>
        /// Appends instead of placing at dpa.Start, so callers must write properties in column
        /// order; shorter values are right-padded to the field length.
        /// </summary>
        protected void WriteToLine(string propertyName, StringBuilder sb, Log log)
        {
            var pi = GetType().GetProperty(propertyName);
            if (pi == null)
            {
                log.Add("For the type [" + GetType().Name + "] is no property [" + propertyName + "] defined.");
                return;
            }
            if (pi.GetCustomAttribute(typeof(StringPositionAttribute)) is StringPositionAttribute dpa)
            {
                var p = pi.GetValue(this).ToString();
                if (p.Length > dpa.Length)
                    log.Add("The property [" + propertyName + "] can have [" + dpa.Length + "] characters, but the value [" + p + "] has [" + p.Length + "] characters.");
                else
                    sb.Append(p.PadRight(dpa.Length));
            }
            else
                log.Add("For the property [" + propertyName + "] of class [" + GetType().Name + "] is no StringPositionAttribute defined.");
        }

        /// <summary>
        /// Returns null after adding a validation entry and an error log entry when a line maps to
        /// no record class, so callers must skip null results.
        /// </summary>
        public static BradetroEDIRecordBase Factory(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache, BradetroEDIRecordClassAttributeCache ediClassCache)
        {
            if (string.IsNullOrWhiteSpace(line) || line.Length < 3)
            {
                parserResultItem.ValidationResult.Add("Prefix", ValidationLevel.Field, 9, "The line [" + line + "] is too short for a cwr record.", lineNumber, new ValidatedFields());
                parserResultItem.Log.Add("The [" + lineNumber + "]. line [" + line + "] is too short for a cwr record and cannot be parsed.", EnumLogLevel.Error, LogMsgType.DataOutOfRange);
                return null;
            }

            var sRecType = line.Substring(0, 3);
            var cci = ediClassCache.GetInfo(sRecType);
            if (cci != null)
            {
                // The cache is passed on but the class cache is not; the class found needs the
                // matching four-parameter constructor, or CreateInstance throws.
                var r = Activator.CreateInstance(cci.BradetroEDIRecordClass, new object[] { line, lineNumber, parserResultItem, cache });
                if (r is BradetroEDIRecordBase trr) return trr;

                throw new Exception("BradetroEDI-Recordfactory: The class [" + r.GetType().Name + "] doesn't inherit from CwrRecordBase.");
            }

            // An unknown record type is reported as rule 1, while a line that is too short is
            // reported as rule 9.
            parserResultItem.ValidationResult.Add("Prefix", ValidationLevel.Field, 1, "CWR recordtype [" + sRecType + "] unknown. Could not import the line: [" + line + "].", lineNumber, new ValidatedFields());
            parserResultItem.Log.Add("The [" + lineNumber + "]. line starts with an unknown CWR record type [" + sRecType + "]. This line cannot be parsed.", EnumLogLevel.Error, LogMsgType.DataOutOfRange);
            return null;
        }
    }
}
