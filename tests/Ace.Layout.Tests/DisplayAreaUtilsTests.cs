using Ace.Layout.DisplayAreas;
using Xunit;

namespace Ace.Layout.Tests
{
    public class DisplayAreaUtilsTests
    {
        [Fact]
        public void DecoratesAnAreaNameWithAUniqueId()
        {
            Assert.Equal("main" + Strings.UNIQUE_ID_DECORATOR + "7", DisplayAreaUtils.DecorateDisplayAreaNameWithUniqueId("main", "7"));
        }
    }
}
