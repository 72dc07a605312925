/*
 * Builds the Activities menu and its sub-panels in three passes: the menu's scroll list, the
 * sub-panels as children of the menu root, then each sub-panel's own buttons. Every sub-panel is
 * created before any entry, so each entry can bind its handler directly to that panel's method.
 * Activities and Plastic then receive built objects by field name through SceneKit.Set, and each
 * of the ten panels gets a Close button bound to its HidePanel. GameScene runs this after
 * CoreScene.Build, so GameCanvas already holds the driving-licence panel that the menu opens.
 */
using MyLife;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneParts;

namespace Host
{
    // The Activities menu and its sub-panels, as the game scene held them.
    public static class ActivitiesScene
    {
        public static void Build(Transform canvas)
        {
            var activities = SceneKit.Panel<Activities>("Activities", canvas);
            var root = activities.transform;
            // The menu entries go into the Content node of the "Scroll View/Viewport/Content"
            // chain that Scroll builds.
            var content = Scroll(root);

            // Sub-panels sit under the menu; DoctorPanel must be a direct child (Activities.Awake finds it).
            var medicalcare = SceneKit.Panel<MedicalcarePanel>("MedicalcarePanel", root);
            var entertainment = SceneKit.Panel<EntertainmentPanel>("EntertainmentPanel", root);
            var doctors = SceneKit.Panel<DoctorsPanel>("DoctorPanel", root);
            var trational = SceneKit.Panel<TrationalDoctorPanel>("TrationalDoctorPanel", root);
            var plastic = SceneKit.Panel<Plastic>("Plastic", root);
            var rehab = SceneKit.Panel<RehabPanel>("RehabPanel", root);
            var mindAndBody = SceneKit.Panel<MindAndBodyPanel>("MindAndBodyPanel", root);
            var vacation = SceneKit.Panel<VacationPanel>("VacationPanel", root);
            var love = SceneKit.Panel<LovePanel>("LovePanel", root);

            // Entry gives a Button with "Text" and "Image" children, and its click goes straight
            // to the sub-panel's ShowPanel.
            Entry("Medicalcare", content, "医疗", medicalcare.ShowPanel);
            Entry("Entertainment", content, "娱乐", entertainment.ShowPanel);
            Entry("Exercise", content, "身心", mindAndBody.ShowPanel);
            // Library is a plain node rather than an Entry, so its button and image are siblings
            // under it, not an Image inside the button.
            var library = SceneKit.Node("Library", content);
            SceneKit.Button("Library_Button", library.transform, "图书馆", mindAndBody.GoToLibrary);
            SceneKit.Image("Library_Image", library.transform);
            Entry("Love", content, "爱情", love.ShowPanel);
            Entry("Vacation", content, "度假", vacation.ShowPanel);
            // The lambda looks up GameCanvas.Instance() only when clicked, so the panel has to be
            // assigned by then; CoreScene.BuildManagers assigns it earlier in the same build.
            Entry("DrivingLicense", content, "驾照", () => GameCanvas.Instance().DrivinglicensePanel.ShowDrivingLicenseDialog(true));
            Close(activities);

            var medicalContent = Scroll(medicalcare.transform);
            Entry("Doctor", medicalContent, "医生", doctors.ShowPanel);
            Entry("Plastic", medicalContent, "整形", plastic.ShowPanel);
            Entry("Rehab", medicalContent, "康复中心", rehab.ShowPanel);
            Entry("Sexuality", medicalContent, "变性手术", plastic.SexChange);
            // WitchDoctor reuses DoctorsPanel with type 2, while the doctor list's MedicalDoctor
            // uses type 1.
            Entry("WitchDoctor", medicalContent, "方士", () => doctors.SwitchDoctorType(2));
            Close(medicalcare);
            // Activities receives the medical list's Content transform, not the panel itself.
            SceneKit.Set(activities, "MedicalcarePanelTransform", medicalContent);

            var entertainmentContent = Scroll(entertainment.transform);
            // Club, Lottery and SuperBrain entries get no handler from Entry. Instead, their panel
            // component is added to the entry button itself, and its method becomes the listener.
            var club = Entry("Club", entertainmentContent, "酒吧");
            club.onClick.AddListener(SceneKit.Add<ClubPanel>(club.gameObject).ShowClubDialog);
            var lottery = Entry("Lottery", entertainmentContent, "彩票");
            lottery.onClick.AddListener(SceneKit.Add<LotteryPanel>(lottery.gameObject).ShowLotteryDialog);
            Entry("Movie", entertainmentContent, "电影", mindAndBody.GoToMovie);
            Entry("Social", entertainmentContent, "分享", activities.Share);
            var superBrain = Entry("SuperBrain", entertainmentContent, "超级大脑");
            superBrain.onClick.AddListener(SceneKit.Add<SuperBrainPanel>(superBrain.gameObject).EnterSuperBrain);
            Close(entertainment);
            SceneKit.Set(activities, "EntertainmenTransform", entertainmentContent);

            var doctorContent = Scroll(doctors.transform);
            Entry("MedicalDoctor", doctorContent, "看医生", () => doctors.SwitchDoctorType(1));
            Entry("AlternativeDoctor", doctorContent, "理疗", trational.ShowPanel);
            // PlayerInfo.Instance() is resolved at click time, not while the scene is built.
            var ligation = Entry("Ligation", doctorContent, "结扎", () => PlayerInfo.Instance().ShowLigationPanel());
            Close(doctors);
            // This lookup relies on the "Text" child that SceneKit.Button gives every entry. A
            // missing child would throw here.
            SceneKit.Set(activities, "LigationText", ligation.transform.Find("Text").GetComponent<Text>());

            // The four alternative-therapy buttons sit directly on the panel with no scroll list.
            // Each passes its type, 1 to 4, to SwitchAlternativeType.
            SceneKit.Button("Acupuncture", trational.transform, "针灸", () => trational.SwitchAlternativeType(1));
            SceneKit.Button("Chiropractor", trational.transform, "按摩", () => trational.SwitchAlternativeType(2));
            SceneKit.Button("HomeopathicDoctor", trational.transform, "足疗", () => trational.SwitchAlternativeType(3));
            SceneKit.Button("ColonHydrotherapy", trational.transform, "水疗", () => trational.SwitchAlternativeType(4));
            Close(trational);

            // Each procedure passes its own type, 1 to 9 in button order, to SwitchType.
            SceneKit.Button("Botox", plastic.transform, "除皱", () => plastic.SwitchType(1));
            var eyelid = SceneKit.Button("Eyelid", plastic.transform, "双眼皮", () => plastic.SwitchType(2));
            SceneKit.Button("Face", plastic.transform, "拉皮", () => plastic.SwitchType(3));
            SceneKit.Button("Liposuction", plastic.transform, "抽脂", () => plastic.SwitchType(4));
            SceneKit.Button("Nose", plastic.transform, "隆鼻", () => plastic.SwitchType(5));
            SceneKit.Button("Tummy", plastic.transform, "牙齿矫正", () => plastic.SwitchType(6));
            // Plastic.OnEnable shows only the current gender's procedures.
            var brazilianLift = SceneKit.Button("BrazilianLift", plastic.transform, "提臀", () => plastic.SwitchType(7));
            var brazilian = SceneKit.Button("Brazilian", plastic.transform, "隆胸", () => plastic.SwitchType(8));
            var penis = SceneKit.Button("Penisp", plastic.transform, "阴茎增大", () => plastic.SwitchType(9));
            // The three gender-specific buttons start hidden. Plastic receives their GameObjects
            // below, so its own code can show them.
            brazilianLift.gameObject.SetActive(false);
            brazilian.gameObject.SetActive(false);
            penis.gameObject.SetActive(false);
            Close(plastic);
            SceneKit.Set(plastic, "EyelidButton", eyelid);
            SceneKit.Set(plastic, "BrazilianLift", brazilianLift.gameObject);
            SceneKit.Set(plastic, "Brazilian", brazilian.gameObject);
            SceneKit.Set(plastic, "Penisp", penis.gameObject);
            // Plastic receives both its own GameObject and the whole Activities menu's.
            SceneKit.Set(plastic, "PlasticPanelGameObject", plastic.gameObject);
            SceneKit.Set(plastic, "ActivitiesPanelGameObject", activities.gameObject);

            SceneKit.Button("RehabCenter", rehab.transform, "戒瘾中心", rehab.ShowRehabCenter);
            SceneKit.Button("Hypnosis", rehab.transform, "催眠治疗", rehab.ShowHypnosis);
            SceneKit.Button("Alcoholics", rehab.transform, "戒酒互助会", rehab.ShowAlcoholics);
            Close(rehab);

            SceneKit.Button("Gym", mindAndBody.transform, "健身房", mindAndBody.ExerciseBody);
            SceneKit.Button("Yoga", mindAndBody.transform, "瑜伽", mindAndBody.Meditation);
            Close(mindAndBody);

            // Vacation has no static entries. Its viewport holds only the inactive "Item" row
            // template, with an Icon and a Text.
            Scroll(vacation.transform, out var vacationScroll);
            Row("Item", vacationScroll.viewport, true, "Text");
            Close(vacation);

            // The Love actions are buttons placed directly on the panel.
            SceneKit.Button("Date", love.transform, "约会", love.Date);
            SceneKit.Button("HookUp", love.transform, "一夜情", love.HookUp);
            Close(love);
        }
    }
}
