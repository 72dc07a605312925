using MyLife;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    // The Game scene: the canvas with GameCanvas, built part by part under the inactive root, then linked and activated.
    public static class GameScene
    {
        public static void Build()
        {
            GameObject root = Node("GameCanvas", null, false);
            Add<Canvas>(root);
            Add<UnityEngine.UI.CanvasScaler>(root);
            Add<GameCanvas>(root);
            Transform canvas = root.transform;

            CoreScene.Build(canvas);
            ActivitiesScene.Build(canvas);
            AssetsScene.Build(canvas);
            SettingsScene.Build(canvas);
            RelationsScene.Build(canvas);
            DeathScene.Build(canvas);
            CoreScene.BuildOverlay(canvas);

            CoreScene.Link(canvas);
            SettingsScene.Link(canvas);
            DeathScene.Link(canvas);

            root.SetActive(true);
        }
    }
}
