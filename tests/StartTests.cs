/*
 * xUnit tests that start a game through the static Harness helpers and check the screen text it
 * shows, first at age zero and then after advancing to age six.
 */
using Xunit;
using static Tests.Harness;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void EnteringTheGameBeginsALifeAtAgeZero()
        {
            NewGame();
            string screen = Screen;
            Assert.Contains("年龄：0岁", screen);
            Assert.Contains("我的爸爸叫", screen);
            // Each of the six stat labels must appear followed by a space and an opening bracket.
            foreach (string stat in new[] { "心情", "健康", "智商", "魅力", "情商", "道德" })
            {
                Assert.Contains(stat + " [", screen);
            }
        }

        [Fact]
        public void AYearPassingWritesItsHeadingAndSchoolStartsAtSix()
        {
            NewGame();
            Age(6);
            Assert.Contains("年龄：6岁", Screen);
            Assert.Contains("我开始上小学了", Screen);
            Assert.True(Has("学校"));
        }
    }
}
