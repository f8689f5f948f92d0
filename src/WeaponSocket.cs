namespace TELRATO
{
    /// <summary>
    /// 각 무기의 소켓 (발사시 이펙트 또는 레이저 사용)
    /// </summary>
    public class WeaponSocket
    {
        /// <summary>
        /// 소켓 Transform
        /// </summary>
        public UnityEngine.Transform Socket;

        /// <summary>
        /// 발사시 연출하는 이펙트 Transform
        /// </summary>
        public UnityEngine.Transform Eff_Fire;
    }
}
