using UI.Helpers;
using Xunit;

namespace Tests.Client
{
    public class ValueFormatTests
    {
        /// <summary>
        /// A negative resource amount (a defeated defender's battle result row) keeps its minus sign and is shortened
        /// as a positive one is.
        /// </summary>
        [Fact]
        public void ANegativeResourceAmountIsShownWithItsSignAndShortenedLikeAPositiveOne()
        {
            Assert.Equal("-367", CommonUIHelpers.FormatResourceHandler(-367L));
            Assert.Equal("-123K", CommonUIHelpers.FormatResourceHandler(-123456L));
            Assert.Equal("-2.3M", CommonUIHelpers.FormatResourceHandler(-2350000L));
        }
    }
}
