namespace MyLife
{
    public static class UnityTypeBindings
    {
        /// <summary>
        /// The save holds no engine value types, and JsonMapper writes engine object references
        /// (UserInfo.MyOccuption) as null, so there is nothing to bind.
        /// </summary>
        public static void Register()
        {
        }
    }
}
