using System.Collections;
using GarvoBex;
using UnityEngine;

namespace MyLife
{
    /// <summary>
    /// The loading cover of the game screen. It stays up for the first frame, while GameCanvas
    /// starts the SDKs and the life, then hides itself; the bottom banner waits for it (see
    /// Advertisement's init callback).
    /// </summary>
    public class LoadingPanel : MonoSingleton<LoadingPanel>
    {
        public bool IsLoadingFinish;

        private void Start()
        {
            StartCoroutine(Loading());
        }

        private IEnumerator Loading()
        {
            yield return null;
            IsLoadingFinish = true;
            if (Singleton<Advertisement>.Instance.IsInitSuccess)
            {
                Singleton<Advertisement>.Instance.ShowBanner(Layout.Bottom);
            }
            gameObject.SetActive(false);
        }
    }
}
