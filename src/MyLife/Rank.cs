/*
 * Fetches four leaderboards from a rank server and fills a scroll list with one row per entry, and
 * opens a tombstone detail panel when a row is clicked. Each public Get...Rank method checks the
 * user's rank permission flag and either starts a fetch coroutine or shows an apology dialog. Each
 * coroutine clears its list, shows the Loading overlay while the request runs, and builds rows
 * from parallel arrays in the JSON reply. A row click passes that entry's name to ShowTombinfo,
 * which posts it to the server and fills DeathPanel from the reply. The panel's history button
 * then lists that record's history lines.
 */
using LitJson;
using Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class Rank : Panel
    {
        /// <summary>
        /// Base address that each request appends its endpoint path to, such as "/GetWorthRank". It
        /// is static, so all instances share it.
        /// </summary>
        public static string Domain = "http://rank-server.example:4399";
        /// <summary>
        /// Each ...RankPre template is cloned into its matching ...Content parent. The template
        /// needs Rank, Name and Age child Texts and an Image and a Button on its root, because the
        /// coroutines look these up by name.
        /// </summary>
        public GameObject AgeRankPre; 
        /// <summary>
        /// Tombstone view filled by ShowInfo. Its children are found by path strings, so renaming
        /// them in the hierarchy breaks those lookups.
        /// </summary>
        public GameObject DeathPanel;
        public GameObject AgeContent;
        public GameObject WorthRankPre;
        public GameObject WorthContent;
        public GameObject SweetersRankPre;
        public GameObject SweetersContent;
        public GameObject HookTimeRankPre;
        public GameObject HookTimeContent;
        /// <summary>
        /// Overlay that is shown when a leaderboard request starts and hidden when the coroutine
        /// ends, whether the request failed or succeeded.
        /// </summary>
        public GameObject Loading;

        /// <summary>
        /// Builds an apology dialog from the canvas's tap-to-destroy dialog prefab. It fills Header
        /// and Title, adds a body Text under Content, and queues the dialog with a scale animation.
        /// Every Get...Rank method falls back to this when the user may not see ranks.
        /// </summary>
        public void CanNotSeeRank()
        {
            GameObject dialog = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform trans = dialog.transform.Find("Dialog");
            trans.Find("Header").GetComponent<Text>().text = L.GetString("排行榜");
            trans.Find("Title").GetComponent<Text>().text = L.GetString("抱歉");
            Transform content = trans.Find("Content");
            Text desp =  Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            desp.text = L.GetString("当前版本无法获取排行榜数据，请更新后查看，谢谢");
            MonoSingleton<Dialog>.Instance().AddLast(dialog, AnimType.Scale);
        }

        /// <summary>
        /// Button handler for the worth leaderboard. The fetch runs only when the user's
        /// isCanSeeRank flag is set.
        /// </summary>
        public void GetWorthRank()
        {
            if (Singleton<UserInfo>.Instance.isCanSeeRank)
            {
                StartCoroutine(GetWorth());
            }
            else
            {
                CanNotSeeRank();
            }
        }

        IEnumerator GetWorth()
        {
            // Children whose names lack "Clone" (the template) are hidden, and rows cloned earlier
            // (Instantiate appends "(Clone)") are destroyed. Destroy takes effect at the end of
            // the frame, so childCount and the indices stay stable during the loop. For example, a
            // template plus three old rows leaves the template hidden and all three rows removed.
            for (int i = 0; i < WorthContent.transform.childCount; i++)
            {
                GameObject gO = WorthContent.transform.GetChild(i).gameObject;
                if (!gO.name.Contains("Clone"))
                {
                    gO.SetActive(false);
                }
                else
                {
                    Destroy(gO);
                }
            }
            string url = Domain + "/GetWorthRank";
            WWW www = new WWW(url);
            // Loading is turned on before the yield, so it stays visible for the whole request.
            Loading.SetActive(true);
            yield return www;
            // A transport error logs the error, shows a localized error dialog and builds no rows.
            // Loading is still hidden at the end of the coroutine.
            if (www.error != null)
            {
                Debug.Log("error is :" + www.error);
                MonoSingleton<Dialog>.Instance().ShowResultDialog(L.GetString("错误"), L.GetString("服务器无响应，请稍后重试"), Display.AddLast);
            }
            else
            {
                if (www.isDone)
                {
                    SCWorthRankInfo rankInfo = JsonMapper.ToObject(www.text, typeof(SCWorthRankInfo)) as SCWorthRankInfo;
                    if (rankInfo == null)
                    {
                        Debug.Log("dddddddd");
                    }
                    else
                    {
                        // Name, Worth and ID are parallel arrays indexed by i. The rank shown is i
                        // + 1, so the server's order decides placement: the third element shows
                        // "3".
                        for (int i = 0; i < rankInfo.Name.Length; i++)
                        {
                            GameObject go = Instantiate(WorthRankPre.gameObject, WorthContent.transform);
                            go.SetActive(true);
                            go.transform.Find("Rank").GetComponent<Text>().text = (i + 1).ToString();
                            go.transform.Find("Name").GetComponent<Text>().text = rankInfo.Name[i];
                            // Worth arrives as text and is parsed with long.Parse, formatted by
                            // FormatNumber and prefixed with a yen sign. It goes into the
                            // template's "Age" slot, which every list uses for its value column.
                            go.transform.Find("Age").GetComponent<Text>().text = "¥"+ Utility.Text.FormatNumber(long.Parse(rankInfo.Worth[i]));
                            // The player's own entry is found by comparing PlayerId as text with
                            // the row's ID and is tinted cyan. Every other row is set to opaque
                            // white.
                            if(Singleton<PlayerGuid>.Instance.PlayerId.ToString() == rankInfo.ID[i])
                            {
                                go.GetComponent<Image>().color = new Color32(107, 250, 249, 255);
                            }
                            else
                            {
                                go.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                            }
                            // The name is copied into a local declared inside the loop so that
                            // each click handler captures its own row's name. Capturing i instead
                            // would read i after the loop has ended, when it equals the array
                            // length.
                            string name = rankInfo.Name[i];
                            go.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                ShowTombinfo(name);
                            });
                        }
                    }
                }
            }
            Loading.SetActive(false);
        }

        /// <summary>
        /// Button handler for the age leaderboard. It follows the same permission check as
        /// GetWorthRank.
        /// </summary>
        public void GetAgeRank()
        {
            if (Singleton<UserInfo>.Instance.isCanSeeRank)
            {
                StartCoroutine(GetAge());
            }
            else
            {
                CanNotSeeRank();
            }
        }

        IEnumerator GetAge()
        {
            // Clears the previous age rows and hides the template, using the same rule as the
            // worth list.
            for (int i = 0; i < AgeContent.transform.childCount; i++)
            {
                GameObject gO = AgeContent.transform.GetChild(i).gameObject;
                if (!gO.name.Contains("Clone"))
                {
                    gO.SetActive(false);
                }
                else
                {
                    Destroy(gO);
                }
            }
            string url = Domain + "/GetAgeRank";
            WWW www = new WWW(url);
            Loading.SetActive(true);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("error is :" + www.error);
                MonoSingleton<Dialog>.Instance().ShowResultDialog(L.GetString("错误"), L.GetString("服务器无响应，请稍后重试"), Display.AddLast);
            }
            else
            {
                if (www.isDone)
                {
                    // The reply maps to SCAgeRankInfo with parallel Name, DeadAge and ID arrays.
                    // Row count follows Name.Length.
                    SCAgeRankInfo rankInfo = JsonMapper.ToObject(www.text, typeof(SCAgeRankInfo)) as SCAgeRankInfo;
                    if (rankInfo == null)
                    {
                        Debug.Log("dddddddd");
                    }
                    else
                    {
                        for (int i = 0; i < rankInfo.Name.Length; i++)
                        {
                            GameObject go = Instantiate(AgeRankPre.gameObject, AgeContent.transform);
                            go.SetActive(true);
                            go.transform.Find("Rank").GetComponent<Text>().text = (i + 1).ToString();
                            go.transform.Find("Name").GetComponent<Text>().text = rankInfo.Name[i];
                            // DeadAge is shown exactly as received, with no parsing or formatting.
                            go.transform.Find("Age").GetComponent<Text>().text = rankInfo.DeadAge[i];
                            if (Singleton<PlayerGuid>.Instance.PlayerId.ToString() == rankInfo.ID[i])
                            {
                                go.GetComponent<Image>().color = new Color32(107, 250, 249, 255);
                            }
                            else
                            {
                                go.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                            }
                            string name = rankInfo.Name[i];
                            go.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                ShowTombinfo(name);
                            });
                        }
                    }
                }

            }
            Loading.SetActive(false);
        }

        /// <summary>
        /// Button handler for the Sweeters leaderboard, with the same permission check.
        /// </summary>
        public void GetSweetersRank()
        {
            if (Singleton<UserInfo>.Instance.isCanSeeRank)
            {
                StartCoroutine(GetSweeters());
            }
            else
            {
                CanNotSeeRank();
            }
        }
        IEnumerator GetSweeters()
        {
            // Clears the previous Sweeters rows and hides the template before the request.
            for (int i = 0; i < SweetersContent.transform.childCount; i++)
            {
                GameObject gO = SweetersContent.transform.GetChild(i).gameObject;
                if (!gO.name.Contains("Clone"))
                {
                    gO.SetActive(false);
                }
                else
                {
                    Destroy(gO);
                }
            }
            // Sweeters data comes from the "/GetSweeters" endpoint on the shared Domain.
            string url = Domain + "/GetSweeters";
            WWW www = new WWW(url);
            Loading.SetActive(true);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("error is :" + www.error);
                MonoSingleton<Dialog>.Instance().ShowResultDialog(L.GetString("错误"), L.GetString("服务器无响应，请稍后重试"), Display.AddLast);
            }
            else
            {
                if (www.isDone)
                {
                    SCSweetersRankInfo rankInfo = JsonMapper.ToObject(www.text, typeof(SCSweetersRankInfo)) as SCSweetersRankInfo;
                    if (rankInfo == null)
                    {
                        Debug.Log("dddddddd");
                    }
                    else
                    {
                        for (int i = 0; i < rankInfo.Name.Length; i++)
                        {
                            GameObject go = Instantiate(SweetersRankPre.gameObject, SweetersContent.transform);
                            go.SetActive(true);
                            go.transform.Find("Rank").GetComponent<Text>().text = (i + 1).ToString();
                            go.transform.Find("Name").GetComponent<Text>().text = rankInfo.Name[i];
                            // The Sweeters value is shown as received text in the template's Age
                            // slot.
                            go.transform.Find("Age").GetComponent<Text>().text = rankInfo.Sweeters[i];
                            if (Singleton<PlayerGuid>.Instance.PlayerId.ToString() == rankInfo.ID[i])
                            {
                                go.GetComponent<Image>().color = new Color32(107, 250, 249, 255);
                            }
                            else
                            {
                                go.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                            }
                            string name = rankInfo.Name[i];
                            go.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                ShowTombinfo(name);
                            });
                        }
                    }
                }

            }
            Loading.SetActive(false);
        }

        /// <summary>
        /// Button handler for the HookTime leaderboard, with the same permission check.
        /// </summary>
        public void GetHookTimeRank()
        {
            if (Singleton<UserInfo>.Instance.isCanSeeRank)
            {
                StartCoroutine(GetHookTime());
            }
            else
            {
                CanNotSeeRank();
            }
        }

        IEnumerator GetHookTime()
        {
            // Clears the previous HookTime rows and hides the template before the request.
            for (int i = 0; i < HookTimeContent.transform.childCount; i++)
            {
                GameObject gO = HookTimeContent.transform.GetChild(i).gameObject;
                if (!gO.name.Contains("Clone"))
                {
                    gO.SetActive(false);
                }
                else
                {
                    Destroy(gO);
                }
            }
            string url = Domain + "/GetHookTime";
            WWW www = new WWW(url);
            Loading.SetActive(true);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("error is :" + www.error);
                MonoSingleton<Dialog>.Instance().ShowResultDialog(L.GetString("错误"), L.GetString("服务器无响应，请稍后重试"), Display.AddLast);
            }
            else
            {
                if (www.isDone)
                {
                    SCHookRankInfo rankInfo = JsonMapper.ToObject(www.text, typeof(SCHookRankInfo)) as SCHookRankInfo;
                    if (rankInfo == null)
                    {
                        Debug.Log("dddddddd");
                    }
                    else
                    {
                        for (int i = 0; i < rankInfo.Name.Length; i++)
                        {
                            GameObject go = Instantiate(HookTimeRankPre.gameObject, HookTimeContent.transform);
                            go.SetActive(true);
                            go.transform.Find("Rank").GetComponent<Text>().text = (i + 1).ToString();
                            go.transform.Find("Name").GetComponent<Text>().text = rankInfo.Name[i];
                            // HookTime is shown as received text in the Age slot, without parsing.
                            go.transform.Find("Age").GetComponent<Text>().text = rankInfo.HookTime[i];
                            if (Singleton<PlayerGuid>.Instance.PlayerId.ToString() == rankInfo.ID[i])
                            {
                                go.GetComponent<Image>().color = new Color32(107, 250, 249, 255);
                            }
                            else
                            {
                                go.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                            }
                            string name = rankInfo.Name[i];
                            go.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                ShowTombinfo(name);
                            });
                        }
                    }
                }

            }
            Loading.SetActive(false);

        }

        /// <summary>
        /// Posts the save name as form field "Name" to "/GetInfo" and reads the reply into AllInfo.
        /// It copies the fields into a new AllInfo and fills DeathPanel from that copy. Numeric
        /// fields arrive as strings and are parsed here, so a non-numeric DeadImageId, Worth or
        /// Prisons throws and stops the coroutine partway through filling.
        /// </summary>
        IEnumerator ShowInfo(string savename)
        {
            WWWForm wwwF = new WWWForm();
            wwwF.AddField("Name", savename);
            WWW www = new WWW(Domain + "/GetInfo", wwwF);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("error:" + www.error);
                MonoSingleton<Dialog>.Instance().ShowResultDialog(L.GetString("错误"), L.GetString("服务器无响应，请稍后重试"), Display.AddLast);
                // yield break ends the coroutine on a transport error, so the tombstone panel is
                // neither opened nor changed.
                yield break;
            }
            else
            {
                if (!www.isDone)
                {
                    Debug.Log("未发送完成");
                }
            }
            AllInfo recordsRet = JsonMapper.ToObject(www.text, typeof(AllInfo)) as AllInfo;
            AllInfo info = new AllInfo();
            info.DeadImageId = recordsRet.DeadImageId;
            info.Name = recordsRet.Name;
            info.ID = recordsRet.ID;
            info.DeadAge = recordsRet.DeadAge;
            info.DeadTime = recordsRet.DeadTime;
            info.Worth = recordsRet.Worth;
            info.Cancer = recordsRet.Cancer;
            info.Education = recordsRet.Education;
            info.Residence = recordsRet.Residence;
            info.Lovers = recordsRet.Lovers;
            info.Childrens = recordsRet.Childrens;
            info.GrandChildrens = recordsRet.GrandChildrens;
            info.Prisons = recordsRet.Prisons;
            info.HappinessAmount = recordsRet.HappinessAmount;
            info.KarmaAmount = recordsRet.KarmaAmount;
            info.Family = recordsRet.Family;
            info.Evaliate = recordsRet.Evaliate;
            info.Sweeters = recordsRet.Sweeters;
            info.HookTime = recordsRet.HookTime;
            info.SaveName= recordsRet.SaveName;
            info.HistoryRecord = recordsRet.HistoryRecord;
            // The history is one string split on '?'. For example, "a?b?c" gives three lines, and
            // "a??b" gives an empty middle line. The resulting list is captured by the history
            // button's listener.
            List<string> history = new List<string>(info.HistoryRecord.Split(new char[] { '?' }));
            // Shows the canvas's death panel first; the fields below are then written through this
            // component's DeathPanel reference.
            MonoSingleton<GameCanvas>.Instance().DeathPanel.ShowPanel();
            // The avatar sprite is looked up by the parsed DeadImageId. If the avatar database is
            // missing, ?. yields a null sprite.
            DeathPanel.transform.Find("Tomb/Image").GetComponent<Image>().sprite = Singleton<Database>.Instance.GetDatabase<AvatarDatabase>()?.GetSprite(int.Parse(info.DeadImageId));
            DeathPanel.transform.Find("Tomb/NameText").GetComponent<Text>().text = info.Name;
            DeathPanel.transform.Find("Tomb/AgeText").GetComponent<Text>().text = Utility.Text.Format(L.GetString("年龄：{0}岁"), info.DeadAge);
            DeathPanel.transform.Find("Tomb/DiedYearText").GetComponent<Text>().text = info.DeadTime;
            // Worth is parsed to a long and placed into the localized template through
            // FormatNumber.
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/WorthText").GetComponent<Text>().text = Utility.Text.FormatNumber(L.GetString("财产：¥{0}"), long.Parse(info.Worth));
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/ResidenceText").GetComponent<Text>().text = L.GetString("户籍：") + info.Residence;
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/CancerText").GetComponent<Text>().text = L.GetString("职业：") + info.Cancer;
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/EducationText").GetComponent<Text>().text = L.GetString("教育水平：") + info.Education;
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/LoverText").GetComponent<Text>().text = L.GetString("爱人数：")+info.Lovers;
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/ChildrensText").GetComponent<Text>().text = L.GetString("子女数：")+info.Childrens;
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/GrandChildrensText").GetComponent<Text>().text = L.GetString("孙儿数：")+info.GrandChildrens;
            // The prison line is hidden when the count parses to 0. Otherwise it is shown with the
            // number of years filled into its template.
            if (int.Parse(info.Prisons) == 0)
            {
                DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/PrisonText").gameObject.SetActive(false);
            }
            else
            {
                DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/PrisonText").gameObject.SetActive(true);
                DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/PrisonText").GetComponent<Text>().text = Utility.Text.Format(L.GetString("曾获刑期：{0}年"), info.Prisons);
            }
            // Happiness and karma become the fill amounts of their bars. Unity clamps fillAmount
            // to the range 0 to 1.
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/Happiness/Frame/Image").GetComponent<Image>().fillAmount = Convert.ToSingle(info.HappinessAmount);
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/Karma/Frame/Image").GetComponent<Image>().fillAmount = Convert.ToSingle(info.KarmaAmount);
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/FamilyText").GetComponent<Text>().text = info.Family;
            DeathPanel.transform.Find("Tomb/Scroll View/Viewport/Content/EvaluateText").GetComponent<Text>().text =info.Evaliate;
            DeathPanel.transform.Find("Tomb/HistoryButton").gameObject.SetActive(true);
            // Only the tombstone opened last answers the history button.
            DeathPanel.transform.Find("Tomb/HistoryButton").GetComponent<Button>().onClick.RemoveAllListeners();
            DeathPanel.transform.Find("Tomb/HistoryButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                ShowHistory(history);
            });
        }

        /// <summary>
        /// Click target for every leaderboard row. It runs the detail fetch as a coroutine on this
        /// component.
        /// </summary>
        public void ShowTombinfo(string savename)
        {
            StartCoroutine(ShowInfo(savename));
        }

        /// <summary>
        /// Finds the HistoryRecord child under DeathPanel and does nothing if it is absent. The
        /// template Text sits in the viewport, outside content, so clearing content does not
        /// destroy it. One active clone is then added per record, in list order.
        /// </summary>
        public void ShowHistory(List<string> records)
        {
            Transform history = DeathPanel.transform.Find("HistoryRecord");
            if (history != null)
            {
                history.gameObject.SetActive(true);
                ScrollRect scroll = history.transform.Find("Scroll View").GetComponent<ScrollRect>();
                Text templateText = scroll.viewport.Find("Text").GetComponent<Text>();
                // Destroy is deferred to the end of the frame, so enumerating content while
                // destroying its children does not skip items.
                foreach (Transform item in scroll.content)
                {
                    Destroy(item.gameObject);
                }
                foreach (var item in records)
                {
                    Text rowText = Instantiate(templateText, scroll.content);
                    rowText.text = item;
                    rowText.gameObject.SetActive(true);
                }
            }
        }

        public override void HidePanel()
        {
            // Besides the base hide, also turns off the Loading overlay so it is not visible when
            // the panel is shown again.
            base.HidePanel();
            Loading.SetActive(false);
        }
    }

    /// <summary>
    /// Typed tombstone record whose numeric fields hold ints, longs and floats, unlike the string
    /// fields parsed in ShowInfo. The constructor starts HistoryRecord as an empty list, so callers
    /// can add entries without a null check.
    /// </summary>
    public class TombInfo
    {
        public string SaveName;
        public string Name;
        public string ID;
        public int DeadAge;
        public string DeadTime;
        public long Worth;
        public string Residence;
        public string Cancer;
        public string Education;
        public int Lovers;
        public int Childrens;
        public int GrandChildrens;
        public int Prisons;
        public float HappinessAmount;
        public float KarmaAmount;
        public string Family;
        public string Evaliate;
        public int Sweeters;
        public int HookTime;
        public string HistoryRecords;
        public int DeadImageId;//头像id
        public List<string> HistoryRecord;
        public TombInfo()
        {
            HistoryRecord = new List<string>();
        }

    }
}
