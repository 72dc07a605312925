/*
 * Runs the doctor menu. SwitchDoctorType picks a medical doctor or a healer, DoctorAction builds
 * the texts and fee, and ShowTreatmentPanel builds a dialog whose buttons lead to Doctor or
 * GetWitchDoctor. Doctor charges a consultation and lists the player's sicknesses with random
 * treatment prices, which CureInfo checks against money before rolling a cure. Each step destroys
 * the dialog it was opened from, passed in as cus. With the medical doctor, fees are shown,
 * checked and charged only when the player's age is above 17. The healer path checks and charges
 * without an age test.
 */
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class DoctorsPanel : Panel
    {
        /// <summary>
        /// Returns a male name for 1, a female name for 2, and an empty string for any other value.
        /// Both names are drawn even though only one is used, and both are null if the name
        /// database is missing.
        /// </summary>
        public string GetAllName(int gender)
        {
            string name = string.Empty;
            var db = Singleton<Database>.Instance.GetDatabase<NameDatabase>();
            string maleName = db?.GetRandomMaleName();
            string femaleName = db?.GetRandomFemaleName();
            switch (gender)
            {
                case 1:
                    name = maleName;
                    break;

                case 2:
                    name = femaleName;
                    break;
            }

            return name;
        }

        /// <summary>
        /// Fixed gender 1, so the first medical option is always a male name.
        /// </summary>
        public string GetName1()
        {
            return GetAllName(1);
        }
        /// <summary>
        /// Fixed gender 2, so the second medical option is always a female name.
        /// </summary>
        public string GetName2()
        {
            return GetAllName(2);
        }

        /// <summary>
        /// 1 opens the medical doctor, 2 the healer, and any other value does nothing.
        /// </summary>
        public void SwitchDoctorType(int t)
        {
            switch (t)
            {
                case 1:
                    DoctorAction(Doctors.MedicalDoctor);
                    break;

                case 2:
                    DoctorAction(Doctors.WitchDoctor);
                    break;
            }
        }
        private void DoctorAction(Doctors doc)
        {
            // The four localized names are built on every call, and only the healer path picks one
            // of them.
            string[] elixirs = new string[] { L.GetString("神仙土"), L.GetString("铃兰散"), L.GetString("九转丹"), L.GetString("海龙液") };
            switch (doc)
            {
                case Doctors.MedicalDoctor:
                    string title = L.GetString("医生");
                    string info = L.GetString("请问您要咨询哪一位医生？");
                    string feeLabel = L.GetString("咨询费：¥");
                    // The same fee is later charged by Doctor only for adults.
                    int fee = 50;
                    // These option strings also serve as the doctor's name in every later dialog
                    // of the consultation.
                    string option1 = GetName1() + L.GetString("医生");
                    string option2 = GetName2() + L.GetString("医生");
                    ShowTreatmentPanel(title, info, feeLabel, fee, option1, option2, doc, string.Empty);
                    break;
                case Doctors.WitchDoctor:
                    // Range with int bounds excludes the upper bound, so elixirIndex is 0..3 and
                    // always indexes the four entries of elixirs.
                    var elixirIndex = UnityEngine.Random.Range(0, 4);
                    string healerTitle = L.GetString("方士");
                    // The same randomly chosen index is used for the info text and for the elixir
                    // passed on, so the dialog and the death text name the same item.
                    string healerInfo = L.GetString("方士给你提供了") + elixirs[elixirIndex];
                    string healerFeeLabel = L.GetString("花费：¥");
                    int healerFee = 204;
                    string acceptOption = L.GetString("求取仙药");
                    string cancelOption = L.GetString("我再想想");
                    // The cancel text is passed as option2 but never shows, because
                    // ShowTreatmentPanel hides the second button on this path.
                    ShowTreatmentPanel(healerTitle, healerInfo, healerFeeLabel, healerFee, acceptOption, cancelOption, doc, elixirs[elixirIndex]);
                    break;
            }
        }

        private void ShowTreatmentPanel(string title, string info, string feeLabel, int price, string option1, string option2, Doctors doc, string elixir)
        {
            GameObject obj = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform t = obj.transform.Find("Dialog");
            // The header is fixed for both doctor types; only the title uses the passed title.
            t.Find("Header").GetComponent<Text>().text = L.GetString("医生");
            t.Find("Title").GetComponent<Text>().text = title;
            Transform c = t.Find("Content");
            Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
            text.text = info;
            // Age above 17 means 18 or older, the same threshold at which Doctor charges the fee.
            if (Singleton<UserInfo>.Instance.Me.Age > 17)
            {
                Text text1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                text1.text = feeLabel + price;
            }

            var optionContainer = t.Find("OptionContainer");
            Button btn = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            btn.transform.Find("Text").GetComponent<Text>().text = option1;
            btn.gameObject.SetActive(true);
            Button btn1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            btn1.transform.Find("Text").GetComponent<Text>().text = option2;
            btn1.gameObject.SetActive(true);
            // The choice of listener depends on doc. Medical buttons consult the doctor named on
            // them, while for the healer only the first button is live and accepts the elixir.
            switch (doc)
            {
                case Doctors.MedicalDoctor:

                    btn.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // Sicks is read when the button is clicked, not when the panel is built,
                        // so the list is current at consultation time.
                        Doctor(Singleton<UserInfo>.Instance.Me.Sicks, option1, price, obj);
                    });
                    btn1.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        Doctor(Singleton<UserInfo>.Instance.Me.Sicks, option2, price, obj);
                    });
                    break;
                case Doctors.WitchDoctor:
                    btn.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        GetWitchDoctor(info, price, obj, elixir);
                    });
                    // Hidden rather than left without a listener, so the healer offer shows only
                    // accept plus the shared cancel button.
                    btn1.gameObject.SetActive(false);
                    break;
            }
            // Added last on both paths, so it always sits below the doctor options.
            Button btn2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
            btn2.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            btn2.GetComponent<Button>().onClick.AddListener(() =>
            {
                DestroyCus(obj);
            });

            MonoSingleton<Dialog>.Instance().AddLast(obj, AnimType.Scale);
        }

        private void DestroyCus(GameObject cus)
        {
            Destroy(cus);
        }
        /// <summary>
        /// Money blocks the consultation only for adults, so minors always get through without
        /// being charged. In both outcomes the consultation dialog cus is destroyed.
        /// </summary>
        private void Doctor(List<string> sicks, string doctorname, int fee, GameObject cus)
        {
            if (Singleton<UserInfo>.Instance.Money < fee && Singleton<UserInfo>.Instance.Me.Age > 17)
            {
                Debug.Log("cccccccccc");
                GameObject noMoneyDialog = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform t = noMoneyDialog.transform.Find("Dialog");
                t.Find("Header").GetComponent<Text>().text = L.GetString("医疗");
                t.Find("Title").GetComponent<Text>().text = L.GetString("咨询失败");
                Transform c = t.Find("Content");

                Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                text.text = Utility.Text.Format(L.GetString("你所拥有的钱不足以支付{0}的咨询费"), doctorname);

                Text text1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                text1.text = L.GetString("咨询费：¥") + fee;


                Text text2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                text2.text = L.GetString("可用余额：¥") + Singleton<UserInfo>.Instance.Money;
                // Destroyed here as well, so a failed payment returns the player to no treatment
                // dialog at all.
                Destroy(cus);
                MonoSingleton<Dialog>.Instance().AddLast(noMoneyDialog, AnimType.Scale);
            }
            else
            {
                if (Singleton<UserInfo>.Instance.Me.Age > 17)
                {
                    // Charged before the diagnosis, so an adult pays even when no sickness is
                    // found.
                    Singleton<UserInfo>.Instance.UpdateMoney(-fee);
                }

                // With an empty list, only the healthy diagnosis is shown and no treatment options
                // or random event follow.
                if (sicks.Count < 1)
                {
                    GameObject obj = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform t = obj.transform.Find("Dialog");
                    t.Find("Header").GetComponent<Text>().text = L.GetString("医疗");
                    t.Find("Title").GetComponent<Text>().text = doctorname;
                    Transform c = t.Find("Content");

                    Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                    text.text = Utility.Text.Format(L.GetString("{0}诊断你当前健康，并未得病"), doctorname);
                    MonoSingleton<Dialog>.Instance().AddLast(obj, AnimType.Scale);
                }
                else
                {
                    GameObject obj = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform t = obj.transform.Find("Dialog");
                    t.Find("Header").GetComponent<Text>().text = L.GetString("医院");
                    t.Find("Title").GetComponent<Text>().text = doctorname;
                    Transform c = t.Find("Content");

                    // Filled by the loop below after the buttons are created; the button lambdas
                    // read it only when clicked, by which time every found sickness has its price.
                    var prices = new Dictionary<string, float>();

                    var optionContainer = t.Find("OptionContainer");
                    foreach (string sickName in sicks)
                    {
                        Button sickButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                        sickButton.transform.Find("Text").GetComponent<Text>().text = sickName;

                        sickButton.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            // GetValueOrDefault returns 0 for a sickness the database did not
                            // know, so such a treatment is offered at no cost.
                            CureInfo(sickName, obj, doctorname, prices.GetValueOrDefault(sickName));
                        });
                    }

                    Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                    text.text = Utility.Text.Format(L.GetString("{0}根据诊断，提出了以下治疗方案"), doctorname);
                    var sickDatabase = Singleton<Database>.Instance.GetDatabase<SickDatabase>();
                    foreach (var item in sicks)
                    {
                        // A sickness without a database entry gets a button but no price line and
                        // no entry in prices.
                        var sick = sickDatabase?.GetSick(item);
                        if (sick == null) continue;
                        // Float Range between RangePrice.x and .y. The line shows the price cut to
                        // a whole number, e.g. 1234.9 shows as 1234, while CureInfo receives the
                        // unrounded float.
                        float price = prices[item] = UnityEngine.Random.Range(sick.RangePrice.x, sick.RangePrice.y);
                        Text priceText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                        // Minors see only the sickness name, matching CureInfo, where they neither
                        // need the money nor pay.
                        if (Singleton<UserInfo>.Instance.Me.Age > 17)
                        {
                            priceText.text = item + "：¥" + (int)price;
                        }
                        else
                        {
                            priceText.text = item;
                        }
                    }
                    
                    Button cancelButton = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, optionContainer);
                    cancelButton.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
                    cancelButton.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        DestroyCus(obj);
                    });
                    MonoSingleton<Dialog>.Instance().AddLast(obj, AnimType.Scale);
                }
                // Destroyed only after the next dialog is queued, on both the healthy and the sick
                // branch.
                Destroy(cus);
            }
        }

        /// <summary>
        /// Closes the treatment list first, checks the money, then rolls the cure. The Medical
        /// random event roll at the end runs in every branch, including a money shortfall.
        /// </summary>
        private void CureInfo(string sickName, GameObject cus, string docname, float price)
        {
            Destroy(cus);
            var sickDatabase = Singleton<Database>.Instance.GetDatabase<SickDatabase>();
            var sick = sickDatabase?.GetSick(sickName);

            // Compares against the unrounded price, while a successful cure later charges
            // (int)price.
            if (Singleton<UserInfo>.Instance.Money < price && Singleton<UserInfo>.Instance.Me.Age > 17)
            {
                GameObject obj = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform t = obj.transform.Find("Dialog");
                t.Find("Header").GetComponent<Text>().text = L.GetString("医疗");
                t.Find("Title").GetComponent<Text>().text = L.GetString("钱不够");
                Transform c = t.Find("Content");
                Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                text.text = Utility.Text.Format(L.GetString("你所拥有的钱不足以支付{0}的治疗费"), docname);
                MonoSingleton<Dialog>.Instance().AddLast(obj, AnimType.Scale);
            }
            else
            {
                // Panels are hidden only when the treatment goes ahead, not on a money shortfall.
                HideAllPanel();
                // Integer Range excludes 100, so cureRoll is 0..99. With CureProbability 30, rolls
                // 0..29 succeed, a 30 in 100 chance.
                int cureRoll = Random.Range(0, 100);
                // An unknown sickness leaves sick null, so the comparison fails and the failure
                // dialog is shown.
                if (sick?.CureProbability != null &&  cureRoll < sick?.CureProbability)
                {
                    GameObject obj = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform t = obj.transform.Find("Dialog");
                    t.Find("Header").GetComponent<Text>().text = L.GetString("医疗");
                    t.Find("Title").GetComponent<Text>().text = L.GetString("治疗成功");
                    Transform c = t.Find("Content");
                    Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                    text.text = Utility.Text.Format(L.GetString("{0}的治疗非常成功，你不再患有{1}"), docname, sickName);
                    string m = Utility.Text.Format(L.GetString("{0}的治疗非常成功，我不再患有{1}"), docname, sickName);
                    MonoSingleton<HistoryRecord>.Instance().Append(m);
                    // Cure and payment happen only on success; a failed treatment costs nothing
                    // and keeps the sickness.
                    Singleton<UserInfo>.Instance.Me.Cure(sickName);
                    if (Singleton<UserInfo>.Instance.Me.Age > 17)
                    {
                        // Truncated, so a price of 1234.9 costs 1234.
                        Singleton<UserInfo>.Instance.UpdateMoney(-(int)price);
                    }
                    MonoSingleton<Dialog>.Instance().AddLast(obj, AnimType.Scale);
                }
                else
                {
                    GameObject obj = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform t = obj.transform.Find("Dialog");
                    t.Find("Header").GetComponent<Text>().text = L.GetString("医疗");
                    t.Find("Title").GetComponent<Text>().text = L.GetString("治疗失败");
                    Transform c = t.Find("Content");
                    Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                    text.text = Utility.Text.Format(L.GetString("{0}治疗失败了"), docname);
                    string m = Utility.Text.Format(L.GetString("{0}治疗失败了，我依然患有{1}"), docname, sickName);
                    MonoSingleton<HistoryRecord>.Instance().Append(m);
                    MonoSingleton<Dialog>.Instance().AddLast(obj, AnimType.Scale);
                }
            }

            // 出随机事件
            if (MersenneTwister.MT19937.Real2() < 0.4f)
            {
                MonoSingleton<EventTimeline>.Instance().RandomForEvent("Medical");
            }
        }
        // 巫医治疗
        private void GetWitchDoctor(string info, int price, GameObject cus, string elixir)
        {
            // The healer offer is closed before the money check, so a shortfall leaves only the
            // message dialog.
            Destroy(cus);
            // No age test here, unlike the medical path, so minors are also blocked and charged.
            if (Singleton<UserInfo>.Instance.Money < price)
            {
                GameObject obj = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform t = obj.transform.Find("Dialog");
                t.Find("Header").GetComponent<Text>().text = L.GetString("医疗");
                t.Find("Title").GetComponent<Text>().text = L.GetString("钱不够");
                Transform c = t.Find("Content");
                Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                text.text = L.GetString("你所拥有的钱不足以支付治疗的费用");
                MonoSingleton<Dialog>.Instance().AddLast(obj, AnimType.Scale);
            }
            else
            {
                // Paid before the outcome roll, so the money is spent whether the elixir kills or
                // does nothing.
                Singleton<UserInfo>.Instance.UpdateMoney(-price);
                // Real2 in [0,1) times 100, truncated, gives 0..99. Values 0..79 are death, an 80
                // in 100 chance; for example 0.795 gives 79 and death, and 0.80 gives 80 and
                // survival.
                int result = (int)(MersenneTwister.MT19937.Real2() * 100);
                if (result < 80)
                {
                    // The death cause is formatted with the elixir name chosen in DoctorAction.
                    Singleton<UserInfo>.Instance.Me.Dead(Utility.Text.Format(L.GetString("服下了{0}"), elixir));
                    // Both this panel and the activities panel are hidden, and no dialog is queued
                    // on this branch.
                    HidePanel();
                    MonoSingleton<GameCanvas>.Instance().Activities.HidePanel();
                }
                else
                {
                    GameObject obj = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform t = obj.transform.Find("Dialog");
                    t.Find("Header").GetComponent<Text>().text = L.GetString("医疗");
                    t.Find("Title").GetComponent<Text>().text = L.GetString("方士");
                    Transform c = t.Find("Content");
                    Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, c);
                    text.text = Utility.Text.Format(L.GetString("你吃下了{0},但是并没有什么用"), elixir);
                    string m = Utility.Text.Format(L.GetString("我吃下了{0},但是并没有什么用"), elixir);
                    MonoSingleton<HistoryRecord>.Instance().Append(m);
                    MonoSingleton<Dialog>.Instance().AddLast(obj, AnimType.Scale);
                }
            }
        }

        /// <summary>
        /// Destroys the given object, just as DestroyCus does.
        /// </summary>
        public void NotGet(GameObject customBg)
        {
            Destroy(customBg);
        }
    }
}
