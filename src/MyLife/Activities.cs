/*
 * Drives the activities screen. It finds each activity button, with its label and icon, in the
 * scene hierarchy, then unlocks or greys each one according to the player's age. Awake wires up
 * the references once and starts every age-gated button locked. OnEnable runs on each showing: it
 * reads the current age from the UserInfo singleton, calls ChangeButtonEnabled, scrolls the list
 * back to its starting offset and sets the ligation caption from the player's state.
 * ChangeButtonEnabled always calls DisableAll first, so unlocking builds up tier by tier from a
 * fully locked state. Share sends a marketing picture to WeChat through the share manager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using JalneRen;

namespace MyLife
{
    /// <summary>
    /// A Panel subclass. The two public Transforms must be assigned in the Inspector before Awake
    /// runs, because Awake searches under them for the medical-care and entertainment buttons.
    /// </summary>
    public class Activities : Panel
    {
        /// <summary>
        /// Hidden from the Inspector because Awake fills it from the "Scroll View" child. OnEnable
        /// uses its content rect to reset the scroll position.
        /// </summary>
        [HideInInspector]
        public ScrollRect ActivitiesPanel;

        /// <summary>
        /// Parent under which Awake finds Plastic, Rehab, Sexuality and WitchDoctor. If it is left
        /// unassigned, Awake throws before any gating is set up.
        /// </summary>
        public Transform MedicalcarePanelTransform;
        /// <summary>
        /// Parent under which Awake finds Club, Lottery, Movie, Social and SuperBrain. These are
        /// not looked up under Content.
        /// </summary>
        public Transform EntertainmenTransform;

        /// <summary>
        /// Each gated activity is held as a Button, Image and Text trio. The Button's enabled flag
        /// blocks clicks, while the image material and text colour give the locked or unlocked
        /// look. DisableAll and ChangeButtonEnabled update all three together to keep them in step.
        /// </summary>
        private Button m_AlternativeButton;
        private Image m_AlternativeImage;
        private Text m_AlternativeText;
        private Button m_ClubButton;

        private Image m_ClubImage;
        private Text m_ClubText;
        /// <summary>
        /// The scroll view's Viewport/Content object. Most top-level activity buttons are looked up
        /// under it.
        /// </summary>
        private GameObject Content;
        /// <summary>
        /// Doctor panel with its own scroll view, which holds the AlternativeDoctor and Ligation
        /// buttons.
        /// </summary>
        private GameObject m_DoctorPanel;
        private Button m_ExerciseButton;
        private Image m_ExerciseImage;
        private Text m_ExerciseText;
        private Button m_LicenseButton;
        private Image m_LicenseImage;
        private Text m_LicenseText;
        private Button m_LotteryButton;
        private Image m_LotteryImage;
        private Text m_LotteryText;
        private Button m_LoveButton;
        private Image m_LoveImage;
        private Text m_LoveText;
        private Button m_MovieButton;
        private Image m_MovieImage;
        private Text m_MovieText;
        private Button m_PlasticButton;
        private Image m_PlasticImage;
        private Text m_PlasticText;
        private Button m_RehabButton;
        private Image m_RehabImage;
        private Text m_RehabText;
        private Button m_SexChangeButton;
        private Image m_SexChangeImage;
        private Text m_SexChangeText;
        private Button m_LigationButton;
        private Image m_LigationImage;
        private Text m_LigationText;
        private Button m_SocialButton;
        private Image m_SocialImage;
        private Text m_SocialText;
        private Button m_VacationButton;
        private Image m_VacationImage;
        private Text m_VacationText;
        private Button m_WitchButton;
        private Image m_WitchImage;
        private Text m_WitchText;
        private Button m_SuperBrainButton;
        private Image m_SuperBrainImage;
        private Text m_SuperBrainText;

        /// <summary>
        /// Looked up in Awake, but neither DisableAll nor ChangeButtonEnabled changes them, so they
        /// keep whatever state the scene gives them.
        /// </summary>
        private Button m_MedicalCareButton;
        private Image m_MedicalCareImage;
        private Text m_MedicalCareText;


        /// <summary>
        /// Inspector-assigned label whose text OnEnable switches by the player's ligation flag. It
        /// is a separate field from m_LigationText, which only has its colour set by the gating
        /// code.
        /// </summary>
        public Text LigationText;


        private Button m_EntertainmentButton;
        private Image m_EntertainmentImage;
        private Text m_EntertainmentText;

        private Button m_LiberayButton;
        private Image m_LiberayImage;
        private Text m_LiberayText;

        /// <summary>
        /// Resolves every reference by hierarchy path. Transform.Find returns null for a missing or
        /// renamed child, and the chained GetComponent then throws, so the child names here must
        /// match the scene exactly.
        /// </summary>
        private void Awake()
        {
            // Runs the Panel base setup before this panel's own lookups.
            base.Awake();

            // "Scroll View" must be a direct child of this panel. Its ScrollRect is the root for
            // finding Content.
            ActivitiesPanel = transform.Find("Scroll View").GetComponent<ScrollRect>();

            m_DoctorPanel = transform.Find("DoctorPanel").gameObject;

            Content = ActivitiesPanel.gameObject.transform.Find("Viewport/Content").gameObject;

            m_MedicalCareButton = Content.transform.Find("Medicalcare").GetComponent<Button>();
            m_MedicalCareText = m_MedicalCareButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_MedicalCareImage = m_MedicalCareButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_EntertainmentButton = Content.transform.Find("Entertainment").GetComponent<Button>();
            m_EntertainmentText = m_EntertainmentButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_EntertainmentImage = m_EntertainmentButton.gameObject.transform.Find("Image").GetComponent<Image>();

            // The Library entry is laid out differently: its Text sits under Library_Button, but
            // its Image is the sibling Library_Image. So all three parts are found from Content by
            // full path rather than from the button.
            m_LiberayButton = Content.transform.Find("Library/Library_Button").GetComponent<Button>();
            m_LiberayText = Content.gameObject.transform.Find("Library/Library_Button/Text").GetComponent<Text>();
            m_LiberayImage = Content.gameObject.transform.Find("Library/Library_Image").GetComponent<Image>();

            // Entertainment children are found under the Inspector-assigned EntertainmenTransform,
            // so that field must be set before this line runs.
            m_ClubButton = EntertainmenTransform.transform.Find("Club").GetComponent<Button>();
            m_ClubText = m_ClubButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_ClubImage = m_ClubButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_LicenseButton = Content.transform.Find("DrivingLicense").GetComponent<Button>();
            m_LicenseText = m_LicenseButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_LicenseImage = m_LicenseButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_LotteryButton = EntertainmenTransform.transform.Find("Lottery").GetComponent<Button>();
            m_LotteryText = m_LotteryButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_LotteryImage = m_LotteryButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_LoveButton = Content.transform.Find("Love").GetComponent<Button>();
            m_LoveText = m_LoveButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_LoveImage = m_LoveButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_ExerciseButton = Content.transform.Find("Exercise").GetComponent<Button>();
            m_ExerciseText = m_ExerciseButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_ExerciseImage = m_ExerciseButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_MovieButton = EntertainmenTransform.transform.Find("Movie").GetComponent<Button>();
            m_MovieText = m_MovieButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_MovieImage = m_MovieButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_PlasticButton = MedicalcarePanelTransform.transform.Find("Plastic").GetComponent<Button>();
            m_PlasticText = m_PlasticButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_PlasticImage = m_PlasticButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_RehabButton = MedicalcarePanelTransform.transform.Find("Rehab").GetComponent<Button>();
            m_RehabText = m_RehabButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_RehabImage = m_RehabButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_SexChangeButton = MedicalcarePanelTransform.transform.Find("Sexuality").GetComponent<Button>();
            m_SexChangeText = m_SexChangeButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_SexChangeImage = m_SexChangeButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_SocialButton = EntertainmenTransform.transform.Find("Social").GetComponent<Button>();
            m_SocialText = m_SocialButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_SocialImage = m_SocialButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_VacationButton = Content.transform.Find("Vacation").GetComponent<Button>();
            m_VacationText = m_VacationButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_VacationImage = m_VacationButton.gameObject.transform.Find("Image").GetComponent<Image>();

            // The alternative doctor and ligation buttons live inside the doctor panel's own
            // scroll view, reached by its full Viewport/Content path.
            m_AlternativeButton = m_DoctorPanel.transform.Find("Scroll View/Viewport/Content/AlternativeDoctor").GetComponent<Button>();
            m_AlternativeText = m_AlternativeButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_AlternativeImage = m_AlternativeButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_WitchButton = MedicalcarePanelTransform.transform.Find("WitchDoctor").GetComponent<Button>();
            m_WitchText = m_WitchButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_WitchImage = m_WitchButton.gameObject.transform.Find("Image").GetComponent<Image>();


            m_SuperBrainButton = EntertainmenTransform.transform.Find("SuperBrain").GetComponent<Button>();
            m_SuperBrainText = m_SuperBrainButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_SuperBrainImage = m_SuperBrainButton.gameObject.transform.Find("Image").GetComponent<Image>();

            m_LigationButton = m_DoctorPanel.transform.Find("Scroll View/Viewport/Content/Ligation").GetComponent<Button>();
            m_LigationText = m_LigationButton.gameObject.transform.Find("Text").GetComponent<Text>();
            m_LigationImage = m_LigationButton.gameObject.transform.Find("Image").GetComponent<Image>();

            // Starts every gated button locked. Nothing unlocks until OnEnable passes the player's
            // age to ChangeButtonEnabled.
            DisableAll();

            // On the Oppo and Vivo market builds, the social entry is hidden outright with
            // SetActive(false). The age logic still toggles its Button and graphics later, but the
            // object stays inactive.
            if (AppConfigure.Platform == MarketsPlatform.Oppo || AppConfigure.Platform == MarketsPlatform.Vivo)
            {
                if (m_SocialButton != null)
                {
                    m_SocialButton.gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Runs each time the panel becomes active, so the buttons reflect the player's age at that
        /// moment, not the age when Awake ran.
        /// </summary>
        public void OnEnable()
        {
            // Age comes from the UserInfo singleton's current player record, Me.
            ChangeButtonEnabled(Singleton<UserInfo>.Instance.Me.Age);

            // anchoredPosition3D returns a struct copy, so the changed y only takes effect once
            // written back. Setting it to 0 returns the list to its starting offset on every
            // showing instead of where the player left it.
            var pos = ActivitiesPanel.content.anchoredPosition3D;
            pos.y = 0;
            ActivitiesPanel.content.anchoredPosition3D = pos;

            // Shows the undo-ligation caption when the player's ligation flag is set, and the
            // plain ligation caption otherwise.
            if (Singleton<UserInfo>.Instance.isActionLigation)
            {
                LigationText.text = "解除结扎";
            }
            else
            {
                LigationText.text = "结扎";
            }
        }

        /// <summary>
        /// Unlocks buttons in nested age tiers after locking everything. Age 10 and over gets
        /// Exercise, Movie, Sexuality and SuperBrain. Over 13 adds Love, Library and Social. Over
        /// 17 adds Club, Lottery, Plastic, Rehab, Vacation, AlternativeDoctor, WitchDoctor,
        /// Ligation and, up to 60, the driving licence. For age 14: 14 &gt;= 10 and 14 &gt; 13 pass
        /// but 14 &gt; 17 fails, so seven buttons unlock. Under 10, nothing unlocks.
        /// </summary>
        public void ChangeButtonEnabled(int age)
        {
            // Resetting first means that calling this with a lower age than before re-locks
            // buttons instead of leaving them on.
            DisableAll();
            if (age >= 10)
            {
                m_ExerciseButton.enabled = true;
                // Unlocked look: dark label colour (59, 78, 97) and the image's default material
                // in place of the grey one set by DisableAll.
                m_ExerciseText.color = new Color32(59, 78, 97, 255);
                m_ExerciseImage.material = m_ExerciseImage.defaultMaterial;

                m_MovieButton.enabled = true;
                m_MovieText.color = new Color32(59, 78, 97, 255);
                m_MovieImage.material = m_MovieImage.defaultMaterial;

                m_SexChangeButton.enabled = true;
                m_SexChangeText.color = new Color32(59, 78, 97, 255);
                m_SexChangeImage.material = m_SexChangeImage.defaultMaterial;

                m_SuperBrainButton.enabled = true;
                m_SuperBrainText.color = new Color32(59, 78, 97, 255);
                m_SuperBrainImage.material = m_SuperBrainImage.defaultMaterial;
                if (age > 13)
                {
                    m_LoveButton.enabled = true;
                    m_LoveText.color = new Color32(59, 78, 97, 255);
                    m_LoveImage.material = m_LoveImage.defaultMaterial;

                    m_LiberayButton.enabled = true;
                    m_LiberayText.color = new Color32(59, 78, 97, 255);
                    m_LiberayImage.material = m_LiberayImage.defaultMaterial;

                    m_SocialButton.enabled = true;
                    m_SocialText.color = new Color32(59, 78, 97, 255);
                    m_SocialImage.material = m_SocialImage.defaultMaterial;
                    // Any age over 17 also passes the over-15 check, so only the inner test
                    // decides this tier. Ages 16 and 17 therefore stay at the previous tier.
                    if (age > 15)
                        if (age > 17)
                        {

                            m_ClubButton.enabled = true;
                            m_ClubText.color = new Color32(59, 78, 97, 255);
                            m_ClubImage.material = m_ClubImage.defaultMaterial;

                            m_LotteryButton.enabled = true;
                            m_LotteryText.color = new Color32(59, 78, 97, 255);
                            m_LotteryImage.material = m_LotteryImage.defaultMaterial;

                            m_PlasticButton.enabled = true;
                            m_PlasticText.color = new Color32(59, 78, 97, 255);
                            m_PlasticImage.material = m_PlasticImage.defaultMaterial;

                            m_RehabButton.enabled = true;
                            m_RehabImage.material = m_RehabImage.defaultMaterial;
                            m_RehabText.color = new Color32(59, 78, 97, 255);


                            m_VacationButton.enabled = true;
                            m_VacationText.color = new Color32(59, 78, 97, 255);
                            m_VacationImage.material = m_VacationImage.defaultMaterial;


                            m_AlternativeButton.enabled = true;
                            m_AlternativeText.color = new Color32(59, 78, 97, 255);
                            m_AlternativeImage.material = m_AlternativeImage.defaultMaterial;

                            m_WitchButton.enabled = true;
                            m_WitchText.color = new Color32(59, 78, 97, 255);
                            m_WitchImage.material = m_WitchImage.defaultMaterial;

                            m_LigationButton.enabled = true;
                            m_LigationText.color = new Color32(59, 78, 97, 255);
                            m_LigationImage.material = m_LigationImage.defaultMaterial;

                            // The driving licence is the only entry with an upper bound. At age 61
                            // it stays locked and grey while the rest of the adult tier opens; at
                            // exactly 60 it unlocks.
                            if (age > 60)
                            {
                                m_LicenseButton.enabled = false;
                                m_LicenseImage.material = GameCanvas.Instance().Gray;
                                m_LicenseText.color = new Color32(170, 170, 170, 255);
                            }
                            else
                            {
                                m_LicenseButton.enabled = true;
                                m_LicenseImage.material = m_LicenseImage.defaultMaterial;
                                m_LicenseText.color = new Color32(59, 78, 97, 255);
                            }


                        }
                }
            }
        }

        /// <summary>
        /// Puts all sixteen gated buttons into the locked state. The Button component is disabled
        /// so clicks are ignored, the label turns grey (170, 170, 170) and the image switches to
        /// GameCanvas's Gray material. Called from Awake before any unlocking and at the start of
        /// every ChangeButtonEnabled call. Any new gated button must be added both here and to its
        /// tier in ChangeButtonEnabled.
        /// </summary>
        public void DisableAll()
        {
            m_ClubButton.enabled = false;
            m_ClubText.color = new Color32(170, 170, 170, 255);
            m_ClubImage.material = GameCanvas.Instance().Gray;

            m_LicenseButton.enabled = false;
            m_LicenseImage.material = GameCanvas.Instance().Gray;
            m_LicenseText.color = new Color32(170, 170, 170, 255);

            m_LotteryButton.enabled = false;
            m_LotteryText.color = new Color32(170, 170, 170, 255);
            m_LotteryImage.material = GameCanvas.Instance().Gray;

            m_LoveButton.enabled = false;
            m_LoveText.color = new Color32(170, 170, 170, 255);
            m_LoveImage.material = GameCanvas.Instance().Gray;

            m_ExerciseButton.enabled = false;
            m_ExerciseText.color = new Color32(170, 170, 170, 255);
            m_ExerciseImage.material = GameCanvas.Instance().Gray;

            m_MovieButton.enabled = false;
            m_MovieText.color = new Color32(170, 170, 170, 255);
            m_MovieImage.material = GameCanvas.Instance().Gray;

            m_PlasticButton.enabled = false;
            m_PlasticText.color = new Color32(170, 170, 170, 255);
            m_PlasticImage.material = GameCanvas.Instance().Gray;

            m_RehabButton.enabled = false;
            m_RehabText.color = new Color32(170, 170, 170, 255);
            m_RehabImage.material = GameCanvas.Instance().Gray;

            m_SexChangeButton.enabled = false;
            m_SexChangeText.color = new Color32(170, 170, 170, 255);
            m_SexChangeImage.material = GameCanvas.Instance().Gray;

            m_SocialButton.enabled = false;
            m_SocialText.color = new Color32(170, 170, 170, 255);
            m_SocialImage.material = GameCanvas.Instance().Gray;

            m_VacationButton.enabled = false;
            m_VacationText.color = new Color32(170, 170, 170, 255);
            m_VacationImage.material = GameCanvas.Instance().Gray;

            m_AlternativeButton.enabled = false;
            m_AlternativeText.color = new Color32(170, 170, 170, 255);
            m_AlternativeImage.material = GameCanvas.Instance().Gray;

            m_WitchButton.enabled = false;
            m_WitchText.color = new Color32(170, 170, 170, 255);
            m_WitchImage.material = GameCanvas.Instance().Gray;

            m_SuperBrainButton.enabled = false;
            m_SuperBrainText.color = new Color32(170, 170, 170, 255);
            m_SuperBrainImage.material = GameCanvas.Instance().Gray;



            // The library is locked by the same three steps, even though its image is not a child
            // of its button.
            m_LiberayButton.enabled = false;
            m_LiberayText.color = new Color32(170, 170, 170, 255);
            m_LiberayImage.material = GameCanvas.Instance().Gray;


            // Ligation is locked here as well, matching its adult-only unlock in
            // ChangeButtonEnabled.
            m_LigationButton.enabled = false;
            m_LigationText.color = new Color32(170, 170, 170, 255);
            m_LigationImage.material = GameCanvas.Instance().Gray;
        }

        /// <summary>
        /// Asks the ShareManager singleton to share the marketing picture, targeting WeChat.
        /// </summary>
        public void Share()
        {
            // Inside this class the bare name Share in an expression would bind to this method. So
            // global:: is used to reach the Share namespace or type that holds Platform.
            Singleton<Share.ShareManager>.Instance.ShareMarketingPic(global::Share.Platform.WEIXIN);
        }
    }
}
