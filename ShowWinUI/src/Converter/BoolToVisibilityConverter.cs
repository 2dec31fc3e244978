/*
 * Maps a bound boolean to a Visibility for XAML bindings, with both results settable from markup,
 * and maps it back by comparing with TrueValue. Anything that is not a bool, including null,
 * becomes FalseValue.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;

using Microsoft.UI.Xaml.Markup;

namespace ShowWinUI.Converter
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public Visibility FalseValue { get; set; } = Visibility.Collapsed;

        public Visibility TrueValue { get; set; } = Visibility.Visible;

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value is bool)
            {
                bool val = (bool)value;
                if (val)
                {
                    return TrueValue;
                }
                else
                {
                    return FalseValue;
                }
            }
            else
            {
                return FalseValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            if (value is Visibility)
            {
                Visibility val = (Visibility)value;
                // Any visibility other than TrueValue, not just FalseValue, comes back as false,
                // and so does a non-Visibility input.
                return (val == TrueValue);
            }
            else
            {
                return false;
            }
        }
    }
}
