/*
 * An empty MonoBehaviour in the TELRATO namespace with no members.
 */
using UnityEngine;

namespace TELRATO
{
	public class SaveSupport : MonoBehaviour
	{
	}
}
