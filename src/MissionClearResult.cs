/*
 * Holds a mission outcome: success flag, result count and timer name. Init returns all three to
 * their declared defaults so one instance can be reused.
 */
namespace TELRATO
{
    public class MissionClearResult
    {
        public bool _bMissionClear        = false;                //미션 성공여부
        public int _iResultCount = 0;                     //결과 수치
        public string _strTimerName     = string.Empty;         //타이머 이름

        public void Init()
        {
            _bMissionClear      = false;
            _iResultCount   = 0;
            _strTimerName       = string.Empty;
        }
    }
}
