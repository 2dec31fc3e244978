/*
 * Performs the same mapping as BoolToVisibilityConverter but with the defaults swapped, so true
 * hides the element and false shows it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using System;



namespace ShowWinUI.Converter
{
    public class InverseBoolToVisibilityConverter : IValueConverter
    {
        public Visibility TrueValue { get; set; } = Visibility.Collapsed;
        /// <summary>
        /// Has no initializer, so it defaults to Visibility.Visible, the enum's zero value.
        /// </summary>
        public Visibility FalseValue { get; set; }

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
                // Non-bool input, null included, gets FalseValue, which by default shows the
                // element.
                return FalseValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            if (value is Visibility)
            {
                Visibility val = (Visibility)value;
                // With the defaults, Collapsed maps back to true and Visible to false.
                return (val == TrueValue);
            }
            else
            {
                return false;
            }
        }
    }
}
