/*
 * Fills a tombstone panel from a TombInfo record and can offer a button that lists the recorded
 * life history. ShowDiedPanel writes portrait, name, age and death time, then a scrolling block of
 * stats and texts, hides the prison line when the term is zero, sets two fill bars, closes the
 * history view and shows the panel. When showHistory is true the history button is wired to
 * ShowHistory, which rebuilds the list from a template Text and scrolls it back to its start.
 */
using System;
using System.Text;
using DG.Tweening;
using Localization;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class DeathPanel : Panel
    {
        public void ShowDiedPanel(TombInfo info, bool showHistory = false)
        {
            var header = transform.Find("Tomb");
            var avatar = header.Find("Image").GetComponent<Image>();
            // If the avatar database is not found, the null-conditional call leaves the sprite
            // null instead of throwing.
            avatar.sprite = MyLife.Singleton<Database>.Instance.GetDatabase<AvatarDatabase>()?.GetSprite(info.DeadImageId);
            header.Find("NameText").GetComponent<Text>().text = info.Name;
            header.Find("AgeText").GetComponent<Text>().text = Utility.Text.Format(L.GetString("年龄：{0}岁"), info.DeadAge);
            header.Find("DiedYearText").GetComponent<Text>().text = info.DeadTime;
            header.Find("Scroll View/Viewport/Content/WorthText").GetComponent<Text>().text = Utility.Text.FormatNumber(L.GetString("资产：¥{0}"), info.Worth);
            header.Find("Scroll View/Viewport/Content/ResidenceText").GetComponent<Text>().text = Utility.Text.Format(L.GetString("户籍：{0}"), info.Residence);
            header.Find("Scroll View/Viewport/Content/CancerText").GetComponent<Text>().text = Utility.Text.Format(L.GetString("职业：{0}"), info.Cancer);
            header.Find("Scroll View/Viewport/Content/EducationText").GetComponent<Text>().text = Utility.Text.Format(L.GetString("教育水平：{0}"), info.Education);
            header.Find("Scroll View/Viewport/Content/LoverText").GetComponent<Text>().text = Utility.Text.Format(L.GetString("爱人数：{0}"), info.Lovers);
            header.Find("Scroll View/Viewport/Content/ChildrensText").GetComponent<Text>().text = Utility.Text.Format(L.GetString("子女数：{0}"), info.Childrens);
            header.Find("Scroll View/Viewport/Content/GrandChildrensText").GetComponent<Text>().text = Utility.Text.Format(L.GetString("孙儿数：{0}"), info.GrandChildrens);
            // A prison term of zero hides the line; any other value, e.g. 5, is formatted into the
            // prison-term template and the line is shown again in case an earlier call hid it.
            if (info.Prisons == 0)
            {
                header.Find("Scroll View/Viewport/Content/PrisonText").gameObject.SetActive(false);
            }
            else
            {
                header.Find("Scroll View/Viewport/Content/PrisonText").gameObject.SetActive(true);
                header.Find("Scroll View/Viewport/Content/PrisonText").GetComponent<Text>().text = Utility.Text.Format(
                L.GetString("曾获刑期：{0}年"), info.Prisons);
            }
            // Unity's Image clamps fillAmount to 0..1, so these amounts act as fractions: 0.25
            // fills a quarter of the bar.
            header.Find("Scroll View/Viewport/Content/Happiness/Frame/Image").GetComponent<Image>().fillAmount = info.HappinessAmount;
            header.Find("Scroll View/Viewport/Content/Karma/Frame/Image").GetComponent<Image>().fillAmount = info.KarmaAmount;
            header.Find("Scroll View/Viewport/Content/FamilyText").GetComponent<Text>().text = info.Family;
            header.Find("Scroll View/Viewport/Content/EvaluateText").GetComponent<Text>().text = info.Evaliate;
            // The history view always starts closed, even if it was left open by an earlier call.
            transform.Find("HistoryRecord").gameObject.SetActive(false);
            var historyButton = header.Find("HistoryButton").GetComponent<Button>();
            // Listeners are replaced only when the button will be shown; when hidden, an old
            // listener may remain but the inactive button cannot be clicked.
            if (showHistory)
            {
                historyButton.onClick.RemoveAllListeners();
                historyButton.onClick.AddListener(() =>
                {
                    ShowHistory(info);
                });
            }
            historyButton.gameObject.SetActive(showHistory);
            ShowPanel();
        }

        /// <summary>
        /// Does nothing if the panel has no "HistoryRecord" child.
        /// </summary>
        public void ShowHistory(TombInfo tombInfo)
        {
            var historyRecord = transform.Find("HistoryRecord");
            if (historyRecord != null)
            {
                historyRecord.gameObject.SetActive(true);

                var sr = historyRecord.transform.Find("Scroll View").GetComponent<ScrollRect>();
                // The template lives under the viewport, not the content, so clearing the content
                // below does not destroy it.
                var text = sr.viewport.Find("Text").GetComponent<Text>();
                foreach (Transform child in sr.content)
                {
                    // Destroy takes effect at the end of the frame, so removing children inside
                    // this foreach does not disturb the iteration.
                    Destroy(child.gameObject);
                }
                foreach (var des in tombInfo.HistoryRecord)
                {
                    var t = Instantiate(text, sr.content);
                    t.text = des;
                    // Clones are activated explicitly, so entries show even when the template
                    // itself is inactive.
                    t.gameObject.SetActive(true);
                }
                // Setting y to 0 drops the previous scroll offset and shows the list from its
                // starting position.
                var position = sr.content.anchoredPosition3D;
                position.y = 0;
                sr.content.anchoredPosition3D = position;
            }
        }
    }
}
