/*
 * Builds DOTween animations and UI sounds for dialogs and panels. GetDialogAnim and DialogAnim
 * both put a dialog in its start state, either above its anchor or at zero scale, then tween it to
 * rest. GetDialogAnim returns the tween paused for the caller to play. DialogAnim starts the tween
 * at once and plays a sound matching the type. ShowPanel and HidePanel drive the object's
 * EasyTween component, then give platform feedback and play a sound.
 */
using DG.Tweening;
using UnityEngine;

namespace MyLife
{
    public class Anim
    {
        /// <summary>
        /// The anchored position the drop-in starts from, 900 units above the anchor. The tween
        /// then moves local Y to 0.
        /// </summary>
        static readonly Vector2 DialogStartPos = new Vector2(0, 900f);

        public static Tweener GetDialogAnim(GameObject dialog, AnimType type, float time)
        {
            Tweener result = null;
            switch (type)
            {
                case AnimType.UpDown:
                    // The position is reset before the tween is built, so each call starts from
                    // the same point even if an earlier animation left the dialog elsewhere.
                    dialog.GetComponent<RectTransform>().anchoredPosition = DialogStartPos;
                    result = dialog.GetComponent<RectTransform>().DOLocalMoveY(0, time).SetEase(Ease.InQuad);
                    break;
                case AnimType.Scale:
                    dialog.transform.localScale = Vector3.zero;
                    result = dialog.transform.DOScale(Vector3.one, time);
                    break;
            }
            // Paused so that the caller chooses when the tween runs.
            result.Pause();
            return result;
        }
        /// <summary>
        /// 对话框动画
        /// </summary>
        public static void DialogAnim(GameObject dialog, AnimType type, float time)
        {
            switch (type)
            {
                case AnimType.UpDown://从上掉落
                    dialog.GetComponent<RectTransform>().anchoredPosition = DialogStartPos;
                    dialog.GetComponent<RectTransform>().DOLocalMoveY(0, time).SetEase(Ease.InQuad);

                    MonoSingleton<AudioManager>.Instance().PlayUISound(AudioEnum.对话框从上);
                    break;
                case AnimType.Scale://从中放大
                    dialog.transform.localScale = Vector3.zero;
                    dialog.transform.DOScale(Vector3.one, time);

                    MonoSingleton<AudioManager>.Instance().PlayUISound(AudioEnum.对话框从中缩放);
                    break;
            }
        }
        /// <summary>
        /// 显示面板
        /// </summary>
        public static void ShowPanel(GameObject obj)
        {
            // With the null-conditional call and this check, a null object or one without
            // EasyTween returns early, with no feedback or sound.
            var easyTween = obj?.GetComponent<EasyTween>();
            if (easyTween == null)
                return;
            // This flag is the only difference from HidePanel, which passes true before the same
            // animation call.
            easyTween.ChangeSetState(false);
            easyTween.OpenCloseObjectAnimation();
            Platform.ShowPanelFeedback();
            MonoSingleton<AudioManager>.Instance().PlayUISound(AudioEnum.显示界面);
        }
        /// <summary>
        /// 隐藏面板
        /// </summary>
        public static void HidePanel(GameObject obj)
        {
            var easyTween = obj?.GetComponent<EasyTween>();
            if (easyTween == null)
                return;
            easyTween.ChangeSetState(true);
            easyTween.OpenCloseObjectAnimation();
            Platform.HidePanelFeedback();
            MonoSingleton<AudioManager>.Instance().PlayUISound(AudioEnum.隐藏界面);
        }
    }
}
