/*
 * Describes character portraits and the asset that collects them. Each Avatar is keyed by an
 * InstanceID packed from its gender, age stage, race and numeric sprite name.
 * AvatarDatabase.LoadAll fills the list from Resources folders, and the lookup methods filter by
 * traits or by ID. A deserialized Avatar, whose sprite is excluded from JSON, restores the sprite
 * lazily by asking the database for its InstanceID.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.Utilities;
using Random = UnityEngine.Random;
using Sirenix.Serialization;
using LitJson;
namespace MyLife
{
    /// <summary>
    /// 头像类
    /// </summary>
    [System.Serializable]
    public class Avatar
    {
        [Sirenix.OdinInspector.HideLabel]
        [Sirenix.OdinInspector.PreviewField(80, Alignment = Sirenix.OdinInspector.ObjectFieldAlignment.Right)]
        [Sirenix.OdinInspector.HorizontalGroup("Split" , 80)]
        [SerializeField]
		[JsonIgnore]
        internal Sprite m_Sprite;
        [Sirenix.OdinInspector.ReadOnly]
        [Sirenix.OdinInspector.VerticalGroup("Split/Meta")]
        public int InstanceID;
        [Sirenix.OdinInspector.EnumToggleButtons]
        [Sirenix.OdinInspector.VerticalGroup("Split/Meta")]
        public Gender Gender;
        [Sirenix.OdinInspector.EnumToggleButtons]
        [Sirenix.OdinInspector.VerticalGroup("Split/Meta")]
        public Race Race;
        [Sirenix.OdinInspector.EnumToggleButtons]
        [Sirenix.OdinInspector.VerticalGroup("Split/Meta")]
        public AgeStage AgeStage;
        [JsonIgnore]
        public Sprite Sprite
        {
            // Looks the sprite up by InstanceID on first access. If the database or a matching
            // entry is missing, it stays null and the lookup is tried again on the next access.
            get
            {
                if (m_Sprite == null)
                {
                    m_Sprite = Singleton<Database>.Instance.GetDatabase<AvatarDatabase>()?.GetSprite(InstanceID);
                }
                return m_Sprite;
            }
            set {
                m_Sprite = value;
            }
        }
        public Avatar()
        {

        }
        public Avatar(
            Sprite sprite,
            int instanceId,
            Gender gender,
            Race race,
            AgeStage ageStage
            )
        {
            m_Sprite = sprite;
            InstanceID = instanceId;
            Gender = gender;
            Race = race;
            AgeStage = ageStage;
        }
    }

    public class AvatarDatabase : Sirenix.OdinInspector.SerializedScriptableObject
    {
        public  List<Avatar> Avatars;

        private void OnEnable()
        {
            // Ensures the list exists before the buttons or lookups use it, since the serialized
            // asset may load without one.
            if (Avatars == null)
            {
                Avatars = new List<Avatar>();
            }
        }
        [Sirenix.OdinInspector.Button(Sirenix.OdinInspector.ButtonSizes.Large)]
        private void LoadAll()
        {
            Avatars.Clear();
            var Genders = System.Enum.GetValues(typeof(Gender));
            var AgeStages = System.Enum.GetValues(typeof(AgeStage));
            var Races = System.Enum.GetValues(typeof(Race));
            foreach (Gender gender in Genders)
            {
                foreach (AgeStage ageStage in AgeStages)
                {
                    foreach (Race race in Races)
                    {
                        var sprites = Resources.LoadAll<Sprite>(Utility.Text.Format("UI/Icon/People/{0}/{1}/{2}", gender, ageStage, race));
                        foreach (var sprite in sprites)
                        {
                            // Packs the traits into one ID. For example, gender 1, age stage 2,
                            // race 1 and sprite "5" give 1024 | 4096 | 16384 | 5 = 21509. The
                            // parts stay separate only while the gender fits one bit, the age
                            // stage three bits and the sprite number stays below 1024. int.Parse
                            // throws on a sprite name that is not numeric.
                            Avatars.Add(new Avatar(sprite, (int)gender << 10 | (int)ageStage << 11 | (int)race << 14 | int.Parse(sprite.name), gender, race, ageStage));
                        }
                        Debug.Log(string.Format("{0}{1}{2}{3}{4}", "", gender, ageStage, race, sprites.Length));
                    }
                }
            }
            foreach (Gender gender in Genders)
            {
                foreach (AgeStage ageStage in AgeStages)
                {
                    // Dead and Infant portraits sit in folders with no race level, so each sprite
                    // is added once per race. Each copy gets a different ID because the race bits
                    // differ.
                    if (ageStage == AgeStage.Dead || ageStage == AgeStage.Infant)
                    {
                        var sprites = Resources.LoadAll<Sprite>(Utility.Text.Format("UI/Icon/People/{0}/{1}", gender, ageStage));
                        foreach (var sprite in sprites)
                        {
                            foreach (Race race in Races)
                            {
                                Avatars.Add(new Avatar(sprite, (int)gender << 10 | (int)ageStage << 11 | (int)race << 14 | int.Parse(sprite.name), gender, race, ageStage));
                            }
                        }
                    }
                }
            }

        }
        public List<Avatar> GetAll(Gender gender, Race race, AgeStage ageStage)
        {
            return Avatars.FindAll(avatar =>
            {
                return avatar.Gender == gender && avatar.Race == race && avatar.AgeStage == ageStage;
            });
        }
        /// <summary>
        /// Returns a new Avatar with the same values rather than the stored entry, so callers can
        /// change it without altering the database. Returns null when no entry matches.
        /// </summary>
        public Avatar GetRandom(Gender gender, Race race, AgeStage ageStage)
        {
            var list = GetAll(gender, race, ageStage);
            if (list.Count > 0) {
                var avatar = list[Utility.Random.GetRandom(list.Count)];
                var copy = new Avatar(avatar.Sprite, avatar.InstanceID, avatar.Gender, avatar.Race, avatar.AgeStage);
                return copy;
            }
            return null;
        }
        public Sprite GetSprite(int InstanceID)
        {
            // Reads the m_Sprite field and not the Sprite property, because that property calls
            // back into this lookup when the field is empty. Returns null if no entry has this ID.
            return Avatars.Find(a => a.InstanceID == InstanceID)?.m_Sprite;
        }
        [Sirenix.OdinInspector.Button(Sirenix.OdinInspector.ButtonSizes.Large)]
        private void ResetInstanceID()
        {
            for (int i = 0; i < Avatars.Count; i++)
            {
                var avatar = Avatars[i];
                avatar.InstanceID = (int)avatar.Gender << 10 | (int)avatar.AgeStage << 11 | (int)avatar.Race << 14 | int.Parse(avatar.Sprite.name);
            }
        }
    }
}
