/*
 * Tests the event timeline through the Harness. Each test starts a fresh game with NewGame and
 * sets a player stat. It then triggers an event, by chance with RandomForEvent in a retry loop or
 * by force with MustRandomForEvent, and checks the records, the screen or the player's state
 * afterwards.
 */
using Host;
using MyLife;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    public class EventTests
    {
        [Fact]
        public void ARandomEventFiresOnSomeVisitsAndAppliesItsResults()
        {
            NewGame();
            UserInfo.Instance.Me.Happiness = 50;
            bool fired = false;
            // RandomForEvent returns whether the event fired, so the loop stops at the first
            // success and allows up to 200 draws for it.
            for (int i = 0; i < 200 && !fired; i++)
            {
                fired = EventTimeline.Instance().RandomForEvent("YogaGym");
            }
            Assert.True(fired);
            // Happiness started at 50, so a higher value shows that the event applied its results
            // as well as firing.
            Assert.True(UserInfo.Instance.Me.Happiness > 50);
        }

        [Fact]
        public void AnEventWhoseConditionFailsNeverFires()
        {
            NewGame();
            // With Looks at 10 the condition fails, so 100 visits must leave no matching record.
            UserInfo.Instance.Me.Looks = 10;
            for (int i = 0; i < 100; i++)
            {
                EventTimeline.Instance().RandomForEvent("Cosmetic");
            }
            Assert.DoesNotContain("整容后我的回头率变高了", UserInfo.Instance.Records);
        }

        [Fact]
        public void AForcedEventFiresTheTreeWhoseConditionsPass()
        {
            NewGame();
            UserInfo.Instance.Score = 95;
            EventTimeline.Instance().MustRandomForEvent("Examination");
            // Settle runs before the screen is read, as Press does after every click.
            Terminal.Settle();
            Assert.Contains("我考上了重点高中", UserInfo.Instance.Records);
            Assert.Contains("考上重点高中", Screen);
        }

        [Fact]
        public void AnEventWithChoicesIsAnsweredOnlyByOneOfThem()
        {
            NewGame();
            // Each round closes open dialogs, forces PrisonBreak and settles, for up to 50 rounds,
            // until the prompt 何去何从 shows.
            for (int i = 0; i < 50 && !Screen.Contains("何去何从"); i++)
            {
                Tap();
                EventTimeline.Instance().MustRandomForEvent("PrisonBreak");
                Terminal.Settle();
            }
            Assert.Equal(new[] { "远走他乡", "回去自首" }, Labels);
            Click("远走他乡");
            Assert.True(Recorded("我逃到了很远的城市"));
        }

        [Fact]
        public void ADeadlyEventEndsTheLifeForGood()
        {
            NewGame();
            // Calls Influence.Dead directly, so the deadly path is tested without chance.
            Influence.Dead("酒精中毒", "你在夜店狂饮后酒精中毒，抢救无效。", "酒精中毒");
            Terminal.Settle();
            Assert.Contains("抢救无效", Screen);
            Assert.True(UserInfo.Instance.Me.IsDead);
        }
    }
}
