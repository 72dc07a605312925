/*
 * Models one simulated person: identity, family links kept as instance ids, 0–100 attributes, job,
 * schooling, military service, illnesses and addictions. A person is made either as a newborn
 * through operator + on up to two parents, or as an adult with a random background through the
 * Gender constructor. Both paths call Init, which allocates the lists, rolls a few values, picks
 * an avatar and registers the person with PersonCollection. NextYear advances one year: it ages
 * the person, drifts and clamps attributes, resolves pregnancies, runs illnesses, retires at 60,
 * rolls death after 80 and refreshes the avatar. People other than the user's own person (IsMe)
 * also go through ProgressNotMeLife, which scripts school, university, jobs, a partner and
 * children and writes messages to HistoryRecord.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Utility;
using LitJson;
using UnityEngine;
using MersenneTwister;
using Localization;
using Random = Utility.Random;

namespace MyLife
{
    /// <summary>
    /// Other people are referenced only through int? instance ids, which
    /// PersonCollection.Instance.FindPerson resolves, and not through object references.
    /// </summary>
    public class Person
    {
        /// <summary>
        /// Id that other persons store in Father, Mother, Lover and Children; operator + reads it
        /// on the new child right after construction, once Init has registered the person.
        /// </summary>
        public int InstanceID;

        private Avatar m_Avatar;

        public string LastName;

        public string FirstName;

        public Gender Gender;

        public Sexuality Sexuality;

        public int Age;

        public string Country;

        public string City;

        /// <summary>
        /// Nullable id of a CompanyDatabase job; null means no job, and FindJob and
        /// FindJobAndAddMajor only act while both Job and MilitaryRank are null.
        /// </summary>
        public int? Job;

        /// <summary>
        /// Company display name taken from company.RandomCompany when a job is assigned; retirement
        /// at 60 only logs a company retirement when this is non-empty and Job is set.
        /// </summary>
        public string Company;

        /// <summary>
        /// Id in UniversityDatabase; when it is null, a Student's Occupation falls back to
        /// OtherSchoolName, which ProgressNotMeLife fills with generated primary and secondary
        /// school names.
        /// </summary>
        public int? University;

        public string OtherSchoolName;

        /// <summary>
        /// Majors gained so far; FindJob only offers jobs whose Major is empty or already listed
        /// here, while university placement and FindJobAndAddMajor append to it.
        /// </summary>
        public List<string> Major;

        /// <summary>
        /// Military and MilitaryRank are set together from MilitaryDatabase; Occupation and
        /// retirement look the rank up through the military, so a rank id is only used together
        /// with its military.
        /// </summary>
        public int? Military;

        public int? MilitaryRank;

        public LifeStatus LifeStatus;

        /// <summary>
        /// Eq, Happiness, Health, Looks, Moral and Iq are clamped to 0–100 each year in NextYear;
        /// RandomProperty starts Health in the 50–100 band.
        /// </summary>
        public int Eq;

        public int Happiness;

        public int Health;

        public int Looks;

        public int Moral;

        public int Iq;

        /// <summary>
        /// Set to 100 for a newborn in NextYear, then changed each year by a step drawn with bounds
        /// -5 and 1 and clamped to 0–100, so it tends to fall.
        /// </summary>
        public int Relationship;

        public int Generosity;

        /// <summary>
        /// Holds the salary when a job or rank is taken and a random sum otherwise; EconomicLevel
        /// scales it against 2,000,000, and raise requests pass it to Status.
        /// </summary>
        public int Money;

        /// <summary>
        /// Father, Mother and Lover hold instance ids and are null when absent; ProgressNotMeLife
        /// sets Lover on both partners when it creates a partner.
        /// </summary>
        public int? Father;

        public int? Mother;

        public int? Lover;

        public int JobTime;

        /// <summary>
        /// Ids of children born to this person; for the user's own person it also receives
        /// grandchildren, because NextYear adds them to Me.Children.
        /// </summary>
        public List<int?> Children;

        public List<int?> Friends;

        public bool WhetherAccompanied;

        /// <summary>
        /// Disease names used as keys into SickDatabase; GetSick appends without checking for an
        /// existing entry, and Cure removes every entry with the given name.
        /// </summary>
        public List<string> Sicks;

        public List<string> Addictions;

        public List<int?> MyCars;

        public List<int?> MyEstates;

        /// <summary>
        /// Raw appellation key, serialized through JsonInclude while the localizing Appellation
        /// property is JsonIgnore, so saved data keeps the key and not translated text; IsMe
        /// compares this raw value.
        /// </summary>
        [JsonInclude]
        private string m_Appellation;

        /// <summary>
        /// A 0–100 value; two partners' values are multiplied and divided by 10,000 to get a
        /// conception chance, and from age 40 it drops by 8 each year.
        /// </summary>
        public int PregnancyProbability;

        /// <summary>
        /// Accumulates only after age 80 and is compared with a draw scaled to 0–100, so it works
        /// as a yearly death percentage.
        /// </summary>
        public int DeathProbability;

        /// <summary>
        /// Set on the partner who carries the pregnancy; NextYear resolves and clears it on that
        /// person's next yearly step.
        /// </summary>
        public bool BeingPregnant;

        public BankAccount BankAccount;

        /// <summary>
        /// Leaves every field at its default: lists stay null and Init is not called, so nothing is
        /// registered in PersonCollection.
        /// </summary>
        public Person() { }

        /// <summary>
        /// Newborn constructor used by operator +: draws Gender uniformly from all enum values and
        /// sets Infant and age 0 before Init, so GetRandomAvatar picks an infant avatar. Names,
        /// location and attributes are left for the caller to fill.
        /// </summary>
        public Person(Person father = null, Person mother = null)
        {
            Father = father == null ? new int? () : father.InstanceID;
            Mother = mother == null ? new int? () : mother.InstanceID;
            Array values = Enum.GetValues(typeof(Gender));
            Gender = (Gender)values.GetValue(Random.GetRandom(values.Length));
            LifeStatus = LifeStatus.Infant;
            Age = 0;
            Init();
        }

        /// <summary>
        /// Builds a random adult. When age is omitted (the int.MinValue sentinel), a draw below 0.8
        /// gives an age with bounds 18 and 30, otherwise 18 and 70. Init runs after Age is set so
        /// the avatar matches the age; then attributes, surname, location and an occupation for the
        /// age band are rolled.
        /// </summary>
        public Person(Gender gender, int age = int.MinValue, Person father = null, Person mother = null)
        {
            var database = Database.Instance.GetDatabase<NameDatabase>();
            // Without the name database the constructor stops before Init, so the lists stay null
            // and the person is not registered.
            if (database == null)
            {
                UnityEngine.Debug.Log("没有找到名称数据库");
                return;
            }
            Father = father == null ? new int? () : father.InstanceID;
            Mother = mother == null ? new int? () : mother.InstanceID;
            Gender = gender;
            Sexuality = Sexuality.Heterosexual;
            if (age == int.MinValue)
            {
                if (MT19937.Real2() < 0.8f)
                {
                    Age = Random.GetRandomInclusive(18, 30);
                }
                else
                {
                    Age = Random.GetRandomInclusive(18, 70);
                }
            }
            else
            {
                Age = age;
            }
            Init();
            RandomProperty();
            LastName = database.GetRandomLastName();
            Country = Database.Instance.GetDatabase<CountryDataBase>()?.RandomCountry();
            City = Database.Instance.GetDatabase<CountryDataBase>()?.RandomCity(Country);

            // One draw picks the path. For 18–22: below 0.6 university, 0.6 to 0.9 a job,
            // otherwise military. For 23–59: below 0.9 a job, otherwise military. An explicit age
            // under 18 gets no occupation here.
            double value = MT19937.Real2();
            if (Age >= 18 && Age < 23)
            {
                if (value < 0.6f)
                {
                    University university = Database.Instance.GetDatabase<UniversityDatabase>()?.Random();
                    if (university != null)
                    {
                        University = university.InstanceID;
                        Major.Add(university.Random());
                        LifeStatus = LifeStatus.Student;
                    }
                    // The random starting sum is given on this branch even when no university was
                    // found, and in that case LifeStatus is not set to Student.
                    Money = Random.GetRandomInclusive(0, 200000);
                }
                else if (value < 0.9f)
                {
                    FindJobAndAddMajor();
                }
                else
                {
                    Military military = Database.Instance.GetDatabase<MilitaryDatabase>()?.Random();
                    if (military != null)
                    {
                        // The military is only taken when it yields a rank; starting Money is that
                        // rank's salary.
                        MilitaryRank rank = military.RandomRank();
                        if (rank != null)
                        {
                            Military = military.InstanceID;
                            MilitaryRank = rank.InstanceID;
                            LifeStatus = LifeStatus.MilitaryService;
                            Money = rank.Salary;
                        }
                    }
                }
            }
            else if (Age >= 23 && Age < 60)
            {
                if (value < 0.9f)
                {
                    FindJobAndAddMajor();
                }
                else
                {
                    Military military = Database.Instance.GetDatabase<MilitaryDatabase>()?.Random();
                    if (military != null)
                    {
                        MilitaryRank rank = military.RandomRank();
                        if (rank != null)
                        {
                            Military = military.InstanceID;
                            LifeStatus = LifeStatus.MilitaryService;
                            MilitaryRank = rank.InstanceID;
                            Money = rank.Salary;
                        }
                    }
                }
            }
            else if (Age >= 60)
            {
                // From 60 on the person is retired with a random sum up to 2,000,000, the amount
                // EconomicLevel maps to 1.0.
                LifeStatus = LifeStatus.Retirement;
                Money = Random.GetRandomInclusive(0, 2000000);
            }
            // The first name is drawn last, from the list that matches Gender.
            if (Gender == Gender.Female)
            {
                FirstName = database.GetRandomFemaleFirstName();
            }
            else
            {
                FirstName = database.GetRandomMaleFirstName();
            }
        }

        /// <summary>
        /// Example: Money 500,000 gives 0.25; nothing clamps the result, so sums above 2,000,000
        /// give values above 1.
        /// </summary>
        public float EconomicLevel => Money / 2000000f;

        /// <summary>
        /// Surname comes first and is joined to the first name with no space.
        /// </summary>
        public string Name => LastName + FirstName;

        public string Location => Utility.Text.Format("{0} {1}", Country, City);

        /// <summary>
        /// Display text chosen by LifeStatus: students show their university or school name,
        /// employees the job name, soldiers the military and rank names, and missing ids fall back
        /// to fixed localized texts.
        /// </summary>
        public string Occupation
        {
            get
            {
                switch (LifeStatus)
                {
                    case LifeStatus.Infant:
                        return L.GetString("婴儿");
                    case LifeStatus.Student:
                        if (University != null)
                        {
                            var university = Database.Instance.GetDatabase<UniversityDatabase>()?.GetUniversity(University);
                            return university?.Name;
                        }
                        else
                        {
                            return OtherSchoolName;
                        }
                    case LifeStatus.Unemployed:
                        return L.GetString("失业");
                    case LifeStatus.Employed:
                        if (Job != null)
                        {
                            Job job = Database.Instance.GetDatabase<CompanyDatabase>()?.GetJob(Job);
                            return Utility.Text.Format(L.GetString("{0}"), job?.Name);
                        }
                        else
                        {
                            return L.GetString("不为人知");
                        }
                    case LifeStatus.MilitaryService:
                        if (Military != null)
                        {
                            var militaryDatabase = Database.Instance.GetDatabase<MilitaryDatabase>();
                            // The military is looked up twice, once for its name and once to
                            // resolve the rank.
                            var militaryName = militaryDatabase?.GetMilitary(Military).Name;
                            var rank = militaryDatabase?.GetMilitary(Military)
                                .GetMilitaryRank(MilitaryRank);
                            return Utility.Text.Format(L.GetString("{0}的{1}"), militaryName, rank?.Name);
                        }
                        else
                        {
                            return L.GetString("机密部队");
                        }
                    case LifeStatus.Retirement:
                        return L.GetString("退休");
                    case LifeStatus.Prison:
                        return L.GetString("监狱服刑中");
                    case LifeStatus.Death:
                        return L.GetString("死亡");
                    default:
                        return L.GetString("不为人知");
                }
            }
        }

        public Avatar Avatar
        {
            get
            {
                return m_Avatar;
            }
            set
            {
                m_Avatar = value;
            }
        }

        /// <summary>
        /// The getter localizes the stored key and the setter stores the raw key, so comparisons
        /// against a known appellation have to use m_Appellation, as IsMe does.
        /// </summary>
        [JsonIgnore]
        public string Appellation
        {
            get
            {
                return L.GetString(m_Appellation);
            }
            set
            {
                m_Appellation = value;
            }
        }

        [JsonIgnore]
        public bool IsDead => LifeStatus == LifeStatus.Death;

        /// <summary>
        /// Shared setup for both constructors: allocates every list and a new BankAccount, rolls
        /// Generosity and PregnancyProbability, clears pregnancy, picks an avatar and calls
        /// PutInto. Calling it again replaces all lists and calls PutInto again.
        /// </summary>
        public void Init()
        {
            Children = new List<int?>();
            Friends = new List<int?>();
            Sicks = new List<string>();
            Addictions = new List<string>();
            Major = new List<string>();
            MyCars = new List<int?>();
            MyEstates = new List<int?>();
            BankAccount = new BankAccount();
            Generosity = Random.GetRandomInclusive(0, 100);
            PregnancyProbability = Random.GetRandom(50, 100);
            BeingPregnant = false;
            // The avatar depends on Gender, Age and LifeStatus, so both constructors set those
            // before calling Init.
            m_Avatar = GetRandomAvatar();
            PersonCollection.Instance.PutInto(this);
        }

        /// <summary>
        /// Rolls the six attributes independently; Health starts in the 50–100 band and the rest in
        /// 0–100.
        /// </summary>
        public void RandomProperty()
        {
            Eq = Random.GetRandomInclusive(0, 100);
            Happiness = Random.GetRandomInclusive(0, 100);
            Health = Random.GetRandomInclusive(50, 100);
            Looks = Random.GetRandomInclusive(0, 100);
            Moral = Random.GetRandomInclusive(0, 100);
            Iq = Random.GetRandomInclusive(0, 100);
        }

        /// <summary>
        /// Makes a newborn from up to two parents, either of which may be null. The child comes
        /// from the newborn constructor and is added to each non-null parent's Children. Surname,
        /// attributes and location are then set by case: mother only, father only, both parents, or
        /// neither. Returns null when the name database is missing.
        /// </summary>
        public static Person operator +(Person father, Person mother)
        {
            var database = Database.Instance.GetDatabase<NameDatabase>();
            if (database == null)
            {
                UnityEngine.Debug.Log("没有找到名称数据库");
                return null;
            }
            Person person = new Person(father, mother);
            father?.Children.Add(person.InstanceID);
            mother?.Children.Add(person.InstanceID);
            // Mother only: each attribute comes from GetRandomInRange over her value and a fresh
            // random value and is capped at 100; for Health the random value is drawn with bounds
            // 50 and 101.
            if (father == null && mother != null)
            {
                person.LastName = mother.LastName;
                person.Eq = Mathf.Min(100, Random.GetRandomInRange(mother.Eq, Random.GetRandom(0, 101)));
                person.Happiness = Mathf.Min(100, Random.GetRandomInRange(mother.Happiness, Random.GetRandom(0, 101)));
                person.Health = Mathf.Min(100, Random.GetRandomInRange(mother.Health, Random.GetRandom(50, 101)));
                person.Looks = Mathf.Min(100, Random.GetRandomInRange(mother.Looks, Random.GetRandom(0, 101)));
                person.Moral = Mathf.Min(100, Random.GetRandomInRange(mother.Moral, Random.GetRandom(0, 101)));
                person.Iq = Mathf.Min(100, Random.GetRandomInRange(mother.Iq, Random.GetRandom(0, 101)));
                // The child keeps the mother's country and city for a draw below 0.6; otherwise it
                // gets a random location.
                if (MT19937.Real2() < 0.6f)
                {
                    person.Country = mother.Country;
                    person.City = mother.City;
                }
                else if (MT19937.Real2() < 1f)
                {
                    person.Country = Database.Instance.GetDatabase<CountryDataBase>()?.RandomCountry();
                    person.City = Database.Instance.GetDatabase<CountryDataBase>()?.RandomCity(person.Country);
                }

            }
            else if (father != null && mother == null)
            {
                person.LastName = father.LastName;
                person.Eq = Mathf.Min(100, Random.GetRandomInRange(father.Eq, Random.GetRandom(0, 101)));
                person.Happiness = Mathf.Min(100, Random.GetRandomInRange(father.Happiness, Random.GetRandom(0, 101)));
                person.Health = Mathf.Min(100, Random.GetRandomInRange(father.Health, Random.GetRandom(50, 101)));
                person.Looks = Mathf.Min(100, Random.GetRandomInRange(father.Looks, Random.GetRandom(0, 101)));
                person.Moral = Mathf.Min(100, Random.GetRandomInRange(father.Moral, Random.GetRandom(0, 101)));
                person.Iq = Mathf.Min(100, Random.GetRandomInRange(father.Iq, Random.GetRandom(0, 101)));
                // Both branches copy the father's country and city.
                if (MT19937.Real2() < 0.8f)
                {
                    person.Country = father.Country;
                    person.City = father.City;

                }
                else if (MT19937.Real2() < 1f)
                {
                    person.Country = father.Country;
                    person.City = father.City;
                }
            }
            else if (father != null && mother != null)
            {
                person.LastName = father.LastName;
                person.Eq = Mathf.Min(100, Random.GetRandomInRange(father.Eq, mother.Eq));
                person.Happiness = Mathf.Min(100, Random.GetRandomInRange(father.Happiness, mother.Happiness));
                person.Health = Mathf.Min(100, Random.GetRandomInRange(father.Health, mother.Health));
                person.Looks = Mathf.Min(100, Random.GetRandomInRange(father.Looks, mother.Looks));
                person.Moral = Mathf.Min(100, Random.GetRandomInRange(father.Moral, mother.Moral));
                person.Iq = Mathf.Min(100, Random.GetRandomInRange(father.Iq, mother.Iq));
                if (MT19937.Real2() < 0.6f)
                {
                    person.Country = father.Country;
                    person.City = father.City;
                }
                else if (MT19937.Real2() < 1f)
                {
                    person.Country = Database.Instance.GetDatabase<CountryDataBase>()?.RandomCountry();
                    person.City = Database.Instance.GetDatabase<CountryDataBase>()?.RandomCity(person.Country);
                }
            }
            else
            {
                // No parent: surname, attributes and location are rolled the same way as for a
                // random adult.
                person.LastName = database.GetRandomLastName();
                person.RandomProperty();
                person.Country = Database.Instance.GetDatabase<CountryDataBase>()?.RandomCountry();
                person.City = Database.Instance.GetDatabase<CountryDataBase>()?.RandomCity(person.Country);
            }
            if (person.Gender == Gender.Female)
            {
                person.FirstName = database.GetRandomFemaleFirstName();
            }
            else
            {
                person.FirstName = database.GetRandomMaleFirstName();
            }
            return person;
        }

        /// <summary>
        /// Identifies the user's own person by comparing the raw appellation key with a fixed
        /// string.
        /// </summary>
        public bool IsMe()
        {
            return m_Appellation == "我";
        }

        /// <summary>
        /// Advances one year; dead persons are skipped. Order: age, demotion and promotion
        /// requests, scripted life for others, pregnancy outcome, loans, attribute drift, pregnancy
        /// probability, illnesses, retirement at 60, death rolls past 80, avatar refresh. Every
        /// later step sees the already incremented Age.
        /// </summary>
        public void NextYear()
        {
            if (LifeStatus == LifeStatus.Death)
            {
                return;
            }

            Age++;
            Status.Instance().Demote(this);
            // Soldiers ask for a rank raise every year. Employed persons with a job have a 0.5
            // chance of a request, split evenly between a pay raise and a job raise.
            if (LifeStatus == LifeStatus.MilitaryService)
            {
                Status.Instance().AskRaiseMilitaryRank(this);
            }
            else if (LifeStatus == LifeStatus.Employed && Job != null && MT19937.Real2() < 0.5f)
            {
                if (MT19937.Real2() < 0.5f)
                {
                    Status.Instance().AskRaiseMoney(this, Money, false);
                }
                else
                {
                    Status.Instance().AskRaiseJob(this, false);
                }
            }

            // When the scripted life makes this person pregnant, the check below resolves that
            // pregnancy in the same call.
            if (!IsMe())
            {
                ProgressNotMeLife();
            }
            // Only a female holder resolves the pregnancy: a draw below 0.2 is a miscarriage,
            // otherwise a baby is made with the lover as father. The flag is cleared either way,
            // also for a male holder.
            if (BeingPregnant)
            {
                if (Gender == Gender.Female)
                {
                    if (MT19937.Real2() < 0.2f)
                    {
                        string title = string.Empty;
                        string content = string.Empty;
                        if (IsMe())
                        {
                            title = L.GetString("你流产了");
                            content = L.GetString("我流产了");
                        }
                        else
                        {
                            // For others, the message depends on their link to the user's person:
                            // the partner, a child, or a child's partner. For anyone else, title
                            // and content stay empty, but happiness still drops and the dialog
                            // still shows.
                            if (UserInfo.Instance.Me.Lover == InstanceID)
                            {
                                title = L.GetString("你的妻子流产了");
                                content = L.GetString("我的妻子流产了");
                            }
                            else if (UserInfo.Instance.Me.Children.Contains(InstanceID))
                            {
                                title = Utility.Text.Format(L.GetString("你的女儿{0}流产了"), Name);
                                content = Utility.Text.Format(L.GetString("我的女儿{0}流产了"), Name);
                            }
                            else if (UserInfo.Instance.Me.Children.Contains(Lover))
                            {
                                title = Utility.Text.Format(L.GetString("你的儿媳妇{0}流产了"), Name);
                                content = Utility.Text.Format(L.GetString("我的儿媳妇{0}流产了"), Name);
                            }
                        }
                        UserInfo.Instance.UpdateHappiness(-20);
                        Dialog.Instance().ShowResultDialog(L.GetString("意外"), title);
                        HistoryRecord.Instance().Append(content);
                    }
                    else
                    {
                        // The lover, if found, is passed as father and this person as mother; when
                        // no lover is found, the child has only a mother.
                        var baby = PersonCollection.Instance.FindPerson(Lover) + this;
                        baby.Relationship = 100;
                        // A baby of the user's own couple gets an appellation and a naming dialog.
                        // A baby of the user's children becomes a grandchild and is added to
                        // Me.Children. Other babies get no appellation here.
                        if (Lover == UserInfo.Instance.Me.InstanceID || IsMe())
                        {

                            UserInfo.Instance.UpdateHappiness(20);
                            baby.Appellation = baby.Gender == Gender.Female ? "女儿" : "儿子";
                            Dialog.Instance().ShowBornDialog(baby, L.GetString("出生啦！"), Utility.Text.Format("你的孩子顺利诞生了！是个{0}孩，给{1}取个名字吧", baby.Gender == Gender.Female ? "女" : "男", baby.Gender == Gender.Female ? "她" : "他"));
                            UserInfo.Instance.Childrens++;
                        }
                        else if (UserInfo.Instance.Me.Children.Contains(InstanceID)
                            || UserInfo.Instance.Me.Children.Contains(Lover))
                        {
                            UserInfo.Instance.UpdateHappiness(20);
                            baby.Appellation = baby.Gender == Gender.Female ? "孙女" : "孙子";
                            HistoryRecord.Instance().Append(L.GetString("我的{0}诞生了，他叫{1}"), baby.Appellation, baby.Name);
                            UserInfo.Instance.GrandChildrens++;
                            UserInfo.Instance.Me.Children.Add(baby.InstanceID);
                        }
                    }
                }
                BeingPregnant = false;
            }

            // Loans are processed before the yearly attribute drift.
            BankAccount.ProgressLoan(this);
            // Each attribute takes a small random step and is clamped to 0–100; Health uses bounds
            // -5 and 2 from 60 on instead of -2 and 2, and Iq leans upward up to age 10 and
            // downward from 60.
            Happiness += Random.GetRandomInclusive(-3, 3);
            Happiness = Utility.Math.MinMaxControl(Happiness, 0, 100);
            if (Age < 60)
            {
                Health += Random.GetRandomInclusive(-2, 2);
            }
            else
            {
                Health += Random.GetRandomInclusive(-5, 2);
            }
            Health = Utility.Math.MinMaxControl(Health, 0, 100);
            Eq += Random.GetRandomInclusive(-2, 2);
            Eq = Utility.Math.MinMaxControl(Eq, 0, 100);
            Looks += Random.GetRandomInclusive(-3, 3);
            Looks = Utility.Math.MinMaxControl(Looks, 0, 100);
            if (Age <= 10)
            {
                Iq += Random.GetRandomInclusive(-1, 2);
            }
            else if (Age >= 60)
            {
                Iq += Random.GetRandomInclusive(-2, 1);
            }
            else
            {
                Iq += Random.GetRandomInclusive(-2, 2);
            }
            Iq = Utility.Math.MinMaxControl(Iq, 0, 100);
            Moral += Random.GetRandomInclusive(-1, 2);
            Moral = Utility.Math.MinMaxControl(Moral, 0, 100);
            Relationship += Random.GetRandomInclusive(-5, 1);
            Relationship = Utility.Math.MinMaxControl(Relationship, 0, 100);

            // While the user's person has a ligation active, the yearly change goes to UserInfo's
            // stored pre-ligation value instead of this person's field. From 40 the value drops by
            // 8 a year: 60 reaches 4 after seven drops and is clamped to 0 on the eighth.
            if (IsMe() && UserInfo.Instance.isActionLigation)
            {
                if (Age >= 40)
                {
                    UserInfo.Instance.PregnancyProbabilityBeforeLigation -= 8;
                }
                else
                {
                    UserInfo.Instance.PregnancyProbabilityBeforeLigation += Random.GetRandomInclusive(-2, 2);
                }
                UserInfo.Instance.PregnancyProbabilityBeforeLigation = Utility.Math.MinMaxControl(UserInfo.Instance.PregnancyProbabilityBeforeLigation, 0, 100);
            }
            else
            {
                if (Age >= 40)
                {
                    PregnancyProbability -= 8;
                }
                else
                {
                    PregnancyProbability += Random.GetRandomInclusive(-2, 2);
                }
                PregnancyProbability = Utility.Math.MinMaxControl(PregnancyProbability, 0, 100);
            }
            // Illness effects run after the drift and clamping, so any attribute changes they make
            // are not clamped again in this call.
            ProgressSicks();
            // Retirement fires only in the year Age becomes exactly 60, and only from Employed or
            // MilitaryService. The user's person switches through Status.SwitchLifeStatues; others
            // have LifeStatus set directly.
            if (Age == 60)
            {
                if (LifeStatus == LifeStatus.Employed || LifeStatus == LifeStatus.MilitaryService)
                {
                    if (!string.IsNullOrEmpty(Company) && Job != null)
                    {
                        HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("{0}从{1}退休了"), Appellation, Company));
                        if (IsMe())
                        {
                            UserInfo.Instance.isRetire = true;
                            Dialog.Instance().ShowResultDialog(L.GetString("退休"), Utility.Text.Format(L.GetString("你从{0}退休了"), Company));
                            // The income entry removed is keyed by the company name followed
                            // directly by the job name.
                            UserInfo.Instance.RemoveIncome(Utility.Text.Format("{0}{1}", Company, Database.Instance.GetDatabase<CompanyDatabase>()?.GetJob(Job)?.Name));
                        }
                    }
                    if (Military != null && MilitaryRank != null)
                    {
                        Military military = Database.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(Military);
                        HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("{0}从{1}退役了"), Appellation, military?.Name));
                        if (IsMe())
                        {
                            UserInfo.Instance.isRetire = true;
                            Dialog.Instance().ShowResultDialog(L.GetString("退役"), Utility.Text.Format(L.GetString("你从{0}退役了"), military?.Name));
                            UserInfo.Instance.RemoveIncome(Utility.Text.Format("{0}{1}", military?.Name, military?.GetMilitaryRank(MilitaryRank).Name));
                        }
                    }
                    if (IsMe())
                    {
                        Status.Instance().SwitchLifeStatues(LifeStatus.Retirement);
                    }
                    else
                    {
                        LifeStatus = LifeStatus.Retirement;
                    }
                }
            }

            // Death rolls start after 80. DeathProbability grows by 1 a year from 81 to 89, by 2
            // from 90 to 99, and not at all from age after that. It also grows by the integer (100
            // - Health) * 2 / 100: Health 0 adds 2, Health 49 or 50 adds 1, Health 51 or more adds
            // 0.
            if (Age > 80)
            {
                if (Age < 90)
                {
                    DeathProbability += 1;
                }
                else if (Age < 100)
                {
                    DeathProbability += 2;
                }
                DeathProbability += ((100 - Health) * 2) / 100;
                // Example: DeathProbability 12 kills when the draw times 100 is below 12.
                if (MT19937.Real2() * 100 < DeathProbability)
                {
                    Dead(L.GetString("自然死亡"));
                }

                // Past 135, Dead is called whatever the roll gave.
                if (Age > 135)
                {
                    Dead(L.GetString("自然死亡"));
                }

                // Disease deaths are only rolled for people over 80 who are still alive. The first
                // disease whose DeadProbability percentage beats its draw kills the person and
                // stops the loop.
                if (LifeStatus != LifeStatus.Death)
                {
                    foreach (var item in Sicks)
                    {
                        float? deadProbablility = Database.Instance.GetDatabase<SickDatabase>()?.GetSick(item)?.DeadProbability;
                        if (deadProbablility != null && MT19937.Real2() * 100 < deadProbablility.Value)
                        {
                            Dead(item);
                            break;
                        }
                    }
                }
            }
            // Runs after any death in this call, so a dead person's avatar moves to the dead
            // stage.
            CheckAvator();
        }

        /// <summary>
        /// Picks an avatar for the current Gender with a freshly drawn Race. Stages: Dead for dead
        /// persons, Infant under 1, Teenager under 18, YoungPeople under 60, Elderly otherwise.
        /// Returns null when there is no avatar database.
        /// </summary>
        public Avatar GetRandomAvatar()
        {
            Avatar avatar = null;
            var avatarDatabase = Database.Instance.GetDatabase<AvatarDatabase>();
            if (avatarDatabase != null)
            {
                Array values = Enum.GetValues(typeof(Race));
                Race race = (Race)values.GetValue(Random.GetRandom(values.Length));
                if (LifeStatus == LifeStatus.Death)
                {
                    avatar = avatarDatabase.GetRandom(Gender, race, AgeStage.Dead);
                }
                else if (Age < 1)
                {
                    avatar = avatarDatabase.GetRandom(Gender, race, AgeStage.Infant);
                }
                else if (Age < 18)
                {
                    avatar = avatarDatabase.GetRandom(Gender, race, AgeStage.Teenager);
                }
                else if (Age < 60)
                {
                    avatar = avatarDatabase.GetRandom(Gender, race, AgeStage.YoungPeople);
                }
                else
                {
                    avatar = avatarDatabase.GetRandom(Gender, race, AgeStage.Elderly);
                }
            }
            return avatar;
        }

        /// <summary>
        /// Does nothing without a current avatar. Keeps the avatar when its AgeStage already
        /// matches; otherwise draws one for the same Race, so the stage changes but the race stays.
        /// Infant here covers ages under 2.
        /// </summary>
        public void CheckAvator()
        {
            if (Avatar != null)
            {
                var avatarDatabase = Database.Instance.GetDatabase<AvatarDatabase>();
                if (avatarDatabase == null)
                {
                    return;
                }
                if (LifeStatus == LifeStatus.Death)
                {
                    if (m_Avatar.AgeStage != AgeStage.Dead)
                    {
                        Avatar = avatarDatabase.GetRandom(Gender, m_Avatar.Race, AgeStage.Dead);
                    }
                }
                else if (Age < 2)
                {
                    if (m_Avatar.AgeStage != AgeStage.Infant)
                    {
                        Avatar = avatarDatabase.GetRandom(Gender, m_Avatar.Race, AgeStage.Infant);
                    }
                }
                else if (Age < 18)
                {
                    if (m_Avatar.AgeStage != AgeStage.Teenager)
                    {
                        Avatar = avatarDatabase.GetRandom(Gender, m_Avatar.Race, AgeStage.Teenager);
                    }
                }
                else if (Age < 60)
                {
                    if (m_Avatar.AgeStage != AgeStage.YoungPeople)
                    {
                        Avatar = avatarDatabase.GetRandom(Gender, m_Avatar.Race, AgeStage.YoungPeople);
                    }
                }
                else
                {
                    if (m_Avatar.AgeStage != AgeStage.Elderly)
                    {
                        Avatar = avatarDatabase.GetRandom(Gender, m_Avatar.Race, AgeStage.Elderly);
                    }
                }
            }
        }

        /// <summary>
        /// Scripted yearly life for people other than the user's person: an extra attribute step,
        /// school stages at fixed ages, university at 18 and work status at 23. From 24 to 54 it
        /// adds job search, a possible partner and a possible child. The early returns only skip
        /// the child step.
        /// </summary>
        public void ProgressNotMeLife()
        {
            // Each step is drawn with bounds -1 and 3, added on top of NextYear's drift and
            // clamped to 0–100.
            Health += Random.GetRandomInclusive(-1, 3);
            Eq += Random.GetRandomInclusive(-1, 3);
            Iq += Random.GetRandomInclusive(-1, 3);
            Looks += Random.GetRandomInclusive(-1, 3);
            Health = Utility.Math.MinMaxControl(Health, 0, 100);
            Eq = Utility.Math.MinMaxControl(Eq, 0, 100);
            Iq = Utility.Math.MinMaxControl(Iq, 0, 100);
            Looks = Utility.Math.MinMaxControl(Looks, 0, 100);
            // Ages 0–5 are infants; each school change fires only in the exact year its age is
            // reached.
            if (Age >= 0 && Age < 6)
            {
                LifeStatus = LifeStatus.Infant;
            }
            else if (Age == 6)
            {
                LifeStatus = LifeStatus.Student;
                OtherSchoolName = Utility.Text.Format(L.GetString("{0}第{1}小学"), City, ChineseNumber.GetValue(Random.GetRandom(1, 10)));
                HistoryRecord.Instance().Append(L.GetString("我的{0}{1}上小学了"), Appellation, Name);
            }
            else if (Age == 12)
            {
                LifeStatus = LifeStatus.Student;
                HistoryRecord.Instance().Append(L.GetString("我的{0}{1}从{2}毕业了"), Appellation, Name, OtherSchoolName);
                OtherSchoolName = Utility.Text.Format(L.GetString("{0}第{1}中学"), City, ChineseNumber.GetValue(Random.GetRandom(1, 10)));
                HistoryRecord.Instance().Append(L.GetString("我的{0}{1}上初中了"), Appellation, Name);
            }
            else if (Age == 15)
            {
                LifeStatus = LifeStatus.Student;
                HistoryRecord.Instance().Append(L.GetString("我的{0}中考考了{1}分"), Appellation, Random.GetRandomInclusive(0, 100));
                HistoryRecord.Instance().Append(L.GetString("我的{0}{1}从{2}毕业了"), Appellation, Name, OtherSchoolName);
                OtherSchoolName = Utility.Text.Format(L.GetString("{0}第{1}中学"), City, ChineseNumber.GetValue(Random.GetRandom(1, 10)));
                HistoryRecord.Instance().Append(L.GetString("我的{0}{1}上高中了"), Appellation, Name);
            }
            else if (Age == 18)
            {
                LifeStatus = LifeStatus.Student;
                // The exam score alone decides the university.
                int score = Random.GetRandomInclusive(0, 100);
                HistoryRecord.Instance().Append(L.GetString("我的{0}高考考了{1}分"), Appellation, score);
                HistoryRecord.Instance().Append(L.GetString("我的{0}{1}从{2}毕业了"), Appellation, Name, OtherSchoolName);
                // List.Sort reorders the database's own Universities list in place each time this
                // runs.
                var database = Database.Instance.GetDatabase<UniversityDatabase>();
                // Universities are visited from the highest RequiredScore down, and the first one
                // whose RequiredScore the score meets is taken.
                database.Universities.Sort((University u1, University u2) =>
                {
                    return u2.RequiredScore.CompareTo(u1.RequiredScore);
                });
                // If no university's RequiredScore is met, University stays unset and no major is
                // added.
                foreach (var university in database.Universities)
                {
                    if (score >= university.RequiredScore)
                    {
                        var condition = new Condition(this);
                        Function<bool> scholarship = new Function<bool>(typeof(Condition), university.ScholarshipCondition, university.ScholarshipConditionPara);
                        string major = university?.Random();
                        // A university with no scholarship condition counts as a scholarship win.
                        // If the condition fails and the user's person is a parent, a tuition
                        // dialog is shown. University and major are assigned in every case,
                        // including when neither applies.
                        if (scholarship.IsNull())
                        {
                            HistoryRecord.Instance().Append(L.GetString("我的{0}{1}申请{2}{3}奖学金成功，即将步入大学"), Appellation, Name, university.Name, major);
                        }
                        else if (scholarship.Invoke(condition))
                        {
                            HistoryRecord.Instance().Append(L.GetString("我的{0}{1}申请{2}{3}奖学金成功，即将步入大学"), Appellation, Name, university.Name, major);
                        }
                        else if (Father == UserInfo.Instance.Me.InstanceID || Mother == UserInfo.Instance.Me.InstanceID)
                        {
                            Dialog.Instance().ShowPayTuitionForChildren(this, university, major);
                        }
                        University = university.InstanceID;
                        Major.Add(major);
                        break;
                    }
                }
            }
            else if (Age == 23)
            {
                // Age 23 sets Employed even without a job; Occupation shows the fallback text
                // until FindJob assigns one from 24 on.
                LifeStatus = LifeStatus.Employed;
                if (University != null)
                {
                    HistoryRecord.Instance().Append(L.GetString("我的{0}{1}从{2}毕业了"), Appellation, Name, Database.Instance.GetDatabase<UniversityDatabase>()?.GetUniversity(University)?.Name);
                }
            }
            else if (Age > 23 && Age < 55)
            {
                FindJob();

                // A single person has a 0.2 chance a year of a new partner, created as a random
                // adult with an age near this person's. The partner has the same gender for a draw
                // below 0.0538 and the opposite gender otherwise.
                if (Lover == null)
                {
                    if (MT19937.Real2() < 0.2)
                    {
                        Gender gender;
                        if (MT19937.Real2() < 0.0538f)
                        {
                            gender = Gender;
                        }
                        else
                        {
                            if (Gender == Gender.Female)
                            {
                                gender = Gender.Male;
                            }
                            else
                            {
                                gender = Gender.Female;
                            }
                        }

                        int age = Age + Random.GetRandom(-5, 5);
                        Person person = new Person(gender, age);
                        Lover = person.InstanceID;
                        person.Lover = InstanceID;
                        // The partner's appellation is built from this person's appellation and
                        // name.
                        person.Appellation = Utility.Text.Format("{0}{1}的爱人", Appellation, Name);
                        HistoryRecord.Instance().Append(L.GetString("我的{0}{1}与{2}岁的{3}相爱了"), Appellation, Name, person.Age, person.Name);
                    }
                }

                // A child is attempted in 0.2 of the years, for couples with fewer than two
                // children. It stops for partners of the same gender, either partner older than
                // 50, or an existing pregnancy.
                if (Lover != null && MT19937.Real2() < 0.2)
                {
                    if (Children?.Count < 2)
                    {
                        Person lover = PersonCollection.Instance.FindPerson(Lover);
                        if (lover != null)
                        {
                            if (lover.Age > 50 || Age > 50)
                            {
                                return;
                            }
                            if (lover.BeingPregnant || BeingPregnant)
                            {
                                return;
                            }
                            if (lover.Gender == Gender)
                            {
                                return;
                            }
                            // If the partner is the user's person and is not in prison, the
                            // decision goes to the relationship panel; otherwise only the user's
                            // own children conceive here.
                            if (lover.IsMe() && lover.LifeStatus != LifeStatus.Prison)
                            {
                                GameCanvas.Instance().RelationshipPanel.HaveABaby(this);
                            }
                            else if (UserInfo.Instance.Me.Children.Contains(InstanceID))
                            {
                                // Example: PregnancyProbability 80 and 60 give 4800 / 10000 =
                                // 0.48. The female partner carries the pregnancy.
                                float chance = (PregnancyProbability * lover.PregnancyProbability) / 10000f;
                                if (MT19937.Real2() < chance)
                                {
                                    if (Gender == Gender.Male)
                                    {
                                        lover.BeingPregnant = true;
                                        HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("我的{0}{1}怀孕了"), lover.Appellation, lover.Name, Name));
                                    }
                                    else
                                    {
                                        BeingPregnant = true;
                                        HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("我的{0}{1}怀孕了"), Appellation, Name, lover.Name));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the person dead and shows the death dialog for everyone. Only the user's person
        /// also gets a history entry, with the natural-death wording when the reason equals the
        /// localized natural-death text.
        /// </summary>
        public void Dead(string reason)
        {
            LifeStatus = LifeStatus.Death;
            if (IsMe())
            {
                if (reason == L.GetString("自然死亡"))
                {
                    HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("我闭上了双眼，离开人世，享年{0}岁"), Age));
                }
                else
                {
                    HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("我因{0}，离开人世，享年{1}岁"), reason, Age));
                }
                Dialog.Instance().ShowDeathDialog(this, reason);
            }
            else
            {
                Dialog.Instance().ShowDeathDialog(this, reason);
            }
        }

        /// <summary>
        /// Applies each illness's effects and counts down its duration, curing it at zero. The list
        /// is walked backward, so Cure's removal of the current entry leaves lower indices in
        /// place. Each response is a Function built from typeof(Influence), a method name and a
        /// parameter taken from the database entry.
        /// </summary>
        public void ProgressSicks()
        {
            for (int i = Sicks.Count - 1; i >= 0; --i)
            {
                string s = Sicks[i];
                Sick sick = Database.Instance.GetDatabase<SickDatabase>()?.GetSick(s);
                foreach (var item in sick.PathologicalResponses)
                {
                    Function function = new Function(typeof(Influence), item.Method, item.Para);
                    function.Invoke();
                }
                // IllnessTime is decremented on the object that SickDatabase.GetSick returned.
                sick.IllnessTime -= 1;
                if (sick.IllnessTime <= 0)
                {
                    Cure(s);
                }
            }
        }

        /// <summary>
        /// A null sick is reported as an unknown illness in history, with a dialog for the user's
        /// person, but nothing is added to Sicks.
        /// </summary>
        public void  GetSick(Sick sick)
        {
            if (sick != null)
            {
                Sicks.Add(sick.Name);
                HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("{0}得了{1}"), Appellation, sick.Name));
                if (IsMe())
                {
                    Dialog.Instance().ShowGetSickDialog(sick);
                }
            }
            else
            {
                HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("{0}得了{1}"), Appellation, L.GetString("罕见的未知疾病")));
                if (IsMe())
                {
                    Dialog.Instance().ShowResultDialog(L.GetString("罕见的未知疾病"), Utility.Text.Format(L.GetString("你得了一种罕见的未知疾病，需要去医院看看")));
                }
            }
        }

        /// <summary>
        /// Removes every entry with this name, so duplicates are cured together; only others get a
        /// history line.
        /// </summary>
        public void Cure(string sickName)
        {
            Sicks.RemoveAll((string sick) =>
            {
                return sick == sickName;
            });

            if (!IsMe())
            {
                HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("{0}的{1}已经痊愈了"), Appellation, sickName));
            }
        }

        /// <summary>
        /// Null is ignored and duplicate names are not checked; others get a history line worded
        /// about the user's relative.
        /// </summary>
        public void GetAddication(Addiction addicaiton)
        {
            if (addicaiton != null)
            {
                Addictions.Add(addicaiton.Name);
                if (IsMe())
                {
                    HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("我染上了{0}"), addicaiton.Name));
                    Dialog.Instance().ShowGetAddicationDialog(addicaiton);
                }
                else
                {
                    HistoryRecord.Instance().Append(Utility.Text.Format(L.GetString("我的{0}染上了{1}"), Appellation, addicaiton.Name));
                }
            }
        }
        /// <summary>
        /// Stores only the car's id and ignores null; GetMyHouse does the same for estates.
        /// </summary>
        public void GetMyCars(Car car)
        {
            if (car != null)
            {
                MyCars.Add(car.InstanceID);
            }
        }

        public void GetMyHouse(RealEstate house)
        {
            if (house != null)
            {
                MyEstates.Add(house.InstanceID);
            }
        }

        /// <summary>
        /// Returns false while the list is null, as it is before Init; HasSick works the same way.
        /// </summary>
        public bool HasAddiction(string addiction)
        {
            if (Addictions != null && Addictions.Contains(addiction))
            {
                return true;
            }
            return false;
        }

        public bool HasSick(string sick)
        {
            if (Sicks != null && Sicks.Contains(sick))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives a job only to someone with no job and no rank. Every job the person's conditions
        /// allow becomes a candidate, with a salary drawn from the job's Salary range and a company
        /// name from RandomCompany. A candidate that names a Major is preferred, and its major is
        /// appended to Major.
        /// </summary>
        public void FindJobAndAddMajor()
        {
            if (Job == null && MilitaryRank == null)
            {
                CompanyDatabase database = Database.Instance.GetDatabase<CompanyDatabase>();
                if (database != null)
                {
                    List<JobInfo> joblist = new List<JobInfo>();
                    foreach (var company in database.Companys)
                    {
                        foreach (var job in company.Jobs)
                        {
                            Condition condition = new Condition(this);

                            if (condition.CheckConditions(job.Conditions))
                            {
                                joblist.Add(new JobInfo(Random.GetRandomInclusive(job.Salary.x, job.Salary.y), job, company.RandomCompany()));
                            }
                        }
                    }
                    if (joblist.Any())
                    {
                        LifeStatus = LifeStatus.Employed;
                        // OrderBy over new GUIDs is a random shuffle, but the query is deferred:
                        // Any and First each enumerate it and reshuffle, so the chosen entry comes
                        // from a separate shuffle.
                        var jobInfos = joblist.OrderBy(j => Guid.NewGuid());
                        var list = jobInfos.Where(info => info.Job.Major != null);
                        if (list.Any())
                        {
                            JobInfo jobInfo = list.First();
                            Job = jobInfo.Job.InstanceID;
                            Money = jobInfo.Salary;
                            Company = jobInfo.Company;
                            Major.Add(jobInfo.Job.Major);
                        }
                        else
                        {
                            JobInfo jobInfo = jobInfos.First();
                            Job = jobInfo.Job.InstanceID;
                            Money = jobInfo.Salary;
                            Company = jobInfo.Company;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yearly job search used by the scripted life. Like FindJobAndAddMajor, but a job
        /// qualifies only if it needs no major or one already in Major, and no major is added. With
        /// showRecord, a history line names the job.
        /// </summary>
        public void FindJob(bool showRecord = true)
        {
            if (Job == null && MilitaryRank == null)
            {
                CompanyDatabase database = Database.Instance.GetDatabase<CompanyDatabase>();
                if (database != null)
                {
                    List<JobInfo> joblist = new List<JobInfo>();
                    foreach (var company in database.Companys)
                    {
                        foreach (var job in company.Jobs)
                        {
                            if (string.IsNullOrEmpty(job.Major) || Major.Contains(job.Major))
                            {
                                Condition condition = new Condition(this);

                                if (condition.CheckConditions(job.Conditions))
                                {
                                    joblist.Add(new JobInfo(Random.GetRandomInclusive(job.Salary.x, job.Salary.y), job, company.RandomCompany()));
                                }
                            }

                        }
                    }
                    if (joblist.Any())
                    {
                        LifeStatus = LifeStatus.Employed;
                        var jobInfos = joblist.OrderBy(j => Guid.NewGuid());
                        var list = jobInfos.Where(info => info.Job.Major != null);
                        if (list.Any())
                        {
                            JobInfo jobInfo = list.First();
                            Job = jobInfo.Job.InstanceID;
                            Money = jobInfo.Salary;
                            Company = jobInfo.Company;
                            if (showRecord)
                            {
                                HistoryRecord.Instance().Append(L.GetString("我的{0}{1}找到了{2}工作"), Appellation, Name, jobInfo.Job.Name);
                            }
                        }
                        else
                        {
                            JobInfo jobInfo = jobInfos.First();
                            Job = jobInfo.Job.InstanceID;
                            Money = jobInfo.Salary;
                            Company = jobInfo.Company;
                            if (showRecord)
                            {
                                HistoryRecord.Instance().Append(L.GetString("我的{0}{1}找到了{2}工作"), Appellation, Name, jobInfo.Job.Name);
                            }
                        }
                    }
                }
            }
        }
    }
}
