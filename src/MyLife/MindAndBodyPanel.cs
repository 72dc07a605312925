/*
 * Builds the mind-and-body activity dialogs (gym, library, yoga, cinema) and applies their results
 * to the player's money, stats and history. ExerciseBody, GoToLibrary and Meditation each
 * instantiate an offer dialog from GameCanvas prefabs, fill its Header, Title and Content, add an
 * accept and a decline option, and pass it to Dialog. Accepting calls the matching GoTo method
 * with the offer's GameObject. That method destroys the offer, hides all panels, charges any fee,
 * raises stats on the first visit recorded by YearData, and may start a random event. A result
 * dialog appears only when no event fired. GoToMovie instead uses Dialog.ShowConfirmDialog and
 * decides its outcome by whether an interstitial ad is ready.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Scripting;

namespace MyLife
{
    /// <summary>
    /// Declares no fields: each activity's price, dialogs and outcome live in locals and closures,
    /// so the offer methods can be called in any order and any number of times.
    /// </summary>
    public class MindAndBodyPanel : Panel
    {
        /// <summary>
        /// Preserve keeps this parameterless constructor from being removed by Unity's managed code
        /// stripping.
        /// </summary>
        [Preserve]
        public MindAndBodyPanel() { }


        /// <summary>
        /// 去健身房健身
        /// </summary>
        public void ExerciseBody()
        {
            // The prefab must contain a child "Dialog" with Header, Title, Content and
            // OptionContainer children; Transform.Find returns null for a missing child, and the
            // chained GetComponent call would then throw.
            GameObject cus = GameObject.Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            Transform dialog = cus.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("锻炼");
            dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("健身房");
            Transform content = dialog.Find("Content");
            Text ticket = GameObject.Instantiate(GameCanvas.Instance().Text, content);
            ticket.text = Localization.L.GetString("去健身房锻炼身体");

            // The fee is both shown and charged from this one local; with 21, the cost line reads
            // the localized prefix followed by 21, and GoToGym deducts 21.
            int price = 21;
            Text cost = GameObject.Instantiate(GameCanvas.Instance().Text, content);  //spawn a Text
            cost.text = Localization.L.GetString("花费：¥") + price;

            Transform oc = dialog.Find("OptionContainer");
            Button opt1 = GameObject.Instantiate(GameCanvas.Instance().Option, oc);
            opt1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("去健身房");
            // The lambda captures price and cus, so the handler charges the same amount that the
            // dialog displays.
            opt1.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                GoToGym(price, cus);
            });

            Button opt2 = GameObject.Instantiate(GameCanvas.Instance().Option, oc);
            opt2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");  //spawn an option
            opt2.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // Declining only destroys the offer; money, stats and history are untouched.
                DestroyCus(cus);
            });
            // Passed to Dialog only after all texts and options are added, so the offer is
            // complete when Dialog receives it.
            Dialog.Instance().AddLast(cus);
        }


        public void GoToGym(int price, GameObject cus)
        {
            // The offer is destroyed and the panels hidden before the money check, so a failed
            // payment also closes the offer and leaves only the notice dialog.
            GameObject.Destroy(cus);
            Panel.HideAllPanel();
            // Money equal to the price is enough: with 21 money the player pays and is left with
            // 0, while 20 shows the notice, charges nothing and writes no history.
            if (UserInfo.Instance.Money < price)
            {
                GameObject cus1 = GameObject.Instantiate(GameCanvas.Instance().CustomDialogTapDestroy, GameCanvas.Instance().DialogContainer);
                Transform dialog1 = cus1.transform.Find("Dialog");

                dialog1.Find("Header").GetComponent<Text>().text = Localization.L.GetString("通知");
                dialog1.Find("Title").GetComponent<Text>().text = Localization.L.GetString("钱不够");

                Transform content1 = dialog1.Find("Content");
                Text notice = GameObject.Instantiate(GameCanvas.Instance().Text, content1);
                notice.text = Localization.L.GetString("你所拥有的钱不足以支付费用");

                Dialog.Instance().AddLast(cus1);
            }
            else
            {
                UserInfo.Instance.UpdateMoney(-price);
                // Stays false on repeat visits, so those always show the plain result dialog.
                bool event_trigger = false;
                // Only a visit that IsFirstDoSomething reports as first for the key "GoToGym"
                // raises health and happiness; later visits still cost the fee and still log
                // history.
                if (UserInfo.Instance.YearData.IsFirstDoSomething("GoToGym"))
                {
                    // The int overload of UnityEngine.Random.Range excludes its maximum, so each
                    // stat gains 2, 3 or 4.
                    UserInfo.Instance.UpdateHealth(UnityEngine.Random.Range(2, 5));
                    UserInfo.Instance.UpdateHappiness(UnityEngine.Random.Range(2, 5));
                    // When RandomForEvent returns true, the result dialog below is skipped.
                    event_trigger = EventTimeline.Instance().RandomForEvent("Gym");
                }
                if (!event_trigger)
                {
                    GameObject cus1 = GameObject.Instantiate(GameCanvas.Instance().CustomDialogTapDestroy, GameCanvas.Instance().DialogContainer);
                    // This value only sets the slider's fill and does not affect stats; for
                    // example, 37 becomes 0.37, filling 37% of the image.
                    int rand = Utility.Random.GetRandom(100);
                    float random = rand / 100.0f;
                    Transform dialog1 = cus1.transform.Find("Dialog");
                    GameObject progress = GameObject.Instantiate(GameCanvas.Instance().EasySlider, dialog1);
                    dialog1.Find("Header").GetComponent<Text>().text = "锻炼";
                    dialog1.Find("Title").GetComponent<Text>().text = Localization.L.GetString("健身房");

                    Transform content1 = dialog1.Find("Content");
                    Text notice = GameObject.Instantiate(GameCanvas.Instance().Text, content1);
                    notice.text = Utility.Text.Format(Localization.L.GetString("你去了健身房"));
                    progress.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = random;
                    progress.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("健身");

                    Dialog.Instance().AddLast(cus1);
                }

                // Appended whether or not an event fired, but only on the paid branch.
                string msg = Localization.L.GetString("我去健身房锻炼了身体");
                HistoryRecord.Instance().Append(msg);
                
            }
        }

        /// <summary>
        /// Shared by every decline option; it removes the offer dialog and nothing else.
        /// </summary>
        void DestroyCus(GameObject cus)
        {
            GameObject.Destroy(cus);
        }
        /// <summary>
        /// 去学习
        /// </summary>
        public void GoToLibrary()
        {
            // Same layout as ExerciseBody but without a price line, because the library is free
            // and GoToLib has no money check.
            GameObject cus = GameObject.Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            Transform dialog = cus.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("学习");
            dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("图书馆");
            Transform content = dialog.Find("Content");
            Text ticket = GameObject.Instantiate(GameCanvas.Instance().Text, content);
            ticket.text = Localization.L.GetString("去图书馆看书学习");

            Transform oc = dialog.Find("OptionContainer");
            Button opt1 = GameObject.Instantiate(GameCanvas.Instance().Option, oc);
            opt1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("去图书馆");
            opt1.GetComponent<Button>().onClick.AddListener(() => { });
            opt1.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // The offer object is passed in so GoToLib can destroy it before showing the
                // result.
                GoToLib(cus);
            });
            Button opt2 = GameObject.Instantiate(GameCanvas.Instance().Option, oc);
            opt2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");  //spawn an option
            opt2.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                DestroyCus(cus);
            });
            Dialog.Instance().AddLast(cus);
        }
        public void GoToLib(GameObject cus)
        {
            GameObject.Destroy(cus);
            Panel.HideAllPanel();
            bool event_trigger = false;
            // The first visit under the key "GoToLib" raises IQ by 2 to 4 and may fire a "Library"
            // event; repeat visits only show the dialog and log history.
            if (UserInfo.Instance.YearData.IsFirstDoSomething("GoToLib"))
            {
                UserInfo.Instance.UpdateIQ(UnityEngine.Random.Range(2, 5));
                event_trigger = EventTimeline.Instance().RandomForEvent("Library");
            }
            if (!event_trigger)
            {
                GameObject cus1 = GameObject.Instantiate(GameCanvas.Instance().CustomDialogTapDestroy, GameCanvas.Instance().DialogContainer);

                Transform dialog1 = cus1.transform.Find("Dialog");
                
                dialog1.Find("Header").GetComponent<Text>().text = "学习";
                dialog1.Find("Title").GetComponent<Text>().text = Localization.L.GetString("图书馆");

                Transform content1 = dialog1.Find("Content");
                Text notice = GameObject.Instantiate(GameCanvas.Instance().Text, content1);
                notice.text = Localization.L.GetString("你去了图书馆");
                Dialog.Instance().AddLast(cus1);
            }

            // Logged on every accepted visit, including repeat visits and visits that fired an
            // event.
            string msg = Localization.L.GetString("我去图书馆学到了新的知识");
            HistoryRecord.Instance().Append(msg);
        }

        public void Meditation()
        {
            GameObject cus = GameObject.Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            Transform dialog = cus.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("锻炼");
            dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("瑜伽馆");
            Transform content = dialog.Find("Content");

            Text ticket = GameObject.Instantiate(GameCanvas.Instance().Text, content);
            ticket.text = Localization.L.GetString("今天瑜伽馆锻炼身体");
            Text ticket1 = GameObject.Instantiate(GameCanvas.Instance().Text, content);
            // The shown amount is part of this localized text and is separate from the 100 checked
            // and deducted in GoToMeditation, so changing the yoga price means changing both.
            ticket1.text = Localization.L.GetString("花费：¥100");

            Transform oc = dialog.Find("OptionContainer");
            Button opt1 = GameObject.Instantiate(GameCanvas.Instance().Option, oc);
            opt1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("练习瑜伽");
            opt1.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                GoToMeditation(cus);
            });
            Button opt2 = GameObject.Instantiate(GameCanvas.Instance().Option, oc);
            opt2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");  //spawn an option
            opt2.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                DestroyCus(cus);
            });
            Dialog.Instance().AddLast(cus);
        }

        public void GoToMeditation(GameObject cus)
        {
            GameObject.Destroy(cus);
            Panel.HideAllPanel();
            // With 100 or more the player pays; 99 shows the notice, charges nothing and writes no
            // history.
            if (UserInfo.Instance.Money < 100)
            {
                GameObject cus1 = GameObject.Instantiate(GameCanvas.Instance().CustomDialogTapDestroy, GameCanvas.Instance().DialogContainer);

                Transform dialog1 = cus1.transform.Find("Dialog");

                dialog1.Find("Header").GetComponent<Text>().text = Localization.L.GetString("瑜伽");
                dialog1.Find("Title").GetComponent<Text>().text = Localization.L.GetString("钱不够");

                Transform content1 = dialog1.Find("Content");
                Text notice = GameObject.Instantiate(GameCanvas.Instance().Text, content1);
                notice.text = Localization.L.GetString("你所拥有的钱不足以支付费用");
                Dialog.Instance().AddLast(cus1);
            }
            else
            {
                UserInfo.Instance.UpdateMoney(-100);
                bool event_trigger = false;
                // The key "GoToYogaGym" is separate from "GoToGym", so gym and yoga each grant
                // their first-visit bonus on their own; yoga raises only health, by 2 to 4.
                if (UserInfo.Instance.YearData.IsFirstDoSomething("GoToYogaGym"))
                {
                    UserInfo.Instance.UpdateHealth(UnityEngine.Random.Range(2, 5));
                    event_trigger = EventTimeline.Instance().RandomForEvent("YogaGym");
                }
                if (!event_trigger)
                {
                    GameObject cus1 = GameObject.Instantiate(GameCanvas.Instance().CustomDialogTapDestroy, GameCanvas.Instance().DialogContainer);

                    Transform dialog1 = cus1.transform.Find("Dialog");

                    dialog1.Find("Header").GetComponent<Text>().text = Localization.L.GetString("瑜伽");
                    dialog1.Find("Title").GetComponent<Text>().text = Localization.L.GetString("健身");

                    Transform content1 = dialog1.Find("Content");
                    Text notice = GameObject.Instantiate(GameCanvas.Instance().Text, content1);
                    notice.text = Localization.L.GetString("你练习了瑜伽");
                    Dialog.Instance().AddLast(cus1);
                }
                
                // Appended whether or not a "YogaGym" event fired, but only after payment.
                string msg = Localization.L.GetString("我练习了瑜伽，精神更加放松了");
                HistoryRecord.Instance().Append(msg);
            }
        }

        public void GoToMovie()
        {
            // The title index comes from Utility.Random.GetRandom(movies.Count), so this list must
            // hold at least one title.
            List<string> movies = Database.Instance.GetDatabase<TextDatabase>().Movies;

            // The movie title is picked once, when the offer is built; the delegate passed here
            // builds the result dialog, and nothing in this method runs on decline.
            Dialog.Instance().ShowConfirmDialog(Localization.L.GetString("电影院"), Utility.Text.Format(Localization.L.GetString("最近有部叫{0}的电影正在热映，要不要去看看呢"), movies[Utility.Random.GetRandom(movies.Count)]), delegate
            {
                // The result uses the CustomDialogTapDestroy prefab directly; there is no separate
                // offer object to destroy, since ShowConfirmDialog built the offer.
                GameObject cus = GameObject.Instantiate(GameCanvas.Instance().CustomDialogTapDestroy, GameCanvas.Instance().DialogContainer);

                Transform dialog = cus.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = "娱乐";
                dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("电影院");

                Transform content = dialog.Find("Content");
                Text notice = GameObject.Instantiate(GameCanvas.Instance().Text, content);
                // The outcome depends on ad readiness, not on money, and nothing is charged. When
                // an ad is ready, it is shown, and the first "WatchMovie" of the year adds 15 to
                // 29 happiness. Otherwise the player sees the no-ticket text and no stat changes.
                if (Advertisement.Instance.isInterstitialReady())
                {
                    Advertisement.Instance.ShowInterstitial();
                    if (UserInfo.Instance.YearData.IsFirstDoSomething("WatchMovie"))
                    {
                        UserInfo.Instance.UpdateHappiness(UnityEngine.Random.Range(15, 30));
                    }
                    notice.text = Localization.L.GetString("电影真好看啊");
                }
                else
                {
                    notice.text = Localization.L.GetString("啊，没买到电影票，真可惜");
                }


                // Unlike the other activities, the cinema writes no history entry.
                Dialog.Instance().AddLast(cus);
            }, null, Localization.L.GetString("去看看"), "我再想想");
        }
    }
}
