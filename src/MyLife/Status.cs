/*
 * Runs the player's life stages and the dialogs that go with each stage: school, jobs and military
 * service. Age changes arrive through CallBackByAgeUpdate, which moves between stages through
 * SwitchLifeStatues. That method sets the status button's label and icon, shows or hides the
 * GameCanvas panels, stores the new LifeStatus on UserInfo.Me and refreshes the occupation UI.
 * ShowFirstButtonPanel sends a press of the status button to the panel for the current stage, and
 * each panel's buttons lead to the raise, promotion, resignation, demotion, dismissal and
 * desertion handlers. Income is kept in UserInfo under keys made by joining a company or military
 * name with a job or rank name. Handlers that take a Person also run for other characters, who
 * never get a dialog and at most get a HistoryRecord line.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using MersenneTwister;

namespace MyLife {
    /// <summary>
    /// Scene singleton that owns the status button and the stage logic. Other code reaches it
    /// through MonoSingleton&lt;Status&gt;.Instance(), as SureLeaveMilitary itself does. Every
    /// method that sets the button text or sprite relies on Start having already cached the two
    /// references below.
    /// </summary>
    public class Status : MonoSingleton<Status> {
        /// <summary>
        /// Label of the status button, cached in Start. The Infant, Student, Unemployed/Retirement,
        /// Employed and MilitaryService branches of SwitchLifeStatues rewrite it; Prison and Death
        /// leave it as it was.
        /// </summary>
        Text m_ButtonText;
        /// <summary>
        /// Icon of the status button, cached in Start. It is changed alongside m_ButtonText, with
        /// sprites loaded from Resources by path.
        /// </summary>
        Image m_ButtonImage;

        /// <summary>
        /// Set to true only in the adult branch of DropSchool. Nothing in this class reads it back
        /// or clears it.
        /// </summary>
        public bool IsDropSchool = false;
        /// <summary>
        /// Public, so Unity serializes it and it can be set in the Inspector. ShowFirstButtonPanel
        /// and LookingOtherJob call into it without a null check, so it has to be assigned before
        /// those run.
        /// </summary>
        public Occupation Occupation;
        /// <summary>
        /// Looks up the button's child objects by hierarchy path under the GameCanvas transform. If
        /// that hierarchy is renamed, Find returns null and the GetComponent call on that result
        /// fails. SwitchLifeStatues must not run before Start has finished.
        /// </summary>
        void Start () {
            // The path is relative to the GameCanvas transform: Function, then Status_Button, then
            // its Text child.
            m_ButtonText = MonoSingleton<GameCanvas>.Instance().transform.Find("Function/Status_Button/Text").GetComponent<Text>();
            m_ButtonImage = MonoSingleton<GameCanvas>.Instance().transform.Find("Function/Status_Button/Image").GetComponent<Image>();
        }

        /// <summary>
        /// Called whenever the player's age changes, and reacts only at a few fixed ages. Ages 0 to
        /// 5 keep the Infant stage. Age 6 starts primary school. Age 12 ends it and starts middle
        /// school. Age 15 starts the junior exam. Age 18 starts the college entrance exam and sets
        /// Unemployed. Every other age, such as 7 or 16, only refreshes the occupation UI at the
        /// end.
        /// </summary>
        public void CallBackByAgeUpdate () {
            //  读书
            if (Singleton<UserInfo>.Instance.Me.Age >= 0 && Singleton<UserInfo>.Instance.Me.Age < 6)
                SwitchLifeStatues(LifeStatus.Infant);
            else if (Singleton<UserInfo>.Instance.Me.Age == 6) {
                // The stage is switched before the school name is set, so the button and panels
                // are already in their Student state when the name and history line are written.
                SwitchLifeStatues(LifeStatus.Student);
                // The school name is formatted from the player's city and a random number turned
                // into its Chinese numeral form. It is stored in OtherSchoolName, which
                // ShowSchoolPanel shows as the dialog title and ShowGoToUniversityDialog quotes.
                Singleton<UserInfo>.Instance.Me.OtherSchoolName = Utility.Text.Format(L.GetString("{0}第{1}小学"), Singleton<UserInfo>.Instance.Me.City, ChineseNumber.GetValue(Utility.Random.GetRandom(1, 10)));
                MonoSingleton<HistoryRecord>.Instance().Append(L.GetString("我开始上小学了"));
            } else if (Singleton<UserInfo>.Instance.Me.Age == 12) {
                MonoSingleton<HistoryRecord>.Instance().Append(L.GetString("我从{0}毕业了"), Singleton<UserInfo>.Instance.Me.OtherSchoolName);
                // Same format as the primary school name. Because OtherSchoolName is reused, only
                // the current school's name is kept.
                Singleton<UserInfo>.Instance.Me.OtherSchoolName = Utility.Text.Format(L.GetString("{0}第{1}中学"), Singleton<UserInfo>.Instance.Me.City, ChineseNumber.GetValue(Utility.Random.GetRandom(1, 10)));
                MonoSingleton<HistoryRecord>.Instance().Append(L.GetString("我开始上初中了"));
            } else if (Singleton<UserInfo>.Instance.Me.Age == 15)
                MonoSingleton<Exam>.Instance().StartExam(ExamType.TheAcademicTestForTheJuniorHighSchoolStudents);
            else if (Singleton<UserInfo>.Instance.Me.Age == 18){
                // The exam is started before the stage becomes Unemployed. Whatever the exam does
                // next runs while the player still holds the previous status.
                MonoSingleton<Exam>.Instance().StartExam(ExamType.TheNationalCollegeEntranceExamination);
                // After 18 every player starts out Unemployed. Later moves to university, work or
                // the army happen elsewhere through SwitchLifeStatues.
                SwitchLifeStatues(LifeStatus.Unemployed);
            }
            // This runs on every age update, including ages that hit no branch. SwitchLifeStatues
            // also calls it, so the matching ages refresh the UI twice.
            MonoSingleton<PlayerInfo>.Instance().UpdateOccuptionUI();
        }

        /// <summary>	切换角色状态
		/// </summary>
		public void SwitchLifeStatues(LifeStatus status) {
            // Each branch sets the button and the panel visibility for one stage. Statuses not
            // listed here, and Employed, leave the panels as they were. The status is still stored
            // and the UI refreshed after the switch.
            switch (status) {
                // Normal-life layout: Status, Assets, Relationships, Activities and Age are shown;
                // Prison, Newlife and Dead are hidden. Student, Unemployed/Retirement and
                // MilitaryService repeat the same eight visibility calls and differ only in the
                // button.
                case LifeStatus.Infant:
                    m_ButtonText.text = L.GetString("幼年");
                    m_ButtonImage.sprite = Resources.Load<Sprite>("UI/Menu/Infant");
                    MonoSingleton<GameCanvas>.Instance().StatusGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().PrisonGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().AssetsGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().RelationshipsGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().ActivitiesGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().AgeGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().NewlifeGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().DeadGameObject.SetActive(false);
                break;
                case LifeStatus.Student:
                    m_ButtonText.text = L.GetString("学校");
                    // The sprite path uses a Chinese file name, so the asset under
                    // Resources/UI/Menu must keep that exact name or Resources.Load returns null.
                    m_ButtonImage.sprite = Resources.Load<Sprite>("UI/Menu/学生");
                    MonoSingleton<GameCanvas>.Instance().StatusGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().PrisonGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().AssetsGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().RelationshipsGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().ActivitiesGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().AgeGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().NewlifeGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().DeadGameObject.SetActive(false);

                    break;
                // Unemployed and Retirement fall through to the same layout and the same work-icon
                // button. ShowFirstButtonPanel also treats them the same.
                case LifeStatus.Unemployed:
                case LifeStatus.Retirement:
                    MonoSingleton<GameCanvas>.Instance().StatusGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().PrisonGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().AssetsGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().RelationshipsGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().ActivitiesGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().AgeGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().NewlifeGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().DeadGameObject.SetActive(false);
                    m_ButtonText.text = L.GetString("职业");
                    m_ButtonImage.sprite = Resources.Load<Sprite>("UI/Menu/工作");
                    break;
                // Only the button changes here. Employed is normally reached from a stage that
                // already showed the normal-life panels, so visibility is left untouched.
                case LifeStatus.Employed:
                    m_ButtonText.text = L.GetString("工作");
                    m_ButtonImage.sprite = Resources.Load<Sprite>("UI/Menu/工作");
                    break;
                // Prison layout: only the Prison panel and the Age control stay visible, so time
                // can still move forward while the other actions are hidden. The button label is
                // not changed.
                case LifeStatus.Prison:
                    MonoSingleton<GameCanvas>.Instance().StatusGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().PrisonGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().AssetsGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().RelationshipsGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().ActivitiesGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().AgeGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().NewlifeGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().DeadGameObject.SetActive(false);

                    break;
                // Death hides every life panel, including Age, and shows the Dead and Newlife
                // objects instead. DeadImage is called after the panels are switched.
                case LifeStatus.Death:
                    MonoSingleton<GameCanvas>.Instance().StatusGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().PrisonGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().AssetsGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().RelationshipsGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().ActivitiesGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().AgeGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().DeadGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().NewlifeGameObject.SetActive(true);

                    MonoSingleton<GameCanvas>.Instance().DeadImage();

                    break;
                // Military layout matches the normal-life layout. Only the label and icon differ.
                case LifeStatus.MilitaryService:
                    m_ButtonText.text = L.GetString("军队");
                    m_ButtonImage.sprite = Resources.Load<Sprite>("UI/Menu/MilitaryService");
                    MonoSingleton<GameCanvas>.Instance().StatusGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().PrisonGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().AssetsGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().RelationshipsGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().ActivitiesGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().AgeGameObject.SetActive(true);
                    MonoSingleton<GameCanvas>.Instance().NewlifeGameObject.SetActive(false);
                    MonoSingleton<GameCanvas>.Instance().DeadGameObject.SetActive(false);
                    break;
            }
            // The new status is stored after the UI work. ShowFirstButtonPanel reads this stored
            // value to decide which panel a button press opens.
            Singleton<UserInfo>.Instance.Me.LifeStatus = status;
            // The occupation UI is refreshed last, once LifeStatus holds its new value.
            MonoSingleton<PlayerInfo>.Instance().UpdateOccuptionUI();
        }

        /// <summary>
        /// Handles a press of the status button by reading the stored LifeStatus. Infant opens the
        /// profile and refreshes all properties. Student opens the school dialog. Unemployed and
        /// Retirement open the occupation chooser. Employed opens the job dialog and
        /// MilitaryService the army dialog. Prison and Death do nothing.
        /// </summary>
        public void ShowFirstButtonPanel() {
            switch(Singleton<UserInfo>.Instance.Me.LifeStatus)
            {
                case LifeStatus.Infant:
                    MonoSingleton<GameCanvas>.Instance().ProfilePanel.gameObject.SetActive(true);
                    MonoSingleton<PlayerInfo>.Instance().UpdateAllProperty();
                    break;
                case LifeStatus.Student:
                    ShowSchoolPanel();
                    break;
                case LifeStatus.Unemployed:
                case LifeStatus.Retirement:
                    // The MyOccupation object is activated before Occupation.ShowPanel runs, so
                    // that panel is active when it fills itself.
                    MonoSingleton<GameCanvas>.Instance().MyOccupation.gameObject.SetActive(true);
                    Occupation.ShowPanel();
                    break;
                case LifeStatus.Employed:
                    ShowJobPanel();
                    break;
                case LifeStatus.MilitaryService:
                    ShowMilitaryPanel();
                    break;
            }
        }

        /// <summary>
        /// Builds the school dialog from the CustomDialog prefab. The title and progress lines
        /// depend on the age band. Three buttons follow: study hard, drop out, or close. The dialog
        /// is then queued with a scale animation.
        /// </summary>
        public void ShowSchoolPanel () {
             GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            // The university lookup runs for every age, but its result is used only in the
            // 18-and-over branch. The ?. yields null when the database is missing.
            University university = Singleton<Database>.Instance.GetDatabase<UniversityDatabase>()?.GetUniversity(Singleton<UserInfo>.Instance.Me.University);
            Transform content = dialog.Find("Content");
            // Both text lines are created before the age check, so they exist in every branch and
            // stay empty for under-6 players.
            Text yearsLeftText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            Text yearsDoneText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            // Under 6 only a debug message is logged. The dialog still opens with its prefab
            // header and title and with the option buttons.
            if (Singleton<UserInfo>.Instance.Me.Age < 6)
                Debug.Log("小时候");
            else if (Singleton<UserInfo>.Instance.Me.Age > 5 && Singleton<UserInfo>.Instance.Me.Age < 15) {
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("学校");
                dialog.Find("Title").GetComponent<Text>().text = Singleton<UserInfo>.Instance.Me.OtherSchoolName;
                // Ages 6 to 14 count against 9 years of school. For example, ReadYears = 4 shows 5
                // years left and 4 done.
                yearsLeftText.text = Utility.Text.Format(L.GetString("离毕业还剩：{0}年"), 9 - Singleton<UserInfo>.Instance.ReadYears);
                yearsDoneText.text =  Utility.Text.Format(L.GetString("已完成学业：{0}年"), Singleton<UserInfo>.Instance.ReadYears);
            } else if (Singleton<UserInfo>.Instance.Me.Age > 14 && Singleton<UserInfo>.Instance.Me.Age < 18) {
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("学校");
                dialog.Find("Title").GetComponent<Text>().text = Singleton<UserInfo>.Instance.Me.OtherSchoolName;
                // Ages 15 to 17 count against 3 years. For example, ReadYears = 1 shows 2 years
                // left.
                yearsLeftText.text = Utility.Text.Format(L.GetString("离毕业还剩：{0}年"), 3 - Singleton<UserInfo>.Instance.ReadYears);
                yearsDoneText.text =  Utility.Text.Format(L.GetString("已完成学业：{0}年"), Singleton<UserInfo>.Instance.ReadYears);
            } else {
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("学校");

                // Graduation happens only when the completed years are strictly greater than the
                // program length. With Years = 4, a count of 4 does not trigger it and a count of
                // 5 does. The count is reset to 0 before the lines below are built, so they show
                // the full length left and 0 done.
                if (university != null && Singleton<UserInfo>.Instance.AlreadyUniversityyear > university.Years){
                    MonoSingleton<GameCanvas>.Instance().Graduate();
                    Singleton<UserInfo>.Instance.AlreadyUniversityyear = 0;
                }
                
                // With no university record, university?.Name is null and the title text is set to
                // null.
                dialog.Find("Title").GetComponent<Text>().text = university?.Name;
                // The subtraction is on a nullable int because of the ?. operator. For example,
                // Years = 4 and AlreadyUniversityyear = 1 gives 3.
                yearsLeftText.text = Utility.Text.Format(L.GetString("离毕业还剩：{0}年"),university?.Years - Singleton<UserInfo>.Instance.AlreadyUniversityyear) ;
                yearsDoneText.text =  Utility.Text.Format(L.GetString("已完成学业：{0}年"), Singleton<UserInfo>.Instance.AlreadyUniversityyear);
            }

            Transform OptionContainer = dialog.Find("OptionContainer");
            // Each option is a fresh copy of the Option prefab under OptionContainer. The
            // listeners capture customBg, so the handler they call can destroy this dialog.
            Button Option1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
            Option1.transform.Find("Text").GetComponent<Text>().text = L.GetString("努力学习");
            Option1.GetComponent<Button>().onClick.AddListener(()=>{
                StudyHard(customBg);
            });
            Button Option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
            Option2.transform.Find("Text").GetComponent<Text>().text = L.GetString("辍学");
            Option2.GetComponent<Button>().onClick.AddListener(()=>{
                DropSchool(customBg);
            });
            Button Option3 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
            Option3.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            Option3.GetComponent<Button>().onClick.AddListener(()=>{
                DestroyCus(customBg);
            });
            // The dialog queue controls when the dialog appears. AddLast puts it after any dialogs
            // already waiting.
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        /// <summary>
        /// Closes the school dialog without any other effect. Used by the third option.
        /// </summary>
        private  void DestroyCus (GameObject cus) {
            Destroy(cus);
        }

        /// <summary>
        /// Closes the school dialog, then acts on age. Under 18 the request is refused: the
        /// Education label is hidden, a tap-to-close message is queued and the refusal goes to
        /// history. At 18 or older the university choice is cleared, the education level is set to
        /// high school, IsDropSchool is set, and the player becomes Unemployed.
        /// </summary>
        public void DropSchool (GameObject cus) {
            Destroy (cus);
            if (Singleton<UserInfo>.Instance.Me.Age < 18) {
                MonoSingleton<PlayerInfo>.Instance().Education.gameObject.SetActive(false);
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("学校");
                dialog.Find("Title").GetComponent<Text>().text = L.GetString("辍学失败");
                Transform content = dialog.Find("Content");
                Text text = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                text.text = L.GetString("你的辍学申请被父母反驳了，并打了你一巴掌");
                string r = L.GetString("父母拒绝在我的辍学申请上签字，还狠狠揍了我一顿");
                MonoSingleton<HistoryRecord>.Instance().Append(r);
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);

            } else {
                // Clearing University and isStartUniversity removes the university that
                // ShowSchoolPanel would look up.
                Singleton<UserInfo>.Instance.Me.University = null;
                Singleton<UserInfo>.Instance.isStartUniversity = false;
                MonoSingleton<PlayerInfo>.Instance().Education.gameObject.SetActive(true);
                MonoSingleton<PlayerInfo>.Instance().Education.text = L.GetString("教育水平：高中");
                IsDropSchool = true;
                Debug.Log("isDropSchool:" + IsDropSchool);
                string r = L.GetString("在学校读书不适合我，我要早点工作赚钱");
                MonoSingleton<HistoryRecord>.Instance().Append(r);
                SwitchLifeStatues(LifeStatus.Unemployed);
                MonoSingleton<PlayerInfo>.Instance().UpdateOccuptionUI();
            }
        }

        /// <summary>
        /// Closes the dialog and then counts a study-hard action at most once while isStardhard
        /// stays false. The flag is set right away, and this class never clears it. StartHardNum
        /// must go above 3 for a reward: on the fourth counted use IQ rises by Random.Range(0, 10),
        /// an int from 0 to 9, and the counter goes back to 0.
        /// </summary>
        public void StudyHard (GameObject cus) {
            Destroy (cus);
            if (Singleton<UserInfo>.Instance.isStardhard == false)
            {
                    string r = L.GetString("好好学习，天天向上");
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    // The counter lives on YearData, alongside the per-year checks that
                    // AskRaiseMoney and AskRaiseJob make through IsFirstDoSomething.
                    Singleton<UserInfo>.Instance.YearData.StartHardNum++;
                    Singleton<UserInfo>.Instance.isStardhard = true;
                    if (Singleton<UserInfo>.Instance.YearData.StartHardNum > 3){
                        Singleton<UserInfo>.Instance.UpdateIQ(Random.Range(0, 10));
                        Singleton<UserInfo>.Instance.YearData.StartHardNum = 0;
                    }
            }
        }

        /// <summary>
        /// Builds the university prompt from the CustomDialogNoDestroy prefab. Unlike the other
        /// dialogs, Header, Title, Content and OptionContainer are looked up directly under the
        /// root, with no "Dialog" child. The first button is an existing child named "Option" that
        /// is reused, not cloned. Only the second button is instantiated.
        /// </summary>
        public void ShowGoToUniversityDialog () {
            GameObject dialog = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogNoDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            dialog.transform.Find("Header").GetComponent<Text>().text = L.GetString("大学");
            dialog.transform.Find("Title").GetComponent<Text>().text = L.GetString("人生的起点");
            Transform content=dialog.transform.Find("Content");
            Text ContentText = content.Find("Text").GetComponent<Text>();
            // Quotes OtherSchoolName, which at this point still holds the middle school name set
            // at age 12.
            ContentText.text = Utility.Text.Format(L.GetString("你已经从{0}毕业了，现在可以凭着自己的高考成绩报考大学了！"), Singleton<UserInfo>.Instance.Me.OtherSchoolName);
            Transform OptionContainer = dialog.transform.Find("OptionContainer");
            Button option1=OptionContainer.Find("Option").GetComponent<Button>();
                option1.transform.Find("Text").GetComponent<Text>().text = L.GetString("填写志愿");
                option1.onClick.AddListener(()=>{
                // The education panel is opened before the prompt is destroyed. Both buttons
                // destroy the dialog themselves.
                MonoSingleton<GameCanvas>.Instance().ShowEducationPanel();
                Destroy(dialog);
            });
            Button option2=Instantiate(MonoSingleton<GameCanvas>.Instance().Option,OptionContainer);
                option2.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
                option2.onClick.AddListener(()=>{
                Destroy(dialog);
            });
            MonoSingleton<Dialog>.Instance().AddLast(dialog, AnimType.Scale);
        }

        /// <summary>
        /// Shows the current job dialog. It returns silently when the job id cannot be resolved or
        /// the company database is missing. The salary shown, and later passed to AskRaiseMoney, is
        /// read from the income dictionary and not from Me.Money.
        /// </summary>
        public void ShowJobPanel () {
            Job job=Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()?.GetJob(Singleton<UserInfo>.Instance.Me.Job);
            if (job == null)  return;
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("工作");
                dialog.Find("Title").GetComponent<Text>().text = job.Name;
                Transform content = dialog.Find("Content");
                Text jobText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                jobText.text = L.GetString("职业：")+job.Name;
                Text companyText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                companyText.text = L.GetString("公司：")+Singleton<UserInfo>.Instance.Me.Company;
                Text YearText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                YearText.text = L.GetString("工作年限：")+Singleton<UserInfo>.Instance.Me.JobTime+ L.GetString("年");
                // Needs an entry in m_IncomeDictionary under the company name followed by the job
                // name. For company "North" and job "Clerk" the key is "NorthClerk". AppendIncome
                // and RemoveIncome keep this entry in step when the job changes.
                int salary = Singleton<UserInfo>.Instance.m_IncomeDictionary[Utility.Text.Format("{0}{1}", Singleton<UserInfo>.Instance.Me.Company, job.Name)];
                Text SalaryText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                SalaryText.text = L.GetString("薪水：¥") + Utility.Text.FormatNumber(salary);
                Transform OptionContainer = dialog.Find("OptionContainer");
                Button Option1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
                Option1.transform.Find("Text").GetComponent<Text>().text = L.GetString("申请加薪");
                Option1.GetComponent<Button>().onClick.AddListener(()=>{
                    // The salary captured here is the value at the time the dialog was built.
                    // AskRaiseMoney bases the raise on it, and active = true lets a refusal show a
                    // dialog.
                    AskRaiseMoney(Singleton<UserInfo>.Instance.Me, salary, true);
                    Destroy (customBg);
                });
                Button Option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
                Option2.transform.Find("Text").GetComponent<Text>().text = L.GetString("申请升职");
                Option2.GetComponent<Button>().onClick.AddListener(()=>{
                    // active = true means the player asked, so the no-higher-post and rejection
                    // cases show feedback.
                    AskRaiseJob(Singleton<UserInfo>.Instance.Me, true);
                    Destroy (customBg);
                });
                Button Option3 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
                Option3.transform.Find("Text").GetComponent<Text>().text = L.GetString("辞职");
                Option3.GetComponent<Button>().onClick.AddListener(()=>{
                    // The company and job names are taken now and passed on, so the confirmation
                    // texts use the names from when the dialog opened.
                    ResignJob(customBg, Singleton<UserInfo>.Instance.Me.Company, job.Name);
                });
                Button Option4 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
                Option4.transform.Find("Text").GetComponent<Text>().text = L.GetString("跳槽");
                Option4.GetComponent<Button>().onClick.AddListener(()=>{
                    // The job dialog is only destroyed inside LookingOtherJob. Options 1 and 2
                    // destroy it in their own listeners.
                    LookingOtherJob(customBg);
                });
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        /// <summary>
        /// Tries to raise the person's pay, starting from the given salary. The chance gate comes
        /// first, then the amount. The player succeeds only if this is the first raise request of
        /// the year and the roll beats the job's success rate. Other persons also need a 50% coin
        /// flip. A success that leaves Money unchanged counts as a failure. active only decides
        /// whether the player sees a refusal dialog.
        /// </summary>
        public void AskRaiseMoney (Person person, int salary, bool active = false) {
            Job job=Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()?.GetJob(person.Job);
                   if (job == null)
                return;
            // 申请成功概率
            int roll = (int) (MT19937.Real2() * 100);
            // The roll is drawn before this check, so a random number is used even when the first
            // condition already fails. For the player, IsFirstDoSomething is called on every
            // attempt, including ones that then fail the roll.
            bool result = (person.IsMe()? Singleton<UserInfo>.Instance.YearData.IsFirstDoSomething("AskRaiseMoney"):MT19937.Real2()<0.5 ) && roll < job.AskForRaiseSuccessRate;
            // The percentage is drawn from the job's PercentageIncreaseRange and divided by 100.
            // For example, 15 becomes 0.15.
            float percent = Utility.Random.GetRandom(job.PercentageIncreaseRange.x, job.PercentageIncreaseRange.y) / 100f;
            // The raised salary is truncated to int and clamped to the job's pay band. With salary
            // 10,000 and 15%, the raise gives 11,500, which stays if the band is 8,000 to 12,000.
            // With salary 11,000 the result 12,650 is capped at 12,000.
            int newSalary = Utility.Math.MinMaxControl((int)(salary*(1f+percent)),job.Salary.x,job.Salary.y);
            // The new salary is compared with person.Money, not with the salary argument. If the
            // clamp gives back what the person already earns, the request is treated as refused.
            if (result && newSalary!=person.Money){
                 person.Money=newSalary;
                if (person.IsMe()){
                    // The same company-plus-job key is written again with the new amount, so
                    // ShowJobPanel shows the raised salary next time.
                    Singleton<UserInfo>.Instance.AppendIncome(Utility.Text.Format("{0}{1}", person.Company, job.Name), newSalary);
                    GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("工作");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("申请加薪");
                    Transform content = dialog.Find("Content");
                    Text salaryText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    salaryText.text = Singleton<UserInfo>.Instance.Me.Company+L.GetString("接受了你的加薪要求");
                    Text yearText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    // The dialog compares the salary argument with the clamped result.
                    yearText.text = Utility.Text.Format(L.GetString("你的工资从¥{0}上升至¥{1}"), Utility.Text.FormatNumber(salary), Utility.Text.FormatNumber(newSalary));
                    string r = Utility.Text.Format(L.GetString("{0}接受了我的加薪要求"), Singleton<UserInfo>.Instance.Me.Company);
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                }else {
                    // Other persons get only a history line using their appellation and name. No
                    // income entry is touched for them.
                    MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(L.GetString("我的{0}{1}薪水上升了"), person.Appellation, person.Name));
                }                
            }
            else {
                // Refusals are shown only when the player asked directly. Silent refusals for the
                // player, and any refusal for others, leave no trace.
                if (person.IsMe() && active){
                    GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("工作");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("申请加薪");
                    Transform content = dialog.Find("Content");
                    Text salaryText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    salaryText.text = Singleton<UserInfo>.Instance.Me.Company+L.GetString("拒绝了你的加薪要求");;
                    string r = Singleton<UserInfo>.Instance.Me.Company+L.GetString("拒绝了我的加薪要求");
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                }
            }
        }

        /// <summary>
        /// Tries to move the person one step up their company's job list. The next job must exist,
        /// meet its conditions and match the person's major. The player must not have asked already
        /// this year. The person's JobTime must reach the next job's ExperienceRequirement. On
        /// success the player also gets dialogs, history lines, income key updates and a JobTime
        /// reset. Any other person only has Job and Money changed.
        /// </summary>
        public void AskRaiseJob (Person person, bool active = false) {
            Job job=Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()?.GetJob(person.Job);
            if (job == null) return;
            Job nextJob = null;
                CompanyDatabase companyDatabase = Singleton<Database>.Instance.GetDatabase<CompanyDatabase>();
                if (companyDatabase != null) {
                    // Takes the first company whose CompanysName contains the person's company and
                    // whose job list holds the current job id. The break at the end stops the loop
                    // at that match.
                    foreach (Company company in companyDatabase.Companys) {
                    if (!company.CompanysName.Contains(person.Company)) continue;
                    Job selectedJob = company.Jobs.Find(j => j.InstanceID == person.Job);
                    if (selectedJob == null) continue;
                    // Jobs are in promotion order, so the next post is the one at index + 1.
                    int jobIndex = company.Jobs.IndexOf(selectedJob);
                    if (jobIndex < company.Jobs.Count - 1) {
                        nextJob = company.Jobs[jobIndex + 1];
                        Condition condition = new Condition(person);
                        // The candidate is kept only when its conditions pass for this person and
                        // either the person's major contains the required major or none is
                        // required.
                        if (condition.CheckConditions(nextJob.Conditions) && (person.Major.Contains(nextJob.Major) || string.IsNullOrEmpty(nextJob.Major))) {
                            // 在指定年份内已经申请过就默认失败
                            if (person.IsMe() && !Singleton<UserInfo>.Instance.YearData.IsFirstDoSomething("AskRaiseJob")){
                                nextJob = null;
                            }
                        } else {
                            nextJob = null;
                        }
                    } else {
                        // Already at the top post: the player gets a result dialog when asking
                        // directly, and the method returns before any salary or income change.
                        if (person.IsMe() && active){
                            MonoSingleton<Dialog>.Instance().ShowResultDialog(L.GetString("升职"), L.GetString("你偷偷打探了一下公司情况，发现该公司没有更高级的职位了"), Display.AddLast);
                        }
                        return;
                    }
                    break;
                }
            }
                // Experience is compared with >=. A person with JobTime 3 qualifies for a
                // requirement of 3.
                if (nextJob != null && person.JobTime >= nextJob.ExperienceRequirement) {
                    // The new salary is drawn at random from the next job's Salary range. It does
                    // not depend on the current pay.
                    int newSalary = Random.Range(nextJob.Salary.x, nextJob.Salary.y);
                    if (person.IsMe()){
                    GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("工作");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("申请升职");
                    Transform content = dialog.Find("Content");
                    Text statusText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    statusText.text = L.GetString("你升职了");
                    Text jobText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    // person.Money still holds the old pay here, because it is only overwritten
                    // after the player branch. The "from … to …" lines rely on that order.
                    jobText.text = L.GetString("你的职位从")+ job.Name+ "上升到"+ nextJob.Name;
                    Text moneyText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    moneyText.text = L.GetString("你的薪水从")+ person.Money+ "上升到"+ newSalary;
                    string r = Utility.Text.Format(L.GetString("{0}接受了我的升职申请"), Singleton<UserInfo>.Instance.Me.Company);
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    string r2 = Utility.Text.Format(L.GetString("我的职位从{0}上升到{1}"), job.Name, nextJob.Name);
                    MonoSingleton<HistoryRecord>.Instance().Append(r2);
                    string r3 = Utility.Text.Format(L.GetString("我的薪水从{0}上升到{1}"), Utility.Text.FormatNumber(person.Money), Utility.Text.FormatNumber(newSalary));
                    MonoSingleton<HistoryRecord>.Instance().Append(r3);
                    // The old income key is removed and the new one added, both built from
                    // person.Company, which does not change on promotion.
                    Singleton<UserInfo>.Instance.RemoveIncome(Utility.Text.Format("{0}{1}", person.Company, job.Name));
                    Singleton<UserInfo>.Instance.AppendIncome(Utility.Text.Format("{0}{1}", person.Company, nextJob.Name), newSalary);
                    // Resetting JobTime means the next promotion has to build up experience again.
                    // This reset happens only for the player.
                    Singleton<UserInfo>.Instance.Me.JobTime = 0;
                    MonoSingleton<Dialog>.Instance().AddLast(customBg,AnimType.Scale);
                    }
                    // Both player and other persons get the new job id and salary.
                    person.Job = nextJob.InstanceID;
                    person.Money = newSalary;
                }
                else if(person.IsMe() && active){
                    GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("工作");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("申请升职");
                    Transform content = dialog.Find("Content");
                    Text statusText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    statusText.text = person.Company+L.GetString("拒绝了你的升职申请"); ;
                    string r = person.Company+L.GetString("拒绝了我的升职申请");
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                }
        }

        /// <summary>
        /// Closes the job dialog and opens a yes/no confirmation. The names passed in are carried
        /// to SureResignJob for the message texts.
        /// </summary>
        public void ResignJob (GameObject cus, string companyname, string jobname) {
            Destroy (cus);
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("工作");
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("辞职");
            Transform content = dialog.Find("Content");
            Text jobText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            jobText.text = L.GetString("是否确定真的要辞职");
            Transform OptionContainer = dialog.Find("OptionContainer");
            Button Option1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
            Option1.transform.Find("Text").GetComponent<Text>().text = L.GetString("确定");
            Option1.GetComponent<Button>().onClick.AddListener(()=>{
                SureResignJob(customBg, companyname, jobname);
            });
            Button Option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
            Option2.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            Option2.GetComponent<Button>().onClick.AddListener(()=>{
                CancelResignJob(customBg);
            });
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }
        /// <summary>
        /// Carries out the player's resignation. The income key is rebuilt from the current company
        /// and job before either is cleared, so this call has to stay ahead of the nulling below or
        /// the key cannot be formed. The player then becomes Unemployed and LastJobMoney is set to
        /// 0.
        /// </summary>
        public void SureResignJob (GameObject cus, string companyname, string jobname) {
            Destroy (cus);
            // The job name comes from the database lookup, not from the jobname argument. The
            // argument is used only in the messages.
            Singleton<UserInfo>.Instance.RemoveIncome(Utility.Text.Format("{0}{1}", Singleton<UserInfo>.Instance.Me.Company, Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()?.GetJob(Singleton<UserInfo>.Instance.Me.Job).Name));
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Singleton<UserInfo>.Instance.Me.Company = null;
                    Singleton<UserInfo>.Instance.Me.Job = null;
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("工作");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("自由了");
                    Transform content = dialog.Find("Content");
                    Text statusText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    // Experience starts over at 0 for the next job.
                    Singleton<UserInfo>.Instance.Me.JobTime = 0;
                    statusText.text = Utility.Text.Format(L.GetString("你辞去了{0}的{1}一职"), companyname, jobname);
                    string r = Utility.Text.Format(L.GetString("我辞去了{0}的{1}一职"), companyname, jobname);
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                    // Switching to Unemployed also restores the normal-life panels and the
                    // occupation button.
                    SwitchLifeStatues(LifeStatus.Unemployed);
                    Singleton<UserInfo>.Instance.LastJobMoney = 0;
        }

        public void CancelResignJob (GameObject cus) {
            Destroy (cus);
        }

        /// <summary>
        /// Closes the job dialog and opens the occupation panel, then its job panel. Both ShowPanel
        /// calls run, in that order.
        /// </summary>
        public void LookingOtherJob (GameObject cus) {
            Destroy (cus);
            Occupation.ShowPanel();
            // The job panel is opened after the occupation panel, so it shows as part of that
            // panel.
            Occupation.JobPanel.ShowPanel();
        }

        /// <summary>
        /// Runs only when the job's dismiss conditions are all met for this person, and never for a
        /// Retirement status or a job with no dismiss conditions. It moves the person one step down
        /// their company's job list. If there is no lower post or no matching company, it falls
        /// back to DisMiss.
        /// </summary>
        public void Demote (Person person) {
                Job job=Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()?.GetJob(person.Job);
            // Null-safe on the job: a missing job or missing condition list returns here before
            // any other check.
            if (job?.DismissConditions == null || job.DismissConditions.Count == 0 || person.LifeStatus == LifeStatus.Retirement)
                return;
            Condition condition = new Condition(person);
                if (!condition.CheckConditions(job.DismissConditions))
                    return;
            Job lowerJob = null;
            CompanyDatabase companyDatabase = Singleton<Database>.Instance.GetDatabase<CompanyDatabase>();
            if (companyDatabase != null) {
                // Same company and job search as AskRaiseJob. The first company holding the
                // current job id decides the result.
                foreach (Company company in companyDatabase.Companys) {
                    if (!company.CompanysName.Contains(person.Company))
                        continue;
                    Job selectedJob = company.Jobs.Find(j => j.InstanceID == person.Job);
                    if (selectedJob == null)
                        continue;
                    int jobIndex = company.Jobs.IndexOf(selectedJob);
                    // Index 0 is the lowest post, so lowerJob stays null there and the person is
                    // dismissed.
                    if (jobIndex > 0) {
                        lowerJob = company.Jobs[jobIndex - 1];
                    }
                    break;
                }
            }
            if (lowerJob != null) {
                // The demoted salary is drawn at random from the lower job's Salary range. It does
                // not depend on the current pay.
                int newSalary = Random.Range(lowerJob.Salary.x, lowerJob.Salary.y);
                if (person.IsMe()){
                    GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("工作");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("被降职");
                    Transform content = dialog.Find("Content");
                    Text statusText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    statusText.text = L.GetString("你被降职了");
                    Text jobText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    jobText.text = L.GetString("你的职位从")+ job.Name+ "降低到"+ lowerJob.Name;
                    Text moneyText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    // person.Money still holds the pre-demotion pay, because the assignment comes
                    // after this block.
                    moneyText.text = L.GetString("你的薪水从")+ person.Money+ "降低到"+ newSalary;
                    string r2 = Utility.Text.Format(L.GetString("我的职位从{0}降低到{1}"), job.Name, lowerJob.Name);
                    MonoSingleton<HistoryRecord>.Instance().Append(r2);
                    string r3 = Utility.Text.Format(L.GetString("我的薪水从{0}降低到{1}"), Utility.Text.FormatNumber(person.Money), Utility.Text.FormatNumber(newSalary));
                    MonoSingleton<HistoryRecord>.Instance().Append(r3);
                    // Income key swap for the player: the old company-plus-job entry is removed
                    // and the lower one added at the new salary.
                    Singleton<UserInfo>.Instance.RemoveIncome(Utility.Text.Format("{0}{1}", person.Company, job.Name));
                    Singleton<UserInfo>.Instance.AppendIncome(Utility.Text.Format("{0}{1}", person.Company, lowerJob.Name), newSalary);
                    Singleton<UserInfo>.Instance.Me.JobTime = 0;
                    MonoSingleton<Dialog>.Instance().AddLast(customBg,AnimType.Scale);
                }
                person.Job = lowerJob.InstanceID;
                person.Money = newSalary;
            }else DisMiss(person);
        }

        /// <summary>
        /// Removes the person's job when the job's dismiss conditions all pass. It does nothing for
        /// a person with no job, a Retirement status or a job with no dismiss conditions. The
        /// player receives a payment, a dialog and history, loses the income entry and company, and
        /// becomes Unemployed. Other persons get a history line. Both lose their job id at the end.
        /// </summary>
        public void DisMiss (Person person) {
            if (person.Job.HasValue && person.LifeStatus != LifeStatus.Retirement) {
                Job job=Singleton<Database>.Instance.GetDatabase<CompanyDatabase>()?.GetJob(person.Job);
                    if (job == null)
                        return;
                    if (job.DismissConditions == null || job.DismissConditions.Count == 0)
                        return;
                Condition condition = new Condition(person);
                    if (!condition.CheckConditions(job.DismissConditions))
                        return;
                if (person.IsMe()){
                    // The salary is read from the income dictionary, so an entry under
                    // company-plus-job must exist for the player.
                    int salary =Singleton<UserInfo>.Instance.m_IncomeDictionary[Utility.Text.Format("{0}{1}", Singleton<UserInfo>.Instance.Me.Company, job.Name)];
                    // Integer arithmetic divides first. A salary of 50,000 gives 4,166 a month,
                    // and with JobTime 3 the player receives 12,498.
                    Singleton<UserInfo>.Instance.UpdateMoney(salary/12*Singleton<UserInfo>.Instance.Me.JobTime);
                    GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("工作");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("辞退");
                    Transform content = dialog.Find("Content");
                    Text jobText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    jobText.text = Utility.Text.Format(L.GetString("你被{0}辞退了"), person.Company); ;
                    string r = Utility.Text.Format(L.GetString("我被{0}辞退了"), person.Company);
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                    // The status switch runs before the income entry is removed and the company
                    // cleared. SwitchLifeStatues does not read those fields.
                    SwitchLifeStatues ( LifeStatus.Unemployed);
                    Singleton<UserInfo>.Instance.RemoveIncome(Utility.Text.Format("{0}{1}", person.Company, job.Name));
                    // The company is set to an empty string here, while SureResignJob sets it to
                    // null.
                    Singleton<UserInfo>.Instance.Me.Company = string.Empty;
                    Singleton<UserInfo>.Instance.Me.JobTime = 0;
                    Singleton<UserInfo>.Instance.LastJobMoney = 0;
                }else {
                    string r = Utility.Text.Format(L.GetString("我的{0}{1}被{2}辞退了"), person.Appellation, person.Name, person.Company);
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                }
                // The job id is cleared for both the player and others, so a later DisMiss on the
                // same person fails the HasValue check.
                person.Job = null;
            }
        }

        /// <summary>
        /// Builds the army dialog from the player's military and rank ids and returns silently if
        /// the rank cannot be resolved. Every opening also sets Me.Money to the rank's salary. The
        /// desertion option appears only while militarytime is below 3.
        /// </summary>
        public void ShowMilitaryPanel () {
                // The ?. guards only the database lookup. GetMilitary's result is used directly to
                // fetch the rank.
                MilitaryRank militaryRank=Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(Singleton<UserInfo>.Instance.Me.Military).GetMilitaryRank(Singleton<UserInfo>.Instance.Me.MilitaryRank);
                if (militaryRank == null)   return;
                GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                Transform dialog = customBg.transform.Find("Dialog");
                dialog.Find("Header").GetComponent<Text>().text = L.GetString("军队");
                dialog.Find("Title").GetComponent<Text>().text = militaryRank.Name;
                string militaryname=Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(Singleton<UserInfo>.Instance.Me.Military).Name;
                Transform content = dialog.Find("Content");
                Text jobText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                jobText.text = L.GetString("军衔：")+militaryRank.Name;
                Text companyText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                companyText.text = L.GetString("军队：")+militaryname;
                Text YearText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                // JobTime serves as years of service while in the army. AskRaiseMilitaryRank and
                // SureResignMilitary read it the same way.
                YearText.text = L.GetString("军龄：")+Singleton<UserInfo>.Instance.Me.JobTime+"年";
                Text SalaryText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                SalaryText.text = L.GetString("薪水：¥")+Utility.Text.FormatNumber(militaryRank.Salary);
                Singleton<UserInfo>.Instance.Me.Money = militaryRank.Salary;
                Transform OptionContainer = dialog.Find("OptionContainer");
                Button Option1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
                Option1.transform.Find("Text").GetComponent<Text>().text = L.GetString("退伍");
                Option1.GetComponent<Button>().onClick.AddListener(()=>{
                    Destroy (customBg);
                    // The army and rank names are taken when the dialog is built. ResignMilitary
                    // carries them along, but SureResignMilitary rebuilds its income key from the
                    // database and does not use them.
                    ResignMilitary(militaryname, militaryRank.Name);
                });
                // With militarytime at 3 or more the desertion button is not created, so only
                // discharge and staying are offered.
                if (Singleton<UserInfo>.Instance.militarytime < 3){
                Button Option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
                Option2.transform.Find("Text").GetComponent<Text>().text = L.GetString("逃役");
                Option2.GetComponent<Button>().onClick.AddListener(()=>{
                    Destroy(customBg);
                    // SureLeaveMilitary builds its income key from these captured names.
                    LeaveMilitary(militaryname, militaryRank.Name);
                });
                }
                Button Option3 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
                Option3.transform.Find("Text").GetComponent<Text>().text = L.GetString("继续服役");
                Option3.GetComponent<Button>().onClick.AddListener(()=>{
                    Destroy (customBg);
                });
                MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }

        /// <summary>
        /// Moves the person up one rank when the next rank exists, JobTime is strictly greater than
        /// that rank's Years, and its single condition passes. With Years = 2, JobTime 3 qualifies
        /// but 2 does not. The player gets dialogs, history and an income key swap. Other persons
        /// get the new rank id, Money and a history line.
        /// </summary>
        public void AskRaiseMilitaryRank (Person person) {
                Military military=Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(person.Military);
                MilitaryRank militaryRank=Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(person.Military)?.GetMilitaryRank(person.MilitaryRank);
                MilitaryRank nextMilitaryRank = null;
                if (military != null && militaryRank != null)
                {
                    // Ranks are stored from lowest to highest, so the next rank is at index + 1.
                    // At the highest rank there is no next one and nothing happens.
                    int currentMilitaryRankIndex = military.MilitaryRanks.IndexOf(militaryRank);
                    if (currentMilitaryRankIndex < military.MilitaryRanks.Count - 1)
                    {
                        nextMilitaryRank = military.MilitaryRanks[currentMilitaryRankIndex + 1];
                    }
                    else
                    {
                        nextMilitaryRank = null;
                    }
                }
                if (nextMilitaryRank != null)
                {
                    var condition = new Condition(person);
                    // This uses CheckCondition on one condition, while the job methods use
                    // CheckConditions on a list.
                    if (person.JobTime > nextMilitaryRank.Years && condition.CheckCondition(nextMilitaryRank.Condition))
                    {
                        int newSalary = nextMilitaryRank.Salary;
                        if (person.IsMe())
                        {
                            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                            Transform dialog = customBg.transform.Find("Dialog");
                            dialog.Find("Header").GetComponent<Text>().text = L.GetString("军队");
                            dialog.Find("Title").GetComponent<Text>().text = L.GetString("升衔");
                            
                            Transform content = dialog.Find("Content");


                            // The displayed old salary is the current rank's fixed Salary, not the
                            // player's Money.
                            int originSalary = militaryRank.Salary;
                            Text rankText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                            rankText.text = Utility.Text.Format(L.GetString("你的军衔从{0}升到{1}"), militaryRank.Name, nextMilitaryRank.Name);
                            Text moneyText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                            moneyText.text = Utility.Text.Format(L.GetString("你的薪水从{0}上升到{1}"), Utility.Text.FormatNumber(originSalary), Utility.Text.FormatNumber(newSalary));
                            string r2 = Utility.Text.Format(L.GetString("我的军衔从{0}上升到{1}"), militaryRank.Name, nextMilitaryRank.Name);
                            MonoSingleton<HistoryRecord>.Instance().Append(r2);
                            string r3 = Utility.Text.Format(L.GetString("我的薪水从{0}上升到{1}"), Utility.Text.FormatNumber(originSalary), Utility.Text.FormatNumber(newSalary));
                            MonoSingleton<HistoryRecord>.Instance().Append(r3);
                            Singleton<UserInfo>.Instance.Me.JobTime = 0;
                            // The old key is removed using the current rank's name before
                            // MilitaryRank is changed, then the new key is added.
                            Singleton<UserInfo>.Instance.RemoveIncome(Utility.Text.Format("{0}{1}", military.Name, militaryRank.Name));
                            Singleton<UserInfo>.Instance.Me.MilitaryRank = nextMilitaryRank.InstanceID;
                            Singleton<UserInfo>.Instance.AppendIncome(Utility.Text.Format("{0}{1}", military.Name, nextMilitaryRank.Name), newSalary);
                            MonoSingleton<Dialog>.Instance().AddLast(customBg,AnimType.Scale);
                        } else {
                            person.MilitaryRank = nextMilitaryRank.InstanceID;
                            person.Money = newSalary;
                            MonoSingleton<HistoryRecord>.Instance().Append(Utility.Text.Format(L.GetString("我的{0}{1}军衔从{2}晋升至{3}"), person.Appellation, person.Name,militaryRank.Name,nextMilitaryRank.Name));
                        }
                    }
                }
        }

        /// <summary>
        /// Shows the discharge confirmation. On confirm it destroys itself and calls
        /// SureResignMilitary with the names it was given. On cancel it only destroys itself.
        /// </summary>
        public void ResignMilitary (string companyname, string jobname) {
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("军队");
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("退役");
            Transform content = dialog.Find("Content");
            Text jobText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            jobText.text = L.GetString("是否确定真的要退役");
            Transform OptionContainer = dialog.Find("OptionContainer");
            Button Option1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
            Option1.transform.Find("Text").GetComponent<Text>().text = L.GetString("确定");
            Option1.GetComponent<Button>().onClick.AddListener(()=>{
                Destroy (customBg);
                SureResignMilitary(companyname, jobname);
            });
            Button Option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
            Option2.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            Option2.GetComponent<Button>().onClick.AddListener(()=>{
                Destroy (customBg);
            });
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }
        /// <summary>
        /// Discharge needs JobTime greater than 1, so at least 2 years at the current rank. Shorter
        /// service gets a failure dialog and a history line, and nothing changes. On success the
        /// income entry is removed, JobTime and militarytime are reset, military and rank are
        /// cleared, and the player becomes Unemployed.
        /// </summary>
        public void SureResignMilitary (string companyname, string jobname) {
                if (Singleton<UserInfo>.Instance.Me.JobTime > 1){
                    // The key is built from the current military and rank names, so this removal
                    // must come before MilitaryRank is cleared on the next line.
                    Singleton<UserInfo>.Instance.RemoveIncome(Utility.Text.Format("{0}{1}", Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(Singleton<UserInfo>.Instance.Me.Military).Name, Singleton<Database>.Instance.GetDatabase<MilitaryDatabase>()?.GetMilitary(Singleton<UserInfo>.Instance.Me.Military).GetMilitaryRank(Singleton<UserInfo>.Instance.Me.MilitaryRank).Name));
                    Singleton<UserInfo>.Instance.Me.MilitaryRank = null;
                    GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("军队");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("退役");
                    Transform content = dialog.Find("Content");
                    Singleton<UserInfo>.Instance.Me.JobTime = 0;
                    Text statusText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    statusText.text = L.GetString("你退役了");
                    string r = L.GetString("我退役了");
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                    // The status switch happens before Military is cleared. SwitchLifeStatues does
                    // not read the military fields.
                    SwitchLifeStatues(LifeStatus.Unemployed);
                    Singleton<UserInfo>.Instance.Me.Military = null;
                    Singleton<UserInfo>.Instance.Me.MilitaryRank = null;
                    Singleton<UserInfo>.Instance.militarytime = 0;
                }else {
                    GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("军队");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("退役");
                    Transform content = dialog.Find("Content");
                    Text statusText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    statusText.text = L.GetString("服役年限不够，申请退役失败");
                    string r = L.GetString("我申请退役失败了");
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                }
        }

        /// <summary>
        /// Shows the desertion confirmation. It has the same layout as ResignMilitary, but
        /// confirming leads to SureLeaveMilitary.
        /// </summary>
        public void LeaveMilitary (string companyname, string jobname) {
            GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialog, MonoSingleton<GameCanvas>.Instance().DialogContainer);
            Transform dialog = customBg.transform.Find("Dialog");
            dialog.Find("Header").GetComponent<Text>().text = L.GetString("军队");
            dialog.Find("Title").GetComponent<Text>().text = L.GetString("逃役");
            Transform content = dialog.Find("Content");
            Text jobText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
            jobText.text = L.GetString("是否确定真的要逃役");
            Transform OptionContainer = dialog.Find("OptionContainer");
            Button Option1 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
            Option1.transform.Find("Text").GetComponent<Text>().text = L.GetString("确定");
            Option1.GetComponent<Button>().onClick.AddListener(()=>{
                Destroy (customBg);
                SureLeaveMilitary(companyname, jobname);
            });
            Button Option2 = Instantiate(MonoSingleton<GameCanvas>.Instance().Option, OptionContainer);
            Option2.transform.Find("Text").GetComponent<Text>().text = L.GetString("我再想想");
            Option2.GetComponent<Button>().onClick.AddListener(()=>{
                Destroy (customBg);
            });
            MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
        }
        /// <summary>
        /// Resolves a desertion attempt. militarytime is reset first, whatever the outcome.
        /// Random.Range(0, 100) returns 0 to 99, so only values 0 to 9 succeed, a 10% chance.
        /// Success clears the military fields and makes the player Unemployed. Failure sends the
        /// player to prison.
        /// </summary>
        public void SureLeaveMilitary (string companyname, string jobname) {
                Singleton<UserInfo>.Instance.militarytime = 0;
                if (Random.Range(0,100) < 10){
                    Singleton<UserInfo>.Instance.isLeaveMilitarySuccess = true;
                    GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("军队");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("逃役");
                    Transform content = dialog.Find("Content");
                    Singleton<UserInfo>.Instance.Me.JobTime = 0;
                    Text statusText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    statusText.text = L.GetString("你逃役成功了");
                    string r = L.GetString("我逃役了");
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                    // The income key uses the names captured when the army dialog was built, which
                    // match the key written by AskRaiseMilitaryRank for the same rank.
                    Singleton<UserInfo>.Instance.RemoveIncome(Utility.Text.Format("{0}{1}", companyname, jobname));
                    Singleton<UserInfo>.Instance.Me.Military = null;
                    Singleton<UserInfo>.Instance.Me.MilitaryRank = null;
                    // Goes through the singleton accessor, not a direct call. It reaches this same
                    // Status instance only while that is the registered singleton.
                    MonoSingleton<Status>.Instance().SwitchLifeStatues ( LifeStatus.Unemployed);
                    Singleton<UserInfo>.Instance.LastJobMoney = 0;
                }else {
                    GameObject customBg = Instantiate(MonoSingleton<GameCanvas>.Instance().CustomDialogTapDestroy, MonoSingleton<GameCanvas>.Instance().DialogContainer);
                    Transform dialog = customBg.transform.Find("Dialog");
                    dialog.Find("Header").GetComponent<Text>().text = L.GetString("军队");
                    dialog.Find("Title").GetComponent<Text>().text = L.GetString("逃役");
                    Transform content = dialog.Find("Content");
                    Singleton<UserInfo>.Instance.Me.JobTime = 0;
                    Text statusText = Instantiate(MonoSingleton<GameCanvas>.Instance().Text, content);
                    statusText.text = L.GetString("逃役失败，被抓入狱");
                    string r = L.GetString("我逃役失败了，被抓入狱");
                    MonoSingleton<HistoryRecord>.Instance().Append(r);
                    Singleton<UserInfo>.Instance.LastJobMoney = 0;
                    MonoSingleton<Dialog>.Instance().AddLast(customBg, AnimType.Scale);
                    // On failure the military and rank fields stay set. EnterPrison is called with
                    // 3 and a reason string, after the failure dialog has been queued.
                    MonoSingleton<Prison>.Instance().EnterPrison(3, "逃役");
                }
                // Random.Range(30, 60) returns 30 to 59. That amount is taken off morality whether
                // the escape worked or not.
                Singleton<UserInfo>.Instance.UpdateMoral(-Random.Range(30,60));
        }
    }
}
