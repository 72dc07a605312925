/*
 * Queues and builds the game's modal dialogs. Each Show method instantiates a prefab under the
 * canvas dialog container and fills in its header, title, content and buttons. It then either
 * appends the dialog to List so it is shown later, or activates and animates it at once. Every
 * frame, Update drops the head entry once its GameObject has been destroyed, which the button
 * handlers do, and GetFirst activates the new head, so queued dialogs appear one at a time in list
 * order. A player's death runs GenerateTombInfo, the status change and save, the died panel, then
 * PostSave, which asks for a save name and uploads the tomb record through the PostInfo coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;

namespace MyLife
{
    public class Dialog : MonoSingleton<Dialog>
    {
        /// <summary>
        /// The entry currently shown from the head of List. It is null until GetFirst first runs,
        /// and Update resets it to null when the head is removed so that the next entry gets shown.
        /// </summary>
        public DialogObj DialogObj;
        /// <summary>
        /// Display queue in order; only the head entry is activated by GetFirst. It is created in
        /// Start, so AddLast and AddAfter must not be called before this component's Start has run.
        /// </summary>
        public LinkedList<DialogObj> List;

        private void Start()
        {
            List = new LinkedList<DialogObj>();
        }

        private void Update()
        {
            if (List.Count > 0)
            {
                // Button handlers end by destroying the dialog GameObject, and Unity's overloaded
                // null check treats a destroyed object as null; this is how a finished dialog is
                // detected. Only one finished entry is removed per frame.
                if (List.First.Value.Dialog == null)
                {
                    List.RemoveFirst();
                    DialogObj = null;
                }

                // When the removal above emptied the list, GetFirst finds Count 0 and leaves
                // DialogObj null.
                if (DialogObj == null)
                {
                    GetFirst();
                }
                else if (DialogObj != List.First.Value)
                {
                    GetFirst();
                }
            }
        }

        public void EnqueueDialog(DialogObj dialog)
        {
            QueueDialog();
        }

        public void AddAfter(DialogObj node, DialogObj newNode)
        {
            // LinkedList.Find returns the first node holding an equal value, searching from the
            // head, or null when there is none.
            LinkedListNode<DialogObj> lkn = List.Find(node);
            LinkedListNode<DialogObj> newlkn = List.Find(newNode);
            // If newNode is already queued it is removed first, so it ends up in the list once,
            // right after node. When node is not in the list, the new entry goes to the end
            // instead. The two branches differ only in that prior removal.
            if (newlkn != null)
            {
                List.Remove(newlkn);
                if (lkn != null)
                    List.AddAfter(lkn, newNode);
                else
                    List.AddLast(newNode);
            }
            else
            {
                if (lkn != null)
                    List.AddAfter(lkn, newNode);
                else
                    List.AddLast(newNode);
            }
        }

        public void AddLast(DialogObj newNode)
        {
            List.AddLast(newNode);
        }

        /// <summary>
        /// The wrapped object is only activated and animated by GetFirst once it reaches the head
        /// of the list.
        /// </summary>
        public void AddLast(GameObject newDialog, AnimType animType = AnimType.Scale)
        {
            List.AddLast(new DialogObj(newDialog, animType));
        }

        public void QueueDialog()
        {
        }

        /// <summary>
        /// Makes the head current. A head whose GameObject is already destroyed still becomes
        /// current but is not shown; the next Update removes it and calls this again.
        /// </summary>
        public void GetFirst()
        {
            if (List.Count > 0)
            {
                DialogObj = List.First.Value;
                if (DialogObj.Dialog != null)
                {
                    DialogObj.Dialog.SetActive(true);
                    Anim.DialogAnim(DialogObj.Dialog, DialogObj.AnimType, 0.2f);
                }
            }
        }

        /// <summary>
        /// Builds a notice from the CustomDialogTapDestroy prefab, whose visible panel is its child
        /// named Dialog; no button or Destroy call is wired here. With Display.AddLast it waits in
        /// the queue. Any other value shows it at once outside List, so Update never tracks it and
        /// it can appear over the current queued dialog.
        /// </summary>
        public void ShowResultDialog(string header, string body, Display display = Display.AddLast)
        {
            GameObject obj = Instantiate(GameCanvas.Instance().CustomDialogTapDestroy, GameCanvas.Instance().DialogContainer);
            Transform dialog = obj.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("通知");
            dialog.Find("Title").GetComponent<Text>().text = header;
            Transform content = dialog.Find("Content");
            Text text = Instantiate(GameCanvas.Instance().Text, content);
            text.text = body;
            if (display == Display.AddLast)
            {
                AddLast(obj, AnimType.Scale);
            }
            else
            {
                obj.SetActive(true);
                Anim.DialogAnim(obj, AnimType.Scale, 0.2f);
            }
        }

        /// <summary>
        /// Has two paths. For the player (IsMe) it ends the life and starts the tomb and upload
        /// flow. For anyone else it reports a relative's death and offers attending or refusing the
        /// funeral. A non-empty title or body replaces the built-in player texts; both are ignored
        /// for other people.
        /// </summary>
        public void ShowDeathDialog(Person person, string reason, string title = null, string body = null)
        {
            GameObject dialog =
                Instantiate(GameCanvas.Instance().CustomDialogNoDestroy, GameCanvas.Instance().DialogContainer);
            dialog.transform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("人生");
            Transform content = dialog.transform.Find("Content");
            Text text = content.Find("Text").GetComponent<Text>();
            Transform optionContainer = dialog.transform.Find("OptionContainer");
            if (person.IsMe())
            {
                dialog.transform.Find("Title").GetComponent<Text>().text =
                    string.IsNullOrEmpty(title) ? Localization.L.GetString("死亡通知书") : title;
                // reason is compared with the localized natural-death string, so callers must pass
                // the reason localized through the same key for the shorter text to be chosen.
                if (reason == Localization.L.GetString("自然死亡"))
                {
                    text.text = string.IsNullOrEmpty(body)
                        ? Utility.Text.Format(Localization.L.GetString("你去世了，享年{0}岁"), person.Age)
                        : body;
                }
                else
                {
                    text.text = string.IsNullOrEmpty(body)
                        ? Utility.Text.Format(Localization.L.GetString("你因{0}去世了，享年{1}岁"), reason, person.Age)
                        : body;
                }

                // GenerateTombInfo also writes the tomb to local storage, so the record is saved
                // before the life status is switched and the game is saved.
                TombInfo tomb = GenerateTombInfo(person, reason);

                MonoSingleton<Status>.Instance().SwitchLifeStatues(LifeStatus.Death);
                GameCanvas.Instance().Save();

                // The tomb is kept as JSON in UserInfo.TemInfo, while the confirm handler below
                // keeps using the live object it captured.
                Singleton<UserInfo>.Instance.TemInfo = JsonUtility.ToJson(tomb);
                Debug.Log("kkkkk" + Singleton<UserInfo>.Instance.TemInfo);
                
                Button confirmButton = optionContainer.Find("Option").GetComponent<Button>();
                confirmButton.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("确定");
                // Closing runs in this order: destroy the death notice, show the died panel with
                // the tomb, then queue the save-name prompt from PostSave.
                confirmButton.onClick.AddListener(() =>
                {
                    Destroy(dialog);
                    GameCanvas.Instance().DeathPanel.ShowDiedPanel(tomb, false);

                    PostSave(tomb, person, reason);
                });
            }
            else
            {
                // The 50-point happiness loss applies as soon as the notice is built, whichever
                // button is later chosen.
                Singleton<UserInfo>.Instance.UpdateHappiness(-50);
                dialog.transform.Find("Title").GetComponent<Text>().text = Localization.L.GetString("噩耗");
                if (reason == Localization.L.GetString("自然死亡"))
                {
                    text.text = Utility.Text.Format(Localization.L.GetString("你的{0}去世了，享年{1}岁"), person.Appellation,
                        person.Age);
                }
                else
                {
                    text.text = Utility.Text.Format(Localization.L.GetString("你的{0}因{1}去世了，享年{2}岁"),
                        person.Appellation, reason, person.Age);
                }

                Button confirmButton = optionContainer.Find("Option").GetComponent<Button>();
                confirmButton.transform.Find("Text").GetComponent<Text>().text =
                    Localization.L.GetString("参加葬礼");

                confirmButton.onClick.AddListener(() =>
                {
                    MonoSingleton<HistoryRecord>.Instance()
                        .Append(Utility.Text.Format(Localization.L.GetString("我的{0}去世了，享年{1}岁"), person.Appellation,
                            person.Age));
                    MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("我参加了{0}的葬礼"),
                        person.Appellation));
                    // Money from parents is inherited only when the person who died is the
                    // player's father or mother, and both parents are now dead or cannot be found.
                    if (Singleton<UserInfo>.Instance.Me.Father == person.InstanceID ||
                        Singleton<UserInfo>.Instance.Me.Mother == person.InstanceID)
                    {
                        Person father =
                            Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Father);
                        Person mother =
                            Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Mother);
                        if (father == null || father.LifeStatus == LifeStatus.Death)
                        {
                            if (mother == null || mother.LifeStatus == LifeStatus.Death)
                            {
                                // This is a lifted nullable sum: if either parent is missing, the
                                // result is null and nothing is inherited. Example: a dead father
                                // with 1000 and a dead mother with 500 give 1500, while a father
                                // with 1000 and no mother found give null.
                                int? collectionMoney = father?.Money + mother?.Money;
                                if (collectionMoney != null)
                                {
                                    // The message names the appellation of the parent who just
                                    // died, while the amount is both parents' money combined. The
                                    // notice uses the default AddLast, so it is queued behind the
                                    // current dialog.
                                    this.ShowResultDialog(Localization.L.GetString("继承遗产"),
                                        Utility.Text.Format(Localization.L.GetString("你继承了你{0}的一笔遗产，共计{1}元"),
                                            person.Appellation, Utility.Text.FormatNumber(collectionMoney)));
                                    MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(
                                        Localization.L.GetString("我继承了我{0}的一笔遗产，共计{1}元"), person.Appellation,
                                        Utility.Text.FormatNumber(collectionMoney)));
                                    Singleton<UserInfo>.Instance.UpdateMoney(collectionMoney.Value);
                                }
                            }
                        }
                    }
                    else if (Singleton<UserInfo>.Instance.Me.Lover == person.InstanceID)
                    {
                        Person lover = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me
                            .Lover);
                        // Only a spouse, identified by the wife or husband appellation, leaves
                        // money; for any other lover the relationship is only cleared below.
                        if (lover.Appellation == "妻子" || lover.Appellation == "丈夫")
                        {
                            this.ShowResultDialog(Localization.L.GetString("继承遗产"),
                                Utility.Text.Format(Localization.L.GetString("你继承了你{0}的一笔遗产，共计{1}元"),
                                    person.Appellation, Utility.Text.FormatNumber(lover.Money)));
                            MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(
                                Localization.L.GetString("我继承了我{0}的一笔遗产，共计{1}元"), person.Appellation,
                                Utility.Text.FormatNumber(lover.Money)));
                            Singleton<UserInfo>.Instance.UpdateMoney(lover.Money);
                        }
                        // The lover link and both marriage flags are cleared whether or not money
                        // was inherited.
                        Singleton<UserInfo>.Instance.Me.Lover = null;
                        Singleton<UserInfo>.Instance.isWedding = Singleton<UserInfo>.Instance.isMarriage = false;
                    }

                    Destroy(dialog);
                });
                // The prefab's own Option child serves as the confirm button, so the refuse button
                // is a new Option instance added after it.
                Button refuseButton = Instantiate(GameCanvas.Instance().Option, optionContainer)
                    .GetComponent<Button>();
                refuseButton.transform.Find("Text").GetComponent<Text>().text =
                    Localization.L.GetString("拒绝参加");
                refuseButton.onClick.AddListener(() =>
                {
                    // Refusing costs 30 moral and 30 EQ and records the absence. A dead lover is
                    // still cleared on this path, but nothing is inherited.
                    Singleton<UserInfo>.Instance.UpdateMoral(-30);
                    Singleton<UserInfo>.Instance.UpdateEQ(-30);
                    MonoSingleton<HistoryRecord>.Instance()
                        .Append(Utility.Text.Format(Localization.L.GetString("我的{0}去世了，享年{1}岁"),
                            person.Appellation, person.Age));
                    MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("我没有参加{0}的葬礼"),
                        person.Appellation));
                    if (Singleton<UserInfo>.Instance.Me.Lover == person.InstanceID)
                    {
                        Singleton<UserInfo>.Instance.Me.Lover = null;
                        Singleton<UserInfo>.Instance.isWedding = Singleton<UserInfo>.Instance.isMarriage = false;
                    }

                    Destroy(dialog);
                });
            }


            // Both paths queue the notice, so the handlers wired above can only run after it
            // reaches the head and is shown.
            AddLast(dialog, AnimType.Scale);
        }

        /// <summary>
        /// Builds the upload form from the tomb fields, then queues a prompt asking for a save
        /// name. The form is sent only when that prompt is confirmed with a non-empty name.
        /// </summary>
        public void PostSave(TombInfo info, Person person, string reason)
        {
            WWWForm wwwF = new WWWForm();
            wwwF.AddField("Name", info.Name);
            wwwF.AddField("ID", info.ID);
            wwwF.AddField("DeadAge", info.DeadAge);
            wwwF.AddField("DeadTime", info.DeadTime);
            wwwF.AddField("Worth", info.Worth.ToString());
            wwwF.AddField("Residence", info.Residence);
            wwwF.AddField("Cancer", info.Cancer);
            wwwF.AddField("Education", info.Education);
            wwwF.AddField("Lovers", info.Lovers);
            wwwF.AddField("Childrens", info.Childrens);
            wwwF.AddField("GrandChildrens", info.GrandChildrens);
            wwwF.AddField("Prisons", info.Prisons);
            wwwF.AddField("HappinessAmount", info.HappinessAmount.ToString());
            wwwF.AddField("KarmaAmount", info.KarmaAmount.ToString());
            wwwF.AddField("Family", info.Family);
            wwwF.AddField("Evaliate", info.Evaliate);
            // History entries go into a single field with '?' between them; for example, entries
            // a, b and c become "a?b?c".
            wwwF.AddField("HistoryRecord", string.Join("?", info.HistoryRecord));
            wwwF.AddField("Sweeters", info.Sweeters.ToString());
            wwwF.AddField("HookTime", info.HookTime);
            // The app's version code is sent together with the tomb fields.
            wwwF.AddField("VersionNumber", AppConfigure.VersionCode);
            wwwF.AddField("DeadImageId", info.DeadImageId.ToString());
            
            
            GameObject customdialog = Instantiate(GameCanvas.Instance().CustomDialogNoDestroy, GameCanvas.Instance().DialogContainer);
            customdialog.transform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("通知");
            customdialog.transform.Find("Title").GetComponent<Text>().text = Localization.L.GetString("上传存档");
            Transform content = customdialog.transform.Find("Content");
            Text text = content.Find("Text").GetComponent<Text>();
            text.text = Localization.L.GetString("请输入存档名：");
            Transform optionContainer = customdialog.transform.Find("OptionContainer");
            // The name field is prefilled with the last save name stored in PlayerGuid.
            InputField nameInputField = Instantiate(GameCanvas.Instance().InputField, optionContainer);
            nameInputField.text = Singleton<PlayerGuid>.Instance.DefaultName;
            // The prefab's built-in Option is hidden, and new confirm and cancel buttons are added
            // after the input field.
            GameObject option = optionContainer.Find("Option").gameObject;
            option.SetActive(false);
            Button confirmButton = Instantiate(GameCanvas.Instance().Option, optionContainer).GetComponent<Button>();
            confirmButton.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("确定");
            confirmButton.onClick.AddListener(() =>
            {
                // An empty name shows an immediate, unqueued error on top and returns without
                // destroying the prompt, so the player can try again.
                if (string.IsNullOrEmpty(nameInputField.text))
                {
                    ShowResultDialog(Localization.L.GetString("抱歉"), Localization.L.GetString("存档名不能为空"),
                        Display.Immediately);
                    return;
                }

                info.SaveName = nameInputField.text;
                // The chosen name becomes the default for the next prompt.
                Singleton<PlayerGuid>.Instance.DefaultName = nameInputField.text;
                Debug.Log("info.savename:" + info.SaveName);
                // SaveName is added at click time, after the other fields, because the name is
                // only known now.
                wwwF.AddField("SaveName", info.SaveName);
                // The coroutine runs on this component rather than on the prompt, so the upload
                // continues after the prompt is destroyed on the next line.
                StartCoroutine(PostInfo(wwwF));
                Destroy(customdialog);
            });
            Button cancelButton = Instantiate(GameCanvas.Instance().Option, optionContainer).GetComponent<Button>();
            cancelButton.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("取消");
            // Cancel discards the prompt. The tomb was already saved locally by GenerateTombInfo,
            // but nothing is uploaded.
            cancelButton.onClick.AddListener(() => { Destroy(customdialog); });

            AddLast(customdialog, AnimType.Scale);
        }

        /// <summary>
        /// Posts the form to the /loadin path under Rank.Domain with Unity's WWW and waits for the
        /// request to finish. The outcome is only written to the log, and nothing is retried.
        /// </summary>
        IEnumerator PostInfo(WWWForm wwwF)
        {
            WWW www = new WWW(Rank.Domain + "/loadin", wwwF);
            yield return www;
            // A non-null error string marks a failed request; otherwise isDone is checked before
            // success is logged.
            if (www.error != null)
            {
                Debug.Log("error:" + www.error);
            }
            else if (www.isDone)
            {
                Debug.Log("已发送");
            }
            else
            {
                Debug.Log("未发送完成");
            }
        }


        /// <summary>
        /// Newborn dialog: lets the player edit the child's first name and shows seven display-only
        /// stat bars for the child, then queues itself.
        /// </summary>
        public void ShowBornDialog(Person person, string header, string body)
        {
            GameObject dialog =
                Instantiate(GameCanvas.Instance().CustomDialogNoDestroy, GameCanvas.Instance().DialogContainer);
            dialog.transform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("家庭");
            dialog.transform.Find("Title").GetComponent<Text>().text = header;
            Transform content = dialog.transform.Find("Content");
            Text text = content.Find("Text").GetComponent<Text>();
            text.text = body;
            Transform optionContainer = dialog.transform.Find("OptionContainer");
            InputField nameInputField = Instantiate(GameCanvas.Instance().InputField, optionContainer);
            nameInputField.text = person.FirstName;

            GameObject happinessSlider = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            // Each bar fills to stat / 100, so stats are read on a 0 to 100 scale. Happiness 75
            // gives fillAmount 0.75, and Unity clamps values outside 0 to 1.
            happinessSlider.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Happiness / 100f;
            happinessSlider.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("心情");

            GameObject healthySlider = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            healthySlider.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Health / 100f;
            healthySlider.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("健康");

            GameObject looksSlider = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            looksSlider.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Looks / 100f;
            looksSlider.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("魅力");

            GameObject iqSlider = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            iqSlider.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Iq / 100f;
            iqSlider.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("智商");

            GameObject eqSlider = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            eqSlider.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Eq / 100f;
            eqSlider.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("情商");

            GameObject moralSlider = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            moralSlider.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Moral / 100f;
            moralSlider.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("道德");

            GameObject relationshipSlider = Instantiate(GameCanvas.Instance().EasySlider, optionContainer);
            relationshipSlider.transform.Find("Frame/Image").GetComponent<Image>().fillAmount =
                person.Relationship / 100f;
            relationshipSlider.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("关系");


            Button confirmButton = optionContainer.Find("Option").GetComponent<Button>();
            // Moves the prefab's confirm button behind the input field and all seven bars, which
            // were instantiated after it and would otherwise follow it.
            confirmButton.transform.SetSiblingIndex(optionContainer.childCount);
            confirmButton.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("决定好了");

            confirmButton.onClick.AddListener(() =>
            {
                // The edited name is written back to the person only on confirm. The history line
                // then uses person.Name after that assignment, plus the female or male character
                // chosen from person.Gender.
                person.FirstName = nameInputField.text;
                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("我的孩子顺利诞生了，是个{0}孩，我们决定给孩子取名{1}！"),
                    person.Gender == Gender.Female ? "女" : "男", person.Name);
                Destroy(dialog);
            });

            AddLast(dialog, AnimType.Scale);
        }

        /// <summary>
        /// Shown at once rather than queued, so it appears even while a queued dialog is open.
        /// </summary>
        public void ShowNoMoneyDialog()
        {
            ShowResultDialog(Localization.L.GetString("啊哦"), "你所拥有的钱不足以支付费用", Display.Immediately);
        }

        /// <summary>
        /// Yes/no dialog built from the CustomDialog prefab; it is always shown immediately and
        /// never enters List. confirmText and cancelText are passed through Localization, so both
        /// the defaults and any custom values act as lookup keys.
        /// </summary>
        public void ShowConfirmDialog(string title, string content, UnityEngine.Events.UnityAction confirmAction = null,
            UnityEngine.Events.UnityAction cancelAction = null, string confirmText = "确定",
            string cancelText = "我再想想", DialogObj parentDialog = null)
        {
            GameObject customDialog =
                Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            Transform dialog = customDialog.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("通知");
            dialog.Find("Title").GetComponent<Text>().text = title;
            Transform contentTransform = dialog.Find("Content");
            Text text = Instantiate(GameCanvas.Instance().Text, contentTransform);
            text.text = content;
            Transform optionContainer = dialog.Find("OptionContainer");
            Button confirmButton = Instantiate(GameCanvas.Instance().Option, optionContainer);
            confirmButton.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString(confirmText);
            // The caller's action runs before the dialog is destroyed; a null action just closes
            // the dialog.
            confirmButton.onClick.AddListener(() =>
            {
                confirmAction?.Invoke();
                Destroy(customDialog);
            });
            Button cancelButton = Instantiate(GameCanvas.Instance().Option, optionContainer);
            cancelButton.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString(cancelText);
            cancelButton.onClick.AddListener(() =>
            {
                cancelAction?.Invoke();
                Destroy(customDialog);
            });

            customDialog.SetActive(true);
            Anim.DialogAnim(customDialog, AnimType.Scale, 0.2f);
        }

        /// <summary>
        /// Builds the player's tomb record. Name and age come from person; job, education, stats,
        /// family and records come from UserInfo and its Me. The record is also saved locally
        /// before it is returned.
        /// </summary>
        public TombInfo GenerateTombInfo(Person person, string reason)
        {
            string jobName = string.Empty;
            string careerName = string.Empty;
            // Career priority is a company job, then a military rank, then a no-work text. For a
            // job, the description joins the company and job name: company "X" and job "Y" with
            // JobTime 3 fill the template with "XY" and 3, while careerName keeps only "Y".
            if (Singleton<UserInfo>.Instance.Me.Job != null)
            {
                jobName = Utility.Text.Format(Localization.L.GetString("在{0}岗位上工作了{1}年"),
                    Singleton<UserInfo>.Instance.Me.Company +
                    Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()
                        ?.GetJob(Singleton<UserInfo>.Instance.Me.Job).Name, Singleton<UserInfo>.Instance.Me.JobTime);
                careerName = Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()
                    ?.GetJob(Singleton<UserInfo>.Instance.Me.Job).Name;
            }
            else if (Singleton<UserInfo>.Instance.Me.MilitaryRank != null)
            {
                // In the military case the branch is found by Military and the rank inside it by
                // MilitaryRank. The description joins the branch and rank names, and careerName
                // keeps only the rank name.
                jobName = Utility.Text.Format(Localization.L.GetString("在{0}岗位上工作了{1}年"),
                    Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()
                        .GetMilitary(Singleton<UserInfo>.Instance.Me.Military).Name +
                    Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()
                        .GetMilitary(Singleton<UserInfo>.Instance.Me.Military)
                        .GetMilitaryRank(Singleton<UserInfo>.Instance.Me.MilitaryRank)
                        .Name, Singleton<UserInfo>.Instance.Me.JobTime);
                careerName = Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()
                    .GetMilitary(Singleton<UserInfo>.Instance.Me.Military)
                    .GetMilitaryRank(Singleton<UserInfo>.Instance.Me.MilitaryRank).Name;
            }
            else
            {
                jobName = "并未参与工作";
                careerName = Localization.L.GetString("无");
            }

            TombInfo tomb = new TombInfo();
            tomb.DeadImageId = Singleton<UserInfo>.Instance.Me.Avatar.InstanceID;
            tomb.Name = person.Name;
            tomb.ID = Singleton<PlayerGuid>.Instance.PlayerId.ToString();
            tomb.DeadAge = person.Age;
            tomb.HistoryRecord = Singleton<UserInfo>.Instance.Records;
            // The death date comes from the device's local clock.
            tomb.DeadTime = Utility.Text.Format("死亡时间：{0}年{1}月{2}日", System.DateTime.Now.Year,
                System.DateTime.Now.Month, System.DateTime.Now.Day);
            tomb.Worth = Singleton<UserInfo>.Instance.Money;
            tomb.Residence = Singleton<UserInfo>.Instance.Me.Country + " " + Singleton<UserInfo>.Instance.Me.City;
            tomb.Cancer = careerName;
            string education = string.Empty;
            string subject = string.Empty;
            if (Singleton<UserInfo>.Instance.Me.Age < 6)
            {
                education = Localization.L.GetString(string.Empty);
                subject = Localization.L.GetString(string.Empty);
            }

            // From 6 to 15 the education is middle school. From 16 up it is high school or the
            // named university.
            else if (Singleton<UserInfo>.Instance.Me.Age < 16)
            {
                education = Localization.L.GetString("中学");
                subject = Localization.L.GetString("学习基础知识");
            }
            else
            {
                // At age 16 or more, no university means high school and self-taught. Otherwise
                // the university name is looked up, and the subject joins a localized prefix with
                // UserInfo.Majorname.
                if (Singleton<UserInfo>.Instance.Me.University == null)
                {
                    education = Localization.L.GetString("高中");
                    subject = Localization.L.GetString("自学成才");
                }
                else
                {
                    // The null-conditional lookups leave education null when the database or the
                    // university entry is missing.
                    education = Singleton<Database>.Instance.GetDatabase<UniversityDatabase>()
                        ?.GetUniversity(Singleton<UserInfo>.Instance.Me.University)?.Name;
                    subject = Localization.L.GetString("学习") + Singleton<UserInfo>.Instance.Majorname;
                }
            }

            string pronoun = Singleton<UserInfo>.Instance.Me.Gender == Gender.Male
                ? Localization.L.GetString("他")
                : Localization.L.GetString("她");

            tomb.Education = education;
            tomb.Lovers = Singleton<UserInfo>.Instance.Lovers;
            tomb.Childrens = Singleton<UserInfo>.Instance.Childrens;
            tomb.GrandChildrens = Singleton<UserInfo>.Instance.GrandChildrens;
            tomb.Prisons = Singleton<UserInfo>.Instance.AllPrisonYears;
            // Happiness and Moral are scaled from 0 to 100 down to 0 to 1; for example, Moral 40
            // becomes 0.4.
            tomb.HappinessAmount = Singleton<UserInfo>.Instance.Me.Happiness / 100f;
            tomb.KarmaAmount = Singleton<UserInfo>.Instance.Me.Moral / 100f;
            Person child = new Person();
            if (Singleton<UserInfo>.Instance.Me.Children != null)
            {
                // Only the first child id is looked up, because the loop breaks after one pass;
                // that child hosts the funeral.
                foreach (int? id in Singleton<UserInfo>.Instance.Me.Children)
                {
                    child = Singleton<PersonCollection>.Instance.FindPerson(id);
                    break;
                }
            }

            // With a null or empty Children list, the host is a fixed funeral-parlor text instead
            // of a child's name, so the placeholder Person created above is not read in that case.
            tomb.Family = Utility.Text.Format(Localization.L.GetString("{0}因{1}去世，享年{2}岁，{3}的葬礼由{4}主持"),
                Singleton<UserInfo>.Instance.Me.Name, reason, person.Age, pronoun,
                (Singleton<UserInfo>.Instance.Me.Children?.Count ?? 0) == 0 ? "殡仪馆司仪" : child.Name);

            string profileText = string.Empty;
            string assessmentText = string.Empty;
            LifeAssessmentDatabase lifeAssessment = Singleton<Database>.Instance.GetDatabase<LifeAssessmentDatabase>();
            if (lifeAssessment != null)
            {
                // Each list is scanned in order, with a fresh Condition for the player on each
                // pass. The first entry whose conditions hold wins, so entry order in the database
                // sets priority. With no match, or no database, the text stays empty.
                Assessment[] assessments = lifeAssessment.LifeAssessments.ToArray();
                Assessment[] lifeProfile = lifeAssessment.LifeProfile.ToArray();
                for (int i = 0; i < assessments.Length; i++)
                {
                    Condition condition = new Condition(Singleton<UserInfo>.Instance.Me);
                    if (condition.CheckConditions(assessments[i].AssessmentConditions, null))
                    {
                        assessmentText = assessments[i].Content;
                        break;
                    }
                }

                for (int i = 0; i < lifeProfile.Length; i++)
                {
                    Condition condition = new Condition(Singleton<UserInfo>.Instance.Me);
                    if (condition.CheckConditions(lifeProfile[i].AssessmentConditions, null))
                    {
                        profileText = lifeProfile[i].Content;
                        break;
                    }
                }
            }

            // At age 10 or less a fixed epitaph is used. Above that, the template is filled with
            // {3} as the pronoun, repeated, and {4} to {7} as education, subject, job description
            // and assessment text.
            if (person.Age <= 10)
            {
                tomb.Evaliate = Localization.L.GetString("要不是那个事故或许未来会有很好的前途");
            }
            else
            {
                tomb.Evaliate = Utility.Text.Format(
                    Localization.L.GetString("{0}是一个{1}的{2}，{3}在{4}{5}，{3}{6}，{3}的朋友们认为{3}{7}"),
                    Singleton<UserInfo>.Instance.Me.Name, profileText,
                    Singleton<UserInfo>.Instance.Me.Gender == Gender.Male
                        ? Localization.L.GetString("男士")
                        : Localization.L.GetString("女士"), pronoun, education, subject, jobName, assessmentText);
            }

            tomb.Sweeters = Singleton<UserInfo>.Instance.Sweeters;
            tomb.HookTime = Singleton<UserInfo>.Instance.HookTimes;

            // The local save key joins name, age and a localized timestamp to the second with '&';
            // for example, name "A" at age 80 gives "A&80&" followed by the formatted time.
            LocalSave.SaveTombInfo(tomb.Name + "&" + tomb.DeadAge + "&" + Utility.Text.Format(
                Localization.L.GetString("{0}年{1}月{2}日{3}时{4}分{5}秒"), System.DateTime.Now.Year,
                System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour,
                System.DateTime.Now.Minute, System.DateTime.Now.Second), tomb);

            return tomb;
        }


        /// <summary>
        /// Picks the body template by severity; a severity outside the five listed cases leaves the
        /// template empty. The title shows the enum member's own name through ToString.
        /// </summary>
        public void ShowGetSickDialog(Sick sick, Display display = Display.AddLast)
        {
            string descStr = string.Empty;
            switch (sick.Severity)
            {
                case Severity.轻微疾病:
                    descStr = Localization.L.GetString("你得了{0}，感觉有些不舒服");
                    break;
                case Severity.轻度疾病:
                    descStr = Localization.L.GetString("你得了{0}，可能需要去医院看看");
                    break;
                case Severity.中度疾病:
                    descStr = Localization.L.GetString("你得了{0}，现在感觉很难受");
                    break;
                case Severity.重大疾病:
                    descStr = Localization.L.GetString("你得了{0}，得赶紧去医院！");
                    break;
                case Severity.绝症:
                    descStr = Localization.L.GetString("天哪！你居然得了{0}！");
                    break;
            }

            GameObject obj = Instantiate(GameCanvas.Instance().CustomDialogTapDestroy,
                GameCanvas.Instance().DialogContainer);
            Transform dialog = obj.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("疾病");
            dialog.Find("Title").GetComponent<Text>().text = sick.Severity.ToString();
            Transform content = dialog.Find("Content");
            // The optional icon is instantiated before the text, so it comes first in the content
            // container.
            if (sick.Icon != null)
            {
                Image icon = Instantiate(GameCanvas.Instance().Image, content);
                icon.sprite = sick.Icon;
            }

            Text text = Instantiate(GameCanvas.Instance().Text, content);
            text.text = Utility.Text.Format(descStr, sick.Name);
            // Queued by default; any Display value other than AddLast shows the dialog
            // immediately, outside the queue.
            if (display == Display.AddLast)
            {
                AddLast(obj, AnimType.Scale);
            }
            else
            {
                obj.SetActive(true);
                Anim.DialogAnim(obj, AnimType.Scale, 0.2f);
            }
        }

        /// <summary>
        /// Same layout and display choice as ShowGetSickDialog, with the addiction name used as the
        /// title and as the body argument.
        /// </summary>
        public void ShowGetAddicationDialog(Addiction addiction, Display display = Display.AddLast)
        {
            GameObject obj = Instantiate(GameCanvas.Instance().CustomDialogTapDestroy,
                GameCanvas.Instance().DialogContainer);
            Transform dialog = obj.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("瘾");
            dialog.Find("Title").GetComponent<Text>().text = addiction.Name;
            Transform content = dialog.Find("Content");
            if (addiction.Icon != null)
            {
                Image icon = Instantiate(GameCanvas.Instance().Image, content);
                icon.sprite = addiction.Icon;
            }

            Text text = Instantiate(GameCanvas.Instance().Text, content);
            text.text = Utility.Text.Format(Localization.L.GetString("你染上了{0}"), addiction.Name);
            if (display == Display.AddLast)
            {
                AddLast(obj, AnimType.Scale);
            }
            else
            {
                obj.SetActive(true);
                Anim.DialogAnim(obj, AnimType.Scale, 0.2f);
            }
        }

        /// <summary>
        /// Always shown immediately and never queued. The reason line is instantiated even when
        /// reason is the default empty value, which leaves an empty text element.
        /// </summary>
        public void ShowLoanResultDialog(string header, string body, string reason = "")
        {
            GameObject obj = Instantiate(GameCanvas.Instance().CustomDialogTapDestroy,
                GameCanvas.Instance().DialogContainer);
            Transform dialog = obj.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("通知");
            dialog.Find("Title").GetComponent<Text>().text = header;
            Transform content = dialog.Find("Content");
            Text text = Instantiate(GameCanvas.Instance().Text, content);
            text.text = body;
            Text text1 = Instantiate(GameCanvas.Instance().Text, content);
            text1.text = reason;

            obj.SetActive(true);
            Anim.DialogAnim(obj, AnimType.Scale, 0.2f);
        }

        /// <summary>
        /// Asks the player to pay a child's whole university tuition, with pay and refuse buttons;
        /// the dialog is queued.
        /// </summary>
        public void ShowPayTuitionForChildren(Person child, University university, string major)
        {
            GameObject customDialog =
                Instantiate(GameCanvas.Instance().CustomDialog, GameCanvas.Instance().DialogContainer);
            Transform dialog = customDialog.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("孩子");
            dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("大学学费");
            Transform content = dialog.Find("Content");
            Text text = Instantiate(GameCanvas.Instance().Text, content);
            // The total is AnnualTuition × Years; for example, 20000 a year for 4 years shows
            // 80000 with the ¥ prefix through FormatNumber.
            text.text = Utility.Text.Format(Localization.L.GetString("你的{0}{1}希望你帮{2}支付{3}{4}学费，总共{5}"), child.Appellation,
                child.Name,
                child.Gender == Gender.Female ? Localization.L.GetString("她") : Localization.L.GetString("他"),
                university.Name, major,
                Utility.Text.FormatNumber("¥{0}", university.AnnualTuition * university.Years));
            Transform optionContainer = dialog.Find("OptionContainer");
            Button confirmButton = Instantiate(GameCanvas.Instance().Option, optionContainer).GetComponent<Button>();
            confirmButton.transform.Find("Text").GetComponent<Text>().text =
                Utility.Text.Format(Localization.L.GetString("帮{0}付学费"),
                    child.Gender == Gender.Female ? Localization.L.GetString("她") : Localization.L.GetString(
                        "他"));
            confirmButton.onClick.AddListener(() =>
            {
                // Paying deducts that same total in a single UpdateMoney call and records the
                // payment in the history.
                Singleton<UserInfo>.Instance.UpdateMoney(-university.AnnualTuition * university.Years);
                MonoSingleton<HistoryRecord>.Instance()
                    .Append(Localization.L.GetString("我帮我的{0}{1}支付了大学学费"), child.Appellation, child.Name);
                Destroy(customDialog);
            });
            Button cancelButton = Instantiate(GameCanvas.Instance().Option, optionContainer).GetComponent<Button>();
            cancelButton.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("拒绝支付学费");
            cancelButton.onClick.AddListener(() =>
            {
                // Refusing lowers the child's relationship by 20 and clamps it to 0 to 100; for
                // example, 15 becomes -5 and then 0.
                child.Relationship -= 20;
                child.Relationship = Utility.Math.MinMaxControl(child.Relationship, 0, 100);
                Destroy(customDialog);
            });
            AddLast(customDialog, AnimType.Scale);
        }
    }
}
