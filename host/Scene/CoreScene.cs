/*
 * Builds the fixed core of the Game canvas in two passes, called by GameScene around the other
 * parts: Build adds the main-screen nodes and managers, and BuildOverlay adds the dialog
 * container, templates, blink and loading cover. Build writes the buttons it creates into
 * GameCanvas fields; BuildManagers then attaches listeners to those fields, so BuildFunction must
 * run before it. Link runs last, once every part exists. It resolves panels built elsewhere, binds
 * the main-screen buttons to them and moves the overlay nodes to the end of the sibling order.
 * PersistentClick and BlinkClipEnd supply, at run time, the click and animation hooks these scene
 * objects use.
 */
using MyLife;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;
using static Host.SceneParts;

namespace Host
{
    // The core of the Game scene: the main screen, the status/occupation/prison/exam objects, the profile panel,
    // the dialog prefabs and container, sound, blink and loading.
    public static class CoreScene
    {
        /// <summary>
        /// The three arrays are read with the same index and must stay the same length. Index 0
        /// gives node "Happiness", label 心情 and field prefix "Ha".
        /// </summary>
        private static readonly string[] StatNames = { "Happiness", "Health", "IQ", "Looks", "EQ", "Moral" };
        private static readonly string[] StatLabels = { "心情", "健康", "智商", "魅力", "情商", "道德" };
        private static readonly string[] StatFields = { "Ha", "He", "Iq", "Lo", "Eq", "Mo" };

        public static void Build(Transform canvas)
        {
            // GameScene has already added GameCanvas to this root, so the lookup finds it.
            GameCanvas gameCanvas = canvas.GetComponent<GameCanvas>();
            BuildPlayerInfo(canvas);
            BuildProperty(canvas, gameCanvas);
            GameObject history = Node("History", canvas);
            Set(Add<HistoryRecord>(history), "HistoryText", Label("Text", history.transform));
            BuildFunction(canvas, gameCanvas);
            // Assigned here because the Avatar button's listener reads ProfilePanel from
            // GameCanvas when clicked.
            gameCanvas.ProfilePanel = BuildProfilePanel(canvas);
            BuildManagers(canvas, gameCanvas);
        }

        // Parts that sit above every panel: the dialogs, the blink, the loading cover, the banner area.
        public static void BuildOverlay(Transform canvas)
        {
            GameCanvas gameCanvas = canvas.GetComponent<GameCanvas>();
            GameObject dialogs = Node("DialogContainer", canvas);
            Add<Dialog>(dialogs);
            // GameCanvas keeps the container's transform, and the Dialog component sits on the
            // same node.
            gameCanvas.DialogContainer = dialogs.transform;
            BuildPrefabs(canvas, gameCanvas);

            // BlinkClipEnd is added beside Blink because it reads that component's BlinkAnimator
            // each frame.
            var blink = Panel<Blink>("BlinkCanvas", canvas);
            blink.BlinkAnimator = Add<Animator>(blink.gameObject);
            blink.DepthOfFieldMaterial = new Material(Shader.Find("UI/Default"));
            Add<BlinkClipEnd>(blink.gameObject);
            gameCanvas.BlinkCanvas = blink.gameObject;

            var loading = Panel<LoadingPanel>("LoadingPanel", canvas, true);
            Label("Text", loading.transform, "加载中...");
            gameCanvas.AdvertisementRectTransform = Node("Advertisement", canvas).GetComponent<RectTransform>();
        }

        /// <summary>
        /// Runs after every part's Build. Passing true to GetComponentInChildren also searches
        /// inactive objects, so hidden panels are found.
        /// </summary>
        public static void Link(Transform canvas)
        {
            GameCanvas gameCanvas = canvas.GetComponent<GameCanvas>();
            gameCanvas.Activities = canvas.GetComponentInChildren<Activities>(true);
            gameCanvas.LovePanel = canvas.GetComponentInChildren<LovePanel>(true);
            gameCanvas.RelationshipPanel = canvas.GetComponentInChildren<RelationshipPanel>(true);
            gameCanvas.DeathPanel = canvas.GetComponentInChildren<DeathPanel>(true);

            // Bind requires a Button at the path, so BuildFunction and BuildPlayerInfo must have
            // created these nodes.
            Bind(canvas, "Function/Assets_Button", Find<MyLife.Panel>(canvas, "Assets"));
            Bind(canvas, "Function/Relationships_Button", gameCanvas.RelationshipPanel);
            Bind(canvas, "Function/Activities_Button", gameCanvas.Activities);
            Bind(canvas, "PlayerInfo/Setting_Button", canvas.GetComponentInChildren<SettingPanel>(true));
            // StartLifeCanvas comes from DeathScene.Build, which GameScene runs before this Link.
            gameCanvas.NewlifeGameObject = canvas.GetComponentInChildren<StartLifeCanvas>(true).gameObject;

            // Dialogs and the overlays stay on top of the panels the other parts added.
            canvas.Find("DialogContainer").SetAsLastSibling();
            // Each call moves its node to the end in turn, so the final order is DialogContainer,
            // BlinkCanvas, LoadingPanel, Advertisement, Prefabs. In UI drawing, later siblings
            // render over earlier ones.
            canvas.Find("BlinkCanvas").SetAsLastSibling();
            canvas.Find("LoadingPanel").SetAsLastSibling();
            canvas.Find("Advertisement").SetAsLastSibling();
            canvas.Find("Prefabs").SetAsLastSibling();
        }

        private static void BuildPlayerInfo(Transform canvas)
        {
            var playerInfo = Panel<PlayerInfo>("PlayerInfo", canvas, true);
            Transform t = playerInfo.transform;
            // The avatar has no label. Clicking it opens the profile and refreshes every shown
            // property.
            Button("Avatar", t, null, () =>
            {
                GameCanvas.Instance().ProfilePanel.gameObject.SetActive(true);
                PlayerInfo.Instance().UpdateAllProperty();
            });
            Label("Name", t);
            Label("Money", t);
            GameObject occupation = Node("Occupation", t);
            Image("Image", occupation.transform);
            Label("Text", occupation.transform);
            // This button has no listener yet; Link binds it to the SettingPanel.
            Button("Setting_Button", t, "设置");
        }

        private static void BuildProperty(Transform canvas, GameCanvas gameCanvas)
        {
            GameObject property = Node("Property", canvas);
            // With i = 0 this builds "Happiness" and hands its Icon image and its Bar fill to
            // GameCanvas fields "m_HaIcon" and "m_HaFill".
            for (int i = 0; i < StatNames.Length; i++)
            {
                GameObject stat = Node(StatNames[i], property.transform);
                Set(gameCanvas, "m_" + StatFields[i] + "Icon", Image("Icon", stat.transform));
                Set(gameCanvas, "m_" + StatFields[i] + "Fill", Bar(stat.transform, StatLabels[i]));
            }
        }

        private static void BuildFunction(Transform canvas, GameCanvas gameCanvas)
        {
            Transform function = Node("Function", canvas).transform;
            // The status button starts with the childhood label; SettingsScene leaves it
            // unlocalized because code rewrites it.
            Button status = Button("Status_Button", function, "幼年");
            Image("Image", status.transform);
            gameCanvas.StatusGameObject = status.gameObject;
            gameCanvas.PrisonGameObject = Button("Prison_Button", function, "监狱").gameObject;
            gameCanvas.AssetsGameObject = Button("Assets_Button", function, "资产").gameObject;
            gameCanvas.RelationshipsGameObject = Button("Relationships_Button", function, "关系").gameObject;
            gameCanvas.ActivitiesGameObject = Button("Activities_Button", function, "活动").gameObject;
            // Age_Button is the only main button whose handler, GameCanvas.NextYear, is bound at
            // creation.
            gameCanvas.AgeGameObject = Button("Age_Button", function, "下一年", gameCanvas.NextYear).gameObject;
            gameCanvas.DeadGameObject = Label("Dead", function, "已故").gameObject;
            // The dead label and the prison button start hidden.
            gameCanvas.DeadGameObject.SetActive(false);
            gameCanvas.PrisonGameObject.SetActive(false);
        }

        private static Transform BuildProfilePanel(Transform canvas)
        {
            // The profile root is created inactive. Its Close button deactivates the root directly
            // instead of calling a HidePanel.
            GameObject panel = Node("ProfilePanel", canvas, false);
            Transform dialog = Node("Dialog", panel.transform).transform;
            Label("Header", dialog, "个人信息");
            for (int i = 0; i < StatNames.Length; i++)
            {
                GameObject stat = Node(StatNames[i], dialog);
                Bar(stat.transform, StatLabels[i]);
            }
            Transform content = Node("Content", dialog).transform;
            Label("Name", content);
            Label("Gender", content);
            Label("Age", content);
            Label("Location", content);
            Label("Occupation", content);
            Label("Education", content).gameObject.SetActive(false);
            Text sexuality = Label("Sexuality", content, "性取向：未选择");
            // A Button added to the sexuality label makes the label itself tappable.
            Add<Button>(sexuality.gameObject).onClick.AddListener(() => PlayerInfo.Instance().ShowSexualityDialog());
            Button("Close", dialog, "关闭", () => panel.SetActive(false));
            return panel.transform;
        }

        private static void BuildManagers(Transform canvas, GameCanvas gameCanvas)
        {
            var status = Panel<Status>("Status", canvas, true);
            status.Occupation = BuildOccupation(canvas);
            gameCanvas.MyOccupation = status.Occupation;
            Prison prison = Panel<Prison>("Prison", canvas, true);
            // The prison and status buttons receive their listeners here, after BuildFunction has
            // stored them in GameCanvas.
            gameCanvas.PrisonGameObject.GetComponent<Button>().onClick.AddListener(prison.PrisonAction);
            gameCanvas.StatusGameObject.GetComponent<Button>().onClick.AddListener(status.ShowFirstButtonPanel);
            Panel<Exam>("Exam", canvas, true);
            Panel<EndMyLife>("EndMyLife", canvas, true);
            Panel<EventTimeline>("EventTimeline", canvas, true);
            gameCanvas.DrivinglicensePanel = Panel<DrivingLicensePanel>("DrivingLicensePanel", canvas, true);

            var audioManager = Panel<AudioManager>("AudioManager", canvas, true);
            // One group is built per SoundModuleType value below Max. Each group takes its index
            // as its type, with volume 1.
            audioManager.SoundGroups = new SoundGroup[(int)SoundModuleType.Max];
            for (int i = 0; i < audioManager.SoundGroups.Length; i++)
            {
                // The group is held as object, so Set's writes land on the same instance that is
                // then cast and stored. This matters if SoundGroup is a value type.
                object group = new SoundGroup();
                Set(group, "m_SoundModuleType", (SoundModuleType)i);
                Set(group, "m_Volume", 1f);
                audioManager.SoundGroups[i] = (SoundGroup)group;
            }
        }

        private static Occupation BuildOccupation(Transform canvas)
        {
            var occupation = Panel<Occupation>("Occupation", canvas);
            Transform t = occupation.transform;
            Label("Title", t, "职业");
            occupation.JobPanel = ListPanel<JobPanel>("JobPanel", t, "工作", "Name", "Salary");
            occupation.EducationPanel = ListPanel<EducationPanel>("EducationPanel", t, "大学", "Name", "RequiredScore");
            MilitaryPanel military = ListPanel<MilitaryPanel>("MilitaryPanel", t, "军队", "Text");
            // The four buttons are created after the list panels, then moved to sibling indices 1
            // to 4 so they come before those panels.
            Button("Job", t, "工作", occupation.JobPanel.ShowPanel).transform.SetSiblingIndex(1);
            Button("University", t, "大学", occupation.EducationPanel.ShowPanel).transform.SetSiblingIndex(2);
            Button("Military", t, "军队", military.ShowPanel).transform.SetSiblingIndex(3);
            Button("Close", t, "关闭", occupation.HidePanel).transform.SetSiblingIndex(4);
            return occupation;
        }

        // A list panel: "Title", "Close" and a "Scroll View" whose viewport holds the inactive row template "Item" (an
        // "Icon" and the named texts).
        private static T ListPanel<T>(string name, Transform parent, string title, params string[] texts) where T : MyLife.Panel
        {
            var panel = Panel<T>(name, parent);
            Label("Title", panel.transform, title);
            // Close is added before the scroll view, so the order is Title, Close, Scroll View.
            Close(panel);
            Scroll(panel.transform, out var scroll);
            Row("Item", scroll.viewport, true, texts);
            return panel;
        }

        private static void BuildPrefabs(Transform canvas, GameCanvas gameCanvas)
        {
            // Prefabs and each template root below are inactive, so the templates never show and
            // their components' Awake does not run on them.
            Transform prefabs = Node("Prefabs", canvas, false).transform;

            GameObject customDialog = Node("CustomDialog", prefabs, false);
            Transform dialog = DialogBody(customDialog.transform, true);
            Button close = Button("Close", dialog, "关闭");
            // The close button's target is the DestroySelf on the dialog root, so clicking Close
            // in a copy destroys the whole copy.
            CloseOnClick(close.gameObject, Add<DestroySelf>(customDialog));
            gameCanvas.CustomDialog = customDialog;

            // The root itself carries the Image and Button, so a tap anywhere on a copy destroys
            // it. Its body has no OptionContainer.
            GameObject tapDestroy = Node("CustomDialogTapDestroy", prefabs, false);
            Add<Image>(tapDestroy);
            Add<Button>(tapDestroy);
            DialogBody(tapDestroy.transform, false);
            CloseOnClick(tapDestroy, Add<DestroySelf>(tapDestroy));
            gameCanvas.CustomDialogTapDestroy = tapDestroy;

            // This template has no DestroySelf. Its Header, Title, Content/Text and
            // OptionContainer/Option are laid out inline, without a Dialog node.
            GameObject noDestroy = Node("CustomDialogNoDestroy", prefabs, false);
            Label("Header", noDestroy.transform);
            Label("Title", noDestroy.transform);
            Label("Text", Node("Content", noDestroy.transform).transform);
            Button("Option", Node("OptionContainer", noDestroy.transform).transform, "");
            gameCanvas.CustomDialogNoDestroy = noDestroy;

            // These are single-element templates kept under Prefabs. Option and the EasySlider's
            // Bar label are left empty.
            gameCanvas.Text = Label("Text", prefabs);
            gameCanvas.Option = Button("Option", prefabs, "");
            gameCanvas.Image = Image("Image", prefabs);
            gameCanvas.InputField = Add<InputField>(Node("InputField", prefabs));
            GameObject easySlider = Node("EasySlider", prefabs);
            Bar(easySlider.transform, "");
            gameCanvas.EasySlider = easySlider;
            var dropdown = Add<Dropdown>(Node("Dropdown", prefabs));
            dropdown.captionText = Label("Label", dropdown.transform);
            gameCanvas.Dropdown = dropdown;
            gameCanvas.Gray = new Material(Shader.Find("UI/Default"));
        }

        /// <summary>
        /// Only dialogs built with options get an "OptionContainer" for their option buttons.
        /// </summary>
        private static Transform DialogBody(Transform root, bool options)
        {
            Transform dialog = Node("Dialog", root).transform;
            Label("Header", dialog);
            Label("Title", dialog);
            Node("Content", dialog);
            if (options)
            {
                Node("OptionContainer", dialog);
            }
            return dialog;
        }

        // A prefab button's persistent listener: bound when each copy wakes, to that copy's own DestroySelf.
        private static void CloseOnClick(GameObject button, DestroySelf target)
        {
            // The object is inactive when the component is added, so Target is set before
            // PersistentClick.Awake can read it.
            Add<PersistentClick>(button).Target = target;
        }

        private static void Bind(Transform canvas, string path, MyLife.Panel panel)
        {
            // The path must lead to a node with a Button, or Find or GetComponent yields null and
            // the call throws.
            canvas.Find(path).GetComponent<Button>().onClick.AddListener(panel.ShowPanel);
        }
    }

    // Stands in for a prefab button's persistent onClick call to DestroySelf.DestroyMySelf.
    public class PersistentClick : MonoBehaviour
    {
        /// <summary>
        /// CloseOnClick sets this field while the object is still inactive.
        /// </summary>
        public DestroySelf Target;

        private void Awake()
        {
            // This runs when a copy first becomes active, using the Target that belongs to that
            // copy.
            GetComponent<Button>().onClick.AddListener(Target.DestroyMySelf);
        }
    }

    // Stands in for the blink clip's closing Animation Event (Blink.Status(0)).
    public class BlinkClipEnd : MonoBehaviour
    {
        /// <summary>
        /// The first layer's normalizedTime reaches 1 once the current state has played through.
        /// From then on, Status(0) is called on every frame while that holds.
        /// </summary>
        private void Update()
        {
            Blink blink = GetComponent<Blink>();
            if (blink.BlinkAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                blink.Status(0);
            }
        }
    }
}
