using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Per-unit speed factor, so units with equal base speed can move at different speeds.
    /// </summary>
    public class VelocityController : MonoBehaviour
    {
        /// <summary>
        /// 속도의 차이를 주기 위한 변수
        /// 유닛 마다 _VelocityController 변수는 같은 숫자를 주면 유닛마다 속도의 차이를 줄 수 있기 때문에 _VelocityController을 따로 만들어 속도를 z.
        /// </summary>
        public float velocity = 1;
    }
}
