/*
 * Exposes a gauge Image set in the inspector. Start and Update do nothing, so the gauge changes
 * only when other components set it.
 */
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------------
// class
//-----------------------------------------------------------------------------
namespace TELRATO
{
    public class PartnerSlot : MonoBehaviour
    {   
        //-----------------------------------------------------------------------------
        // public (inspector member field)
        //-----------------------------------------------------------------------------
        public Image gage;
        
        //-----------------------------------------------------------------------------
        // method
        //-----------------------------------------------------------------------------
        void Start()
        {
        }

        void Update()
        {
        }
    }
}
