/*
 * Declares the equipment type enum, which defines no named members.
 */
namespace TELRATO
{
    public enum EEquipmentType
    {
    }
}
