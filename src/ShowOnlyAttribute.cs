/*
 * Marker PropertyAttribute with no data, applied to serialized fields.
 */
using UnityEngine;

namespace TELRATO
{
    public class ShowOnlyAttribute : PropertyAttribute
    {

        public ShowOnlyAttribute() { }

    }
}
