/*
 * Keeps tagged players inside a rotated box (or outside it, when invert is set) and between two
 * height limits. Start collects the players once, loads one hidden boundary effect per player and
 * reads the height limits. FixedUpdate then tests each living player every physics step, marks
 * which axes that player crossed, shows or hides the player's effect and pulls the player toward
 * GetPointInBox. The warning message follows each player's result in turn, and OnDisable hides the
 * effects and clears the warning.
 */
using UnityEngine;
using TELRATO;

public class MissionAreaCube : MonoBehaviour {

    [Header("[MissionArea]")]
    public string _tag = "Player";
    /// <summary>
    /// Rate of the pull: each step the player covers Time.deltaTime * _force of the remaining gap.
    /// </summary>
    public float _force = 3f;

    /// <summary>
    /// Full box extents in the object's local space, so the transform's scale and rotation also
    /// apply to the area.
    /// </summary>
    public Vector3 _size;
    /// <summary>
    /// When true, the inside of the box is the forbidden area, and players are pushed out to its
    /// nearest face.
    /// </summary>
    public bool invert;

    /// <summary>
    /// Used unless a scene object named HeightBoundaryHigh exists; _BoundaryLow likewise stays 0
    /// without HeightBoundaryLow.
    /// </summary>
    float _BoundaryHigh = 500f;
    float _BoundaryLow;

    [Header("[In Edit]")]
    public bool drawGizmo = true;
    public Color color = new Color(1, 1, 0, 0.5f);

    [HideInInspector]
    public GameObject[] aPlayer;
    [HideInInspector]
    public GameObject[] aBoundaryTexture;

    void Awake()
    {
    }

    void Start()
    {
        // Players are gathered once, so objects tagged later are not tracked; aBoundaryTexture is
        // index-aligned with aPlayer.
        aPlayer = GameObject.FindGameObjectsWithTag(_tag);
        aBoundaryTexture = new GameObject[aPlayer.Length];

        for (int i = 0; i < aPlayer.Length; i++)
        {
            int index = i;

            // If loading fails, the slot stays null, and every later use of that index checks for
            // null.
            GameObject rs = ResourceManager.instance.LoadResource<GameObject>("fx_inaccessible_ area_01", true, false);
            if (rs != null)
            {
                aBoundaryTexture[index] = rs;
                if (aBoundaryTexture[index] != null)
                {
                    aBoundaryTexture[index].SetActive(false);
                }
            }
        }

        GameObject higheobj = GameObject.Find("HeightBoundaryHigh");
        if (higheobj != null)
        {
            _BoundaryHigh = higheobj.transform.position.y;
        }

        GameObject looeobj = GameObject.Find("HeightBoundaryLow");
        if (looeobj != null)
        {
            _BoundaryLow = looeobj.transform.position.y;
        }

        // Both limits shrink by the first player's CharacterController radius plus 1; for example,
        // radius 0.5 turns limits 0 and 500 into 1.5 and 498.5.
        if (aPlayer.Length > 0)
        {
            CharacterController CharCon = aPlayer[0].GetComponent<CharacterController>();
            if (CharCon != null)
            {
                float radiusoffset = CharCon.radius + 1;
                _BoundaryLow = _BoundaryLow + radiusoffset;
                _BoundaryHigh = _BoundaryHigh - radiusoffset;
            }
        }
    }

    void FixedUpdate()
    {
        if (aPlayer == null || (aPlayer != null && aPlayer.Length == 0))
            return;

        for (int i = 0; i < aPlayer.Length; ++i)
        {
            if (aPlayer[i] != null && aPlayer[i].transform != null)
            {
                TELRATO.User userTemp = aPlayer[i].GetComponent<TELRATO.User>();
                if (userTemp != null)
                {
                    // Dead users are skipped entirely, so their effect and the warning keep
                    // whatever state they last had.
                    if (userTemp.death == true)
                        continue;
                }

                Vector3 targetPos = aPlayer[i].transform.position;

                Vector3 dir = targetPos - transform.position;
                float pointHeight = dir.y;
                dir.y = 0;
                float pointDist = dir.magnitude;

                bool visible = false;
                bool visibleH = false;
                // In normal mode a point outside the box is the violation; invert flips this, so
                // being inside is the violation.
                if (PointInBox(aPlayer[i].transform.position) == false)
                {
                    visible = true;
                }

                if(invert)
                {
                    visible = !visible;
                }

                // Height is checked independently of the box and here only feeds
                // BoundaryCollisionDirection, not the effect or the pull.
                if (targetPos.y < _BoundaryLow)
                {
                    pointHeight = _BoundaryLow;
                    visibleH = true;
                }

                if (targetPos.y > _BoundaryHigh)
                {
                    pointHeight = _BoundaryHigh;
                    visibleH = true;
                }

                if (userTemp != null)
                {
                    SetBoundaryCollisionDirection(ref userTemp.BoundaryCollisionDirection, visible, visibleH);
                }

                SetVisibleBounDaryTexture(i, visible, targetPos, pointHeight, dir, pointDist);
                // Called for each player in turn, so after the loop the warning reflects the last
                // player processed.
                SetVisibleMessage(visible);

                if (aBoundaryTexture[i] != null && aBoundaryTexture[i].activeSelf == true)
                {
                    aBoundaryTexture[i].transform.position = targetPos;

                    // The effect faces horizontally away from the box centre toward the player;
                    // invert turns it to face the centre.
                    Vector3 ToLookatDir = targetPos - transform.position;
                    ToLookatDir.y = 0;
                    ToLookatDir.Normalize();

                    if(invert)
                    {
                        ToLookatDir = -ToLookatDir;
                    }

                    aBoundaryTexture[i].transform.rotation = Quaternion.LookRotation(ToLookatDir);
                }
            }
        }
    }

	// 박스 안에 포인트가 있는지?
	public bool PointInBox(Vector3 point)
	{ // Transform the point into the cube's coordinate space
		// Each coordinate is compared against half the size with a strict <, so a point exactly on
		// a face counts as outside. For example, _size (10,4,10) with local x 5 is outside.
		Vector3 locPoint = transform.InverseTransformPoint(point);
		
		// Check to see if the point in the cube's coordinate space is inside of the cube
		if (Mathf.Abs(locPoint.x) < _size.x * 0.5f && Mathf.Abs(locPoint.y) < _size.y * 0.5f && Mathf.Abs(locPoint.z) < _size.z * 0.5f)
		{
			return true;
		}
		
		return false;
	}

    public Vector3 GetPointInBox(Vector3 point)
    { // Transform the point into the cube's coordinate space
        Vector3 localPos = transform.InverseTransformPoint(point);
        // Doubling the absolute local coordinates makes them directly comparable with the full
        // _size extents.
        float x = Mathf.Abs(localPos.x) * 2;
        float y = Mathf.Abs(localPos.y) * 2;
        float z = Mathf.Abs(localPos.z) * 2;

        if (invert)
        {
            bool CanUseX = true;
            bool CanUseY = true;
            bool CanUseZ = true;

            //FadeOut 연출을 위해 벽의 xyz중 가장 가까운위치에 있는 면으로 강제 보정
            
            float minValue = _size.x - x;
            float minValue2 = _size.y - y;
            float minValue3 = _size.z - z;
            // Each margin is positive while the point lies within that axis's extent. An axis
            // stays usable only if its margin is not larger than either other margin, which picks
            // the nearest face; a tie keeps several axes. Example: _size (10,4,10) and local
            // (1,1,4) give margins 8, 2 and 2, so X is dropped and both Y and Z snap, yielding
            // local (1,2,5).
            if (minValue > 0)
            {
                if (minValue > minValue2 || minValue > minValue3)
                {
                    CanUseX = false;
                }
            }
            if (minValue2 > 0)
            {
                if (minValue2 > minValue || minValue2 > minValue3)
                {
                    CanUseY = false;
                }
            }
            if (minValue3 > 0)
            {
                if (minValue3 > minValue || minValue3 > minValue2)
                {
                    CanUseZ = false;
                }
            }


            

            // Only axes with a positive margin that are still usable move, each to the face on the
            // side where the point already lies.
            if (minValue > 0)
            {

                if (CanUseX)
                {
                    if (localPos.x < 0)
                    {
                        localPos.x = -(_size.x) * 0.5f;
                    }
                    else
                    {
                        localPos.x = (_size.x) * 0.5f;
                    }
                }
            }

            if (minValue2 > 0)
            {
                if (CanUseY)
                {
                    if (localPos.y < 0)
                    {
                        localPos.y = -(_size.y) * 0.5f;
                    }
                    else
                    {
                        localPos.y = (_size.y) * 0.5f;
                    }
                }
            }

            if (minValue3 > 0)
            {
                if (CanUseZ)
                {
                    if (localPos.z < 0)
                    {
                        localPos.z = -(_size.z) * 0.5f;
                    }
                    else
                    {
                        localPos.z = (_size.z) * 0.5f;
                    }
                }
            }
        }
        else
        {
            //벽의 xyz중 사이즈의 최대값을 벗어날경우 강제 보정
            if (x > _size.x)
            {
                // Example: _size (10,4,10) and local (7,1,-2) give x 14 > 10, so x becomes 5 while
                // y 2 and z 4 stay, returning local (5,1,-2) in world space.
                if (localPos.x < 0)
                {
                    localPos.x = -(_size.x) * 0.5f;
                }
                else
                {
                    localPos.x = (_size.x) * 0.5f;
                }
            }

            if (y > _size.y)
            {
                if (localPos.y < 0)
                {
                    localPos.y = -(_size.y) * 0.5f;
                }
                else
                {
                    localPos.y = (_size.y) * 0.5f;
                }
            }

            if (z > _size.z)
            {
                if (localPos.z < 0)
                {
                    localPos.z = -(_size.z) * 0.5f;
                }
                else
                {
                    localPos.z = (_size.z) * 0.5f;
                }
            }
        }


        // Converted back to world space for the Lerp in SetVisibleBounDaryTexture.
        return transform.TransformPoint(localPos);
    }

    void OnDrawGizmos()
    {
        if (!drawGizmo)
            return;
		Gizmos.color = color;
		// Drawing in local space with the transform's matrix matches the rotation and scale that
		// PointInBox uses.
		Gizmos.matrix = this.transform.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector3.zero, _size);
        Gizmos.color = new Color();
    }

    void SetBoundaryCollisionDirection(ref Vector3 vDirection, bool isRadius, bool isHeight)
    {
        // A component is 0 for a crossed boundary and 1 otherwise; x and z share the horizontal
        // flag, and y follows the height flag.
        vDirection.x = (isRadius == true) ? 0 : 1;
        vDirection.y = (isHeight == true) ? 0 : 1;
        vDirection.z = (isRadius == true) ? 0 : 1;
    }

    void SetVisibleBounDaryTexture(int index, bool visible, Vector3 targetPos, float dy, Vector3 dir, float len)
    {
        // SetActive is called only when the state changes.
        if (aBoundaryTexture[index] != null && aBoundaryTexture[index].activeSelf != visible)
        {
            aBoundaryTexture[index].SetActive(visible);
        }

        
        if (visible)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step. With a step of 0.02 and _force
            // 3, the player covers 6% of the gap to the nearest allowed point each step.
            aPlayer[index].transform.position = Vector3.Lerp(targetPos, GetPointInBox(targetPos), Time.deltaTime * this._force);
        }
    }

    void SetVisibleMessage(bool visible)
    {
        // VR mode uses the HUD warning; otherwise the in-game warning UI gets message id 300003,
        // when that UI exists.
        if (UIManager.instance.IsVRMode())
        {
            TSingleton<ContentsManager>.instance._vrHudUI.SetActiveWarningMessage(TELRATO.Contents.UI.EWarningMessage.eOutOfMissionArea, visible);
        }
        else
        {
            if (Framework.instance._platform != Framework.Platform.GearVR || Framework.instance._platform != Framework.Platform.Daydream)
            {
                if (InGameUI.warningUI != null)
                {
                    InGameUI.warningUI.SetBattleMessage(visible, 300003);   //임무 구역을 이탈하였습니다.
                }
            }
        }
    }

    void OnDisable()
    {
        // Runs over all players whatever their death state; the warning is cleared only when some
        // player's effect was still active.
        for (int i = 0; i < aPlayer.Length; i++)
        {
            if (aBoundaryTexture[i] != null && aBoundaryTexture[i].activeSelf == true)
            {
                aBoundaryTexture[i].SetActive(false);

                if (UIManager.instance.IsVRMode())
                {
                    TSingleton<ContentsManager>.instance._vrHudUI.SetActiveWarningMessage(TELRATO.Contents.UI.EWarningMessage.eOutOfMissionArea, false);
                }
                else
                {
                    if (Framework.instance._platform != Framework.Platform.GearVR || Framework.instance._platform != Framework.Platform.Daydream)
                    {
                        if (InGameUI.warningUI != null)
                        {
                            InGameUI.warningUI.SetBattleMessage(false, 0);
                        }
                    }
                }
            }
        }
    }
}
