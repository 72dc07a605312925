namespace MyLife
{
    public static class ChineseNumber
    {
        private const string Digits = "零一二三四五六七八九十";

        /// <summary>
        /// 0..10 as 零..十; other numbers as Arabic digits.
        /// </summary>
        public static string GetValue(int number)
        {
            return number >= 0 && number < Digits.Length ? Digits[number].ToString() : number.ToString();
        }
    }
}
