/*
 * Checks core pieces outside the menus. Ending a life must replace the UserInfo singleton, the
 * random sequence must hold steady between rolls and stay below 1, yearly history must reach the
 * life's records, and the player id, rebirth count and tomb files must survive a restart.
 */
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
            // Eight slots are read twice with no roll in between and must match. A fresh Random()
            // call then changes them.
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
            // The tomb saved as t1 loads back by the file name t1.json, and an unknown name gives
            // null.
            Assert.Single(LocalSave.LoadAllTombFile());
            Assert.NotNull(LocalSave.LoadTombInfo("t1.json"));
            Assert.Null(LocalSave.LoadTombInfo("none.json"));
        }
    }
}
