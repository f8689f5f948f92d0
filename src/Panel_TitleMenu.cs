/*
 * Sets the title menu's heading text from the game mode.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;
using System;

namespace TELRATO
{
    public class Panel_TitleMenu : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Text _title;
        }

        [SerializeField]
        Inspactor _inspactor = new Inspactor();

        public void SetTitle( EGameMode state )
        {
            // Only the gunship tree mode sets a title; other modes leave the text as it was.
            switch(state)
            {
                case EGameMode.gunshipTree:
                    _inspactor._title.text = "기체 트리";
                break;
            }
        }
    }
}
