/*
 * Table-driven checks of the app's static helpers: color parsing, splitting and rewriting
 * addresses, stripping quotes, checking JSON, a failing HTTP call and the file path batch.
 */
using ShowWinUI.Helper;
using ShowWinUI.Utils;
using Xunit;

namespace ShowWinUI.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// Six digits come out opaque with alpha 0xFF; eight take their alpha from the first two
        /// digits.
        /// </summary>
        [Theory]
        [InlineData("#102030", (byte)0xFF, (byte)0x10, (byte)0x20, (byte)0x30)]
        [InlineData("#80102030", (byte)0x80, (byte)0x10, (byte)0x20, (byte)0x30)]
        public void ToColor_ParsesRgbAsOpaqueAndArgb(string hex, byte a, byte r, byte g, byte b)
        {
            Assert.Equal(Windows.UI.Color.FromArgb(a, r, g, b), ColorHelper.ToColor(hex));
        }

        /// <summary>
        /// Empty segments from a double slash are skipped and the query string is left out.
        /// Segments past the fifth are dropped, missing ones come back as empty strings, and text
        /// that is not an address gives five empty strings.
        /// </summary>
        [Theory]
        [InlineData("https://show.example.com/show/dualScreenSlideshow/res1?x=1", "show", "dualScreenSlideshow", "res1", "", "")]
        [InlineData("https://show.example.com/a//b/c/d/e/f", "a", "b", "c", "d", "e")]
        [InlineData("not a url", "", "", "", "", "")]
        public void MultiWindowUrlSeperation_GivesFirstFivePathSegments(string url, string c1, string c2, string c3, string c4, string c5)
        {
            Assert.Equal(Tuple.Create(c1, c2, c3, c4, c5), StaticStrings.MultiWindowUrlSeperation(url));
        }

        /// <summary>
        /// A lone quote, or one with no closing partner, comes back unchanged; quotes inside the
        /// pair are kept.
        /// </summary>
        [Theory]
        [InlineData("\"a\"b\"", "a\"b")]
        [InlineData("\"", "\"")]
        [InlineData("\"abc", "\"abc")]
        public void ExtractText_StripsOneEnclosingPairOfQuotes(string input, string expected)
        {
            Assert.Equal(expected, StaticStrings.ExtractText(input));
        }

        [Theory]
        [InlineData("https://show.example.com/show/open/1", "https://show.example.org/show/open/1")]
        [InlineData("not a url", "not a url")]
        public void ReplaceDomain_SwapsHostOrReturnsInvalidUrlUnchanged(string url, string expected)
        {
            Assert.Equal(expected, StaticStrings.ReplaceDomain(url, "show.example.org"));
        }

        [Fact]
        public async Task MakeApiCallAsync_GivesNullWhenTheCallFails()
        {
            // Nothing listens on port 1 of this machine, so the connection is refused.
            Assert.Null(await StaticStrings.MakeApiCallAsync("http://localhost:1/"));
        }

        /// <summary>
        /// A bare number counts as valid JSON; a cut-off object does not.
        /// </summary>
        [Theory]
        [InlineData("{\"a\":[1,2]}", true)]
        [InlineData("42", true)]
        [InlineData("{\"a\":", false)]
        public void IsValidJson_AcceptsAnyWellFormedToken(string json, bool expected)
        {
            Assert.Equal(expected, StaticBoolean.IsValidJson(json));
        }

        /// <summary>
        /// The collector is static: GetAndClear returns the batch in the order it was added and
        /// leaves it empty for the next call.
        /// </summary>
        [Fact]
        public void FilePathCollector_GetAndClearReturnsBatchInOrderAndEmptiesIt()
        {
            FilePathCollectorHelper.Add("a.pptx");
            FilePathCollectorHelper.Add("b.pptx");

            Assert.Equal(new[] { "a.pptx", "b.pptx" }, FilePathCollectorHelper.GetAndClear());
            Assert.Empty(FilePathCollectorHelper.GetAndClear());
        }
    }
}
