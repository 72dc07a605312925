/*
 * Offers four paid therapy treatments through a confirm dialog, then charges for them and applies
 * their effects. A UI call to SwitchAlternativeType picks a treatment by a 1-based number.
 * AlternativeAction attaches its price and a 0-based type index, ShowAlternativeDoctor builds the
 * confirm dialog, and Doit charges the player and reports the result. The 0-based index links the
 * steps: ActionNumber turns it into the displayed name, and Doit uses it to pick the happiness
 * gain.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using Localization;

namespace MyLife
{
    /// <summary>
    /// Treatments in the order SwitchAlternativeType numbers them 1 to 4; AlternativeAction gives
    /// them type indices 0 to 3.
    /// </summary>
    public enum AlternativeDoctor
    {
        Acupuncture,
        Chiropractor,
        HomeopathicDoctor,
        ColonHydrotherapy
    }

    public class TrationalDoctorPanel : Panel
    {
        //理疗界面
        public string Actionname;

        /// <summary>
        /// Actionname starts empty here and afterwards holds the last name set by ActionNumber.
        /// </summary>
        private void Start()
        {
            Actionname = string.Empty;
        }

        /// <summary>
        /// 不同的医疗方式
        /// </summary>
        public string ActionNumber(int type)
        {
            // Types 0 to 3 match the indices AlternativeAction passes. Any other value leaves
            // Actionname as it was, so the previous name, or the empty string after Start, is
            // returned.
            switch (type)
            {
                case 0:
                    Actionname = L.GetString("针灸");
                    break;
                case 1:
                    Actionname = L.GetString("按摩");
                    break;
                case 2:
                    Actionname = L.GetString("足疗");
                    break;
                case 3:
                    Actionname = L.GetString("水疗");
                    break;
            }
            return Actionname;
        }




        public void SwitchAlternativeType(int t)
        {
            // t is 1-based, one more than the type index used later. Values outside 1 to 4 match
            // no case, so no dialog opens.
            switch (t)
            {
                case 1:
                    AlternativeAction(AlternativeDoctor.Acupuncture);
                    break;
                case 2:
                    AlternativeAction(AlternativeDoctor.Chiropractor);
                    break;
                case 3:
                    AlternativeAction(AlternativeDoctor.HomeopathicDoctor);
                    break;
                case 4:
                    AlternativeAction(AlternativeDoctor.ColonHydrotherapy);
                    break;
            }
        }






        #region 另类医生
        private void AlternativeAction(AlternativeDoctor alt)
        {
            string optionText = L.GetString("参加理疗");
            string feeLabel = L.GetString("费用：¥");
            // Prices are 180, 160, 168 and 358 for the four treatments. The second argument is the
            // index ActionNumber expects, so the dialog title matches the name in info.
            switch (alt)
            {
                case AlternativeDoctor.Acupuncture:
                    string title = L.GetString("针灸");
                    int price = 180;
                    string info = L.GetString("今天去做一下") + title;
                    ShowAlternativeDoctor(price, 0, info, feeLabel, optionText);
                    break;
                case AlternativeDoctor.Chiropractor:
                    string massage = L.GetString("按摩");
                    int price2 = 160;
                    string info2 = L.GetString("今天去做一下") + massage;
                    ShowAlternativeDoctor(price2, 1, info2, feeLabel, optionText);
                    break;
                case AlternativeDoctor.HomeopathicDoctor:
                    string footMassage = L.GetString("足疗");
                    int price3 = 168;
                    string info3 = L.GetString("今天去做一下") + footMassage;
                    ShowAlternativeDoctor(price3, 2, info3, feeLabel, optionText);
                    break;
                case AlternativeDoctor.ColonHydrotherapy:
                    string hydrotherapy = L.GetString("水疗");
                    int price4 = 358;
                    string info4 = L.GetString("今天去做一下") + hydrotherapy;
                    ShowAlternativeDoctor(price4, 3, info4, feeLabel, optionText);
                    break;
            }
        }

        private void ShowAlternativeDoctor(int price, int type, string info, string feeLabel, string optionText)
        {
            // The title comes from ActionNumber(type), which also overwrites Actionname. The fee
            // is appended as a raw integer, e.g. 358, without number formatting.
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("理疗");   //标题
            dialog.Find("Title").GetComponent<Text>().text = ActionNumber(type);
            Transform content = dialog.Find("Content");

            Text tempText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            tempText.text = info;

            Text priceText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            priceText.text = feeLabel + price;
            //选项
            Transform optionContainer = dialog.Find("OptionContainer");

            Button option = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            option.gameObject.SetActive(true);
            option.transform.Find("Text").GetComponent<Text>().text = optionText;
            // Both buttons capture customBg so either can close this dialog. Price and type are
            // captured too, so Doit needs no lookup.
            option.GetComponent<Button>().onClick.AddListener(delegate { Doit(customBg, price, type); });

            Button noOption = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            noOption.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            noOption.GetComponent<Button>().onClick.AddListener(delegate { DestroyCus(customBg); });

            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        private void DestroyCus(GameObject cus)
        {
            Destroy(cus);
        }

        private void Doit(GameObject cus, int price, int type)
        {
            // The confirm dialog is closed first on both paths, so only the result dialog remains.
            Destroy(cus);
            // With too little money nothing is charged and no stats change; only a notice with the
            // fee is shown.
            if (Singleton<UserInfo>.Instance.Money < price)
            {
                GameObject customBg =
                    Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("医疗");    //标题
                dialog.Find("Title").GetComponent<Text>().text = L.GetString("钱不够");
                Transform content = dialog.Find("Content");

                Text tempText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                tempText.text = L.GetString("你所拥有的钱不足以支付本次理疗的费用") + ActionNumber(type);

                Text priceText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                priceText.text = L.GetString("费用：¥") + price;
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
            }
            else
            {
                Singleton<UserInfo>.Instance.UpdateMoney(-price);
                GameObject customBg =
                Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("医疗");    //标题
                dialog.Find("Title").GetComponent<Text>().text = ActionNumber(type);
                Transform content = dialog.Find("Content");

                Text tempText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                tempText.text = Utility.Text.Format(L.GetString("你去做了一下{0}"), ActionNumber(type));

                // The stat gains are given only when this check passes, and the key is shared by
                // all four treatments. The charge and the history entry happen either way.
                if (Singleton<UserInfo>.Instance.YearData.IsFirstDoSomething("enteralter"))
                {
                    // Range with int arguments excludes the upper bound. Happiness therefore rises
                    // by 1–2, 2–3, 2–4 or 3–5 for types 0 to 3, and health by 1–3.
                    switch (type)
                    {
                        case 0:
                            Singleton<UserInfo>.Instance.UpdateHappiness(UnityEngine.Random.Range(1, 3));
                            break;
                        case 1:
                            Singleton<UserInfo>.Instance.UpdateHappiness(UnityEngine.Random.Range(2, 4));
                            break;
                        case 2:
                            Singleton<UserInfo>.Instance.UpdateHappiness(UnityEngine.Random.Range(2, 5));
                            break;
                        case 3:
                            Singleton<UserInfo>.Instance.UpdateHappiness(UnityEngine.Random.Range(3, 6));
                            break;
                    }
                    Singleton<UserInfo>.Instance.UpdateHealth(UnityEngine.Random.Range(1, 4));
                    
                }

                string tempHistory = Utility.Text.Format(L.GetString("你去做了一下{0}"), ActionNumber(type));
                MonoSingleton<HistoryRecord>.Instance().Append(tempHistory);
                
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                // Panels are hidden only after a paid treatment; the not-enough-money path leaves
                // them open.
                Panel.HideAllPanel();
            }

        }
        #endregion
    }
}
