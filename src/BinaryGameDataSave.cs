/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
using UnityEngine;

namespace TELRATO
{
    public class BinaryGameDataSave
    {
        public BinaryGameDataSave()
        {

        }
    }
}
