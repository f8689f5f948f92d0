using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Stage 맵에 배치되는 오브젝트들();
    /// </summary>
    public class MapObject : MonoBehaviour
    {
        public void Initialize()
        {
		}
    }
}
