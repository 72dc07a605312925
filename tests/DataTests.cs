/*
 * Loads the game's databases and checks that each holds at least as many entries as its readers
 * index. Most are read through the typed GetDatabase, and the sick and vacation data through
 * reflection over Resources. A further test checks that an avatar entry with no art yields a null
 * sprite.
 */
using System.Collections;
using MyLife;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DataTests
    {
        /// <summary>
        /// Loads the asset under Database by name, reads the named public field by reflection and
        /// casts it to ICollection to get its count. GetField returns null for a missing or
        /// non-public field, and the call then throws.
        /// </summary>
        private static int Count(string database, string field)
        {
            var asset = Resources.Load("Database/" + database);
            Assert.NotNull(asset);
            return ((ICollection)asset.GetType().GetField(field).GetValue(asset)).Count;
        }

        [Fact]
        public void EveryDatabaseHoldsWhatItsReadersIndex()
        {
            QuestionDatabase questions = Database.Instance.GetDatabase<QuestionDatabase>();
            // The exams ask five questions, so each exam bank needs at least five; the
            // SuperBrainQuestions bank needs at least 16.
            Assert.True(questions.TheAcademicTestForTheJuniorHighSchoolStudents.Count >= 5);
            Assert.True(questions.TheNationalCollegeEntranceExamination.Count >= 5);
            Assert.True(questions.SuperBrainQuestions.Count >= 16);
            Assert.NotEmpty(questions.DrivingLicenseQuestions);
            NameDatabase names = Database.Instance.GetDatabase<NameDatabase>();
            Assert.NotEmpty(names.LastName);
            Assert.NotEmpty(names.MaleFirstName);
            Assert.NotEmpty(names.FemaleFirstName);
            Assert.NotEmpty(Database.Instance.GetDatabase<CountryDataBase>().Countries);
            Assert.NotEmpty(Database.Instance.GetDatabase<UniversityDatabase>().Universities);
            Assert.NotEmpty(Database.Instance.GetDatabase<CompanyDatabase>().Companys);
            // Only the first military entry's ranks are checked.
            Assert.NotEmpty(Database.Instance.GetDatabase<MilitaryDatabase>().Militarys[0].MilitaryRanks);
            Assert.NotEmpty(Database.Instance.GetDatabase<CarDatabase>().Brands);
            Assert.NotEmpty(Database.Instance.GetDatabase<RealEstateDatabase>().RealEstateDeveloperses);
            LifeAssessmentDatabase assessments = Database.Instance.GetDatabase<LifeAssessmentDatabase>();
            Assert.NotEmpty(assessments.LifeProfile);
            Assert.NotEmpty(assessments.LifeAssessments);
            TextDatabase texts = Database.Instance.GetDatabase<TextDatabase>();
            Assert.NotEmpty(texts.Clubs);
            Assert.NotEmpty(texts.Movies);
            Assert.NotEmpty(texts.WayOfPregnant);
            Assert.NotEmpty(texts.WayOfAccompanys);
            Assert.True(Count("SickDatabase", "Sicks") > 0);
            Assert.True(Count("SickDatabase", "Addictions") > 0);
            Assert.True(Count("VacationDatabase", "Vacations") > 0);
        }

        // An entry whose art is missing has no sprite; it used to look itself up until the stack overflowed.
        [Fact]
        public void AnAvatarWithoutItsArtHasNoSprite()
        {
            AvatarDatabase avatars = Database.Instance.GetDatabase<AvatarDatabase>();
            // An entry with id -1 and null art is added, and a new Avatar carrying only that id
            // must resolve to no sprite. The entry is then removed so the shared database ends as
            // it began.
            avatars.Avatars.Add(new Avatar(null, -1, Gender.Male, Race.White, AgeStage.Dead));
            Assert.Null(new Avatar { InstanceID = -1 }.Sprite);
            avatars.Avatars.RemoveAt(avatars.Avatars.Count - 1);
        }
    }
}
