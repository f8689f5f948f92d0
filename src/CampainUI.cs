/*
 * Campaign screen layer that adds nothing to base initialization and exposes a lazily found scene
 * instance, which is cleared on destroy.
 */
using TELRATO;
using UnityEngine;


namespace TELRATO
{
	public class CampainUI : FrontEndUIBase
	{
	    private static CampainUI _Instance;

        public override void Initialize()
        {
            base.Initialize();
        }

        public static CampainUI instance
        {
            get
            {
                // A missing reference triggers a scene search, so access after OnDestroy finds a
                // new object or returns null.
                if (null == _Instance)
                {
                    _Instance = FindObjectOfType<CampainUI>();
                }
                return _Instance;
            }
        }

        private void OnDestroy()
        {
            _Instance = null;
        }
    }
}
