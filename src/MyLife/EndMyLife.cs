/*
 * Runs the end of a life and the start of the next one, and limits the reward video to one showing
 * per two minutes. EndLife asks the player to confirm before calling Dead on the current player.
 * NewLifeStart may show the reward video, then rebuilds the player through UserInfo. Update shares
 * the m_CanSeeVideo flag with NewLifeStart and uses it as the cooldown timer.
 */
using Localization;

using UnityEngine;

using UnityEngine.UI;

using GarvoBex;
using Object = UnityEngine.Object;

namespace MyLife
{
    public class EndMyLife : MonoSingleton<EndMyLife>
    {
        /// <summary>
        /// Seconds counted since the reward video was last shown. It only grows while m_CanSeeVideo
        /// is false.
        /// </summary>
        private float m_TimeSinceLastSawVideo = 0;
        private bool m_CanSeeVideo = true;
        private void Update()
        {
            // Unscaled time keeps the cooldown running even when Time.timeScale is 0. Once more
            // than 120 seconds have passed, the timer resets and the video is allowed again.
            if (!m_CanSeeVideo)
            {
                this.m_TimeSinceLastSawVideo += Time.unscaledDeltaTime;
                if (this.m_TimeSinceLastSawVideo>2*60)
                {
                    m_TimeSinceLastSawVideo = 0f;
                    m_CanSeeVideo = true;
                }
            }
        }

        public void EndLife()
        {
            
            // The prefab must contain children named Dialog, Header, Title, Content and
            // OptionContainer, and each Option must contain a child named Text. If a name is
            // missing, Find returns null and the following GetComponent call throws.
            GameObject customBg =
                Object.Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("你确定吗？");
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("结束这一生");
            Transform contentTrans = dialog.Find("Content");
            Text content = Object.Instantiate(GameCanvas.Instance().Text, contentTrans);
            content.text = L.GetString("你不再眷恋这个世界了吗？");
            Transform optionContainer = dialog.Find("OptionContainer");
            var option1 = Object.Instantiate(GameCanvas.Instance().Option, optionContainer);
            option1.transform.Find("Text").GetComponent<Text>().text = L.GetString("结束这一生");
            var option2 = Object.Instantiate(GameCanvas.Instance().Option, optionContainer);
            option2.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            // Confirming hides the activities panel and removes this dialog before Dead runs, so
            // whatever Dead shows is not covered by them.
            option1.GetComponent<Button>().onClick.AddListener(() =>
            {
                GameCanvas.Instance().Activities.HidePanel();
                Object.Destroy(customBg);
                Singleton<UserInfo>.Instance.Me.Dead(L.GetString("自杀"));
            });
            option2.GetComponent<Button>().onClick.AddListener(() =>
            {
                Object.Destroy(customBg);
            });
            // Both listeners are attached before the dialog is handed to the queue, so it is fully
            // set up by the time it appears.
            Dialog.Instance().AddLast(customBg,AnimType.Scale);
        }

        public void NewLifeStart()
        {
            // Example: at RebornCount 4 the first call shows the video and clears the flag. A
            // second call within 120 seconds skips the video until Update sets the flag again.
            if (Singleton<PlayerGuid>.Instance.RebornCount>3 && m_CanSeeVideo)
            {
                Singleton<Advertisement>.Instance.ShowRewardVideo();
                m_CanSeeVideo = false;
            }
            Singleton<Advertisement>.Instance.ShowBanner(Layout.Bottom);
            AudioManager.Instance().PlayUISound(AudioEnum.Special);
            AudioManager.Instance().PlayUISound(AudioEnum.下一年);
            // EndLife must run before NewLife, and UpdateAllProperty must run after it, so the
            // display reflects the new player.
            Singleton<UserInfo>.Instance.EndLife();
            PlayerInfo.Instance().Education.gameObject.SetActive(false);
            Singleton<UserInfo>.Instance.NewLife();
            Singleton<UserInfo>.Instance.UpdateAllProperty();
            Singleton<UserInfo>.Instance.LastJobMoney = 0;
        }
    }
}
