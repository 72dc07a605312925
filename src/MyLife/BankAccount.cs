/*
 * Keeps a person's outstanding loans and decides whether new ones are granted. Loan checks the
 * request against an income-based ceiling and then a random check against Moral, adds the loan on
 * success, and reports the outcome through a dialog and the optional callback. UnconditionalLoan
 * adds a loan with no checks. ProgressLoan is the periodic step: it costs happiness while any loan
 * is open, repays or escalates the player's loans from the shared UserInfo balance, and drops
 * loans whose value is not positive.
 */
namespace MyLife
{
    public class BankAccount
    {
        public long Money;

        public System.Collections.Generic.List<Loan> Loans;

        public BankAccount()
        { Loans = new System.Collections.Generic.List<Loan>(); }

        public bool Loan(string desc, long value, Person person, System.Action<bool, object> callback = null,
            object userData = null)
        {
            // Sums every outstanding loan value, so a new request is judged against the headroom
            // that remains rather than the full limit.
            long debts = 0;
            foreach (Loan item in Loans)
            {
                debts += item.Value;
            }

            // The ceiling is ten times the person's money minus existing debt, and the comparison
            // is strict. With Money 1000 and 3000 owed, the limit is 7000, so 6999 goes on to the
            // credit check and 7000 takes the refusal branch.
            if (value < person.Money * 10 - debts)
            {
                // Approval needs the value from GetRandom(60) to fall below the person's Moral, so
                // a higher Moral makes approval more likely.
                if (Utility.Random.GetRandom(60) < person.Moral)
                {
                    //贷款成功
                    Loan loan = new Loan
                    { Description = desc, Value = value };
                    Loans.Add(loan);
                    // On every path the callback receives the outcome with the caller's userData;
                    // on success it runs after the list has changed.
                    callback?.Invoke(true, userData);
                    return true;//贷款成功
                }
                else
                {
                    MonoSingleton<Dialog>.Instance().ShowLoanResultDialog(
                        Localization.L.GetString("申请被拒绝"),
                        Localization.L.GetString("贷款申请被银行拒绝了，所以你无法贷款购买"),
                        Localization.L.GetString("原因：信用过低"));
                    callback?.Invoke(false, userData);
                    return false;
                }
            }
            else
            {
                MonoSingleton<Dialog>.Instance().ShowLoanResultDialog(
                    Localization.L.GetString("申请被拒绝"),
                    Localization.L.GetString("贷款申请被银行拒绝了，所以你无法贷款购买"),
                    Localization.L.GetString("原因：收入过低"));
                callback?.Invoke(false, userData);
                return false;
            }
        }

        /// <summary>
        /// 无条件的贷款
        /// </summary>
        public void UnconditionalLoan(string desc, long value, Person person)
        {
            Loan loan = new Loan
            { Description = desc, Value = value };
            Loans.Add(loan);
        }

        /// <summary>
        /// Meant to run once per progression step for the given person; it mutates both this
        /// account's list and the shared UserInfo balance.
        /// </summary>
        public void ProgressLoan(Person person)
        {
            //有贷款尚未还清
            if (Loans.Count > 0)
            {
                // The happiness cost is a flat 2 per call, however many loans are open.
                person.Happiness -= 2;
            }

            // Walks from the end, so removing the current entry does not shift the entries still
            // to be visited.
            for (int i = Loans.Count - 1; i >= 0; i--)
            {
                Loan loan = Loans[i];
                if (loan.Value > 0)
                {
                    // Only the player's loans are repaid or escalated; for anyone else, positive
                    // loans stay as they are.
                    if (person.IsMe())
                    {
                        // Repayment is all-or-nothing and comes from the UserInfo balance, not
                        // from the person or from this account's Money.
                        if (Singleton<UserInfo>.Instance.Money >= loan.Value)
                        {
                            Singleton<UserInfo>.Instance.UpdateMoney(-loan.Value);
                            Loans.Remove(loan);
                            string msg =
                                Utility.Text.Format(
                                    Localization.L.GetString("我的{0}贷款已经全部支付完了"),
                                    loan.Description);
                            MonoSingleton<HistoryRecord>.Instance().Append(msg);
                            MonoSingleton<Dialog>.Instance().ShowResultDialog(
                                Localization.L.GetString("贷款"),
                                Utility.Text.Format(
                                    Localization.L.GetString("你的{0}贷款已经全部支付完了"),
                                    loan.Description),
                                Display.AddLast);
                        }
                        else
                        {
                            // Years counts the steps where the balance fell short. The sixteenth
                            // shortfall (Years passing 15) forces the full deduction, whatever the
                            // balance is.
                            loan.Years++;
                            if (loan.Years > 15)
                            {
                                Singleton<UserInfo>.Instance.UpdateMoney(-loan.Value);
                                Loans.Remove(loan);

                                string msg =
                                    Utility.Text.Format(
                                        Localization.L.GetString("我因支付{0}欠债太久不还，银行把我告上法庭。法院判决我强制还款，立刻执行。"),
                                        loan.Description);
                                MonoSingleton<HistoryRecord>.Instance().Append(msg);
                                MonoSingleton<Dialog>.Instance().ShowResultDialog(
                                    Localization.L.GetString("法院传票"),
                                    Utility.Text.Format(
                                        Localization.L.GetString("你因支付{0}欠债太久不还，银行把你告上法庭。法院判决你强制还款，立刻执行。"),
                                        loan.Description),
                                    Display.AddLast);
                            }
                        }
                    }
                }
                else
                {
                    // Loans with zero or negative value are dropped without any message.
                    Loans.Remove(loan);
                }
            }
        }
    }
}
