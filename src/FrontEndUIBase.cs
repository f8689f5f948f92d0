/*
 * Base for front-end screen layers, adding an overridable Close hook that runs after fade-out.
 */
using TELRATO;
using UnityEngine;

namespace TELRATO
{
    public class FrontEndUIBase : SlidePanel
    {
        public virtual void Close()
        {
        }
    }
}
