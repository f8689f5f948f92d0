/*
 * Grade types; GRADE_00 is set to 0, so it is the default.
 */
namespace TELRATO
{
    public enum EGradeType
    {
        GRADE_00 = 0,
    }
}
