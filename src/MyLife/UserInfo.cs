/*
 * Keeps the state of one play-through of the life game and the routines that advance it year by
 * year. The current character is held by PersonCollection and reached through Me. Each attribute
 * update changes Me, clamps the value, and refreshes the matching GameCanvas or PlayerInfo widget.
 * NewLife has to run first, because it creates the parents, Me, YearData, the income dictionary
 * and the triggered-event list that later calls read. Each aged year goes through UpdateAge, which
 * advances people and the prison, school, military and driving counters and then calls Annualcost.
 * Annualcost deposits the summed income and deducts costs by tier. Load, HasInstance and EndLife
 * replace, test or clear the shared singleton instance.
 */
using MersenneTwister;
using MyLife.UI;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Sirenix.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.UI;


namespace MyLife
{
	/// <summary>
	/// Plain public fields hold the per-life flags and counters so the whole object can be stored
	/// and handed back to Load. Members marked LitJson.JsonIgnore are left out of LitJson output
	/// because they only read through to Me.
	/// </summary>
	public class UserInfo : Singleton<UserInfo>
    {
		public String UniversityName=String.Empty;

		public String Majorname=String.Empty;

        /// <summary>
        /// Me is not stored in this object. Both get and set go straight to PersonCollection.Me, so
        /// whatever that collection holds is the character every method here acts on.
        /// </summary>
        [LitJson.JsonIgnore]
		public Person Me
		{
			get { return Singleton<PersonCollection>.Instance.Me; }
			set { Singleton<PersonCollection>.Instance.Me = value; }
		}

		private int m_Score;

		/// <summary>
		/// Read-only view of Me's bank balance. Change money through UpdateMoney so the money label
		/// is refreshed as well.
		/// </summary>
		[LitJson.JsonIgnore]
		public long Money => Me.BankAccount.Money;

		public GameObject MyOccuption;

		/// <summary>
		/// Served years. UpdateAge adds one per call while isAlreadyEnterPerson is set, and release
		/// happens when this equals PrisinYears.
		/// </summary>
		public int AlreadyPrisonYears;
		public bool isAlreadyEnterPerson;

		/// <summary>
		/// Sentence length, compared by equality with AlreadyPrisonYears in UpdateAge.
		/// </summary>
		public int PrisinYears;

		public int AllPrisonYears;
		public string Accusal;

		public int Lovers;
        //隐式结婚次数；
        public int Childrens;
        public int GrandChildrens;

        public bool isCanSeeRank=true;

        /// <summary>
        /// Years spent on the run. While isEscape is set, each UpdateAge adds one and compares the
        /// total with a random roll of 0 to 3.
        /// </summary>
        public int Escapes=0;

        /// <summary>
        /// Drives three things: ReadYears keeps counting past 17, UpdateAge checks for graduation
        /// each year, and Annualcost skips all costs while Me is 22 or younger.
        /// </summary>
        public bool isStartUniversity=false;
		public int years;
        public bool isGraduate = false;
        public int AlreadyUniversityyear;

        public bool isStardhard = false;

        public bool isMarriage = false;
        public bool isWedding = false;

        public bool isFirstDriverLicences=false;


		public int Sweeters=0;

		/// <summary>
		/// 被?的次数
		/// </summary>
		public int HookTimes = 0;

		/// <summary>
		/// 猜中的次数
		/// </summary>
		public int RightNumber = 0;

		/// <summary>
		/// 脑洞王总金额
		/// </summary>
		public int AllBrainMoney;
		/// <summary>
		/// Amount from the most recent AppendIncome call, whatever its key. The retirement branch
		/// of Annualcost pays 70% of it.
		/// </summary>
		public int LastJobMoney;


		/// <summary>
		/// Selects the pension branch of Annualcost once no job or military branch applies.
		/// </summary>
		public bool isRetire = false;

		public double isEascapePrison;


		public string[] ServerCode;


		public bool isLawer = false;


		/// <summary>
		/// UpdateAge raises this by one for every year passed while Me.Major contains the
		/// driving-license entry.
		/// </summary>
		public int DrivingAge=0;//驾驶时间收入

		public bool isSexChangedfalse = false;


        /// <summary>
        /// Once set, no later Annualcost charges the one-time parent funeral cost again for this
        /// life.
        /// </summary>
        public bool isPayDeadMoney = false;

		public bool isEscape=false;//是否已经逃亡


        public bool isTouch=false;//触电上瘾后第二年第三年手抖是否直接死亡

        public int militarytime=0;

        public string TemInfo=string.Empty;

		/// <summary>
		/// Income holds this year's total. Annualcost sets it to the income dictionary sum, or to
		/// the pension when the retirement branch runs.
		/// </summary>
		public long Income = 0;
		/// <summary>
		/// These fields record the amounts charged in the latest Annualcost, mainly so they can be
		/// read after the call. Not all of them are cleared at the start of each year.
		/// </summary>
		public int oldParentsPay = 0;
		public int childrensPay = 0;
		public long Individualincometax = 0;//个人所得税
        public int Propertyfee = 0;//物业费，供暖费等
        public int CateringExpenses = 0;//餐饮开支
		public int RetairMoney = 0;//退休后工资

		/// <summary>
		/// 是否成功逃役
		/// </summary>
		public bool isLeaveMilitarySuccess=false;

        /// <summary>
        /// 整容次数
        /// </summary>
        public int plasticTime=0;

        /// <summary>
        /// 是否已经执行绝育
        /// </summary>
        public bool isActionLigation=false;

        /// <summary>
        /// 绝育前的受孕概率
        /// </summary>
        public int PregnancyProbabilityBeforeLigation=0;

        /// <summary>
        /// 连续多少年没有事件
        /// </summary>
        public int NoEventsForSeveralConsecutiveYears=0;

        #region 一局游戏的相关数据

        /// <summary>
        /// Per-life data created in NewLife for Me. IncreaseAddictionProbability reads its
        /// addiction probabilities and IsAddication flag.
        /// </summary>
        private YearData m_YearData;

		/// <summary>
		/// Years counted in the current schooling stage. UpdateAge increments it and resets it at
		/// ages 15 and 18.
		/// </summary>
		private int m_ReadYears = 0;

		/// <summary>
		/// Replaced by an empty list on every NewLife.
		/// </summary>
		private List<int> m_TriggeredEvent;

		/// <summary>
		/// Maps an income source name to its yearly amount, and Annualcost sums every entry. It is
		/// null until NewLife creates it, so AppendIncome and Annualcost need NewLife to have run.
		/// </summary>
		public Dictionary<string, int> m_IncomeDictionary;

		private List<string> m_Records;


		public YearData YearData
		{
			get { return m_YearData; }
			set { m_YearData = value; }
		}

		public int ReadYears
		{
			get { return m_ReadYears; }
			set { m_ReadYears = value; }
		}

		public List<int> TriggeredEvent
		{
			get { return m_TriggeredEvent; }
			set { m_TriggeredEvent = value; }
		}

		public int Score
		{
			get { return m_Score; }
			set { m_Score = value; }
		}

		public List<string> Records
		{
			get { return m_Records; }
			set { m_Records = value; }
		}

        #endregion

        /// <summary>
        /// The constructor is private, so instances come only from the singleton base or from Load.
        /// </summary>
        private UserInfo() { }
        /// <summary>
        /// 开始人生游戏
        /// </summary>
        public void NewLife()
        {
            // The people collection and history are cleared before the new parents are created, so
            // the new family is the only one registered for this life.
            PlayerGuid.Instance.RebornCount++;
            PersonCollection.Instance.Reset();
            HistoryRecord record = HistoryRecord.Instance();
            record.ClearAllRecord();
            NoEventsForSeveralConsecutiveYears = 0;

            // The parents are linked as each other's Lover and start at relationship 100 before Me
            // is produced from them.
            Person father = new Person(Gender.Male);
            father.Appellation = "爸爸";
            Person mother = new Person(Gender.Female);
            mother.Appellation = "妈妈";
            father.Relationship = 100;
            mother.Relationship = 100;

            Childrens = 0;
            GrandChildrens = 0;
            father.Lover = mother.InstanceID;
            mother.Lover = father.InstanceID;

            // Me is produced by combining the two parents with Person's + operator, then named and
            // registered as PersonCollection.Me.
            Me = father + mother;
            Me.Appellation = "我";
            PersonCollection.Instance.Me = Me;
            // YearData takes Me, so it can only be built after Me exists.
            m_YearData = new YearData(Me);
            EventTimeline.Instance().SetMe(Me);
            Records = new List<string>();
            Database database = Singleton<Database>.Instance;
            List<string> allText = database.GetDatabase<TextDatabase>().WayOfPregnant;
            record.AppendTitle("年龄：0岁".L());
            record.Append(string.Format("我是一个出生在{0}的{1}".L(), Me.Location, Me.Gender == Gender.Female ? "女孩" : "男孩"));
            // The pregnancy line is picked from the text database, with the list's count passed to
            // Utility.Random.GetRandom as the bound for the index.
            record.Append(string.Format("我的名字叫{0}，{1}".L(), Me.Name, allText[Utility.Random.GetRandom(allText.Count)]));
            record.AppendLine(2);
            // str is a format template. A student parent gets the "studying at {0}" text around
            // the occupation, and anyone else gets "{0}", which passes the occupation through
            // unchanged.
            string str = string.Empty;
            if (father.LifeStatus == LifeStatus.Student)
            {
                str = "就读于{0}".L();
            }
            else
            {
                str = "{0}";
            }
            record.Append(string.Format("我的爸爸叫{0}，今年{1}岁，{2}".L(), father.Name, father.Age, string.Format(str, father.Occupation)));
            if (mother.LifeStatus == LifeStatus.Student)
            {
                str = "就读于{0}".L();
            }
            else
            {
                str = "{0}";
            }
            record.Append(string.Format("我的妈妈叫{0}，今年{1}岁，{2}".L(), mother.Name, mother.Age, string.Format(str, mother.Occupation)));
            // Fresh per-life containers. Without them, AppendIncome and Annualcost would still be
            // reading the previous life's income.
            m_IncomeDictionary = new Dictionary<string, int>();
            m_TriggeredEvent = new List<int>();
            ReadYears = 0;
            Status.Instance().SwitchLifeStatues(LifeStatus.Infant);

            // Resets all six attribute icons to their default material so no effect from the
            // previous life remains on them.
            GameCanvas.Instance().m_HaIcon.material = GameCanvas.Instance().m_HaIcon.defaultMaterial;
            GameCanvas.Instance().m_HeIcon.material = GameCanvas.Instance().m_HeIcon.defaultMaterial;
            GameCanvas.Instance().m_LoIcon.material = GameCanvas.Instance().m_LoIcon.defaultMaterial;
            GameCanvas.Instance().m_IqIcon.material = GameCanvas.Instance().m_IqIcon.defaultMaterial;
            GameCanvas.Instance().m_EqIcon.material = GameCanvas.Instance().m_EqIcon.defaultMaterial;
            GameCanvas.Instance().m_MoIcon.material = GameCanvas.Instance().m_MoIcon.defaultMaterial;
            Debug.Log("NewLife");
        }
        /// <summary>
        /// 更新人生所有属性
        /// </summary>
        public void UpdateAllProperty()
        {
            // Redraws every attribute and info widget from Me's current values without changing
            // those values, then re-applies Me's life status.
            GameCanvas.Instance().UpdateHappinessUI();
            GameCanvas.Instance().UpdateHealthUI();
            GameCanvas.Instance().UpdateIQUI();
            GameCanvas.Instance().UpdateLooksUI();
            GameCanvas.Instance().UpdateEQUI();
            GameCanvas.Instance().UpdateMoralUI();
            PlayerInfo.Instance().UpdateAgeUI();
            PlayerInfo.Instance().UpdateMoneyUI();
            PlayerInfo.Instance().UpdateNameUI();
            PlayerInfo.Instance().UpdateGenderUI();
            PlayerInfo.Instance().UpdateLocationUI();
            PlayerInfo.Instance().UpdateOccuptionUI();

            // The education label appears here only for Employed. It shows the high-school text
            // when University is null, and otherwise the looked-up university name. The
            // null-conditional lookups give an empty name when the database or the university is
            // missing.
            if (Me.LifeStatus == LifeStatus.Employed)
            {
                PlayerInfo.Instance().Education.gameObject.SetActive(true);
                PlayerInfo.Instance().Education.text = "教育程度：".L() + (Me.University == null ? "高中" : Singleton<Database>.Instance.GetDatabase<UniversityDatabase>()?.GetUniversity(Singleton<UserInfo>.Instance.Me.University)?.Name);
            }
            Status.Instance().SwitchLifeStatues(Me.LifeStatus);

        }

        /// <summary>
        /// 更新幸福值
        /// </summary>
        /// <param name="value"></param>
        public void UpdateHappiness(int value)
        {
            // Adds the delta and clamps the result to 0..100. For example, 95 plus 10 stores 100,
            // and 5 minus 20 stores 0. The other five attribute updates follow the same pattern.
            Me.Happiness += value;
            Me.Happiness = Utility.Math.MinMaxControl(Me.Happiness, 0, 100);
            GameCanvas.Instance().UpdateHappinessUI();
        }
        /// <summary>
        /// 更新健康值
        /// </summary>
        /// <param name="value"></param>
        public void UpdateHealth(int value)
        {
            Me.Health += value;
            Me.Health = Utility.Math.MinMaxControl(Me.Health, 0, 100);
            GameCanvas.Instance().UpdateHealthUI();
        }

        /// <summary>
        /// 更新智力
        /// </summary>
        /// <param name="value"></param>
        public void UpdateIQ(int value)
        {
            Me.Iq += value;
            Me.Iq = Utility.Math.MinMaxControl(Me.Iq, 0, 100);
            GameCanvas.Instance().UpdateIQUI();
        }
        /// <summary>
        /// 更新颜值
        /// </summary>
        /// <param name="value"></param>
        public void UpdateLooks(int value)
        {
            Me.Looks += value;
            Me.Looks = Utility.Math.MinMaxControl(Me.Looks, 0, 100);
            GameCanvas.Instance().UpdateLooksUI();
        }
        /// <summary>
        /// 更新情商
        /// </summary>
        /// <param name="value"></param>
        public void UpdateEQ(int value)
        {
            Me.Eq += value;
            Me.Eq = Utility.Math.MinMaxControl(Me.Eq, 0, 100);
            GameCanvas.Instance().UpdateEQUI();
        }
        /// <summary>
        /// 更新道德
        /// </summary>
        /// <param name="value"></param>
        public void UpdateMoral(int value)
        {
            Me.Moral += value;
            Me.Moral = Utility.Math.MinMaxControl(Me.Moral, 0, 100);
            GameCanvas.Instance().UpdateMoralUI();
        }

        /// <summary>
        /// 更新年龄
        /// </summary>
        /// <param name="value"></param>
        public void UpdateAge(int value)
        {

            // Only a positive value ages Me. With 0 or a negative value this block is skipped, but
            // Annualcost and every check after it still run.
            if (value > 0)
            {
                // DrivingAge grows once per year passed. For example, UpdateAge(3) with a license
                // adds 3.
                for (int age = 0; age < value; age++)
                {
                    if (Me.Major.Contains("机动车驾驶证"))
                    {
                        DrivingAge++;
                    }
                }

                // NextYear runs once per call whatever value is, and the served prison years also
                // grow by just one. Every age check after this line reads Me.Age as left by
                // NextYear.
                PersonCollection.Instance.NextYear();

                if(isAlreadyEnterPerson)
                {
                    AlreadyPrisonYears += 1;
                }

                // Past 18 the education label is shown for any life status, not only for Employed
                // as in UpdateAllProperty.
                if (Me.Age > 18)
                {
                    PlayerInfo.Instance().Education.gameObject.SetActive(true);
                    PlayerInfo.Instance().Education.text = (Me.University == null ? "教育程度：高中".L() : "教育水平：" + Singleton<Database>.Instance.GetDatabase<UniversityDatabase>()?.GetUniversity(Me.University)?.Name);
                }

                // A zero deposit changes nothing and only refreshes the money label.
                UpdateMoney(0);

				// JobTime counts years with either a job or a military rank, but not while
				// retired.
				if ((Me.MilitaryRank != null || Me.Job != null) && Me.LifeStatus != LifeStatus.Retirement)
				{
					Me.JobTime++;
				}

				if (Me.MilitaryRank != null)
                {
                    militarytime++;
                }


                // ReadYears increments first and then resets. Reaching age 10 gives one more year,
                // while reaching 15 or 18 adds one and then drops it to 0, so the count restarts
                // at those ages.
                if ((Me.Age > 6 && Me.Age < 18)|| isStartUniversity)
                {
                    ReadYears++;
                }
                if (Me.Age == 15 || Me.Age == 18)
                {
                    ReadYears = 0;
                }
            }

            // Annualcost runs on every call, even for value 0, so UpdateAge(0) still settles a
            // full year's budget.
            Annualcost();

            PlayerInfo.Instance().UpdateAgeUI();
            Status.Instance().CallBackByAgeUpdate();



            // While enrolled with a University set, GameCanvas.Graduate is called every aged year.
            if (Me.University!=null&&isStartUniversity)
            {
                GameCanvas.Instance().Graduate();
            }

            // Release happens when the served years reach the sentence.
            if (isAlreadyEnterPerson && PrisinYears == AlreadyPrisonYears)
            {
                Prison.Instance().LeavePrison();
            }
            // UnityEngine.Random.Range with int bounds excludes the maximum, so the roll is 0 to
            // 3. After one escaped year, arrest happens only on a roll of 0 (1 in 4). After two
            // years it happens on 0 or 1 (2 in 4). From four years on it always happens. The
            // arrest event is then forced and isEscape cleared.
            if(isEscape)
            {
                Escapes += 1;

                if (Escapes > UnityEngine.Random.Range(0, 4))
                {
                    EventTimeline.Instance().MustRandomForEvent("Arrest");
                    isEscape = false;
                }
            }
            // A successful military evasion becomes a four-year prison term on the next aged year.
            // The flag is cleared so it applies only once.
            if(isLeaveMilitarySuccess)
            {
                Prison.Instance().EnterPrison(4, "逃役");
                isLeaveMilitarySuccess = false;
            }
            // The driving-license dialog is offered only on the call where Me is exactly 19 and
            // not in prison.
            if(Me.Age==19&&Me.LifeStatus!=LifeStatus.Prison)
            {
                GameCanvas.Instance().DrivinglicensePanel.ShowDrivingLicenseDialog(false);
            }
        }

        /// <summary>
        /// 更新金额
        /// </summary>
        /// <param name="value"></param>
        public void UpdateMoney(int value)
        {
            // Adds a signed delta with no lower limit, so deductions can take the balance below
            // zero.
            Me.BankAccount.Money += value;
            PlayerInfo.Instance().UpdateMoneyUI();
        }

		/// <summary>
		/// The long overload serves Annualcost's summed income and tax, which are long values.
		/// </summary>
		public void UpdateMoney(long value)
		{
			Me.BankAccount.Money += value;
			PlayerInfo.Instance().UpdateMoneyUI();
		}



		/// <summary>
		/// Each call raises the stored chance for key by value, then makes one roll against the
		/// running total. For example, two calls of 20 leave a chance of 40, so the second roll
		/// succeeds below 40.
		/// </summary>
		public void IncreaseAddictionProbability(string key, int value)
        {
            Debug.Log("上瘾：" + key);
            //假如有这个键值
            if (YearData.AddictionProbabilityDictionary.ContainsKey(key))
            {
                YearData.AddictionProbabilityDictionary[key] += value;
            }
            else
            {
                YearData.AddictionProbabilityDictionary.Add(key, value);
            }
            // Real2 is scaled by 100 and truncated to give a whole-number roll, which is compared
            // against the stored percentage.
            int random = (int)(MersenneTwister.MT19937.Real2() * 100);
            Debug.Log("概率：" + random + ":::" + YearData.AddictionProbabilityDictionary[key]);
            if (random < YearData.AddictionProbabilityDictionary[key])
            {
                var database = Singleton<Database>.Instance.GetDatabase<SickDatabase>();
                // Only one addiction is ever granted per YearData. IsAddication is set after the
                // loop even when no addiction name equals key, and that still blocks any later
                // success.
                if (database != null && !YearData.IsAddication)
                {
                    Debug.Log(database.Addictions.Count);
                    // Every database addiction whose Name equals key is granted, so duplicate
                    // names would each be applied.
                    foreach (var addiction in database.Addictions)
                    {

                        if(addiction.Name == key)
                        {
                            GetAddication(addiction);
                        }
                        else
                        {
                            Debug.Log("不相等");
                        }
                    }

                    YearData.IsAddication = true;
                }

            }
            else
            {
                Debug.Log("未染上任何瘾");
            }
        }

        /// <summary>
        /// Records a source's new yearly amount and logs a raise or cut against the old one.
        /// Annualcost then uses the whole dictionary.
        /// </summary>
        public void AppendIncome(string key, int value)
        {

            //true是上升
            if (m_IncomeDictionary.ContainsKey(key))
            {
                // A previous value of 0 is stored over without any history message, like a first
                // salary.
                if (m_IncomeDictionary[key]<value && m_IncomeDictionary[key] !=0)
                {
                    // Percent change is relative to the old amount. For example, going from 5000
                    // to 6000 gives (6000-5000)/5000 = 0.2, which "P" formats as a percentage such
                    // as 20.00%.
                    HistoryRecord.Instance().Append(string.Format("我的{0}薪水被提升到了{1}元,增加了{2}".L(), key, value.FormatNumber(), ((value - m_IncomeDictionary[key]) * 1f / m_IncomeDictionary[key]).ToString("P")));
                }
                else if (m_IncomeDictionary[key] != 0)
                {
                    // The cut uses the same base. For example, going from 6000 to 4500 gives
                    // 1500/6000 = 0.25.
                    HistoryRecord.Instance().Append(string.Format("我的{0}薪水被降低到了{1}元,减少了{2}".L(), key, value.FormatNumber(), ((m_IncomeDictionary[key] - value) / (m_IncomeDictionary[key] * 1f)).ToString("P")));
                }

                m_IncomeDictionary[key] = value;
               
            }
            else
            {
                m_IncomeDictionary.Add(key, value);
             
            }
            // LastJobMoney follows whichever key was appended last, which later sets the pension.
            LastJobMoney = value;
            Debug.Log("lastJobRaise:"+LastJobMoney);
        }


		/// <summary>
		/// Unknown keys are ignored. A removed source stops counting from the next Annualcost.
		/// </summary>
		public void RemoveIncome(string key)
		{
			if (m_IncomeDictionary.ContainsKey(key))
			{
				m_IncomeDictionary.Remove(key);
			}
		}
		/// <summary>
		/// 染上疾病
		/// </summary>
		/// <param name="sick"></param>
		public void GetSick(Sick sick)
        {
            // Sickness names are checked first, so catching the same sickness again has no effect.
            if (!Me.Sicks.Contains(sick.Name))
            {
                Me.GetSick(sick);
            }
        }

        /// <summary>
        /// 治疗疾病
        /// </summary>
        /// <param name="sickName"></param>
        public void Cure(string sickName)
        {
            Me.Cure(sickName);
        }

        public void GetAddication(Addiction addiction)
        {
            Me.GetAddication(addiction);
        }

		public void GetMyCar(Car car)
		{
			Me.GetMyCars(car);
		}

		public void GetMyHouse(RealEstate rea)
		{
			Me.GetMyHouse(rea);
		}

		/// <summary>
		/// 加载一个人生
		/// </summary>
		/// <param name="instance"></param>
		public static void Load(UserInfo instance)
        {
            // A null argument is ignored and the current instance is kept.
            if (instance != null)
            {
                mInstance = instance;
            }
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <returns></returns>
        public static bool HasInstance()
        {
            return !(mInstance == null);
        }

        /// <summary>
        /// 人生游戏结束
        /// </summary>
        public void EndLife()
        {
            // Clears the shared instance, so HasInstance returns false until Load or the singleton
            // base supplies another.
            mInstance = null;
        }


		/// <summary>
		/// Runs once per aged year and is the single place where the yearly budget is settled. It
		/// first deposits income and then deducts costs by tier. The branch order matters:
		/// university (age 22 or under), then prison, then job, then military, then retirement,
		/// then everyone else.
		/// </summary>
		public void Annualcost()
		{

			// retiredParents and deadParents each count from 0 to 2, one per parent. A parent who
			// cannot be found adds nothing to either count.
			int retiredParents = 0;//是否有退休父母
			int deadParents = 0;//是否有死亡父母

			// Only these four are cleared up front. oldParentsPay is cleared below only when no
			// parent is retired, and Propertyfee keeps its last charged amount when nothing sets
			// it this year.
			Income = 0; //清空今年总金额
			Individualincometax = 0;//清空个人缴税
			CateringExpenses = 0;//清空餐饮
			childrensPay = 0;//清空孩子消费

			Person Father = Singleton<PersonCollection>.Instance.FindPerson(Me.Father);
			if (Father != null)
			{
                    if (Father.LifeStatus == LifeStatus.Retirement)
                    {
                        retiredParents++;
                    }
                    if(Father.LifeStatus== LifeStatus.Death)
                    {
                        deadParents++;
                    }
			}
			Person Mother = Singleton<PersonCollection>.Instance.FindPerson(Me.Mother);
			if (Mother != null)
			{
                    if (Mother.LifeStatus == LifeStatus.Retirement)
                    {
                        retiredParents++;
                    }
                    if(Mother.LifeStatus == LifeStatus.Death)
                    {
                        deadParents++;
                    }
			}

            // Counts children who are found and under 18. IDs that FindPerson cannot resolve are
            // skipped.
            int minorChildren = 0;
            if(retiredParents==0)
            {
                oldParentsPay = 0;
            }
            foreach (int? i in Me.Children)
            {
				Person child = Singleton<PersonCollection>.Instance.FindPerson(i);

				if (child != null)
				{
					//判断孩子的年龄是否超过18岁
					if (child.Age < 18)
					{
						minorChildren++;
					}
				}
			}

			// The income sum is deposited before any branch. A student aged 22 or under, or a
			// prisoner, keeps this income and then returns before paying any cost.
			long income = 0;
            foreach (var item in m_IncomeDictionary)
            {
                income += item.Value;
            }

            //计算的是个人真实总收入
            Income = income;
			UpdateMoney(income);

            if (Me.Age <= 22&&isStartUniversity)
            {
                return;
            }else if(Me.LifeStatus==LifeStatus.Prison)
            {
                return;
            }
            else if(Me.Job!=null && Me.LifeStatus != LifeStatus.Retirement)
            {
                // Tiers are picked by the summed income. For example, an income of 300000 lands in
                // the second tier: tax is 300000 × 0.03 = 9000 and catering is 12000, so 21000 is
                // deducted before family and property charges.
                if (income < 200000) //20W统计为一档
                {
                    //个税为总收入的百分之1并且从总收入中扣除
                    Individualincometax =(long)(income * 0.01f);
                    CateringExpenses = 4000;
                    UpdateMoney(-Individualincometax);
                    UpdateMoney(-CateringExpenses);

					//小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        UpdateMoney(-7800*minorChildren);
                        childrensPay = 7800 * minorChildren;
					}

					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay = 6000 * retiredParents;
                        UpdateMoney(-6000 * retiredParents);
					}

					// The funeral charge is paid once per life, using the count of dead parents in
					// the first year any parent is dead. For example, one death costs 4000 in this
					// tier, and a later second death is not charged because the flag is already
					// set.
					if (deadParents > 0 && isPayDeadMoney==false)
					{
                        isPayDeadMoney = true;
						UpdateMoney(-4000 * deadParents);
					}

                    // The property fee is a flat amount whenever Me owns at least one estate,
                    // whatever the number of estates.
                    if (Me.MyEstates.Count>0)
                    {
                        Propertyfee= 500;
                        UpdateMoney(-500);
                    }
				}
                else if (income >= 200000 && income < 500000) //20W,统计为二档
                {
                    Individualincometax = (long)(income * 0.03f);
                    CateringExpenses =12000;
                    UpdateMoney(-Individualincometax);

                    UpdateMoney(-CateringExpenses);

                    //小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        childrensPay = 7800 * minorChildren;
                        UpdateMoney(-7800 * minorChildren);
					}
					//扣除个人赡养费
					if (retiredParents > 0)
                    {
                        oldParentsPay = 12000 * retiredParents;
                        UpdateMoney(-12000 * retiredParents);
					}

                    if (deadParents > 0 && isPayDeadMoney == false)
                    {
                        isPayDeadMoney = true;
                        UpdateMoney(-25000 * deadParents);
                    }

                    if (Me.MyEstates.Count > 0)
                    {
                        Propertyfee = 4800;
                        UpdateMoney(-4800);
                    }
				}

                else if (income >= 500000 && income < 1000000) //可细分为3-4档
                {
                    //个人缴税
                    Individualincometax =(long)(income * 0.05f);
                    CateringExpenses =45000;
                    UpdateMoney(-Individualincometax);

                    UpdateMoney(-CateringExpenses);

                    //小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        childrensPay= 15000 * minorChildren;
                        UpdateMoney(-15000 * minorChildren);
					}
					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay= 36000 * retiredParents;
                        UpdateMoney(-36000* retiredParents);
					}

                    if (deadParents > 0 && isPayDeadMoney == false)
                    {
                        isPayDeadMoney = true;
                        UpdateMoney(-48000 * deadParents);
                    }

                    if (Me.MyEstates.Count > 0)
                    {
                        Propertyfee = 12000;
                        UpdateMoney(-12000);
                    }
				}

                else if (income >= 1000000 && income < 5000000)   //可分3-4档
                {
					Individualincometax = (long)(income * 0.15f);
					CateringExpenses = 60000;
					UpdateMoney(-Individualincometax);
					UpdateMoney(-CateringExpenses);
					if (Me.Children.Count > 0)
					{
						childrensPay= 56000 * minorChildren;
						UpdateMoney(-56000* minorChildren);
					}
					//扣除个人赡养费
					if(retiredParents > 0)
					{
						oldParentsPay= 72000 * retiredParents;
						UpdateMoney(-72000 * retiredParents);
					}
                    if (deadParents > 0 && isPayDeadMoney == false)
                    {
                        isPayDeadMoney = true;
                        UpdateMoney(-68000 * deadParents);
                    }
                    if (Me.MyEstates.Count > 0)
                    {
                        Propertyfee = 38000;
                        UpdateMoney(-38000);
                    }

				}
                else if (income >= 5000000)     //这个档可以拆分4档或则更多档
                {
					Individualincometax = (long)(income * 0.3f);
					CateringExpenses = 300000;
					UpdateMoney(-Individualincometax);
					UpdateMoney(-CateringExpenses);
					if (Me.Children.Count > 0)
					{
						childrensPay = 100000 * minorChildren;
						UpdateMoney(-100000 * minorChildren);
					}
					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay= 140000 * retiredParents;
						UpdateMoney(-140000 * retiredParents);
					}
                    if (deadParents > 0 && isPayDeadMoney == false)
                    {
                        isPayDeadMoney = true;
                        UpdateMoney(-98000 * deadParents);
                    }
                    if (Me.MyEstates.Count > 0)
                    {
                        Propertyfee = 1200000;
                        UpdateMoney(-1200000);
                    }

				}
            }
            else if (Me.Military!=null && Me.LifeStatus != LifeStatus.Retirement)
            {   
                if (income < 500000) //50W统计为一档
                {
                    //个税为总收入的百分之1并且从总收入中扣除
                    Individualincometax = (long)(income * 0.01f);
                    CateringExpenses = 4800;
                    UpdateMoney(-Individualincometax);
                    UpdateMoney(-CateringExpenses);

                    //小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        childrensPay = 7800 * minorChildren;
                        UpdateMoney(-7800 * minorChildren);
					}
					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay = 6000 * retiredParents;
						UpdateMoney(-6000 * retiredParents);
					}
					if (deadParents > 0 && isPayDeadMoney == false)
					{
                        isPayDeadMoney = true;
						UpdateMoney(-4000 * deadParents);
					}
                    if (Me.MyEstates.Count > 0)
                    {
                        Propertyfee = 500;
                        UpdateMoney(-500);
                    }
				}
                else if (income >= 500000 && income < 1000000) //50W,统计为二档
                {
                    Individualincometax = (long)(income * 0.03f);
                    CateringExpenses = 23000;
                    UpdateMoney(-Individualincometax);

                    UpdateMoney(-CateringExpenses);

                    //小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        childrensPay= 7800 * minorChildren;
                        UpdateMoney(-7800 * minorChildren);
					}
					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay= 12000 * retiredParents;
                        UpdateMoney(-12000 * retiredParents);
					}
                    if (deadParents > 0 && isPayDeadMoney == false)
                    {
                        isPayDeadMoney = true;
                        UpdateMoney(-25000 * deadParents);
                    }
                    if (Me.MyEstates.Count > 0)
                    {
                        Propertyfee = 4800;
                        UpdateMoney(-4800);
                    }
				}

                else if (income >= 1000000 && income < 5000000) //可细分为3-4档
                {
                    //个人缴税
                    Individualincometax = (long)(income * 0.05f);
                    CateringExpenses = 58000;
                    UpdateMoney(-Individualincometax);

                    UpdateMoney(-CateringExpenses);

                    //小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        childrensPay = 15000 * minorChildren;
                        UpdateMoney(-15000 * minorChildren);
					}
					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay = 36000 * retiredParents;
						UpdateMoney(-36000 * retiredParents);
					}
					if (deadParents > 0 && isPayDeadMoney == false)
					{
                        isPayDeadMoney = true;
						UpdateMoney(-48000 * deadParents);
					}
                    if (Me.MyEstates.Count > 0)

                    {
                        Propertyfee = 12000;
                        UpdateMoney(-12000);
                    }
				}

                else   //可分3-4档
                {
                    Individualincometax = (long)(income * 0.15f);
                    CateringExpenses = 100000;
                    UpdateMoney(-Individualincometax);
                    UpdateMoney(-CateringExpenses);

                    //小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        childrensPay = 56000 * minorChildren;
                        UpdateMoney(-56000 * minorChildren);
					}
					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay = 72000 * retiredParents;
						UpdateMoney(-72000 * retiredParents);
					}
					if (deadParents > 0 && isPayDeadMoney == false)
					{
                        isPayDeadMoney = true;
						UpdateMoney(-68000 * deadParents);
					}
                    if(Me.MyEstates.Count>0)
                    {
                        Propertyfee = 38000;
                        UpdateMoney(-38000);
                    }
				}
                //如果已经退休
            }else if (isRetire==true)
            {
                // The pension uses integer division before multiplying. For example, a
                // LastJobMoney of 12345 gives 1234 × 7 = 8638.
                RetairMoney = (LastJobMoney/10*7);
                // Income is overwritten with the pension, but the dictionary sum was already
                // deposited above, so both reach the balance this year.
                Income = RetairMoney;
                UpdateMoney(RetairMoney);

                Debug.Log("退休"+ RetairMoney);
                
                // Retirement tiers are chosen by the pension amount and charge no income tax.
                if (RetairMoney<500000) //50W统计为一档
                {
                    CateringExpenses = 4800;
                    UpdateMoney(-4800);

                    //小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        childrensPay = 7800 * minorChildren;
                        UpdateMoney(-7800 * minorChildren);
					}
					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay = 6000 * retiredParents;
						UpdateMoney(-6000 * retiredParents);
					}
					if (deadParents > 0 && isPayDeadMoney == false)
					{
                        isPayDeadMoney = true;
						UpdateMoney(-4000 * deadParents);
					}
                    if (Me.MyEstates.Count > 0)
                    {
                        Propertyfee = 500;
                        UpdateMoney(-500);
                    }
				}
                else if (RetairMoney>= 500000 && RetairMoney < 1000000) //50W,统计为二档
                {
                    CateringExpenses = 23000;
                    UpdateMoney(-CateringExpenses);

                    //小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        childrensPay = 7800 * minorChildren;
                        UpdateMoney(-7800 * minorChildren);
					}
					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay = 12000 * retiredParents;
                        UpdateMoney(-12000 * retiredParents);
					}
					if (deadParents > 0 && isPayDeadMoney == false)
					{
                        isPayDeadMoney = true;
						UpdateMoney(-25000 * deadParents);
					}
                    if (Me.MyEstates.Count > 0)
                    {
                        Propertyfee = 4800;
                        UpdateMoney(-4800);
                    }
				}

                else if (RetairMoney >= 1000000 && RetairMoney < 5000000) //可细分为3-4档
                {
                    CateringExpenses = 58000;
                    UpdateMoney(-CateringExpenses);

                    //小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        childrensPay = 15000 * minorChildren;
                        UpdateMoney(-15000 * minorChildren);
					}
					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay =36000 * retiredParents;
                        UpdateMoney(-36000* retiredParents);
					}
					if (deadParents > 0 && isPayDeadMoney == false)
					{
                        isPayDeadMoney = true;
						UpdateMoney(-48000 * deadParents);
					}
                    if (Me.MyEstates.Count > 0)
                    {
                        Propertyfee = 12000;
                        UpdateMoney(-12000);
                    }
				}

                else                           //可分3-4档
                {
                    CateringExpenses = 100000;
                    UpdateMoney(-CateringExpenses);

                    //小孩的抚养费

                    if (Me.Children.Count > 0)
                    {
                        childrensPay = 56000 * minorChildren;
                        UpdateMoney(-56000 * minorChildren);
				}
					//扣除个人赡养费
					if (retiredParents > 0)
					{
						oldParentsPay = 72000 * retiredParents;
						UpdateMoney(-72000 * retiredParents);
					}
					if (deadParents > 0 && isPayDeadMoney == false)
					{
                        isPayDeadMoney = true;
						UpdateMoney(-68000 * deadParents);
					}
                    if (Me.MyEstates.Count > 0)
                    {
                        Propertyfee = 38000;
                        UpdateMoney(-38000);
                    }
				}
            }else
            {
                //计算抚养费开销
                if (Me.Children.Count > 0)
                {
                    childrensPay = 7800 * minorChildren;
                    UpdateMoney(-7800 * minorChildren);
					}

                if (Me.Age>22)
                {
                    CateringExpenses = 6000;
                    UpdateMoney(-CateringExpenses);

                    if (retiredParents > 0)
                    {
                        oldParentsPay = 6000 * retiredParents;
                        UpdateMoney(-6000 * retiredParents);
                    }
                    if (deadParents > 0 && isPayDeadMoney == false)
                    {
                        isPayDeadMoney = true;
                        UpdateMoney(-4000 * deadParents);
                    }
                }
                if (Me.MyEstates.Count > 0)
                {
                    Propertyfee = 500;
                    UpdateMoney(-Propertyfee);
                }
            }
		}
	}
}
