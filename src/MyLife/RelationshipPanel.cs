/*
 * Shows the player's relatives as a scrollable list of rows and opens a detail dialog for each
 * one, whose buttons drive the love and family flows: dating, proposing, wedding planning,
 * divorce, break-up, pregnancy, adoption, abandoning a child and spending time together. Rows are
 * keyed by GameObject name ("Father", "Mother", "Lover", "Child0"…, "Friend0"…), so Init can
 * reuse, refresh or destroy them on every rebuild. Relationship stage lives in two UserInfo flags:
 * isMarriage set means engaged, isWedding set means married, and neither set means dating. Those
 * flags, together with the player's Lover and Children ids, decide which buttons appear. Wedding
 * planning runs as a chain of dialogs in which SwitchVenue must fill venuemoney before
 * Actionhoneymoom adds it to the honeymoon cost. Most actions that change family state end by
 * calling Init, so the list matches the new data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    /// <summary>
    /// Every dialog here is cloned from GameCanvas prefabs into its DialogContainer and handed to
    /// Dialog.AddLast. Each action button destroys its own dialog root when it is clicked.
    /// </summary>
    public class RelationshipPanel : Panel
    {
        /// <summary>
        /// Holds the person rows plus the fixed "Date" and "Adoption" buttons as children of its
        /// content. Every row lookup is a Find by child name on that content.
        /// </summary>
        ScrollRect m_ScrollRect;
        /// <summary>
        /// Template row found directly under the viewport rather than under content. Because of
        /// that, Init's hide loop and the name lookups never reach it, and it is cloned into
        /// content for each relative who has no row yet.
        /// </summary>
        GameObject m_PersonPrefab;
        GameObject m_FunctionPrefab;
        /// <summary>
        /// Set only after Start has resolved the fields above. Init returns early until then.
        /// </summary>
        bool m_IsStart;

        /// <summary>
        /// Resolves the scroll view and templates by name, then runs the first Init itself. The
        /// OnEnable call that Unity makes before Start returned early because m_IsStart was still
        /// false at that point.
        /// </summary>
        private void Start()
        {
            m_ScrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();
            m_PersonPrefab = m_ScrollRect.viewport.Find("Person").gameObject;
            m_FunctionPrefab = m_ScrollRect.viewport.Find("Function").gameObject;
            m_IsStart = true;

            Init();

            // The five venue names are added in the same order as the venue enum members.
            // PlanWeeding casts the venue dropdown index straight to that enum, so changing this
            // order changes which price each name gets.
            VenueplaceList.Add(Localization.L.GetString("自己家"));
            VenueplaceList.Add(Localization.L.GetString("礼堂"));
            VenueplaceList.Add(Localization.L.GetString("酒店"));
            VenueplaceList.Add(Localization.L.GetString("海岛"));
            VenueplaceList.Add(Localization.L.GetString("欧洲古堡"));
        }

        /// <summary>
        /// Rebuilds the list each time the panel becomes active, so changes made while it was
        /// hidden show up. The very first call, which comes before Start, does nothing.
        /// </summary>
        private void OnEnable()
        {
            Init();
        }

        #region 功能函数

        /// <summary>
        /// Rebuilds the whole list from the player's current relatives. Rows whose slot is no
        /// longer listed, such as Child2 once only two children remain, are only hidden and not
        /// destroyed. A slot whose id no longer resolves to a person has its row destroyed by
        /// UpdateOrInstancePerson.
        /// </summary>
        public void Init()
        {
            if (!m_IsStart)
                return;

            Person me = UserInfo.Instance.Me;
            // With no player yet, the rows are left exactly as they were.
            if (me != null)
            {
                // Hides every row first, so only the relatives listed below become visible again.
                // The two function buttons are skipped because UpdateOrInstanceFunctionButton sets
                // their state separately.
                foreach (Transform item in m_ScrollRect.content)
                {
                    if (item.name == "Date" || item.name == "Adoption")
                        continue;
                    item.gameObject.SetActive(false);
                }

                // Each call moves its row to the end of content, so the final order is father,
                // mother, lover, children by index, then friends by index. Date and Adoption are
                // moved after all of them.
                UpdateOrInstancePerson(PersonCollection.Instance.FindPerson(me.Father), "Father");
                UpdateOrInstancePerson(PersonCollection.Instance.FindPerson(me.Mother), "Mother");
                UpdateOrInstancePerson(PersonCollection.Instance.FindPerson(me.Lover), "Lover");
                // Child and friend rows are named by list position, not by person. After a
                // removal, later entries shift down a slot and the reused rows are refilled with
                // the new person's data.
                for (int i = 0; i < me.Children.Count; i++)           UpdateOrInstancePerson(PersonCollection.Instance.FindPerson(me.Children[i]), "Child" + i);
                for (int i = 0; i < me.Friends.Count; i++)            UpdateOrInstancePerson(PersonCollection.Instance.FindPerson(me.Friends[i]), "Friend" + i);

                UpdateOrInstanceFunctionButton();


            }
        }

        /// <summary>
        /// Finds the row named instantiateName, or clones the template and gives the clone that
        /// name. It then fills the avatar, the label and the relationship bar and rebinds the
        /// click. A null person removes any existing row for that slot instead.
        /// </summary>
        public void UpdateOrInstancePerson(Person person, string instantiateName)
        {
            Transform trans = m_ScrollRect.content.Find(instantiateName);
            if (person != null)
            {
                if (trans == null)
                {
                    trans = Instantiate(m_PersonPrefab, m_ScrollRect.content).transform;
                    trans.name = instantiateName;
                }

                trans.name = instantiateName;
                trans.Find("Icon").GetComponent<Image>().sprite = person.Avatar.Sprite;
                // The label is the last name followed directly by the first name, with the
                // appellation in parentheses.
                trans.Find("Text").GetComponent<Text>().text = Utility.Text.Format("{0}{1} ({2})", person.LastName, person.FirstName, person.Appellation);

                // Dead relatives keep their row but lose the relationship bar.
                if (person.IsDead)
                {
                    trans.Find("EasySlider").gameObject.SetActive(false);
                }
                else
                {
                    trans.Find("EasySlider").gameObject.SetActive(true);
                    trans.Find("EasySlider/Frame").GetComponent<Image>().color = new Color(139 / 255f, 161 / 255f, 184 / 255f, 120 / 255f);
                    // Relationship runs from 0 to 100 and is mapped to the bar's 0–1 fill; for
                    // example, 75 becomes 0.75.
                    trans.Find("EasySlider/Frame/Image").GetComponent<Image>().fillAmount = person.Relationship / 100f;
                }

                // Rows are reused on every Init. Without clearing the old handlers, each rebuild
                // would stack another ShowDialog call and one click would open several dialogs.
                trans.GetComponent<Button>().onClick.RemoveAllListeners();
                // The lambda captures this refresh's person and slot name. A row reused later for
                // a different child gets a new lambda for the new person.
                trans.GetComponent<Button>().onClick.AddListener(() => ShowDialog(person, instantiateName));

                trans.gameObject.SetActive(true);

                // An index equal to the child count moves the row to the last place in content,
                // which builds up the fixed order Init relies on.
                trans.SetSiblingIndex(m_ScrollRect.content.childCount);

            }
            else
            {
                // The slot has no person any more, so its row is removed entirely rather than
                // hidden.
                if (trans != null)
                    Destroy(trans.gameObject);
            }
        }

        #endregion

        #region 界面函数

        /// <summary>
        /// Sets the enabled or grey look of the two fixed function buttons from the player's age
        /// and lover, and moves both buttons below the person rows.
        /// </summary>
        public void UpdateOrInstanceFunctionButton()
        {
            Transform functionTrans = m_ScrollRect.content.Find("Date");
            // Dating is offered only to a player aged 18 or over who has no lover.
            if (UserInfo.Instance.Me.Age >= 18 && UserInfo.Instance.Me.Lover == null)
            {
                Image icon = functionTrans.transform.Find("Icon").GetComponent<Image>();
                // Restoring the image's default material undoes the grey material that the
                // disabled branch assigns.
                icon.material = icon.defaultMaterial;
                Text text = functionTrans.transform.Find("Text").GetComponent<Text>();
                text.color = new Color32(59, 78, 97, 255);
                functionTrans.GetComponent<Button>().interactable = true;

                // Cleared for the same reason as the person rows: this method runs on every Init,
                // and without clearing, each run would add another handler.
                functionTrans.GetComponent<Button>().onClick.RemoveAllListeners();
                functionTrans.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Person person;
                    // The new partner's gender follows the player's sexuality. It is the opposite
                    // gender for heterosexual and the same gender for homosexual. For any other
                    // value it is a random pick from all Gender values.
                    if (UserInfo.Instance.Me.Sexuality == Sexuality.Heterosexual)
                    {
                        if (UserInfo.Instance.Me.Gender == Gender.Male)
                            person = new Person(Gender.Female);
                        else
                            person = new Person(Gender.Male);
                    }
                    else if (UserInfo.Instance.Me.Sexuality == Sexuality.Homosexual)
                        person = new Person(UserInfo.Instance.Me.Gender);
                    else
                        person = new Person((Gender)Enum.GetValues(typeof(Gender)).GetValue(Utility.Random.GetRandom(Enum.GetValues(typeof(Gender)).Length)));

                    // The generated person exists only inside this date dialog. Nothing in this
                    // method links them to the player.
                    MonoSingleton<GameCanvas>.Instance().LovePanel.ShowDateDialog(person, Localization.L.GetString("相亲"), Utility.Text.Format("你在亲戚的安排下与{0}见面了", person.Name), PayCourtTo.Positive);
                });
            }
            else
            {
                // Disabled look: the button stops taking clicks, the icon gets GameCanvas's grey
                // material, and the text turns light grey.
                functionTrans.GetComponent<Button>().interactable = false;
                Image icon = functionTrans.transform.Find("Icon").GetComponent<Image>();
                icon.material = MonoSingleton<GameCanvas>.Instance().Gray;
                Text text = functionTrans.transform.Find("Text").GetComponent<Text>();
                text.color = new Color32(170, 170, 170, 255);
            }
            functionTrans.SetSiblingIndex(m_ScrollRect.content.childCount);

            // For Adoption, only the look and the interactable flag are set here, based on being
            // 18 or over. No click handler is attached in this method.
            functionTrans = m_ScrollRect.content.Find("Adoption");
            if (UserInfo.Instance.Me.Age >= 18)
            {
                Image icon = functionTrans.transform.Find("Icon").GetComponent<Image>();
                icon.material = icon.defaultMaterial;
                functionTrans.GetComponent<Button>().interactable = true;
                Text text = functionTrans.transform.Find("Text").GetComponent<Text>();
                text.color = new Color32(59, 78, 97, 255);
            }
            else
            {
                functionTrans.GetComponent<Button>().interactable = false;
                Image icon = functionTrans.transform.Find("Icon").GetComponent<Image>();
                icon.material = MonoSingleton<GameCanvas>.Instance().Gray;
                Text text = functionTrans.transform.Find("Text").GetComponent<Text>();
                text.color = new Color32(170, 170, 170, 255);
            }
            // Moved after Date, so Adoption is always the last child.
            functionTrans.SetSiblingIndex(m_ScrollRect.content.childCount);
        }

        /// <summary>
        /// Builds the detail dialog for one relative. It adds info lines to Content, then stat
        /// bars, then action buttons in OptionContainer. Both the bars and the buttons are chosen
        /// by the row's slot name. Dead relatives get only the info lines.
        /// </summary>
        public void ShowDialog(Person person, string instantiateName)
        {
            // customBg is the root that every action below destroys to close this dialog.
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("家庭");
            dialog.Find("Title").GetComponent<Text>().text = Utility.Text.Format("{0}{1}", person.LastName, person.FirstName);
            Transform content = dialog.Find("Content");
            Transform optionContainer = dialog.Find("OptionContainer");

            Text relationship = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            relationship.text = Utility.Text.Format(Localization.L.GetString("关系：{0}"), person.Appellation);
            Text age = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            age.text = Utility.Text.Format(Localization.L.GetString("年龄：{0}岁"), person.Age.ToString());
            // Occupation is left out for the dead. Location is still shown.
            if (person.LifeStatus != LifeStatus.Death)
            {
                Text occupation = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                occupation.text = Utility.Text.Format(Localization.L.GetString("职业：{0}"), person.Occupation);
            }
            Text location = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            location.text = Utility.Text.Format(Localization.L.GetString("来自：{0}"), person.Location);

            if (person.LifeStatus != LifeStatus.Death)
            {
                if (instantiateName == "Father" || instantiateName == "Mother")
                {
                    GameObject generosity = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    generosity.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Generosity / 100f;
                    generosity.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("慷慨");

                    GameObject economicLevel = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    // EconomicLevel goes to fillAmount without the division by 100 that the other
                    // stats get. The pocket-money amount also multiplies by it unscaled.
                    economicLevel.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.EconomicLevel;
                    economicLevel.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("经济水平");
                }
                else if (instantiateName == "Lover")
                {
                    GameObject iq = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    iq.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Iq / 100f;
                    iq.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("智商");

                    GameObject looks = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    looks.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Looks / 100f;
                    looks.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("魅力");

                    GameObject economicLevel = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    economicLevel.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.EconomicLevel;
                    economicLevel.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("经济水平");
                }
                else if (instantiateName == "Friend")
                {

                }
                else
                {
                    // The null-conditional operators let a missing parent show as a blank name and
                    // age instead of throwing.
                    Person father = PersonCollection.Instance.FindPerson(person.Father);
                    Person mother = PersonCollection.Instance.FindPerson(person.Mother);
                    Text parents = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    parents.text = Utility.Text.Format(Localization.L.GetString("父母：{0}（{1}岁），{2}（{3}岁）"), father?.Name, father?.Age, mother?.Name, mother?.Age);

                    GameObject happiness = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    happiness.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Happiness / 100f;
                    happiness.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("心情");

                    GameObject health = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    health.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Health / 100f;
                    health.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("健康");

                    GameObject looks = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    looks.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Looks / 100f;
                    looks.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("魅力");

                    GameObject iq = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    iq.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Iq / 100f;
                    iq.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("智商");

                    GameObject eq = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    eq.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Eq / 100f;
                    eq.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("情商");

                    GameObject morality = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                    morality.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Moral / 100f;
                    morality.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("道德");
                }

                // Every living relative gets a relationship bar, whichever branch ran above.
                GameObject relationshipSlider = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
                relationshipSlider.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Relationship / 100f;
                relationshipSlider.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("关系");


                if (instantiateName == "Father" || instantiateName == "Mother")
                {
                    // A player older than 2 gets the pocket-money and accompany buttons. Younger
                    // players get only the hug button.
                    if ((UserInfo.Instance.Me.Age) > 2)
                    {
                        var askMoney = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                        askMoney.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("要零花钱");
                        askMoney.onClick.AddListener(() =>
                        {
                            HideAllPanel();
                            if (instantiateName == "Father")
                            {
                                #region 盈利

                                // Only an ask that YearData reports as the first one under this
                                // key pays out. Any other ask takes the refusal branch.
                                if (UserInfo.Instance.YearData.IsFirstDoSomething("AskFatherForMoney"))
                                {
                                    // The roll between 30 and 100 is scaled by the father's
                                    // EconomicLevel and truncated. For example, 60 × 0.5 gives 30,
                                    // while 30 × 0.01 gives 0.3, which truncates to 0 and produces
                                    // the no-money message.
                                    int money = (int)(Utility.Random.GetRandomInclusive(30, 100) * person.EconomicLevel);
                                    string message = string.Empty;

                                        if (money < 1)
                                        {
                                            message = Utility.Text.Format(Localization.L.GetString("我爸摸了摸我的头，并没有给钱"));
                                        }
                                        else
                                        {
                                            message = Utility.Text.Format(Localization.L.GetString("我爸给了我{0}元，并摸了摸我的头"), money);
                                        }

                                        // Swapping 我 for 你 turns the first-person history text
                                        // into second person for the dialog. The history entry
                                        // keeps the first-person version.
                                        MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("耶！"), Localization.L.GetString(message.Replace("我", "你")), Display.AddLast);
                                        UserInfo.Instance.UpdateMoney(money);
                                        MonoSingleton<HistoryRecord>.Instance().Append(message);
                                    

                                    #endregion
                                }
                                else
                                {
                                    #region 反噬

                                    // The refusal changes no money. It only shows a dialog and
                                    // logs the event.
                                    var message = Localization.L.GetString("我爸没有给我钱，并打了我一巴掌");
                                    MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("啊哦"), Localization.L.GetString(message.Replace("我", "你")), Display.AddLast);
                                    MonoSingleton<HistoryRecord>.Instance().Append(message);

                                    #endregion
                                }
                            }
                            else if (instantiateName == "Mother")
                            {
                                #region 盈利

                                // Same flow as the father's branch, but under its own YearData
                                // key, so asking one parent does not use up the other's first ask.
                                if (UserInfo.Instance.YearData.IsFirstDoSomething("AskMotherForMoney"))
                                {
                                    int money = (int)(Utility.Random.GetRandomInclusive(30, 100) * person.EconomicLevel);
                                    string message = string.Empty;

                                        if (money < 1)
                                        {
                                            message = Utility.Text.Format(Localization.L.GetString("我妈摸了摸我的头，并没有给钱"));
                                        }
                                        else
                                        {
                                            message = Utility.Text.Format(Localization.L.GetString("我妈给了我{0}元，并摸了摸我的头"), money);
                                        }

                                        MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("耶！"), Localization.L.GetString(message.Replace("我", "你")), Display.AddLast);
                                        UserInfo.Instance.UpdateMoney(money);
                                        MonoSingleton<HistoryRecord>.Instance().Append(message);
                                    

                                    #endregion
                                }
                                else
                                {
                                    #region 反噬

                                    var message = Localization.L.GetString("我妈没有给我钱，并狠狠地教育了我");
                                    MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("啊哦"), Localization.L.GetString(message.Replace("我", "你")), Display.AddLast);
                                    MonoSingleton<HistoryRecord>.Instance().Append(message);

                                    #endregion
                                }
                            }
                           
                            // Runs after either parent branch and closes the family dialog.
                            Destroy(customBg);
                        });

                        // Hidden once this person has been accompanied. SpendTimeWithPerson
                        // repeats the same check.
                        var walk = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                        walk.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("陪伴");
                        walk.gameObject.SetActive(!person.WhetherAccompanied);
                        walk.onClick.AddListener(() =>
                        {
                            SpendTimeWithPerson(person);
                            Destroy(customBg);
                        });
                    }
                    else
                    {
                        // The hug changes no state. It only closes this dialog and shows a result.
                        var hug = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                        hug.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("要抱抱");
                        hug.onClick.AddListener(() =>
                        {
                            Destroy(customBg);
                            MonoSingleton<Dialog>.Instance().ShowResultDialog("抱抱", Utility.Text.Format("你的{0}把你抱了起来", person.Appellation), Display.AddLast);
                        });
                    }
                }
                else if (instantiateName == "Lover")
                {
                    // This button's label and action depend on the stage. Married players get the
                    // review-wedding action, engaged players get the plan-wedding action, and
                    // players in neither stage get the break-up action.
                    var wedding = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);

                    string weddingActionName = string.Empty;

                    if (UserInfo.Instance.isWedding)
                    {
                        weddingActionName = Localization.L.GetString("回顾婚礼");
                    }
                    else if (UserInfo.Instance.isMarriage)
                    {
                        weddingActionName = Localization.L.GetString("计划婚礼");
                    }               
                    else
                    {
                        weddingActionName = Localization.L.GetString("分手");
                    }

                    wedding.transform.Find("Text").GetComponent<Text>().text = weddingActionName;

                    // The label is read back and compared with fresh GetString results when
                    // clicked. Dispatch therefore depends on the localization returning the same
                    // text both times.
                    string weddingAction = wedding.transform.Find("Text").GetComponent<Text>().text;

                    wedding.onClick.AddListener(() =>
                    {
                        Destroy(customBg);
                        if (weddingAction == Localization.L.GetString("回顾婚礼"))
                        {
                            Renewwedding();
                        }
                        else if (weddingAction == Localization.L.GetString("计划婚礼"))
                        {
                            PlanWeeding();
                        }
                        else
                        {
                            // Break-up goes through a confirmation dialog. BreakUp itself rechecks
                            // that this person is still the lover.
                            MonoSingleton<Dialog>.Instance().ShowConfirmDialog(Localization.L.GetString("哦漏！"), Utility.Text.Format(Localization.L.GetString("你确定要和{0}分手吗?"), person.Name), () => BreakUp(person));
                        }
                    });

                    var accompany = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                    accompany.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("陪伴");
                    accompany.gameObject.SetActive(!person.WhetherAccompanied);

                    accompany.onClick.AddListener(() =>
                    {
                        Destroy(customBg);
                        SpendTimeWithPerson(person);
                    });

                    if (UserInfo.Instance.isWedding || UserInfo.Instance.isMarriage)
                    {
                        accompany.interactable = true;
                        accompany.enabled = true;
                    }                  


                    // Passing true makes HaveABaby report a failed attempt. Passive calls stay
                    // silent on failure.
                    var haveBaby = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                    haveBaby.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("生孩子");

                    haveBaby.onClick.AddListener(() =>
                    {
                        HaveABaby(person, true);
                        Destroy(customBg);
                    });

                    var marriage = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);

                    string marriageActionName = string.Empty;

                    // Mirrors the wedding button. Married players can divorce, engaged players can
                    // call off the engagement, and everyone else can propose.
                    if (UserInfo.Instance.isWedding)
                    {
                        marriageActionName = Localization.L.GetString("离婚");
                    }
                    else if (UserInfo.Instance.isMarriage)
                    {
                        marriageActionName = Localization.L.GetString("取消订婚");
                    }
                    else
                    {
                        marriageActionName = Localization.L.GetString("求婚");
                    }

                    marriage.transform.Find("Text").GetComponent<Text>().text = marriageActionName;

                    string marriageAction = marriage.transform.Find("Text").GetComponent<Text>().text;

                    marriage.onClick.AddListener(() =>
                    {
                        Destroy(customBg);
                        if (marriageAction == Localization.L.GetString("离婚"))
                        {
                            Divorce();
                        }
                        else if (marriageAction == Localization.L.GetString("取消订婚"))
                        {
                            CallOffMarriage();
                        }
                        else
                        {
                            ProposeMarriage();
                        }
                    });
                }
                else if (instantiateName.Contains("Child"))
                {
                    // Child rows match by substring, so every "Child" + index slot reaches this
                    // branch.
                    var abandon = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                    abandon.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("抛弃");

                    abandon.onClick.AddListener(() =>
                    {
                        MonoSingleton<Dialog>.Instance().ShowConfirmDialog(Localization.L.GetString("哦漏！"), Utility.Text.Format(Localization.L.GetString("你确定要和抛弃{0}吗?"), person.Name), () =>
                        {
                            // Acts only while the id is still in the player's children. A repeated
                            // confirmation from the same dialog therefore only closes it.
                            if (UserInfo.Instance.Me.Children.Contains(person.InstanceID))
                            {
                                // Only Father is cleared. Mother and the person record itself are
                                // left as they are.
                                person.Appellation = null;
                                person.Father = null;

                                // Abandoning costs 30 morality.
                                UserInfo.Instance.UpdateMoral(-30);
                                UserInfo.Instance.Me.Children.Remove(person.InstanceID);
                                MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("你抛弃了{0}岁的{1}"), person.Age, person.Name));
                                MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("坏人"), Utility.Text.Format(Localization.L.GetString("你残忍的抛弃了{0}"), person.Name), Display.AddLast);
                                // Rebuilding renumbers the remaining child rows. The last slot's
                                // row is hidden by Init's hide loop.
                                Init();
                            }
                            // Runs whether or not the child was still listed. If the confirmation
                            // is declined, the family dialog stays open.
                            Destroy(customBg);
                        });
                    });


                    var accompany = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                    accompany.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("陪伴");
                    accompany.gameObject.SetActive(!person.WhetherAccompanied);

                    accompany.onClick.AddListener(() =>
                    {
                        SpendTimeWithPerson(person);
                        Destroy(customBg);
                    });

                }
            }

            // All branches end here, so the dialog is queued with a scale animation even when no
            // buttons were added.
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        #region 离婚
        /// <summary>
        /// Ends the relationship on both sides by clearing each one's Lover and the former lover's
        /// appellation. It does nothing if the person is no longer the player's lover.
        /// </summary>
        public void BreakUp(Person person)
        {
            if (UserInfo.Instance.Me.Lover == person.InstanceID)
            {
                person.Appellation = string.Empty;
                person.Lover = null;
                UserInfo.Instance.Me.Lover = null;
                MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("可惜不是你"), Utility.Text.Format(Localization.L.GetString("你和{0}分手了"), person.Name), Display.AddLast);
                MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("我和{0}分手了"), person.Name));
                Init();
            }
        }
        #endregion

        #region 结婚
        /// <summary>
        /// First of three divorce steps: this confirmation, then SureDevorce's settlement notice,
        /// then ActuallyDevorce. The spouse word is wife for a male player and husband otherwise.
        /// </summary>
        public void Divorce()
        {
            string spouse = UserInfo.Instance.Me.Gender == Gender.Male ? Localization.L.GetString("妻子")  : Localization.L.GetString("丈夫");
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
            dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("离婚");

            Transform content = dialog.Find("Content");
            Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            text.text = Utility.Text.Format(Localization.L.GetString("你确定和你的{0}离婚吗？"), spouse);

            Transform optionContainer = dialog.Find("OptionContainer");
            var confirm = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            confirm.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("确定");

            confirm.onClick.AddListener(() =>
            {
                Destroy(customBg);
                // The confirmation closes before the next dialog opens, so only one of the two is
                // on screen.
                SureDevorce();
            });

            var cancel = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            cancel.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("还是算了");

            cancel.onClick.AddListener(() =>
            {
                Destroy(customBg);
            });


            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        /// <summary>
        /// Uses the NoDestroy prefab, which already contains Content/Text and
        /// OptionContainer/Option. Those are found by name and filled instead of cloned.
        /// </summary>
        public void SureDevorce()
        {
            string spouse = UserInfo.Instance.Me.Gender == Gender.Male ? Localization.L.GetString("妻子") : Localization.L.GetString("丈夫");
            var dialog = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogNoDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            dialog.transform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
            dialog.transform.Find("Title").GetComponent<Text>().text = Localization.L.GetString("离婚");

            Transform content = dialog.transform.Find("Content");
            Text text = content.Find("Text").GetComponent<Text>();
            text.text = Localization.L.GetString("民政局裁定你们不需要任何和解金额来终结你的婚姻");
            Transform optionContainer = dialog.transform.Find("OptionContainer");
            var confirm = optionContainer.Find("Option").GetComponent<Button>();
            confirm.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("确定离婚");

            confirm.onClick.AddListener(() =>
            {
                // The state change runs before the dialog is destroyed.
                ActuallyDevorce();
                Destroy(dialog);
            });

            MonoSingleton<Dialog>.Instance().AddLast(dialog, AnimType.Scale);
        }

        /// <summary>
        /// Ends the marriage. It logs the divorce, clears both stage flags and the lover's
        /// appellation, and drops the player's Lover before rebuilding the list.
        /// </summary>
        public void ActuallyDevorce()
        {
            HidePanel();

            string spouse = UserInfo.Instance.Me.Gender == Gender.Male ? Localization.L.GetString("妻子") : Localization.L.GetString("丈夫");
            string content = Utility.Text.Format(Localization.L.GetString("我和我的{0}和平离婚"), spouse);

            MonoSingleton<HistoryRecord>.Instance().Append(content);

            UserInfo.Instance.isWedding = false;
            UserInfo.Instance.isMarriage = false;
            // The found lover is used without a null check, so the player must still have a
            // resolvable lover when this runs.
            Person lover = PersonCollection.Instance.FindPerson(UserInfo.Instance.Me.Lover);
            lover.Appellation = null;
            UserInfo.Instance.Me.Lover = null;



            Init();
        }
        #endregion

        #region 结婚结婚
        /// <summary>
        /// Randomly replays the wedding as either a bad or a warm memory, with a matching happiness
        /// change.
        /// </summary>
        public void Renewwedding()
        {
            HidePanel();

            string spouse = UserInfo.Instance.Me.Gender == Gender.Male ? Localization.L.GetString("妻子") : "丈夫";

            // Real2 yields a value in [0, 1), so roll lands from 0 to 99. Values below 50, which
            // is half of them, give the bad memory.
            int roll = (int)(MersenneTwister.MT19937.Real2() * 100);
            if (roll < 50)
            {
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
                dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("糟糕的回忆");

                Transform content = dialog.Find("Content");

                Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = Utility.Text.Format(Localization.L.GetString("你的{0}不愿意回想你们当年的婚礼"), spouse);
                // Unity's integer Range excludes its upper bound, so happiness drops by 0 to 11.
                // This branch writes no history.
                UserInfo.Instance.UpdateHappiness(-UnityEngine.Random.Range(0, 12));

                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }
            else
            {
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
                dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("温馨的回忆");

                Transform content = dialog.Find("Content");

                Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = Utility.Text.Format(Localization.L.GetString("你和你的{0}回忆了你们当年的婚礼，真的非常浪漫"), spouse);

                // Same 0 to 11 range, added instead of subtracted, and this branch also logs a
                // history entry.
                UserInfo.Instance.UpdateHappiness(UnityEngine.Random.Range(0, 12));

                string history = Utility.Text.Format(Localization.L.GetString("我和我的{0}回忆了我们当年的婚礼，真的非常浪漫"), spouse);
                MonoSingleton<HistoryRecord>.Instance().Append(history);

                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }
        }

        #region 计划婚礼

        /// <summary>
        /// Venue names shown in the planning dropdown. Start fills it, and each index must match
        /// the venue enum value with the same position.
        /// </summary>
        public List<string> VenueplaceList;
        #region 地点类型
        //地点类型
        public enum venue
        {
           /// <summary>
           /// Order matters: PlanWeeding casts the dropdown index to this enum, so index 0 is the
           /// first name in VenueplaceList, and so on.
           /// </summary>
           family,
           golf,
           restaurant,
           country,
           vineyard,
        }

        //监听切换地点
        public string venuepalse;  
        //当前地点花费
        public int venuemoney;
        //监听切换度蜜月地点
        public string honeyplace;  
        //当前度蜜月地点花费
        public int honeymoney; 
        //地点类型切换方法
        public void SwitchVenue(venue ve)
        {
            // Sets both the display name and the cost. For example, the third member sets the
            // third name and 600000. An undefined value leaves the previous name and cost in
            // place.
            switch (ve)
            {
                case venue.family:
                    venuepalse = Localization.L.GetString("自己家");
                    venuemoney = 150000;
                    break;
                case venue.golf:
                    venuepalse = Localization.L.GetString("礼堂");
                    venuemoney = 350000;
                    break;
                case venue.restaurant:
                    venuepalse = Localization.L.GetString("酒店");
                    venuemoney = 600000;
                    break;
                case venue.country:
                    venuepalse = Localization.L.GetString("海岛"); 
                    venuemoney = 1800000;
                    break;
                case venue.vineyard:
                    venuepalse = Localization.L.GetString("欧洲古堡");
                    venuemoney = 3200000;
                    break;
            }
        }
        #endregion

        //策划婚礼
        public void PlanWeeding()
        {
            // Opens the planning form: a venue dropdown filled from VenueplaceList and a honeymoon
            // dropdown listing every destination in the vacation database. Confirming passes the
            // chosen destination and the venue caption on to Actionhoneymoom.
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
            // The engaged flag is set as soon as the form opens, before any choice is made.
            UserInfo.Instance.isMarriage = true;
            dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("准备婚礼");

            Transform content = dialog.Find("Content");

            Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            text.text = Localization.L.GetString("婚期将至");

            Text text1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            text1.text = Localization.L.GetString("计划你的婚礼内容");

            Transform optionContainer = dialog.Find("OptionContainer");


            Text venueLabel = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, optionContainer);
            // The size fitters let each label take its text's preferred size inside the option
            // layout.
            var fit = venueLabel.gameObject.AddComponent<ContentSizeFitter>();
            fit.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            fit.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            venueLabel.text = Localization.L.GetString("选择结婚地点：");
            Dropdown venueDropDown = Instantiate(MonoSingleton<GameCanvas>.Instance().Dropdown, optionContainer);
            venueDropDown.AddOptions(VenueplaceList);


            Text honeymoonLabel = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, optionContainer);
            fit = honeymoonLabel.gameObject.AddComponent<ContentSizeFitter>();
            fit.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            fit.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            honeymoonLabel.text = Localization.L.GetString("选择度蜜月地点：");

            Dropdown honeymoonDropDown = Instantiate(MonoSingleton<GameCanvas>.Instance().Dropdown, optionContainer);

        



            // Without the vacation database, the honeymoon dropdown stays empty and no confirm
            // button is added.
            VacationDatabase database = Database.Instance.GetDatabase<VacationDatabase>();
            if (database != null)
            {
                foreach (var vacation in database.Vacations)
                {

                    honeymoonDropDown.AddOptions(vacation.Destinations.Select(destination => destination.Name).ToList());

                    var ready = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                    ready.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("准备好了");
                    ready.onClick.AddListener(() =>
                    {
                        // The venue is told by its place in the list, which is the same in every
                        // language; the caption is the localized name.
                        string venueplace = venueDropDown.captionText.text;

                        // Each case simply forwards its own value. What matters is that venuemoney
                        // is set here before Actionhoneymoom reads it.
                        switch ((venue)venueDropDown.value)
                        {
                            case venue.family:
                                SwitchVenue(venue.family);
                                break;

                            case venue.golf:
                                SwitchVenue(venue.golf);
                                break;

                            case venue.restaurant:
                                SwitchVenue(venue.restaurant);
                                break;

                            case venue.country:
                                SwitchVenue(venue.country);
                                break;

                            case venue.vineyard:
                                SwitchVenue(venue.vineyard);
                                break;
                        }

                        Destroy(customBg);
                        // First throws if no destination's name equals the caption, for example
                        // when the dropdown is empty. If two destinations share a name, the first
                        // one found is used.
                        Actionhoneymoom(database.Vacations.SelectMany(v => v.Destinations).First(destination => destination.Name == honeymoonDropDown.captionText.text), venueplace);

                    });

                }

            }

            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);

        }

        /// <summary>
        /// Shows the planned wedding and its total cost, then offers to go ahead, replan or cancel.
        /// </summary>
        public void Actionhoneymoom(Destination destination, string venueplace)
        {
            Person lover = PersonCollection.Instance.FindPerson(UserInfo.Instance.Me.Lover);


            // The total combines the honeymoon cost with the venue cost from the last SwitchVenue.
            // For example, 600000 plus a Cost of 20000 gives 620000.
            int allMoney = destination.Cost + venuemoney;

            // Fiancé or fiancée, chosen from the lover's gender.
            string loverName = lover.Gender == Gender.Male ? Localization.L.GetString("未婚夫") : Localization.L.GetString("未婚妻");

            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
            dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("准备婚礼");

            Transform content = dialog.Find("Content");

            Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            text.text = Utility.Text.Format(Localization.L.GetString("你选择和你的{0}{1}去{2}结婚，去{3}度蜜月"), loverName, lover.Name, venueplace, destination.Name);

            Text text1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            text1.text = Localization.L.GetString("花费：¥") + allMoney.ToString();
            Transform optionContainer = dialog.Find("OptionContainer");

            var option1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            option1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("出发吧");
           

            option1.onClick.AddListener(() =>
            {
                Destroy(customBg);

                LetDoit(venueplace, destination, allMoney);
            });

            var option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            option2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("重新规划");

            option2.onClick.AddListener(() =>
            {
                // Opens a fresh planning form before closing this one, so the venue cost is chosen
                // again from scratch.
                PlanWeeding();
                Destroy(customBg);
            });

            var option3 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            option3.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");

            option3.onClick.AddListener(() =>
            {
                // Cancelling logs the event and hides the panel. The engaged flag is left as it
                // was.
                Destroy(customBg);
                string history = Utility.Text.Format(Localization.L.GetString("我取消了和我的{0}{1}的婚礼"), loverName, lover.Name);
                MonoSingleton<HistoryRecord>.Instance().Append(history);
                HidePanel();
            });

            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);

        }

        /// <summary>
        /// Pays for and records the wedding and honeymoon, or reports that there is not enough
        /// money.
        /// </summary>
        public void LetDoit(string venueplace, Destination destination, int cost)
        {
            HidePanel();

            // The comparison is strict, so money exactly equal to the cost is refused. With 620000
            // and a cost of 620000, the insufficient-funds branch runs.
            if (UserInfo.Instance.Money > cost)
            {
                Person lover = PersonCollection.Instance.FindPerson(UserInfo.Instance.Me.Lover);
                UserInfo.Instance.UpdateMoney(-cost);
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
                dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("天作之合");

                Transform content = dialog.Find("Content");

                Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = Utility.Text.Format(Localization.L.GetString("你和{0}在{1}结婚了"), lover.Name, venueplace);

                Text text1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text1.text = Utility.Text.Format(Localization.L.GetString("你们去了{0}度蜜月"), destination.Name);

          

                string history = Utility.Text.Format(Localization.L.GetString("我和{0}在{1}结婚了"), lover.Name, venueplace);
                MonoSingleton<HistoryRecord>.Instance().Append(history);

                string history1 = Utility.Text.Format(Localization.L.GetString("我们去了{0}度蜜月"), destination.Name);
                MonoSingleton<HistoryRecord>.Instance().Append(history1);

                // Husband or wife, taken from the lover's gender.
                lover.Appellation = lover.Gender == Gender.Male ? "丈夫" : "妻子";
                // isWedding turns on while isMarriage is left as it is. Divorce clears both flags
                // together.
                UserInfo.Instance.isWedding = true;
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }
            else
            {
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
                dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("无奈");

                Transform content = dialog.Find("Content");

                Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = Localization.L.GetString("你们的余额不足以支付此次结婚、度蜜月的费用，只能无奈取消了");


                string history = Localization.L.GetString("我们的余额不足以支付此次结婚、度蜜月的费用，只能无奈取消了");
                MonoSingleton<HistoryRecord>.Instance().Append(history);

                // An integer Range of 1 to 10 excludes 10, so happiness drops by 1 to 9.
                UserInfo.Instance.UpdateHappiness(-UnityEngine.Random.Range(1, 10));


                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }
        }
        #endregion

        #endregion

        #region 结婚方法
        /// <summary>
        /// Asks the current lover to marry. Refusal lowers happiness. Acceptance raises it, sets
        /// the engaged flag, renames the lover, and fills their relationship to 100.
        /// </summary>
        public void ProposeMarriage()
        {
            Person person = PersonCollection.Instance.FindPerson(UserInfo.Instance.Me.Lover);

            int roll = (int)(MersenneTwister.MT19937.Real2() * 100);

            // Roll runs from 0 to 99. Values 41 to 99 (59 outcomes) are refusals, and values 0 to
            // 40 (41 outcomes) are acceptances.
            if (roll > 40)
            {
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
                dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("哦不！");

                Transform content = dialog.Find("Content");

                Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = Utility.Text.Format(Localization.L.GetString("你的{0}拒绝了你的求婚"), person.Appellation);
                string history = Utility.Text.Format(Localization.L.GetString("哦不！我的{0}拒绝了我的求婚"), person.Appellation);
                MonoSingleton<HistoryRecord>.Instance().Append(history);


                // Truncating Real2 × 10 gives a happiness change from 0 to 9.
                int happinessChange = (int)(MersenneTwister.MT19937.Real2() * 10);
                UserInfo.Instance.UpdateHappiness(-happinessChange);
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }
            else
            {
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
                UserInfo.Instance.isMarriage = true;
                dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("耶！");

                Transform content = dialog.Find("Content");

                Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = Utility.Text.Format(Localization.L.GetString("你的{0}接受了你的求婚"), person.Appellation);

                string history = Utility.Text.Format(Localization.L.GetString("耶！我的{0}接受了我的求婚"), person.Appellation);
                MonoSingleton<HistoryRecord>.Instance().Append(history);


                int happinessChange = (int)(MersenneTwister.MT19937.Real2() * 10);
                UserInfo.Instance.UpdateHappiness(happinessChange);
                // Fiancé or fiancée, taken from the lover's gender.
                person.Appellation = person.Gender == Gender.Male ? "未婚夫" : "未婚妻";
                // This first rebuild happens before the relationship is set. The second Init below
                // refreshes the bar so it shows the new full value.
                Init();
                person.Relationship = 100;
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                Init();
            }
        }

        /// <summary>
        /// Ends the engagement. It logs the event, lowers happiness by 0 to 9, clears the engaged
        /// flag, and resets the lover's appellation and relationship.
        /// </summary>
        public void CallOffMarriage()
        {
            Person person = PersonCollection.Instance.FindPerson(UserInfo.Instance.Me.Lover);

            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("爱情");
            dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("我再想想");

            Transform content = dialog.Find("Content");

            Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            text.text = Utility.Text.Format(Localization.L.GetString("你取消了和{0}的订婚"), person.Appellation);

            string history = Utility.Text.Format(Localization.L.GetString("我取消了和{0}的订婚"), person.Appellation);
            MonoSingleton<HistoryRecord>.Instance().Append(history);


            int happinessChange = (int)(MersenneTwister.MT19937.Real2() * 10);
            UserInfo.Instance.UpdateHappiness(-happinessChange);
            UserInfo.Instance.isMarriage = false;
            // The appellation is chosen from the player's gender. A female player gets the
            // boyfriend word, and any other player gets the girlfriend word.
            person.Appellation = UserInfo.Instance.Me.Gender == Gender.Female ? "男朋友" : "女朋友";
            // The relationship is reset to 50 whatever it was before.
            person.Relationship = 50;
            Init();
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);

        }

        #endregion

        /// <summary>
        /// Spends time with a relative once: picks a random activity the player qualifies for,
        /// shows and logs it, and raises the relationship.
        /// </summary>
        public void SpendTimeWithPerson(Person person)
        {
            // Once the flag is set, further calls return at once. No code here resets it.
            if (person.WhetherAccompanied)
                return;

            // The flag is set before the database lookup. If the database is missing, the chance
            // is used up with no effect.
            person.WhetherAccompanied = true;
            TextDatabase database = Database.Instance.GetDatabase<TextDatabase>();
            if (database != null)
            {
                WayOfAccompany wayOfAccompany = null;
                Condition condition = new Condition(UserInfo.Instance.Me);
                Function<bool> function;
                // Keeps drawing activities until one's condition passes for the player. The
                // database must therefore hold at least one activity whose condition is true, or
                // the loop never ends.
                do
                {
                    wayOfAccompany = database.RandomWayOfAccompany();
                    function = new Function<bool>(typeof(Condition), wayOfAccompany.Condition, wayOfAccompany.ConditionPara, null);
                } while (function.Invoke(condition) == false);

                string content = Utility.Text.Format(Localization.L.GetString("你陪同你的{0}{1}"), Localization.L.GetString(person.Appellation), wayOfAccompany.Content);

                MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("难忘的一天"), content, Display.AddLast);
                MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("我陪同我的{0}{1}"), Localization.L.GetString(person.Appellation), wayOfAccompany.Content));

                // The gain is then clamped into 0 to 100. For example, 97 + 6 = 103, which becomes
                // 100.
                person.Relationship += Utility.Random.GetRandom(5, 10);
                person.Relationship = Utility.Math.MinMaxControl(person.Relationship, 0, 100);
            }
            // Runs in every case, including when the database was missing.
            Init();
        }

        #endregion

        #region 功能函数

        #region 生孩子
        /// <summary>
        /// Asks whether to keep a pregnancy; person is whoever carries it (the player or the
        /// lover), and the relationship changes are applied to the player's partner.
        /// </summary>
        public void ShowPregnancyDialog(Person person)
        {
            // The partner is the player's lover when the player is carrying, and the carrier when
            // it is the lover.
            Person partner = person.IsMe() ? PersonCollection.Instance.FindPerson(UserInfo.Instance.Me.Lover) : person;
            GameObject dialog = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogNoDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            dialog.transform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("家庭");
            dialog.transform.Find("Title").GetComponent<Text>().text = Localization.L.GetString("家庭新成员");
            Transform content = dialog.transform.Find("Content");

            Text text = content.Find("Text").GetComponent<Text>();
            if (person.IsMe() == true)
            {
                text.text = Utility.Text.Format(Localization.L.GetString("你怀孕了，要把孩子生下来吗？"));
            }
            else
            {
                text.text = Utility.Text.Format(Localization.L.GetString("{0}怀孕了，要把孩子生下来吗？"), person.Name);
            }

            Transform optionContainer = dialog.transform.Find("OptionContainer");
            // The NoDestroy prefab already has one option button, which is reused for "keep". The
            // second button is cloned.
            Button option1 = optionContainer.Find("Option").GetComponent<Button>();
            option1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("留下");
            option1.onClick.AddListener(() =>
            {
                person.BeingPregnant = true;
                MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("我决定把孩子留下！")));
                // Keeping the child raises the partner's relationship by 20, clamped at 100. For
                // example, 90 becomes 100.
                partner.Relationship += 20;
                partner.Relationship = Utility.Math.MinMaxControl(partner.Relationship, 0, 100);

                Destroy(dialog);
            });

            Button option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            option2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("打掉");
            option2.onClick.AddListener(() =>
            {
                person.BeingPregnant = false;
                MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("我决定打掉孩子！")));
                // Ending the pregnancy lowers it by 30, clamped at 0. For example, 20 becomes 0.
                partner.Relationship -= 30;
                partner.Relationship = Utility.Math.MinMaxControl(partner.Relationship, 0, 100);

                Destroy(dialog);
            });

            MonoSingleton<Dialog>.Instance().AddLast(dialog, AnimType.Scale);
        }
        #endregion

        #region 收养
        /// <summary>
        /// Offers a random young child for adoption, with an editable first name and stat bars.
        /// Accepting makes the child one of the player's children.
        /// </summary>
        public void ShowAdoptDialog()
        {
            Person me = UserInfo.Instance.Me;
            // Both age bounds are strict, so only ages 31 to 49 qualify, and the player must own
            // at least one estate.
            bool canAdopt = me.Age > 30 && me.Age < 50 && me.MyEstates.Count > 0;
            if (!canAdopt)
            {
                MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("抱歉"), "你现在还没有能力收养孩子", Display.AddLast);
                return;
            }

            // Random gender, with an age from Utility.Random.GetRandom(0, 5).
            Person person = new Person((Gender)Enum.GetValues(typeof(Gender)).GetValue(Utility.Random.GetRandom(Enum.GetValues(typeof(Gender)).Length)), Utility.Random.GetRandom(0, 5));

            GameObject dialog = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogNoDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            dialog.transform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("家庭");
            dialog.transform.Find("Title").GetComponent<Text>().text = Localization.L.GetString("家庭新成员");
            Transform content = dialog.transform.Find("Content");

            Transform optionContainer = dialog.transform.Find("OptionContainer");

            Text text = content.Find("Text").GetComponent<Text>();
            text.text = Utility.Text.Format(Localization.L.GetString("福利院有一位{0}岁的{1}孩，是否要领养？"), person.Age, person.Gender == Gender.Male ? "男" : "女", person.Name);

            #region 更改名字
            // Prefilled with the generated first name. Whatever is in the field when the player
            // accepts becomes the child's first name.
            InputField nameInputField = Instantiate(MonoSingleton<GameCanvas>.Instance().InputField, optionContainer);
            nameInputField.text = person.FirstName;
            #endregion

            #region 健康、魅力、智商、情商、道德四属性的滑动条
            GameObject health = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
            health.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Health / 100f;
            health.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("健康");

            GameObject looks = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
            looks.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Looks / 100f;
            looks.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("魅力");

            GameObject iq = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
            iq.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Iq / 100f;
            iq.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("智商");

            GameObject eq = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
            eq.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Eq / 100f;
            eq.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("情商");

            GameObject morality = Instantiate(MonoSingleton<GameCanvas>.Instance().EasySlider, optionContainer);
            morality.transform.Find("Frame/Image").GetComponent<Image>().fillAmount = person.Moral / 100f;
            morality.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("道德");
            #endregion

            // Set before the choice. It only matters if the child is accepted and listed.
            person.Relationship = 20;

            Button option1 = optionContainer.Find("Option").GetComponent<Button>();
            // Moves the prefab's own option button below the stat bars that were cloned after it.
            option1.transform.SetSiblingIndex(optionContainer.childCount);
            option1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("领养");
            option1.onClick.AddListener(() =>
            {
                // The player fills the parent slot for their own gender, and the lover fills the
                // other. With no lover, that slot is null.
                if (UserInfo.Instance.Me.Gender == Gender.Male)
                {
                    person.Father = UserInfo.Instance.Me.InstanceID;
                    person.Mother = UserInfo.Instance.Me.Lover;
                }
                else
                {
                    person.Mother = UserInfo.Instance.Me.InstanceID;
                    person.Father = UserInfo.Instance.Me.Lover;
                }


                // The last name comes from the father when there is one, otherwise from the
                // mother, and falls back to the player's. A female player without a lover
                // therefore gives the child her own last name.
                if (person.Father == null)
                {
                    Person mother = PersonCollection.Instance.FindPerson(person.Mother);
                    person.LastName = mother?.LastName ?? UserInfo.Instance.Me.LastName;
                }
                else
                {
                    Person father = PersonCollection.Instance.FindPerson(person.Father);
                    person.LastName = father?.LastName ?? UserInfo.Instance.Me.LastName;
                }

                person.FirstName = nameInputField.text;
                MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("一位{0}岁的{1}成为了我们家庭的新成员，我会努力照顾好他的"), person.Age, person.Name));
                person.Appellation = person.Gender == Gender.Male ? "养子" : "养女";
                // The child is added to the player's list and shown by the Init that follows.
                UserInfo.Instance.Me.Children.Add(person.InstanceID);

                Init();

                Destroy(dialog);
            });

            var option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            option2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
            option2.onClick.AddListener(() =>
            {
                Destroy(dialog);

            });

            MonoSingleton<Dialog>.Instance().AddLast(dialog, AnimType.Scale);
        }
        #endregion

        #region 怀孕判定
        /// <summary>
        /// Rolls for a pregnancy between the player and their lover and opens the keep-or-end
        /// dialog for whoever carries. With active false, a failed roll is silent.
        /// </summary>
        public void HaveABaby(Person lover, bool active = false)
        {
            // No new attempt is allowed while either partner is already pregnant.
            if (lover.BeingPregnant ||
                UserInfo.Instance.Me.BeingPregnant)
            {
                MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("啊哦！"), "正怀孕呢，安全要紧", Display.AddLast);
                return;
            }

            // 同性不能生孩子
            if (lover.Gender == UserInfo.Instance.Me.Gender)
            {
                MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("啊哦！"), "很可惜，你们暂时不能生出孩子", Display.AddLast);
                return;
            }

            // The two values are multiplied and divided by 10000, so they act as percentages. For
            // example, 50 and 50 give 2500 / 10000 = 0.25.
            float probability = lover.PregnancyProbability * UserInfo.Instance.Me.PregnancyProbability / 10000f;

            // Real2 is in [0, 1), so the roll succeeds with exactly that probability.
            if (MersenneTwister.MT19937.Real2() < probability)
            {
                // With a male lover, the player carries the child. Otherwise the lover does.
                if (lover.Gender == Gender.Male)
                {
                    MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("我怀了{0}的孩子"), lover.Name));
                    ShowPregnancyDialog(UserInfo.Instance.Me);
                }
                else
                {
                    MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(Localization.L.GetString("{0}怀了我的孩子"), lover.Name));
                    ShowPregnancyDialog(lover);
                }
            }
            else
            {
                // Only player-initiated attempts report a failure.
                if (active)
                {
                    MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("再加把劲"), "你们努力了很久，但没有怀孕", Display.AddLast);
                }
            }
        }
        #endregion

        #endregion
    }
}
