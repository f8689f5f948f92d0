/*
 * Empty MonoBehaviour; it declares no fields, methods or behaviour.
 */
using UnityEngine;

namespace TELRATO
{
    public class AimAssistUI : MonoBehaviour
    {
    }
}
