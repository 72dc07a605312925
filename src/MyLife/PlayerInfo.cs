/*
 * Drives the player's top bar and profile panel. Start caches Text and Image references from this
 * object's children and from the profile panel held by GameCanvas. Each Update…UI method then
 * reads the current player from the UserInfo singleton and writes one value into those cached
 * widgets, so Start must have run before any of them is called. UpdateAllProperty refreshes the
 * profile fields in one call, while money and occupation have their own calls. The Show… methods
 * build dialogs from GameCanvas prefabs, queue them on the Dialog singleton, and on a button click
 * change UserInfo state, append a history line and destroy the dialog.
 */
using UnityEngine;
using UnityEngine.UI;



namespace MyLife
{
    /// <summary>
    /// Must sit on the top-bar object whose children are named Name, Money, Avatar, Occupation/Text
    /// and Occupation/Image, because Start looks them up by those exact paths.
    /// </summary>
    public class PlayerInfo : MonoSingleton<PlayerInfo>
    {
        /// <summary>
        /// 个人信息面板
        /// </summary>
        Transform ProfilePanel;
        /// <summary>
        /// 姓名文本
        /// </summary>
        Text m_Name;
        /// <summary>
        /// 金钱文本
        /// </summary>
        Text m_Money;
        /// <summary>
        /// 性别文本
        /// </summary>
        Text m_Gender;
        /// <summary>
        /// 所处地区文本
        /// </summary>
        Text m_Location;
        /// <summary>
        /// 教育文本
        /// </summary>
        [HideInInspector]
        public Text Education;
        /// <summary>
        /// 年龄文本
        /// </summary>
        [HideInInspector]
        public Text AgeI;
        /// <summary>
        /// 头衔文本
        /// </summary>
        [HideInInspector]
        public Text ProfilePanelOccuption;

        /// <summary>
        /// Top-bar occupation label and icon, both written by UpdateOccuptionUI.
        /// </summary>
        Text m_OccuptionText;
        Image m_OccuptionImage;

        /// <summary>
        /// Public so the sexuality dialog's button handlers can write the chosen orientation into
        /// it. UpdateAgeUI shows or hides its GameObject.
        /// </summary>
        [HideInInspector]
        public Text Sexuality;        // 性取向

        Text m_ProfilePanelName;       // 个人面板里的名字

        /// <summary>
        /// Bar fill images for the six stats. Each Update method sets the fill from the stat value
        /// and picks a color from the stat's band.
        /// </summary>
        Image m_HaIImage;             // 个人面板的快乐度图片
        Image m_HeIImage;             // 个人面板的健康度图片
        Image m_IqIImage;             // 个人面板的智力图片
        Image m_LoIImage;             // 个人面板的颜值图片
        Image m_EqIImage;             // 个人面板的悟性图片
        Image m_MoIImage;             // 个人面板的德行图片

        /// <summary>
        /// Refreshed from the player's avatar sprite inside UpdateAgeUI rather than in a method of
        /// its own.
        /// </summary>
        Image m_Avatar;                // 头像

        private void Start()
        {
            // On iPhone X devices the bar is moved to a fixed anchored y of -70, so it sits below
            // the top of the screen.
            if (DeviceGeneration.IsiPhoneX)
            {
                // anchoredPosition returns a Vector2 copy, so the copy is changed and then
                // assigned back. Setting .y on the property directly would not compile.
                Vector2 position = transform.GetComponent<RectTransform>().anchoredPosition;
                position.y = -70;
                transform.GetComponent<RectTransform>().anchoredPosition = position;
            }
            // Transform.Find returns null for a missing path, so a renamed child makes the
            // GetComponent call throw here, and every field after it stays null.
            m_Name = transform.Find("Name").GetComponent<Text>();
            m_Money = transform.Find("Money").GetComponent<Text>();
            m_Avatar = transform.Find("Avatar").GetComponent<Image>();

            // GameCanvas must already hold its ProfilePanel reference. Transform.Find also reaches
            // inactive children, so the panel can be hidden while these lookups run.
            ProfilePanel = MonoSingleton<GameCanvas>.Instance().ProfilePanel;
            m_HaIImage = ProfilePanel.Find("Dialog/Happiness/Frame/Image").GetComponent<Image>();
            m_HeIImage = ProfilePanel.Find("Dialog/Health/Frame/Image").GetComponent<Image>();
            m_IqIImage = ProfilePanel.Find("Dialog/IQ/Frame/Image").GetComponent<Image>();
            m_LoIImage = ProfilePanel.Find("Dialog/Looks/Frame/Image").GetComponent<Image>();
            m_EqIImage = ProfilePanel.Find("Dialog/EQ/Frame/Image").GetComponent<Image>();
            m_MoIImage = ProfilePanel.Find("Dialog/Moral/Frame/Image").GetComponent<Image>();
            m_Gender = ProfilePanel.Find("Dialog/Content/Gender").GetComponent<Text>();
            AgeI = ProfilePanel.Find("Dialog/Content/Age").GetComponent<Text>();
            m_Location = ProfilePanel.Find("Dialog/Content/Location").GetComponent<Text>();
            ProfilePanelOccuption = ProfilePanel.Find("Dialog/Content/Occupation").GetComponent<Text>();
            Education = ProfilePanel.Find("Dialog/Content/Education").GetComponent<Text>();
            Sexuality = ProfilePanel.Find("Dialog/Content/Sexuality").GetComponent<Text>(); //性取向
            m_ProfilePanelName = ProfilePanel.Find("Dialog/Content/Name").GetComponent<Text>();

            // The occupation widgets are looked up on this bar, not on the profile panel.
            // ProfilePanelOccuption above is the panel's own occupation line.
            m_OccuptionText = transform.Find("Occupation/Text").GetComponent<Text>();
            m_OccuptionImage = transform.Find("Occupation/Image").GetComponent<Image>();
        }

        /// <summary>
        /// 更新所有个人属性
        /// </summary>
        public void UpdateAllProperty()
        {
            // Age runs first because it also toggles the sexuality and occupation lines and swaps
            // the avatar. Money and occupation are not refreshed here and need UpdateMoneyUI and
            // UpdateOccuptionUI.
            UpdateAgeUI();
            UpdateNameUI();
            UpdateGenderUI();
            UpdateLocationUI();
            UpdateHappinessUI();
            UpdateHealthUI();
            UpdateLooksUI();
            UpdateIQUI();
            UpdateEQUI();
            UpdateMoralUI();
        }

        /// <summary>
        /// 更新年龄文本
        /// </summary>
        public void UpdateAgeUI()
        {

            AgeI.text = Utility.Text.Format(Localization.L.GetString("年龄：{0}岁"), Singleton<UserInfo>.Instance.Me.Age);
            // The threshold is strict. At age 5 both lines are hidden, and from age 6 they are
            // shown.
            if (Singleton<UserInfo>.Instance.Me.Age > 5)
            {
                Sexuality.gameObject.SetActive(true);
                ProfilePanelOccuption.gameObject.SetActive(true);
            }
            else
            {
                Sexuality.gameObject.SetActive(false);
                ProfilePanelOccuption.gameObject.SetActive(false);
            }

            // The avatar is refreshed here, so it changes whenever the age display is updated.
            m_Avatar.sprite = Singleton<UserInfo>.Instance.Me.Avatar.Sprite;
        }

        /// <summary>
        /// 更新金钱文本
        /// </summary>
        public void UpdateMoneyUI()
        {
            // UpdateMoneyUI is not part of UpdateAllProperty, so callers that change money call it
            // on their own.
            m_Money.text = Utility.Text.FormatNumber("¥{0}", Singleton<UserInfo>.Instance.Money);
            // Zero counts as non-negative and is drawn green. Only a debt, for example -1, turns
            // the text red.
            if (Singleton<UserInfo>.Instance.Money >= 0)
            {
                m_Money.color = new Color32(77, 152, 70, 255);
            }
            else
            {
                m_Money.color = Color.red;
            }
        }

        /// <summary>
        /// 更新名字文本
        /// </summary>
        public void UpdateNameUI()
        {
            // Last name comes first and the two parts are joined with no separator.
            m_Name.text = Utility.Text.Format("{0}{1}", Singleton<UserInfo>.Instance.Me.LastName, Singleton<UserInfo>.Instance.Me.FirstName);
            // Reuses the text just built, so the bar and the profile panel always show the same
            // name.
            m_ProfilePanelName.text = Localization.L.GetString("姓名：") + m_Name.text;
        }

        /// <summary>
        /// 更新出生地文本
        /// </summary>
        public void UpdateLocationUI()
        {
            m_Location.text = Localization.L.GetString("出生地：") + Singleton<UserInfo>.Instance.Me.Location;
        }

        /// <summary>
        /// 更新快乐度
        /// </summary>
        public void UpdateHappinessUI()
        {
            // The stat is treated as a 0–100 scale. For example, 25 gives a fill of 0.25, and
            // Image clamps the fill to the 0–1 range.
            m_HaIImage.GetComponent<Image>().fillAmount = Singleton<UserInfo>.Instance.Me.Happiness / 100f;

            // Three bands: 11–30 is orange, 10 or below is dark red, and 31 or above gets the
            // stat's own color. Tracing the values, 10 is red, 11 and 30 are orange, and 31 is
            // blue.
            if (Singleton<UserInfo>.Instance.Me.Happiness > 10 && Singleton<UserInfo>.Instance.Me.Happiness < 31)
            {
                m_HaIImage.GetComponent<Image>().color = new Color32(253, 127, 4, 255);
            }
            else if (Singleton<UserInfo>.Instance.Me.Happiness < 11)
            {
                m_HaIImage.GetComponent<Image>().color = new Color32(180, 29, 0, 255);
            }
            else
            {
                // Only this last branch differs between the stats. It gives each bar its own color
                // when the value is healthy.
                m_HaIImage.GetComponent<Image>().color = new Color32(17, 180, 219, 255);
            }
        }

        /// <summary>
        /// 更新健康度
        /// </summary>
        public void UpdateHealthUI()
        {
            // Same 0–100 fill and the same three bands as happiness. A health of 30 fills 0.3 and
            // turns orange.
            m_HeIImage.GetComponent<Image>().fillAmount = Singleton<UserInfo>.Instance.Me.Health / 100f;

            if (Singleton<UserInfo>.Instance.Me.Health > 10 && Singleton<UserInfo>.Instance.Me.Health < 31)
            {
                m_HeIImage.GetComponent<Image>().color = new Color32(253, 127, 4, 255);
            }
            else if (Singleton<UserInfo>.Instance.Me.Health < 11)
            {
                m_HeIImage.GetComponent<Image>().color = new Color32(180, 29, 0, 255);
            }
            else
            {
                m_HeIImage.GetComponent<Image>().color = new Color32(7, 140, 228, 255);
            }
        }

        /// <summary>
        /// 更新智力
        /// </summary>
        public void UpdateIQUI()
        {
            // Same fill and banding as the other stats. Above 30, the IQ bar takes its own yellow
            // tone.
            m_IqIImage.GetComponent<Image>().fillAmount = Singleton<UserInfo>.Instance.Me.Iq / 100f;

            if (Singleton<UserInfo>.Instance.Me.Iq > 10 && Singleton<UserInfo>.Instance.Me.Iq < 31)
            {
                m_IqIImage.GetComponent<Image>().color = new Color32(253, 127, 4, 255);
            }
            else if (Singleton<UserInfo>.Instance.Me.Iq < 11)
            {
                m_IqIImage.GetComponent<Image>().color = new Color32(180, 29, 0, 255);
            }
            else
            {
                m_IqIImage.GetComponent<Image>().color = new Color32(255, 183, 0, 255);
            }
        }

        /// <summary>
        /// 更新颜值
        /// </summary>
        public void UpdateLooksUI()
        {
            // Same fill and banding as the other stats. Above 30, the looks bar turns green.
            m_LoIImage.GetComponent<Image>().fillAmount = Singleton<UserInfo>.Instance.Me.Looks / 100f;

            if (Singleton<UserInfo>.Instance.Me.Looks > 10 && Singleton<UserInfo>.Instance.Me.Looks < 31)
            {
                m_LoIImage.GetComponent<Image>().color = new Color32(253, 127, 4, 255);
            }
            else if (Singleton<UserInfo>.Instance.Me.Looks < 11)
            {
                m_LoIImage.GetComponent<Image>().color = new Color32(180, 29, 0, 255);
            }
            else
            {
                m_LoIImage.GetComponent<Image>().color = new Color32(3, 189, 91, 255);
            }
        }

        /// <summary>
        /// 更新悟性
        /// </summary>
        public void UpdateEQUI()
        {
            // Same fill and banding as the other stats. Above 30, the EQ bar gets its own orange
            // tone.
            m_EqIImage.GetComponent<Image>().fillAmount = Singleton<UserInfo>.Instance.Me.Eq / 100f;

            if (Singleton<UserInfo>.Instance.Me.Eq > 10 && Singleton<UserInfo>.Instance.Me.Eq < 31)
            {
                m_EqIImage.GetComponent<Image>().color = new Color32(253, 127, 4, 255);
            }
            else if (Singleton<UserInfo>.Instance.Me.Eq < 11)
            {
                m_EqIImage.GetComponent<Image>().color = new Color32(180, 29, 0, 255);
            }
            else
            {
                m_EqIImage.GetComponent<Image>().color = new Color32(255, 132, 0, 255);
            }
        }

        /// <summary>
        /// 更新道德
        /// </summary>
        public void UpdateMoralUI()
        {
            // Same fill and lower bands as the other stats. Values of 10 or below show dark red.
            m_MoIImage.GetComponent<Image>().fillAmount = Singleton<UserInfo>.Instance.Me.Moral / 100f;

            if (Singleton<UserInfo>.Instance.Me.Moral > 10 && Singleton<UserInfo>.Instance.Me.Moral < 31)
            {
                m_MoIImage.GetComponent<Image>().color = new Color32(253, 127, 4, 255);
            }
            else if (Singleton<UserInfo>.Instance.Me.Moral < 11)
            {
                m_MoIImage.GetComponent<Image>().color = new Color32(180, 29, 0, 255);
            }
            else
            {
                m_MoIImage.GetComponent<Image>().color = new Color32(253, 127, 4, 255);
            }

        }

        /// <summary>
        /// 更新性别
        /// </summary>
        public void UpdateGenderUI()
        {
            // Any value other than Female shows the male label.
            m_Gender.text = Singleton<UserInfo>.Instance.Me.Gender == Gender.Female ? Localization.L.GetString("性别：女") : Localization.L.GetString("性别：男");
        }

        /// <summary>
        /// Opens a three-choice dialog. Each choice sets the player's orientation, records it in
        /// the history, updates the panel line and closes the dialog.
        /// </summary>
        public void ShowSexualityDialog()
        {
            // The dialog is created under GameCanvas's DialogContainer. Its Header, Title, Content
            // and OptionContainer children are looked up by name below.
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform customTransform = customBg.transform.Find("Dialog");
            customTransform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("通知");
            customTransform.Find("Title").GetComponent<Text>().text = Localization.L.GetString("性取向");

            //设置介绍文本
            Transform contentTransform = customTransform.Find("Content");
            Text newText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, contentTransform);
            newText.text = Localization.L.GetString("顺从自己的内心做出选择");
            //设置选项
            Transform optionContainer = customTransform.Find("OptionContainer");
            // Each option is a separate Button instance, and its label lives in a child named
            // Text.
            Button option = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            option.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我是异性恋");
            option.onClick.AddListener(() =>
            {
                // The enum is fully qualified because the field named Sexuality in this class
                // hides the enum type inside this class.
                Singleton<UserInfo>.Instance.Me.Sexuality = MyLife.Sexuality.Heterosexual;
                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("遵从自己内心的选择，我是异性恋"));
                Sexuality.text = Localization.L.GetString("性取向：异性恋");
                // Destroying the root removes the whole dialog, including the other two buttons,
                // so only one choice can be made.
                Destroy(customBg);
            });

            Button option1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            option1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我是同性恋");
            option1.onClick.AddListener(() =>
            {
                Singleton<UserInfo>.Instance.Me.Sexuality = MyLife.Sexuality.Homosexual;
                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("遵从自己内心的选择，我是同性恋"));
                Sexuality.text = Localization.L.GetString("性取向：同性恋");
                Destroy(customBg);
            });

            Button option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            option2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我是双性恋");
            option2.onClick.AddListener(() =>
            {
                Singleton<UserInfo>.Instance.Me.Sexuality = MyLife.Sexuality.Bisexual;
                MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("遵从自己内心的选择，我是双性恋"));
                Sexuality.text = Localization.L.GetString("性取向：双性恋");
                Destroy(customBg);
            });

            // AddLast queues the dialog with a scale animation after the buttons are wired.
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        /// <summary>
        /// Writes the occupation both to the profile panel line and to the top bar, then picks the
        /// top-bar icon from the life status.
        /// </summary>
        public void UpdateOccuptionUI()
        {
            ProfilePanelOccuption.text = Utility.Text.Format(Localization.L.GetString("职业：{0}"), Singleton<UserInfo>.Instance.Me.Occupation);

            m_OccuptionText.text = Utility.Text.Format("{0}", Singleton<UserInfo>.Instance.Me.Occupation);
            // Each status loads its icon from a Resources path. A status not listed leaves the
            // previous sprite in place, and a missing asset makes Resources.Load return null,
            // which clears the icon.
            switch (Singleton<UserInfo>.Instance.Me.LifeStatus)
            {
                case LifeStatus.Infant:
                    m_OccuptionImage.sprite = Resources.Load<Sprite>("UI/Menu/Infant_0");
                    break;
                case LifeStatus.Student:
                    m_OccuptionImage.sprite = Resources.Load<Sprite>("UI/Menu/Bag");
                    break;
                case LifeStatus.Unemployed:
                    m_OccuptionImage.sprite = Resources.Load<Sprite>("UI/Menu/Unemployed");
                    break;
                case LifeStatus.Employed:
                    m_OccuptionImage.sprite = Resources.Load<Sprite>("UI/Menu/工作");
                    break;
                case LifeStatus.MilitaryService:
                    m_OccuptionImage.sprite = Resources.Load<Sprite>("UI/Menu/MilitaryService");
                    break;
                case LifeStatus.Retirement:
                    m_OccuptionImage.sprite = Resources.Load<Sprite>("UI/Menu/Retirement");
                    break;
                case LifeStatus.Prison:
                    m_OccuptionImage.sprite = Resources.Load<Sprite>("UI/Menu/监狱");
                    break;
                case LifeStatus.Death:
                    m_OccuptionImage.sprite = Resources.Load<Sprite>("UI/Menu/mubei");
                    break;
            }
        }

        /// <summary>
        /// Shows a surgery dialog that either performs or reverses the procedure, depending on the
        /// isActionLigation flag in UserInfo.
        /// </summary>
        public void ShowLigationPanel()
        {
            // The flag is false before the first operation, so this branch offers the procedure
            // and the else branch offers to reverse it.
            if (!Singleton<UserInfo>.Instance.isActionLigation)
            {
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform customTransform = customBg.transform.Find("Dialog");
                customTransform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("医疗");
                customTransform.Find("Title").GetComponent<Text>().text = Localization.L.GetString("手术");

                Transform contentTransform = customTransform.Find("Content");
                Text newText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, contentTransform);
                newText.text = Localization.L.GetString("确定进行结扎手术吗？");
                Text newPriceText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, contentTransform);

                // The price is rolled once when the dialog opens. The lambda below captures it, so
                // the amount shown is the amount charged.
                int price = 0;
                if (Singleton<UserInfo>.Instance.Me.Gender == Gender.Male)
                {
                    // Random.Range with ints excludes the upper bound, so men pay 500–999 and
                    // women pay 1000–1499.
                    price = UnityEngine.Random.Range(500, 1000);
                }
                else
                {
                    price = UnityEngine.Random.Range(1000, 1500);
                }
                newPriceText.text = Localization.L.GetString("花费：¥" + price);

                Transform optionContainer = customTransform.Find("OptionContainer");
                Button option = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                option.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("进行手术");
                option.onClick.AddListener(() =>
                {
                    // All panels are hidden before the money check, so they close whether or not
                    // the player can pay.
                    Panel.HideAllPanel();
                    // Money is read at click time, not when the dialog opened. Having exactly the
                    // price is enough to pay.
                    if (Singleton<UserInfo>.Instance.Money < price)
                    {
                        MonoSingleton<Dialog>.Instance().ShowNoMoneyDialog();
                    }
                    else
                    {
                        Singleton<UserInfo>.Instance.UpdateMoney(-price);
                        // The current probability is saved before it is zeroed, so the reversal
                        // can restore it later.
                        Singleton<UserInfo>.Instance.PregnancyProbabilityBeforeLigation = Singleton<UserInfo>.Instance.Me.PregnancyProbability;
                        Singleton<UserInfo>.Instance.Me.PregnancyProbability = 0;
                        MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("结扎手术进行的很成功"));
                        // The flag is set only on success. A failed payment leaves it false, so
                        // the next call offers the procedure again.
                        Singleton<UserInfo>.Instance.isActionLigation = true;
                    }
                    // The dialog is destroyed on both paths, including after the no-money dialog
                    // is shown.
                    Destroy(customBg);
                });

                // The decline button only closes the dialog. It charges nothing and changes no
                // state.
                Button option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                option2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
                option2.onClick.AddListener(() =>
                {
                    Destroy(customBg);
                });

                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }
            else
            {
                // This reversal dialog is built the same way as the first branch, with different
                // text, prices and effects.
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform customTransform = customBg.transform.Find("Dialog");
                customTransform.Find("Header").GetComponent<Text>().text = Localization.L.GetString("医疗");
                customTransform.Find("Title").GetComponent<Text>().text = Localization.L.GetString("手术");

                Transform contentTransform = customTransform.Find("Content");
                Text newText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, contentTransform);
                newText.text = Localization.L.GetString("确定进行解除结扎手术吗？");
                Text newPriceText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, contentTransform);

                int price = 0;
                if (Singleton<UserInfo>.Instance.Me.Gender == Gender.Male)
                {
                    // Reversal costs more: men pay 1000–2999 and women pay 3000–4999, since the
                    // upper bound is excluded.
                    price = UnityEngine.Random.Range(1000, 3000);
                }
                else
                {
                    price = UnityEngine.Random.Range(3000, 5000);
                }
                newPriceText.text = Localization.L.GetString("花费：¥" + price);

                Transform optionContainer = customTransform.Find("OptionContainer");
                Button option = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                option.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("进行手术");
                option.onClick.AddListener(() =>
                {
                    Panel.HideAllPanel();
                    if (Singleton<UserInfo>.Instance.Money < price)
                    {
                        MonoSingleton<Dialog>.Instance().ShowNoMoneyDialog();
                    }
                    else
                    {
                        // The flag is cleared only when the player can pay, so a failed payment
                        // keeps the procedure in place.
                        Singleton<UserInfo>.Instance.isActionLigation = false;
                        Singleton<UserInfo>.Instance.UpdateMoney(-price);
                        // Restores the probability saved before the procedure. The saved value
                        // stays in UserInfo until the next procedure overwrites it.
                        Singleton<UserInfo>.Instance.Me.PregnancyProbability = Singleton<UserInfo>.Instance.PregnancyProbabilityBeforeLigation;
                        MonoSingleton<HistoryRecord>.Instance().Append(Localization.L.GetString("解除结扎手术进行的很成功"));
                    }
                    Destroy(customBg);
                });

                Button option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                option2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
                option2.onClick.AddListener(() =>
                {
                    Destroy(customBg);
                });

                // Queued the same way as the first branch's dialog, with the scale animation.
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }

        }
    }
}
