/*
 * Declares an empty Panel subclass that adds nothing to Panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class EntertainmentPanel : Panel
    {
    }
}
