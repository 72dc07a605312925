/*
 * Declares the ISingleton hook interface and the game's plain enumerations for places,
 * comparisons, illness severity, life stages, vehicles, exams, relationships and personal
 * attributes. None of these enums sets explicit values, so each member is numbered from 0 in
 * declaration order.
 */
namespace MyLife
{
    public interface ISingleton
    {
        void OnSingletonInit();
    }

    public enum venue
    {
        family,
        golf,
        restaurant,
        country,
        vineyard,
    }
    public enum Symbol
    {
        MoreThan,
        Equal,
        LessThan,
        Inside,
        Outside,
    }

    public enum How
    {
        None,
        Until,
        If,
    }

    /// <summary>
    /// Listed from mildest to terminal illness as values 0 to 4. If severities are compared or
    /// saved as numbers, reordering them changes their meaning.
    /// </summary>
    public enum Severity
    {
        轻微疾病,
        轻度疾病,
        中度疾病,
        重大疾病,
        绝症,
    }

    /// <summary>
    /// Dead is the last value, 4, so inserting a stage before it renumbers Dead and every stage
    /// after the insertion.
    /// </summary>
    public enum AgeStage
    {
        Infant,
        Teenager,
        YoungPeople,
        Elderly,
        Dead,
    }

    /// <summary>
    /// Chinese and English identifiers are both valid C# names here; the twelve members take values
    /// 0 to 11.
    /// </summary>
    public enum CarModel
    {
        微型车,
        小型车,
        紧凑型车,
        中型车,
        中大型车,
        大型车,
        SUV,
        MPV,
        跑车,
        房车,
        摩托车,
        越野车,
    }

    public enum Display
    {
        Immediately,
        AddLast,
    }

    public enum Doctors
    {
        MedicalDoctor,
        WitchDoctor,
    }

    public enum ExamType
    {
        TheAcademicTestForTheJuniorHighSchoolStudents,
        TheNationalCollegeEntranceExamination,
    }

    public enum Gender
    {
        Male,
        Female,
    }

    public enum GuideId
    {
        None,
        NextYear,
        Status,
        Assets,
        Relationships,
        Activities,
    }

    public enum LifeStatus
    {
        Infant,
        Student,
        Unemployed,
        Employed,
        MilitaryService,
        Retirement,
        Prison,
        Death,
    }

    public enum LoveAppellation
    {
        Friend,
        Wedding,
        Married,
    }

    /// <summary>
    /// Extends the two Gender values with None (2). Casting None to Gender yields a value that
    /// Gender does not define.
    /// </summary>
    public enum LoverGender
    {
        Male,
        Female,
        None,
    }

    public enum PayCourtTo
    {
        Positive,
        Passive,
    }

    public enum PlasticType
    {
        Botiox,
        Eyelid,
        Face,
        Liposuction,
        Nose,
        Tummy,
        SexChange,
        BrazilianLift,
        Breast,
        Penis,
    }

    public enum Race
    {
        White,
        Yellow,
        Black,
    }

    public enum Sexuality
    {
        Heterosexual,
        Homosexual,
        Bisexual,
    }
    
}
