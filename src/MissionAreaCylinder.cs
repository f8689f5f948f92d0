/*
 * Keeps tagged players within a horizontal radius of this object and between two height limits,
 * using the same per-player effect and warning flow as the box area. Awake registers the cylinder
 * with MissionAreaCylinderManager, and Start gathers the players, effects and height limits once.
 * FixedUpdate then pulls any living player beyond the radius back toward the rim each physics
 * step. IsInArea offers the same horizontal test to other code, with an allowance.
 */
using UnityEngine;
using TELRATO;

public class MissionAreaCylinder : MonoBehaviour {

    public string _tag = "Player";
    /// <summary>
    /// Measured horizontally only; height is handled by the boundary limits.
    /// </summary>
    public float radius = 1000;
    public float _force = 3f;

    float _BoundaryHigh = 500f;
    float _BoundaryLow;

    public bool drawGizmo = true;
    public Color color = new Color(1, 1, 0, 0.5f);

    public GameObject[] aPlayer;
    public GameObject[] aBoundaryTexture;

    void Awake()
    {
		// Registration happens in Awake; the manager keeps whichever active cylinder has the
		// larger radius.
		TELRATO.Singleton<MissionAreaCylinderManager>.instance.SetActiveCylinder(this);
    }
    
    void Start()
    {
        aPlayer = GameObject.FindGameObjectsWithTag(_tag);
        aBoundaryTexture = new GameObject[aPlayer.Length];

        for (int i = 0; i < aPlayer.Length; i++)
        {
            int index = i;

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

        if (aPlayer.Length > 0)
        {
            CharacterController CharCon = aPlayer[0].GetComponent<CharacterController>();
            if (CharCon != null)
            {
                // The limits shrink exactly as in the box area; for example, radius 0.5 turns 0
                // and 500 into 1.5 and 498.5.
                float radiusoffset = CharCon.radius + 1;
                _BoundaryLow = _BoundaryLow + radiusoffset;
                _BoundaryHigh = _BoundaryHigh - radiusoffset;
            }
        }
    }

    void SetBoundaryCollisionDirection(ref Vector3 vDirection, bool isRadius, bool isHeight)
    {
        // x and z are zeroed when the player is beyond the radius, and y when the player is
        // outside the height limits.
        vDirection.x = (isRadius == true) ? 0 : 1;
        vDirection.y = (isHeight == true) ? 0 : 1;
        vDirection.z = (isRadius == true) ? 0 : 1;
    }

    void FixedUpdate()
    {
        if (aPlayer == null || (aPlayer != null && aPlayer.Length == 0))
            return;

        for (int i = 0; i < aPlayer.Length; ++i)
        {
            if (aPlayer[i] != null && aPlayer[i].transform != null)
            {
                User userTemp = aPlayer[i].GetComponent<User>();
                if (userTemp != null)
                {
                    if (userTemp.death == true)
                        continue;
                }

                Vector3 targetPos = aPlayer[i].transform.position;

                Vector3 dir = targetPos - this.gameObject.transform.position;
                float pointHeight = dir.y;
                dir.y = 0;
                float pointDist = dir.magnitude;

                bool visible = false;
                bool visibleH = false;
                // pointDist is clamped to the radius, so the pull target lies on the rim rather
                // than at the centre.
                if (pointDist > radius)
                {
                    pointDist = radius;
                    visible = true;
                }

                if (targetPos.y < _BoundaryLow)
                {
                    pointHeight = _BoundaryLow;
                    visibleH = true;
                }

                // pointHeight becomes the absolute limit here, while otherwise it holds the height
                // relative to this object.
                if (targetPos.y > _BoundaryHigh)
                {
                    pointHeight = _BoundaryHigh;
                    visibleH = true;
                }

                if (userTemp != null)
                    SetBoundaryCollisionDirection(ref userTemp.BoundaryCollisionDirection, visible, visibleH);

                SetVisibleBounDaryTexture(i, visible, targetPos, pointHeight, dir, pointDist);
                SetVisibleMessage(visible);

                if (aBoundaryTexture[i] != null && aBoundaryTexture[i].activeSelf == true)
                {
                    aBoundaryTexture[i].transform.position = targetPos;

                    Vector3 ToLookatDir = targetPos - this.gameObject.transform.position;
                    ToLookatDir.y = 0;
                    ToLookatDir.Normalize();

                    // The effect faces outward along the horizontal line from the centre to the
                    // player.
                    aBoundaryTexture[i].transform.rotation = Quaternion.LookRotation(ToLookatDir);
                }
            }
        }
    }

    void SetVisibleBounDaryTexture(int index, bool visible, Vector3 targetPos, float dy, Vector3 dir, float len)
    {
        if(aBoundaryTexture[index] != null && aBoundaryTexture[index].activeSelf != visible)
        {
            aBoundaryTexture[index].SetActive(visible);
        }

        if (visible)
        {
            // Example with the centre at the origin, radius 1000 and a player at (1200,50,0): dir
            // is (1200,0,0), len 1000 and dy 50, so the target is (1000,50,0), and the player
            // moves Time.deltaTime * _force of the way there.
            aPlayer[index].transform.position = Vector3.Lerp(targetPos, this.transform.position + Vector3.up * dy + dir.normalized * len, Time.deltaTime * this._force);
        }
    }

    void SetVisibleMessage(bool visible)
    {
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

    //보정 시킨 위치에 플레이어를 넣어 검사 하기
    public bool IsInArea(Vector3 checkPos, float correctionRadius)
    {
        bool Result = true;

        Vector3 vTemp = checkPos - this.gameObject.transform.position;
        vTemp.y = 0;
        float Distance = vTemp.magnitude;
        // The allowance is subtracted from the horizontal distance: radius 1000, distance 1003 and
        // correctionRadius 5 give 998, which still counts as inside.
        if (Distance - correctionRadius > radius)
        {
            Result = false;
        }

        return Result;
    }

    void OnDisable()
    {
        // The warning is cleared only if some player's effect was still showing.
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

    void OnDrawGizmos()
    {
        if (!drawGizmo)
            return;

        // Drawn from the centre up to _BoundaryHigh, which stays 500 until Start reads the scene
        // limits.
        DebugExtension.DebugCylinder(this.gameObject.transform.position, this.gameObject.transform.position + (Vector3.up * _BoundaryHigh), color, radius, 60, true);
    }
}
