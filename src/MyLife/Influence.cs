/*
 * Applies the outcome of a game event to the current player held in Singleton<UserInfo>. Outcomes
 * include stat and money changes, relationship changes with relatives, sickness, jobs, cars and
 * property, prison, death and dialogs. Each effect is a static method with a Description
 * attribute. Relatives are stored as IDs and resolved through PersonCollection.FindPerson, and a
 * relative that cannot be found is skipped without error. Random choices use either MT19937,
 * Utility.Random or UnityEngine.Random, depending on the method.
 */
using System;

using System.ComponentModel;

using System.Linq;


using UnityEngine;



namespace MyLife

{
    public static class Influence

    {

        /// <summary>
        /// Each stat method passes the value straight to the matching UserInfo update method.
        /// Negative values lower the stat.
        /// </summary>
        [Description("影响心情")]

        public static void InfluenceHappiness(int value)

        {

            Singleton<UserInfo>.Instance.UpdateHappiness(value);

        }



        [Description("影响健康")]

        public static void InfluenceHealth(int value)

        {

            Singleton<UserInfo>.Instance.UpdateHealth(value);

        }



        [Description("影响智商")]

        public static void InfluenceIQ(int value)

        {

            Singleton<UserInfo>.Instance.UpdateIQ(value);

        }



        [Description("影响外貌")]

        public static void InfluenceLooks(int value)

        {

            Singleton<UserInfo>.Instance.UpdateLooks(value);

        }



        /// <summary>
        /// Adds directly to the field rather than going through a UserInfo update method.
        /// </summary>
        [Description("影响怀孕概率")]

        public static void InfluencePregnancyProbability(int value)

        {

            Singleton<UserInfo>.Instance.Me.PregnancyProbability += value;

        }



        [Description("影响情商")]

        public static void InfluenceEQ(int value)

        {

            Singleton<UserInfo>.Instance.UpdateEQ(value);

        }



        [Description("影响道德")]

        public static void InfluenceMoral(int value)

        {

            Singleton<UserInfo>.Instance.UpdateMoral(value);

        }



        [Description("得病（病，概率）")]

        public static void GetSick(SickPara sick, int probability = 100)

        {

            // MT19937 Real2 yields a value in [0,1), so the draw is in [0,100). With probability
            // 30, draws below 30 pass, which is about 30% of calls. A probability of 100 always
            // passes and 0 never does.
            if (MersenneTwister.MT19937.Real2() * 100 < probability)

            {

                // The database is loaded from Resources on each successful roll, and the sickness
                // is matched by Name against the parameter's Sick value.
                var db= Resources.Load<SickDatabase>("Database/SickDatabase");

                if (db!=null && db.Sicks!=null)

                {

                    Singleton<UserInfo>.Instance.GetSick(db.Sicks.Find(s => s.Name == sick.Sick));

                }

            }

        }



        [Description("治病（病，概率）")]

        public static void CureSick(SickPara sick, int probability = 100)

        {

            if (MersenneTwister.MT19937.Real2() * 100 < probability)

            {

                Singleton<UserInfo>.Instance.Cure(sick.Sick);

            }

        }



        /// <summary>
        /// Unlike GetSick, no roll happens here. The probability is forwarded to UserInfo to be
        /// added to the addiction chance, and it defaults to 0.
        /// </summary>
        [Description("增加上瘾概率（病，概率）")]

        public static void IncreaseAddictionProbability(AddictionPara addiction, int probability = 0)

        {

            Singleton<UserInfo>.Instance.IncreaseAddictionProbability(addiction.Addiction, probability);

        }



        [Description("影响钱")]

        public static void InfluenceMoney(int value)

        {

            Singleton<UserInfo>.Instance.UpdateMoney(value);

        }



        [Description("影响随机范围内钱")]

        public static void InfluenceMoneyInRange(UnityEngine.Vector2Int value)

        {

            // The amount is drawn between value.x and value.y, and may be negative if the range
            // is.
            Singleton<UserInfo>.Instance.UpdateMoney(Utility.Random.GetRandomInRange(value.x, value.y));

        }



        [Description("影响与父亲关系")]

        public static void InfluenceFatherRelationship(int value)

        {

            Person father = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Father);

            if (father != null)

            {

                father.Relationship += value;

            }

        }



        [Description("影响与母亲关系")]

        public static void InfluenceMotherRelationship(int value)

        {

            Person mother = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Mother);

            if (mother != null)

            {

                mother.Relationship += value;

            }

        }



        /// <summary>
        /// Mother and father are looked up independently, so a missing mother still lets the
        /// father's value apply.
        /// </summary>
        [Description("影响与双亲关系")]

        public static void InfluenceParentRelationship(int fatherValue,int motherValue)

        {

            Person mother = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Mother);

            if (mother != null)

            {

                mother.Relationship += motherValue;

            }


            Person father = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Father);

            if (father != null)

            {

                father.Relationship += fatherValue;

            }
        }



        [Description("显示追求爱人对话框（主被动，性别，年龄，标题，内容）")]

        public static void ShowPayCourtToSomeoneDialog(PayCourtTo court, Gender gender, int age, string title,

            string content)

        {

            // A new stranger is created with the given gender and age, and null for the two
            // remaining constructor arguments.
            Person person = new Person(gender, age, null, null);

            GameCanvas.Instance().LovePanel.ShowDateDialog(person, title, content, court);

        }



        [Description("显示追求同学对话框（主被动，性别，年龄，标题，内容）")]

        public static void ShowPayCourtToClassmateDialog(PayCourtTo court, Gender gender, int age, string title,

            string content)

        {

            Person person = new Person(gender, age, null, null);

            // The classmate shares the player's university. ToList gives it its own copy of the
            // major list, so later edits to either list do not affect the other.
            person.University = Singleton<UserInfo>.Instance.Me.University;

            person.Major = Singleton<UserInfo>.Instance.Me.Major.ToList();

            GameCanvas.Instance().LovePanel.ShowDateDialog(person, title, content, court);

        }



        [Description("追加历史记录")]

        public static void AppendHistoryRecord(string content)

        {

            HistoryRecord.Instance().Append(content);

        }



        [Description("显示约炮对话框（性别，年龄，约的结果，不约的结果，标题，内容）")]

        public static void ShowHookUpSomeoneDialog(Gender gender,Vector2Int age, Result go, Result notMyType, string title,

           string content)

        {

            // Age is drawn between age.x and age.y. Only gender, age, title and content reach the
            // dialog.
            Person person = new Person(gender, Utility.Random.GetRandom(age.x, age.y), null, null);

            GameCanvas.Instance().LovePanel.ShowHookUpDialog(person, title, content);

        }



        [Description("进监狱（刑期，原因）")]

        public static void GoToPrison(int years,string reason)

        {

            Prison.Instance().EnterPrison(years, reason);

        }



        [Description("死亡（标题，内容，原因）")]

        public static void Dead(string title,string content,string reason)

        {

            // The status is set before the death dialog is shown, so the dialog and anything it
            // triggers see the player as dead.
            Singleton<UserInfo>.Instance.Me.LifeStatus = LifeStatus.Death;
            Dialog.Instance().ShowDeathDialog( Singleton<UserInfo>.Instance.Me, reason, title, content);

        }



        /// <summary>
        /// Hires the player into the job the way JobPanel does, then shows the title and content.
        /// </summary>
        [Description("给工作（工作，标题，内容）")]

        public static void GiveJob(JobPara job, string title="title",string content= "content")

        {
            // The job is resolved from the CompanyDatabase by the parameter's Job value.
            CompanyDatabase companyDatabase = Singleton<Database>.Instance.GetDatabase<CompanyDatabase>();
            Job newJob = companyDatabase.GetJob(job.Job);

            UserInfo info = Singleton<UserInfo>.Instance;
            if (info.Me.Job != null)
            {
                // The income entry is keyed by company name followed by job name. This must match
                // the format at the AppendIncome call below, or the old entry would not be found
                // and removed.
                info.RemoveIncome(Utility.Text.Format("{0}{1}", info.Me.Company, companyDatabase.GetJob(info.Me.Job).Name));
                info.Me.JobTime = 0;
            }

            // The int overload of Random.Range excludes its maximum. For a Salary of (3000, 5000)
            // the result is between 3000 and 4999.
            int salary = UnityEngine.Random.Range(newJob.Salary.x, newJob.Salary.y);
            info.Me.Job = newJob.InstanceID;
            info.Me.Company = job.CompanyName;
            // The player's Money is overwritten with the first salary, and LastJobMoney keeps the
            // same figure.
            info.Me.Money = salary;
            info.LastJobMoney = salary;
            info.AppendIncome(Utility.Text.Format("{0}{1}", job.CompanyName, newJob.Name), salary);
            // The status switches to Employed only after the job, company and income are recorded.
            MonoSingleton<Status>.Instance().SwitchLifeStatues(LifeStatus.Employed);
            HistoryRecord.Instance().Append(Utility.Text.Format(Localization.L.GetString("我成功申请了{0}的{1}"), job.CompanyName, newJob.Name));
            Dialog.Instance().ShowResultDialog(title, content, Display.AddLast);
        }



        [Description("影响与爱人关系")]

        public static void InfluenceLoverRelationship(int value)

        {

            Person lover = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Lover);

            if (lover != null)

            {

                lover.Relationship += value;

            }

        }



        [Description("影响与随机子女关系")]

        public static void InfluenceChildRelationship(int value)

        {

            if (Singleton<UserInfo>.Instance.Me.Children.Count>0)

            {

                // One child ID is picked by a random index bounded by Children.Count. The Count >
                // 0 guard keeps that bound from being zero.
                Person child = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Children[Utility.Random.GetRandom(Singleton<UserInfo>.Instance.Me.Children.Count)]);

                if (child != null)

                {

                    child.Relationship += value;

                }

            }

        }



        [Description("领养某人")]

        public static void AdoptionSomeone()

        {

            // The gender comes from the constructor. Age is drawn with GetRandom(4), and the title
            // is chosen from that gender.
            Person child = new Person(null, null);

            child.Age = Utility.Random.GetRandom(4);

            child.Appellation = child.Gender == Gender.Female ? "养女" : "养子";

            // Only the ID is added to the player's children. No relationship value is set.
            Singleton<UserInfo>.Instance.Me.Children.Add(child.InstanceID);

        }



        [Description("求婚")]

        public static void ProposeMarriage()

        {

            if (Singleton<UserInfo>.Instance.Me.Lover!=null)

            {

                Person lover = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Lover);

                if (lover!=null)

                {

                    // Proposing and marrying only change the lover's title. No other state changes
                    // here.
                    lover.Appellation = lover.Gender == Gender.Female ? "未婚妻" : "未婚夫";

                }

            }

        }



        [Description("结婚")]

        public static void GetMarried()

        {

            if (Singleton<UserInfo>.Instance.Me.Lover != null)

            {

                Person lover = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Lover);

                if (lover != null)

                {

                    lover.Appellation = lover.Gender == Gender.Female ? "妻子" : "丈夫";

                }

            }

        }



        [Description("获得车")]

        public static void GetCar(CarPara car)

        {

             CarDatabase carDatabase = Singleton<Database>.Instance.GetDatabase<CarDatabase>();

            if (carDatabase!=null)

            {

                // The car is found by brand name and then by car name. An unknown brand or car
                // adds nothing.
                Brand foundBrand = carDatabase.Brands.Find(brand => brand.Name == car.Brand);

                Car foundCar = foundBrand==null ? null : foundBrand.Cars.Find(c => c.Name == car.Car);

                if (foundCar!=null)

                {

                    Singleton<UserInfo>.Instance.Me.MyCars.Add(foundCar.InstanceID);

                }

            }

        }



        [Description("获得房地产")]

        public static void GetRealEstate(RealEstatePara realEstate)

        {

            RealEstateDatabase realEstateDatabase = Singleton<Database>.Instance.GetDatabase<RealEstateDatabase>();

            if (realEstateDatabase != null)

            {

                // Property is found by developer name and then by property name. Either miss adds
                // nothing.
                RealEstateDevelopers developers = realEstateDatabase.RealEstateDeveloperses.Find(realEstateDevelopers => realEstateDevelopers.Name == realEstate.Developers);

                RealEstate re = developers==null ?null: developers.RealEstates.Find(estate => estate.Name == realEstate.RealEstate);

                if (re != null)

                {

                    Singleton<UserInfo>.Instance.Me.MyEstates.Add(re.InstanceID);

                }

            }

        }



        [Description("怀孕（是否怀上）")]

        public static void Pregnant(Bool value)

        {

            if (Singleton<UserInfo>.Instance.Me.Lover!=null)

            {

                Person lover = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Lover);

                if (lover!=null)

                {

                    // Partners of the same gender get an explanatory dialog and the method returns
                    // before value is checked.
                    if (lover.Gender == Singleton<UserInfo>.Instance.Me.Gender)

                    {

                         Dialog.Instance().ShowResultDialog("发生了什么？", "很可惜，你们暂时不能生出孩子。", Display.AddLast);

                        return;

                    }

                    if (value == Bool.True)

                    {

                        // The female partner is the one passed to ShowPregnancyDialog: the player
                        // if female, otherwise the lover.
                        if (Singleton<UserInfo>.Instance.Me.Gender == Gender.Female)

                        {

                            HistoryRecord.Instance().Append(Utility.Text.Format("我怀了{0}的孩子",lover.Name));

                            GameCanvas.Instance().RelationshipPanel.ShowPregnancyDialog(Singleton<UserInfo>.Instance.Me);

                        }

                        else

                        {

                            HistoryRecord.Instance().Append(Utility.Text.Format("{0}怀了我的孩子", lover.Name));

                            GameCanvas.Instance().RelationshipPanel.ShowPregnancyDialog(lover);

                        }

                    }

                    else

                    {

                        Dialog.Instance().ShowResultDialog("再加把劲", "你们努力了很久，并没有什么反应", Display.AddLast);

                    }

                }

            }

        }



        [Description("分手")]

        public static void BreakUp()

        {

            // Each of the three separation methods acts only when the lover can still be resolved.
            // CancelEngagement and Divorce then call the panel without passing the lover.
            Person lover = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Lover);

            if (lover!=null)

            {

                GameCanvas.Instance().RelationshipPanel.BreakUp(lover);

            }

        }



        [Description("取消订婚")]

        public static void CancelEngagement()

        {

            Person lover = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Lover);

            if (lover != null)

            {

                GameCanvas.Instance().RelationshipPanel.CallOffMarriage();

            }

        }



        [Description("离婚")]

        public static void Divorce()

        {

            Person lover = Singleton<PersonCollection>.Instance.FindPerson(Singleton<UserInfo>.Instance.Me.Lover);

            if (lover != null)

            {

                GameCanvas.Instance().RelationshipPanel.ActuallyDevorce();

            }

        }



        [Description("打开活动界面")]

        public static void OpenActivityPanel()

        {

            GameCanvas.Instance().Activities.ShowPanel();

        }



        [Description("再入狱")]

        public static void EnterPirson()

        {

            // The stored sentence is served again and the escape flag is cleared afterwards.
            Prison.Instance().EnterPrison(Singleton<UserInfo>.Instance.PrisinYears,"逃狱");

            Singleton<UserInfo>.Instance.isEscape = false;

        }



        [Description("逃狱成功")]

        public static void EscapePirsonSuccess()

        {

            Prison.Instance().EascapeSuccess();

        }



        [Description("增减刑期")]

        public static void AddOrRefucePrisonYears(int value)

        {

            // A negative value shortens the sentence. Nothing here stops the result going below
            // zero.
            Singleton<UserInfo>.Instance.PrisinYears +=value;

        }



        [Description("卖出所有资产")]

        public static void SellAllCarsAndhouse()

        {

            if (Singleton<UserInfo>.Instance.Me.MyCars.Count>0)

            {

                // The loop runs over a ToList snapshot because the body removes from MyCars
                // itself. Removing from a List while iterating it directly makes foreach throw
                // InvalidOperationException.
                foreach (var carId in Singleton<UserInfo>.Instance.Me.MyCars.ToList())

                {

                    Car car = Singleton<Database>.Instance.GetDatabase<CarDatabase>().FindCar(carId);

                    // Each car is sold at its listed Price.
                    Singleton<UserInfo>.Instance.UpdateMoney(car.Price);

                    Singleton<UserInfo>.Instance.Me.MyCars.Remove(car.InstanceID);

                }

            }

            

            if (Singleton<UserInfo>.Instance.Me.MyEstates.Count>0)

            {

                foreach (var estateId in Singleton<UserInfo>.Instance.Me.MyEstates.ToList())

                {

                    RealEstate re = Singleton<Database>.Instance.GetDatabase<RealEstateDatabase>().FindRealEstate(estateId);

                    // Each property sells at a random price drawn from its PriceRange, rather than
                    // a fixed price.
                    Singleton<UserInfo>.Instance.UpdateMoney(UnityEngine.Random.Range(re.PriceRange.x,re.PriceRange.y));

                    Singleton<UserInfo>.Instance.Me.MyEstates.Remove(re.InstanceID);

                    

                }

            }

            

        }



    }

}
