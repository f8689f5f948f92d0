/*
 * Formula kinds; Projectile is the single member, with the value 0.
 */
namespace TELRATO
{
    public enum EFormulaType
    {
        Projectile,
    }
}
