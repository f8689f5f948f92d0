/*
 * Pairs a tutorial state with a duration; the field-targeted attribute lets Unity serialize both
 * auto-properties.
 */
using System;
using UnityEngine;
namespace TELRATO
{
    [Serializable]
    public class TutorialTimeControl
    {
        [field: SerializeField] public ETutorialState state { get; set; }
        [field: SerializeField] public float Duration { get; set; }
    }
}
