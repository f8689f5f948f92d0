/*
 * Keeps a shadow object under this game object and tilts it to match the terrain below. Set finds
 * a child named Shadow or loads one. Update re-tilts the shadow whenever the object has moved and
 * shows or hides it with Visible. OnDisable returns the shadow to ResourceManager, and OnEnable
 * sets it up again.
 */
using UnityEngine;
namespace TELRATO
{
	public class ShadowSystem : MonoBehaviour
	{
		public bool Visible = true;

		public float Scale = 1f;

		public GameObject ShadowPrefab;

		public float Height = 0.1f;

		private int PrevValue;

		private int CurrentValue;

		private Vector3 _vCreatePos = Vector3.zero;

		private Vector3 _vPrevPos = Vector3.zero;

		private Quaternion _qRotate = Quaternion.identity;

		private Transform trShadow;

		private bool bCreate;

		private Unit _unit;

		/// <summary>
		/// Start and OnEnable both call Set, and OnEnable runs before Start on the first enable.
		/// </summary>
		private void Start()
		{
			this._vPrevPos = base.transform.position;
			this.Set();
		}

		private void Set()
		{
			this.trShadow = Utility.SearchHierarchyForTransform(base.transform, "Shadow");
			if (this.trShadow == null)
			{
				if (this.ShadowPrefab == null)
				{
					this.trShadow = Singleton<ResourceManager>.instance.LoadResource<GameObject>("Effects/Decal/Shadow", true, false).transform;
				}
				else
				{
					this.trShadow = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject>(this.ShadowPrefab, false).transform;
				}
				// Only a created shadow gets Height as its offset; a found child uses the last
				// stored _vCreatePos, which is Vector3.zero if none was created.
				this._vCreatePos = Vector3.zero;
				this._vCreatePos.y += this.Height;
				this.trShadow.transform.localPosition = this._vCreatePos;
				this.bCreate = true;
			}
			if (this.trShadow != null)
			{
				this.trShadow.name = "Shadow";
				// Scaling while detached sets the world scale, and SetParent keeps world values,
				// so the shadow ends up at Scale in world space whatever the parent's scale.
				this.trShadow.parent = null;
				this.trShadow.localScale = new Vector3(this.Scale, this.Scale, this.Scale);
				this.trShadow.SetParent(base.gameObject.transform);
				this.UpdateSlope();
				this.trShadow.transform.rotation = this._qRotate;
				this.trShadow.transform.localPosition = this._vCreatePos;
			}
			this._unit = base.gameObject.GetComponent<Unit>();
		}

		private void Update()
		{
			// Shadow updates pause while the unit is not render-visible.
			if (this._unit != null && !this._unit.RenderVisible)
			{
				return;
			}
			if (this.trShadow != null)
			{
				this.DrawDecal(base.transform.position);
				if (this.trShadow.gameObject.activeSelf != this.Visible)
				{
					this.trShadow.gameObject.SetActive(this.Visible);
				}
				// bCreate forces one alignment on the first update after creation even without
				// movement.
				if ((this._vPrevPos - base.transform.position).sqrMagnitude != 0f || this.bCreate)
				{
					this.UpdateSlope();
					this.trShadow.transform.rotation = this._qRotate;
					this.trShadow.transform.localPosition = this._vCreatePos;
					this.bCreate = false;
				}
			}
			this._vPrevPos = base.transform.position;
		}

		public void DrawDecal(Vector3 vPos)
		{
			vPos.y += this.Height;
		}

		public void UpdateSlope()
		{
			Ray ray = new Ray(base.transform.position, -Vector3.up);
			RaycastHit raycastHit;
			// Only a hit on the Terrain layer changes _qRotate; otherwise the last rotation is
			// kept. FromToRotation turns the object's up onto the ground normal, which is applied
			// as the shadow's world rotation.
			if (Physics.Raycast(ray, out raycastHit) && raycastHit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain"))
			{
				this._qRotate = Quaternion.FromToRotation(base.transform.up, raycastHit.normal);
			}
		}

		private void OnEnable()
		{
			this.Set();
		}

		private void OnDisable()
		{
			if (this.trShadow != null)
			{
				ResourceManager.ReturnObject(this.trShadow.gameObject);
				// Clearing the reference makes Update skip the shadow until OnEnable sets it
				// again.
				this.trShadow = null;
			}
		}
	}
}
