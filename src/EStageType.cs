using UnityEngine;

namespace TELRATO
{
    public enum EStageType
    {
        /// <summary>
        /// Starts at 1; Tutorial is 2, Special 3, PVP 4.
        /// </summary>
        Normal			= 1,		//일반 
        Tutorial,					//튜토리얼	//story mode
        Special,
        PVP,						//pvp mode
    }
}
