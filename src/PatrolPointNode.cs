/*
 * Holds a per-node speed for the patrol builder. Destroying the node flags its parent's
 * PatrolPointAttribution for refresh.
 */
namespace TELRATO
{
	using UnityEngine;

	[ExecuteInEditMode]
	public class PatrolPointNode : MonoBehaviour
	{
		public float velocity = 1.0f;

		void OnDestroy()
		{
			PatrolPointAttribution attribution = this.transform.parent.GetComponent<PatrolPointAttribution>();
			if (attribution != null)
			{
				attribution.IsRefresh = true;
			}
		}
	}
}
