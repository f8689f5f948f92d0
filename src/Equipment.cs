/*
 * Base component for equipment that only stores its EEquipmentType; its Update is empty.
 */
namespace TELRATO
{
    using UnityEngine;

    public class Equipment : MonoBehaviour
    {
        public EEquipmentType eEquipmentType;
        void Update()
        {
        }
    }
}
