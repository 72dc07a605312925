/*
 * Runs the prison part of a life. EnterPrison removes the character's job or military post and its
 * income, records the sentence in UserInfo and switches life status to Prison. PrisonAction then
 * builds the in-prison dialog, whose buttons lead to ending the life, an escape attempt, a riot
 * event, a paid appeal, or serving time. The release paths in this class all go through
 * LeavePrison, which reads the isLawer and isEscape flags to pick its history line, so those flags
 * must be set before the call. Sentence state (PrisinYears, AlreadyPrisonYears, isEascapePrison)
 * lives in UserInfo, since this class keeps no fields.
 */
using System.Runtime.Serialization.Formatters;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SerializationUtility = Sirenix.Serialization.SerializationUtility;

namespace MyLife {
	public class Prison : MonoSingleton<Prison>
	{
		/// <summary>
		/// Sends the character to prison for the given years and charge, first dropping any job and
		/// military post so no income continues during the sentence.
		/// </summary>
		public void EnterPrison( int years,string accusal) {

            if (Singleton<UserInfo>.Instance.Me.Job != null) {
				// The income is removed under a label made of the company name followed by the job
				// name, so Company and Job must still hold their values here.
				Singleton<UserInfo>.Instance.RemoveIncome(
					Utility.Text.Format("{0}{1}", Singleton<UserInfo>.Instance.Me.Company,
						Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()
							?.GetJob(Singleton<UserInfo>.Instance.Me.Job)?.Name));
                // The job fields are cleared only after RemoveIncome, because the label above is
                // built from them.
                Singleton<UserInfo>.Instance.Me.JobTime = 0;
                Singleton<UserInfo>.Instance.Me.Company = null;
                Singleton<UserInfo>.Instance.Me.Job = null;
                
            }
            if (Singleton<UserInfo>.Instance.Me.Military != null)
            {
	            // The military label is the military name followed by the rank name, so Military
	            // and MilitaryRank are read here before being nulled below.
	            Singleton<UserInfo>.Instance.RemoveIncome(Utility.Text.Format("{0}{1}"
	            , Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(Singleton<UserInfo>.Instance.Me.Military).Name,
	              Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(Singleton<UserInfo>.Instance.Me.Military).GetMilitaryRank(Singleton<UserInfo>.Instance.Me.MilitaryRank).Name));
                Singleton<UserInfo>.Instance.Me.JobTime = 0;
                Singleton<UserInfo>.Instance.Me.Military = null;
                Singleton<UserInfo>.Instance.Me.MilitaryRank = null;
            }

            // Entering costs 50 happiness, and LeavePrison later gives back 100.
            Singleton<UserInfo>.Instance.UpdateHappiness(-50);

            MonoSingleton<Status>.Instance()
            	.SwitchLifeStatues(
            		LifeStatus.Prison);//修改状态
            // PrisinYears is the full sentence; PrisonAction compares it with AlreadyPrisonYears
            // to show the time left.
            Singleton<UserInfo>.Instance.PrisinYears = years;
            Singleton<UserInfo>.Instance.Accusal = accusal;
            Singleton<UserInfo>.Instance.isAlreadyEnterPerson = true;

            string history = Utility.Text.Format(Localization.L.GetString("我因{0}入狱{1}年"), accusal,years);
            MonoSingleton<HistoryRecord>.Instance().Append(history);
		}
		
		public void LeavePrison() {
			// The sentence is added to the lifetime total before any branch zeroes it, so years
			// added by failed escapes are counted too.
			Singleton<UserInfo>.Instance.AllPrisonYears+=Singleton<UserInfo>.Instance.PrisinYears;
            Singleton<UserInfo>.Instance.isAlreadyEnterPerson = false;
			Singleton<UserInfo>.Instance.AlreadyPrisonYears=0;
            // Resetting the escape-attempt counter makes the growing penalty in Eascape start over
            // with the next sentence.
            Singleton<UserInfo>.Instance.isEascapePrison = 0;
            Singleton<UserInfo>.Instance.UpdateHappiness(100);

			// isLawer is checked before isEscape, so a release after a won appeal is logged as an
			// acquittal even if isEscape is also set.
			if( Singleton<UserInfo>.Instance.isLawer == true)
            {
				// Clearing the flag here means a later release isn't logged as an acquittal again.
				Singleton<UserInfo>.Instance.isLawer = false;
				string history = Localization.L.GetString("我胜诉了，无罪释放了");
				MonoSingleton<HistoryRecord>.Instance().Append(history);
				Singleton<UserInfo>.Instance.PrisinYears = 0;
				
			}
			else if(Singleton<UserInfo>.Instance.isEscape == true)
            {
				string history = Utility.Text.Format(Localization.L.GetString("我逃狱成功了"));
				MonoSingleton<HistoryRecord>.Instance().Append(history);
				
			}
			else
            {
				string history = Utility.Text.Format(Localization.L.GetString("我邢期已满，出狱了！！！"));
				MonoSingleton<HistoryRecord>.Instance().Append(history);
				Singleton<UserInfo>.Instance.PrisinYears = 0;
				

				
			}
			// Release always lands in Unemployed, since EnterPrison removed any job or military
			// post.
			MonoSingleton<Status>.Instance().SwitchLifeStatues(LifeStatus.Unemployed);

        }

		/// <summary>
		/// Builds and queues the in-prison dialog; each button closes it before acting.
		/// </summary>
		public void PrisonAction()
		{
			GameObject customBg = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform Dialog = customBg.transform.Find("Dialog");
            Dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("监狱");
            Dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("服邢中");
            Transform Content = Dialog.Find("Content");
            Text Text = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content);
            Text.text = Localization.L.GetString("罪名:") + Singleton<UserInfo>.Instance.Accusal;
            Text servedText = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content);
            servedText.text = Localization.L.GetString("已完成：")+Singleton<UserInfo>.Instance.AlreadyPrisonYears+"年";

            Text leftText = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content);
            // Time left is PrisinYears minus AlreadyPrisonYears, e.g. a 6-year sentence with 2
            // served shows 4.
            leftText.text = Localization.L.GetString("还剩：")+(Singleton<UserInfo>.Instance.PrisinYears - Singleton<UserInfo>.Instance.AlreadyPrisonYears)+ "年";

            Transform OptionContainer = Dialog.Find("OptionContainer");

			Button Option0 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
			Option0.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("结束一生");
			// The lambda captures customBg so the handler can close this very dialog.
			Option0.GetComponent<Button>().onClick.AddListener(()=>{ EndLife(customBg); });

			//逃狱
			Button Option1 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
			Option1.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("企图逃跑");
			Option1.GetComponent<Button>().onClick.AddListener(()=>{ 
				Object.Destroy(customBg);
				// The escape runs only when YearData.IsFirstDoSomething returns true for this key;
				// otherwise a refusal is shown. Escape, riot and appeal each use their own key, so
				// they are gated separately.
				if (Singleton<UserInfo>.Instance.YearData.IsFirstDoSomething("eascape"))
				{
					Eascape();
				}
				else
                {
					MonoSingleton<Dialog>.Instance().ShowResultDialog("企图逃跑", "狱警监管严格，并没有机会逃跑", Display.AddLast);
					return;
				}

				});

			//暴动
			Button Option2 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
			Option2.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("发动暴动");
			
            Option2.GetComponent<Button>().onClick.AddListener(() => {
				Object.Destroy(customBg);
				// Riots are gated by their own key, independent of escape and appeal attempts.
				if (Singleton<UserInfo>.Instance.YearData.IsFirstDoSomething("startariot"))
				{
					StartARiot(customBg);
				}
                else
                {
					MonoSingleton<Dialog>.Instance().ShowResultDialog("发起暴动", "狱警监管严格，没有机会发起暴动", Display.AddLast);
					return;
                }
			});

			//上诉
			Button Option3 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
			Option3.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("提出上诉");
			Option3.GetComponent<Button>().onClick.AddListener(() => {
				Object.Destroy(customBg);
				// When the check returns false for this key, the appeal is refused and no money is
				// spent.
				if (Singleton<UserInfo>.Instance.YearData.IsFirstDoSomething("appealsentence"))
				{
					AppealSentence(customBg);

				}
                else
                {
					MonoSingleton<Dialog>.Instance().ShowResultDialog("提出上诉", "当前已申诉失败，请明年再试", Display.AddLast);
					return;
                }
			});
			
			Button Option4 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
			Option4.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("老实坐牢");
			Option4.GetComponent<Button>().onClick.AddListener(() => { DestroyCus(customBg); });
			// The dialog is queued through Dialog.AddLast with a scale animation rather than shown
			// at once.
			MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

		/// <summary>
		/// Closes the prison dialog and hands control to EndMyLife.
		/// </summary>
		void EndLife(GameObject cus)
        {
            Object.Destroy(cus);
			MonoSingleton<EndMyLife>.Instance().EndLife();
		}
		/// <summary>
		/// The riot's outcome is left to whatever event EventTimeline picks for the "Riot" key.
		/// </summary>
		void StartARiot(GameObject cus)
		{
			Object.Destroy(cus);
			Debug.Log("取暴动事件");
			MonoSingleton<EventTimeline>.Instance().MustRandomForEvent("Riot", null);
		}
		void DestroyCus(GameObject cus)
        {
			Object.Destroy(cus);
        }

		

		/// <summary>
		/// 上诉
		/// </summary>
		/// <param name="cus"></param>
		void AppealSentence(GameObject cus)
		{
			Object.Destroy(cus);
			// Offers three lawyers with random male names at fixed fees of 93000, 11160 and 37200.
			// The fee doesn't change the win chance in LawerAction, which is a flat 15%.
			NameDatabase nameDatabase = Singleton<Database>.Instance.GetDatabase<NameDatabase>();
			if (nameDatabase == null)
			{
				Debug.Log("没有找到名称数据库");

			}
			
			
			string Lawer1 = nameDatabase.GetRandomMaleName(); //律师1
			int price1 = 93000;
			string Lawer2 = nameDatabase.GetRandomMaleName(); //律师2
			int price2 = 11160;
			string Lawer3 = nameDatabase.GetRandomMaleName(); //律师3
			int price3 = 37200;
			GameObject customBg = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
			Transform Dialog = customBg.transform.Find("Dialog");
			Dialog.Find("Header").GetComponent<Text>().text = Localization.L.GetString("监狱");
			Dialog.Find("Title").GetComponent<Text>().text = Localization.L.GetString("无罪辩护");
			Transform Content = Dialog.Find("Content");
			Text Text = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content);
			Text.text = Localization.L.GetString("你想请哪一位律师为你做无罪辩护？");
			Text Text1 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content);
			Text1.text = Lawer1 + Localization.L.GetString("律师：¥") + Utility.Text.FormatNumber(price1);

			Text Text2 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content);
			Text2.text = Lawer2 + Localization.L.GetString("律师：¥") + Utility.Text.FormatNumber(price2);

			Text Text3 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content);
			Text3.text = Lawer3 + Localization.L.GetString("律师：¥") + Utility.Text.FormatNumber(price3);


			Transform OptionContainer = Dialog.Find("OptionContainer");

			Button Option0 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
			Option0.transform.Find("Text").GetComponent<Text>().text = Lawer1 + Localization.L.GetString("律师");
			// Each listener captures its own price and name locals, so each button pays the fee
			// shown for that lawyer.
			Option0.GetComponent<Button>().onClick.AddListener(() => { LawerAction(price1, Lawer1, customBg); });

			Button Option1 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
			Option1.transform.Find("Text").GetComponent<Text>().text = Lawer2 + Localization.L.GetString("律师");
			Option1.GetComponent<Button>().onClick.AddListener(() => { LawerAction(price2, Lawer2, customBg); });

			Button Option2 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
			Option2.transform.Find("Text").GetComponent<Text>().text = Lawer3 + Localization.L.GetString("律师");
			Option2.GetComponent<Button>().onClick.AddListener(() => { LawerAction(price3, Lawer3, customBg); });

			Button Option3 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
			Option3.transform.Find("Text").GetComponent<Text>().text = Localization.L.GetString("我再想想");
			// Backing out closes the dialog without spending money.
			Option3.GetComponent<Button>().onClick.AddListener(() => { DestroyCus(customBg); });
			MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
		}


		/// <summary>
		/// 律师判断
		/// </summary>
		/// <param name="price"></param>
		/// <param name="name"></param>
		/// <param name="customBg"></param>
		void LawerAction(int price,string name,GameObject customBg)
		{
			Object.Destroy(customBg);
			// With too little money nothing is charged and only a notice is shown; otherwise the
			// fee is paid whether or not the appeal succeeds.
			if (Singleton<UserInfo>.Instance.Money < price)
			{
				GameObject customBg5 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
				Transform Dialog5 = customBg5.transform.Find("Dialog");
				Dialog5.Find("Header").GetComponent<Text>().text = Localization.L.GetString("监狱");
				Dialog5.Find("Title").GetComponent<Text>().text = Localization.L.GetString("钱不够");
				Transform Content5 = Dialog5.Find("Content");
				Text Text5 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content5);
				Text5.text = Utility.Text.Format(Localization.L.GetString("你所拥有的钱不足以支付{0}律师的诉讼代理费"), name);
				MonoSingleton<Dialog>.Instance().AddLast(customBg5, AnimType.Scale);
			}
			else
            {
				
				Singleton<UserInfo>.Instance.UpdateMoney(-price);
				// Random.Range with ints excludes the upper bound, so it yields 0 to 99 and values
				// under 15 give a 15% win.
				if (Random.Range(0,100)<15)
                {
					// isLawer is set before LeavePrison so the release is logged as an acquittal
					// and PrisinYears is zeroed.
					Singleton<UserInfo>.Instance.isLawer = true;
					GameObject customBg3 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
					Transform Dialog3 = customBg3.transform.Find("Dialog");
					Dialog3.Find("Header").GetComponent<Text>().text = Localization.L.GetString("监狱");
					Dialog3.Find("Title").GetComponent<Text>().text = Localization.L.GetString("申诉");
					Transform Content3 = Dialog3.Find("Content");
					Text Text3 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content3);
					Text3.text = Localization.L.GetString("你胜诉了，无罪释放了");
					MonoSingleton<Dialog>.Instance().AddLast(customBg3, AnimType.Scale);
					LeavePrison();

				}
                else
                {
					GameObject customBg4 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
					Transform Dialog4 = customBg4.transform.Find("Dialog");
					Dialog4.Find("Header").GetComponent<Text>().text = Localization.L.GetString("监狱");
					Dialog4.Find("Title").GetComponent<Text>().text = Localization.L.GetString("申诉");
					Transform Content4 = Dialog4.Find("Content");
					Text Text4 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content4);
					Text4.text = Localization.L.GetString("你申诉失败了，将继续坐牢");
					MonoSingleton<Dialog>.Instance().AddLast(customBg4, AnimType.Scale);

					// A lost appeal leaves the sentence unchanged; another try depends on the
					// appeal key being allowed again.
					string history = Localization.L.GetString("我申诉失败了，将继续坐牢");
					MonoSingleton<HistoryRecord>.Instance().Append(history);
				}
            }
			

		}

		/// <summary>
		/// 逃脱
		/// </summary>
		public void Eascape()
        {
			// The counter goes up first, so the failure penalty below counts this attempt.
			Singleton<UserInfo>.Instance.isEascapePrison++;
			//10%逃狱成功
			Singleton<UserInfo>.Instance.UpdateHappiness(-Random.Range(30, 60));
			Singleton<UserInfo>.Instance.UpdateMoral(-Random.Range(40, 80));
			// Values 0 to 9 out of 0 to 99 give a 10% chance of success.
			if (Random.Range(0, 100) < 10)
            {
				GameObject customBg1 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
				Transform Dialog1 = customBg1.transform.Find("Dialog");
				Dialog1.Find("Header").GetComponent<Text>().text = Localization.L.GetString("监狱");
				Dialog1.Find("Title").GetComponent<Text>().text = Localization.L.GetString("逃狱");
				Transform Content1 = Dialog1.Find("Content");
				// isEscape is set before LeavePrison so the release branch logs an escape.
				Singleton<UserInfo>.Instance.isEscape = true;
				MonoSingleton<Dialog>.Instance().AddLast(customBg1, AnimType.Scale);
				LeavePrison();
				Singleton<UserInfo>.Instance.AlreadyPrisonYears = 0;
				// After release, a "PrisonBreak" event is forced from EventTimeline.
				MonoSingleton<EventTimeline>.Instance().MustRandomForEvent("PrisonBreak", null);
			
		}
            else {
				//否则就进入触发逃狱失败
				Singleton<UserInfo>.Instance.UpdateHappiness(-Random.Range(30, 60));
				GameObject customBg2 = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
				Transform Dialog2 = customBg2.transform.Find("Dialog");
				Dialog2.Find("Header").GetComponent<Text>().text = Localization.L.GetString("监狱");
				Dialog2.Find("Title").GetComponent<Text>().text = Localization.L.GetString("逃狱");
				Transform Content2 = Dialog2.Find("Content");
                Text Text = Object.Instantiate(MonoSingleton<GameCanvas>.Instance().Text, Content2);
				Text.text = Localization.L.GetString("你逃狱失败了，入狱年限增加");
				MonoSingleton<Dialog>.Instance().AddLast(customBg2, AnimType.Scale);

				string history = Utility.Text.Format(Localization.L.GetString("我逃狱失败了,入狱年限增加了"));
				MonoSingleton<HistoryRecord>.Instance().Append(history);
				// The added years are twice the attempt count plus one: the first failure adds 3,
				// the second 5, the third 7, until LeavePrison resets the counter.
				Singleton<UserInfo>.Instance.PrisinYears += (int)(Singleton<UserInfo>.Instance.isEascapePrison * 2 + 1);
			}
        }

		/// <summary>
		/// Releases the character as an escapee, without the rolls, penalties, dialog or
		/// PrisonBreak event that Eascape applies.
		/// </summary>
		public void EascapeSuccess()
        {
			Singleton<UserInfo>.Instance.isEscape = true;
			LeavePrison();
		}

    }
}
