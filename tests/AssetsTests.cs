/*
 * Drives the assets menu through the harness's Click, Tap and Age calls, and after each step
 * checks the cash, the car and home lists and the bank loans. Each test starts from NewGame,
 * usually through Adult, which sets the age, the licence, the salary field, moral and cash. Car
 * then walks the menu path from the assets button to a payment choice, so a test must be at the
 * top menu when it calls it.
 */
using System.Linq;
using MyLife;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    // The assets menu: the car market, the homes, and the bank's loans behind both.
    public class AssetsTests
    {
        // A 19-year-old with a licence, a salary of `salary` a year, money on hand and the given moral.
        private static void Adult(int salary, long money, int moral = 100)
        {
            NewGame();
            Me.Age = 19;
            Me.Major.Add("机动车驾驶证");
            // The salary argument goes into Me.Money, not into the cash. The loan tests treat it
            // as income, so 5000 is refused and 10000 is approved, while UpdateMoney below sets
            // the cash on hand.
            Me.Money = salary;
            Me.Moral = moral;
            UserInfo.Instance.UpdateMoney(money);
        }

        private static string Row(string part)
        {
            // Last is used rather than First, so when several labels start with the part, the
            // lowest one on the screen wins. If no label matches, the call throws and the test
            // fails.
            return Labels.Last(l => l.StartsWith(part));
        }

        private static void Car(string brand, string car, string pay)
        {
            Click("资产");
            Click("购买汽车");
            Click(brand);
            // Appending " |" makes the text end where the model's name ends, so a longer name that
            // only begins with the same text does not match.
            ClickRow(car + " |");
            Click(pay);
        }

        [Fact]
        public void CarMarketIsRefusedUnder18AndWithoutALicence()
        {
            NewGame();
            Click("资产");
            Click("购买汽车");
            Assert.Contains("你还不能去汽车市场", Screen);
            Assert.Contains("原因：年龄不足", Screen);
            Tap();
            Me.Age = 19;
            Click("购买汽车");
            Assert.Contains("原因：未获得驾驶证", Screen);
            Assert.False(Has("五菱"));
        }

        [Fact]
        public void CarBoughtWithCashIsListedAndSellsAt70Percent()
        {
            Adult(0, 60000);
            Car("五菱", "宏光", "现金支付");
            Assert.Contains("喜提新车宏光", Screen);
            // 60000 cash minus the price leaves 10000, so this model costs 50000. The sale below
            // pays 35000, which is 70% of 50000.
            Assert.Equal(10000, Money);
            Tap();
            // Two back steps leave the purchase screens, so the owned car shows up as a row that
            // can be clicked by name.
            Click("返回");
            Click("返回");
            Click("宏光");
            Click("出售");
            Assert.Equal(10000 + 35000, Money);
            Assert.Contains("我出售了宏光,获得了¥35,000", Screen);
            Assert.Empty(Me.MyCars);
        }

        [Fact]
        public void CarWithoutEnoughCashIsRefusedAndNothingIsTaken()
        {
            Adult(0, 40000);
            Car("五菱", "宏光", "现金支付");
            Assert.Contains("你所拥有的钱不足以支付费用", Screen);
            Assert.Equal(40000, Money);
            // 40000 is below the 50000 price, so both the balance and the car list must stay
            // exactly as they were.
            Assert.Empty(Me.MyCars);
        }

        [Fact]
        public void LoanIsApprovedThenRepaidInFullOnceTheMoneyCovers()
        {
            Adult(10000, 0);
            Car("五菱", "宏光", "申请贷款");
            Assert.Contains("喜提新车宏光", Screen);
            // Adult gave no cash, so the loan is booked for the full 50000 price.
            Assert.Equal(50000, Me.BankAccount.Loans.Single().Value);
            Tap();
            // Once 60000 cash covers the 50000 debt, a single yearly tick settles the loan
            // completely and removes it.
            UserInfo.Instance.UpdateMoney(60000);
            Age(1);
            Assert.Empty(Me.BankAccount.Loans);
            Assert.Contains("我的宏光贷款已经全部支付完了", Screen);
        }

        [Fact]
        public void LoanIsRefusedForLowIncomeAndForLowCredit()
        {
            // A salary of 5000 fails the income check before credit is looked at.
            Adult(5000, 0);
            Car("五菱", "宏光", "申请贷款");
            Assert.Contains("原因：收入过低", Screen);
            Tap();
            // Even a salary of 100000 is refused while an existing 960000 debt stands, and the
            // refusal still names low income.
            Me.Money = 100000;
            Me.BankAccount.Loans.Add(new Loan { Description = "旧债", Value = 960000 });
            ClickRow("宏光 |");
            Click("申请贷款");
            Assert.Contains("原因：收入过低", Screen);
            Tap();
            // With the debt cleared the income check passes, so setting moral to 0 tests the
            // credit check on its own.
            Me.BankAccount.Loans.Clear();
            Me.Moral = 0;
            ClickRow("宏光 |");
            Click("申请贷款");
            Assert.Contains("原因：信用过低", Screen);
            // None of the three refusals may leave a car or a loan behind.
            Assert.Empty(Me.MyCars);
            Assert.Empty(Me.BankAccount.Loans);
        }

        [Fact]
        public void TheCourtTakesALoanAfter15UnpaidYears()
        {
            Adult(10000, 0);
            Car("五菱", "宏光", "申请贷款");
            Tap();
            // Setting Years to 14 means the next tick brings it to 15 and the loan survives. The
            // tick after that hands the loan to the court and removes it.
            Me.BankAccount.Loans[0].Years = 14;
            Age(1);
            Assert.Equal(15, Me.BankAccount.Loans[0].Years);
            Age(1);
            Assert.Empty(Me.BankAccount.Loans);
            Assert.Contains("法院判决我强制还款", Screen);
        }

        [Fact]
        public void HomeListingsShowThePricePaidAndAHomeCostsAYearlyFeeAndSellsAt70Percent()
        {
            Adult(0, 500000);
            Click("资产");
            Click("购买房产");
            Click("万家地产");
            // Each listing ends with its price. The 400000 flat is bought with 500000 cash, which
            // leaves 100000.
            Assert.EndsWith("¥400,000", Row("单身公寓"));
            Assert.EndsWith("¥900,000", Row("两居室"));
            Assert.EndsWith("¥1,500,000", Row("三居室"));
            ClickRow("单身公寓");
            Click("现金支付");
            Assert.Equal(100000, Money);
            Assert.Contains("喜获新房单身公寓", Screen);
            Tap();
            Age(1);
            // One year after buying, the flat's yearly fee of 500 shows in Propertyfee.
            Assert.Equal(500, UserInfo.Instance.Propertyfee);
            Tap();
            Click("返回");
            Click("返回");
            ClickRow("单身公寓");
            // before is read after the year's charges, so only the sale is measured: 280000 is 70%
            // of 400000.
            long before = Money;
            Click("出售");
            Assert.Equal(before + 280000, Money);
            Assert.Empty(Me.MyEstates);
        }

        [Fact]
        public void HomeOnALoanIsListedWithoutCash()
        {
            // With a salary of 30000 and no cash, the home is bought entirely on a loan and the
            // cash stays at 0.
            Adult(30000, 0);
            Click("资产");
            Click("购买房产");
            Click("乡村建房");
            ClickRow("农家小院");
            Click("申请贷款");
            Assert.Contains("喜获新房农家小院", Screen);
            Assert.Equal(0, Money);
            Tap();
            Click("返回");
            Click("返回");
            // The owned home's row shows its room layout after the name.
            Assert.True(Has("农家小院 | 3室 1厅 1卫"));
        }
    }
}
