using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;
using MBOClassRepresentation.ValueWrapper;
using System;
using System.Globalization;

namespace CwrParserPlugin.Functions
{
    public class Converter
    {
        /// <summary>
        /// Writes a date as YYYYMMDD, e.g. 5 March 2021 gives "20210305"; no date gives an empty
        /// string.
        /// </summary>
        public static string DateTime2CwrDateString(DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return string.Empty;
            return	dateTime.Value.Year.ToString("0000") +
                    dateTime.Value.Month.ToString("00") +
                    dateTime.Value.Day.ToString("00");
        }

        /// <summary>
        /// Returns null both for a blank string, which means no date and is not logged, and for a
        /// malformed one, which is logged as an error.
        /// </summary>
        public static DateTimeValueWrapper CwrDateString2PropertyDateTime(string cwrDate, Log log)
        {
            //Check for length first. An empty string means that there was no date. This is ok.
            if (string.IsNullOrWhiteSpace(cwrDate))
                return null;
            else if (cwrDate.Length != 8)
            {
                log.Add($"Cannot convert string [{cwrDate}] to date. CWR date strings have to contain 8 numbers in the form [YYYYMMDD]", EnumLogLevel.Error, LogMsgType.DateFormat);
                return null;
            }

            if (!int.TryParse(cwrDate.Substring(0,4), out int year))
            {
                log.Add($"Cannot convert string [{cwrDate}] to date. CWR date strings have to contain 8 numbers in the form [YYYYMMDD]", EnumLogLevel.Error, LogMsgType.DateFormat);
                return null;
            }
            if (!int.TryParse(cwrDate.Substring(4, 2), out int month))
            {
                log.Add($"Cannot convert string [{cwrDate}] to date. CWR date strings have to contain 8 numbers in the form [YYYYMMDD]", EnumLogLevel.Error, LogMsgType.DateFormat);
                return null;
            }
            if (!int.TryParse(cwrDate.Substring(6, 2), out int day))
            {
                log.Add($"Cannot convert string [{cwrDate}] to date. CWR date strings have to contain 8 numbers in the form [YYYYMMDD]", EnumLogLevel.Error, LogMsgType.DateFormat);
                return null;
            }
            // Checked before constructing the DateTime so an impossible date such as "20230230" is
            // logged instead of throwing.
            if (year < 1 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month))
            {
                log.Add($"Cannot convert string [{cwrDate}] to date. CWR date strings have to contain 8 numbers in the form [YYYYMMDD]", EnumLogLevel.Error, LogMsgType.DateFormat);
                return null;
            }

            DateTime dateTime = new DateTime(year, month, day);
            return new DateTimeValueWrapper(dateTime);
        }

        /// <summary>
        /// Writes a number as a fixed-width digit string with an implied decimal point, e.g. 30.788
        /// with length 9 and decimals 2 gives "000003079". Returns null and logs an error if it
        /// does not fit.
        /// </summary>
        public static string Double2Cwr(double? value, int length, int decimals, Log log)
        {
            if(!value.HasValue)
            {
                // A missing value becomes all zeros of the requested width, e.g. length 5 gives
                // "00000".
                return 0.ToString("D" + length.ToString());
            }

            //Round the double first according to the given decimals
            double rounded = Math.Round(value.Value, decimals, MidpointRounding.AwayFromZero);

            //Transform the rounded double to a string with a comma and the required number of decimal numbers, this will either
            //result in a comma at the end of the string or n decimals after the comma.
            string valueString = rounded.ToString("F" + decimals.ToString(), CultureInfo.InvariantCulture);
            
            //Remove the possible comma creating a [decimals] shifted number, that is a rounded number with a shift of [decimals] to the left
            //e.g. [30.788] -> rounded [30.79] -> string ["30.79000"] -> string ["3079000"]  
            string valueStringNoComma = valueString.Replace(".","");

            //Fill up the front of the number with zeros until it reaches the required length
            string cwrString = valueStringNoComma.PadLeft(length, '0');

            //PadLeft might not reduce the string lenth so it is important to check if it is longer than the given string length "length"
            if (cwrString.Length > length)
            {
                // Callers must handle null here, since the number cannot be truncated without
                // changing its value.
                log.Add($"Can't convert the double value [{valueString}] to cwr format. The request asked for a string of size [{length.ToString()}] but the conversion of the double value would result in a length of [{cwrString.Length.ToString()}].", EnumLogLevel.Error, LogMsgType.NumberTooLong);
                return null;
            }
            return cwrString;
        }

        /// <summary>
        /// Y for true and N for false; an unknown value gives U only when reportUnknown is set,
        /// otherwise an empty string.
        /// </summary>
        public static string NullableBool2Cwr(bool? value, bool reportUnknown)
        {
            if(!value.HasValue)
            {
                if (reportUnknown)
                    return "U";
                else
                    return string.Empty;
            }
            else
            {
                if (value.Value == true)
                    return "Y";
                else
                    return "N";
            }
        }
    }
}
