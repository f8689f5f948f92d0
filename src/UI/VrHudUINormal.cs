/*
 * Drives the normal-stage VR HUD panel held by the base class. Show grabs the main camera and the
 * raycast mask, and each late update from the panel casts a ray along the camera's forward axis to
 * pick the unit whose HP is shown, both here and on the content manager's auto-target UI. Calls
 * made before the panel exists do nothing, except weapon and skill icons, which are cached and
 * applied again by OnLoadPanel. SetDamage turns the direction of a hit into one of the panel's
 * damage layers.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    /// <summary>
    /// HUD of normal stages: weapon gauges and icons, crosshair, target HP by gaze raycast,
    /// directional damage and warnings.
    /// </summary>
    public class VrHudUINormal : Base<Panel_VRHUDNormal>
    {
        /// <summary>
        /// Zero until Show runs, so a raycast made before then hits nothing.
        /// </summary>
        private int _LayerMask;
        private Transform _curCameraTransform;

        /// <summary>
        /// Weapon and skill icons asked for before the panel is loaded are applied on load.
        /// </summary>
        private List<EWeaponType> _weaponTypes = new List<EWeaponType>();
        /// <summary>
        /// The last skill asked for; null means none was set, and OnLoadPanel then leaves the skill
        /// icon as it is.
        /// </summary>
        private string _skillType = null;

        public VrHudUINormal()
        {
            panelVRName = "ui_Panel_VRHUD_Normal_SSC";
        }

        /// <summary>
        /// Applies the icons cached by SetWeaponIcon and SetActiveSkillIcon, so calls made before
        /// the panel loaded still take effect.
        /// </summary>
        public override void OnLoadPanel()
        {
            ApplyWeaponIcon();
            if (_skillType != null)
                _panel.SetIconActiveSkill(_skillType);
        }

        public override void Show()
        {
            base.Show();

            if (_panel == null)
                return;

            if (Camera.main != null)
                _curCameraTransform = Camera.main.transform;

            // Clears any damage indicator left from a previous showing.
            for (int i = 0; i < _panel.common.Damage.Length; ++i)
                _panel.common.Damage[i].Disable();

            // Raycasts only hit ally and enemy unit layers.
            _LayerMask = (1 << LayerMask.NameToLayer("UnitAlly")) | (1 << LayerMask.NameToLayer("UnitEnemy"));
        }

        public override void LateUpdateFromPanel()
        {
            UpdateHP();
        }

        public void UpdateHP()
        {
            if (_panel == null || null == _curCameraTransform)
                return;

            // Looks up to 700 units along the gaze. When nothing on the two unit layers is hit,
            // unit stays null and null is passed to both HP displays.
            Ray ray = new Ray(_curCameraTransform.position, _curCameraTransform.forward);
            RaycastHit hitinfo = new RaycastHit();
            NonPlayerUnit unit = null;

            if (Physics.Raycast(ray, out hitinfo, 700.0f, _LayerMask))
                unit = hitinfo.collider.GetComponentInParent<NonPlayerUnit>();

            TSingleton<ContentsManager>.instance._autoTargetUI.SetTargetHPUnit(unit);

            SetNonPlayerUnit(unit);
        }

        public void SetGauge(float gun, float rocket, float missile)
        {
            if (_panel == null)
                return;

            _panel.SetGunGauge(gun);
            _panel.SetRocketGauge(rocket);
            _panel.SetMissileGauge(missile);
        }

        public VRCrosshair Crosshair
        {
            get
            {
                if (_panel != null)
                    return _panel.common.Crosshair;
                return null;
            }
        }

        public void SetDamage(Vector3 userPos, Vector3 bulletPos)
        {
            if (_panel == null)
                return;

            // Without a camera the hit is dropped. The camera is fetched for the next call, and
            // this call shows nothing.
            if (null == _curCameraTransform)
            {
                if (Camera.main != null)
                    _curCameraTransform = Camera.main.transform;

                return;
            }

            // Both directions are flattened to the horizontal plane; the cosine between them
            // and the side of the cross product pick the damage layer, as the special HUD does.
            Vector3 vFromDamagedUnit = bulletPos - userPos;
            vFromDamagedUnit.y = 0.0f;
            vFromDamagedUnit.Normalize();

            Vector3 vCameraForward = _curCameraTransform.forward;
            vCameraForward.y = 0.0f;
            vCameraForward.Normalize();

            float fAngle = Vector3.Dot(vCameraForward, vFromDamagedUnit);
            Vector3 vCross = Vector3.Cross(vCameraForward, vFromDamagedUnit);

            // Example: a hit straight ahead gives fAngle 1 and layer 4. A hit about 70 degrees to
            // the right gives a cosine near 0.34 and a cross product with positive y, so the layer
            // is 1 + 6 = 7; the same angle on the left gives layer 1. Below 0.125, about 83
            // degrees, hits beside or behind fall to layer 0. So does a hit straight above or
            // below, whose flattened vector normalizes to zero.
            int iLayerIndex = 0;
            if (fAngle < 0.125f)
            {
                iLayerIndex = 0;
            }
            else if (fAngle < 0.375f)
            {
                iLayerIndex = 1 + (vCross.y > 0 ? 6 : 0);
            }
            else if (fAngle < 0.5f)
            {
                iLayerIndex = 2 + (vCross.y > 0 ? 4 : 0);
            }
            else if (fAngle < 0.625f)
            {
                iLayerIndex = 3 + (vCross.y > 0 ? 2 : 0);
            }
            else
            {
                iLayerIndex = 4;
            }

            // A layer past the end of the panel's damage array is skipped instead of being
            // indexed.
            if (iLayerIndex < _panel.common.Damage.Length)
                _panel.common.Damage[iLayerIndex].StartFade();
        }

        public void SetActiveWarningMessage(EWarningMessage messgeType, bool active)
        {
            if (_panel == null)
                return;

            switch (messgeType)
            {
                case EWarningMessage.eHullCritical:
                    _panel.common.HullCritical.SetActive(active);
                    break;

                case EWarningMessage.eMissileWarning:
                    _panel.common.MissileWarning.SetActive(active);
                    break;

                case EWarningMessage.eOutOfMissionArea:
                    _panel.common.OutOfMissionArea.SetActive(active);
                    break;
            }
        }

        public void SetNonPlayerUnit(NonPlayerUnit unit)
        {
            if (_panel == null)
                return;

            _panel.SetNonPlayerUnit(unit);
        }

        public Unit GetNonPlayerUnit()
        {
            if (_panel == null)
                return null;

            return _panel.GetNonPlayerUnit();
        }

        public void SetActive(bool active)
        {
            if (_panel == null)
                return;

            // Leaves Visible untouched when it already matches.
            if (_panel.Visible == active)
                return;

            _panel.Visible = active;
        }

        public bool IsActive()
        {
            if (_panel == null)
                return false;

            return _panel.Visible;
        }

        public void SetSkillIconState(int state)
        {
            if (_panel == null)
                return;

            _panel.SetSkillIconState(state);
        }

        public void SetActiveSkillIcon(string skillType)
        {
            // Cached before the null check, so OnLoadPanel can apply it once the panel exists.
            _skillType = skillType;

            if (_panel == null)
                return;

            _panel.SetIconActiveSkill(skillType);
        }

        /// <summary>
        /// The first three weapons take the three fire icons; a slot with no weapon hides its
        /// icon.
        /// </summary>
        public void SetWeaponIcon(ref List<Weapon> listWeapon)
        {
            _weaponTypes.Clear();
            // Weapons past the third are ignored. listWeapon is only read here, even though it is
            // passed by ref.
            for (int i = 0; i < listWeapon.Count && i < 3; ++i)
            {
                _weaponTypes.Add(listWeapon[i].weaponbasedata._eWeaponType);
            }

            if (_panel == null)
                return;

            ApplyWeaponIcon();
        }

        public void SelectWeapon(TELRATO.Input.ECommand command)
        {
            if (_panel == null)
                return;

            _panel.daydream.SelectWeapon(command);
        }

        private void ApplyWeaponIcon()
        {
            // Slots without a cached weapon get EWeaponType.None. This method does not check
            // _panel for null, so each caller checks it first.
            _panel.SetIconFire01(_weaponTypes.Count > 0 ? _weaponTypes[0] : EWeaponType.None);
            _panel.SetIconFire02(_weaponTypes.Count > 1 ? _weaponTypes[1] : EWeaponType.None);
            _panel.SetIconFire03(_weaponTypes.Count > 2 ? _weaponTypes[2] : EWeaponType.None);
        }
    }
}
