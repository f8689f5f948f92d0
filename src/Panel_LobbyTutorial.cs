/*
 * Shows at most one lobby tutorial overlay at a time, out of seven inspector objects. Each Toggle
 * method deactivates the other six and sets its own object to the given state. So calling any of
 * them with false hides all seven, and calling one with true replaces whichever overlay was
 * showing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_LobbyTutorial : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspector
        {
            public GameObject Lobby;
            public GameObject GunshipTree;
            public GameObject HangarWeapon;
            public GameObject HangarMaterial;
            public GameObject HangarLevelUp;
            public GameObject CampaignSelect;
            public GameObject CampaignSetting;
        }

        [SerializeField]
        private Inspector _inspector = new Inspector();

        protected GameObject _curObject;


        /// <summary>
        /// Every Toggle method sets all seven objects, so each one needs every inspector reference
        /// assigned, not only its own. Adding an overlay means adding a line to each method.
        /// </summary>
        public void ToggleLobby(bool active)
        {
            _inspector.Lobby.SetActive(active);

            _inspector.GunshipTree.SetActive(false);
            _inspector.HangarWeapon.SetActive(false);
            _inspector.HangarMaterial.SetActive(false);
            _inspector.CampaignSelect.SetActive(false);
            _inspector.CampaignSetting.SetActive(false);
            _inspector.HangarLevelUp.SetActive(false);
        }

        /// <summary>
        /// For example, ToggleGunshipTree(true) after ToggleLobby(true) hides Lobby and shows
        /// GunshipTree in one call, and ToggleGunshipTree(false) then leaves no overlay visible.
        /// </summary>
        public void ToggleGunshipTree(bool active)
        {
            _inspector.Lobby.SetActive(false);

            _inspector.GunshipTree.SetActive(active);
            _inspector.HangarWeapon.SetActive(false);
            _inspector.HangarMaterial.SetActive(false);
            _inspector.CampaignSelect.SetActive(false);
            _inspector.CampaignSetting.SetActive(false);
            _inspector.HangarLevelUp.SetActive(false);
        }

        public void ToggleHangarWeapon(bool active)
        {
            _inspector.Lobby.SetActive(false);

            _inspector.GunshipTree.SetActive(false);
            _inspector.HangarWeapon.SetActive(active);
            _inspector.HangarMaterial.SetActive(false);
            _inspector.CampaignSelect.SetActive(false);
            _inspector.CampaignSetting.SetActive(false);
            _inspector.HangarLevelUp.SetActive(false);
        }

        public void ToggleHangarMaterial(bool active)
        {
            _inspector.Lobby.SetActive(false);

            _inspector.GunshipTree.SetActive(false);
            _inspector.HangarWeapon.SetActive(false);
            _inspector.HangarMaterial.SetActive(active);
            _inspector.CampaignSelect.SetActive(false);
            _inspector.CampaignSetting.SetActive(false);
            _inspector.HangarLevelUp.SetActive(false);
        }

        /// <summary>
        /// The order of the calls does not matter, since each object is set exactly once per call.
        /// </summary>
        public void ToggleHangarLevelUp(bool active)
        {
            _inspector.Lobby.SetActive(false);

            _inspector.GunshipTree.SetActive(false);
            _inspector.HangarWeapon.SetActive(false);
            _inspector.HangarMaterial.SetActive(false);
            _inspector.CampaignSelect.SetActive(false);
            _inspector.CampaignSetting.SetActive(false);
            _inspector.HangarLevelUp.SetActive(active);
        }

        /// <summary>
        /// There is no separate hide method, so passing false here is how the campaign selection
        /// overlay is closed.
        /// </summary>
        public void ToggleCampaignSelect(bool active)
        {
            _inspector.Lobby.SetActive(false);

            _inspector.GunshipTree.SetActive(false);
            _inspector.HangarWeapon.SetActive(false);
            _inspector.HangarMaterial.SetActive(false);
            _inspector.CampaignSelect.SetActive(active);
            _inspector.CampaignSetting.SetActive(false);
            _inspector.HangarLevelUp.SetActive(false);
        }

        public void ToggleCampaignSetting(bool active)
        {
            _inspector.Lobby.SetActive(false);

            _inspector.GunshipTree.SetActive(false);
            _inspector.HangarWeapon.SetActive(false);
            _inspector.HangarMaterial.SetActive(false);
            _inspector.CampaignSelect.SetActive(false);
            _inspector.CampaignSetting.SetActive(active);
            _inspector.HangarLevelUp.SetActive(false);
        }
    }
}
