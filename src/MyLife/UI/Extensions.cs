namespace MyLife.UI
{
    public static class Extensions
    {
        /// <summary>
        /// The localized text for this key.
        /// </summary>
        public static string L(this string key)
        {
            return global::Localization.L.GetString(key);
        }

        public static string FormatNumber(this int value)
        {
            return global::Utility.Text.FormatNumber(value);
        }
    }
}
