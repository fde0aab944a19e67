/*
 * Pins the nickname rule of UserValidator.ValidName: digits and letters pass, including non-Latin
 * ones, and a single space may separate words, while doubled or trailing spaces, underscores and
 * punctuation fail.
 */
using SA.Shared.Logic.Modules.UserLogic;
using Xunit;

namespace Tests.Shared
{
    public class AccountTests
    {
        [Fact]
        public void ANicknameTakesLettersAndDigitsWithSingleSpacesBetweenWords()
        {
            Assert.True(UserValidator.ValidName("Nova7"));
            Assert.True(UserValidator.ValidName("Star Lord"));
            Assert.True(UserValidator.ValidName("Звезда"));

            Assert.False(UserValidator.ValidName("Star  Lord"));
            Assert.False(UserValidator.ValidName("Star "));
            Assert.False(UserValidator.ValidName("Star_Lord"));
            Assert.False(UserValidator.ValidName("Lord!"));
        }
    }
}
