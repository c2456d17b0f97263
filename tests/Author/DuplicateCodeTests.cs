/*
 * Checks the string helpers a controlled duplicate relies on: a code ending in four digits
 * qualifies and one ending in a letter does not, and AB120042 with XY and 0001 becomes XY120001.
 */
using Xunit;
using ZALVETIX.Author.ViewModel.ViewModelHelper;

namespace ZALVETIX.Tests.Author
{
    public class DuplicateCodeTests
    {
        [Fact]
        public void ControlledDuplicateCodeTakesTheChosenRootAndTheFirstNumber()
        {
            // SharedEkbsOis.ControlledDuplicateEKBOperation with 4 digits and root "XY".
            Assert.True("AB120042".EndsWithDigits(4));
            Assert.False("AB12004X".EndsWithDigits(4));
            Assert.Equal("XY120001", "AB120042".ReplaceStringPrefix("XY").ReplaceStringSuffix("0001"));
        }
    }
}
