/*
 * Static shader helpers: FindPropertyIndex returns -1 for any input, and ShaderPropertyImpl has an
 * empty body.
 */
using UnityEngine;

namespace TELRATO
{
    public class ShaderUtility
    {
        public static int FindPropertyIndex(Shader shader, string strPropertyname)
        {
            return -1;
        }

        public static void ShaderPropertyImpl(Shader shader, int propertyIndex)
        {
        }
    }
}
