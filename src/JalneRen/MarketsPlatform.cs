namespace JalneRen
{
    /// <summary>
    /// Sent to the market SDK by name.
    /// </summary>
    public enum MarketsPlatform
    {
        AndroidOffical,
        Oppo,
        Vivo,
    }
}
