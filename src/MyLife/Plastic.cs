/*
 * Runs a plastic-surgery menu in a Unity dialog UI. A button index goes through SwitchType and
 * PlasticAction to Surgery, which offers two doctors with randomly drawn names at two prices. The
 * chosen doctor opens a confirm dialog from Option1 or Option2, and confirming calls GetSurgery,
 * which checks money, charges, decides the outcome for that procedure and changes looks,
 * happiness, health and the history log. Sex change has its own chain: SexChange, then
 * SexChangeOption1 or SexChangeOption2, then GetSexChange, and one failure locks it for good.
 * State is shared through the UserInfo singleton and through Actionname, which ActionNumber
 * rewrites on every call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace MyLife
{
    /// <summary>
    /// HidePanel comes from Panel; GetSurgery and GetSexChange call it to close this panel once
    /// money has been taken. Nothing in this class assigns the GameObject fields, so they must be
    /// set before OnEnable runs its SetActive calls.
    /// </summary>
    public class Plastic:Panel
    {
        //按钮
        public Button EyelidButton;
        /// <summary>
        /// Shown only when the player is not female. OnEnable and a successful sex change in
        /// GetSexChange are the two places that toggle it.
        /// </summary>
        public GameObject Penisp;
        /// <summary>
        /// Always switched together with Brazilian and always the opposite of Penisp, so a female
        /// player sees both and any other player sees neither.
        /// </summary>
        public GameObject BrazilianLift;
        public GameObject Brazilian;
        public GameObject PlasticPanelGameObject;
        /// <summary>
        /// Holds the localized name of the procedure most recently passed to ActionNumber. OnEnable
        /// clears it, and an index outside 0 to 8 leaves the previous name in place.
        /// </summary>
        public string Actionname;
        public GameObject ActivitiesPanelGameObject;
        //价格
        private int m_BotoxPrice1 = 6000;
        /// <summary>
        /// Each procedure has a pair of prices. The value ending in 1 is charged when the first
        /// doctor (from GetName1) is picked, the one ending in 2 for the second doctor (from
        /// GetName2). In every pair here the second price is higher, e.g. Botox 6000 against 6500,
        /// nose 20000 against 40000.
        /// </summary>
        private int m_BotoxPrice2 = 6500;
        private int m_Eyelid1 = 6000;
        private int m_Eyelid2 = 10000;
        private int m_Face1 = 10000;
        private int m_Face2 = 20000;
        private int m_Liposuction1 = 6000;
        private int m_Liposuction2 = 27000;
        private int m_Nose1 = 20000;
        private int m_Nose2 = 40000;
        private int m_Tummy1 = 10000;
        private int m_Tummy2 = 25000;
        /// <summary>
        /// The sex change pair is not routed through PlasticAction; SexChangeOption1 and
        /// SexChangeOption2 read these two fields directly when their confirm buttons are clicked.
        /// </summary>
        private int m_SexChange1 = 300000;
        private int m_SexChange2 = 400000;
        private int m_Penis1 = 27000;
        private int m_Penis2 = 32000;
        private int m_Brazilian1 = 22000;
        private int m_Brazilian2 = 30000;
        private int m_Breast1 = 65000;
        private int m_Breast2 = 78000;
        /// <summary>
        /// Shows only the procedures for the current gender, each time the panel opens (a new life
        /// may have the other gender).
        /// </summary>
        void OnEnable()
        {
            // Cleared on each open so a procedure name from an earlier visit does not carry into
            // this one.
            Actionname = string.Empty;
            // Any gender value other than Female takes the else branch, so only a female player is
            // shown the Brazilian options and only a non-female player the Penisp option.
            if (Singleton<UserInfo>.Instance.Me.Gender==Gender.Female)
            {
                Brazilian.SetActive(true);
                BrazilianLift.SetActive(true);
                Penisp.SetActive(false);
            }
            else
            {
                Penisp.SetActive(true);
                Brazilian.SetActive(false);
                BrazilianLift.SetActive(false);
            }
        }
        void Update()
        {

        }
        /// <summary>
        /// Maps 1 to a random male name and 2 to a random female name from the NameDatabase; any
        /// other value leaves name empty and returns an empty string. Both names are requested on
        /// every call and only one of them is kept.
        /// </summary>
        public string GetallName(int i)
        {
            string name = string.Empty;
            // Looked up again on each call rather than cached, so every call reflects the database
            // the Database singleton holds at that moment.
            NameDatabase nameDatabase = Singleton<Database>.Instance.GetDatabase<NameDatabase>();
            if (nameDatabase == null)
            {
                Debug.Log("没有找到名称数据库");
            }
            string maleName = nameDatabase.GetRandomMaleName();
            string femaleName = nameDatabase.GetRandomFemaleName();
                switch (i)
            {
                case 1:
                    name= maleName;
                    break;
                case 2:
                    name = femaleName;
                    break;
            }

            return name;
        }
        /// <summary>
        /// Name for the first doctor: always male, and always paired with the price ending in 1.
        /// </summary>
        public string GetName1()
        {

            return GetallName(1);

        }
        /// <summary>
        /// Name for the second doctor: always female, and always paired with the price ending in 2.
        /// </summary>
        public string GetName2()
        {

            return GetallName(2);

        }

        /// <summary>
        /// Maps a 1-based button index to a procedure. For example t = 7 gives BrazilianLift, which
        /// PlasticAction turns into Surgery(6, 22000, 30000). Values outside 1 to 9 match no case
        /// and do nothing.
        /// </summary>
        public void SwitchType(int t)
        {
            switch (t)
            {
                case 1:
                    PlasticAction(PlasticType.Botiox);
                    break;
                case 2:
                    PlasticAction(PlasticType.Eyelid);
                    break;
                case 3:
                    PlasticAction(PlasticType.Face);
                    break;
                case 4:
                    PlasticAction(PlasticType.Liposuction);
                    break;
                case 5:
                    PlasticAction(PlasticType.Nose);
                    break;
                case 6:
                    PlasticAction(PlasticType.Tummy);
                    break;
                case 7:
                    PlasticAction(PlasticType.BrazilianLift);
                    break;
                case 8:
                    PlasticAction(PlasticType.Breast);
                    break;
                case 9:
                    PlasticAction(PlasticType.Penis);
                    break;
            }

        }

        /// <summary>
        /// The same index also picks the outcome table in GetSurgery. The result is stored in
        /// Actionname as well as returned.
        /// </summary>
        public string ActionNumber(int type)
        {
            // Takes the 0 to 8 index that PlasticAction passes to Surgery. Callers use the return
            // value inside dialog text and history entries, and each call also rewrites the shared
            // Actionname field as a side effect.
            switch (type)
            {
                case 0:
                    Actionname = Localization.L.GetString("除皱手术");
                    break;
                case 1:
                    Actionname = Localization.L.GetString("双眼皮手术");
                    break;
                case 2:
                    Actionname = Localization.L.GetString("拉皮手术");
                    break;
                case 3:
                    Actionname = Localization.L.GetString("抽脂手术");
                    break;
                case 4:
                    Actionname = Localization.L.GetString("隆鼻手术");
                    break;
                case 5:
                    Actionname = Localization.L.GetString("牙齿矫正");
                    break;
                case 6:
                    Actionname = Localization.L.GetString("提臀手术");
                    break;
                case 7:
                    Actionname = Localization.L.GetString("隆胸手术");
                    break;
                case 8:
                    Actionname = Localization.L.GetString("阴茎增大手术");
                    break;
            }
            return Actionname;
        }

        /// <summary>
        /// The first argument to Surgery is the index that ActionNumber and GetSurgery switch on, so
        /// 0 to 8 here must stay in step with those switches.
        /// </summary>
        public void PlasticAction(PlasticType type)
        {
            // PlasticType values without a case here fall through and open no dialog, so a new
            // procedure needs a case, a price pair, a name in ActionNumber and an outcome case in
            // GetSurgery.
            switch (type)
            {
                case PlasticType.Botiox:
                    Surgery(0, m_BotoxPrice1, m_BotoxPrice2);
                    break;
                case PlasticType.Eyelid:
                    Surgery(1, m_Eyelid1, m_Eyelid2);
                    break;
                case PlasticType.Face:
                    Surgery(2, m_Face1, m_Face2);
                    break;
                case PlasticType.Liposuction:
                    Surgery(3, m_Liposuction1, m_Liposuction2);
                    break;
                case PlasticType.Nose:
                    Surgery(4, m_Nose1, m_Nose2);
                    break;
                case PlasticType.Tummy:
                    Surgery(5, m_Tummy1, m_Tummy2);
                    break;
                case PlasticType.BrazilianLift:
                    Surgery(6, m_Brazilian1, m_Brazilian2);
                    break;
                case PlasticType.Breast:
                    Surgery(7, m_Breast1, m_Breast2);
                    break;
                case PlasticType.Penis:
                    Surgery(8, m_Penis1, m_Penis2);
                    break;
            }
        }
        public void Surgery(int type, int price1, int price2)
        {
            // The flag is per year and is set only when a paid surgery goes ahead in GetSurgery.
            // Cancelling or lacking money leaves it unset, so the player can try again.
            if (!Singleton<UserInfo>.Instance.YearData.isEnterPlastic)
            {
                // If the name database is missing, the method returns before any dialog is built,
                // so nothing is charged and no flag is set.
                NameDatabase nameDatabase = Singleton<Database>.Instance.GetDatabase<NameDatabase>();
                if (nameDatabase == null)
                {
                    Debug.Log("没有找到名称数据库");
                    return;
                }
                string maleName = nameDatabase.GetRandomMaleName();
                string femaleName = nameDatabase.GetRandomFemaleName();
                //生成对话
                GameObject customBg = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog,
                MonoSingleton<GameCanvas>.Instance().DialogContainer);
                //找组件
                Transform d = customBg.transform.Find("Dialog");
                // The dialog prefab must contain children named Dialog, Header, Title,
                // OptionContainer and Content; Transform.Find returns null for a missing name and
                // the GetComponent call after it would then throw.
                Transform header = d.Find("Header");
                header.GetComponent<Text>().text = Localization.L.GetString("整形");
                Transform title = d.Find("Title");
                title.GetComponent<Text>().text = Localization.L.GetString("整形手术");
                Transform optionCon = d.Find("OptionContainer");
                //内容
                Transform cusTxt = d.Find("Content");
                UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
                // ActionNumber(type) supplies the procedure name for the question and sets
                // Actionname as it does so.
                customTxt.text = Utility.Text.Format(Localization.L.GetString("指定哪一个整形外科医生进行{0}？"), ActionNumber(type));
                //选项
                string Doctor1 = GetName1();
                string Doctor2 = GetName2();

                //选项一
                UnityEngine.UI.Button op1 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
                op1.transform.Find("Text").GetComponent<Text>().text = Doctor1;
                //选项二
                UnityEngine.UI.Button op2 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
                op2.transform.Find("Text").GetComponent<Text>().text = Doctor2;
                //选项点击
                op1.GetComponent<Button>().onClick.AddListener(() => Option1(customBg, Doctor1, type, price1));
                op2.GetComponent<Button>().onClick.AddListener(() => Option2(customBg, Doctor2, type, price2));
                //选项三销毁对话
                UnityEngine.UI.Button op3 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
                op3.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
                // Cancelling only destroys the dialog; no flag or money changes, so Surgery can be
                // opened again straight away.
                op3.GetComponent<Button>().onClick.AddListener(() => DestroyCus(customBg));
                //添加到对话
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }
            else
            {
                // Reached when a paid surgery has already gone ahead this year: a notice with no
                // options is shown, and nothing is charged or recorded.
                GameObject customBgTapDestroy = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy,
                                                MonoSingleton<GameCanvas>.Instance().DialogContainer);
                ///对话部件
                Transform dialog = customBgTapDestroy.transform.Find("Dialog");
                Transform header = dialog.Find("Header");
                header.GetComponent<Text>().text = Localization.L.GetString("通知");
                Transform cusTxt = dialog.Find("Content");
                UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
                Transform title = dialog.Find("Title");
                title.GetComponent<Text>().text = Localization.L.GetString("整容");
                customTxt.text = Utility.Text.Format(Localization.L.GetString("今年已进行过整容，先修养一段时间吧"));
                MonoSingleton<Dialog>.Instance().AddLast(customBgTapDestroy, AnimType.Scale);
        }
        }
        /// <summary>
        /// Destroys the doctor-choice dialog first so only the confirm dialog remains on screen.
        /// Option2 is the same except for the price it shows and passes on, so a change to one
        /// should be mirrored in the other.
        /// </summary>
        public void Option1(GameObject cus, string DoctorName, int type, int price1)
        {
            UnityEngine.Object.Destroy(cus);
            //生成对话
            GameObject customBg = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog,
            MonoSingleton<GameCanvas>.Instance().DialogContainer);
            //找组件
            Transform d = customBg.transform.Find("Dialog");
            Transform header = d.Find("Header");
            header.GetComponent<Text>().text = Localization.L.GetString("整形");
            Transform title = d.Find("Title");
            // The title shows the procedure name rather than the generic surgery title used in the
            // choice dialog.
            title.GetComponent<Text>().text = ActionNumber(type);
            Transform optionCon = d.Find("OptionContainer");
            //内容
            Transform cusTxt = d.Find("Content");
            UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
            // ActionNumber is called here and for the title with the same index, so Actionname
            // ends up with the same value either way.
            customTxt.text = Utility.Text.Format(Localization.L.GetString("{0}将会为你进行{1}手术"), DoctorName, ActionNumber(type));
            UnityEngine.UI.Text customTxt1 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
            // The price is shown through FormatNumber, as in GetSurgery's shortage message.
            customTxt1.text = Localization.L.GetString("花费：¥") + Utility.Text.FormatNumber(price1);
            //选项一
            UnityEngine.UI.Button op1 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("进行手术");
            //选项二
            UnityEngine.UI.Button op2 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
            //选项点击
            op1.GetComponent<Button>().onClick.AddListener(delegate { GetSurgery(customBg, DoctorName, price1, type); });
            // Declining just closes the confirm dialog; the yearly flag stays unset, so the player
            // can pick again.
            op2.GetComponent<Button>().onClick.AddListener(delegate { NotGetSurgery(customBg); });
            //添加到对话
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }
        /// <summary>
        /// Mirror of Option1 for the second doctor, carrying price2 instead of price1.
        /// </summary>
        public void Option2(GameObject cus, string DoctorName, int type, int price2)
        {
            UnityEngine.Object.Destroy(cus);
            //生成对话
            GameObject customBg = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog,
            MonoSingleton<GameCanvas>.Instance().DialogContainer);
            //找组件
            Transform d = customBg.transform.Find("Dialog");
            Transform header = d.Find("Header");
            header.GetComponent<Text>().text = Localization.L.GetString("整形");
            Transform title = d.Find("Title");
            title.GetComponent<Text>().text = ActionNumber(type);
            Transform optionCon = d.Find("OptionContainer");
            //内容
            Transform cusTxt = d.Find("Content");
            UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
            customTxt.text = Utility.Text.Format(Localization.L.GetString("{0}将会为你进行{1}手术"), DoctorName, ActionNumber(type));
            UnityEngine.UI.Text customTxt1 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
            customTxt1.text = Localization.L.GetString("花费：¥") + Utility.Text.FormatNumber(price2);
            //选项一
            UnityEngine.UI.Button op1 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("进行手术");
            //选项二
            UnityEngine.UI.Button op2 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
            //选项点击
            op1.GetComponent<Button>().onClick.AddListener(delegate { GetSurgery(customBg, DoctorName, price2, type); });
            op2.GetComponent<Button>().onClick.AddListener(delegate { NotGetSurgery(customBg); });
            //添加到对话
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        /// <summary>
        /// Does the money check, payment and outcome in one step. The switch below is keyed on the
        /// same 0 to 8 index as ActionNumber, so the title text, history entry and stat changes all
        /// refer to the same procedure.
        /// </summary>
        public void GetSurgery(GameObject cus,string name,int price,int type)
        {
            // The confirm dialog is destroyed on both branches, so after a money shortage the
            // player has to start again from the panel.
            UnityEngine.Object.Destroy(cus);
            #region 钱不够
            // Strict comparison: money equal to the price is enough, e.g. exactly 6000 pays for a
            // 6000 surgery.
            if (price > Singleton<UserInfo>.Instance.Money)
            {
                GameObject customBgTapDestroy = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy,
                MonoSingleton<GameCanvas>.Instance().DialogContainer);
                ///对话部件
                Transform dialog = customBgTapDestroy.transform.Find("Dialog");
                Transform header = dialog.Find("Header");
                header.GetComponent<Text>().text = Localization.L.GetString("医疗");
                Transform title = dialog.Find("Title");
                title.GetComponent<Text>().text = Localization.L.GetString("钱不够");
                Transform cusTxt = dialog.Find("Content");
                UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
                // The shortage message names the doctor, not the procedure, and the line after it
                // repeats the price.
                customTxt.text = Utility.Text.Format(Localization.L.GetString("你所拥有的钱不足以支付{0}的手术费"), name);
                UnityEngine.UI.Text customTxt2 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
                customTxt2.text = Localization.L.GetString("花费：¥") + Utility.Text.FormatNumber(price);
                MonoSingleton<Dialog>.Instance().AddLast(customBgTapDestroy, AnimType.Scale);

            }
            #endregion
            else
            {
                // Counter, yearly flag and payment are applied before the outcome is decided, so a
                // failed surgery still costs the full price and still blocks further surgery until
                // the yearly flag is cleared.
                Singleton<UserInfo>.Instance.plasticTime++;
                Singleton<UserInfo>.Instance.YearData.isEnterPlastic = true;
                Singleton<UserInfo>.Instance.UpdateMoney(-price);
                // If Real2 returns a value in [0, 1), ran runs from 0 to 99, so a test such as ran
                // < 71 passes for 71 of the 100 possible values.
                int ran = (int)(MersenneTwister.MT19937.Real2() * 100);
                GameObject customBgTapDestroy = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy,
                    MonoSingleton<GameCanvas>.Instance().DialogContainer);
                ///对话部件
                Transform dialog = customBgTapDestroy.transform.Find("Dialog");
                Transform header = dialog.Find("Header");
                header.GetComponent<Text>().text = Localization.L.GetString("医疗");
                Transform cusTxt = dialog.Find("Content");
                UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
                // Every case follows one pattern: set the title and content, append a history
                // entry, then change looks, happiness and sometimes health. Only the success
                // threshold and the deltas differ, and an index outside 0 to 8 leaves the title
                // and content unset.
                switch (type)
                {
                    // Index 0 succeeds for ran 0 to 70, giving +10 looks and +10 happiness;
                    // failure takes 15 looks, 15 happiness and 5 health.
                    case 0:
                        if (ran < 71)
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("成功了");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}进行的很成功"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}，手术很成功"), ActionNumber(type));
                            // The history entry is built from the same ActionNumber name as the
                            // message, so both stay in the player's language.
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(10);
                            Singleton<UserInfo>.Instance.UpdateHappiness(10);
                        }
                        else
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("哦不！");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}很不幸失败了"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}很不幸失败了"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(-15);
                            Singleton<UserInfo>.Instance.UpdateHappiness(-15);
                            Singleton<UserInfo>.Instance.UpdateHealth(-5);
                        }
                        break;
                    // Index 1 has the same 71 in 100 chance; success gives +15 looks and +10
                    // happiness, and failure takes 20 looks and 10 happiness with no health
                    // change.
                    case 1:
                        if (ran < 71)
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("成功了");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}进行的很成功"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}，手术很成功"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(15);
                            Singleton<UserInfo>.Instance.UpdateHappiness(10);
                        }
                        else
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("哦不！");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}很不幸失败了"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}很不幸失败了"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(-20);
                            Singleton<UserInfo>.Instance.UpdateHappiness(-10);
                        }
                        break;
                    // Index 2 succeeds for ran below 76, i.e. 76 of 100 values; success gives +10
                    // looks and +15 happiness.
                    case 2:
                        if (ran < 76)
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("成功了");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}进行的很成功"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}，手术很成功"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(10);
                            Singleton<UserInfo>.Instance.UpdateHappiness(15);
                        }
                        else
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("哦不！");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}很不幸失败了"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}很不幸失败了"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(-10);
                            Singleton<UserInfo>.Instance.UpdateHappiness(-10);
                            Singleton<UserInfo>.Instance.UpdateHealth(-5);
                        }
                        break;
                    // Index 3 also has a 76 in 100 chance, but even success costs 5 health;
                    // failure takes 10 looks, 20 happiness and 10 health.
                    case 3:
                        if (ran < 76)
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("成功了");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}进行的很成功"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}，手术很成功"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(10);
                            Singleton<UserInfo>.Instance.UpdateHappiness(20);
                            Singleton<UserInfo>.Instance.UpdateHealth(-5);
                        }
                        else
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("哦不！");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}很不幸失败了"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}很不幸失败了"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(-10);
                            Singleton<UserInfo>.Instance.UpdateHappiness(-20);
                            Singleton<UserInfo>.Instance.UpdateHealth(-10);
                        }
                        break;
                    // Index 4 has a 66 in 100 chance; success gives +15 looks and +20 happiness,
                    // and failure takes 20 of each plus 10 health.
                    case 4:
                        if (ran < 66)
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("成功了");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}进行的很成功"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}，手术很成功"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(15);
                            Singleton<UserInfo>.Instance.UpdateHappiness(20);
                        }
                        else
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("哦不！");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}很不幸失败了"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}很不幸失败了"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(-20);
                            Singleton<UserInfo>.Instance.UpdateHappiness(-20);
                            Singleton<UserInfo>.Instance.UpdateHealth(-10);
                        }
                        break;
                    // Index 5 ignores ran. The first time, with isTouch false, it always succeeds
                    // and sets isTouch; every later time it always fails, since nothing in this
                    // class clears the flag.
                    case 5:
                        if (!Singleton<UserInfo>.Instance.isTouch)
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("成功了");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}进行的很成功"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}，手术很成功"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(10);
                            Singleton<UserInfo>.Instance.UpdateHappiness(10);
                            Singleton<UserInfo>.Instance.UpdateHealth(5);
                            // Setting this flag is what makes every later index 5 surgery take the
                            // failure branch.
                            Singleton<UserInfo>.Instance.isTouch = true;
                        }
                        else
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("哦不！");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}很不幸失败了"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}很不幸失败了"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(-5);
                            Singleton<UserInfo>.Instance.UpdateHappiness(-10);
                            Singleton<UserInfo>.Instance.UpdateHealth(-5);
                        }
                        break;
                    // Index 6 has a 66 in 100 chance; success gives +25 looks and +10 happiness.
                    case 6:
                        if (ran < 66)
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("成功了");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}进行的很成功"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}，手术很成功"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(25);
                            Singleton<UserInfo>.Instance.UpdateHappiness(10);
                        }
                        else
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("哦不！");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}很不幸失败了"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}很不幸失败了"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(-20);
                            Singleton<UserInfo>.Instance.UpdateHappiness(-15);
                            Singleton<UserInfo>.Instance.UpdateHealth(-10);
                        }
                        break;
                    // Index 7 has the lowest odds, 61 in 100, and the largest swings: +30 looks on
                    // success, and -25 looks, -20 happiness and -10 health on failure.
                    case 7:
                        if (ran < 61)
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("成功了");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}进行的很成功"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}，手术很成功"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(30);
                            Singleton<UserInfo>.Instance.UpdateHappiness(20);
                        }
                        else
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("哦不！");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}很不幸失败了"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}很不幸失败了"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(-25);
                            Singleton<UserInfo>.Instance.UpdateHappiness(-20);
                            Singleton<UserInfo>.Instance.UpdateHealth(-10);
                        }
                        break;
                    // Index 8 also succeeds for 61 of 100 values; its failure takes 20 health, the
                    // largest health loss in this switch.
                    case 8:
                        if (ran < 61)
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("成功了");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}进行的很成功"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}，手术很成功"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(25);
                            Singleton<UserInfo>.Instance.UpdateHappiness(20);
                        }
                        else
                        {
                            Transform title = dialog.Find("Title");
                            title.GetComponent<Text>().text = Localization.L.GetString("哦不！");
                            customTxt.text = Utility.Text.Format(Localization.L.GetString("你的{0}很不幸失败了"), ActionNumber(type));
                            string history = Utility.Text.Format(Localization.L.GetString("我进行了{0}很不幸失败了"), ActionNumber(type));
                            MonoSingleton<HistoryRecord>.Instance().Append(history);
                            Singleton<UserInfo>.Instance.UpdateLooks(-10);
                            Singleton<UserInfo>.Instance.UpdateHappiness(-25);
                            Singleton<UserInfo>.Instance.UpdateHealth(-20);
                        }
                        break;
                }
                // This panel and the activities panel are hidden only on the paid branch; after a
                // money shortage both stay open.
                HidePanel();
                // The result dialog is queued between the two hide calls, after all stat changes
                // for the outcome have been applied.
                MonoSingleton<Dialog>.Instance().AddLast(customBgTapDestroy, AnimType.Scale);
                MonoSingleton<GameCanvas>.Instance().Activities.HidePanel();
                // A second, independent draw: about one paid surgery in five, whether it succeeded
                // or failed, also starts a random event under the Cosmetic key.
                if (MersenneTwister.MT19937.Real2() < 0.2)
                {
                    MonoSingleton<EventTimeline>.Instance().RandomForEvent("Cosmetic", null);
                }
            }
        }
        /// <summary>
        /// Only closes the confirm dialog; money and flags stay unchanged.
        /// </summary>
        public void NotGetSurgery(GameObject customBg)
        {
            UnityEngine.Object.Destroy(customBg);
        }
        /// <summary>
        /// Unlike Surgery, this checks neither the yearly flag nor the lock flag before building
        /// the dialog. The lock is checked only after a doctor is picked, and a sex change never
        /// sets the yearly flag.
        /// </summary>
        public void SexChange()
        {
            //生成对话
            GameObject customBg = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog,
                MonoSingleton<GameCanvas>.Instance().DialogContainer);
            //找组件
            Transform d = customBg.transform.Find("Dialog");
            Transform header = d.Find("Header");
            header.GetComponent<Text>().text = Localization.L.GetString("整形");
            Transform title = d.Find("Title");
            title.GetComponent<Text>().text = Localization.L.GetString("整形手术");
            Transform optionCon = d.Find("OptionContainer");
            //内容
            Transform cusTxt = d.Find("Content");
            UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
            // Fixed text, so ActionNumber and Actionname are not touched on this path.
            customTxt.text = Localization.L.GetString("指定哪一个整形外科医生进行变性手术？");

            //选项
            string Doctor1 = GetName1();
            // Same naming rule as Surgery: the first doctor is male, the second female, each
            // paired with its own price field.
            string Doctor2 = GetName2();
            //选项一
            UnityEngine.UI.Button op1 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op1.transform.Find("Text").GetComponent<Text>().text = Doctor1;
            //选项二
            UnityEngine.UI.Button op2 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op2.transform.Find("Text").GetComponent<Text>().text = Doctor2;
            //选项点击
            op1.GetComponent<Button>().onClick.AddListener(() => SexChangeOption1(customBg, Doctor1));
            op2.GetComponent<Button>().onClick.AddListener(() => SexChangeOption2(customBg, Doctor2));
            //选项三
            UnityEngine.UI.Button op3 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op3.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
            // Cancel reuses DestroyCus, the same handler Surgery uses, so it changes nothing but
            // the dialog.
            op3.GetComponent<Button>().onClick.AddListener(() => DestroyCus(customBg));
          //添加到对话
            MonoSingleton<Dialog>.Instance().AddLast(customBg,AnimType.Scale);
        }
        //销毁对话
        void DestroyCus(GameObject cus)
        {
            // Shared by the cancel buttons of Surgery and SexChange; it only destroys the given
            // dialog.
            UnityEngine.Object.Destroy(cus);
        }
        //doctor1
        public void SexChangeOption1(GameObject cus, string DoctorName)
        {
            UnityEngine.Object.Destroy(cus);
            // Checked after the choice dialog is gone, so a locked player sees only the apology
            // and never a price or a confirm dialog.
            if (Singleton<UserInfo>.Instance.isSexChangedfalse)
            {
                MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("抱歉"),
                Localization.L.GetString("你不能再进行变性手术"), Display.AddLast);
                return;
            }
            //生成对话
            GameObject customBg = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog,
            MonoSingleton<GameCanvas>.Instance().DialogContainer);
            //找组件
            Transform d = customBg.transform.Find("Dialog");
            Transform header = d.Find("Header");
            header.GetComponent<Text>().text = Localization.L.GetString("整形");
            Transform title = d.Find("Title");
            title.GetComponent<Text>().text = Localization.L.GetString("变性手术");
            Transform optionCon = d.Find("OptionContainer");
            //内容
            Transform cusTxt = d.Find("Content");
            UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
            // Builds the sentence by appending a localized suffix to the name, while
            // SexChangeOption2 formats a key containing {0}; the two options therefore use
            // different localization entries.
            customTxt.text = DoctorName + (Localization.L.GetString("将会为你进行变性手术"));
            UnityEngine.UI.Text customTxt1 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
            // Uses a price key containing {0}, a different entry from the surgery dialogs, which
            // append the number to a separate key.
            customTxt1.text = Utility.Text.Format(Localization.L.GetString("花费：¥{0}"), Utility.Text.FormatNumber(m_SexChange1));
            //选项
            //选项一
            UnityEngine.UI.Button op1 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("进行手术");
            //选项二
            UnityEngine.UI.Button op2 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
            //选项点击
            op1.GetComponent<Button>().onClick.AddListener(delegate { GetSexChange(customBg, DoctorName, m_SexChange1); });
            op2.GetComponent<Button>().onClick.AddListener(delegate { NotGetSexChange(customBg); });
            //添加到对话
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }
        //doctor2
        public void SexChangeOption2(GameObject cus, string DoctorName)
        {
            // Mirror of SexChangeOption1 for the second doctor, with the same lock check first and
            // m_SexChange2 as the price.
            UnityEngine.Object.Destroy(cus);
            if (Singleton<UserInfo>.Instance.isSexChangedfalse)
            {
                MonoSingleton<Dialog>.Instance().ShowResultDialog(Localization.L.GetString("抱歉"),
                Localization.L.GetString("你不能再进行变性手术"), Display.AddLast);
                return;
            }
            //生成对话
            GameObject customBg = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog,
            MonoSingleton<GameCanvas>.Instance().DialogContainer);
            //找组件
            Transform d = customBg.transform.Find("Dialog");
            Transform header = d.Find("Header");
            header.GetComponent<Text>().text = Localization.L.GetString("整形");
            Transform title = d.Find("Title");
            title.GetComponent<Text>().text = Localization.L.GetString("变性手术");
            Transform optionCon = d.Find("OptionContainer");
            //内容
            Transform cusTxt = d.Find("Content");
            UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
            // Formats the name into a {0} key, unlike the concatenation in SexChangeOption1.
            customTxt.text = (Utility.Text.Format(Localization.L.GetString("{0}将会为你进行变性手术"), DoctorName));
            UnityEngine.UI.Text customTxt1 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
            customTxt1.text = Utility.Text.Format(Localization.L.GetString("花费：¥{0}"), Utility.Text.FormatNumber(m_SexChange2));
            //选项
            //选项一
            UnityEngine.UI.Button op1 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("进行手术");
            //选项二
            UnityEngine.UI.Button op2 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionCon);
            op2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
            //选项点击
            op1.GetComponent<Button>().onClick.AddListener(delegate { GetSexChange(customBg, DoctorName, m_SexChange2); });
            op2.GetComponent<Button>().onClick.AddListener(delegate { NotGetSexChange(customBg); });
            //添加到对话
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }
        //doctor1and2
        public void GetSexChange(GameObject cus, string name, int price)
        {
            // Serves both doctors; which price field was read is decided by the option method that
            // wired the button.
            UnityEngine.Object.Destroy(cus);
            #region 钱不够
            // Same rule as GetSurgery: money equal to the price is enough.
            if (price > Singleton<UserInfo>.Instance.Money)
            {
                GameObject customBgTapDestroy = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy,
                MonoSingleton<GameCanvas>.Instance().DialogContainer);
                ///对话部件
                Transform dialog = customBgTapDestroy.transform.Find("Dialog");
                Transform header = dialog.Find("Header");
                header.GetComponent<Text>().text = Localization.L.GetString("医疗");
                Transform title = dialog.Find("Title");
                title.GetComponent<Text>().text = Localization.L.GetString("钱不够");
                Transform cusTxt = dialog.Find("Content");
                UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
                customTxt.text = Utility.Text.Format(Localization.L.GetString("你所拥有的钱不足以支付{0}的手术费"), name);
                UnityEngine.UI.Text customTxt2 = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
                // The price is appended without FormatNumber, so 300000 appears as plain digits.
                customTxt2.text = Localization.L.GetString("花费：¥") + price;
                MonoSingleton<Dialog>.Instance().AddLast(customBgTapDestroy, AnimType.Scale);

            }
            #endregion
            else
            {
                // Payment and hiding both panels happen before the roll, so a failure still costs
                // the full price. No surgery counter or yearly flag is changed on this path.
                Singleton<UserInfo>.Instance.UpdateMoney(-price);
                HidePanel();
                    MonoSingleton<GameCanvas>.Instance().Activities.HidePanel();
                // Random.Range with int bounds excludes the upper bound, so it returns 0 to 99 and
                // this test passes for 56 of the 100 values.
                if (UnityEngine.Random.Range(0, 100) < 56)
                {
                    GameObject customBgTapDestroy = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy,
                    MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    ///对话部件
                    Transform dialog = customBgTapDestroy.transform.Find("Dialog");
                    Transform header = dialog.Find("Header");
                    header.GetComponent<Text>().text = Localization.L.GetString("医疗");
                    Transform title = dialog.Find("Title");
                    title.GetComponent<Text>().text = Localization.L.GetString("成功了");
                    Transform cusTxt = dialog.Find("Content");
                    UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
                    customTxt.text = Localization.L.GetString("你的变性手术进行的很成功");
                    // Success gives +20 looks and costs 10 health, with no happiness change.
                    Singleton<UserInfo>.Instance.UpdateLooks(20);
                    Singleton<UserInfo>.Instance.UpdateHealth(-10);
                    //性别更改
                    if (Singleton<UserInfo>.Instance.Me.Gender == Gender.Female)
                    {
                        Singleton<UserInfo>.Instance.Me.Gender = Gender.Male;
                        Penisp.SetActive(true);
                        Brazilian.SetActive(false);
                        BrazilianLift.SetActive(false);
                    }
                    else
                    {
                        Singleton<UserInfo>.Instance.Me.Gender = Gender.Female;
                        Brazilian.SetActive(true);
                        BrazilianLift.SetActive(true);
                        Penisp.SetActive(false);
                    }
                    // Refreshes the player info display so it matches the gender just written to
                    // UserInfo.
                    MonoSingleton<PlayerInfo>.Instance().UpdateGenderUI();

                    string history = Localization.L.GetString("我进行了变性手术,手术很成功");
                    MonoSingleton<HistoryRecord>.Instance().Append(history);
                    // The success entry is appended to the history before the dialog is queued,
                    // unlike GetSurgery, which queues the dialog after HidePanel.
                    MonoSingleton<Dialog>.Instance().AddLast(customBgTapDestroy, AnimType.Scale);
                }

                else
                {
                    GameObject customBgTapDestroy = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy,
                    MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    ///对话部件
                    Transform dialog = customBgTapDestroy.transform.Find("Dialog");
                    Transform header = dialog.Find("Header");
                    header.GetComponent<Text>().text = Localization.L.GetString("医疗");
                    Transform title = dialog.Find("Title");
                    title.GetComponent<Text>().text = Localization.L.GetString("哦不！");
                    Transform cusTxt = dialog.Find("Content");
                    UnityEngine.UI.Text customTxt = UnityEngine.Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, cusTxt);
                    customTxt.text = Localization.L.GetString("你的变性手术失败了，你不能再进行变性手术了");
                    // Int Range(5, 15) gives 5 to 14, and another 15 is taken below, so looks fall
                    // by 20 to 29 in all; e.g. a draw of 9 gives 9 + 15 = 24.
                    Singleton<UserInfo>.Instance.UpdateLooks(-UnityEngine.Random.Range(5, 15));
                    string history = Localization.L.GetString("我的变性手术失败了，我不能再进行变性手术了");
                    MonoSingleton<HistoryRecord>.Instance().Append(history);
                    MonoSingleton<Dialog>.Instance().AddLast(customBgTapDestroy, AnimType.Scale);
                    // Once this flag is set, SexChangeOption1 and SexChangeOption2 refuse every later sex change
                    // before any dialog or charge is shown.
                    Singleton<UserInfo>.Instance.isSexChangedfalse = true;
                    // Failure also costs 25 health and 15 happiness; that health loss is larger
                    // than any failure in GetSurgery, where the most is 20.
                    Singleton<UserInfo>.Instance.UpdateLooks(-15);
                    Singleton<UserInfo>.Instance.UpdateHealth(-25);
                    Singleton<UserInfo>.Instance.UpdateHappiness(-15);
                }
            }
        }
        /// <summary>
        /// Declining only closes the confirm dialog; money and the lock flag stay unchanged.
        /// </summary>
        public void NotGetSexChange(GameObject customBg)
        {
            UnityEngine.Object.Destroy(customBg);
        }
    }
}
