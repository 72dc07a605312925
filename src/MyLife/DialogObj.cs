/*
 * Holds a dialog GameObject together with its AnimType, both set once by the constructor.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class DialogObj
    {
        public GameObject Dialog;
        public AnimType AnimType;

        public DialogObj(GameObject dialog, AnimType animType)
        {
            Dialog = dialog;
            AnimType = animType;
        }
    }
}
