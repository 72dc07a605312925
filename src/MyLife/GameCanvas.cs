using System.Collections;
using System.IO;
using LitJson;
using MyLife.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    /// <summary>
    /// The main screen: the prefabs every dialog is built from, the menu objects, the stat bars,
    /// the start of a life, the yearly age button and the save.
    /// </summary>
    public class GameCanvas : MonoSingleton<GameCanvas>
    {
        private const string UserInfoFile = "UserInfo.json";
        private const string PersonCollectionFile = "PersonCollection.json";

        public GameObject CustomDialog;
        public GameObject CustomDialogTapDestroy;
        public GameObject CustomDialogNoDestroy;
        public Text Text;
        public Button Option;
        public Image Image;
        public InputField InputField;
        public GameObject EasySlider;
        public Dropdown Dropdown;
        public Transform DialogContainer;
        public Material Gray;

        public GameObject StatusGameObject;
        public GameObject PrisonGameObject;
        public GameObject AssetsGameObject;
        public GameObject RelationshipsGameObject;
        public GameObject ActivitiesGameObject;
        public GameObject AgeGameObject;
        public GameObject NewlifeGameObject;
        public GameObject DeadGameObject;
        public GameObject BlinkCanvas;

        public Image m_HaIcon;
        public Image m_HeIcon;
        public Image m_LoIcon;
        public Image m_IqIcon;
        public Image m_EqIcon;
        public Image m_MoIcon;

        [SerializeField]
        private Image m_HaFill;
        [SerializeField]
        private Image m_HeFill;
        [SerializeField]
        private Image m_LoFill;
        [SerializeField]
        private Image m_IqFill;
        [SerializeField]
        private Image m_EqFill;
        [SerializeField]
        private Image m_MoFill;

        public Activities Activities;
        public LovePanel LovePanel;
        public RelationshipPanel RelationshipPanel;
        public DeathPanel DeathPanel;
        public DrivingLicensePanel DrivinglicensePanel;
        public Transform ProfilePanel;
        public Occupation MyOccupation;
        public RectTransform AdvertisementRectTransform;

        private void Start()
        {
            AppConfigure.Init();
            Singleton<Advertisement>.Instance.Init();
            StartCoroutine(StartLife());
        }

        /// <summary>
        /// Waits one frame so that every other object's Start has found its UI first.
        /// </summary>
        private IEnumerator StartLife()
        {
            yield return null;
            UserInfo userInfo = Singleton<UserInfo>.Instance;
            if (File.Exists(SavePath(UserInfoFile)) && File.Exists(SavePath(PersonCollectionFile)))
            {
                PersonCollection.Load(JsonMapper.ToObject(File.ReadAllText(SavePath(PersonCollectionFile)), typeof(PersonCollection)) as PersonCollection);
                UserInfo.Load(JsonMapper.ToObject(File.ReadAllText(SavePath(UserInfoFile)), typeof(UserInfo)) as UserInfo);
                userInfo = Singleton<UserInfo>.Instance;
                EventTimeline.Instance().SetMe(userInfo.Me);
                HistoryRecord.Instance().ClearAllRecord();
                foreach (string record in userInfo.Records)
                {
                    HistoryRecord.Instance().Show(record);
                }
            }
            else
            {
                userInfo.NewLife();
                BlinkCanvas.SetActive(true);
            }
            userInfo.UpdateAllProperty();
        }

        /// <summary>
        /// The age button: a new year begins.
        /// </summary>
        public void NextYear()
        {
            UserInfo userInfo = Singleton<UserInfo>.Instance;
            userInfo.YearData.Reset(userInfo.Me);
            userInfo.isStardhard = false;
            AudioManager.Instance().PlayUISound(AudioEnum.下一年);
            HistoryRecord.Instance().AppendTitle(Utility.Text.Format("年龄：{0}岁".L(), userInfo.Me.Age + 1));
            userInfo.UpdateAge(1);
            UpdateHappinessUI();
            UpdateHealthUI();
            UpdateIQUI();
            UpdateLooksUI();
            UpdateEQUI();
            UpdateMoralUI();
        }

        public void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SavePath(UserInfoFile), JsonMapper.ToJson(Singleton<UserInfo>.Instance));
            File.WriteAllText(SavePath(PersonCollectionFile), JsonMapper.ToJson(Singleton<PersonCollection>.Instance));
        }

        private static string SavePath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }

        /// <summary>
        /// Called each year at university; the course ends when its years are done.
        /// </summary>
        public void Graduate()
        {
            UserInfo userInfo = Singleton<UserInfo>.Instance;
            University university = Singleton<Database>.Instance.GetDatabase<UniversityDatabase>()?.GetUniversity(userInfo.Me.University);
            userInfo.AlreadyUniversityyear++;
            if (university == null || userInfo.AlreadyUniversityyear < university.Years)
            {
                return;
            }
            HistoryRecord.Instance().Append("我从{0}毕业了".L(), university.Name);
            userInfo.isGraduate = true;
            userInfo.Me.Major.Add(userInfo.Majorname);
            userInfo.isStartUniversity = false;
            Status.Instance().SwitchLifeStatues(LifeStatus.Unemployed);
            PlayerInfo.Instance().Education.gameObject.SetActive(true);
            PlayerInfo.Instance().Education.text = "教育水平：".L() + university.Name;
        }

        public void ShowEducationPanel()
        {
            MyOccupation.gameObject.SetActive(true);
            MyOccupation.ShowPanel();
            MyOccupation.EducationPanel.ShowPanel();
        }

        public void DeadImage()
        {
            m_HaIcon.material = Gray;
            m_HeIcon.material = Gray;
            m_LoIcon.material = Gray;
            m_IqIcon.material = Gray;
            m_EqIcon.material = Gray;
            m_MoIcon.material = Gray;
        }

        public void UpdateHappinessUI()
        {
            m_HaFill.fillAmount = Singleton<UserInfo>.Instance.Me.Happiness / 100f;
        }

        public void UpdateHealthUI()
        {
            m_HeFill.fillAmount = Singleton<UserInfo>.Instance.Me.Health / 100f;
        }

        public void UpdateIQUI()
        {
            m_IqFill.fillAmount = Singleton<UserInfo>.Instance.Me.Iq / 100f;
        }

        public void UpdateLooksUI()
        {
            m_LoFill.fillAmount = Singleton<UserInfo>.Instance.Me.Looks / 100f;
        }

        public void UpdateEQUI()
        {
            m_EqFill.fillAmount = Singleton<UserInfo>.Instance.Me.Eq / 100f;
        }

        public void UpdateMoralUI()
        {
            m_MoFill.fillAmount = Singleton<UserInfo>.Instance.Me.Moral / 100f;
        }
    }
}
