using Xunit;

namespace Beast.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void BuildRuns() { Assert.True(true); }
    }
}
