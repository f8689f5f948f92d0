/*
 * Chooses radar data for a player unit and runs a Detector with it. The constructor takes the
 * radar equipped on that unit in the user's inventory, otherwise the unit's first listed radar,
 * otherwise a fixed default index. It then passes the data to the detector, to the 3D radar UI on
 * some VR platforms, and to the gunship's auto-target component. Process adds up frame time and
 * runs a detector search about every 0.1 s around the current player's position.
 */
using UnityEngine;

namespace TELRATO
{
    public class RadarMgr
    {
        public RadarData _radarData;
        Unit _targetUnit;
        Detector _detector = new Detector();
        float _accumTime = 0;

        public Detector _Detector
        {
            get { return _detector; }
            set { _detector = value; }
        }

        public int RadarRadius
        {
            get { return (int)_radarData._fRadarRadius; }
        }

        public RadarMgr(PlayerUnitData data, Unit unit)
        {
            _targetUnit = unit;

            // The equipped radar is looked up by the serial number of this unit's item in the
            // inventory.
            RadarElem radarElem = UserData.instance.Radar.GetEquipRadar(InventoryManager.instance.GetSN(EItemType.Unit, data.PlayerUnitIndex));
            if (radarElem != null)
            {
                _radarData = TableManager.instance.radartable.Find(radarElem.ItemIndex);
            }
            else
            {
                if (data.RadarIndexs.Count > 0)
                {
                    _radarData = TableManager.instance.radartable.Find(data.RadarIndexs[0]);
                }
                else
                {
                    _radarData = TableManager.instance.radartable.Find(200201);
                }
            }

            SetRadarData();
            SetAutoTargetData();
        }

        public void Process()
        {
            _accumTime += Time.deltaTime;

            // The timer resets to zero rather than subtracting 0.1, so the leftover time is
            // dropped; at 60 fps a search runs every 7 frames.
            if (_accumTime > 0.1f) // 0.1초
            {
                _accumTime = 0;

                Vector3 vPos = GetCurPos();
                _detector.Search(vPos);
            }
        }

        public void SetRadarData(RadarData radarData)
        {
            _radarData = radarData;
            SetRadarData();
        }
        public void SetRadarData()
        {
            // Re-initializing the detector with the unit's team and radar data is how any new
            // radar data takes effect.
            _detector.Initialize(_targetUnit.teamEnum, _radarData);

            // The 3D radar UI is updated only on GearVR or Daydream, not in Special stages, and
            // only when its instance exists.
            if ((Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream) &&
                CampaignManager.instance.StageType != EStageType.Special && RadarUI3D._instance != null)
            {
                RadarUI3D._instance.SetRadarData(_radarData);
            }
        }

        public void SetAutoTargetData()
        {
            // With no gunship object there is nothing to receive auto-target data.
            if (GameManager.instance._gunshipObject == null)
            {
                return;
            }

            AutoTargetCalculate autoTargetCalculate = GameManager.instance._gunshipObject.GetComponent<AutoTargetCalculate>();

            if (autoTargetCalculate != null)
            {
                autoTargetCalculate.SetAutoTargetData(_radarData);
            }
        }
        
        Vector3 GetCurPos()
        {
            // With no player, the search is centered on the origin.
            if (GameManager.Player == null || GameManager.Player.transform == null)
            {
                return Vector3.zero;
            }

            return GameManager.Player.transform.position;
        }
    }
}
