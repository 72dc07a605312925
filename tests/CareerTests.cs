/*
 * Plays through the status and career menus, starting a fresh game in each test. It checks the
 * life status, income entries, school and university counters, prison years and licence that each
 * action or yearly tick leaves. Adult makes a jobless 19-year-old with equal IQ, EQ and health.
 * Employed adds a company, job and pay entry on top of that, and Hire takes the first listed job
 * with every major and ten years' experience. AnswerRight finds the question on screen in the
 * banks and clicks its stored answer, so the exams are passed in a predictable way.
 */
using System.Linq;
using MyLife;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    // The status button and what hangs off it: profile, school, exams, university, work, the army, prison, the licence.
    public class CareerTests
    {
        // An adult with no job, as the yearly ticks leave one after 18.
        private static void Adult(int stats)
        {
            NewGame();
            Me.Age = 19;
            Me.Iq = Me.Eq = Me.Health = stats;
            Status.Instance().SwitchLifeStatues(LifeStatus.Unemployed);
        }

        private static void Next()
        {
            // Every caller reaches Next with a notice still showing, so a tap comes before the
            // year button is clicked.
            Tap();
            Click("下一年");
        }

        private static void AnswerRight()
        {
            // All three banks are searched for the question whose text is on screen, and the first
            // entry of its Answer is clicked. The exam test's score of 100 after five answers
            // depends on that entry being correct. If no known question is on screen, First
            // throws.
            QuestionDatabase db = Database.Instance.GetDatabase<QuestionDatabase>();
            Question q = db.TheAcademicTestForTheJuniorHighSchoolStudents.Concat(db.TheNationalCollegeEntranceExamination)
                .Concat(db.DrivingLicenseQuestions).First(x => Screen.Contains(x.Content));
            Click(q.Answer[0]);
        }

        private static string FirstRow(string part)
        {
            // Unlike a prefix match, this takes the first label that contains the part anywhere in
            // it.
            return Labels.First(l => l.Contains(part));
        }

        // An adult already at 腾达科技 as `title` (job `job`), with its pay.
        private static void Employed(int stats, int job, string title, int pay)
        {
            Adult(stats);
            Me.Company = "腾达科技";
            Me.Job = job;
            // The pay entry is keyed by company plus title. The tests later look up keys of the
            // same form, such as 腾达科技实习生 after a demotion.
            UserInfo.Instance.AppendIncome("腾达科技" + title, pay);
            Status.Instance().SwitchLifeStatues(LifeStatus.Employed);
        }

        // Takes the best-paid listed job, every condition met.
        private static void Hire()
        {
            // Every major and ten years of experience are given so that no job's requirements fail
            // on them; IQ, EQ and health still come from the caller.
            Me.Major.AddRange(new[] { "计算机专业", "护理专业", "临床医学专业", "师范专业", "法学专业" });
            Me.JobTime = 10;
            Click("职业");
            Click("工作");
            // The first row that shows a yearly salary opens its detail dialog, where 申请职位 applies
            // for it.
            Click(FirstRow("年薪"));
            Click("申请职位");
            Tap();
        }

        [Fact]
        public void ProfileShowsTheStatsAndASexualityChoiceIsWritten()
        {
            NewGame();
            Click("幼年");
            Assert.Contains("个人信息", Screen);
            Assert.Contains("出生地：" + Me.Location, Screen);
            Me.Age = 6;
            Click("幼年");
            Click("性取向：未选择");
            Click("我是双性恋");
            Assert.Equal(MyLife.Sexuality.Bisexual, Me.Sexuality);
            Assert.True(Has("性取向：双性恋"));
            Assert.Contains("遵从自己内心的选择，我是双性恋", Screen);
        }

        [Fact]
        public void SchoolCountsYearsRefusesDropOutUnder18AndStudyRaisesIqEveryFourth()
        {
            NewGame();
            // After seven ticks the child has one school year done and eight left, so this school
            // track runs nine years.
            Age(7);
            Click("学校");
            Assert.Contains("离毕业还剩：8年", Screen);
            Assert.Contains("已完成学业：1年", Screen);
            // Dropping out is refused while the student is under 18.
            Click("辍学");
            Assert.Contains("辍学失败", Screen);
            Tap();
            // With StartHardNum at 3, this study is the fourth, and it resets the counter to 0.
            UserInfo.Instance.YearData.StartHardNum = 3;
            Click("学校");
            Click("努力学习");
            Assert.Equal(0, UserInfo.Instance.YearData.StartHardNum);
            // At 18 with a university place, dropping out succeeds. It clears isStartUniversity
            // and leaves the status at unemployed.
            Me.Age = 18;
            UserInfo.Instance.isStartUniversity = true;
            Click("学校");
            Click("辍学");
            Assert.Equal(LifeStatus.Unemployed, Me.LifeStatus);
            Assert.False(UserInfo.Instance.isStartUniversity);
            Assert.Contains("在学校读书不适合我", Screen);
        }

        [Fact]
        public void CollegeExamScoresFiveQuestionsAndOffersUniversity()
        {
            NewGame();
            // Going from 17 to the next year brings the college exam. The extra tap passes its
            // opening notice before the five questions.
            Me.Age = 17;
            Next();
            Tap();
            // Five correct answers give 100, so each question is worth 20 points.
            for (int i = 0; i < 5; i++)
            {
                AnswerRight();
            }
            Assert.Contains("你考了100分", Screen);
            Click("确定");
            Click("填写志愿");
            Assert.Contains("清华大学 | 分数线：100分", Screen);
        }

        // Enrolled from a job, whose pay used to go on.
        [Fact]
        public void UniversityRefusesALowScoreEnrolsOnALoanAndGraduatesWhenTheYearsAreDone()
        {
            Adult(100);
            Hire();
            // A score of 40 sits between the two cut-offs tried below: the 60 line refuses it and
            // the 20 line admits it.
            UserInfo.Instance.Score = 40;
            Click("工作");
            Click("跳槽");
            Click("返回");
            Click("大学");
            Click(FirstRow("分数线：60分"));
            Assert.Contains("你的高考分数不满足", Screen);
            Tap();
            Click(FirstRow("分数线：20分"));
            // The command sent straight to Host.Terminal must return null. The major it selects is
            // checked below as 烹饪专业.
            Assert.Null(Host.Terminal.Execute("d 1 2"));
            Click("申请助学贷款");
            Assert.Equal("烹饪专业", UserInfo.Instance.Majorname);
            Assert.Single(Me.BankAccount.Loans);
            // Enrolling removes the old job's pay entry, so the income dictionary is empty.
            Assert.Empty(UserInfo.Instance.m_IncomeDictionary);
            Tap();
            // Two ticks count two university years and keep the status at student. The third tick
            // graduates, adds the major and sets the status to unemployed, so this course lasts
            // three years.
            Age(2);
            Assert.Equal(2, UserInfo.Instance.AlreadyUniversityyear);
            Assert.Equal(LifeStatus.Student, Me.LifeStatus);
            Age(1);
            Assert.Equal(LifeStatus.Unemployed, Me.LifeStatus);
            Assert.Contains("我从城市职业技术学院毕业了", Screen);
            Assert.Contains("烹饪专业", Me.Major);
        }

        [Fact]
        public void WorkRefusesFailedConditionsHiresPaysYearlyAndTheJobDialogActs()
        {
            Adult(0);
            Me.Major.Add("计算机专业");
            Click("职业");
            Click("工作");
            // The number of salary rows shown with 计算机专业 is the baseline. With the majors cleared
            // fewer rows appear, which shows that jobs are filtered by major.
            int rows = Labels.Count(l => l.Contains("年薪"));
            Click("返回");
            Me.Major.Clear();
            Click("工作");
            Assert.True(Labels.Count(l => l.Contains("年薪")) < rows);
            // With every stat at 0, the application for the first listed job is turned down.
            Click(FirstRow("年薪"));
            Click("申请职位");
            Assert.Contains("我的职位申请没有被", Screen);
            Tap();
            Click("关闭");
            // Stats of 100, plus Hire's majors and years, let the hire succeed.
            Me.Iq = Me.Eq = Me.Health = 100;
            Hire();
            Assert.Equal(LifeStatus.Employed, Me.LifeStatus);
            Age(1);
            // One year of work pays the salary into the cash.
            Assert.True(Money > 0);
            Tap();
            // A second raise request in the same year is refused.
            Click("工作");
            Click("申请加薪");
            Tap();
            Click("工作");
            Click("申请加薪");
            Assert.Contains("拒绝了你的加薪要求", Screen);
            Tap();
            Click("工作");
            // Resigning returns the status to unemployed and removes every pay entry.
            Click("辞职");
            Click("确定");
            Assert.Equal(LifeStatus.Unemployed, Me.LifeStatus);
            Assert.Empty(UserInfo.Instance.m_IncomeDictionary);
        }

        // Programmer (IQ <= 30 demotes) -> trainee (IQ <= 20 dismisses) at 腾达科技.
        [Fact]
        public void YearlyDemotionThenDismissal()
        {
            // Starting as job 1 with IQ 0, the first tick demotes to job 0 and replaces the pay
            // key with the trainee title.
            Employed(0, 1, "程序员", 100000);
            Next();
            Assert.Equal(0, Me.Job);
            Assert.True(UserInfo.Instance.m_IncomeDictionary.ContainsKey("腾达科技实习生"));
            Tap();
            Me.Iq = 0;
            // A second tick at IQ 0 sets Job to null, changes the status to unemployed and removes
            // all pay.
            Next();
            Assert.Null(Me.Job);
            Assert.Equal(LifeStatus.Unemployed, Me.LifeStatus);
            Assert.Empty(UserInfo.Instance.m_IncomeDictionary);
        }

        [Fact]
        public void RetirementAt60StopsTheSalaryPaysThePensionAndTheTombNamesTheJob()
        {
            Adult(100);
            Hire();
            // Going from 59, one tick reaches 60 and retires. The salary entry goes, and the
            // pension is set to LastJobMoney / 10 * 7; for example, 100000 gives 70000.
            Me.Age = 59;
            Next();
            Assert.Equal(LifeStatus.Retirement, Me.LifeStatus);
            Assert.Empty(UserInfo.Instance.m_IncomeDictionary);
            Assert.Equal(UserInfo.Instance.LastJobMoney / 10 * 7, UserInfo.Instance.RetairMoney);
            // JobTime stops growing in retirement, and the pension becomes the whole of Income.
            int years = Me.JobTime;
            Next();
            Assert.Equal(years, Me.JobTime);
            Assert.Equal(UserInfo.Instance.RetairMoney, UserInfo.Instance.Income);
            // Age 135 makes the next tick the last one. Confirming the death shows the tomb, which
            // names the job and the years worked in it.
            Me.Age = 135;
            Next();
            Assert.Contains("岗位上工作了" + years + "年", Click("确定"));
        }

        [Fact]
        public void MilitaryChecksConditionsRanksUpAndLetsGoOnlyAfterEnoughYears()
        {
            Adult(0);
            Click("职业");
            Click("军队");
            // With health at 0 the army application is refused; with health at 100 it passes.
            Click("陆军");
            Click("申请");
            Assert.Contains("我的陆军申请被拒绝", Screen);
            Tap();
            Me.Health = 100;
            Click("陆军");
            Click("申请");
            Tap();
            Assert.Equal(LifeStatus.MilitaryService, Me.LifeStatus);
            // Asking for discharge right after enlisting fails because too few years have been
            // served.
            Click("军队");
            Click("退伍");
            Click("确定");
            Assert.Contains("服役年限不够，申请退役失败", Screen);
            Tap();
            // A JobTime of 5 makes the next tick promote to 上等兵, which shows up as the new pay
            // key.
            Me.JobTime = 5;
            Next();
            Assert.True(UserInfo.Instance.m_IncomeDictionary.ContainsKey("陆军上等兵"));
            Tap();
            // With JobTime at 2, discharge succeeds, and afterwards no pay entries remain.
            Me.JobTime = 2;
            Click("军队");
            Click("退伍");
            Click("确定");
            Assert.Equal(LifeStatus.Unemployed, Me.LifeStatus);
            Assert.Empty(UserInfo.Instance.m_IncomeDictionary);
        }

        // Enlisting from a job used to leave Me.Job set; the old job's dismissal then threw on the removed pay.
        [Fact]
        public void EnlistingFromAJobDropsTheJob()
        {
            // The person enlists from a trainee job with IQ 100. The IQ is then dropped to 0,
            // which would have dismissed a trainee, so after the tick the only pay key must be the
            // private's.
            Employed(100, 0, "实习生", 40000);
            Click("工作");
            Click("跳槽");
            Click("返回");
            Click("军队");
            Click("陆军");
            Click("申请");
            Tap();
            Me.Iq = 0;
            Next();
            Assert.Equal(new[] { "陆军列兵" }, UserInfo.Instance.m_IncomeDictionary.Keys.ToArray());
        }

        // Either outcome ends in prison without the army pay (a successful deserter is jailed the next year).
        [Fact]
        public void DesertingEndsInPrisonWithoutArmyPay()
        {
            // The outcome is read back afterwards rather than set, so twelve new games are run to
            // exercise both values of isLeaveMilitarySuccess.
            for (int i = 0; i < 12; i++)
            {
                Adult(100);
                Click("职业");
                Click("军队");
                Click("陆军");
                Click("申请");
                Tap();
                Click("军队");
                Click("逃役");
                Click("确定");
                bool escaped = UserInfo.Instance.isLeaveMilitarySuccess;
                Next();
                Assert.Equal(LifeStatus.Prison, Me.LifeStatus);
                Assert.Empty(UserInfo.Instance.m_IncomeDictionary);
                // An escaped deserter gets 4 years and a caught one gets 3.
                Assert.Equal(escaped ? 4 : 3, UserInfo.Instance.PrisinYears);
            }
        }

        [Fact]
        public void PrisonMenuRefusesAnAppealWithoutTheFeeAndReleasesAfterTheFullSentence()
        {
            Adult(100);
            Hire();
            // Setting isLeaveMilitarySuccess on an employed person sends them to prison on the
            // next tick, with the same 4 years an escaped deserter gets.
            UserInfo.Instance.isLeaveMilitarySuccess = true;
            Next();
            Assert.Empty(UserInfo.Instance.m_IncomeDictionary); // the job's pay stops in prison
            Tap();
            Click("监狱");
            Assert.Contains("还剩：4年", Screen);
            // With no money in the bank, the lawyer's fee cannot be paid.
            Me.BankAccount.Money = 0;
            Click("提出上诉");
            Click(FirstRow("律师"));
            Assert.Contains("钱不够", Screen);
            Click("关闭");
            // A refused appeal still uses up this year's attempt.
            Click("监狱");
            Click("提出上诉");
            Assert.Contains("请明年再试", Screen);
            Tap();
            // Three more ticks keep the prisoner inside, and the fourth releases them, which
            // matches the 4-year sentence.
            for (int year = 1; year < 4; year++)
            {
                Next();
                Assert.Equal(LifeStatus.Prison, Me.LifeStatus);
            }
            Next();
            Assert.Equal(LifeStatus.Unemployed, Me.LifeStatus);
            Assert.Contains("我邢期已满，出狱了", Screen);
        }

        // A won appeal used to leave isLawer set, so every later release read as an acquittal.
        [Fact]
        public void AWonAppealDoesNotMarkLaterReleases()
        {
            Adult(100);
            UserInfo.Instance.isLeaveMilitarySuccess = true;
            Next();
            // A 200-year sentence keeps the loop running until an appeal wins. The 100000000 in
            // the bank pays a lawyer each year, and the loop ends on release, after which isLawer
            // must be false.
            UserInfo.Instance.PrisinYears = 200;
            Me.BankAccount.Money = 100000000;
            while (Me.LifeStatus == LifeStatus.Prison)
            {
                Tap();
                Click("监狱");
                Click("提出上诉");
                Click(FirstRow("律师"));
                Next();
            }
            Assert.False(UserInfo.Instance.isLawer);
        }

        [Fact]
        public void DrivingLicenceIsOfferedAt19AndBoughtFromActivities()
        {
            Adult(100);
            // Going from 18, the tick to 19 offers the licence. Declining leaves it to be bought
            // through the activities menu.
            Me.Age = 18;
            Next();
            Assert.Contains("要考驾照吗？", Screen);
            Click("以后再说");
            Click("活动");
            Click("驾照");
            Click("报名参加");
            // The first sign-up is refused for lack of money.
            Assert.Contains("你所拥有的钱不足以支付费用", Screen);
            Tap();
            // Bank money of 5000 minus the 2000 fee leaves 3000 after the test is passed.
            Me.BankAccount.Money = 5000;
            Click("驾照");
            Assert.Contains("花费：2000元", Screen);
            Click("报名参加");
            AnswerRight();
            Assert.Contains("机动车驾驶证", Me.Major);
            Assert.Equal(3000, Money);
            Tap();
            Click("返回");
            // The new licence now opens the car market, which lists the brand.
            Click("资产");
            Click("购买汽车");
            Assert.True(Has("五菱"));
        }
    }
}
