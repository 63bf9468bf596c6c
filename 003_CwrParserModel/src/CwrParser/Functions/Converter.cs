/*
 * Converts between .NET values and the fixed-width text of CWR fields: dates to and from
 * eight-digit year-month-day strings, doubles to zero-padded digits with an implied decimal point,
 * and nullable booleans to single letters. The methods are static and independent of one another.
 * The two that can reject input write a Warning to the passed Log and return null instead of
 * throwing.
 */
using System;
using System.Globalization;
using SeldeTo.EDI;
using CwrParser.Model.Dokumentation;
using SeldeTo.EDI.Validation;
using CwrParser.Model;
using CwrParser.Model.DetailRecords;
using CwrParser.Model.Hierarchy;
using DevFsFunctions.Documentation;
using DevFsFunctions.Logging;
using MBOClassRepresentation.ValueWrapper;

namespace CwrParser.Functions
{
    public class Converter
    {
        /// <summary>
        /// Each part is zero-padded, so year 987, month 3, day 7 gives "09870307"; a null input
        /// gives an empty string rather than a padded placeholder.
        /// </summary>
        public static string DateTime2CwrDateString(DateTime? dateTime)
        {
            if (dateTime == null) return string.Empty;
            else return dateTime.Value.Year.ToString("0000") + dateTime.Value.Month.ToString("00") + dateTime.Value.Day.ToString("00");
        }

        /// <summary>
        /// Turns a [yyyyMMdd] string to a date (or null if not possible)
        /// </summary>
        public static DateTimeValueWrapper CwrDateString2PropertyDateTime(string cwrDate, Log log)
        {
            // Blank input means no date and returns null without a log entry, unlike the malformed
            // cases below.
            if (String.IsNullOrWhiteSpace(cwrDate)) return null;
            if (cwrDate.Length != 8)
            {
                log.Add($"Cannot convert string [{cwrDate}] to date. CWR date strings have to contain 8 numbers in the form [YYYYMMDD]", EnumLogLevel.Warning, LogMsgType.DateFormat);
                return null;
            }
            // TryParse with default styles also accepts a leading sign, so a part such as "-1"
            // parses here and is rejected only by the range check further down.
            if (!Int32.TryParse(cwrDate.Substring(0, 4), out int year))
            {
                log.Add($"Cannot convert string [{cwrDate}] to date. CWR date strings have to contain 8 numbers in the form [YYYYMMDD]", EnumLogLevel.Warning, LogMsgType.DateFormat);
                return null;
            }
            if (!Int32.TryParse(cwrDate.Substring(4, 2), out int month))
            {
                log.Add($"Cannot convert string [{cwrDate}] to date. CWR date strings have to contain 8 numbers in the form [YYYYMMDD]", EnumLogLevel.Warning, LogMsgType.DateFormat);
                return null;
            }
            if (!Int32.TryParse(cwrDate.Substring(6, 2), out int day))
            {
                log.Add($"Cannot convert string [{cwrDate}] to date. CWR date strings have to contain 8 numbers in the form [YYYYMMDD]", EnumLogLevel.Warning, LogMsgType.DateFormat);
                return null;
            }
            // The checks short-circuit left to right, so DateTime.DaysInMonth, which throws on an
            // out-of-range year or month, is reached only with valid ones; it also settles leap
            // years, so day 29 of month 2 passes only in a leap year.
            if (year < 1 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month))
            {
                log.Add($"Cannot convert string [{cwrDate}] to date. CWR date strings have to contain 8 numbers in the form [YYYYMMDD]", EnumLogLevel.Warning, LogMsgType.DateFormat);
                return null;
            }
            return new DateTimeValueWrapper(new DateTime(year, month, day), null);
        }

        /// <summary>
        /// Turns a double (lets say 1.2) with regarding decimals
        /// </summary>
        public static string Double2Cwr(double? value, int length, int decimals, Log log)
        {
            if (value == null) return 0.ToString("D" + length);
            double d = Math.Round(value.Value, decimals, MidpointRounding.AwayFromZero);
            string s = d.ToString("F" + decimals, CultureInfo.InvariantCulture);
            // Removing the invariant-culture point leaves the decimals implied: 1.2 with decimals
            // 2 and length 5 becomes "1.20", then "120", then "00120".
            string digits = s.Replace(".", "").PadLeft(length, '0');
            // PadLeft never shortens, so a value too large for the field shows up as extra length:
            // 1234.5 with decimals 2 and length 5 stays "123450", six digits, and is logged and
            // rejected.
            if (digits.Length > length)
            {
                log.Add($"Can't convert the double value [{s}] to cwr format. The request asked " +
                        $"for a string of size [{length}] but the conversion of the double value would result in a length of [{digits.Length}].", EnumLogLevel.Warning, LogMsgType.NumberTooLong);
                return null;
            }
            return digits;
        }

        /// <summary>
        /// Turns a [bool] into a cwr string [Y] for true, [N] for false and if reportUnknown is true [U] for null
        /// </summary>
        public static string NullableBool2Cwr(bool? value, bool reportUnknown)
        {
            // The else pairs with the inner if, so a null value always returns here, as "U" or an
            // empty string, and never reaches the Y/N lines.
            if (value == null)
                if (reportUnknown) return "U";
                else return string.Empty;
            if (value.Value) return "Y";
            return "N";
        }
    }
}
