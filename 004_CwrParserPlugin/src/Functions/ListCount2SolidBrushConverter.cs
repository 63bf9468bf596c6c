/*
 * Picks a background brush for a count of items, coloured by the level named in the
 * ConverterParameter; a new SolidColorBrush is made on every call.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace CwrParserPlugin.Functions
{
    public class ListCount2SolidBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value is Int32 numberOfItems)
            {
                // A count of zero gives LightGreen whatever the parameter is; a nonzero count is
                // coloured by level, e.g. 3 with "Error" gives LightSalmon and 3 with "Info" gives
                // SeaGreen.
                if (numberOfItems == 0)
                    return new SolidColorBrush(Colors.LightGreen);
                else
                    if (parameter.ToString().Equals("Error"))
                        return new SolidColorBrush(Colors.LightSalmon);
                    else
                        if (parameter.ToString().Equals("Warning"))
                            return new SolidColorBrush(Colors.Khaki);
                        else
                            if (parameter.ToString().Equals("Info"))
                                return new SolidColorBrush(Colors.SeaGreen);
                            else
                                if (parameter.ToString().Equals("Undefined"))
                                    return new SolidColorBrush(Colors.LightBlue);

            }

            // Fallback when the value is not an Int32, or when a nonzero count comes with a
            // parameter other than the four level names.
            return new SolidColorBrush(Colors.OrangeRed);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
