/*
 * Button handlers for the start-of-life canvas: one starts a new life and shows BlinkCanvas, and
 * the other destroys this canvas's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class StartLifeCanvas : MonoBehaviour
    {
        public void StartSecondLife()
        {
            MonoSingleton<EndMyLife>.Instance().NewLifeStart();
            MonoSingleton<GameCanvas>.Instance().BlinkCanvas.SetActive(true);
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
