namespace GarvoBex
{
    /// <summary>
    /// Sent to the SDK by name; None means the Polymer SDK serves the ads instead.
    /// </summary>
    public enum AdsPlatform
    {
        None,
        Oppo,
        Vivo,
    }

    /// <summary>
    /// Sent to the SDK as its integer value.
    /// </summary>
    public enum Layout
    {
        Top,
        Bottom,
    }

    /// <summary>
    /// Sent to the SDK as its integer value.
    /// </summary>
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }
}
