using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    // The start scene: one button that enters the game.
    public static class StartScene
    {
        public static void Build()
        {
            GameObject canvas = Node("Canvas", null, false);
            var enterGame = Add<EnterGame>(canvas);
            Button("Start", canvas.transform, "开始游戏", enterGame.EnterGameScene);
            canvas.SetActive(true);
        }
    }
}
