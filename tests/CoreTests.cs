using System.Linq;
using MyLife;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    public class CoreTests
    {
        [Fact]
        public void EndLifeMakesTheNextInstanceAFreshObject()
        {
            NewGame();
            UserInfo before = UserInfo.Instance;
            before.EndLife();
            Assert.NotSame(before, UserInfo.Instance);
        }

        [Fact]
        public void RandomSequenceHoldsItsValuesUntilTheNextRoll()
        {
            Utility.RandomSequence.Random();
            float[] year = Enumerable.Range(0, 8).Select(Utility.RandomSequence.GetValue).ToArray();
            Assert.Equal(year, Enumerable.Range(0, 8).Select(Utility.RandomSequence.GetValue).ToArray());
            Assert.All(year, v => Assert.InRange(v, 0f, 0.9999999f));
            Utility.RandomSequence.Random();
            Assert.NotEqual(year, Enumerable.Range(0, 8).Select(Utility.RandomSequence.GetValue).ToArray());
        }

        [Fact]
        public void HistoryLinesReachTheRecordsOfTheLife()
        {
            NewGame();
            Age(1);
            Assert.Contains("年龄：1岁", UserInfo.Instance.Records);
            Assert.Contains(UserInfo.Instance.Records, r => r.Contains("我的名字叫"));
        }

        [Fact]
        public void PlayerGuidAndTombsAreReadBackAfterARestart()
        {
            NewGame();
            string id = PlayerGuid.Instance.PlayerId;
            PlayerGuid.Instance.RebornCount = 4;
            LocalSave.SaveTombInfo("t1", new TombInfo());
            Restart(); // no saved life: a new one begins, the fifth rebirth
            Assert.Equal(id, PlayerGuid.Instance.PlayerId);
            Assert.Equal(5, PlayerGuid.Instance.RebornCount);
            Assert.Single(LocalSave.LoadAllTombFile());
            Assert.NotNull(LocalSave.LoadTombInfo("t1.json"));
            Assert.Null(LocalSave.LoadTombInfo("none.json"));
        }

        [Fact]
        public void ExitSavesAndTheNextLaunchResumesTheSameLife()
        {
            NewGame();
            Age(3);
            string name = UserInfo.Instance.Me.Name;
            Click("设置");
            Click("退出游戏");
            Assert.True(UnityEngine.Application.IsQuitting);
            Restart();
            Assert.Equal(name, UserInfo.Instance.Me.Name);
            Assert.Equal(3, UserInfo.Instance.Me.Age);
            Assert.Contains("年龄：3岁", Screen);
        }

        [Fact]
        public void ANewLifeStartsADifferentPersonAtAgeZero()
        {
            NewGame();
            Age(2);
            Person before = UserInfo.Instance.Me;
            Click("设置");
            Click("开始新人生");
            Click("确定");
            Assert.NotSame(before, UserInfo.Instance.Me);
            Assert.Equal(0, UserInfo.Instance.Me.Age);
            Assert.DoesNotContain("年龄：2岁", Screen);
        }
    }
}
