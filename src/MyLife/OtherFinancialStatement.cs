namespace MyLife
{
    /// <summary>
    /// Not System.Boolean: True is 0 and False is 1, so default(Bool) is True.
    /// </summary>
    public enum Bool
    {
        True,
        False
    }

    /// <summary>
    /// Haptic strength categories, ordered from notification kinds to impact weights.
    /// </summary>
    public enum UIFeedbackType
    {
        Success, // enjoyable alert (e.g. "Purchase complete!")
        Error, // frustrating alert (e.g. "Something went wrong")
        SelectionChanged, // selecting in a picker, swiping left-right between items
        Light, // minor snapping impact
        Medium, // general UI element movement or snapping
        Heavy, // more significant movement like "slamming" a virtual button
    }

    public enum AnimType
    {
        None,
        UpDown,
        Scale,
    }

    public enum ShowWay
    {
        Dialog,
        HistoryRecord,
    }
}
