/*
 * Editor-facing data types that let designers pick, by name, a method of the Influence or
 * Condition classes and fill in its arguments in the inspector, plus Condition, which tests a
 * person's state against those arguments. Dropdown helpers list the methods by reflection. When a
 * name is chosen, an OnValueChanged handler looks the method up again and rebuilds the argument
 * array with one default value per parameter, so the array's order and types match the parameter
 * list. At runtime Condition.CheckConditions walks a list of ConditionMethod entries, builds a
 * Function<bool> from each name and argument array, and invokes it against the Condition instance,
 * stopping at the first false. Numeric checks all go through CalcExpression, which compares a long
 * against an Expression's symbol and value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using Rabbet.UI;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace MyLife
{
	/// <summary>
	/// Names one public static method of Influence and holds the argument values for it, edited
	/// through the inspector.
	/// </summary>
	public class Result
	{
		/// <summary>
		/// Chosen from GetListOfResult. Any change runs OnChooseMethod, which resizes Para to match
		/// the new method.
		/// </summary>
		[ValueDropdown("GetListOfResult")]
		[OnValueChanged("OnChooseMethod")]
		public string Method;
		/// <summary>
		/// One slot per parameter of the chosen method, in declaration order. Hidden while Method
		/// is empty, because no method means no arguments.
		/// </summary>
		[HideLabel]
		[LabelText("Para")]
		[ListDrawerSettings(Expanded = true, HideAddButton = true, HideRemoveButton = true)]
		[HideIf("HideIfTrueIsNullOrEmpty")]
		public object[] Para;

		/// <summary>
		/// Lists the names of Influence's public static methods and appends an empty entry. Picking
		/// the empty entry clears Method, which hides Para.
		/// </summary>
		private IEnumerable<string> GetListOfResult()
		{
			var methodInfos = typeof(Influence).GetMethods(BindingFlags.Static | BindingFlags.Public).ToList();
			List<string> methodList = new List<string>();
			foreach (var methodInfo in methodInfos)
			{
				methodList.Add(methodInfo.Name);
			}

			methodList.Add(string.Empty);
			return methodList;
		}

		/// <summary>
		/// GetMethod(string) throws AmbiguousMatchException when several public methods share the
		/// name, so names in Influence must be unique. When no method matches, Para keeps its
		/// previous values.
		/// </summary>
		private void OnChooseMethod()
		{
			var method = typeof(Influence).GetMethod(Method);
			if (method != null)
			{
				var paras = method.GetParameters();
				List<object> valueList = new List<object>();
				foreach (var t in paras)
				{
					// Strings get an empty value because Activator.CreateInstance cannot build a
					// string with no arguments.
					if (t.ParameterType == typeof(string))
					{
						valueList.Add(string.Empty);
					}
					else
					{
						// Value types such as enums come back as their zero value. Class types are
						// built through their parameterless constructor.
						valueList.Add(Activator.CreateInstance(t.ParameterType));
					}
				}

				Para = valueList.ToArray();
			}
		}

		private bool HideIfTrueIsNullOrEmpty()
		{
			return string.IsNullOrEmpty(Method);
		}
	}


	[Serializable]
	public class Cabin
	{
		public string Name;
		public int Cost;
	}

	/// <summary>
	/// A vacation destination with a cost and the list of Influence calls attached to it.
	/// </summary>
	public class Destination
	{
		public string Name;
		public int Cost;

		[ListDrawerSettings(Expanded = true, CustomAddFunction = "CustomAddFunction")]
		public List<Result> Results = new List<Result>();

		/// <summary>
		/// Returns a fresh Result for the list drawer to add, so each element starts with no method
		/// chosen.
		/// </summary>
		public Result CustomAddFunction()
		{
			return new Result();
		}
	}

	/// <summary>
	/// One vacation entry: an icon shown beside the name and cabin list, plus its destinations.
	/// </summary>
	public class Vacation
	{
		[HideLabel]
		[PreviewField(80, ObjectFieldAlignment.Left)]
		[HorizontalGroup("Split", 80)]
		public Sprite Icon;

		[VerticalGroup("Split/Meta")]
		public string Name;

		[VerticalGroup("Split/Meta")]
		[ListDrawerSettings(Expanded = true, CustomAddFunction = "CustomAddCabinFunction", ShowIndexLabels = true, ListElementLabelName = "Name")]
		public List<Cabin> Cabins;

		[ListDrawerSettings(Expanded = true, CustomAddFunction = "CustomAddDestinationFunction", ShowIndexLabels = true, ListElementLabelName = "Name")]
		public List<Destination> Destinations;


		/// <summary>
		/// Creates both lists up front so the custom add functions below never append to a null
		/// list.
		/// </summary>
		public Vacation()
		{
			Cabins = new List<Cabin>();
			Destinations = new List<Destination>();
		}


		public void CustomAddCabinFunction()
		{
			Cabins.Add(new Cabin());
		}

		public void CustomAddDestinationFunction()
		{
			Destinations.Add(new Destination());
		}
	}


	/// <summary>
	/// Asset that stores every Vacation. Its list drawer adds items through CustomAddFunction.
	/// </summary>
	class VacationDatabase : SerializedScriptableObject
	{
		[ListDrawerSettings(Expanded = true, CustomAddFunction = "CustomAddFunction", ShowIndexLabels = true, ListElementLabelName = "Name")]
		public List<Vacation> Vacations;

		/// <summary>
		/// Serialized data may leave Vacations null. Creating the list here lets CustomAddFunction
		/// append without a null check.
		/// </summary>
		void OnEnable()
		{
			if (Vacations == null)
			{
				Vacations = new List<Vacation>();
			}
		}

		void CustomAddFunction()
		{
			Vacations.Add(new Vacation());
		}
	}

	/// <summary>
	/// A condition picked from Condition's instance methods, with its arguments and a line of
	/// Content text.
	/// </summary>
	public class WayOfAccompany
	{
		[ValueDropdown("GetListOfCondition", DropdownWidth = 150)]
		[OnValueChanged("OnChooseCondition")]
		public string Condition;

		[ListDrawerSettings(Expanded = true, HideAddButton = true, HideRemoveButton = true)]
		[HideIf("HideIfConditionIsNullOrEmpty")]
		[GUIColor(0.75f, 0.9749624f, 1f, 1f)]
		public object[] ConditionPara;

		public string Content;

		/// <summary>
		/// Same rebuild as Result.OnChooseMethod, except that a string parameter with a declared
		/// default takes that default instead of an empty string.
		/// </summary>
		private void OnChooseCondition()
		{
			Debug.Log(Condition);
			var method = typeof(Condition).GetMethod(Condition);
			if (method != null)
			{
				var paras = method.GetParameters();
				List<object> valueList = new List<object>();
				foreach (var t in paras)
				{
					if (t.ParameterType == typeof(string))
					{
						if (t.HasDefaultValue)
						{
							valueList.Add(t.DefaultValue);
						}
						else
						{
							valueList.Add(string.Empty);
						}
					}
					else
					{
						valueList.Add(Activator.CreateInstance(t.ParameterType));
					}
				}

				ConditionPara = valueList.ToArray();
			}
		}

		private bool HideIfConditionIsNullOrEmpty()
		{
			return string.IsNullOrEmpty(Condition);
		}

		/// <summary>
		/// Every public instance method that Condition declares must carry [Description]. First()
		/// throws for any that does not, and that breaks this dropdown. The "Null" entry maps to an empty
		/// string so that no condition can be chosen.
		/// </summary>
		private IEnumerable GetListOfCondition()
		{
			// DeclaredOnly leaves out the methods Condition inherits from object, such as ToString
			// and Equals, which carry no Description.
			var methodInfos = typeof(Condition).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).ToList();

			IList<ValueDropdownItem> valueDropdownItems = methodInfos.Select(x =>
			{
				var attribute = x.GetAttributes().First(a => a.GetType() == typeof(DescriptionAttribute));

				return new ValueDropdownItem(((DescriptionAttribute) attribute).Description, x.Name);
			}).ToList();

			// Appended after the described methods, so "Null" is always the last item in the
			// dropdown.
			valueDropdownItems.Add(new ValueDropdownItem("Null", string.Empty));

			return valueDropdownItems;
		}
	}

	/// <summary>
	/// One entry in a condition list: the name of a Condition method and the argument array passed
	/// to it by CheckConditions.
	/// </summary>
	public class ConditionMethod
	{
		[ValueDropdown("GetListOfMethod", DropdownWidth = 150)]
		[OnValueChanged("OnChooseMethod")]
		public string Name;

		[ListDrawerSettings(Expanded = true, HideAddButton = true, HideRemoveButton = true)]
		[HideIf("HideIfMethodIsNullOrEmpty")]
		public object[] Para;

		/// <summary>
		/// Rebuilds Para for the chosen method. Person parameters get null rather than a new
		/// instance, so the editor never creates a Person for them.
		/// </summary>
		private void OnChooseMethod()
		{
			var method = typeof(Condition).GetMethod(Name);
			if (method != null)
			{
				var paras = method.GetParameters();
				List<object> valueList = new List<object>();
				foreach (var t in paras)
				{
					if (t.ParameterType == typeof(string))
					{
						valueList.Add(string.Empty);
					}
					else if(t.ParameterType == typeof(Person))
					{
						valueList.Add(null);
					}
					else
					{
						valueList.Add(Activator.CreateInstance(t.ParameterType));
					}
				}

				Para = valueList.ToArray();
			}
		}

		private bool HideIfMethodIsNullOrEmpty()
		{
			return string.IsNullOrEmpty(Name);
		}

		/// <summary>
		/// Keeps only methods that carry at least one attribute, then labels each item with its
		/// Description text and uses the method name as the value. Unlike GetListOfCondition, no
		/// empty entry is added.
		/// </summary>
		private IEnumerable GetListOfMethod()
		{
			var methodInfos = typeof(Condition).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).ToList();

			var methodInfoList = methodInfos.FindAll((info =>
			{
				return info.GetAttributes().Length > 0 &&
				       info.GetAttributes().First(a => a.GetType() == typeof(DescriptionAttribute)) != null;
			}));

			return methodInfoList.Select(x =>
			{
				var attribute = x.GetAttributes().First(a => a.GetType() == typeof(DescriptionAttribute));
				var description = (attribute as DescriptionAttribute)?.Description;
				return new ValueDropdownItem(description, x.Name);
			});
		}
	}

	/// <summary>
	/// Evaluates checks on the Person given at construction. Some checks instead read global state
	/// from UserInfo.Instance or look up the lover through PersonCollection.Instance. Each public
	/// method carries a Description, which the dropdowns above use as its label.
	/// </summary>
	public class Condition
	{
		/// <summary>
		/// Set once in the constructor. Every person-based check reads it, so it must not be null.
		/// </summary>
		private Person m_Person;

		public Condition([NotNull] Person person)
		{
			m_Person = person;
		}

		[Description("心情")]
		public bool IsHappiness(Expression expression)
		{
			return CalcExpression(m_Person.Happiness, expression);
		}

		[Description("健康")]
		public bool IsHealth(Expression expression)
		{
			return CalcExpression(m_Person.Health, expression);
		}

		[Description("智商")]
		public bool IsIQ(Expression expression)
		{
			return CalcExpression(m_Person.Iq, expression);
		}

		[Description("外貌")]
		public bool IsLooks(Expression expression)
		{
			return CalcExpression(m_Person.Looks, expression);
		}

		[Description("情商")]
		public bool IsEQ(Expression expression)
		{
			return CalcExpression(m_Person.Eq, expression);
		}

		[Description("道德")]
		public bool IsMoral(Expression expression)
		{
			return CalcExpression(m_Person.Moral, expression);
		}

		[Description("年龄")]
		public bool IsAge(Expression expression)
		{
			return CalcExpression(m_Person.Age, expression);
		}

		/// <summary>
		/// Reads money from UserInfo.Instance rather than from m_Person, so the result ignores
		/// which person this Condition wraps. The other UserInfo-based checks below work the same
		/// way.
		/// </summary>
		[Description("金钱")]
		public bool IsMoney(Expression expression)
		{
			return CalcExpression(UserInfo.Instance.Money, expression);
		}

		[Description("刑期")]
		public bool PrisonYears(Expression expression)
		{
			return CalcExpression(UserInfo.Instance.PrisinYears, expression);
		}

		[Description("整容次数")]
		public bool PlasticTimes(Expression expression)
		{
			return CalcExpression(UserInfo.Instance.plasticTime, expression);
		}


		/// <summary>
		/// Both sub-checks must pass, and &amp;&amp; skips the looks test once the EQ test fails.
		/// The combined checks below follow the same short-circuit pattern.
		/// </summary>
		[Description("情商与魅力")]
		public bool IsEQAndLooks(Expression eq, Expression look)
		{
			return IsEQ(eq) && IsLooks(look);
		}

		[Description("情商与健康")]
		public bool IsEQAndHealth(Expression eq, Expression health)
		{
			return IsEQ(eq) && IsHealth(health);
		}
		[Description("智商与健康")]
		public bool IsIQAndHealth(Expression iq, Expression health)
		{
			return IsIQ(iq) && IsHealth(health);
		}



		[Description("性别判断")]
		public bool JudgeGender(Gender gender)
		{
			return m_Person.Gender == gender;
		}


		/// <summary>
		/// The score comes from UserInfo.Instance, not from the person.
		/// </summary>
		[Description("年龄智商高考分数")]
		public bool AgeIQSocre(Expression age, Expression iq, Expression score)
		{
			return IsAge(age) && IsIQ(iq) &&
			       CalcExpression(UserInfo.Instance.Score, score);
		}

		[Description("年龄心情")]
		public bool AgeHappiness(Expression age, Expression happiness)
		{
			return IsAge(age) && IsHappiness(happiness);
		}
		
		[Description("年龄心情疾病")]
		public bool AgeHappinessSick(Expression age, Expression happiness,SickPara sick)
		{
			return IsAge(age) && IsHappiness(happiness)&& m_Person.Sicks.Contains(sick.Sick);
		}

		[Description("智商与情商")]
		public bool IsIQAndEQ(Expression iq, Expression eq)
		{
			return IsIQ(iq) && IsEQ(eq);
		}

		[Description("拥有专业技能")]
		public bool HasMajor(MajorPara major)
		{
			return m_Person.Major.Contains(major.Major);
		}

		/// <summary>
		/// True when any listed JobPara matches the person's Job. An empty list gives false.
		/// </summary>
		[Description("当前职业")]
		public bool IsJob(JobParaList jobParaList)
		{
			foreach (JobPara jobPara in jobParaList.JobParas)
			{
				if (jobPara.Job==m_Person.Job)
				{
					return true;
				}
			}
			return false;
		}


		[Description("性别与年龄")]
		public bool GenderAndAge(Gender gender, Expression age)
		{
			return m_Person.Gender == gender && IsAge(age);
		}

		[Description("年龄金钱")]
		public bool AgeAndMoney(Expression age, Expression money)
		{
			return IsAge(age) && IsMoney(money);
		}

		[Description("年龄、是否有车、是否成瘾")]
		public bool AgeCarAddiction(Expression age, Bool has, AddictionPara addiction)
		{
			return IsAge(age) && HasCar(has) && m_Person.HasAddiction(addiction.Addiction);
		}

		/// <summary>
		/// Bool.True asks for at least one car. Any other value asks for none.
		/// </summary>
		[Description("是否有车")]
		public bool HasCar(Bool has)
		{
			if (has == Bool.True)
			{
				return m_Person.MyCars.Count > 0;
			}

			return m_Person.MyCars.Count <= 0;
		}

		/// <summary>
		/// Reads UserInfo.Instance.Me rather than m_Person.
		/// </summary>
		[Description("是否军人")]
		public bool IsMilitary(Bool has)
		{
			if (has == Bool.True)
			{
				return UserInfo.Instance.Me.Military!=null;
			}

			return UserInfo.Instance.Me.Military == null;
		}


		/// <summary>
		/// With Bool.True the lover must be found and not dead. Otherwise it only checks that Lover
		/// has no value, so a Lover id pointing to a dead person fails both ways.
		/// </summary>
		[Description("有无男女朋友")]
		public bool HasLover(Bool has)
		{
			if (has == Bool.True)
			{
				Person lover = PersonCollection.Instance.FindPerson(m_Person.Lover);
				return lover != null && lover.LifeStatus != LifeStatus.Death;
			}

			return !m_Person.Lover.HasValue;
		}


		[Description("年龄、性别、有无男女朋友")]
		public bool AgeGenderLover(Expression age, Gender gender, Bool has)
		{
			return IsAge(age) && JudgeGender(gender) && HasLover(has);
		}

		[Description("年龄、性别、魅力、有无男女朋友")]
		public bool AgeGenderLooksLover(Expression age, Gender gender, Expression looks, Bool has)
		{
			return IsAge(age) && JudgeGender(gender) && HasLover(has) && IsLooks(looks);
		}

		[Description("性别道德")]
		public bool GenderAndMoral(Gender gender, Expression moral)
		{
			return JudgeGender(gender) && IsMoral(moral);
		}

		[Description("年龄有无子女")]
		public bool AgeAndChild(Expression age, Bool has)
		{
			return IsAge(age) && HasChild(has);
		}

		[Description("有无子女")]
		public bool HasChild(Bool has)
		{
			if (has == Bool.True)
			{
				return m_Person.Children.Count > 0;
			}

			return m_Person.Children.Count <= 0;
		}


		[Description("年领健康")]
		public bool AgeAndHealth(Expression age, Expression health)
		{
			return IsAge(age) && IsHealth(health);
		}

		[Description("年领道德金钱")]
		public bool AgeMoralMoney(Expression age, Expression moral, Expression money)
		{
			return IsAge(age) && IsMoral(moral) && IsMoney(money);
		}

		/// <summary>
		/// Checks HasValue before the lookup, and returns false when there is no lover or none is
		/// found.
		/// </summary>
		[Description("爱人年龄")]
		public bool LoversAge(Expression age)
		{
			if (m_Person.Lover.HasValue)
			{
				Person lover = PersonCollection.Instance.FindPerson(m_Person.Lover);
				if (lover != null)
				{
					return CalcExpression(lover.Age, age);
				}
			}

			return false;
		}

		[Description("有无疾病")]
		public bool HasSick(SickPara sick)
		{
			return m_Person.HasSick(sick.Sick);
		}

		[Description("工作年限")]
		public bool JobTime(Expression expression)
		{
			return CalcExpression(m_Person.JobTime, expression);
		}

		[Description("子女数")]
		public bool ChildrensCount(Expression expression)
		{
			return CalcExpression(UserInfo.Instance.Childrens, expression);
		}

		[Description("约炮次数")]
		public bool HookTimes(Expression expression)
		{
			return CalcExpression(UserInfo.Instance.HookTimes, expression);
		}

		[Description("车子数量")]
		public bool Carnumber(Expression expression)
		{
			return CalcExpression(m_Person.MyCars.Count, expression);
		}

		[Description("房子数量")]
		public bool HouseNumber(Expression expression)
		{
			return CalcExpression(m_Person.MyEstates.Count, expression);
		}

		[Description("是否有瘾")]
		public bool HasAdditation(AddictionPara addiction)
		{
			return m_Person.HasAddiction(addiction.Addiction);
		}

		[Description("年龄性别成瘾")]
		public bool AgeGenderAddication(Expression age, Gender gender, AddictionPara addication)
		{
			return IsAge(age) && JudgeGender(gender) && HasAdditation(addication);
		}

		[Description("年龄、成瘾")]
		public bool AgeAddication(Expression age, AddictionPara addication)
		{
			return IsAge(age) && HasAdditation(addication);
		}

		[Description("年龄、性别、有无子女")]
		public bool AgeGenderChild(Expression age, Gender gender, Bool has)
		{
			return IsAge(age) && JudgeGender(gender) && HasChild(has);
		}

		[Description("年龄、性别、爱人年龄")]
		public bool AgeGenderLoverAge(Expression age, Gender gender, Expression loverAge)
		{
			return IsAge(age) && JudgeGender(gender) && LoversAge(loverAge);
		}


		/// <summary>
		/// HasLover(Bool.True) guarantees that the lookup below finds a living lover. Each case
		/// then accepts two fixed Appellation titles, one per gender. A value with no case returns
		/// false.
		/// </summary>
		[Description("有无伴侣及关系")]
		public bool RelationShipJudge(LoveAppellation appellation)
		{
			if (HasLover(Bool.True))
			{
				Person lover = PersonCollection.Instance.FindPerson(m_Person.Lover);
				switch (appellation)
				{
					case LoveAppellation.Friend:
						if (lover.Appellation == "男朋友" || lover.Appellation == "女朋友")
						{
							return true;
						}
						break;
					case LoveAppellation.Wedding:
						if (lover.Appellation == "未婚妻" || lover.Appellation == "未婚夫")
						{
							return true;
						}
						break;
					case LoveAppellation.Married:
						if (lover.Appellation == "妻子" || lover.Appellation == "丈夫")
						{
							return true;
						}
						break;
				}
			}

			return false;
		}


		/// <summary>
		/// LoverGender.None, like having no lover, returns false.
		/// </summary>
		[Description("爱人性别")]
		public bool LoverGender(LoverGender gender)
		{
			if (HasLover(Bool.True))
			{
				Person lover = PersonCollection.Instance.FindPerson(m_Person.Lover);

				switch (gender)
				{
					case MyLife.LoverGender.Male:
						if (lover.Gender == Gender.Male)
						{
							return true;
						}

						break;
					case MyLife.LoverGender.Female:
						if (lover.Gender == Gender.Female)
						{
							return true;
						}

						break;
					case MyLife.LoverGender.None:
						break;
					default:
						return false;
				}
			}

			return false;
		}

		[Description("年龄、性别、工作年限")]
		public bool AgeGenderJobTime(Expression age, Gender gender, Expression jobTime)
		{
			return IsAge(age) && JudgeGender(gender) && JobTime(jobTime);
		}

		[Description("没有疾病")]
		public bool HasntSick(SickPara sick)
		{
			return !HasSick(sick);
		}

		[Description("是否工作")]
		public bool IsEmployed()
		{
			return m_Person.LifeStatus == LifeStatus.Employed;
		}

		/// <summary>
		/// Reads a flag on UserInfo.Instance. Bool.True passes when the flag is set; any other
		/// value passes when it is clear.
		/// </summary>
		[Description("是否结扎")]
		public bool IsLigation(Bool whether)
		{
			if (whether == Bool.True)
			{
				return UserInfo.Instance.isActionLigation;
			}
			return !UserInfo.Instance.isActionLigation;
		}

		/// <summary>
		/// Passes only when the Major collection contains one fixed string.
		/// </summary>
		[Description("有无驾照")]
		public bool HasDrivingLicense()
		{
			return m_Person.Major.Contains("机动车驾驶证");
		}

		/// <summary>
		/// Unlike LoversAge, this passes Lover to FindPerson without checking HasValue first. A
		/// lookup that finds nobody returns false.
		/// </summary>
		[Description("爱人关系")]
		public bool LoverRelationShip(Expression relationship)
		{
			Person lover = PersonCollection.Instance.FindPerson(m_Person.Lover);
			if (lover != null)
			{
				return CalcExpression(lover.Relationship, relationship);
			}

			return false;
		}
		
		[Description("爱人薪水")]
		public bool LoverSalary(Expression salary)
		{
			Person lover = PersonCollection.Instance.FindPerson(m_Person.Lover);
			if (lover != null)
			{
				return CalcExpression(lover.Money, salary);
			}

			return false;
		}

		/// <summary>
		/// The Person argument is left null by ConditionMethod.OnChooseMethod. With a null person
		/// this and the next two checks return false.
		/// </summary>
		[Description("子女年龄")]
		[UserData]
		public bool ChildAge(Person person, Expression age)
		{
			if (person!=null)
			{
				return CalcExpression(person.Age, age);
			}

			return false;
		}
		[Description("子女关系")]
		[UserData]
		public bool ChildRelationship(Person person, Expression relationship)
		{
			if (person!=null)
			{
				return CalcExpression(person.Relationship, relationship);
			}

			return false;
		}
		[Description("子女经济条件")]
		[UserData]
		public bool ChildSalary(Person person, Expression salary)
		{
			if (person!=null)
			{
				return CalcExpression(person.Money, salary);
			}

			return false;
		}

		/// <summary>
		/// Reads the same UserInfo score as CollegeEntranceExaminationScore, so the two give equal
		/// results for equal expressions.
		/// </summary>
		[Description("中考分数")]
		public bool SeniorHighSchoolEntranceExaminationScore(Expression scoreExpression)
		{
			return CalcExpression(UserInfo.Instance.Score, scoreExpression);
		}
		
		[Description("高考分数")]
		public bool CollegeEntranceExaminationScore(Expression scoreExpression)
		{
			return CalcExpression(UserInfo.Instance.Score, scoreExpression);
		}

		/// <summary>
		/// Heterosexual passes when the given gender differs from the person's, homosexual when it
		/// matches, and bisexual always. Any other sexuality gives false.
		/// </summary>
		[Description("约会对象性别")]
		public bool DatingGender(Gender gender)
		{
			if (m_Person.Sexuality == Sexuality.Heterosexual)
			{
				return m_Person.Gender != gender;
			}
			else if (m_Person.Sexuality == Sexuality.Homosexual)
			{
				return m_Person.Gender == gender;
			}
			else if(m_Person.Sexuality == Sexuality.Bisexual)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// With no lover found, person?.Sexuality is null, and the lifted == returns false.
		/// </summary>
		[Description("与爱人性取向是否相同")]
		public bool TheSameAsTheLoverSexuality()
		{
			var person = PersonCollection.Instance.FindPerson(m_Person.Lover);
			return person?.Sexuality == m_Person.Sexuality;
		}

		/// <summary>
		/// With no lover found, null != gender is true, so this returns true even when there is no
		/// lover.
		/// </summary>
		[Description("爱人是否是异性")]
		public bool IsLoverAHeterosexual()
		{
			var person = PersonCollection.Instance.FindPerson(m_Person.Lover);
			return person?.Gender != m_Person.Gender;
		}

		/// <summary>
		/// A null or empty list passes. Each entry becomes a Function&lt;bool&gt; built from the
		/// name, Para and userData. An entry fails the set only when IsNull reports false and
		/// invoking it on this returns false. Evaluation stops at the first failure.
		/// </summary>
		[Description("条件集是否满足")]
		public bool CheckConditions(List<ConditionMethod> methods, object userData = null)
		{
			if (methods == null)
			{
				return true;
			}

			foreach (ConditionMethod method in methods)
			{
				Function<bool> function = new Function<bool>(typeof(Condition), method.Name, method.Para, userData);
				if (!function.IsNull() && !function.Invoke(this))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Single-entry form of CheckConditions. It passes null as user data, and a null method
		/// passes.
		/// </summary>
		[Description("条件是否满足")]
		public bool CheckCondition(ConditionMethod method)
		{
			if (method == null)
			{
				return true;
			}

			Function<bool> function = new Function<bool>(typeof(Condition), method.Name, method.Para, null);
			if (!function.IsNull() && !function.Invoke(this))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// MoreThan and LessThan include equality: age 18 with Value 18 passes both. Inside
		/// includes both ends: with (10, 20), values 10 and 20 pass. Outside also counts the ends:
		/// 10 passes, 15 fails. An unknown symbol gives false.
		/// </summary>
		private static bool CalcExpression(long value, Expression e)
		{
			switch (e.Symbol)
			{
				case Symbol.MoreThan:
					return value >= Convert.ToInt64(e.Value);
				case Symbol.Equal:
					return value == Convert.ToInt64(e.Value);
				case Symbol.LessThan:
					return value <= Convert.ToInt64(e.Value);
				case Symbol.Inside:
					// Inside and Outside unbox Value as a Vector2, so Value must hold one for
					// these symbols. OnSymbolChange keeps it that way.
					Vector2 insideRange = (Vector2) e.Value;
					return value >= insideRange.x && value <= insideRange.y;
				case Symbol.Outside:
					Vector2 outsideRange = (Vector2) e.Value;
					return value <= outsideRange.x || value >= outsideRange.y;
				default:
					return false;
			}
		}


		/// <summary>
		/// A comparison operator and its operand. Value holds a number for the single-value symbols
		/// and a Vector2 range (x = low, y = high) for Inside and Outside.
		/// </summary>
		[Serializable]
		public class Expression
		{
			[EnumToggleButtons]
			[OnValueChanged("OnSymbolChange")]
			public Symbol Symbol;
			public object Value;

			/// <summary>
			/// Activator.CreateInstance runs this constructor, so new expressions start with a
			/// Value whose shape matches the default Symbol.
			/// </summary>
			public Expression()
			{
				OnSymbolChange();
			}

			/// <summary>
			/// Resets Value whenever Symbol changes, so CalcExpression gets a boxed int for
			/// MoreThan, Equal and LessThan and a zero Vector2 for Inside and Outside. Any other
			/// symbol leaves Value untouched.
			/// </summary>
			public void OnSymbolChange()
			{
				switch (this.Symbol)
				{
					case Symbol.MoreThan:
						Value = 0;
						break;
					case Symbol.Equal:
						Value = 0;
						break;
					case Symbol.LessThan:
						Value = 0;
						break;
					case Symbol.Inside:
						Value = new Vector2();
						break;
					case Symbol.Outside:
						Value = new Vector2();
						break;
				}
			}
		}
	}


	/// <summary>
	/// 表用户传入的数据，如果是传入Person类型的对象，请打上该特性
	/// </summary>
	public class UserDataAttribute : Attribute
	{
		public UserDataAttribute()
		{
		}
	}


	/// <summary>
	/// One game event: text, the conditions that gate it, and the Function results tied to it.
	/// </summary>
	public class Event
	{
		public int Id;
		public string Title;
		public string Content;
		//历史回顾描述；
		public string HistoryDescription;
		public float Probability;
		/// <summary>
		/// Can be passed to Condition.CheckConditions, where a null list passes.
		/// </summary>
		public List<ConditionMethod> ConditionMethods;
		public How How;
		public ShowWay EventShowWay;
		public AudioEnum Audio;
		/// <summary>
		/// Starts as an empty list, so code that reads it needs no null check unless it is
		/// replaced.
		/// </summary>
		public List<Function> Results = new List<Function>();
	}
}
