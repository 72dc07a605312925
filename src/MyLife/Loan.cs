namespace MyLife
{
    /// <summary>
    /// 借款类
    /// </summary>
    public class Loan
    {
        /// <summary>
        /// 借款的金额
        /// </summary>
        public long Value;
        /// <summary>
        /// 描述
        /// </summary>
        public string Description;
        /// <summary>
        /// 年数.
        /// </summary>
        public int Years;
    }
}
