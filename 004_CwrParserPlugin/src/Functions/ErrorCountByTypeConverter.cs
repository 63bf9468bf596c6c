/*
 * Turns a Log into the number of its entries at one level, picked by the binding's
 * ConverterParameter; only one-way binding is supported, as ConvertBack throws.
 */
using DevFsFunctions.Logging;
using System;
using System.Windows.Data;

namespace CwrParserPlugin.Functions
{
    public class ErrorCountByTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Log log)
            {
                         // The parameter text must equal "Error", "Warning", "Info" or "Undefined"
                         // exactly, case included; for example "Warning" returns
                         // log.CountByType(EnumLogLevel.Warning).
                         if (parameter.ToString().Equals("Error"))
                    return log.CountByType(EnumLogLevel.Error);
                else
                         if (parameter.ToString().Equals("Warning"))
                            return log.CountByType(EnumLogLevel.Warning);
                         else
                            if (parameter.ToString().Equals("Info"))
                                return log.CountByType(EnumLogLevel.Info);
                            else
                                if (parameter.ToString().Equals("Undefined"))
                                    return log.CountByType(EnumLogLevel.Undefined);

            }

            // Reached when the value is not a Log or the parameter matches none of the four names,
            // so the binding shows "??" instead of a count.
            return "??";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
