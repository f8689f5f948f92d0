/*
 * Declares an empty MonoBehaviour that adds no behaviour of its own.
 */
using UnityEngine;

namespace TELRATO
{
public class SimulationCamera : MonoBehaviour 
{
}
}
