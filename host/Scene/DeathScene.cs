/*
 * Builds the death-time panels. It creates the tombstone list, the leaderboards, the death panel
 * with its tombstone, the history and the new-life canvas. BuildRank makes one inactive page per
 * board, with tab buttons that show a single page and trigger that page's load. Rank receives each
 * page's row template and content, its loading label and the death panel by field name. Link runs
 * after SettingsScene.Build has made SharePanel. It adds a Share button to the death panel and
 * places SharePanel just before it among the canvas children.
 */
using MyLife;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
    // The tombstone, the graveyard, the leaderboards and the new-life canvas shown at death.
    public static class DeathScene
    {
        public static void Build(Transform canvas)
        {
            // The graveyard and the leaderboards open the tombstone, so it lies above them.
            var tombPanel = SceneKit.Panel<TombPanel>("TombPanel", canvas);
            ScrollList(tombPanel, "墓地", out _, "Tomb", false, "Name", "Age", "Time");
            Close(tombPanel);
            var rank = BuildRank(canvas);

            var death = SceneKit.Panel<DeathPanel>("DeathPanel", canvas);
            var tomb = SceneKit.Node("Tomb", death.transform).transform;
            SceneKit.Image("Image", tomb);
            SceneKit.Label("NameText", tomb);
            SceneKit.Label("AgeText", tomb);
            SceneKit.Label("DiedYearText", tomb);
            var content = Scroll(tomb);
            // These eight labels fill the tombstone's scroll content, ahead of the two bars and
            // the family and evaluation texts.
            foreach (var name in new[] { "WorthText", "ResidenceText", "CancerText", "EducationText", "LoverText", "ChildrensText", "GrandChildrensText", "PrisonText" })
            {
                SceneKit.Label(name, content);
            }
            Bar(SceneKit.Node("Happiness", content).transform, "快乐");
            Bar(SceneKit.Node("Karma", content).transform, "善行");
            SceneKit.Label("FamilyText", content);
            SceneKit.Label("EvaluateText", content);
            SceneKit.Button("HistoryButton", tomb, "生平").gameObject.SetActive(false);

            // The history overlay starts inactive, and its Close button deactivates it directly.
            // Its Text template in the viewport is hidden.
            var history = SceneKit.Node("HistoryRecord", death.transform, false);
            Scroll(history.transform, out var historyScroll);
            SceneKit.Label("Text", historyScroll.viewport).gameObject.SetActive(false);
            SceneKit.Button("Close", history.transform, "关闭", () => history.SetActive(false));
            Close(death);

            SceneKit.Set(rank, "DeathPanel", death.gameObject);

            // Status shows this at death (GameCanvas.NewlifeGameObject) and hides it when the new life begins.
            var startLife = SceneKit.Panel<StartLifeCanvas>("StartLifeCanvas", canvas);
            SceneKit.Button("StartSecondLife", startLife.transform, "开始新人生", startLife.StartSecondLife);
        }

        private static Rank BuildRank(Transform canvas)
        {
            var rank = SceneKit.Panel<Rank>("Rank", canvas);
            SceneKit.Label("Title", rank.transform, "排行榜");
            var tabs = SceneKit.Node("Tabs", rank.transform).transform;
            var pages = new[] { "Worth", "Age", "Sweeters", "HookTime" };
            var labels = new[] { "财富榜", "长寿榜", "恋人榜", "一夜情榜" };
            // This array runs parallel to pages and labels: index 1 is "Age", 长寿榜 and GetAgeRank.
            var loads = new UnityEngine.Events.UnityAction[] { rank.GetWorthRank, rank.GetAgeRank, rank.GetSweetersRank, rank.GetHookTimeRank };
            var pageObjects = new GameObject[pages.Length];
            for (int i = 0; i < pages.Length; i++)
            {
                var page = SceneKit.Node(pages[i] + "Rank", rank.transform, false);
                var content = Scroll(page.transform);
                var template = Row(pages[i] + "RankPre", content, false, "Rank", "Name", "Age");
                // For "Worth", Rank receives "WorthRankPre" as the row template and "WorthContent"
                // as the list's Content.
                SceneKit.Set(rank, pages[i] + "RankPre", template);
                SceneKit.Set(rank, pages[i] + "Content", content.gameObject);
                pageObjects[i] = page;
            }
            for (int i = 0; i < pages.Length; i++)
            {
                // Copying i gives each lambda its own index. The tab for "Age" (shown = 1)
                // activates only AgeRank and then calls GetAgeRank.
                int shown = i;
                SceneKit.Button(pages[i], tabs, labels[i], () =>
                {
                    for (int k = 0; k < pageObjects.Length; k++)
                    {
                        pageObjects[k].SetActive(k == shown);
                    }
                    loads[shown]();
                });
            }
            SceneKit.Set(rank, "Loading", SceneKit.Label("Loading", rank.transform, "加载中…").gameObject);
            // The loading label is hidden right after Rank receives it.
            rank.Loading.SetActive(false);
            Close(rank);
            return rank;
        }

        // The tombstone offers sharing; the share panel lies just above it.
        public static void Link(Transform canvas)
        {
            var share = Find<SharePanel>(canvas, "SharePanel");
            var death = canvas.Find("DeathPanel");
            // Inserting at Close's index puts Share just before Close in the death panel.
            SceneKit.Button("Share", death, "分享", share.ShowPanel).transform.SetSiblingIndex(death.Find("Close").GetSiblingIndex());
            // Taking DeathPanel's index places SharePanel immediately before it, and DeathPanel
            // moves one later.
            share.transform.SetSiblingIndex(death.GetSiblingIndex());
        }
    }
}
