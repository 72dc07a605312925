/*
 * xUnit tests that play the activities menu by clicking labelled buttons through the harness, then
 * assert on the player's money, stats, recorded history and the text on screen. Each test starts a
 * fresh game (Adult also sets age 18 and an exact balance) and opens a path of panels from the 活动
 * button. Where an activity has a random outcome, the test accepts either branch or retries with
 * new games. Between visits the tests call Tap before opening the menu again, and Options picks
 * the open dialog's buttons by position.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using MyLife;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    // The activities menu (issue 9), played through the scene's buttons.
    public class ActivitiesTests
    {
        /// <summary>
        /// Sets the balance exactly, so each test can assert the precise amount left after a
        /// charge.
        /// </summary>
        private static void Adult(long money)
        {
            NewGame();
            Me.Age = 18;
            Me.BankAccount.Money = money;
        }

        /// <summary>
        /// Clicks 活动 and then each label in turn, so Open("医疗", "方士") reaches the 方士 panel through
        /// the 医疗 one.
        /// </summary>
        private static void Open(params string[] path)
        {
            Click("活动");
            foreach (string label in path)
            {
                Click(label);
            }
        }

        // The buttons of the open dialog: those after the last 返回 of the panels.
        private static string[] Options()
        {
            string[] labels = Labels;
            // For labels [活动, 返回, A, B], LastIndexOf gives 1 and Skip(2) leaves [A, B]; with no 返回
            // it gives -1, so every label is kept.
            return labels.Skip(System.Array.LastIndexOf(labels, "返回") + 1).ToArray();
        }

        [Fact]
        public void MenuButtonsOpenByAge()
        {
            NewGame();
            Me.Age = 13;
            Open("娱乐");
            Assert.True(Has("身心") && Has("超级大脑"));
            Assert.Contains("[x] 图书馆", Screen);
            // The library shows as [x] at 13, so its button is found by path under the first root
            // that has it and clicked directly; the next line checks that its reading text did not
            // appear.
            UnityEngine.EngineLoop.Click(UnityEngine.EngineLoop.RootObjects.Select(r => r.transform.Find("Activities/Scroll View/Viewport/Content/Library/Library_Button")).First(t => t != null).gameObject);
            Assert.DoesNotContain("去图书馆看书学习", Screen);
            Assert.Contains("[x] 分享", Screen);
            Click("返回");
            // The age changes without a new game, so the same menu is checked again for an older
            // player.
            Me.Age = 61;
            Open("医疗");
            Assert.True(Has("方士") && Has("度假") && Has("图书馆"));
            Assert.Contains("[x] 驾照", Screen);
        }

        [Fact]
        public void GymChargesAndWritesHistoryYogaRefusedWithoutMoneyMovieOnceAYear()
        {
            // The gym takes the whole 21 (Money is 0 next), which leaves nothing for the yoga
            // below.
            Adult(21);
            Open("身心");
            Click("健身房");
            Click("去健身房");
            Assert.Equal(0, Money);
            Assert.True(Recorded("我去健身房锻炼了身体"));
            Tap();
            if (Has("不办"))
            {
                Click("不办"); // the gym's sales event, answered only by one of its options
            }
            Open("身心");
            Click("瑜伽");
            Click("练习瑜伽");
            Assert.Contains("你所拥有的钱不足以支付费用", Screen);
            Tap();
            Me.Happiness = 50;
            Open("娱乐");
            Click("电影");
            Click("去看看");
            // From 50 the film must add 15 to 29 happiness, and a second film in the same year
            // adds nothing.
            Assert.InRange(Me.Happiness, 65, 79);
            int happiness = Me.Happiness;
            Tap();
            Open("娱乐");
            Click("电影");
            Click("去看看");
            Assert.Equal(happiness, Me.Happiness);
        }

        [Fact]
        public void EachCureIsChargedThePriceShownBesideItsSickness()
        {
            Adult(1000);
            Me.Sicks.AddRange(new[] { "感冒", "癌症" });
            Open("医疗", "医生", "看医生");
            Click(Options()[0]);
            // Reads the number after 感冒：¥ on screen, so 感冒：¥120 gives 120.
            int price = int.Parse(Regex.Match(Screen, @"感冒：¥(\d+)").Groups[1].Value);
            Click("感冒");
            Assert.DoesNotContain("治疗费", Screen);
            // The first option is expected to leave 950 of the starting 1000; if the cure is
            // recorded, the shown price is also taken, so a price of 120 leaves 830.
            long expected = Recorded("我不再患有感冒") ? 950 - price : 950;
            // With a recorded 医药费报销 entry, a balance above the expected one is also accepted.
            Assert.True(Money == expected || Recorded("医药费报销") && Money > expected, "¥" + Money);
        }

        [Fact]
        public void HealerRefusesWithoutMoneyAndItsElixirKillsOrIsNamedAsUseless()
        {
            // 203 is one below the 204 that paying for the elixir takes in the loop, so this
            // request must be refused.
            Adult(203);
            Open("医疗", "方士");
            Click("求取仙药");
            Assert.Contains("你所拥有的钱不足以支付治疗的费用", Screen);
            // The elixir may kill, so up to 40 fresh games are played until one survives; each
            // death must be recorded with the elixir's name.
            for (int i = 0; i < 40; i++)
            {
                Adult(204);
                Open("医疗", "方士");
                // The elixir's name is the run of non-space characters after 方士给你提供了.
                string elixir = Regex.Match(Screen, @"方士给你提供了(\S+)").Groups[1].Value;
                Click("求取仙药");
                Assert.Equal(0, Money);
                if (Me.LifeStatus != LifeStatus.Death)
                {
                    Assert.True(Recorded("我吃下了" + elixir + ",但是并没有什么用"));
                    return;
                }
                Assert.True(Recorded("服下了" + elixir));
            }
            Assert.Fail("the elixir killed forty times");
        }

        [Fact]
        public void TherapyPaysEachTimeButGainsOnceAYear()
        {
            // Traced from 500: 针灸 costs 180 (leaving 320) and 按摩 costs 160 (leaving 160); 水疗 is
            // then refused with the balance unchanged. Only the first therapy of the year raises
            // health, by 1 to 3.
            Adult(500);
            Me.Health = 50;
            Open("医疗", "医生", "理疗");
            Click("针灸");
            Click("参加理疗");
            Assert.Equal(320, Money);
            Assert.InRange(Me.Health, 51, 53);
            int health = Me.Health;
            Tap();
            Open("医疗", "医生", "理疗");
            Click("按摩");
            Click("参加理疗");
            Assert.Equal(160, Money);
            Assert.Equal(health, Me.Health);
            Tap();
            Open("医疗", "医生", "理疗");
            Click("水疗");
            Click("参加理疗");
            Assert.Contains("钱不够", Screen);
            Assert.Equal(160, Money);
        }

        [Fact]
        public void SurgeryOnceAYearAndTheGenderButtons()
        {
            Adult(10000);
            Me.Gender = Gender.Male;
            Open("医疗", "整形");
            Assert.True(Has("阴茎增大"));
            Assert.False(Has("隆胸") || Has("提臀"));
            Click("除皱");
            Click(Options()[0]);
            Click("进行手术");
            // From 10000, 除皱 must cost between 6000 and 9000.
            Assert.InRange(Money, 1000, 4000);
            Assert.True(Recorded("我进行了除皱手术"));
            Tap();
            Open("医疗", "整形");
            Click("双眼皮");
            Assert.Contains("今年已进行过整容，先修养一段时间吧", Screen);
            Tap();
            Click("返回");
            Me.Gender = Gender.Female; // as a new life of the other gender, without a scene reload
            Open("医疗", "整形");
            Assert.True(Has("隆胸") && Has("提臀") && !Has("阴茎增大"));
        }

        [Fact]
        public void SexChangeFlipsTheGenderOrLocksItForever()
        {
            // The operation takes the whole 300000; either the gender flips and the male surgery
            // list shows, or isSexChangedfalse is set and a second attempt is refused.
            Adult(300000);
            Me.Gender = Gender.Female;
            Open("医疗", "变性手术");
            Click(Options()[0]);
            Click("进行手术");
            Assert.Equal(0, Money);
            Tap();
            Open("医疗", "整形");
            if (Me.Gender == Gender.Male)
            {
                Assert.True(Has("阴茎增大") && !Has("隆胸"));
                return;
            }
            Assert.True(UserInfo.Instance.isSexChangedfalse);
            Click("变性手术");
            Click(Options()[0]);
            Assert.Contains("你不能再进行变性手术", Screen);
        }

        [Fact]
        public void RehabTreatsAnAddictionHypnosisNeedsMoneySupportGroupIsFree()
        {
            // The ordinary 网瘾 treatment takes all 2000, and the recorded line must match whether
            // 网瘾 is still listed.
            Adult(2000);
            Me.Addictions.Add("网瘾");
            Open("医疗", "康复中心");
            Click("戒瘾中心");
            Click("网瘾普通疗法");
            Assert.Equal(0, Money);
            Assert.True(Recorded(Me.Addictions.Contains("网瘾") ? "治疗失败了，我仍然患有网瘾" : "我不再患有网瘾"));
            Tap();
            Open("医疗", "康复中心");
            // With nothing left, hypnosis is refused, while the support group's feast is still
            // recorded at 0.
            Click("催眠治疗");
            Click("求取仙药");
            Assert.Contains("你所拥有的钱不足以支付本次催眠的费用", Screen);
            Tap();
            Open("医疗", "康复中心");
            Click("戒酒互助会");
            Click("参加宴会");
            Assert.True(Recorded("我参加了互助协会的宴会"));
        }

        [Fact]
        public void LigationAndItsReversalSwapTheButtonLabel()
        {
            // After the ligation the doctor's panel offers 解除结扎; reversing it clears
            // isActionLigation and brings 结扎 back.
            Adult(7000);
            Open("医疗", "医生");
            Click("结扎");
            Click("进行手术");
            Assert.True(UserInfo.Instance.isActionLigation);
            Open("医疗", "医生");
            Click("解除结扎");
            Click("进行手术");
            Assert.False(UserInfo.Instance.isActionLigation);
            Open("医疗", "医生");
            Assert.True(Has("结扎"));
        }

        [Fact]
        public void SuperBrainOffersThePrizeAtTheFifthRightAnswerAndPaysItOnQuitting()
        {
            Adult(2500);
            Open("娱乐", "超级大脑");
            // Each refusal must show 您未通过审批; the year's first-time dictionary is cleared so the
            // show can be asked for again, and 30 refusals fail the test.
            for (int i = 0; !Has("确定"); i++)
            {
                Assert.True(i < 30 && Screen.Contains("您未通过审批"));
                Tap();
                UserInfo.Instance.YearData.IsFirstDoSomethingDictionary.Clear();
                Click("超级大脑");
            }
            Click("确定");
            // The first 确定 takes 2000 of the 2500.
            Assert.Equal(500, Money);
            Click("确定");
            var answers = Database.Instance.GetDatabase<QuestionDatabase>().SuperBrainQuestions.ToDictionary(q => q.Content, q => q.Answer[0]);
            for (int k = 0; k < 5; k++)
            {
                // The current question is the first trimmed screen line that is a known question
                // text, answered with its first listed answer.
                Click(answers[Screen.Split('\n').Select(l => l.Trim()).First(answers.ContainsKey)]);
            }
            Assert.Contains("您当前答对题数：5", Screen);
            Assert.Contains("当前奖金数：¥4,000", Screen);
            Click("还是算了吧");
            // Quitting after five right answers pays the 4000 prize: 500 + 4000 = 4500, and the
            // right-answer count returns to 0.
            Assert.Equal(4500, Money);
            Assert.Equal(0, UserInfo.Instance.RightNumber);
            Tap();
            Open("娱乐", "超级大脑");
            Assert.Contains("您未通过审批", Screen);
        }

        [Fact]
        public void LotteryTicketsCostFiveEach()
        {
            Adult(57);
            UserInfo.Instance.YearData.IsFirstDoSomething("Lottery");
            Open("娱乐", "彩票");
            long jackpot = long.Parse(Regex.Match(Screen, @"奖池：(\d+)元").Groups[1].Value);
            Click("买一张");
            // One ticket takes 5 of 57, leaving 52, or 52 plus the jackpot on a win.
            Assert.Contains(Money, new[] { 52, 52 + jackpot });
            Tap();
            Me.BankAccount.Money = 52;
            Open("娱乐", "彩票");
            Click("给我来十张！");
            // Ten tickets cost 50, so 52 leaves 2 unless a win lifts the balance above a million;
            // with 49 the ten are refused.
            Assert.True(Money == 2 || Money > 1000000);
            Tap();
            Me.BankAccount.Money = 49;
            Open("娱乐", "彩票");
            Click("给我来十张！");
            Assert.Contains("你所拥有的钱不足以支付费用", Screen);
        }

        [Fact]
        public void VacationChargesCabinAndDestinationAndAppliesItsResults()
        {
            Adult(20000);
            UserInfo.Instance.YearData.IsFirstDoSomething("Vacation");
            Me.Happiness = 50;
            Open("度假", "环球旅行");
            Assert.Null(Terminal.Execute("d 2 2"));
            Click("准备好了");
            Click("出发!");
            // From 20000 the trip must cost exactly 13000, and happiness must rise from 50 to 65.
            Assert.Equal(7000, Money);
            Assert.Equal(65, Me.Happiness);
            Assert.True(Recorded("我去了东京"));
        }

        [Fact]
        public void BarRaisesHappinessOnceAYearAndTheDrinkingOddsEachVisit()
        {
            // The bar costs nothing. The first visit of the year adds 0 to 19 happiness and sets
            // the 酒瘾 odds to 1 or 6; a second visit adds no happiness and raises the odds by 1.
            Adult(0);
            Me.Happiness = 50;
            Open("娱乐", "酒吧");
            Click(Options()[0]);
            Assert.InRange(Me.Happiness, 50, 69);
            int odds = UserInfo.Instance.YearData.AddictionProbabilityDictionary["酒瘾"];
            Assert.Contains(odds, new[] { 1, 6 });
            if (Me.LifeStatus == LifeStatus.Death)
            {
                return; // the club's event poisoned the player
            }
            int happiness = Me.Happiness;
            Tap();
            if (Has("忍一忍"))
            {
                Click("忍一忍"); // the club's brawl event, answered only by one of its options
            }
            Open("娱乐", "酒吧");
            Click(Options()[0]);
            Assert.Equal(happiness, Me.Happiness);
            Assert.Equal(odds + 1, UserInfo.Instance.YearData.AddictionProbabilityDictionary["酒瘾"]);
        }

        [Fact]
        public void ShareWritesThePromotionalPicture()
        {
            Adult(0);
            string path = System.IO.Path.Combine(DataPath, "MarketingPic.png");
            Open("娱乐", "分享");
            // The picture must exist in DataPath as MarketingPic.png once 分享 is clicked.
            Assert.True(System.IO.File.Exists(path));
        }
    }
}
