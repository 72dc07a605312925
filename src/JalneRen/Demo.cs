using UnityEngine;
using JalneRen;

namespace JalneRen
{
    /// <summary>
    /// Test harness with a single exit button for the market SDK.
    /// </summary>
    public class Demo : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        void OnGUI()
        {

            if (GUI.Button(new Rect(320, 100, 320, 100), "退出游戏"))
            {
                // Instance creates the manager on first use, so Exit can be called without Init.
                JalneRenManager.Instance.Exit();
            }
        }
    }
}
