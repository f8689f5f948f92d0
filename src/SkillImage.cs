/*
 * An Image whose color setter does nothing, so only SetCustomColor can change its color.
 */
using UnityEngine.UI;
using UnityEngine;

namespace TELRATO
{
    public class SkillImage : Image
    {
        public override Color color { get { return base.color; } set { } }
        public void SetCustomColor(Color c) { base.color = c; }
    }
}
