/*
 * Checks, through xUnit theories that each pass a locale code, a number and the expected
 * PluralCase, that NumberPlurals gives the CLDR plural category for cardinal and ordinal numbers,
 * and Other for codes it does not know.
 */
using CLDRPlurals;
using Xunit;

namespace Game.Tests
{
    public class CLDRPluralsTests
    {
        /// <summary>
        /// Fractions matter: English 1.5 is Other while French 1.5 is One, and Russian 21, 22 and
        /// 25 land in One, Few and Many.
        /// </summary>
        [Theory]
        [InlineData("en", 1, PluralCase.One)]
        [InlineData("en", 2, PluralCase.Other)]
        [InlineData("en", 1.5, PluralCase.Other)]
        [InlineData("ru", 21, PluralCase.One)]
        [InlineData("ru", 22, PluralCase.Few)]
        [InlineData("ru", 25, PluralCase.Many)]
        [InlineData("ar", 0, PluralCase.Zero)]
        [InlineData("fr", 1.5, PluralCase.One)]
        [InlineData("fr", 2, PluralCase.Other)]
        [InlineData("pt", 5, PluralCase.Other)]
        [InlineData("it", 2, PluralCase.Other)]
        [InlineData("es", 0, PluralCase.Other)]
        [InlineData("br", 13, PluralCase.Other)]
        [InlineData("ja", 1, PluralCase.Other)]
        public void CardinalRulesGiveTheCldrCategory(string locale, double value, PluralCase expected)
        {
            Assert.Equal(expected, NumberPlurals.GetCardinalPluralCase(locale, value));
        }

        /// <summary>
        /// English ordinals skip the teens: 11 is Other while 22 is Two, like 2.
        /// </summary>
        [Theory]
        [InlineData("en", 1, PluralCase.One)]
        [InlineData("en", 2, PluralCase.Two)]
        [InlineData("en", 3, PluralCase.Few)]
        [InlineData("en", 11, PluralCase.Other)]
        [InlineData("en", 22, PluralCase.Two)]
        [InlineData("sv", 11, PluralCase.Other)]
        [InlineData("be", 12, PluralCase.Other)]
        [InlineData("mk", 17, PluralCase.Other)]
        public void OrdinalRulesGiveTheCldrCategory(string locale, double value, PluralCase expected)
        {
            Assert.Equal(expected, NumberPlurals.GetOrdinalPluralCase(locale, value));
        }

        [Theory]
        [InlineData("en-US")]
        [InlineData(null)]
        public void UnknownCodesGiveOther(string locale)
        {
            // Value 1 gives One for English above, so Other here shows that a region code like
            // en-US is not cut back to its language.
            Assert.Equal(PluralCase.Other, NumberPlurals.GetCardinalPluralCase(locale, 1));
            Assert.Equal(PluralCase.Other, NumberPlurals.GetOrdinalPluralCase(locale, 1));
        }
    }
}
