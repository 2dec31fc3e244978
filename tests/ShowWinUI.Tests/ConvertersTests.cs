/*
 * Pins down the two Visibility converters: Convert maps true and false to opposite Visibility
 * values, and ConvertBack maps them back.
 */
using Microsoft.UI.Xaml;
using ShowWinUI.Converter;
using Xunit;

namespace ShowWinUI.Tests
{
    public class ConvertersTests
    {
        /// <summary>
        /// A null value counts as false and gives Collapsed.
        /// </summary>
        [Theory]
        [InlineData(true, Visibility.Visible)]
        [InlineData(false, Visibility.Collapsed)]
        [InlineData(null, Visibility.Collapsed)]
        public void BoolToVisibility_Convert(object value, Visibility expected)
        {
            Assert.Equal(expected, new BoolToVisibilityConverter().Convert(value, typeof(Visibility), null, ""));
        }

        /// <summary>
        /// Only a real Visibility value converts back; the string "Visible" gives false.
        /// </summary>
        [Theory]
        [InlineData(Visibility.Visible, true)]
        [InlineData(Visibility.Collapsed, false)]
        [InlineData("Visible", false)]
        public void BoolToVisibility_ConvertBack(object value, bool expected)
        {
            Assert.Equal(expected, new BoolToVisibilityConverter().ConvertBack(value, typeof(bool), null, ""));
        }

        /// <summary>
        /// The inverse converter mirrors the first, so null gives Visible.
        /// </summary>
        [Theory]
        [InlineData(true, Visibility.Collapsed)]
        [InlineData(false, Visibility.Visible)]
        [InlineData(null, Visibility.Visible)]
        public void InverseBoolToVisibility_Convert(object value, Visibility expected)
        {
            Assert.Equal(expected, new InverseBoolToVisibilityConverter().Convert(value, typeof(Visibility), null, ""));
        }

        /// <summary>
        /// Likewise, the string "Collapsed" is not a Visibility and gives false.
        /// </summary>
        [Theory]
        [InlineData(Visibility.Collapsed, true)]
        [InlineData(Visibility.Visible, false)]
        [InlineData("Collapsed", false)]
        public void InverseBoolToVisibility_ConvertBack(object value, bool expected)
        {
            Assert.Equal(expected, new InverseBoolToVisibilityConverter().ConvertBack(value, typeof(bool), null, ""));
        }
    }
}
