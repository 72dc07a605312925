/*
 * Shows a bar-choice dialog and then the result of the chosen visit. ShowClubDialog offers up to
 * three randomly picked club names from the text database, and each button's listener passes its
 * name to ShowGoToClubResult and closes the choice dialog. The result step hides all panels, shows
 * a random enjoyment value on a slider and always raises an addiction probability. It adds
 * happiness and may fire a "Club" event only when the year data reports the first "GoToClub".
 */
using System.Collections.Generic;
using System.Linq;
using Localization;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    /// <summary>
    /// Plain MonoBehaviour rather than a Panel, so it reaches the shared panel hiding only through
    /// the static Panel.HideAllPanel.
    /// </summary>
    public class ClubPanel : MonoBehaviour
    {
        public void ShowClubDialog()
        {
            GameObject obj = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform t = obj.transform.Find("Dialog");
            t.Find("Header").GetComponent<Text>().text = L.GetString("娱乐");
            t.Find("Title").GetComponent<Text>().text = L.GetString("酒吧");
            Transform c = t.Find("Content");
            Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
            text.text = L.GetString("你想要去哪一个酒吧？");
            var db = Singleton<Database>.Instance.GetDatabase<TextDatabase>();
            if (db != null)
            {
                // Copied into a list so names can be removed as they are picked, which keeps the
                // three offered options distinct.
                List<string> clubs = db.Clubs.ToList();
                
                var optionContainer = t.Find("OptionContainer");
                // Up to three options are offered; with fewer than three clubs the loop makes one
                // button per club and then stops adding.
                for (int i = 0; i < 3; i++)
                {
                    if (clubs.Count > 0)
                    {
                        // Picks a name at the index returned by GetRandom for the current
                        // remaining count.
                        string clubName = clubs[Utility.Random.GetRandom(clubs.Count)];
                        Button button = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                        button.transform.Find("Text").GetComponent<Text>().text = clubName;
                        clubs.Remove(clubName);
                        // The lambda captures this iteration's clubName and the dialog obj, so
                        // each button reports its own club and closes the shared dialog.
                        button.onClick.AddListener(() =>
                        {
                            ShowGoToClubResult(clubName);
                            Destroy(obj);
                        });
                    }
                }
            }
            
            // Runs even when the database is missing, leaving a dialog that has only the prompt
            // and no options.
            MonoSingleton<Dialog>.Instance().AddLast(obj, AnimType.Scale) ;
        }

        public void ShowGoToClubResult(string clubName)
        {
            Panel.HideAllPanel();
            GameObject obj = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform t = obj.transform.Find("Dialog");
            t.Find("Header").GetComponent<Text>().text = L.GetString("娱乐");
            t.Find("Title").GetComponent<Text>().text = L.GetString("前往...");
            Transform c = t.Find("Content");

            Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
            text.text = Utility.Text.Format(L.GetString("你到了{0}酒吧"), clubName);
            
            // Random.value lies in 0..1 and fills the slider directly, so 0.4 shows a 40% bar.
            float enjoyment = Random.value;
            GameObject slider = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, t);
            slider.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = enjoyment;
            slider.transform.Find("Text").GetComponent<Text>().text = L.GetString("愉悦");
            MonoSingleton<Dialog>.Instance().AddLast(obj, AnimType.Scale);
            
            // Applied on every visit, before the first-time check below.
            Singleton<UserInfo>.Instance.IncreaseAddictionProbability(L.GetString("酒瘾"), 1);
            // Example: enjoyment 0.73 gives (int)14.6 = 14 happiness; Real2 under 0.5 then fires a
            // "Club" event about half the time.
            if (Singleton<UserInfo>.Instance.YearData.IsFirstDoSomething("GoToClub"))
            {
                // 快乐属性增加
                Singleton<UserInfo>.Instance.UpdateHappiness((int) (enjoyment * 20));
                
                
                // 出随机事件
                if (MersenneTwister.MT19937.Real2() < 0.5f)
                {
                    MonoSingleton<EventTimeline>.Instance().RandomForEvent("Club");
                }
            }
        }
    }
}
