/*
 * Drives the family side of a life through the on-screen buttons: parents, pocket money, time
 * together, blind dates, hookups, proposals, weddings, pregnancy, children, adoption and deaths.
 * Tests click by label through the Harness. To skip states that take random years to reach, they
 * set fields on Me, a partner or the databases directly. The private helpers work together:
 * Partner builds a linked lover, Get turns a stored id into a Person, and Open reaches any
 * person's dialog whether or not the relationships list is showing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using MyLife;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    // Family, love, marriage, children and relatives' deaths (issue 8).
    public class FamilyTests
    {
        /// <summary>
        /// Takes the nullable id as stored on Me, as in Father, Mother or a Children entry.
        /// </summary>
        private static Person Get(int? id)
        {
            return PersonCollection.Instance.FindPerson(id);
        }

        // Opens the relationships list (if needed) and the dialog of the person's row.
        private static void Open(Person p)
        {
            // The row label is last name, first name, then the appellation in parentheses, such as
            // a mother's name followed by " (妈妈)".
            string row = p.LastName + p.FirstName + " (" + p.Appellation + ")";
            // Closes any open dialog first, so the row is searched for on the screen underneath.
            Tap();
            if (!Has(row))
            {
                Click("关系");
            }
            Click(row);
        }

        // A partner of the other gender, linked both ways (a state that takes random years to reach).
        private static Person Partner(string appellation)
        {
            // Me is set male because the partner is always created female at age 30; the
            // appellation passed in picks the stage, such as 女朋友, 未婚妻 or 妻子.
            Me.Gender = Gender.Male;
            var p = new Person(Gender.Female, 30) { Appellation = appellation, Lover = Me.InstanceID };
            Me.Lover = p.InstanceID;
            return p;
        }

        [Fact]
        public void ParentsRowsOpenADialogWithAgeOccupationAndAHugForABaby()
        {
            NewGame();
            Person father = Get(Me.Father);
            Click("关系");
            Assert.Contains("(妈妈)", Screen);
            Open(father);
            Assert.Contains("年龄：" + father.Age + "岁", Screen);
            Assert.Contains("职业：" + father.Occupation, Screen);
            // A newborn's father offers 要抱抱 but not 要零花钱; the next test gets pocket money at age
            // 3.
            Assert.True(Has("要抱抱") && !Has("要零花钱"));
            Click("要抱抱");
            Assert.Contains("你的爸爸把你抱了起来", Screen);
        }

        [Fact]
        public void PocketMoneyOnceAYearAndTimeTogetherRaisesTheRelationship()
        {
            NewGame();
            Me.Age = 3;
            Person father = Get(Me.Father), mother = Get(Me.Mother);
            // With 2000000 the father can surely pay, and the gift is expected to fall between 30
            // and 100.
            father.Money = 2000000;
            Open(father);
            Click("要零花钱");
            Assert.InRange(Money, 30, 100);
            Assert.True(Recorded("我爸给了我" + Money + "元"));
            // A second ask in the same year is refused with a slap, and Money stays in the same
            // range.
            Open(father);
            Click("要零花钱");
            Assert.Contains("你爸没有给你钱，并打了你一巴掌", Screen);
            Assert.InRange(Money, 30, 100);
            mother.Relationship = 50;
            Open(mother);
            Click("陪伴");
            Assert.Contains("难忘的一天", Screen);
            // From 50, one 陪伴 adds 5 to 9 points.
            Assert.InRange(mother.Relationship, 55, 59);
            Open(mother);
            // 陪伴 is offered once a year: it is gone on reopening and comes back after Age(1).
            Assert.False(Has("陪伴"));
            Tap();
            Age(1);
            Open(mother);
            Assert.True(Has("陪伴"));
        }

        [Fact]
        public void BlindDateFrom18ShowsThePartnersIqAndCourtshipLinksOrIsTurnedDown()
        {
            NewGame();
            Me.Age = 17;
            Click("关系");
            // "[x]" in place of a number marks a button that takes no clicks, so 相亲 is listed but
            // disabled at 17.
            Assert.Contains("[x] 相亲", Screen);
            Me.Age = 18;
            // 返回 then 关系 reopens the list so that it renders with the new age.
            Click("返回");
            Click("关系");
            Click("相亲");
            // The blind-date partner is the newest person, taken as the last value of Persons.
            Person p = PersonCollection.Instance.Persons.Values.Last();
            // The number after the IQ bar, in the form "智商 [##..] n", is read from its last match
            // on screen and must equal the partner's Iq.
            Assert.Equal(p.Iq.ToString(), Regex.Matches(Screen, @"智商 \[[#.]+\] (\d+)").Last().Groups[1].Value);
            Click("表白");
            // Courtship succeeds by chance, so both outcomes are checked; after success 相亲 is
            // disabled again now that Me has a lover.
            if (Me.Lover == p.InstanceID)
            {
                Assert.Contains("你现在开始和" + p.Name + "谈恋爱了", Screen);
                Assert.Contains("[x] 相亲", Screen);
            }
            else
            {
                Assert.Contains(p.Name + "对你说", Screen);
            }
        }

        [Fact]
        public void LoveButtonDatesAndHooksUp()
        {
            NewGame();
            Me.Age = 18;
            Click("活动");
            Click("爱情");
            Click("一夜情");
            Click("约！");
            Click("确定");
            // 一夜情, 约！ and 确定 together make one hookup, counted in HookTimes.
            Assert.Equal(1, UserInfo.Instance.HookTimes);
            Assert.Contains("缠绵了一夜", Screen);
            Tap();
            // With a girlfriend linked, confessing to a date is refused.
            Partner("女朋友");
            Click("约会");
            Click("表白");
            Assert.Contains("你已经有爱人了，不能这样做", Screen);
        }

        [Fact]
        public void ProposalIsTurnedDownOrAcceptedThenCalledOffThenBreakUp()
        {
            NewGame();
            Me.Age = 25;
            Person lover = Partner("女朋友");
            // Proposals are retried up to 100 times until one is accepted; each try must show the
            // acceptance or the refusal, matching isMarriage.
            for (int i = 0; i < 100 && !UserInfo.Instance.isMarriage; i++)
            {
                Open(lover);
                Click("求婚");
                Assert.Contains(UserInfo.Instance.isMarriage ? "你的女朋友接受了你的求婚" : "你的女朋友拒绝了你的求婚", Screen);
            }
            // Acceptance sets the appellation to 未婚妻 and the relationship to 100; calling the
            // engagement off clears isMarriage and restores 女朋友.
            Assert.Equal("未婚妻", lover.Appellation);
            Assert.Equal(100, lover.Relationship);
            Open(lover);
            Click("取消订婚");
            Assert.False(UserInfo.Instance.isMarriage);
            Assert.Equal("女朋友", lover.Appellation);
            Open(lover);
            // 分手 asks for confirmation, and once confirmed Me.Lover is cleared.
            Click("分手");
            Click("确定");
            Assert.Null(Me.Lover);
            Assert.Contains("你和" + lover.Name + "分手了", Screen);
        }

        [Fact]
        public void WeddingNeedsTheMoneyAndTakesAHoneymoonOfAnyVacationGroupThenDivorce()
        {
            NewGame();
            Me.Age = 25;
            Person lover = Partner("未婚妻");
            // isMarriage marks the engagement that an accepted proposal would set.
            UserInfo.Instance.isMarriage = true;
            Open(lover);
            Click("计划婚礼");
            Click("准备好了");
            Click("出发吧");
            // The starting balance cannot pay for the wedding, so the appellation stays 未婚妻.
            Assert.Contains("你们的余额不足以支付此次结婚、度蜜月的费用", Screen);
            Assert.Equal("未婚妻", lover.Appellation);
            Me.BankAccount.Money = 1000000;
            Open(lover);
            Click("计划婚礼");
            // Execute returns null when the terminal takes a command; the choices this command
            // makes show in the summary checked below.
            Assert.Null(Terminal.Execute("d 2 5"));
            // The first 准备好了 is clicked by its number, whereas Click would take the last one.
            int first = Regex.Matches(Screen, @"\[(\d+)\] 准备好了").Select(m => int.Parse(m.Groups[1].Value)).First();
            Assert.Null(Terminal.Execute(first.ToString()));
            Terminal.Settle();
            Assert.True(Errors.Length == 0, Errors);
            Assert.Contains("去自己家结婚，去巴厘岛度蜜月", Screen);
            Click("出发吧");
            // The two charges, 150000 and 15000, come off the 1000000, leaving 835000.
            Assert.Equal(1000000 - 150000 - 15000, Money);
            Assert.Equal("妻子", lover.Appellation);
            Open(lover);
            Click("回顾婚礼");
            Assert.Contains("回忆", Screen);
            Open(lover);
            // Divorce takes two confirmations, 确定 then 确定离婚, and clears both Me.Lover and
            // isWedding.
            Click("离婚");
            Click("确定");
            Click("确定离婚");
            Assert.Null(Me.Lover);
            Assert.False(UserInfo.Instance.isWedding);
            Assert.True(Recorded("我和我的妻子和平离婚"));
        }

        // The venue is told by its place in the list, so a translated venue name still costs its price.
        [Fact]
        public void AWeddingPlannedInEnglishChargesTheVenue()
        {
            NewGame();
            Click("设置");
            Click("语言");
            // Restart after 语言 brings the screens up in English, where the relationships button
            // reads Relationships.
            Restart();
            Me.Age = 25;
            Person lover = Partner("未婚妻");
            UserInfo.Instance.isMarriage = true;
            Click("Relationships");
            Click(lover.LastName + lover.FirstName + " (未婚妻)");
            Click("计划婚礼");
            Assert.Null(Terminal.Execute("d 1 3"));
            Terminal.Settle();
            Click("准备好了");
            Assert.Contains("去Hotel结婚，去三亚度蜜月", Screen);
            // ¥605000 shows that the venue picked by position was priced, even though its name
            // appears as Hotel.
            Assert.Contains("花费：¥605000", Screen);
        }

        [Fact]
        public void PregnancyEndedOrKeptAndTheBabyIsBornAndNamedTheNextYear()
        {
            NewGame();
            Me.Age = 25;
            Person lover = Partner("妻子");
            lover.Relationship = 50;
            // At a probability of 0 the first try fails; at 100 on both sides the next try
            // conceives.
            Me.PregnancyProbability = 0;
            Open(lover);
            Click("生孩子");
            Assert.Contains("你们努力了很久，但没有怀孕", Screen);
            Me.PregnancyProbability = lover.PregnancyProbability = 100;
            Open(lover);
            Click("生孩子");
            // 打掉 ends the pregnancy and drops the relationship from 50 to 20.
            Click("打掉");
            Assert.False(lover.BeingPregnant);
            Assert.Equal(20, lover.Relationship);
            // Now the player carries: the partner's bar still moves, and the baby is 0 in its birth year.
            Me.Gender = Gender.Female;
            lover.Gender = Gender.Male;
            // Runs up to 20 years, until the naming prompt 决定好了 appears.
            for (int i = 0; i < 20 && !Has("决定好了"); i++)
            {
                if (!Me.BeingPregnant)
                {
                    Me.PregnancyProbability = lover.PregnancyProbability = 100;
                    int relationship = lover.Relationship;
                    Open(lover);
                    Click("生孩子");
                    Click("留下");
                    // 留下 adds 20 to the relationship, capped at 100: from 90 it becomes 100.
                    Assert.Equal(System.Math.Min(100, relationship + 20), lover.Relationship);
                }
                Click("下一年");
                Tap();
                if (Has("留下"))
                {
                    Click("留下"); // a pregnancy brought by the year's events asks as well
                    Tap();
                }
            }
            Type("小雪");
            Click("决定好了");
            Person baby = Get(Me.Children.Last());
            Assert.Equal(0, baby.Age);
            Assert.Equal("小雪", baby.FirstName);
            Assert.True(Recorded("我们决定给孩子取名" + baby.Name));
        }

        [Fact]
        public void GrownChildAsksForTuitionThenIsAbandoned()
        {
            NewGame();
            Me.Age = 45;
            Me.Moral = 50;
            // A 17-year-old son with Iq 0; every university's required score is set to 0 so that
            // he still gets in.
            var child = new Person(Gender.Male, 17) { Father = Me.InstanceID, Appellation = "儿子", Iq = 0 };
            Me.Children.Add(child.InstanceID);
            Database.Instance.GetDatabase<UniversityDatabase>().Universities.ForEach(u => u.RequiredScore = 0);
            Click("下一年");
            // Closes the year's dialogs until the tuition request shows.
            Tap("帮他付学费");
            Assert.Contains("希望你帮他支付清华大学", Screen);
            long before = Money;
            Click("帮他付学费");
            // Paying the tuition costs 20000.
            Assert.Equal(before - 20000, Money);
            Open(child);
            Click("抛弃");
            Click("确定");
            Assert.DoesNotContain(child.InstanceID, Me.Children);
            // Abandoning the child removes him from Children and drops Moral from 50 to between 18
            // and 22.
            Assert.InRange(Me.Moral, 18, 22);
            Assert.Contains("你残忍的抛弃了" + child.Name, Screen);
        }

        [Fact]
        public void AdoptionNeedsAHomeAndNamesAnInfant()
        {
            NewGame();
            Me.Age = 35;
            Click("关系");
            Click("领养");
            Assert.Contains("你现在还没有能力收养孩子", Screen);
            Tap();
            // Adding estate 0 to MyEstates gives Me a home, which adoption requires.
            Me.MyEstates.Add(0);
            Click("领养");
            Type("小宝");
            // The second 领养 confirms the typed name and adds the infant to Children.
            Click("领养");
            Person child = Get(Me.Children.Last());
            Assert.Equal("小宝", child.FirstName);
            Assert.Contains(child.Appellation, new[] { "养子", "养女" });
            Assert.Equal("婴儿", child.Occupation);
        }

        [Fact]
        public void ParentDyingOfAnIllnessShowsReasonAndAgeAndBothParentsLeaveTheirMoney()
        {
            NewGame();
            Me.Age = 30;
            Person father = Get(Me.Father), mother = Get(Me.Mother);
            father.Age = 100;
            father.Sicks.Add("癌症");
            // The father is 100, ill and retired, and the mother is already dead with 2000, so one
            // funeral pays both estates: 1000 + 2000 = 3000.
            father.LifeStatus = LifeStatus.Retirement;
            mother.Money = 2000;
            mother.LifeStatus = LifeStatus.Death;
            // 癌症 kills 30% a year past 80; full health keeps the natural death odds at 0.
            for (int i = 0; i < 40 && !Has("参加葬礼"); i++)
            {
                // Health and Money are reset each year, so only the illness can kill him and his
                // estate stays at 1000.
                father.Health = 100;
                father.Money = 1000;
                Click("下一年");
                Tap();
            }
            Assert.Contains("你的爸爸因癌症去世了，享年" + father.Age + "岁", Screen);
            long before = Money;
            Click("参加葬礼");
            Assert.Equal(before + 3000, Money);
            Assert.True(Recorded("我参加了爸爸的葬礼"));
        }

        [Fact]
        public void RefusedFuneralCostsMoralAndEqAndAWidowInheritsAndMayDateAgain()
        {
            NewGame();
            Me.Age = 30;
            Me.Moral = Me.Eq = 50;
            Person mother = Get(Me.Mother), wife = Partner("妻子");
            UserInfo.Instance.isWedding = true;
            // Both are set to 136 at full health, so after one 下一年 the mother is reported dead at
            // 137.
            mother.Age = wife.Age = 136;
            mother.Health = wife.Health = 100;
            wife.Money = 5000;
            wife.LifeStatus = LifeStatus.Retirement;
            Click("下一年");
            Tap();
            Assert.Contains("你的妈妈去世了，享年137岁", Screen);
            // Refusing the funeral drops Moral and Eq from 50 to between 18 and 22 each.
            Click("拒绝参加");
            Assert.InRange(Me.Moral, 18, 22);
            Assert.InRange(Me.Eq, 18, 22);
            Assert.True(Recorded("我没有参加妈妈的葬礼"));
            long before = Money;
            // This funeral is the wife's: it pays her 5000 and leaves Me without a lover, so 相亲 is
            // offered again.
            Click("参加葬礼");
            Assert.Equal(before + 5000, Money);
            Assert.Null(Me.Lover);
            Tap();
            Click("关系");
            Assert.True(Has("相亲"));
        }
    }
}
