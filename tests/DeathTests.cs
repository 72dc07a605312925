using MyLife;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    public class DeathTests
    {
        [Fact]
        public void Explore()
        {
            NewGame();
            UserInfo.Instance.Me.Age = 135;
            Click("下一年");
            System.Console.WriteLine(Screen);
            Click("确定");
            Click("开始新人生");
            System.Console.WriteLine(string.Join("|", UserInfo.Instance.Records));
            System.Console.WriteLine(Screen);
        }
    }
}
