using UnityEngine;

namespace MyLife
{
    /// <summary>
    /// Device haptics for taps and panel changes.
    /// </summary>
    public static class Platform
    {
        public static void ButtonFeedback()
        {
            Handheld.Vibrate();
        }

        public static void ShowPanelFeedback()
        {
            Handheld.Vibrate();
        }

        public static void HidePanelFeedback()
        {
            Handheld.Vibrate();
        }
    }
}
