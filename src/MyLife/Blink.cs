/*
 * Fades a depth-of-field blur in step with the Blink animator. Each frame, layer 0's normalized
 * time drives _BlurRadius from 0.005 down to 0. Status switches the object on or off, and each
 * enable plays a baby-laugh UI sound.
 */
using UnityEngine;

namespace MyLife
{
    public class Blink : MonoSingleton<Blink>
    {

        public Animator BlinkAnimator;
        public Material DepthOfFieldMaterial;

        private void OnEnable()
        {
            AudioManager.Instance().PlayUISound(AudioEnum.BabyLaugh);
        }

        private void Update()
        {
            AnimatorStateInfo info = BlinkAnimator.GetCurrentAnimatorStateInfo(0);
            StartBlink(info.normalizedTime);
        }

        public void StartBlink(float t)
        {
            // Mathf.Lerp clamps t to 0..1, so after the clip ends the radius stays at 0.
            DepthOfFieldMaterial.SetFloat("_BlurRadius", Mathf.Lerp(0.005f, 0f, t));
        }

        public void Status(int value)
        {
            // Any nonzero value activates the object, which triggers OnEnable again.
            gameObject.SetActive(value != 0);
        }
    }
}
