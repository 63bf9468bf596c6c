/*
 * Decides a visibility from a panel's child elements by walking a UIElementCollection and letting
 * the first bold TextBlock decide, collapsing only when that TextBlock is also italic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CwrParserPlugin.Functions
{
    public class ActiveChild2VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if(value is UIElementCollection elements)
            {
                // TextBlocks that are not bold and all other elements are skipped; with no bold
                // TextBlock, or a value that is not a UIElementCollection, the result stays
                // Visible.
                foreach(var e in elements)
                {
                    if(e is TextBlock t)
                        if(t.FontWeight == FontWeights.Bold)
                        {
                            if(t.FontStyle == FontStyles.Italic)
                                return Visibility.Collapsed;
                            return Visibility.Visible;
                        }
                }
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
